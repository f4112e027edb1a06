/*
 * Stands in for the current-jobs view in tests. Each Add method stores the controller's handler
 * and records that it was called, and the Fire methods raise those handlers so a test can drive
 * the controller as the view would. Properties and the reload and clear methods only store what
 * they receive in public fields, so tests can check what the controller set.
 */
namespace DBat
{
    public class ManageCurrentJobsViewMock : IManageCurrentJobsView
    {
        public event DeleteJobs eDeleteJobs;
        public bool m_AddDeleteJobsListenerCalled = false;
        public void AddDeleteJobsListener(DeleteJobs ev)
        {
            m_AddDeleteJobsListenerCalled = true;
            eDeleteJobs += ev;
        }
        public void FireeDeleteJobsEvent()
        {
            // Firing with no handler added does nothing instead of throwing.
            if (eDeleteJobs != null)
            {
                eDeleteJobs();
            }
        }
        public event JobsSelected eJobsSelected;
        public bool m_AddJobsSelectedListenerCalled = false;
        public void AddJobsSelectedListener(JobsSelected ev)
        {
            m_AddJobsSelectedListenerCalled = true;
            eJobsSelected += ev;
        }
        public void FireJobsSelectedEvent(int[] indices)
        {
            if (eJobsSelected != null)
            {
                eJobsSelected(indices);
            }
        }
        private event ExportJobs eExportJobs;
        public bool AddExportJobsCalled = false;
        /// <summary>
        /// Virtual, so a test subclass can override how the event is raised. The handler is copied
        /// before the null check.
        /// </summary>
        public virtual void FireExportJobs()
        {
            ExportJobs ev = eExportJobs;
            if (ev != null)
                ev();
        }

        public void AddExportJobs(ExportJobs ev)
        {
            eExportJobs += ev;
            this.AddExportJobsCalled = true;
        }

        private event ImportJobs eImportJobs;
        public bool AddImportJobsCalled = false;
        public virtual void FireImportJobs()
        {
            ImportJobs ev = eImportJobs;
            if (ev != null)
                ev();
        }

        public void AddImportJobs(ImportJobs ev)
        {
            eImportJobs += ev;
            this.AddImportJobsCalled = true;
        }

        /// <summary>
        /// Does nothing, so the controller's EnableParent calls leave no trace to assert on.
        /// </summary>
        public void EnableParent()
        {
        }

        /// <summary>
        /// Public backing fields let a test read or preset each property directly.
        /// </summary>
        public bool m_bProjectDeleteEnabled;
        public bool ProjectDeleteEnabled
        {
            get
            {
                return m_bProjectDeleteEnabled;
            }
            set
            {
                m_bProjectDeleteEnabled = value;
            }
        }

        public bool m_bJobsDeleteEnabled;
        public bool JobsDeleteEnabled
        {
            get
            {
                return m_bJobsDeleteEnabled;
            }
            set
            {
                m_bJobsDeleteEnabled = value;
            }
        }

        public bool m_JobsExportEnabled;
        public bool JobsExportEnabled
        {
            get
            {
                return m_JobsExportEnabled;
            }
            set
            {
                m_JobsExportEnabled = value;
            }
        }

        /// <summary>
        /// Arguments of the last ReloadProjects call; null until it is called.
        /// </summary>
        public string[] m_ReloadProjects_ArrProjectNames;
        public string m_ReloadProjects_StrProjectName;
        public void ReloadProjects(string[] arrProjectNames, string strProjectName)
        {
            m_ReloadProjects_ArrProjectNames = arrProjectNames;
            m_ReloadProjects_StrProjectName = strProjectName;
        }

        public string[] m_ReloadJobs_arrJobNames;
        public void ReloadJobs(string[] arrJobNames)
        {
            m_ReloadJobs_arrJobNames = arrJobNames;
        }

        /// <summary>
        /// Stays true once set, since nothing here resets it between calls.
        /// </summary>
        public bool m_bClearJobs;
        public void ClearJobs()
        {
            m_bClearJobs = true;
        }
    }
}
