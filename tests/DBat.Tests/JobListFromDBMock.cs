/*
 * A test double for JobListFromDB. It logs the arguments it receives, answers with values the test
 * presets, and flags whether a reload was asked for.
 */
using System.Collections;
using ATSIICore.JobList;

public class JobListFromDBMock : JobListFromDB
{
    public string[] m_CurrentProjects;

    public bool m_bIsReloadCalled;
    public override void ReloadProjectsAndJobNames()
    {
        m_bIsReloadCalled = true;
    }


    public override string[] CurrentProjects
    {
        get
        {
            return m_CurrentProjects;
        }
    }

    public ArrayList m_GetJobIDForJobName_arrJobName = new ArrayList();
    public ArrayList m_GetJobIDForJobName_arrProject = new ArrayList();
    public override int GetJobIDForJobName(string strJobName, string strProject)
    {
        m_GetJobIDForJobName_arrJobName.Add(strJobName);
        m_GetJobIDForJobName_arrProject.Add(strProject);

        // The count taken after adding serves as the returned ID, so the first call returns 1 and
        // the second returns 2. Each call therefore gets a distinct ID in call order.
        return m_GetJobIDForJobName_arrJobName.Count;
    }

    public string m_GetJobNamesForProject_strProject = null;
    public string[] m_GetJobNamesForProject_arrJobNames = null;
    public override string[] GetJobNamesForProject(string strProject)
    {
        // Only the last project asked for is kept.
        m_GetJobNamesForProject_strProject = strProject;
        return m_GetJobNamesForProject_arrJobNames;
    }
}
