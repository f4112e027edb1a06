/*
 * Handles the project pane: it subscribes to the view's delete, selection and refresh callbacks
 * and keeps the shared model's selected indices in step with the view. Any selection first raises
 * ClearJobsEvent. Selecting exactly one project enables the job controls and passes that project's
 * job names out through ReloadJobsEvent. Deleting projects confirms with the user, removes every
 * job of each project through the base DeleteJob, and then refreshes the project list. Refresh and
 * deletion each run only after the base start event grants them.
 */
using System;
using System.Collections;

using ATSIICore.Database;
using ATSIICore.Jobs;
using ATSIICore.JobList;
using ATSIICore;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace DBat
{
    public class ManageProjectsController : ManageJobsController
    {
        public delegate void ClearJobs();
        public delegate void ReloadJobs(string[] jobNames);
        private readonly IManageProjectsView m_manageProjectsView;
        /// <summary>
        /// Name of the project when exactly one was selected, otherwise empty. RefreshProject hands
        /// it to the view along with the reloaded list.
        /// </summary>
        private string m_strLastSelectedProject;

        public event ClearJobs ClearJobsEvent;
        public event ReloadJobs ReloadJobsEvent;

        public ManageProjectsController(JobListFromDB jobListFromDB, DBJobDataSource jobDataSource, DBatShower dBatShower, IManageProjectsView manageProjectsTypesView, ManageJobsModel model, IMainView mainViewForm)
            : base (jobListFromDB, jobDataSource, dBatShower, model, mainViewForm)
        {
            m_manageProjectsView = manageProjectsTypesView;
            m_strLastSelectedProject = "";
            AttachListeners();
        }

        protected ManageProjectsController()
        {
        }
        protected void AttachListeners()
        {
            m_manageProjectsView.AddDeleteProjectListener(DeleteSelectedProjects);
            m_manageProjectsView.AddProjectSelectedListener(ProjectsSelected);
            m_manageProjectsView.AddRefreshProjectsListener(RefreshProject);
        }

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is the top level method where the exception will be shown, so has to catch all exceptions.")]
        private void ProjectsSelected(int[] selectedIndices)
        {
            try
            {
                // Any new selection clears the job list first; jobs are reloaded, and the job
                // controls enabled, only when exactly one project is selected.
                m_model.SelectedProjectIndices = selectedIndices;
                m_strLastSelectedProject = "";

                if (ClearJobsEvent != null)
                    ClearJobsEvent();
                // With zero selected, the jobs stay cleared and both the job controls and project
                // delete are off. With two or more selected, the job controls are off but projects
                // can still be deleted.
                int iSelected = m_model.SelectedProjectIndices.Length;
                if (iSelected == 1)
                {
                    m_manageProjectsView.SetJobControlsEnabled(true);
                    m_strLastSelectedProject = m_jobListFromDB.CurrentProjects[m_model.SelectedProjectIndices[0]];
                    if (ReloadJobsEvent != null)
                        ReloadJobsEvent(m_jobListFromDB.GetJobNamesForProject(m_strLastSelectedProject));
                }
                else
                {
                    m_manageProjectsView.SetJobControlsEnabled(false);
                }
                m_manageProjectsView.ProjectDeleteEnabled = iSelected > 0;
            }
            catch (Exception ex)
            {
                m_shower.PopupErrorMessageBox(ex);
            }
        }

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is the top level method where the exception will be shown, so has to catch all exceptions.")]
		public virtual void RefreshProject()
        {
            // With no start subscriber, or one that refuses, the refresh is skipped without a
            // message. Otherwise the end event is raised in finally whether or not loading failed.
            if (OnStartEvent())
            {
                try
                {
                    // Projects and job names are reloaded from the database before the view
                    // receives the new list.
                    m_jobListFromDB.ReloadProjectsAndJobNames();
                    string[] arrayProjectName = m_jobListFromDB.CurrentProjects;
                    m_manageProjectsView.ReloadProjects(arrayProjectName, m_strLastSelectedProject);
                    // An empty list is treated as an empty selection, so the jobs are cleared and
                    // the controls disabled. For a non-empty list, the model's indices are left as
                    // they were.
                    if (arrayProjectName.Length == 0)
                    {
                        ProjectsSelected(new int[0]);
                    }
                }
                catch (Exception ex)
                {
                    m_shower.PopupErrorMessageBox(ex);
                }
                finally
                {
                    OnEndEvent();
                }
            }
        }

        /// <summary>
        /// Runs after the base job-deletion loop and refreshes the project list, which raises its
        /// own start and end events.
        /// </summary>
        protected override void DeleteJobsImpl()
        {
            RefreshProject();
        }

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is the top level method where the exception will be shown, so has to catch all exceptions.")]
        protected void DeleteSelectedProjects()
        {
            try
            {
                string[] arrStrProjects = GetProjects();
                ConfirmAndDeleteProjects(arrStrProjects);
            }
            catch (Exception ex)
            {
                m_shower.PopupErrorMessageBox(ex);
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "cursor is reset, so not disposable. Don't want to dispose cursor from mainview.")]
        protected void ConfirmAndDeleteProjects(string[] arrProjects)
        {
            // Declining the confirmation returns before the cursor changes or the start event
            // fires.
            if (!IsProjectsDeleteOK(arrProjects)) return;

            Cursor cursor = m_shower.Cursor;
            bool bStarted = false;
            try
            {
                m_shower.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                
                bStarted = OnStartEvent();
                if (bStarted)
                {
                    // DeleteProjects ends with RefreshProject, which raises the start event again
                    // while this one is still open. A start handler that refuses such a call skips
                    // that refresh.
                    DeleteProjects(arrProjects);
                }
            }
            finally
            {
                if (bStarted)
                    OnEndEvent();
                m_shower.Cursor = cursor;
            }
        }

        protected bool IsProjectsDeleteOK(string[] arrProjects)
        {
            return m_shower.PopupYesNoMessageBox(BuildProjectJobsMessage(arrProjects), GetStringFromBundle("Delete Project(s) confirmation"));
        }

        /// <summary>
        /// Lists every job of every project as "project - job" for the confirmation box. A project
        /// with no jobs adds no line, so P1 with {A} and P2 with none give just {"P1 - A"}.
        /// </summary>
        private string[] BuildProjectJobsMessage(string[] arrProjects)
        {
            ArrayList stringslist = new ArrayList();
            for (int i = 0; i < arrProjects.Length; ++i)
            {
                string strProject = arrProjects[i];
                string[] strJobNames = BuildProjectJobsMessage(GetJobs(strProject), strProject);
                stringslist.AddRange(strJobNames);
            }
            return (string[])stringslist.ToArray(typeof(string));
        }

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is the top level method where the exception will be shown, so has to catch all exceptions.")]
        private void DeleteProjects(string[] arrProjects)
        {
            int percentage = 0;
            // Progress advances per project, not per job, so two projects give 50 then 100. A
            // failing job stops the rest of that project's jobs and is shown, and then the next
            // project is tried.
            for (int i = 0; i < arrProjects.Length; ++i)
            {
                try
                {
                    string strProject = arrProjects[i];
                    m_mainViewForm.UpdateProgress(percentage, String.Format(GetStringFromBundle("Deleting project {0}"), strProject));
                    string[] arrJobs = GetJobs(strProject);
                    for (int j = 0; j < arrJobs.Length; ++j)
                    {
                        DeleteJob(arrJobs[j], strProject);
                    }
                    percentage = Convert.ToInt32(((double)(i + 1) / arrProjects.Length) * 100);
                    m_mainViewForm.UpdateProgress(percentage, String.Format(GetStringFromBundle("Successfully deleted project {0}"), strProject));
                }
                catch (Exception ex)
                {
                    m_shower.PopupErrorMessageBox(ex);
                }
            }
            // Progress is cleared and the list refreshed even if some projects failed.
            m_mainViewForm.UpdateProgress(0, "");
            RefreshProject();
        }
    }
}
