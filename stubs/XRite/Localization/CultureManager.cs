// Stand-in for the maker's XRite utility library: the culture the program's texts are shown in.
using System.Globalization;

namespace XRite.Localization
{
	public static class CultureManager
	{
		private static CultureInfo m_culture;

		/// <summary>
		/// The current UI culture until one is set.
		/// </summary>
		public static CultureInfo Culture
		{
			get { return m_culture ?? CultureInfo.CurrentUICulture; }
			set { m_culture = value; }
		}
	}
}
