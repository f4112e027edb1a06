// SKELETON: signatures agreed between the parts of the build; each helper moves the members it
// owns out of here into real files and deletes them from this file.
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using XRite.Utility.Application;
using XRite.Utility.IniFile;

namespace ATSIICore
{
    public static partial class ATSIIAppsHelper
    {
        public static bool Authenticate(string strPassword, Password.IChangePasswordView changePasswordView,
                                        Password.IEnterPasswordView enterPasswordView,
                                        Password.PasswordDataSourceFactory passwordDataSourceFactory,
                                        GenericGUI.IErrorShower shower, Form owner) { throw new NotImplementedException(); }
    }
}

namespace ATSIICore.Password
{
    public delegate void PasswordEntered();
    public delegate void PasswordChangeRequest();

    public interface IEnterPasswordView
    {
        event PasswordEntered ePasswordEntered;
        event PasswordChangeRequest ePasswordChangeRequest;
        string GetEnteredPassword();
        void CloseView();
        bool SubmitSelected { get; set; }
        bool ChangePasswordSelected { get; set; }
    }

    public interface IChangePasswordView
    {
    }

    public class PasswordDataSourceFactory
    {
        public PasswordDataSourceFactory(SqlConnection connection) { throw new NotImplementedException(); }
    }
}

namespace ATSIICore.Jobs
{
    public interface IJobInfoDB
    {
        string GetJobName();
        string GetProjectName();
        int GetJobID();
    }

    public interface IJobInfo : IJobInfoDB
    {
    }

    public class DBJobDataSource
    {
        public DBJobDataSource(SqlConnection connection) { throw new NotImplementedException(); }
        protected DBJobDataSource() { }
        public virtual IJobInfoDB GetIJobInfo(string strJobName, string strProjectName) { throw new NotImplementedException(); }
        public virtual void LockJob(IJobInfoDB job) { throw new NotImplementedException(); }
        public virtual void UnlockJob(IJobInfoDB job) { throw new NotImplementedException(); }
        public virtual void DeleteJob(int iJobID) { throw new NotImplementedException(); }
    }
}

namespace ATSIICore.JobList
{
    public class JobListFromDB
    {
        public JobListFromDB(SqlConnection connection) { throw new NotImplementedException(); }
        protected JobListFromDB() { }
        public virtual void ReloadProjectsAndJobNames() { throw new NotImplementedException(); }
        public virtual string[] CurrentProjects { get { throw new NotImplementedException(); } }
        public virtual string[] GetJobNamesForProject(string strProject) { throw new NotImplementedException(); }
        public virtual int GetJobIDForJobName(string strJobName, string strProject) { throw new NotImplementedException(); }
    }
}

namespace ATSIICore.Database.Version
{
    public class DBVersionUpdater
    {
        public int GetDatabaseVersion(SqlConnection connection) { throw new NotImplementedException(); }
    }
}

namespace ATSIICore.Database.AutoArchive
{
    public enum EAutoArchiveMode { AutoArchiveOff, AutoArchive, AutoArchiveAndDeleteSheets }

    public class TAutoArchiveOptionsInfo
    {
        public EAutoArchiveMode AutoArchiveMode { get; set; }
        public int CheckMonthlyFrequency { get; set; }
        public int DeleteSheetAgeMonths { get; set; }
        public DateTime NextArchiveCheckDateTime { get; set; }
        public string ArchivePath { get; set; }
        public bool IsInProgress { get; set; }
        public string LastArchiveDateDisplay { get; set; }
    }

    public interface IArchiveModel
    {
        void SetConnection(SqlConnection connection);
        bool CanAutoArchiveBePerformed { get; }
        string ArchivePath { get; set; }
        TAutoArchiveOptionsInfo GetAutoArchiveOptionsInfo();
        void SaveArchiveOptions(EAutoArchiveMode autoArchiveMode, int iCheckMonthlyFrequency, int iDeleteSheetAgeMonths,
                                DateTime nextArchiveCheckDateTime, string strArchivePath);
        bool GetDatabaseSupportsArchivingLogic();
        string GetArchiveFullPath(DateTime startTime);
        string CheckNoConnectedComputers();
        void SetDatabaseExclusiveLockState(bool bExclusive);
        void CreateAutoArchiveExecuteScript();
        void RunManualArchive(string strArchiveFullPath, int iDeleteSheetAgeMonths);
    }

    public class DBArchiveDataSource
    {
        public DBArchiveDataSource(XRite.Utility.Database.DBDatabaseScriptRunner scriptRunner) { throw new NotImplementedException(); }
    }

    public class ArchiveModel : IArchiveModel
    {
        public ArchiveModel(DBArchiveDataSource dataSource, XRite.Utility.Database.ScriptUtility scriptUtility,
                            Version.DBVersionUpdater versionUpdater) { throw new NotImplementedException(); }
        public void SetConnection(SqlConnection connection) { throw new NotImplementedException(); }
        public bool CanAutoArchiveBePerformed { get { throw new NotImplementedException(); } }
        public string ArchivePath { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
        public TAutoArchiveOptionsInfo GetAutoArchiveOptionsInfo() { throw new NotImplementedException(); }
        public void SaveArchiveOptions(EAutoArchiveMode autoArchiveMode, int iCheckMonthlyFrequency, int iDeleteSheetAgeMonths,
                                       DateTime nextArchiveCheckDateTime, string strArchivePath) { throw new NotImplementedException(); }
        public bool GetDatabaseSupportsArchivingLogic() { throw new NotImplementedException(); }
        public string GetArchiveFullPath(DateTime startTime) { throw new NotImplementedException(); }
        public string CheckNoConnectedComputers() { throw new NotImplementedException(); }
        public void SetDatabaseExclusiveLockState(bool bExclusive) { throw new NotImplementedException(); }
        public void CreateAutoArchiveExecuteScript() { throw new NotImplementedException(); }
        public void RunManualArchive(string strArchiveFullPath, int iDeleteSheetAgeMonths) { throw new NotImplementedException(); }
    }
}
