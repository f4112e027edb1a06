/*
 * Holds the steps shared by the project and job controllers. These are: resolving the selected
 * project indices in ManageJobsModel into names, listing a project's jobs, confirming a deletion
 * with the user, and deleting jobs one by one with progress on the main view. Deletions are
 * bracketed by the start and end events, whose subscribers can refuse the work through the start
 * handler's return value and are told when it is over. Subclasses react after job deletion through
 * the DeleteJobsImpl hook, and errors are shown through the DBatShower.
 */
using System;
using System.Data;

using ATSIICore.Database;
using ATSIICore.Jobs;
using ATSIICore.JobList;
using ATSIICore;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Text;

namespace DBat
{
    public class ManageJobsController
    {
        public delegate bool StartEvent();
        public delegate void EndEvent();

        protected JobListFromDB m_jobListFromDB;
        protected DBJobDataSource m_jobDataSource;
        protected DBatShower m_shower;
        protected ManageJobsModel m_model;
        protected IMainView m_mainViewForm;

        /// <summary>
        /// Handlers return false to refuse an operation; see OnStartEvent.
        /// </summary>
        public event StartEvent eStartEvent;
        public event EndEvent eEndEvent;

        public ManageJobsController(JobListFromDB jobListFromDB, DBJobDataSource jobDataSource, DBatShower dBatShower, ManageJobsModel model, IMainView mainViewForm)
        {
            m_jobListFromDB = jobListFromDB;
            m_jobDataSource = jobDataSource;
            m_shower = dBatShower;
            m_model = model;
            m_mainViewForm = mainViewForm;
        }

        protected ManageJobsController()
        {
        }

        protected bool OnStartEvent()
        {
            // Working from a copy means a handler removed after this point does not change the
            // current call.
            StartEvent start = eStartEvent;
            if (start == null)
                return false;

            // Handlers run one at a time in subscription order, and the first false stops the
            // rest. With handlers returning true, true, false, the third refuses and the method
            // returns false. Having no subscriber at all also yields false.
            foreach (StartEvent myEvent in start.GetInvocationList())
            {
                if(myEvent != null)
                    if (!myEvent())
                        return false;
            }
            return true;
        }

        protected void OnEndEvent()
        {
            EndEvent end = eEndEvent;
            if (end != null)
                end();
        }

        protected string[] GetProjects()
        {
            // Each selected index is mapped through the current project list, so indices {1} over
            // projects {P0, P1} give {P1}. The result is empty when nothing is selected.
            int[] selectedIndices = m_model.SelectedProjectIndices;
            string[] projects = new string[selectedIndices.Length];
            for (int i = 0; i < selectedIndices.Length; ++i)
            {
                projects[i] = m_jobListFromDB.CurrentProjects[selectedIndices[i]];
            }

            return projects;
        }

        protected string[] GetJobs()
        {
            // Uses the first selected project, so it throws when no project is selected.
            return GetJobs(GetProjects()[0]);
        }

        protected string[] GetJobs(string strProjectName)
        {
            return m_jobListFromDB.GetJobNamesForProject(strProjectName);
        }

        /// <summary>
        /// Prefixes each job with its project for the confirmation list. For example, project P and
        /// jobs {J1, J2} give {"P - J1", "P - J2"}.
        /// </summary>
        protected static string[] BuildProjectJobsMessage(string[] arrStrJobNames, string strProjectName)
        {
            string[] messageJobsNames = new string[arrStrJobNames.Length];
            int i = 0;
            foreach (string strJobName in arrStrJobNames)
            {
                messageJobsNames[i] = strProjectName + " - " + strJobName;
                i++;
            }
            return messageJobsNames;
        }

        protected bool IsJobDeleteOK(string strProjectName, string[] arrStrJobNames)
        {
            return m_shower.PopupYesNoMessageBox(BuildProjectJobsMessage(arrStrJobNames, strProjectName), GetStringFromBundle("Delete Job(s) confirmation"));
        }

        protected static string GetStringFromBundle(string resourceName)
        {
            return ResourceBundleDBat.GetResourceBundle().GetString(resourceName);
        }

        protected virtual void DeleteJobsImpl()
        {
        }

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is the top level method where the exception will be shown, so has to catch all exceptions.")]
        private void DeleteJobs(string strProjectName, string[] arrStrJobNames)
        {
            // Progress is reported before each job with the previous value, and after it with (i +
            // 1) / count * 100 rounded. Three jobs therefore give 33, 67 and 100. A failed job
            // keeps the old value, and the next message reuses it.
            int percentage = 0;
            for (int i = 0; i < arrStrJobNames.Length; ++i)
            {
                // Each job has its own try, so one failure is shown and the loop goes on to the
                // rest.
                try
                {
                    string strJobName = arrStrJobNames[i];
                    m_mainViewForm.UpdateProgress(percentage, String.Format(GetStringFromBundle("Deleting job {0}"), strJobName));
                    DeleteJob(strJobName, strProjectName);
                    percentage = Convert.ToInt32(((double)(i + 1) / arrStrJobNames.Length) * 100);
                    m_mainViewForm.UpdateProgress(percentage, String.Format(GetStringFromBundle("Successfully deleted job {0}"), strJobName));
                }
                catch (Exception ex)
                {
                    PopupErrorWithOldDbSuggestion(ex);
                }
            }
            // Progress is cleared before the subclass hook runs.
            m_mainViewForm.UpdateProgress(0, "");
            DeleteJobsImpl();
        }

        protected void DeleteJob(string strJobName, string strProjectName)
        {
            // The job is locked, then deleted by the ID looked up for its name within the project.
            m_jobDataSource.LockJob(m_jobDataSource.GetIJobInfo(strJobName, strProjectName));
            m_jobDataSource.DeleteJob(m_jobListFromDB.GetJobIDForJobName(strJobName, strProjectName));
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "cursor is reset, so not disposable. Don't want to dispose cursor from mainview.")]
        protected void ConfirmAndDeleteJobs(string strProjectName, string[] arrStrJobNames)
        {
            // If the user says no, nothing else happens: no cursor change and no start event.
            if (!IsJobDeleteOK(strProjectName, arrStrJobNames)) return;

            Cursor cursor = m_shower.Cursor;
            bool bStarted = false;
            try
            {
                m_shower.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                // The cursor is restored in finally even when the start event refuses the
                // deletion; the end event is raised only after a start that was granted.
                bStarted = OnStartEvent();
                if (bStarted)
                {
                    DeleteJobs(strProjectName, arrStrJobNames);
                }
            }
            finally
            {
                if (bStarted)
                    OnEndEvent();
                // The saved cursor is restored last, after the end event handlers have run.
                m_shower.Cursor = cursor;
            }
        }

        protected void PopupErrorWithOldDbSuggestion(Exception ex)
        {
            StringBuilder errMsg = new StringBuilder(ex.Message);
            errMsg.Append(Environment.NewLine);
            errMsg.Append(Environment.NewLine);
            errMsg.Append(ResourceBundleDBat.GetResourceBundle().GetString("This error might be due to an old database version. Please run either PressTool or Editors to update your database to the latest version and try again."));
            m_shower.PopupErrorMessageBox(errMsg.ToString());
        }
    }
}
