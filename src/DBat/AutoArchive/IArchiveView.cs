/*
 * Declares the contracts a presenter uses to drive the archive settings UI. The main view raises
 * parameterless events for each user action and exposes the archive mode, sheet age, check
 * frequency, next check time and folder as read/write properties. Two smaller dialogs complete it:
 * a confirm dialog reporting a sheet age and a progress dialog that shows the archive file path.
 */
using System;
using System.Windows.Forms;
using ATSIICore.Database.AutoArchive;
using XRite.Utility;

namespace DBat.AutoArchive
{
    /// <summary>
    /// Provides an interface to a 'View' of the archive settings.
    /// </summary>
    public interface IArchiveView : IWin32Window
    {
        event GenericEventHandler eAutoArchiveOffSelected;

        event GenericEventHandler eAutoArchiveSelected;

        event GenericEventHandler eAutoArchiveAndDeleteSheetsSelected;

        event GenericEventHandler eArchiveAndDeleteSheetsNow;

        event GenericEventHandler eArchiveOptionsSaved;

        event GenericEventHandler eBrowseToArchiveFolder;

        event GenericEventHandler eHelp;

        event GenericEventHandler eCancel;       

        EAutoArchiveMode AutoArchiveMode { get; set; }

        int DeleteSheetAgeMonths { get; set; }

        int CheckMonthlyFrequency { get; set; }

        DateTime NextArchiveCheckDateTime { get; set; }

        string ArchivePath { get; set; }

        /// <summary>
        /// In UserControlArchive, areSheetsDeleted only takes effect when isEnabled is true.
        /// </summary>
        void SetArchiveOptionsEnabled(bool isEnabled, bool areSheetsDeleted);

        void SetLastArchiveDateTime(string strLastArchiveDateTime);

        void DisableAllArchiveInformation();

        void DisableArchiveAndDeleteSheetsNow();        
    }

    public interface IArchiveConfirmView
    {
        int DeleteSheetAgeMonths { get; }
        DialogResult ShowDialog(IWin32Window owner);
    }
    
    public interface IArchiveProgressView
    {
        DialogResult DialogResult { get; set; }        
        DialogResult ShowDialog(IWin32Window owner);
        void HideWindow();
        void SetArchiveFullPath(string strArchivePathAndFile);
    }
}
