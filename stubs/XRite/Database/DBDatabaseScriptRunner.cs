// Stand-in for the maker's XRite utility library: XRite.Utility.Database.DBDatabaseScriptRunner,
// which runs a SQL script the way the SQL Server tools do (batches separated by GO).
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace XRite.Utility.Database
{
    /// <summary>Runs a SQL script (statements separated by lines holding only GO) on a connection.</summary>
    public class DBDatabaseScriptRunner
    {
        /// <param name="connection">an open connection</param>
        public void RunScript(SqlConnection connection, string strScript)
        {
            foreach (string strBatch in Regex.Split(strScript, @"^[ \t]*GO[ \t]*\r?$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            {
                if (strBatch.Trim().Length == 0)
                {
                    continue;
                }
                using (var command = new SqlCommand(strBatch, connection))
                {
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
