using System.Windows.Forms;

namespace DBat
{
    /// <summary>
    /// Called when a user selects jobs from the jobs UI.
    /// </summary>
    /// <param name="iIndices"></param>
    public delegate void JobsSelected(int[] iIndices);

    /// <summary>
    /// Listener delegates take no arguments; the listener works on the selection last reported
    /// through JobsSelected.
    /// </summary>
    public delegate void DeleteJobs();

    public delegate void ExportJobs();

    public delegate void ImportJobs();

    public interface IManageCurrentJobsView
    {
        void AddDeleteJobsListener(DeleteJobs ev);

        void AddJobsSelectedListener(JobsSelected ev);

        void AddExportJobs(ExportJobs ev);

        void AddImportJobs(ImportJobs ev);

        /// <summary>
        /// Re-enables the hosting window after a job operation has disabled it.
        /// </summary>
        void EnableParent();
        
        bool JobsDeleteEnabled { get; set; }

        bool JobsExportEnabled { get; set; }

        /// <summary>
        /// Replaces the whole list with the given names.
        /// </summary>
        void ReloadJobs(string[] arrJobNames);

        /// <summary>
        /// Clears the jobs listed in the control.
        /// </summary>
        void ClearJobs();
    }
}
