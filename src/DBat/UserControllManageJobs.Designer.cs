using System;
using System.Windows.Forms;

using XRite.Help;
using XRite.Localization;

namespace DBat
{
	/// <summary>
	///  This user control lets you manage the stored projects and their jobs
	/// </summary>
	public class UserControllManageJobs : System.Windows.Forms.UserControl, IManageProjectsView, IManageCurrentJobsView
	{

		#region <Data members>

		public event EventHandler DisableForm;
		public event EventHandler EnableForm;

		/// <summary>
		///  the delegate for the IManageProjectsView <code>AddRefreshProjectsListener()</code> method
		/// </summary>
		private event RefreshProjects eRefreshProjects;
				
		/// <summary>
		///  the delegate for the IManageProjectsView <code>AddProjectSelectedListener()</code> method
		/// </summary>
		private event ProjectSelected eProjectSelected;

		/// <summary>
		///  the delegate for the IManageProjectsView <code>AddDeleteProjectListener()</code> method
		/// </summary>
		private event DeleteProject eDeleteProject;

		private event DeleteJobs eDeleteJobs;

		private event JobsSelected eJobsSelected;

        private event ExportJobs eExportJobs;
        private event ImportJobs eImportJobs;
        /// <summary>
        ///  requried desinger variable
        /// </summary>
        private System.ComponentModel.Container components = null;

        private System.Windows.Forms.Button m_btnDeleteJobs;
		private System.Windows.Forms.ListBox m_lbJobs;
		private System.Windows.Forms.Button m_btnRefreshProject;
		private System.Windows.Forms.Button m_btnDeleteProject;
		private System.Windows.Forms.ListBox m_lbProjects;
        private System.Windows.Forms.Button m_btnExport;
        private System.Windows.Forms.Button m_btnImport;
        private Label m_lblNTUsers;
        private Label m_lblCurrentJobs;
        #endregion

        #region <Construction/Destruction>

        public UserControllManageJobs()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		///  Clean up any resources being used
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #endregion

        #region <Component Designer generated code>
		/// <summary>
		///  Required method for Designer support. Do not modify
		///  the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UserControllManageJobs));
            this.m_btnDeleteJobs = new System.Windows.Forms.Button();
            this.m_lbJobs = new System.Windows.Forms.ListBox();
            this.m_btnRefreshProject = new System.Windows.Forms.Button();
            this.m_btnDeleteProject = new System.Windows.Forms.Button();
            this.m_lbProjects = new System.Windows.Forms.ListBox();
            this.m_btnExport = new System.Windows.Forms.Button();
            this.m_btnImport = new System.Windows.Forms.Button();
            this.m_lblNTUsers = new System.Windows.Forms.Label();
            this.m_lblCurrentJobs = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_btnDeleteJobs
            // 
            this.m_btnDeleteJobs.AccessibleDescription = resources.GetString("m_btnDeleteJobs.AccessibleDescription");
            this.m_btnDeleteJobs.AccessibleName = resources.GetString("m_btnDeleteJobs.AccessibleName");
            this.m_btnDeleteJobs.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_btnDeleteJobs.Anchor")));
            this.m_btnDeleteJobs.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_btnDeleteJobs.BackgroundImage")));
            this.m_btnDeleteJobs.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_btnDeleteJobs.Dock")));
            this.m_btnDeleteJobs.Enabled = ((bool)(resources.GetObject("m_btnDeleteJobs.Enabled")));
            this.m_btnDeleteJobs.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_btnDeleteJobs.FlatStyle")));
            this.m_btnDeleteJobs.Font = ((System.Drawing.Font)(resources.GetObject("m_btnDeleteJobs.Font")));
            this.m_btnDeleteJobs.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDeleteJobs.Image")));
            this.m_btnDeleteJobs.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnDeleteJobs.ImageAlign")));
            this.m_btnDeleteJobs.ImageIndex = ((int)(resources.GetObject("m_btnDeleteJobs.ImageIndex")));
            this.m_btnDeleteJobs.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_btnDeleteJobs.ImeMode")));
            this.m_btnDeleteJobs.Location = ((System.Drawing.Point)(resources.GetObject("m_btnDeleteJobs.Location")));
            this.m_btnDeleteJobs.Name = "m_btnDeleteJobs";
            this.m_btnDeleteJobs.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_btnDeleteJobs.RightToLeft")));
            this.m_btnDeleteJobs.Size = ((System.Drawing.Size)(resources.GetObject("m_btnDeleteJobs.Size")));
            this.m_btnDeleteJobs.TabIndex = ((int)(resources.GetObject("m_btnDeleteJobs.TabIndex")));
            this.m_btnDeleteJobs.Text = resources.GetString("m_btnDeleteJobs.Text");
            this.m_btnDeleteJobs.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnDeleteJobs.TextAlign")));
            this.m_btnDeleteJobs.Visible = ((bool)(resources.GetObject("m_btnDeleteJobs.Visible")));
            this.m_btnDeleteJobs.Click += new System.EventHandler(this.HandleDeleteJobs);
            // 
            // m_lbJobs
            // 
            this.m_lbJobs.AccessibleDescription = resources.GetString("m_lbJobs.AccessibleDescription");
            this.m_lbJobs.AccessibleName = resources.GetString("m_lbJobs.AccessibleName");
            this.m_lbJobs.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_lbJobs.Anchor")));
            this.m_lbJobs.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_lbJobs.BackgroundImage")));
            this.m_lbJobs.ColumnWidth = ((int)(resources.GetObject("m_lbJobs.ColumnWidth")));
            this.m_lbJobs.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_lbJobs.Dock")));
            this.m_lbJobs.Enabled = ((bool)(resources.GetObject("m_lbJobs.Enabled")));
            this.m_lbJobs.Font = ((System.Drawing.Font)(resources.GetObject("m_lbJobs.Font")));
            this.m_lbJobs.HorizontalExtent = ((int)(resources.GetObject("m_lbJobs.HorizontalExtent")));
            this.m_lbJobs.HorizontalScrollbar = ((bool)(resources.GetObject("m_lbJobs.HorizontalScrollbar")));
            this.m_lbJobs.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_lbJobs.ImeMode")));
            this.m_lbJobs.IntegralHeight = ((bool)(resources.GetObject("m_lbJobs.IntegralHeight")));
            this.m_lbJobs.ItemHeight = ((int)(resources.GetObject("m_lbJobs.ItemHeight")));
            this.m_lbJobs.Location = ((System.Drawing.Point)(resources.GetObject("m_lbJobs.Location")));
            this.m_lbJobs.Name = "m_lbJobs";
            this.m_lbJobs.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_lbJobs.RightToLeft")));
            this.m_lbJobs.ScrollAlwaysVisible = ((bool)(resources.GetObject("m_lbJobs.ScrollAlwaysVisible")));
            this.m_lbJobs.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.m_lbJobs.Size = ((System.Drawing.Size)(resources.GetObject("m_lbJobs.Size")));
            this.m_lbJobs.TabIndex = ((int)(resources.GetObject("m_lbJobs.TabIndex")));
            this.m_lbJobs.Visible = ((bool)(resources.GetObject("m_lbJobs.Visible")));
            // 
            // m_btnRefreshProject
            // 
            this.m_btnRefreshProject.AccessibleDescription = resources.GetString("m_btnRefreshProject.AccessibleDescription");
            this.m_btnRefreshProject.AccessibleName = resources.GetString("m_btnRefreshProject.AccessibleName");
            this.m_btnRefreshProject.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_btnRefreshProject.Anchor")));
            this.m_btnRefreshProject.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_btnRefreshProject.BackgroundImage")));
            this.m_btnRefreshProject.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_btnRefreshProject.Dock")));
            this.m_btnRefreshProject.Enabled = ((bool)(resources.GetObject("m_btnRefreshProject.Enabled")));
            this.m_btnRefreshProject.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_btnRefreshProject.FlatStyle")));
            this.m_btnRefreshProject.Font = ((System.Drawing.Font)(resources.GetObject("m_btnRefreshProject.Font")));
            this.m_btnRefreshProject.Image = ((System.Drawing.Image)(resources.GetObject("m_btnRefreshProject.Image")));
            this.m_btnRefreshProject.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnRefreshProject.ImageAlign")));
            this.m_btnRefreshProject.ImageIndex = ((int)(resources.GetObject("m_btnRefreshProject.ImageIndex")));
            this.m_btnRefreshProject.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_btnRefreshProject.ImeMode")));
            this.m_btnRefreshProject.Location = ((System.Drawing.Point)(resources.GetObject("m_btnRefreshProject.Location")));
            this.m_btnRefreshProject.Name = "m_btnRefreshProject";
            this.m_btnRefreshProject.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_btnRefreshProject.RightToLeft")));
            this.m_btnRefreshProject.Size = ((System.Drawing.Size)(resources.GetObject("m_btnRefreshProject.Size")));
            this.m_btnRefreshProject.TabIndex = ((int)(resources.GetObject("m_btnRefreshProject.TabIndex")));
            this.m_btnRefreshProject.Text = resources.GetString("m_btnRefreshProject.Text");
            this.m_btnRefreshProject.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnRefreshProject.TextAlign")));
            this.m_btnRefreshProject.Visible = ((bool)(resources.GetObject("m_btnRefreshProject.Visible")));
            this.m_btnRefreshProject.Click += new System.EventHandler(this.HandleRefreshProjects);
            // 
            // m_btnDeleteProject
            // 
            this.m_btnDeleteProject.AccessibleDescription = resources.GetString("m_btnDeleteProject.AccessibleDescription");
            this.m_btnDeleteProject.AccessibleName = resources.GetString("m_btnDeleteProject.AccessibleName");
            this.m_btnDeleteProject.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_btnDeleteProject.Anchor")));
            this.m_btnDeleteProject.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_btnDeleteProject.BackgroundImage")));
            this.m_btnDeleteProject.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_btnDeleteProject.Dock")));
            this.m_btnDeleteProject.Enabled = ((bool)(resources.GetObject("m_btnDeleteProject.Enabled")));
            this.m_btnDeleteProject.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_btnDeleteProject.FlatStyle")));
            this.m_btnDeleteProject.Font = ((System.Drawing.Font)(resources.GetObject("m_btnDeleteProject.Font")));
            this.m_btnDeleteProject.Image = ((System.Drawing.Image)(resources.GetObject("m_btnDeleteProject.Image")));
            this.m_btnDeleteProject.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnDeleteProject.ImageAlign")));
            this.m_btnDeleteProject.ImageIndex = ((int)(resources.GetObject("m_btnDeleteProject.ImageIndex")));
            this.m_btnDeleteProject.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_btnDeleteProject.ImeMode")));
            this.m_btnDeleteProject.Location = ((System.Drawing.Point)(resources.GetObject("m_btnDeleteProject.Location")));
            this.m_btnDeleteProject.Name = "m_btnDeleteProject";
            this.m_btnDeleteProject.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_btnDeleteProject.RightToLeft")));
            this.m_btnDeleteProject.Size = ((System.Drawing.Size)(resources.GetObject("m_btnDeleteProject.Size")));
            this.m_btnDeleteProject.TabIndex = ((int)(resources.GetObject("m_btnDeleteProject.TabIndex")));
            this.m_btnDeleteProject.Text = resources.GetString("m_btnDeleteProject.Text");
            this.m_btnDeleteProject.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnDeleteProject.TextAlign")));
            this.m_btnDeleteProject.Visible = ((bool)(resources.GetObject("m_btnDeleteProject.Visible")));
            this.m_btnDeleteProject.Click += new System.EventHandler(this.HandleDeleteProject);
            // 
            // m_lbProjects
            // 
            this.m_lbProjects.AccessibleDescription = resources.GetString("m_lbProjects.AccessibleDescription");
            this.m_lbProjects.AccessibleName = resources.GetString("m_lbProjects.AccessibleName");
            this.m_lbProjects.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_lbProjects.Anchor")));
            this.m_lbProjects.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_lbProjects.BackgroundImage")));
            this.m_lbProjects.ColumnWidth = ((int)(resources.GetObject("m_lbProjects.ColumnWidth")));
            this.m_lbProjects.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_lbProjects.Dock")));
            this.m_lbProjects.Enabled = ((bool)(resources.GetObject("m_lbProjects.Enabled")));
            this.m_lbProjects.Font = ((System.Drawing.Font)(resources.GetObject("m_lbProjects.Font")));
            this.m_lbProjects.HorizontalExtent = ((int)(resources.GetObject("m_lbProjects.HorizontalExtent")));
            this.m_lbProjects.HorizontalScrollbar = ((bool)(resources.GetObject("m_lbProjects.HorizontalScrollbar")));
            this.m_lbProjects.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_lbProjects.ImeMode")));
            this.m_lbProjects.IntegralHeight = ((bool)(resources.GetObject("m_lbProjects.IntegralHeight")));
            this.m_lbProjects.ItemHeight = ((int)(resources.GetObject("m_lbProjects.ItemHeight")));
            this.m_lbProjects.Location = ((System.Drawing.Point)(resources.GetObject("m_lbProjects.Location")));
            this.m_lbProjects.Name = "m_lbProjects";
            this.m_lbProjects.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_lbProjects.RightToLeft")));
            this.m_lbProjects.ScrollAlwaysVisible = ((bool)(resources.GetObject("m_lbProjects.ScrollAlwaysVisible")));
            this.m_lbProjects.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.m_lbProjects.Size = ((System.Drawing.Size)(resources.GetObject("m_lbProjects.Size")));
            this.m_lbProjects.TabIndex = ((int)(resources.GetObject("m_lbProjects.TabIndex")));
            this.m_lbProjects.Visible = ((bool)(resources.GetObject("m_lbProjects.Visible")));
            // 
            // m_btnExport
            // 
            this.m_btnExport.AccessibleDescription = resources.GetString("m_btnExport.AccessibleDescription");
            this.m_btnExport.AccessibleName = resources.GetString("m_btnExport.AccessibleName");
            this.m_btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_btnExport.Anchor")));
            this.m_btnExport.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_btnExport.BackgroundImage")));
            this.m_btnExport.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_btnExport.Dock")));
            this.m_btnExport.Enabled = ((bool)(resources.GetObject("m_btnExport.Enabled")));
            this.m_btnExport.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_btnExport.FlatStyle")));
            this.m_btnExport.Font = ((System.Drawing.Font)(resources.GetObject("m_btnExport.Font")));
            this.m_btnExport.Image = ((System.Drawing.Image)(resources.GetObject("m_btnExport.Image")));
            this.m_btnExport.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnExport.ImageAlign")));
            this.m_btnExport.ImageIndex = ((int)(resources.GetObject("m_btnExport.ImageIndex")));
            this.m_btnExport.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_btnExport.ImeMode")));
            this.m_btnExport.Location = ((System.Drawing.Point)(resources.GetObject("m_btnExport.Location")));
            this.m_btnExport.Name = "m_btnExport";
            this.m_btnExport.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_btnExport.RightToLeft")));
            this.m_btnExport.Size = ((System.Drawing.Size)(resources.GetObject("m_btnExport.Size")));
            this.m_btnExport.TabIndex = ((int)(resources.GetObject("m_btnExport.TabIndex")));
            this.m_btnExport.Text = resources.GetString("m_btnExport.Text");
            this.m_btnExport.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnExport.TextAlign")));
            this.m_btnExport.Visible = ((bool)(resources.GetObject("m_btnExport.Visible")));
            this.m_btnExport.Click += new System.EventHandler(this.HandleExport);
            // 
            // m_btnImport
            // 
            this.m_btnImport.AccessibleDescription = resources.GetString("m_btnImport.AccessibleDescription");
            this.m_btnImport.AccessibleName = resources.GetString("m_btnImport.AccessibleName");
            this.m_btnImport.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_btnImport.Anchor")));
            this.m_btnImport.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_btnImport.BackgroundImage")));
            this.m_btnImport.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_btnImport.Dock")));
            this.m_btnImport.Enabled = ((bool)(resources.GetObject("m_btnImport.Enabled")));
            this.m_btnImport.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_btnImport.FlatStyle")));
            this.m_btnImport.Font = ((System.Drawing.Font)(resources.GetObject("m_btnImport.Font")));
            this.m_btnImport.Image = ((System.Drawing.Image)(resources.GetObject("m_btnImport.Image")));
            this.m_btnImport.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnImport.ImageAlign")));
            this.m_btnImport.ImageIndex = ((int)(resources.GetObject("m_btnImport.ImageIndex")));
            this.m_btnImport.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_btnImport.ImeMode")));
            this.m_btnImport.Location = ((System.Drawing.Point)(resources.GetObject("m_btnImport.Location")));
            this.m_btnImport.Name = "m_btnImport";
            this.m_btnImport.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_btnImport.RightToLeft")));
            this.m_btnImport.Size = ((System.Drawing.Size)(resources.GetObject("m_btnImport.Size")));
            this.m_btnImport.TabIndex = ((int)(resources.GetObject("m_btnImport.TabIndex")));
            this.m_btnImport.Text = resources.GetString("m_btnImport.Text");
            this.m_btnImport.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnImport.TextAlign")));
            this.m_btnImport.Visible = ((bool)(resources.GetObject("m_btnImport.Visible")));
            this.m_btnImport.Click += new System.EventHandler(this.HandleImport);
            // 
            // m_lblNTUsers
            // 
            this.m_lblNTUsers.AccessibleDescription = resources.GetString("m_lblNTUsers.AccessibleDescription");
            this.m_lblNTUsers.AccessibleName = resources.GetString("m_lblNTUsers.AccessibleName");
            this.m_lblNTUsers.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_lblNTUsers.Anchor")));
            this.m_lblNTUsers.AutoSize = ((bool)(resources.GetObject("m_lblNTUsers.AutoSize")));
            this.m_lblNTUsers.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_lblNTUsers.Dock")));
            this.m_lblNTUsers.Enabled = ((bool)(resources.GetObject("m_lblNTUsers.Enabled")));
            this.m_lblNTUsers.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_lblNTUsers.Font = ((System.Drawing.Font)(resources.GetObject("m_lblNTUsers.Font")));
            this.m_lblNTUsers.Image = ((System.Drawing.Image)(resources.GetObject("m_lblNTUsers.Image")));
            this.m_lblNTUsers.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblNTUsers.ImageAlign")));
            this.m_lblNTUsers.ImageIndex = ((int)(resources.GetObject("m_lblNTUsers.ImageIndex")));
            this.m_lblNTUsers.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_lblNTUsers.ImeMode")));
            this.m_lblNTUsers.Location = ((System.Drawing.Point)(resources.GetObject("m_lblNTUsers.Location")));
            this.m_lblNTUsers.Name = "m_lblNTUsers";
            this.m_lblNTUsers.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_lblNTUsers.RightToLeft")));
            this.m_lblNTUsers.Size = ((System.Drawing.Size)(resources.GetObject("m_lblNTUsers.Size")));
            this.m_lblNTUsers.TabIndex = ((int)(resources.GetObject("m_lblNTUsers.TabIndex")));
            this.m_lblNTUsers.Text = resources.GetString("m_lblNTUsers.Text");
            this.m_lblNTUsers.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblNTUsers.TextAlign")));
            this.m_lblNTUsers.Visible = ((bool)(resources.GetObject("m_lblNTUsers.Visible")));
            // 
            // m_lblCurrentJobs
            // 
            this.m_lblCurrentJobs.AccessibleDescription = resources.GetString("m_lblCurrentJobs.AccessibleDescription");
            this.m_lblCurrentJobs.AccessibleName = resources.GetString("m_lblCurrentJobs.AccessibleName");
            this.m_lblCurrentJobs.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_lblCurrentJobs.Anchor")));
            this.m_lblCurrentJobs.AutoSize = ((bool)(resources.GetObject("m_lblCurrentJobs.AutoSize")));
            this.m_lblCurrentJobs.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_lblCurrentJobs.Dock")));
            this.m_lblCurrentJobs.Enabled = ((bool)(resources.GetObject("m_lblCurrentJobs.Enabled")));
            this.m_lblCurrentJobs.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_lblCurrentJobs.Font = ((System.Drawing.Font)(resources.GetObject("m_lblCurrentJobs.Font")));
            this.m_lblCurrentJobs.Image = ((System.Drawing.Image)(resources.GetObject("m_lblCurrentJobs.Image")));
            this.m_lblCurrentJobs.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblCurrentJobs.ImageAlign")));
            this.m_lblCurrentJobs.ImageIndex = ((int)(resources.GetObject("m_lblCurrentJobs.ImageIndex")));
            this.m_lblCurrentJobs.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_lblCurrentJobs.ImeMode")));
            this.m_lblCurrentJobs.Location = ((System.Drawing.Point)(resources.GetObject("m_lblCurrentJobs.Location")));
            this.m_lblCurrentJobs.Name = "m_lblCurrentJobs";
            this.m_lblCurrentJobs.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_lblCurrentJobs.RightToLeft")));
            this.m_lblCurrentJobs.Size = ((System.Drawing.Size)(resources.GetObject("m_lblCurrentJobs.Size")));
            this.m_lblCurrentJobs.TabIndex = ((int)(resources.GetObject("m_lblCurrentJobs.TabIndex")));
            this.m_lblCurrentJobs.Text = resources.GetString("m_lblCurrentJobs.Text");
            this.m_lblCurrentJobs.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblCurrentJobs.TextAlign")));
            this.m_lblCurrentJobs.Visible = ((bool)(resources.GetObject("m_lblCurrentJobs.Visible")));
            // 
            // UserControllManageJobs
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.m_lbProjects);
            this.Controls.Add(this.m_lbJobs);
            this.Controls.Add(this.m_lblCurrentJobs);
            this.Controls.Add(this.m_lblNTUsers);
            this.Controls.Add(this.m_btnRefreshProject);
            this.Controls.Add(this.m_btnDeleteProject);
            this.Controls.Add(this.m_btnDeleteJobs);
            this.Controls.Add(this.m_btnExport);
            this.Controls.Add(this.m_btnImport);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "UserControllManageJobs";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.ResumeLayout( false );

		}

        #endregion

		#region <Properties>

		public bool ProjectDeleteEnabled
		{
			get { return m_btnDeleteProject.Enabled; }
			set { m_btnDeleteProject.Enabled = value; }
		}

		public bool JobsDeleteEnabled
		{
			get { return m_btnDeleteJobs.Enabled; }
			set { m_btnDeleteJobs.Enabled = value; }
		}

        public bool JobsExportEnabled
        {
            get { return m_btnExport.Enabled; }
            set { m_btnExport.Enabled = value; }
        }

        #endregion

        #region <Handler>

        public void EnableParent()
        {
            XRite.Utility.SynchronizedInvokeHelper.ExecuteOnCreateThread(this, delegate() {

                this.Parent.Enabled = true;
                this.Enabled = true;

            });
        }

        private void SelectProject(
            string strProjectToSelect)
        {
            if (m_lbProjects.Items.Contains(strProjectToSelect))
            {
                m_lbProjects.SelectedItem = strProjectToSelect;
            }
        }

        public void ReloadProjects(string[] arrProjectNames, string strProjectToSelect)
        {
            XRite.Utility.SynchronizedInvokeHelper.ExecuteOnCreateThread(this, delegate() {

                m_lbProjects.SelectedIndexChanged -= ProjectsChanged;

                m_lbProjects.DataSource = arrProjectNames;

                m_lbProjects.SelectedIndexChanged += ProjectsChanged;
                m_lbProjects.SelectedIndex = -1;

                SelectProject(strProjectToSelect);
            });
        }

        public void ReloadJobs(string[] arrJobNames)
        {
            XRite.Utility.SynchronizedInvokeHelper.ExecuteOnCreateThread(this, delegate() {

                this.m_lbJobs.SelectedIndexChanged -= JobsChanged;

                m_lbJobs.DataSource = arrJobNames;

                this.m_lbJobs.SelectedIndexChanged += JobsChanged;
                this.m_lbJobs.SelectedIndex = -1;
            });
        }

        public void ClearJobs()
        {
            XRite.Utility.SynchronizedInvokeHelper.ExecuteOnCreateThread(this, delegate() {

                m_lbJobs.DataSource = null;

            });
        }

        private void HandleRefreshProjects(object sender, System.EventArgs e)
		{
			if(eRefreshProjects != null)
				eRefreshProjects();
		}

		private void HandleDeleteProject(object sender, System.EventArgs e)
		{
            XRite.Utility.Threading.ThreadUtilityLocalCulture.CreateAndStartThread(
                    DeleteProjects 
                    , "DeleteProjects" 
                    , XRite.Localization.CultureManager.Culture);                        
        }

		private void DeleteProjects()
        {
            this.OnDisableForm();
            try
            {
                if (eDeleteProject != null)
                    eDeleteProject();
            }
            finally
            {
                this.OnEnableForm();
            }
		}

		/// <summary>
		///  this will push an event to any listeners which
		///  want to know that the selection has changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ProjectsChanged(object sender, System.EventArgs e)
		{
			if(eProjectSelected != null)
			{
				int [] projectIndices = GetProjectSelectedIndices();

                eProjectSelected(projectIndices);
			}
		}

		private int[] GetProjectSelectedIndices()
		{
			ListBox.SelectedIndexCollection selectedIndices = m_lbProjects.SelectedIndices;
			int[] indices = new int[selectedIndices.Count];
			for(int i = 0; i < selectedIndices.Count; i++)
			{
				indices[i] = selectedIndices[i];
			}
			return indices;
		}

		private void JobsChanged(object sender, System.EventArgs e)
		{
			if(eJobsSelected != null)
			{
				int [] projectIndices = new int[m_lbJobs.SelectedIndices.Count];
				for(int i = 0; i < projectIndices.Length; i++)
				{
					projectIndices[i] = m_lbJobs.SelectedIndices[i];
				}

                eJobsSelected(projectIndices);
			}
		}

		private void HandleDeleteJobs(object sender, System.EventArgs e)
		{
            XRite.Utility.Threading.ThreadUtilityLocalCulture.CreateAndStartThread(
                    Delete
                    , "Delete" 
                    , XRite.Localization.CultureManager.Culture);
        }

        private void HandleExport(object sender, System.EventArgs e)
        {
            XRite.Utility.Threading.ThreadUtilityLocalCulture.CreateAndStartThread(
                Export
                , "Export"
                , XRite.Localization.CultureManager.Culture);
        }

        private void HandleImport(object sender, System.EventArgs e)
        {
                    XRite.Utility.Threading.ThreadUtilityLocalCulture.CreateAndStartThread(
                        Import
                        , "Import"
                        , XRite.Localization.CultureManager.Culture);
            }

        private void Export()
        {
            this.OnDisableForm();
            try
            {
                XRite.Utility.SynchronizedInvokeHelper.ExecuteOnCreateThread(this, delegate() { this.Parent.Enabled = false; });
                if (eExportJobs != null)
                    eExportJobs();
            }
            finally
            {
                this.OnEnableForm();
            }
        }

        private void Import()
        {
            this.OnDisableForm();
            try
            {
                XRite.Utility.SynchronizedInvokeHelper.ExecuteOnCreateThread(this, delegate() { this.Parent.Enabled = false; });
                if (eImportJobs != null)
                    eImportJobs();
            }
            finally
            {
                this.OnEnableForm();
            }
        }

        private void Delete()
        {
            this.OnDisableForm();
            try
            {
                XRite.Utility.SynchronizedInvokeHelper.ExecuteOnCreateThread(this, delegate() { this.Enabled = false; });
                if (eDeleteJobs != null)
                    eDeleteJobs();
            }
            finally
            {
                this.OnEnableForm();
            }
		}
        #endregion

        /// <summary>
        /// fire the disable form event if anyone is listening
        /// </summary>
        private void OnDisableForm()
        {
            if (this.DisableForm != null)
                this.DisableForm(this, new EventArgs());
        }

        /// <summary>
        /// fire the enable form event if anyone is listening
        /// </summary>
        private void OnEnableForm()
        {
            if (this.EnableForm != null)
                this.EnableForm(this, new EventArgs());
        }

		#region <IManageProjectsView Members>

		public void AddRefreshProjectsListener(RefreshProjects refreshProjects)
		{
			// add this listener to the collection
			eRefreshProjects += refreshProjects;
		}

		public void AddProjectSelectedListener(ProjectSelected projectSelected)
		{
			eProjectSelected += projectSelected;
		}

		public void AddDeleteProjectListener(DeleteProject deleteProject)
		{
			eDeleteProject += deleteProject;
		}

		#endregion

		#region <IManageCurrentJobsView Members>

		public void AddDeleteJobsListener(DeleteJobs deleteJobs)
		{
			eDeleteJobs += deleteJobs;
		}

		public void AddJobsSelectedListener(JobsSelected jobsSelected)
		{
			this.eJobsSelected += jobsSelected;

			this.InvokeForTheFirstTime();
		}

		private void InvokeForTheFirstTime()
		{
			if(eJobsSelected.GetInvocationList().Length == 1)
			{
				this.JobsChanged(null, null);
			}
		}

        public void AddExportJobs(ExportJobs ev)
        {
            this.eExportJobs += ev;
        }

        public void AddImportJobs(ImportJobs ev)
        {
            this.eImportJobs += ev;
        }
		#endregion

        #region Updating the GUI
        public void SetJobControlsEnabled(bool bEnabled)
        {

            XRite.Utility.SynchronizedInvokeHelper.ExecuteOnCreateThread(this, delegate() {

                if (this.m_lblCurrentJobs.Enabled != bEnabled)
                {
                    this.m_lblCurrentJobs.Enabled = bEnabled;
                    this.m_lbJobs.Enabled = bEnabled;

                    this.m_btnExport.Enabled = bEnabled;
                    this.m_btnDeleteJobs.Enabled = bEnabled;
                }

            });
        }
        #endregion
    }
}
