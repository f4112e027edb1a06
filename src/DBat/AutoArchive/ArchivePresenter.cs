/*
 * Links the archive settings view to the archive model. The constructor subscribes to view events,
 * takes a snapshot of the stored options for a later cancel, and loads the view; after that, the
 * event handlers save option changes back to the model. A manual archive runs on a worker thread
 * while the UI thread shows a modal progress dialog. The worker records its outcome on the
 * progress view and in shared fields, and the UI thread reads those only after joining the worker.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using ATSIICore.Database.AutoArchive;
using XRite.Utility;
using XRite.Utility.Threading;
using XRite.Help.UI;

namespace DBat.AutoArchive
{
    public class ArchivePresenter
    {
        readonly IArchiveView m_archiveView;
        readonly IArchiveModel m_archiveModel;
        readonly IArchiveConfirmView m_archiveConfirmView;
        readonly IArchiveProgressView m_archiveProgressView;
        readonly DBatShower m_shower;
        /// <summary>
        /// Asked of the model only during full initialization, which happens once in the
        /// constructor; the worker thread branches on it as well.
        /// </summary>
        private bool DatabaseSupportsArchivingLogic { get; set; }
        /// <summary>
        /// Copied from the confirm dialog on the UI thread before the worker starts, so the worker
        /// reads a plain field instead of the view.
        /// </summary>
        private int m_deleteSheetAgeMonths;
        /// <summary>
        /// Cleared before each run and set by the worker on failure; the UI thread reads it only
        /// after Join.
        /// </summary>
        private Exception m_archiveProgressViewException;
        /// <summary>
        /// Captured once per run, so the progress dialog and the worker build the same archive path
        /// from it.
        /// </summary>
        private DateTime _archiveAndDeleteSheetsStartTime;

        public ArchivePresenter(IArchiveView archiveView, IArchiveModel archiveModel, IArchiveConfirmView archiveConfirmView,
                                IArchiveProgressView archiveProgressView, DBatShower shower, HelpEvent helpEvent)
        {
            m_archiveView         = archiveView;
            m_archiveModel        = archiveModel;
            m_archiveConfirmView  = archiveConfirmView;
            m_archiveProgressView = archiveProgressView;
            m_shower              = shower;

            archiveView.eAutoArchiveOffSelected                  += OnAutoArchiveOffOptionSelected;
            archiveView.eAutoArchiveSelected                     += OnAutoArchiveOptionSelected;
            archiveView.eAutoArchiveAndDeleteSheetsSelected      += OnAutoArchiveAndOptimizeDatabaseOptionSelected;
            archiveView.eArchiveAndDeleteSheetsNow               += OnArchiveAndDeleteSheetsNow;
            archiveView.eArchiveOptionsSaved                     += OnSaveArchiveOptions;
            archiveView.eBrowseToArchiveFolder                   += OnBrowseForArchiveFolder;
            archiveView.eHelp                                    += helpEvent.DisplayHelpDialog;
            archiveView.eCancel                                  += OnCancelArchiveOptions;

            // The snapshot is taken before anything can be saved, so OnCancelArchiveOptions
            // restores the options as they were when the dialog opened.
            InitOriginalArchiveOptions(m_archiveModel.GetAutoArchiveOptionsInfo());
            InitializeView(false);
        }

        private void InitializeView(bool updateLastArchiveDateDisplayOnly)
        {
            // With true, only the last-archive date is refreshed and the support flag and editable
            // fields keep their values, as after a manual run.
            if (!updateLastArchiveDateDisplayOnly)
            {
                DatabaseSupportsArchivingLogic = m_archiveModel.GetDatabaseSupportsArchivingLogic();
            }

            if (DatabaseSupportsArchivingLogic)
            {
                var archiveOptionsInfo = m_archiveModel.GetAutoArchiveOptionsInfo();
                if (!updateLastArchiveDateDisplayOnly)
                {
                    m_archiveView.AutoArchiveMode                           = archiveOptionsInfo.AutoArchiveMode;
                    // Enabling follows the stored mode; an unknown mode throws from here, out of
                    // the constructor.
                    SetArchiveOptionsEnabledFromMode(archiveOptionsInfo.AutoArchiveMode);
                    m_archiveView.CheckMonthlyFrequency                     = archiveOptionsInfo.CheckMonthlyFrequency;
                    m_archiveView.DeleteSheetAgeMonths                      = archiveOptionsInfo.DeleteSheetAgeMonths;
                    m_archiveView.NextArchiveCheckDateTime                  = archiveOptionsInfo.NextArchiveCheckDateTime;
                    m_archiveView.ArchivePath                               = archiveOptionsInfo.ArchivePath;
                    if (archiveOptionsInfo.IsInProgress) { m_archiveView.DisableArchiveAndDeleteSheetsNow(); }
                }
                m_archiveView.SetLastArchiveDateTime(archiveOptionsInfo.LastArchiveDateDisplay);
            }
            else
            {
                // Without database archiving support every archive field is disabled, whichever
                // way this method was called.
                m_archiveView.DisableAllArchiveInformation();
            }
        }
        private void OnAutoArchiveOffOptionSelected()
        {
            SetArchiveOptionsEnabledFromMode(EAutoArchiveMode.AutoArchiveOff);
        }

        private void OnBrowseForArchiveFolder()
        {
            string archivePath = m_shower.PopupFolderDialog(Environment.SpecialFolder.MyComputer);
            // A null or empty result, as when the folder dialog is dismissed, leaves the path
            // unchanged.
            if (!string.IsNullOrEmpty(archivePath))
            {
                m_archiveView.ArchivePath  = archivePath;
                m_archiveModel.ArchivePath = archivePath;
                // Saving at once writes all current view values and marks the options as updated,
                // so a later cancel restores the snapshot.
                OnSaveArchiveOptions();
            }
        }

        private void OnCancelArchiveOptions()
        {
            // The snapshot is restored only if a save happened during this session; the view
            // itself is not reset.
            if(_archiveOptionsUpdated && _originalArchiveOptions != null)
            {
                StoreArchiveOptions(_originalArchiveOptions);
            }
        }

        private void OnAutoArchiveOptionSelected()
        {
            SetArchiveOptionsEnabledFromMode(EAutoArchiveMode.AutoArchive);
        }

        private void OnAutoArchiveAndOptimizeDatabaseOptionSelected()
        {
            SetArchiveOptionsEnabledFromMode(EAutoArchiveMode.AutoArchiveAndDeleteSheets);
        }

        private void SetArchiveOptionsEnabledFromMode(EAutoArchiveMode autoArchiveMode)
        {
            // Off passes (false, false), AutoArchive passes (true, false) and
            // AutoArchiveAndDeleteSheets passes (true, true); the second flag is true only in the
            // mode that deletes sheets.
            switch (autoArchiveMode)
            {
                case EAutoArchiveMode.AutoArchiveOff:
                    m_archiveView.SetArchiveOptionsEnabled(false, false);
                    break;
                case EAutoArchiveMode.AutoArchive:
                    m_archiveView.SetArchiveOptionsEnabled(true, false);
                    break;
                case EAutoArchiveMode.AutoArchiveAndDeleteSheets:
                    m_archiveView.SetArchiveOptionsEnabled(true, true);
                    break;
                default:
                    throw new ArgumentException("autoArchiveMode");
            }
        }

        private void OnArchiveAndDeleteSheetsNow()
        {
            var dialogResult = m_archiveConfirmView.ShowDialog(m_archiveView);
            // Any result other than Yes ends the handler with nothing changed.
            if (dialogResult == DialogResult.Yes)
            {
                m_deleteSheetAgeMonths = m_archiveConfirmView.DeleteSheetAgeMonths;

                _archiveAndDeleteSheetsStartTime = DateTime.Now;
                m_archiveProgressViewException = null;
                // The worker starts before the progress dialog opens, and ShowDialog then blocks
                // the UI thread until that dialog ends.
                Thread archiveAndDeleteSheetsThread = ThreadUtility.CreateAndStartThread(StartManualArchive, "ArchiveAndOptimizeSheets");
                ShowArchiveProgressDialog();

                // Join ensures the worker has finished writing the exception field before it is
                // checked below.
                archiveAndDeleteSheetsThread.Join();

                if (m_archiveProgressViewException == null)
                {
                    // On success only the last-archive date is refreshed, and the editable options
                    // stay as the user left them.
                    InitializeView(true);
                }
                else
                {
                    m_shower.PopupErrorMessageBox(m_archiveProgressViewException);
                }
            }
        }

        private void ShowArchiveProgressDialog()
        {
            // Uses the same start time as the worker, so the path shown matches the one passed to
            // RunManualArchive.
            m_archiveProgressView.SetArchiveFullPath(m_archiveModel.GetArchiveFullPath(_archiveAndDeleteSheetsStartTime));
            var dialogResult = m_archiveProgressView.ShowDialog(m_archiveView);
            // Only OK brings a success message; a failed run's error is shown by the caller after
            // Join.
            if (dialogResult == DialogResult.OK)
            {
                m_shower.PopupMessageBoxWithTitle(
                    ResourceBundleDBat.GetResourceBundle().GetString("Archive Sheets and Optimize Database operation was successful."),
                    ResourceBundleDBat.GetResourceBundle().GetString("Archive Sheets and Optimize Database"));
            }
        }

        private void StartManualArchive()
        {
            // Remark
            // This method runs in a separate Thread.  Therefore, it may not directly update any UI which is associated with a Win32 window.
            // For example, may not directly perform a MessageBox or show a ProgressView.

            try
            {
                // The connected-computers check sits outside the lock's try block, so if it
                // throws, no lock has been taken and none is released.
                if (!DatabaseSupportsArchivingLogic) { CheckNoConnectedComputersThrowOnError(); }

                try
                {
                    if (!DatabaseSupportsArchivingLogic)
                    {
                        // Without database archiving logic, the run holds an exclusive lock and
                        // first creates the execute script; with that logic, only RunManualArchive
                        // is called.
                        m_archiveModel.SetDatabaseExclusiveLockState(true);
                        m_archiveModel.CreateAutoArchiveExecuteScript();
                    }
                    m_archiveModel.RunManualArchive(m_archiveModel.GetArchiveFullPath(_archiveAndDeleteSheetsStartTime), m_deleteSheetAgeMonths);
                }
                finally
                {
                    // The lock is released even when RunManualArchive throws, and that exception
                    // still reaches the outer catch.
                    if (!DatabaseSupportsArchivingLogic)
                    {
                        m_archiveModel.SetDatabaseExclusiveLockState(false);
                    }
                }

                // ShowArchiveProgressDialog shows its success message only when the progress
                // dialog's ShowDialog returns OK.
                m_archiveProgressView.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                m_archiveProgressView.DialogResult = DialogResult.Abort;
                // The exception is stored rather than rethrown, since it would go unhandled on the
                // worker thread; the UI thread reports it after Join.
                m_archiveProgressViewException = ex;
            }
            finally
            {
                try
                {
                    m_archiveProgressView.HideWindow();
                }
                catch { } // Ignore exceptions from HideWindow - the window may already be closed
            }
        }

        private void CheckNoConnectedComputersThrowOnError()
        {
            // Null means no other computer is connected; any non-null string, even an empty one,
            // stops the run with an ApplicationException.
            string connectedComputersError = m_archiveModel.CheckNoConnectedComputers();
            if (connectedComputersError != null)
            {
                throw new ApplicationException(GetConnectedComputersErrorString(connectedComputersError));
            }
        }

        private static string GetConnectedComputersErrorString(string strConnectedComputersError)
        {
            // The resource key is the English text itself; {0} becomes a newline after the colon,
            // and {1} is the model's string, placed straight before the closing sentence.
            return String.Format(
                ResourceBundleDBat.GetResourceBundle().GetString(
                    "Cannot start Archive Sheets and Optimize Database operation because the following computers are currently connected:{0}"+
                    "{1}Please verify that all other applications that may be using this database are closed."), Environment.NewLine, strConnectedComputersError);
        }

        private void OnSaveArchiveOptions()
        {
            try
            {
                // All five values come from the view, so each save writes the whole current state,
                // not just the field that changed.
                var archiveOptions = new ArchiveOptions
                    {
                        AutoArchiveMode = m_archiveView.AutoArchiveMode,
                        DeleteSheetAgeMonths = m_archiveView.DeleteSheetAgeMonths,
                        CheckMonthlyFrequency = m_archiveView.CheckMonthlyFrequency,
                        NextArchiveCheckDateTime = m_archiveView.NextArchiveCheckDateTime,
                        ArchivePath = m_archiveView.ArchivePath
                    };
                // StoreArchiveOptions shows model errors itself and does not rethrow, so this
                // catch only sees failures while reading the view.
                StoreArchiveOptions(archiveOptions);
                _archiveOptionsUpdated = true;
            }
            catch (Exception ex)
            {
                m_shower.PopupErrorMessageBox(ex);
            }
        }
        
        /// <summary>
        /// Shared by save and cancel; a failure is shown in a message box and not passed on, so
        /// callers go on as normal.
        /// </summary>
        private void StoreArchiveOptions(ArchiveOptions archiveOptions)
        {
            try
            {
                m_archiveModel.SaveArchiveOptions(archiveOptions.AutoArchiveMode,
                                                  archiveOptions.CheckMonthlyFrequency,
                                                  archiveOptions.DeleteSheetAgeMonths,
                                                  archiveOptions.NextArchiveCheckDateTime,
                                                  archiveOptions.ArchivePath);
            }
            catch (Exception ex)
            {
                m_shower.PopupErrorMessageBox(ex);
            }
        }

        private void InitOriginalArchiveOptions(TAutoArchiveOptionsInfo archiveOptionsInfo)
        {
            _originalArchiveOptions = new ArchiveOptions
                {
                    AutoArchiveMode = archiveOptionsInfo.AutoArchiveMode,
                    DeleteSheetAgeMonths = archiveOptionsInfo.DeleteSheetAgeMonths,
                    CheckMonthlyFrequency = archiveOptionsInfo.CheckMonthlyFrequency,
                    NextArchiveCheckDateTime = archiveOptionsInfo.NextArchiveCheckDateTime,
                    ArchivePath = archiveOptionsInfo.ArchivePath
                };
        }


        /// <summary>
        /// Plain holder for the five values passed to SaveArchiveOptions, used for both the
        /// snapshot and each save.
        /// </summary>
        private class ArchiveOptions
        {
            public EAutoArchiveMode AutoArchiveMode { get; set; }
            public int DeleteSheetAgeMonths { get; set; }
            public int CheckMonthlyFrequency { get; set; }
            public DateTime NextArchiveCheckDateTime { get; set; }
            public string ArchivePath { get; set; }
        }

        private ArchiveOptions _originalArchiveOptions;
        private bool _archiveOptionsUpdated;
    }
}
