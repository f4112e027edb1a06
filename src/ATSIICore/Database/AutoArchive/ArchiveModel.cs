using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Text;
using ATSIICore.Database.Version;
using XRite.Utility.Database;

namespace ATSIICore.Database.AutoArchive
{
    /// <summary>
    /// The archive options and the manual archive of the ATSII database on the connection given
    /// by SetConnection. Each call opens that connection when it is closed and closes it again
    /// after, so the caller may hand it over open or closed.
    /// </summary>
    public class ArchiveModel : IArchiveModel
    {
        #region Constants

        private const string AUTO_ARCHIVE_EXECUTE_SCRIPT = "AutoArchiveExecute.sql";
        private const int ARCHIVING_LOGIC_VERSION = 2;
        private const string NEVER_ARCHIVED = "Never";

        #endregion

        private readonly DBArchiveDataSource m_dataSource;
        private readonly ScriptUtility m_scriptUtility;
        private readonly DBVersionUpdater m_versionUpdater;
        /// <summary>
        /// The manual archive runs on a worker thread while the window's thread may still ask for
        /// the archive path, so the connection serves one call at a time.
        /// </summary>
        private readonly object m_connectionLock = new object();
        private SqlConnection m_connection;

        public ArchiveModel(DBArchiveDataSource dataSource, ScriptUtility scriptUtility,
                            DBVersionUpdater versionUpdater)
        {
            m_dataSource = dataSource;
            m_scriptUtility = scriptUtility;
            m_versionUpdater = versionUpdater;
        }

        #region IArchiveModel Members

        public void SetConnection(SqlConnection connection)
        {
            m_connection = connection;
        }

        /// <summary>
        /// True when there is a connection and it reaches an ATSII database.
        /// </summary>
        public bool CanAutoArchiveBePerformed
        {
            get
            {
                if (m_connection == null)
                {
                    return false;
                }
                try
                {
                    Execute(connection => ExecuteScalar(connection, "SELECT COUNT(*) FROM Sheets"));
                    return true;
                }
                catch (SqlException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The folder of the archive files; when empty, the stored options' folder is used.
        /// </summary>
        public string ArchivePath { get; set; }

        /// <summary>
        /// A database without the archiving logic has no options yet: it gets archiving off, no
        /// folder and no last archive.
        /// </summary>
        public TAutoArchiveOptionsInfo GetAutoArchiveOptionsInfo()
        {
            return Execute(connection =>
            {
                if (!GetDatabaseSupportsArchivingLogic())
                {
                    return new TAutoArchiveOptionsInfo { ArchivePath = "", LastArchiveDateDisplay = NEVER_ARCHIVED };
                }
                using (SqlCommand command = new SqlCommand("SELECT AutoArchiveMode, CheckMonthlyFrequency, DeleteSheetAgeMonths, NextArchiveCheckDateTime, ArchivePath, IsInProgress, LastArchiveDateTime FROM ArchiveOptions", connection))
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    reader.Read();
                    return new TAutoArchiveOptionsInfo
                        {
                            AutoArchiveMode = (EAutoArchiveMode)reader.GetInt32(0),
                            CheckMonthlyFrequency = reader.GetInt32(1),
                            DeleteSheetAgeMonths = reader.GetInt32(2),
                            NextArchiveCheckDateTime = reader.GetDateTime(3),
                            ArchivePath = reader.GetString(4),
                            IsInProgress = reader.GetInt32(5) != 0,
                            LastArchiveDateDisplay = reader.IsDBNull(6) ? NEVER_ARCHIVED : reader.GetDateTime(6).ToString(CultureInfo.CurrentCulture)
                        };
                }
            });
        }

        public void SaveArchiveOptions(EAutoArchiveMode autoArchiveMode, int iCheckMonthlyFrequency, int iDeleteSheetAgeMonths,
                                       DateTime nextArchiveCheckDateTime, string strArchivePath)
        {
            Execute(connection => ExecuteNonQuery(connection,
                "UPDATE ArchiveOptions SET AutoArchiveMode = @mode, CheckMonthlyFrequency = @frequency, DeleteSheetAgeMonths = @age, NextArchiveCheckDateTime = @next, ArchivePath = @path",
                new SqlParameter("@mode", (int)autoArchiveMode),
                new SqlParameter("@frequency", iCheckMonthlyFrequency),
                new SqlParameter("@age", iDeleteSheetAgeMonths),
                new SqlParameter("@next", nextArchiveCheckDateTime),
                new SqlParameter("@path", strArchivePath)));
        }

        public bool GetDatabaseSupportsArchivingLogic()
        {
            return Execute(connection => m_versionUpdater.GetDatabaseVersion(connection) >= ARCHIVING_LOGIC_VERSION);
        }

        /// <summary>
        /// The archive file for an archive started at startTime, e.g. ATSII_20250131_142500.bak in
        /// the archive folder.
        /// </summary>
        public string GetArchiveFullPath(DateTime startTime)
        {
            string strArchivePath = String.IsNullOrEmpty(ArchivePath) ? GetAutoArchiveOptionsInfo().ArchivePath : ArchivePath;
            return Path.Combine(strArchivePath, "ATSII_" + startTime.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture) + ".bak");
        }

        /// <returns>Null when no other computer is connected to the database, else their names,
        /// each followed by a line break.</returns>
        public string CheckNoConnectedComputers()
        {
            return Execute(connection =>
            {
                var computers = new StringBuilder();
                using (SqlCommand command = new SqlCommand("SELECT DISTINCT p.hostname FROM master.sys.sysprocesses p JOIN master.sys.databases d ON p.dbid = d.database_id WHERE d.name = @db AND p.hostname <> @host", connection))
                {
                    command.Parameters.AddWithValue("@db", connection.Database);
                    command.Parameters.AddWithValue("@host", Environment.MachineName);
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            computers.Append(reader.GetString(0)).Append(Environment.NewLine);
                        }
                    }
                }
                return computers.Length == 0 ? null : computers.ToString();
            });
        }

        public void SetDatabaseExclusiveLockState(bool bExclusive)
        {
            Execute(connection => ExecuteNonQuery(connection, "ALTER DATABASE " + QuoteName(connection.Database) +
                                                              (bExclusive ? " SET SINGLE_USER WITH ROLLBACK IMMEDIATE" : " SET MULTI_USER")));
        }

        /// <summary>
        /// Brings an older database's archiving logic up to date (AutoArchiveExecute.sql).
        /// </summary>
        public void CreateAutoArchiveExecuteScript()
        {
            string strScript = m_scriptUtility.GetScript(AUTO_ARCHIVE_EXECUTE_SCRIPT);
            Execute(connection => m_dataSource.RunScript(connection, strScript));
        }

        /// <summary>
        /// Backs the database up to strArchiveFullPath, deletes the sheets older than the months
        /// given and records the archive date.
        /// </summary>
        public void RunManualArchive(string strArchiveFullPath, int iDeleteSheetAgeMonths)
        {
            Execute(connection =>
            {
                Directory.CreateDirectory(Path.GetDirectoryName(strArchiveFullPath));
                ExecuteNonQuery(connection, "BACKUP DATABASE " + QuoteName(connection.Database) + " TO DISK = @path WITH INIT",
                                new SqlParameter("@path", strArchiveFullPath));
                ExecuteNonQuery(connection, "DELETE FROM Sheets WHERE SheetDate < @date",
                                new SqlParameter("@date", DateTime.Now.AddMonths(-iDeleteSheetAgeMonths)));
                ExecuteNonQuery(connection, "UPDATE ArchiveOptions SET LastArchiveDateTime = @now",
                                new SqlParameter("@now", DateTime.Now));
            });
        }

        #endregion IArchiveModel Members

        #region Helpers

        private T Execute<T>(Func<SqlConnection, T> work)
        {
            lock (m_connectionLock)
            {
                bool bOpened = m_connection.State != ConnectionState.Open;
                if (bOpened)
                {
                    m_connection.Open();
                }
                try
                {
                    return work(m_connection);
                }
                finally
                {
                    if (bOpened)
                    {
                        m_connection.Close();
                    }
                }
            }
        }

        private void Execute(Action<SqlConnection> work)
        {
            Execute(connection =>
            {
                work(connection);
                return 0;
            });
        }

        private static object ExecuteScalar(SqlConnection connection, string strSql)
        {
            using (SqlCommand command = new SqlCommand(strSql, connection))
            {
                return command.ExecuteScalar();
            }
        }

        private static void ExecuteNonQuery(SqlConnection connection, string strSql, params SqlParameter[] parameters)
        {
            using (SqlCommand command = new SqlCommand(strSql, connection))
            {
                command.Parameters.AddRange(parameters);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A database name as a bracketed identifier, e.g. [ATSII].
        /// </summary>
        private static string QuoteName(string strName)
        {
            return "[" + strName.Replace("]", "]]") + "]";
        }

        #endregion Helpers
    }
}
