// SKELETON: signatures agreed between the parts of the build; each helper moves the members it
// owns out of here into real files and deletes them from this file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace XRite.Utility
{
    public delegate void GenericEventHandler();

    public static class SynchronizedInvokeHelper
    {
        public static void ExecuteOnCreateThread(this Control control, MethodInvoker method) { throw new NotImplementedException(); }
    }

    public class DlgYesNoWithAList : Form
    {
        public string[] AddItems { set { throw new NotImplementedException(); } }
    }
}

namespace XRite.Utility.Threading
{
    public static class ThreadUtility
    {
        public static Thread CreateAndStartThread(ThreadStart start, string strName) { throw new NotImplementedException(); }
    }

    public static class ThreadUtilityLocalCulture
    {
        public static Thread CreateAndStartThread(ThreadStart start, string strName, CultureInfo culture) { throw new NotImplementedException(); }
    }
}

namespace XRite.Localization
{
    public static class CultureManager
    {
        public static CultureInfo Culture { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    }

    public abstract class ResourceBundle
    {
        protected abstract string GetResXStringLocation();
        public string GetString(string strKey) { throw new NotImplementedException(); }
    }
}

namespace XRite.Help.UI
{
    public class HelpEvent
    {
        public HelpEvent(Control owner, string strHelpFile, string strTopic) { throw new NotImplementedException(); }
        public void DisplayHelpDialog() { throw new NotImplementedException(); }
    }
}

namespace XRite.Utility.Application
{
    public enum EApplicationType { ATSII, Capricorn, ZoneControl }

    public class FileLocationHelper
    {
        public FileLocationHelper(bool isBelreroApplication, EApplicationType applicationType, bool isDensityOnly) { throw new NotImplementedException(); }
        public string GetSettingsDirectory() { throw new NotImplementedException(); }
        public string GetLogFileDirectory() { throw new NotImplementedException(); }
        public string GetDatabaseBackupDirectory() { throw new NotImplementedException(); }
    }
}

namespace XRite.Utility.Diagnostics
{
    public static class UniqueAppEnforcer
    {
        public static void BringOtherToFrontAndExitIfNotUnique() { throw new NotImplementedException(); }
    }
}

namespace XRite.Utility.Logging
{
    public static class ATSIIScanLogger
    {
        public static void TurnOnLogger(string strLogDirectory, string strApplicationName) { throw new NotImplementedException(); }
        public static void TurnOffLogger() { throw new NotImplementedException(); }
        public static void LogException(string strMessage, Exception e) { throw new NotImplementedException(); }
    }
}

namespace XRite.ColorEnumerations
{
    public static class CalSpaceTypeUtility
    {
        public static void SetIsCapricornOrZoneControl(bool bIsCapricornOrZoneControl) { throw new NotImplementedException(); }
        public static void SetSpectroEyeEnabled(bool bEnabled) { throw new NotImplementedException(); }
    }
}

namespace XRite.Utility.IniFile
{
    public interface IFormattedINIFile
    {
        /// <summary>null when the key is absent.</summary>
        string GetIniValue(string strSection, string strKey);
        void SetValue(string strSection, string strKey, string strValue);
    }

    public class INIFileFactory
    {
        public INIFileFactory(XRite.Utility.Application.FileLocationHelper fileLocationHelper) { throw new NotImplementedException(); }
        /// <summary>The file lives in the helper's settings directory.</summary>
        public IFormattedINIFile CreateINIFile(string strFileName) { throw new NotImplementedException(); }
    }

    public static class IniFileReaderHelper
    {
        public static string GetString(IFormattedINIFile iniFile, string strSection, string strKey, string strDefault) { throw new NotImplementedException(); }
    }
}

namespace XRite.Utility.PercentComplete
{
    public delegate void PercentCompleteChanged(string strInformation, int iPercent);

    public class PercentCompleteModel
    {
        public event PercentCompleteChanged ePercentCompleteChanged;
        public void UpdateCompleteState(string strInformation, int iPercent) { throw new NotImplementedException(); }
        public void ResetCompleteState() { throw new NotImplementedException(); }
    }
}

namespace XRite.Utility.DB
{
    public class SqlServerService
    {
        public SqlServerService(string strServiceName) { throw new NotImplementedException(); }
        public string InstanceName { get { throw new NotImplementedException(); } }
    }
}

namespace XRite.Utility.Database
{
    public interface ISQLServerModel
    {
        List<string> GetServerList();
        void InitServer();
        void Connect(string strServerName, XRite.Utility.DB.SqlServerService service);
        void Disconnect();
        List<string> GetUsersLogin(string strDatabaseName);
        void Backup(string strDatabaseName, string strFullPath);
        void Restore(string strDatabaseName, string strFullPath);
        void AddUser(string strLogin, string strDatabaseName, string[] arrServerRoles, string[] arrDatabaseRoles);
        void RemoveUser(string strDatabaseName, string strLogin);
    }

    public class SMOServer : ISQLServerModel
    {
        public SMOServer(XRite.Utility.PercentComplete.PercentCompleteModel percentCompleteModel) { throw new NotImplementedException(); }
        public List<string> GetServerList() { throw new NotImplementedException(); }
        public void InitServer() { throw new NotImplementedException(); }
        public void Connect(string strServerName, XRite.Utility.DB.SqlServerService service) { throw new NotImplementedException(); }
        public void Disconnect() { throw new NotImplementedException(); }
        public List<string> GetUsersLogin(string strDatabaseName) { throw new NotImplementedException(); }
        public void Backup(string strDatabaseName, string strFullPath) { throw new NotImplementedException(); }
        public void Restore(string strDatabaseName, string strFullPath) { throw new NotImplementedException(); }
        public void AddUser(string strLogin, string strDatabaseName, string[] arrServerRoles, string[] arrDatabaseRoles) { throw new NotImplementedException(); }
        public void RemoveUser(string strDatabaseName, string strLogin) { throw new NotImplementedException(); }
    }

    public class DBMasterDataSource
    {
        public DBMasterDataSource(SqlConnection masterConnection) { throw new NotImplementedException(); }
        public ArrayList GetRemoteFiles(string strDirectory, string strFilter) { throw new NotImplementedException(); }
        public bool DoesRemoteFileExist(string strFullPath) { throw new NotImplementedException(); }
    }

    /// <summary>Runs a SQL script (statements separated by lines holding only GO) on a connection.</summary>
    public class DBDatabaseScriptRunner
    {
        public void RunScript(SqlConnection connection, string strScript) { throw new NotImplementedException(); }
    }

    /// <summary>Reads SQL scripts from files beside the program.</summary>
    public class ScriptUtility
    {
        public static ScriptUtility CreateScriptUtility() { throw new NotImplementedException(); }
        public string GetScript(string strScriptName) { throw new NotImplementedException(); }
    }
}

namespace ImportExportTest
{
    public class ProgressChangedArgs : EventArgs
    {
        public double Progress { get { throw new NotImplementedException(); } }
        public string Message { get { throw new NotImplementedException(); } }
    }
}

namespace XRite.DataTransfer
{
    public delegate void ProgressChangedEventHandler(ImportExportTest.ProgressChangedArgs args);

    public class DataTransferModel
    {
        public DataTransferModel(string strConnectionString) { throw new NotImplementedException(); }
        public event ProgressChangedEventHandler ProgressChanged;
        public void Export(int iJobID, string strPath) { throw new NotImplementedException(); }
        public void Import(ImportExportFile file) { throw new NotImplementedException(); }
    }

    public class ImportExportFile
    {
        public static ImportExportFile Load(string strPath) { throw new NotImplementedException(); }
    }

    public class DuplicateJobException : Exception
    {
        public DuplicateJobException(string strMessage) : base(strMessage) { }
    }
}
