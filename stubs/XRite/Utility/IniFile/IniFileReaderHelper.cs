// Stand-in for the maker's XRite utility library: reading settings with a default.
namespace XRite.Utility.IniFile
{
	public static class IniFileReaderHelper
	{
		/// <summary>strDefault when the key is absent.</summary>
		public static string GetString(IFormattedINIFile iniFile, string strSection, string strKey, string strDefault)
		{
			return iniFile.GetIniValue(strSection, strKey) ?? strDefault;
		}
	}
}
