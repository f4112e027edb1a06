/*
 * Reads and writes user settings in the "DBatSettings" section of the INI file "DBatConfig.ini",
 * which the factory passed to the constructor creates. Server and instance names are read directly
 * with GetIniValue. Remote file name, database name and extension filter are read through
 * IniFileReaderHelper.GetString, which is passed a constant from Defaults. Setters write back
 * through the same file object.
 */
using System;

using XRite.Utility.IniFile;

namespace DBat
{
	/// <summary>
	/// Storage class for user settings, ie. Database Instance name, port,
	/// Registry values, etc..
	/// </summary>
	public class DBatUserSettings
	{
		/// <summary>
		/// Assigned only by the public constructor; it stays null when the protected constructor is
		/// used.
		/// </summary>
		private readonly IFormattedINIFile _iniFile;
		
		/// <summary>
		/// Key names within SECTION; each getter and its matching setter use the same key, so a
		/// value stored by a setter is read back by its getter.
		/// </summary>
		public class Keys
		{
			public const string SERVERNAME = "ServerName";
			public const string INSTANCENAME = "InstanceName";
			public const string REMOTEFILENAME = "RemoteFile";
			public const string DATABASENAME = "DatabaseName";
			public const string REMOTEFILEEXTENSIONFILTER = "RemoteFileExtensionFilter";
		}

		/// <summary>
		/// Passed to IniFileReaderHelper.GetString by the read methods only; no setter uses them.
		/// </summary>
		public class Defaults
		{
			public const string REMOTEFILEDEFAULT = "ThisIsARemoteBackup.bak";
			public const string DATABASENAMEDEFAULT = "ATSII";
			public const string REMOTEFILEEXTENSIONFILTERDEFAULT = ".bak";
		}

		private const String SECTION = "DBatSettings";

		public DBatUserSettings( INIFileFactory iniFileFactory )
		{
			_iniFile = iniFileFactory.CreateINIFile( "DBatConfig.ini" );
		}

		// Don't want to instantiate without an ini file
		protected DBatUserSettings()
		{
		}

		public String GetServerName()
		{
			return _iniFile.GetIniValue( SECTION, DBatUserSettings.Keys.SERVERNAME );
		}

		public void SetServerName( String strServerName )
		{
			_iniFile.SetValue( SECTION, DBatUserSettings.Keys.SERVERNAME, strServerName );
		}

		public String GetInstanceName()
		{
			return _iniFile.GetIniValue( SECTION, DBatUserSettings.Keys.INSTANCENAME );
		}

		public void SetInstanceName( String strServerInstanceName )
		{
			_iniFile.SetValue( SECTION, DBatUserSettings.Keys.INSTANCENAME, strServerInstanceName );
		}

		public String GetRemoteFileName()
		{
			return IniFileReaderHelper.GetString( _iniFile, SECTION, DBatUserSettings.Keys.REMOTEFILENAME, DBatUserSettings.Defaults.REMOTEFILEDEFAULT );
		}

		public void SetRemoteFileName( String strRemoteFileName )
		{
			_iniFile.SetValue( SECTION, DBatUserSettings.Keys.REMOTEFILENAME, strRemoteFileName );
		}

		public String GetDatabaseName()
		{
			return IniFileReaderHelper.GetString( _iniFile, SECTION, DBatUserSettings.Keys.DATABASENAME, DBatUserSettings.Defaults.DATABASENAMEDEFAULT );
		}

		public String GetRemoteFileFilterExtension()
		{
			return IniFileReaderHelper.GetString( _iniFile, SECTION, DBatUserSettings.Keys.REMOTEFILEEXTENSIONFILTER, DBatUserSettings.Defaults.REMOTEFILEEXTENSIONFILTERDEFAULT );
		}
	}
}
