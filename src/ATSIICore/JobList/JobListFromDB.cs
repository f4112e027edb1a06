using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace ATSIICore.JobList
{
    /// <summary>
    /// The projects, their job names and job ids as last loaded from the database. The caller
    /// opens the connection before ReloadProjectsAndJobNames; the other members answer from what
    /// was loaded.
    /// </summary>
    public class JobListFromDB
    {
        private readonly SqlConnection m_connection;
        private string[] m_arrProjects = new string[0];
        private readonly Dictionary<string, List<string>> m_jobNamesByProject = new Dictionary<string, List<string>>();
        private readonly Dictionary<string, int> m_jobIDs = new Dictionary<string, int>();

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
            m_jobIDs.Clear();
            using (SqlCommand command = new SqlCommand("SELECT ProjectName, JobName, JobID FROM Jobs ORDER BY ProjectName, JobName", m_connection))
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
                    m_jobIDs.Add(strProject + "\0" + reader.GetString(1), reader.GetInt32(2));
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
            int iJobID;
            if (!m_jobIDs.TryGetValue(strProject + "\0" + strJobName, out iJobID))
            {
                throw new ApplicationException(String.Format("Job [{0}] - [{1}] does not exist.", strProject, strJobName));
            }
            return iJobID;
        }
    }
}
