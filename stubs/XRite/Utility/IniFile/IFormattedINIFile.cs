// Stand-in for the maker's XRite utility library: a settings file in Windows INI format.
namespace XRite.Utility.IniFile
{
	public interface IFormattedINIFile
	{
		/// <summary>null when the key is absent.</summary>
		string GetIniValue(string strSection, string strKey);
		/// <summary>Writes the file at once.</summary>
		void SetValue(string strSection, string strKey, string strValue);
	}
}
