// Stand-in for the maker's XRite utility library: XRite.Utility.Database.SMOServer, which manages a
// SQL Server instance (found through the SQL Browser, UDP 1434) with plain SQL commands.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Net;
using System.Net.Sockets;
using System.Text;
using XRite.Utility.DB;
using XRite.Utility.PercentComplete;

namespace XRite.Utility.Database
{
    public class SMOServer : ISQLServerModel
    {
        #region Fields
        private const int SQL_BROWSER_PORT = 1434;
        private const int SQL_BROWSER_WAIT_MS = 1000;
        private const byte CLNT_UCAST_EX = 0x03;
        private const byte CLNT_UCAST_INST = 0x04;

        private readonly PercentCompleteModel m_percentCompleteModel;
        private string m_strMasterConnectionString;
        #endregion

        public SMOServer(PercentCompleteModel percentCompleteModel)
        {
            m_percentCompleteModel = percentCompleteModel;
        }

        #region Servers
        /// <summary>The servers whose SQL Browser on this machine answers; empty when none does.</summary>
        public List<string> GetServerList()
        {
            var servers = new List<string>();
            foreach (Dictionary<string, string> record in AskSqlBrowser("127.0.0.1", new[] { CLNT_UCAST_EX }))
            {
                if (!servers.Contains(record["ServerName"]))
                {
                    servers.Add(record["ServerName"]);
                }
            }
            return servers;
        }

        public void InitServer()
        {
            m_strMasterConnectionString = null;
        }

        public void Connect(string strServerName, SqlServerService service)
        {
            byte[] arrRequest = new byte[service.InstanceName.Length + 2];
            arrRequest[0] = CLNT_UCAST_INST;
            Encoding.ASCII.GetBytes(service.InstanceName, 0, service.InstanceName.Length, arrRequest, 1);
            List<Dictionary<string, string>> records = AskSqlBrowser(strServerName, arrRequest);
            if (records.Count == 0 || !records[0].ContainsKey("tcp"))
            {
                throw new ApplicationException(string.Format(
                    "SQL Server instance [{0}] on [{1}] does not answer.", service.InstanceName, strServerName));
            }
            var builder = new SqlConnectionStringBuilder();
            builder.DataSource = strServerName + "," + records[0]["tcp"];
            builder.InitialCatalog = "master";
            builder.UserID = Environment.UserName;
            builder.Password = "";
            builder.Pooling = false;
            using (var connection = new SqlConnection(builder.ConnectionString))
            {
                connection.Open();
            }
            m_strMasterConnectionString = builder.ConnectionString;
        }

        public void Disconnect()
        {
            m_strMasterConnectionString = null;
        }

        /// <summary>
        /// Sends one SQL Browser request to the server and returns the records of the answers that
        /// come within a second (key/value pairs such as ServerName, InstanceName, tcp).
        /// </summary>
        private static List<Dictionary<string, string>> AskSqlBrowser(string strServerName, byte[] arrRequest)
        {
            var records = new List<Dictionary<string, string>>();
            using (var client = new UdpClient())
            {
                client.Send(arrRequest, arrRequest.Length, strServerName, SQL_BROWSER_PORT);
                DateTime end = DateTime.Now.AddMilliseconds(SQL_BROWSER_WAIT_MS);
                try
                {
                    while (client.Client.Poll((int)Math.Max(0, (end - DateTime.Now).TotalMilliseconds) * 1000, SelectMode.SelectRead))
                    {
                        IPEndPoint from = null;
                        byte[] arrReply = client.Receive(ref from);
                        string strReply = Encoding.ASCII.GetString(arrReply, 3, arrReply[1] | arrReply[2] << 8);
                        foreach (string strRecord in strReply.Split(new[] { ";;" }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            string[] arrParts = strRecord.Split(';');
                            var record = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                            for (int i = 0; i + 1 < arrParts.Length; i += 2)
                            {
                                record[arrParts[i]] = arrParts[i + 1];
                            }
                            records.Add(record);
                        }
                    }
                }
                catch (SocketException)
                {
                    // Nothing listens there (the port is unreachable): no answer.
                }
            }
            return records;
        }
        #endregion

        #region Users
        public List<string> GetUsersLogin(string strDatabaseName)
        {
            var logins = new List<string>();
            using (SqlConnection connection = OpenConnection(strDatabaseName))
            using (var command = new SqlCommand("SELECT name FROM sys.database_principals WHERE type = 'U' ORDER BY name", connection))
            using (SqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    logins.Add(reader.GetString(0));
                }
            }
            return logins;
        }

        public void AddUser(string strLogin, string strDatabaseName, string[] arrServerRoles, string[] arrDatabaseRoles)
        {
            using (SqlConnection connection = OpenConnection("master"))
            {
                Execute(connection, "CREATE LOGIN " + Quote(strLogin) + " FROM WINDOWS", null);
                foreach (string strRole in arrServerRoles)
                {
                    Execute(connection, "ALTER SERVER ROLE " + Quote(strRole) + " ADD MEMBER " + Quote(strLogin), null);
                }
            }
            using (SqlConnection connection = OpenConnection(strDatabaseName))
            {
                Execute(connection, "CREATE USER " + Quote(strLogin) + " FOR LOGIN " + Quote(strLogin), null);
                foreach (string strRole in arrDatabaseRoles)
                {
                    Execute(connection, "ALTER ROLE " + Quote(strRole) + " ADD MEMBER " + Quote(strLogin), null);
                }
            }
        }

        public void RemoveUser(string strDatabaseName, string strLogin)
        {
            using (SqlConnection connection = OpenConnection(strDatabaseName))
            {
                Execute(connection, "DROP USER " + Quote(strLogin), null);
            }
            using (SqlConnection connection = OpenConnection("master"))
            {
                Execute(connection, "DROP LOGIN " + Quote(strLogin), null);
            }
        }
        #endregion

        #region Backup and restore
        public virtual void Backup(string strDatabaseName, string strFullPath)
        {
            m_percentCompleteModel.UpdateCompleteState("0 percent backed up", 0);
            using (SqlConnection connection = OpenConnection("master"))
            {
                Execute(connection, "BACKUP DATABASE " + Quote(strDatabaseName) + " TO DISK = @path WITH INIT", strFullPath);
            }
            m_percentCompleteModel.UpdateCompleteState("100 percent backed up", 100);
        }

        public void Restore(string strDatabaseName, string strFullPath)
        {
            m_percentCompleteModel.UpdateCompleteState("0 percent restored", 0);
            using (SqlConnection connection = OpenConnection("master"))
            {
                Execute(connection, "RESTORE DATABASE " + Quote(strDatabaseName) + " FROM DISK = @path WITH REPLACE", strFullPath);
            }
            m_percentCompleteModel.UpdateCompleteState("100 percent restored", 100);
        }
        #endregion

        #region Helpers
        /// <summary>An open connection to the connected server, with the given database selected.</summary>
        private SqlConnection OpenConnection(string strDatabaseName)
        {
            var builder = new SqlConnectionStringBuilder(m_strMasterConnectionString);
            builder.InitialCatalog = strDatabaseName;
            var connection = new SqlConnection(builder.ConnectionString);
            connection.Open();
            return connection;
        }

        private static void Execute(SqlConnection connection, string strSql, string strPath)
        {
            using (var command = new SqlCommand(strSql, connection))
            {
                if (strPath != null)
                {
                    command.Parameters.AddWithValue("@path", strPath);
                }
                command.ExecuteNonQuery();
            }
        }

        /// <summary>A database, login or role name as a bracketed identifier.</summary>
        private static string Quote(string strName)
        {
            return "[" + strName?.Replace("]", "]]") + "]";
        }
        #endregion
    }
}
