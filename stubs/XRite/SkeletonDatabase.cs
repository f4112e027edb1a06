// SKELETON: signatures agreed between the parts of the build; each helper moves the members it
// owns out of here into real files and deletes them from this file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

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
