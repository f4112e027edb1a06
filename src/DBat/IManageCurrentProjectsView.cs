namespace DBat
{
    /// <summary>
    /// A delegate to fire when a user requests to refresh the projects UI control.
    /// </summary>
    public delegate void RefreshProjects();

    /// <summary>
    /// Called when a user selects projects from the projects listbox.
    /// </summary>
    /// <param name="selectedIndices"></param>
    public delegate void ProjectSelected(int[] selectedIndices);

    /// <summary>
    /// Acts on the projects last reported through ProjectSelected.
    /// </summary>
    public delegate void DeleteProject();

    public interface IManageProjectsView
    {
        void AddRefreshProjectsListener(RefreshProjects ev);

        void AddProjectSelectedListener(ProjectSelected ev);

        void AddDeleteProjectListener(DeleteProject ev);

        bool ProjectDeleteEnabled { get; set; }

        /// <summary>
        /// strProjectToSelect names the entry to select after the list is rebuilt.
        /// </summary>
        void ReloadProjects(string[] arrProjectNames, string strProjectToSelect);

        void SetJobControlsEnabled(bool bEnabled);
    }
}
