// Stand-in for the maker's XRite utility library: opens the program's settings files.
using System.IO;
using XRite.Utility.Application;

namespace XRite.Utility.IniFile
{
	public class INIFileFactory
	{
		private readonly FileLocationHelper m_fileLocationHelper;

		public INIFileFactory(FileLocationHelper fileLocationHelper)
		{
			m_fileLocationHelper = fileLocationHelper;
		}

		/// <summary>The file lives in the helper's settings directory; both are created if missing.</summary>
		public IFormattedINIFile CreateINIFile(string strFileName)
		{
			string strDirectory = m_fileLocationHelper.GetSettingsDirectory();
			Directory.CreateDirectory(strDirectory);
			string strPath = Path.Combine(strDirectory, strFileName);
			if (!File.Exists(strPath))
				File.WriteAllText(strPath, "");
			return new FormattedINIFile(strPath);
		}
	}
}
