/*
 * A test double for DBJobDataSource. It stores the arguments of DeleteJob, GetIJobInfo, LockJob
 * and UnlockJob in public fields so tests can assert on them, and GetIJobInfo returns whatever the
 * test preset.
 */
using System.Collections;
using ATSIICore.Jobs;

public class DBJobDataSourceMock : DBJobDataSource
{
    public IJobInfo m_GetIJobInfoJobInfo;
    public ArrayList m_DeleteJob_arrJobID = new ArrayList();

    public IJobInfoDB m_LockJobJobInfo;
    public IJobInfoDB m_UnlockJob_JobInfo;

    public ArrayList m_GetIJobInfoArrStrJobName = new ArrayList();
    public ArrayList m_GetIJobInfoArrStrProjectName = new ArrayList();
    public override void DeleteJob(int iJobID)
    {
        m_DeleteJob_arrJobID.Add(iJobID);
    }

    public override IJobInfoDB GetIJobInfo(string strJobName, string strProjectName)
    {
        // The two lists grow in step, so index i of each belongs to the same call.
        m_GetIJobInfoArrStrJobName.Add(strJobName);
        m_GetIJobInfoArrStrProjectName.Add(strProjectName);
        return m_GetIJobInfoJobInfo;
    }

    public override void LockJob(IJobInfoDB job)
    {
        // Only the most recent job is kept, because each call overwrites the last.
        m_LockJobJobInfo = job;
    }

    public override void UnlockJob(IJobInfoDB job)
    {
        m_UnlockJob_JobInfo = job;
    }
}
