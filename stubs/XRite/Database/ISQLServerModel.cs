// Stand-in for the maker's XRite utility library: XRite.Utility.Database, the SQL Server model that
// the program asks for servers, logins, backup and restore.
using System.Collections.Generic;
using XRite.Utility.DB;

namespace XRite.Utility.Database
{
    public interface ISQLServerModel
    {
        List<string> GetServerList();
        void InitServer();
        void Connect(string strServerName, SqlServerService service);
        void Disconnect();
        List<string> GetUsersLogin(string strDatabaseName);
        void Backup(string strDatabaseName, string strFullPath);
        void Restore(string strDatabaseName, string strFullPath);
        void AddUser(string strLogin, string strDatabaseName, string[] arrServerRoles, string[] arrDatabaseRoles);
        void RemoveUser(string strDatabaseName, string strLogin);
    }
}
