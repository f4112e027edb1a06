// Stand-in for the maker's XRite utility library: the program's per-machine data folders.
using System;
using System.IO;

namespace XRite.Utility.Application
{
	/// <summary>
	/// The folders under [CommonApplicationData]/DBat. Only the backup folder is created here;
	/// the others are created by whoever writes to them.
	/// </summary>
	public class FileLocationHelper
	{
		private readonly string m_strDataDirectory =
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DBat");

		public FileLocationHelper(bool isBelreroApplication, EApplicationType applicationType, bool isDensityOnly)
		{
		}

		public string GetSettingsDirectory()
		{
			return Path.Combine(m_strDataDirectory, "Settings");
		}

		public string GetLogFileDirectory()
		{
			return Path.Combine(m_strDataDirectory, "Logs");
		}

		public string GetDatabaseBackupDirectory()
		{
			string strDirectory = Path.Combine(m_strDataDirectory, "Backup");
			Directory.CreateDirectory(strDirectory);
			return strDirectory;
		}
	}
}
