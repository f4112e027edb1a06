// Stand-in for the maker's XRite utility library: string lookup in a derived class's resources.
using System.Resources;

namespace XRite.Localization
{
	/// <summary>
	/// Looks strings up in the resources named by GetResXStringLocation, in the assembly of the
	/// derived class, for CultureManager.Culture.
	/// </summary>
	public abstract class ResourceBundle
	{
		private ResourceManager m_resourceManager;

		protected abstract string GetResXStringLocation();

		/// <summary>
		/// The key itself when there is no entry for it or no such resources.
		/// </summary>
		public string GetString(string strKey)
		{
			if (m_resourceManager == null)
				m_resourceManager = new ResourceManager(GetResXStringLocation(), GetType().Assembly);
			try
			{
				return m_resourceManager.GetString(strKey, CultureManager.Culture) ?? strKey;
			}
			catch (MissingManifestResourceException)
			{
				return strKey;
			}
		}
	}
}
