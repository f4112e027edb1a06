namespace ATSIICore.Jobs
{
    /// <summary>
    /// A job as the database knows it: its id, name and project.
    /// </summary>
    public interface IJobInfoDB
    {
        string GetJobName();
        string GetProjectName();
        int GetJobID();
    }

    public interface IJobInfo : IJobInfoDB
    {
    }
}
