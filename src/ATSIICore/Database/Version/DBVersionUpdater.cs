using System.Data.SqlClient;

namespace ATSIICore.Database.Version
{
    /// <summary>
    /// Knows the version of an ATSII database: 2 and up support the archiving logic, 1 is an
    /// older database.
    /// </summary>
    public class DBVersionUpdater
    {
        /// <summary>
        /// SQL Server's error number for an object name that doesn't exist.
        /// </summary>
        private const int INVALID_OBJECT_NAME_ERROR = 208;

        /// <summary>
        /// Reads the version on an open connection; a database without the DatabaseVersion table
        /// predates it and is version 1.
        /// </summary>
        public int GetDatabaseVersion(SqlConnection connection)
        {
            using (SqlCommand command = new SqlCommand("SELECT Version FROM DatabaseVersion", connection))
            {
                try
                {
                    return (int)command.ExecuteScalar();
                }
                catch (SqlException e) when (e.Number == INVALID_OBJECT_NAME_ERROR)
                {
                    return 1;
                }
            }
        }
    }
}
