using System;
using System.Data.SqlClient;

namespace ATSIICore.Password
{
    /// <summary>
    /// Reads and writes the database password (the one row of DatabasePassword) on an open
    /// connection. The password is kept as plain text; NULL means no password is set.
    /// </summary>
    public class DBPasswordDataSource
    {
        private readonly SqlConnection m_connection;

        public DBPasswordDataSource(SqlConnection connection)
        {
            m_connection = connection;
        }

        /// <returns>The stored password, or null when none is set.</returns>
        public string GetPassword()
        {
            using (SqlCommand command = new SqlCommand("SELECT Password FROM DatabasePassword", m_connection))
            {
                object password = command.ExecuteScalar();
                return password == DBNull.Value ? null : (string)password;
            }
        }

        public void SetPassword(string strPassword)
        {
            using (SqlCommand command = new SqlCommand("UPDATE DatabasePassword SET Password = @password", m_connection))
            {
                command.Parameters.AddWithValue("@password", strPassword);
                command.ExecuteNonQuery();
            }
        }
    }
}
