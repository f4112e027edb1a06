// Stand-in for the maker's XRite utility library: XRite.Utility.Database.DBMasterDataSource, which
// asks SQL Server (on the master database) about files on the server's own disk.
using System;
using System.Collections;
using System.Data.SqlClient;

namespace XRite.Utility.Database
{
    public class DBMasterDataSource
    {
        private readonly SqlConnection m_masterConnection;

        /// <param name="masterConnection">a connection to master, opened by the caller before each call</param>
        public DBMasterDataSource(SqlConnection masterConnection)
        {
            m_masterConnection = masterConnection;
        }

        /// <summary>The names of the files in the server's folder that end with the filter, sorted.</summary>
        public ArrayList GetRemoteFiles(string strDirectory, string strFilter)
        {
            var alFiles = new ArrayList();
            using (var command = new SqlCommand("EXEC master.dbo.xp_dirtree @path, 1, 1", m_masterConnection))
            {
                command.Parameters.AddWithValue("@path", strDirectory);
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string strName = reader.GetString(0);
                        if (reader.GetInt32(2) == 1 && strName.EndsWith(strFilter, StringComparison.OrdinalIgnoreCase))
                        {
                            alFiles.Add(strName);
                        }
                    }
                }
            }
            alFiles.Sort();
            return alFiles;
        }

        public bool DoesRemoteFileExist(string strFullPath)
        {
            using (var command = new SqlCommand("EXEC master.dbo.xp_fileexist @path", m_masterConnection))
            {
                command.Parameters.AddWithValue("@path", strFullPath);
                return Convert.ToInt32(command.ExecuteScalar()) == 1;
            }
        }
    }
}
