using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace ATSIICore.JobList
{
    /// <summary>
    /// The projects and their job names as last loaded from the database. The caller opens the
    /// connection before ReloadProjectsAndJobNames and GetJobIDForJobName; the other members
    /// answer from what was loaded.
    /// </summary>
    public class JobListFromDB
    {
        private readonly SqlConnection m_connection;
        private string[] m_arrProjects = new string[0];
        private readonly Dictionary<string, List<string>> m_jobNamesByProject = new Dictionary<string, List<string>>();

        public JobListFromDB(SqlConnection connection)
        {
            m_connection = connection;
        }

        /// <summary>
        /// For test doubles, which override every member.
        /// </summary>
        protected JobListFromDB()
        {
        }

        /// <summary>
        /// Loads the distinct project names and each project's job names, both in order.
        /// </summary>
        public virtual void ReloadProjectsAndJobNames()
        {
            var projects = new List<string>();
            m_jobNamesByProject.Clear();
            using (SqlCommand command = new SqlCommand("SELECT ProjectName, JobName FROM Jobs ORDER BY ProjectName, JobName", m_connection))
            using (SqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    string strProject = reader.GetString(0);
                    if (!m_jobNamesByProject.ContainsKey(strProject))
                    {
                        projects.Add(strProject);
                        m_jobNamesByProject.Add(strProject, new List<string>());
                    }
                    m_jobNamesByProject[strProject].Add(reader.GetString(1));
                }
            }
            m_arrProjects = projects.ToArray();
        }

        public virtual string[] CurrentProjects
        {
            get
            {
                return m_arrProjects;
            }
        }

        /// <returns>The loaded job names of the project; none for a project not loaded.</returns>
        public virtual string[] GetJobNamesForProject(string strProject)
        {
            List<string> jobNames;
            return m_jobNamesByProject.TryGetValue(strProject, out jobNames) ? jobNames.ToArray() : new string[0];
        }

        public virtual int GetJobIDForJobName(string strJobName, string strProject)
        {
            using (SqlCommand command = new SqlCommand("SELECT JobID FROM Jobs WHERE ProjectName = @project AND JobName = @job", m_connection))
            {
                command.Parameters.AddWithValue("@project", strProject);
                command.Parameters.AddWithValue("@job", strJobName);
                object jobID = command.ExecuteScalar();
                if (jobID == null)
                {
                    throw new ApplicationException(String.Format("Job [{0}] - [{1}] does not exist.", strProject, strJobName));
                }
                return (int)jobID;
            }
        }
    }
}
