using System;
using System.Data.SqlClient;

namespace ATSIICore.Jobs
{
    /// <summary>
    /// Looks up, locks, unlocks and deletes jobs on a connection that the caller opens.
    /// </summary>
    public class DBJobDataSource
    {
        private readonly SqlConnection m_connection;

        public DBJobDataSource(SqlConnection connection)
        {
            m_connection = connection;
        }

        /// <summary>
        /// For test doubles, which override every member.
        /// </summary>
        protected DBJobDataSource()
        {
        }

        public virtual IJobInfoDB GetIJobInfo(string strJobName, string strProjectName)
        {
            using (SqlCommand command = new SqlCommand("SELECT JobID FROM Jobs WHERE ProjectName = @project AND JobName = @job", m_connection))
            {
                command.Parameters.AddWithValue("@project", strProjectName);
                command.Parameters.AddWithValue("@job", strJobName);
                object jobID = command.ExecuteScalar();
                if (jobID == null)
                {
                    throw new ApplicationException(String.Format("Job [{0}] - [{1}] does not exist.", strProjectName, strJobName));
                }
                return new JobInfo((int)jobID, strJobName, strProjectName);
            }
        }

        /// <summary>
        /// Marks the job as locked by this machine. A job that another machine holds stays as it
        /// is and throws ApplicationException; a job this machine holds is locked again.
        /// </summary>
        public virtual void LockJob(IJobInfoDB job)
        {
            using (SqlCommand command = new SqlCommand("UPDATE Jobs SET LockedBy = @host WHERE JobID = @id AND (LockedBy IS NULL OR LockedBy = @host)", m_connection))
            {
                command.Parameters.AddWithValue("@host", Environment.MachineName);
                command.Parameters.AddWithValue("@id", job.GetJobID());
                if (command.ExecuteNonQuery() == 1)
                {
                    return;
                }
            }
            using (SqlCommand command = new SqlCommand("SELECT LockedBy FROM Jobs WHERE JobID = @id", m_connection))
            {
                command.Parameters.AddWithValue("@id", job.GetJobID());
                throw new ApplicationException(String.Format("Job [{0}] is locked by [{1}].", job.GetJobName(), command.ExecuteScalar()));
            }
        }

        public virtual void UnlockJob(IJobInfoDB job)
        {
            using (SqlCommand command = new SqlCommand("UPDATE Jobs SET LockedBy = NULL WHERE JobID = @id", m_connection))
            {
                command.Parameters.AddWithValue("@id", job.GetJobID());
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Deletes the job's sheets, then the job.
        /// </summary>
        public virtual void DeleteJob(int iJobID)
        {
            foreach (string strSql in new[] { "DELETE FROM Sheets WHERE JobID = @id", "DELETE FROM Jobs WHERE JobID = @id" })
            {
                using (SqlCommand command = new SqlCommand(strSql, m_connection))
                {
                    command.Parameters.AddWithValue("@id", iJobID);
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
