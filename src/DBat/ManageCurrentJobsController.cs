/*
 * Drives the current-jobs pane. The constructor subscribes to the view's delete, selection, export
 * and import callbacks, and each handler is a top-level action that shows its own errors.
 * Selection indices from the view are stored and later mapped to job names of the first selected
 * project, which comes from the shared ManageJobsModel through the base class. Export and deletion
 * run only after the base start event grants them, and they raise the end event afterwards; import
 * does not consult the start event. After an import or a deletion, ReloadProjectsEvent lets the
 * owner rebuild the project list.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using ATSIICore.JobList;
using ATSIICore.Jobs;
using XRite.DataTransfer;

namespace DBat
{
    public class ManageCurrentJobsController : ManageJobsController
    {
        public delegate void ReloadProjects();
        private readonly IManageCurrentJobsView m_manageCurrentJobsView;
        /// <summary>
        /// Indices into the job list of the first selected project, as last reported by the view.
        /// It starts empty, so nothing counts as selected before the first callback.
        /// </summary>
        private int[] m_iSelectedJobs;
        private readonly DataTransferModel m_dataTransferModel;
        private readonly IMainView m_mainView;

        public event ReloadProjects ReloadProjectsEvent;

        protected ManageCurrentJobsController()
        {
        }

        /// <summary>
        /// Listeners are attached as the last step, after every field the handlers read has been
        /// set.
        /// </summary>
        public ManageCurrentJobsController(JobListFromDB jobListFromDB, DBJobDataSource jobDataSource, DBatShower dBatShower, IManageCurrentJobsView manageCurrentJobsView, DataTransferModel datatransfer, ManageJobsModel model, IMainView mainViewForm)
            : base(jobListFromDB, jobDataSource, dBatShower, model, mainViewForm)
        {
            m_dataTransferModel = datatransfer;
            m_manageCurrentJobsView = manageCurrentJobsView;
            m_iSelectedJobs = new int[0];
            m_mainView = mainViewForm;
            AttachListeners();
        }

        protected void AttachListeners()
        {
            m_manageCurrentJobsView.AddDeleteJobsListener(DeleteSelectedJobs);
            m_manageCurrentJobsView.AddJobsSelectedListener(JobsSelected);
            m_manageCurrentJobsView.AddExportJobs(OnExportJobs);
            m_manageCurrentJobsView.AddImportJobs(OnImportJobs);
        }

        /// <summary>
        /// Export handles a single job, so more than one selected name shows an error and returns
        /// false. An empty array passes, and the caller's read of element zero then throws into its
        /// catch.
        /// </summary>
        private bool ValidateSingleJobSelected(string[] arrStrJobNames)
        {
            if (arrStrJobNames.Length > 1)
            {
                m_shower.PopupErrorMessageBox(GetStringFromBundle("Only one job can be exported at a time."));
                return false;
            }
            return true;
        }

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is the top level method where the exception will be shown, so has to catch all exceptions.")]
        void DeleteSelectedJobs()
        {
            try
            {
                // Jobs are resolved against the first selected project only. With no project
                // selected the index throws, and the catch below shows the error.
                ConfirmAndDeleteJobs(GetProjects()[0], GetCurrentlySelectedJobs());
                m_manageCurrentJobsView.EnableParent();
            }
            catch (Exception ex)
            {
                m_shower.PopupErrorMessageBox(ex);
            }
            finally
            {
                m_manageCurrentJobsView.EnableParent();
            }
        }

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is the top level method where the exception will be shown, so has to catch all exceptions.")]
        void OnExportJobs()
        {
            // OnStartEvent returns false when no handler is subscribed or any handler refuses. In
            // that case only the export error box is shown and the end event is not raised.
            if (OnStartEvent())
            {
                try
                {
                    string[] arrStrJobNames = GetCurrentlySelectedJobs();
                    if (!ValidateSingleJobSelected(arrStrJobNames)) return;
                    
                    string strJobName = arrStrJobNames[0];
                    IJobInfoDB IJobInfo = m_jobDataSource.GetIJobInfo(strJobName, GetProjects()[0]);

                    string strResult = m_shower.PopupSaveFileDialog(GetStringFromBundle("job files (*.job)|*.job"), IJobInfo.GetJobName() + ".job");
                    // A null result means the save dialog was dismissed. The early return still
                    // passes through finally, which resets the cursor, raises the end event and
                    // re-enables the parent.
                    if (strResult == null) return;

                    m_mainView.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                    FileInfo FImportInfo = new FileInfo(strResult);

                    // The job stays locked for the whole export, and the inner finally unlocks it
                    // even if Export throws.
                    m_jobDataSource.LockJob(IJobInfo);
                    try
                    {
                        m_dataTransferModel.Export(IJobInfo.GetJobID(), strResult);
                    }
                    finally
                    {
                        m_jobDataSource.UnlockJob(IJobInfo);
                    }
                    m_shower.PopupMessageBox(String.Format(ResourceBundleDBat.GetResourceBundle().GetString("Job [{0}] - [{1}] was successfully exported to file [{2}]."), IJobInfo.GetJobName(), IJobInfo.GetProjectName(), FImportInfo.Name));
                }
                catch (Exception exception)
                {
                    PopupErrorWithOldDbSuggestion(exception);
                }
                finally
                {
                    m_mainView.Cursor = System.Windows.Forms.Cursors.Default;
                    OnEndEvent();
                    m_manageCurrentJobsView.EnableParent();
                }
            }
            else
            {
                m_shower.PopupMessageBox(ResourceBundleDBat.GetResourceBundle().GetString("Export Error"), ResourceBundleDBat.GetResourceBundle().GetString("ERROR"));
            }
        }

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is the top level method where the exception will be shown, so has to catch all exceptions.")]
        void OnImportJobs()
        {
            try
            {
                string strFilter = GetStringFromBundle("job files (*.job)|*.job");
                string strResult = m_shower.PopupOpenFileDialog(GetStringFromBundle("Choose file to import"), strFilter);
                // Cancelling the open dialog returns through finally, so the cursor is reset and
                // the parent is re-enabled.
                if (strResult == null) return;

                m_mainView.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                FileInfo FImportInfo = new FileInfo(strResult);

                ImportExportFile file = ImportExportFile.Load(FImportInfo.FullName);
                m_dataTransferModel.Import(file);

                m_shower.Cursor = System.Windows.Forms.Cursors.Default;

                m_shower.PopupMessageBox(GetStringFromBundle("Job has been Imported"));

                // Only a successful import reaches this point, so the project list is reloaded
                // only when data was added.
                if (ReloadProjectsEvent != null)
                    ReloadProjectsEvent();
            }
            catch (DuplicateJobException exception)
            {
                // A duplicate job shows its message alone; every other failure falls to the next
                // catch, which appends the old-database hint.
                m_shower.PopupErrorMessageBox(exception.Message);
            }
            catch (Exception exception)
            {
                PopupErrorWithOldDbSuggestion(exception);
            }
            finally
            {
                m_mainView.Cursor = System.Windows.Forms.Cursors.Default;
                m_manageCurrentJobsView.EnableParent();
            }
        }

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is the top level method where the exception will be shown, so has to catch all exceptions.")]
        void JobsSelected(int[] iJobIndicies)
        {
            try
            {
                // The view's array is stored as given, and an empty array disables both delete and
                // export.
                m_iSelectedJobs = iJobIndicies;
                bool bEnabled = (m_iSelectedJobs.Length != 0);
                EnableButtons(bEnabled);
            }
            catch (Exception ex)
            {
                m_shower.PopupErrorMessageBox(ex);
            }
        }

        private void EnableButtons(bool enabled)
        {
            m_manageCurrentJobsView.JobsDeleteEnabled = enabled;
            m_manageCurrentJobsView.JobsExportEnabled = enabled;
        }

        private string[] GetCurrentlySelectedJobs()
        {
            // Each stored index is looked up in the job names of the first selected project, so
            // indices {0, 2} over jobs {A, B, C} give {A, C}. An index beyond the list throws.
            string[] arrAllJobs = GetJobs();

            ArrayList LSelectedJobs = new ArrayList();
            for (int i = 0; i < m_iSelectedJobs.Length; i++)
            {
                LSelectedJobs.Add(arrAllJobs[m_iSelectedJobs[i]]);
            }
            return (string[])LSelectedJobs.ToArray(typeof(string));
        }

        /// <summary>
        /// Forwards to the view so a caller can empty or refill the job list without holding the
        /// view itself.
        /// </summary>
        public void ClearJobs()
        {
            m_manageCurrentJobsView.ClearJobs();
        }

        public void ReloadJobs(string[] jobNames)
        {
            m_manageCurrentJobsView.ReloadJobs(jobNames);
        }

        /// <summary>
        /// Base DeleteJobs calls this once after its loop, so the owner is asked to reload projects
        /// even when some deletions failed.
        /// </summary>
        protected override void DeleteJobsImpl()
        {
            if (ReloadProjectsEvent != null)
                ReloadProjectsEvent();
        }
    }
}
