using System.Data.SqlClient;

namespace ATSIICore.Password
{
    /// <summary>
    /// Creates the data source of the database password on the given connection.
    /// </summary>
    public class PasswordDataSourceFactory
    {
        private readonly SqlConnection m_connection;

        public PasswordDataSourceFactory(SqlConnection connection)
        {
            m_connection = connection;
        }

        public DBPasswordDataSource CreatePasswordDataSource()
        {
            return new DBPasswordDataSource(m_connection);
        }
    }
}
