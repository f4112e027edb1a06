/*
 * Passes an archiving script's text and a connection straight to the script runner; ArchiveModel
 * calls this inside its Execute, so the connection is open by then.
 */
using System.Data.SqlClient;
using XRite.Utility.Database;

namespace ATSIICore.Database.AutoArchive
{
    /// <summary>
    /// Runs the archiving scripts on a database.
    /// </summary>
    public class DBArchiveDataSource
    {
        private readonly DBDatabaseScriptRunner m_scriptRunner;

        public DBArchiveDataSource(DBDatabaseScriptRunner scriptRunner)
        {
            m_scriptRunner = scriptRunner;
        }

        public void RunScript(SqlConnection connection, string strScript)
        {
            m_scriptRunner.RunScript(connection, strScript);
        }
    }
}
