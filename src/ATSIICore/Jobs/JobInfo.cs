/*
 * Holds a job's id, name and project name exactly as given to the constructor, and the IJobInfoDB
 * getters return them unchanged; nothing is checked, so a null name or any id, including zero or a
 * negative one, comes back as stored.
 */
namespace ATSIICore.Jobs
{
    public class JobInfo : IJobInfo
    {
        private readonly int m_iJobID;
        private readonly string m_strJobName;
        private readonly string m_strProjectName;

        public JobInfo(int iJobID, string strJobName, string strProjectName)
        {
            m_iJobID = iJobID;
            m_strJobName = strJobName;
            m_strProjectName = strProjectName;
        }

        #region IJobInfoDB Members

        public string GetJobName()
        {
            return m_strJobName;
        }

        public string GetProjectName()
        {
            return m_strProjectName;
        }

        public int GetJobID()
        {
            return m_iJobID;
        }

        #endregion IJobInfoDB Members
    }
}
