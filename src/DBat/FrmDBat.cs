/*
 * Provides a dialog that acts as a view for a separate listener. Button clicks become public
 * delegate events carrying the current server text, the selected instance, the backup file text or
 * the selected user name. The listener pushes data back through write-only list properties that
 * rebind control DataSources, and through Enabled properties that switch panels on and off. Most
 * of these setters route their work through SynchronizedInvokeHelper.ExecuteOnCreateThread so they
 * can be called from the thread that did not create the form. The hosted jobs control raises
 * DisableForm and EnableForm, which set the wait cursor and toggle most groups while a job runs.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using XRite.Utility.DB;
using XRite.Utility;
using PercentComplete.UI;
using XRite.Localization;
using XRite.Help;

namespace DBat
{
    /// <summary>
    /// This is the main dialog window for the DBat application.
    /// </summary>
	public class FrmDBat : System.Windows.Forms.Form, IFrmDBat, IMainView
	{
		private System.Windows.Forms.Button m_btnRestore;
		private System.Windows.Forms.Button m_btnBackup;
		private System.Windows.Forms.Label m_lblRemoteFile;
		private System.Windows.Forms.Label m_lblSQLServers;
		private System.Windows.Forms.ComboBox m_cbSqlServers;
		private System.Windows.Forms.Button m_btnConnect;
		private System.Windows.Forms.Button m_btnClose;
		private System.Windows.Forms.Panel m_pnlMsSql;
		private System.Windows.Forms.Panel m_pnlServer;
		private System.Windows.Forms.Button m_btnScan;
		private System.Windows.Forms.ComboBox m_cbServer;
		private System.Windows.Forms.Label m_lblServer;
        /// <summary>
        /// Progress display, exposed through the UserControlPercentComplete property and driven by
        /// UpdateProgress; SetFormEnabled never disables it.
        /// </summary>
        private UserControlPercentComplete m_userControlPercentComplete;
		private System.Windows.Forms.GroupBox m_gbJobs;
		private System.Windows.Forms.Panel m_pnlBackupRestore;
		private System.Windows.Forms.GroupBox m_gbUsers;
		private System.Windows.Forms.Button m_btnRefreshUsers;
		private System.Windows.Forms.Button m_btnAddUser;
		private System.Windows.Forms.ListBox m_lbNTUsers;
		private System.Windows.Forms.Label m_lblNTUsers;
		private System.Windows.Forms.Button m_btnRemoveUser;
        private System.Windows.Forms.ListBox m_lbLogins;
		private System.Windows.Forms.Label m_lblDatabaseLogins;
        private System.Windows.Forms.ComboBox m_cbBackupFile;
		private System.Windows.Forms.Button m_btnHelp;
        /// <summary>
        /// Jobs control hosted inside m_gbJobs; its DisableForm and EnableForm events are wired to
        /// this form's DisableForm and EnableForm.
        /// </summary>
        private UserControllManageJobs m_controlBox;
        private System.Windows.Forms.Button m_btnArchive;
        private System.Windows.Forms.Label m_lblRemoteFilePath;
		// Required designer variable.
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Only builds the controls; no event reaches a listener until one subscribes to the public
		/// events below.
		/// </summary>
		public FrmDBat()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here; base.Dispose handles the controls
			// added to Controls.
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDBat));
            this.m_btnRestore = new System.Windows.Forms.Button();
            this.m_btnBackup = new System.Windows.Forms.Button();
            this.m_lblRemoteFile = new System.Windows.Forms.Label();
            this.m_pnlMsSql = new System.Windows.Forms.Panel();
            this.m_lblSQLServers = new System.Windows.Forms.Label();
            this.m_cbSqlServers = new System.Windows.Forms.ComboBox();
            this.m_btnConnect = new System.Windows.Forms.Button();
            this.m_btnClose = new System.Windows.Forms.Button();
            this.m_pnlServer = new System.Windows.Forms.Panel();
            this.m_lblServer = new System.Windows.Forms.Label();
            this.m_cbServer = new System.Windows.Forms.ComboBox();
            this.m_btnScan = new System.Windows.Forms.Button();
            this.m_gbJobs = new System.Windows.Forms.GroupBox();
            this.m_pnlBackupRestore = new System.Windows.Forms.Panel();
            this.m_lblRemoteFilePath = new System.Windows.Forms.Label();
            this.m_cbBackupFile = new System.Windows.Forms.ComboBox();
            this.m_gbUsers = new System.Windows.Forms.GroupBox();
            this.m_lbNTUsers = new System.Windows.Forms.ListBox();
            this.m_lbLogins = new System.Windows.Forms.ListBox();
            this.m_lblDatabaseLogins = new System.Windows.Forms.Label();
            this.m_btnRemoveUser = new System.Windows.Forms.Button();
            this.m_btnAddUser = new System.Windows.Forms.Button();
            this.m_lblNTUsers = new System.Windows.Forms.Label();
            this.m_btnRefreshUsers = new System.Windows.Forms.Button();
            this.m_btnHelp = new System.Windows.Forms.Button();
            this.m_btnArchive = new System.Windows.Forms.Button();
            this.m_controlBox = new UserControllManageJobs();
            this.m_userControlPercentComplete = new PercentComplete.UI.UserControlPercentComplete();
            this.m_pnlMsSql.SuspendLayout();
            this.m_pnlServer.SuspendLayout();
            this.m_gbJobs.SuspendLayout();
            this.m_pnlBackupRestore.SuspendLayout();
            this.m_gbUsers.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_btnRestore
            // 
            resources.ApplyResources(this.m_btnRestore, "m_btnRestore");
            this.m_btnRestore.Name = "m_btnRestore";
            this.m_btnRestore.Click += new System.EventHandler(this.m_btnRestore_Click);
            // 
            // m_btnBackup
            // 
            resources.ApplyResources(this.m_btnBackup, "m_btnBackup");
            this.m_btnBackup.Name = "m_btnBackup";
            this.m_btnBackup.Click += new System.EventHandler(this.m_btnBackup_Click);
            // 
            // m_lblRemoteFile
            // 
            this.m_lblRemoteFile.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.m_lblRemoteFile, "m_lblRemoteFile");
            this.m_lblRemoteFile.Name = "m_lblRemoteFile";
            // 
            // m_pnlMsSql
            // 
            this.m_pnlMsSql.Controls.Add(this.m_lblSQLServers);
            this.m_pnlMsSql.Controls.Add(this.m_cbSqlServers);
            this.m_pnlMsSql.Controls.Add(this.m_btnConnect);
            resources.ApplyResources(this.m_pnlMsSql, "m_pnlMsSql");
            this.m_pnlMsSql.Name = "m_pnlMsSql";
            // 
            // m_lblSQLServers
            // 
            this.m_lblSQLServers.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.m_lblSQLServers, "m_lblSQLServers");
            this.m_lblSQLServers.Name = "m_lblSQLServers";
            // 
            // m_cbSqlServers
            // 
            this.m_cbSqlServers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.m_cbSqlServers, "m_cbSqlServers");
            this.m_cbSqlServers.Name = "m_cbSqlServers";
            // 
            // m_btnConnect
            // 
            resources.ApplyResources(this.m_btnConnect, "m_btnConnect");
            this.m_btnConnect.Name = "m_btnConnect";
            this.m_btnConnect.Click += new System.EventHandler(this.m_btnConnect_Click);
            // 
            // m_btnClose
            // 
            resources.ApplyResources(this.m_btnClose, "m_btnClose");
            this.m_btnClose.Name = "m_btnClose";
            this.m_btnClose.Click += new System.EventHandler(this.m_btnClose_Click);
            // 
            // m_pnlServer
            // 
            this.m_pnlServer.Controls.Add(this.m_lblServer);
            this.m_pnlServer.Controls.Add(this.m_cbServer);
            this.m_pnlServer.Controls.Add(this.m_btnScan);
            resources.ApplyResources(this.m_pnlServer, "m_pnlServer");
            this.m_pnlServer.Name = "m_pnlServer";
            // 
            // m_lblServer
            // 
            this.m_lblServer.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.m_lblServer, "m_lblServer");
            this.m_lblServer.Name = "m_lblServer";
            // 
            // m_cbServer
            // 
            resources.ApplyResources(this.m_cbServer, "m_cbServer");
            this.m_cbServer.Name = "m_cbServer";
            // 
            // m_btnScan
            // 
            resources.ApplyResources(this.m_btnScan, "m_btnScan");
            this.m_btnScan.Name = "m_btnScan";
            this.m_btnScan.Click += new System.EventHandler(this.m_btnScan_Click);
            // 
            // m_gbJobs
            // 
            this.m_gbJobs.Controls.Add(this.m_controlBox);
            this.m_gbJobs.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.m_gbJobs, "m_gbJobs");
            this.m_gbJobs.Name = "m_gbJobs";
            this.m_gbJobs.TabStop = false;
            // 
            // m_pnlBackupRestore
            // 
            this.m_pnlBackupRestore.Controls.Add(this.m_lblRemoteFilePath);
            this.m_pnlBackupRestore.Controls.Add(this.m_cbBackupFile);
            this.m_pnlBackupRestore.Controls.Add(this.m_btnRestore);
            this.m_pnlBackupRestore.Controls.Add(this.m_btnBackup);
            this.m_pnlBackupRestore.Controls.Add(this.m_lblRemoteFile);
            resources.ApplyResources(this.m_pnlBackupRestore, "m_pnlBackupRestore");
            this.m_pnlBackupRestore.Name = "m_pnlBackupRestore";
            // 
            // m_lblRemoteFilePath
            // 
            resources.ApplyResources(this.m_lblRemoteFilePath, "m_lblRemoteFilePath");
            this.m_lblRemoteFilePath.Name = "m_lblRemoteFilePath";
            // 
            // m_cbBackupFile
            // 
            resources.ApplyResources(this.m_cbBackupFile, "m_cbBackupFile");
            this.m_cbBackupFile.Name = "m_cbBackupFile";
            // 
            // m_gbUsers
            // 
            this.m_gbUsers.Controls.Add(this.m_lbNTUsers);
            this.m_gbUsers.Controls.Add(this.m_lbLogins);
            this.m_gbUsers.Controls.Add(this.m_lblDatabaseLogins);
            this.m_gbUsers.Controls.Add(this.m_btnRemoveUser);
            this.m_gbUsers.Controls.Add(this.m_btnAddUser);
            this.m_gbUsers.Controls.Add(this.m_lblNTUsers);
            this.m_gbUsers.Controls.Add(this.m_btnRefreshUsers);
            this.m_gbUsers.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.m_gbUsers, "m_gbUsers");
            this.m_gbUsers.Name = "m_gbUsers";
            this.m_gbUsers.TabStop = false;
            // 
            // m_lbNTUsers
            // 
            resources.ApplyResources(this.m_lbNTUsers, "m_lbNTUsers");
            this.m_lbNTUsers.Name = "m_lbNTUsers";
            // 
            // m_lbLogins
            // 
            resources.ApplyResources(this.m_lbLogins, "m_lbLogins");
            this.m_lbLogins.Name = "m_lbLogins";
            // 
            // m_lblDatabaseLogins
            // 
            this.m_lblDatabaseLogins.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.m_lblDatabaseLogins, "m_lblDatabaseLogins");
            this.m_lblDatabaseLogins.Name = "m_lblDatabaseLogins";
            // 
            // m_btnRemoveUser
            // 
            resources.ApplyResources(this.m_btnRemoveUser, "m_btnRemoveUser");
            this.m_btnRemoveUser.Name = "m_btnRemoveUser";
            this.m_btnRemoveUser.Click += new System.EventHandler(this.m_btnRemoveUser_Click);
            // 
            // m_btnAddUser
            // 
            resources.ApplyResources(this.m_btnAddUser, "m_btnAddUser");
            this.m_btnAddUser.Name = "m_btnAddUser";
            this.m_btnAddUser.Click += new System.EventHandler(this.m_btnAddUser_Click);
            // 
            // m_lblNTUsers
            // 
            this.m_lblNTUsers.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.m_lblNTUsers, "m_lblNTUsers");
            this.m_lblNTUsers.Name = "m_lblNTUsers";
            // 
            // m_btnRefreshUsers
            // 
            resources.ApplyResources(this.m_btnRefreshUsers, "m_btnRefreshUsers");
            this.m_btnRefreshUsers.Name = "m_btnRefreshUsers";
            this.m_btnRefreshUsers.Click += new System.EventHandler(this.m_btnRefreshUsers_Click);
            // 
            // m_btnHelp
            // 
            resources.ApplyResources(this.m_btnHelp, "m_btnHelp");
            this.m_btnHelp.Name = "m_btnHelp";
            this.m_btnHelp.Click += new System.EventHandler(this.m_btnHelp_Click);
            // 
            // m_btnArchive
            // 
            resources.ApplyResources(this.m_btnArchive, "m_btnArchive");
            this.m_btnArchive.Name = "m_btnArchive";
            this.m_btnArchive.Click += new System.EventHandler(this.m_btnArchive_Click);
            // 
            // m_controlBox
            // 
            this.m_controlBox.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.m_controlBox, "m_controlBox");
            this.m_controlBox.JobsDeleteEnabled = false;
            this.m_controlBox.JobsExportEnabled = true;
            this.m_controlBox.Name = "m_controlBox";
            this.m_controlBox.ProjectDeleteEnabled = false;
            this.m_controlBox.DisableForm += new System.EventHandler(this.m_controlBox_DisableForm);
            this.m_controlBox.EnableForm += new System.EventHandler(this.m_controlBox_EnableForm);

            // 
            // m_userControlPercentComplete
            // 
            resources.ApplyResources(this.m_userControlPercentComplete, "m_userControlPercentComplete");
            this.m_userControlPercentComplete.Name = "m_userControlPercentComplete";
            // 
            // FrmDBat
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.m_gbUsers);
            this.Controls.Add(this.m_btnHelp);
            this.Controls.Add(this.m_pnlBackupRestore);
            this.Controls.Add(this.m_gbJobs);
            this.Controls.Add(this.m_pnlServer);
            this.Controls.Add(this.m_btnClose);
            this.Controls.Add(this.m_pnlMsSql);
            this.Controls.Add(this.m_userControlPercentComplete);
            this.Controls.Add(this.m_btnArchive);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FrmDBat";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.m_pnlMsSql.ResumeLayout(false);
            this.m_pnlServer.ResumeLayout(false);
            this.m_gbJobs.ResumeLayout(false);
            this.m_pnlBackupRestore.ResumeLayout(false);
            this.m_gbUsers.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Each delegate defines the payload of one view event; server names come from
        /// m_cbServer.Text, so typed text that is not in the list is passed as well.
        /// </summary>
        public delegate void Scan(string strServerName);
        public delegate void Connect(string strServerName, SqlServerService service);
        public delegate void Archive();
        public delegate void Backup(string strRemoteFileName);
        public delegate void Restore(string strRemoteFileName);
        public delegate void RefreshNTUsers(string strServerName);
        public delegate void AddUser(string strUserName);
        public delegate void RemoveUser(string strUserName);
        public delegate void CloseApplication();
        public delegate void Help();
        
        /// <summary>
        /// Events stay null until subscribed, and every click handler checks for null first, so a
        /// click with no listener does nothing.
        /// </summary>
        public virtual event Scan eScan;
        public virtual event Connect eConnect;
        public virtual event Archive eArchive;
        public virtual event Backup eBackup;
        public virtual event Restore eRestore;
        public event RefreshNTUsers eRefreshNTUsers = null;
        public virtual event AddUser eAddUser;
        public virtual event RemoveUser eRemoveUser;
        public virtual event CloseApplication eCloseApplication;
        public virtual event Help eHelp;

        #region UI Event Triggers
        /// <summary>
        /// The listener is told before Dispose, so it can still read the form's state; afterwards
        /// the form is disposed, not hidden.
        /// </summary>
        private void m_btnClose_Click(object sender, System.EventArgs e)
        {
            if (eCloseApplication != null)
            {
                eCloseApplication();
            }

            // Close the window
            Dispose();
        }

        private void m_btnScan_Click(object sender, System.EventArgs e)
        {
           if (eScan != null)
            {
                eScan(m_cbServer.Text);
            }
        }

        private void m_btnConnect_Click(object sender, System.EventArgs e)
        {
            if (eConnect != null)
            {
                // If no instance is selected, a null service is passed; items bound through
                // MsSqlInstanceList must be SqlServerService objects or this cast throws.
                eConnect(m_cbServer.Text, (SqlServerService)m_cbSqlServers.SelectedItem);
            }
        }

        private void m_btnArchive_Click(object sender, EventArgs e)
        {
            FireArchive();
        }

        /// <summary>
        /// Protected so a derived form can raise eArchive without a button click; the click handler
        /// only forwards to it.
        /// </summary>
        protected void FireArchive()
        {
            if (eArchive != null)
            {
                eArchive();
            }
        }

        /// <summary>
        /// Unlike most setters here, this one is not marshaled, so the caller must already be on
        /// the form's thread.
        /// </summary>
        public virtual void SetSelectedBackupFileName(string strBackupFileName)
        {
            m_cbBackupFile.SelectedItem = strBackupFileName;
        }
        /// <summary>
        /// Also writes directly to the label without marshaling.
        /// </summary>
        public virtual void SetRemoteFilePath(string strRemoteFilePath)
        {
            m_lblRemoteFilePath.Text = strRemoteFilePath;
        }

        public UserControllManageJobs GetControlListBox()
        {
            return m_controlBox;
        }
        #endregion

        #region IFrmDBat Members
        /// <summary>
        /// The setter defers the change to the creating thread, while the getter reads base.Cursor
        /// directly on the calling thread; EnableForm and DisableForm rely on this setter.
        /// </summary>
        public override Cursor Cursor
        {
            get
            {
                return base.Cursor;
            }
            set
            {
                SynchronizedInvokeHelper.ExecuteOnCreateThread(this, ()=>SetCursor(value));
            }
        }

        /// <summary>
        /// Writes base.Cursor rather than Cursor, because assigning the overridden property here
        /// would re-enter the marshaling setter endlessly.
        /// </summary>
        private void SetCursor(Cursor cursor)
        {
            base.Cursor = cursor;
        }
        
        private void m_btnBackup_Click(object sender, EventArgs e)
        {
            if (eBackup != null)
            {
                // Uses Text rather than SelectedItem, so a file name typed into the combo box is
                // sent as well as one picked from BackupFileList.
                eBackup((string)m_cbBackupFile.Text);
            }
        }

        private void m_btnRestore_Click(object sender, EventArgs e)
        {
            if (eRestore != null)
            {
                eRestore((string)m_cbBackupFile.Text);
            }
        }

        private void m_btnAddUser_Click(object sender, EventArgs e)
        {
            if (eAddUser != null)
            {
                // Passes null when no NT user is selected; bound items must be strings or the cast
                // throws.
                eAddUser((string)m_lbNTUsers.SelectedItem);
            }
        }

        private void m_btnRemoveUser_Click(object sender, EventArgs e)
        {
            if (eRemoveUser != null)
            {
                // Same rule for the login list: null when nothing is selected, and string items
                // are required.
                eRemoveUser((string)m_lbLogins.SelectedItem);
            }
        }

        /// <summary>
        /// As with the other Enabled properties below, the getter reads the control on the calling
        /// thread and the setter is queued to the creating thread.
        /// </summary>
        public virtual bool ServerPanelEnabled
        {
            get
            {
                return m_pnlServer.Enabled;
            }
            set
            {
                SynchronizedInvokeHelper.ExecuteOnCreateThread(this, ()=>m_pnlServer.Enabled = value);
            }
        }

        public virtual bool MSSqlPanelEnabled
        {
            get
            {
                return m_pnlMsSql.Enabled;
            }
            set
            {
                SynchronizedInvokeHelper.ExecuteOnCreateThread(this, ()=>m_pnlMsSql.Enabled = value);
            }
        }

        public virtual bool JobsPanelEnabled
        {
            get
            {
                return m_gbJobs.Enabled;
            }
            set
            {
                SynchronizedInvokeHelper.ExecuteOnCreateThread(this, ()=>m_gbJobs.Enabled = value);
            }
        }

        public virtual bool ArchiveEnabled
        {
            get
            {
                return m_btnArchive.Enabled;
            }
            set
            {
                SynchronizedInvokeHelper.ExecuteOnCreateThread(this, ()=>m_btnArchive.Enabled = value);
            }
        }
        public virtual bool BackUpRestoreWidgetsEnabled
        {
            get
            {
                return m_pnlBackupRestore.Enabled;
            }
            set
            {
                SynchronizedInvokeHelper.ExecuteOnCreateThread(this, ()=>m_pnlBackupRestore.Enabled = value);
            }
        }

        public virtual bool BackUpButtonEnabled
        {
            get
            {
                return m_btnBackup.Enabled;
            }
            set
            {
                SynchronizedInvokeHelper.ExecuteOnCreateThread(this, ()=>m_btnBackup.Enabled = value);
            }
        }

        public virtual bool UsersEnabled
        {
            get
            {
                return m_gbUsers.Enabled;
            }
            set
            {
                SynchronizedInvokeHelper.ExecuteOnCreateThread(this, ()=>m_gbUsers.Enabled = value);
            }
        }

        /// <summary>
        /// The getter reports only the NT user list, but the setter switches the list, its label
        /// and the Add button together; the Remove button is controlled separately by
        /// RemoveDatabaseLoginsEnabled.
        /// </summary>
        public virtual bool ManageUsersEnabled
        {
            get
            {
                return m_lbNTUsers.Enabled;
            }
            set
            {
                SynchronizedInvokeHelper.ExecuteOnCreateThread(this, () =>
                {
                    m_lbNTUsers.Enabled = value;
                    m_lblNTUsers.Enabled = value;
                    m_btnAddUser.Enabled = value;
                });
            }
        }

        public virtual void SetSelectedServerName(string strServerName)
        {
            SynchronizedInvokeHelper.ExecuteOnCreateThread(this, () => m_cbServer.SelectedItem = strServerName);
        }

        public virtual void SetSelectedInstanceName(string strInstanceName)
        {
            // Matching is by ToString because the bound items are service objects, not strings;
            // null items are skipped, the first match wins, and no match leaves the selection as
            // it was. For example, with items printing "A" and "B", passing "B" selects the second
            // item.
            SynchronizedInvokeHelper.ExecuteOnCreateThread(this, ()=>
            {
                foreach (object o in m_cbSqlServers.Items)
                {
                    if ((o != null) && o.ToString().Equals(strInstanceName))
                    {
                        m_cbSqlServers.SelectedItem = o;
                        break;
                    }
                }
            });
        }

        /// <summary>
        /// Write-only: each assignment replaces the whole binding, and the chosen value is read
        /// back through ServerName or the Text of the combo box.
        /// </summary>
        public virtual List<string> ServerList
        {
            set
            {
                SynchronizedInvokeHelper.ExecuteOnCreateThread(this, ()=>m_cbServer.DataSource = value);
            }
        }

        /// <summary>
        /// Items bound here are cast to SqlServerService by ServiceInstance and by the Connect
        /// click handler.
        /// </summary>
        public virtual ArrayList MsSqlInstanceList
        {
            set
            {
                SynchronizedInvokeHelper.ExecuteOnCreateThread(this, ()=>m_cbSqlServers.DataSource = value);
            }
        }

        public virtual ArrayList BackupFileList
        {
            set
            {
                SynchronizedInvokeHelper.ExecuteOnCreateThread(this, ()=>m_cbBackupFile.DataSource = value);
            }
        }

        public virtual ArrayList NTUsersList
        {
            set
            {
                SynchronizedInvokeHelper.ExecuteOnCreateThread(this, ()=>m_lbNTUsers.DataSource = value);
            }
        }

        public virtual List<string> DatabaseLogins
        {
            set
            {
                SynchronizedInvokeHelper.ExecuteOnCreateThread(this, ()=>m_lbLogins.DataSource = value);
            }
        }

        public virtual UserControlPercentComplete UserControlPercentComplete
        {
            get
            {
                return m_userControlPercentComplete;
            }
        }
        #endregion

        #region IMainView Members
        public string ServerName
        {
            get
            {
                return m_cbServer.Text;
            }
        }

        /// <summary>
        /// Returns null when nothing is selected; the cast assumes the list was bound through
        /// MsSqlInstanceList.
        /// </summary>
        public SqlServerService ServiceInstance
        {
            get
            {
                return (SqlServerService)m_cbSqlServers.SelectedItem;
            }
        }

        public bool RemoveDatabaseLoginsEnabled
        {
            set
            {
                SynchronizedInvokeHelper.ExecuteOnCreateThread(this, ()=>m_btnRemoveUser.Enabled = value);
            }
        }

        /// <summary>
        /// Reads the count on the calling thread without marshaling; it reflects whatever was last
        /// bound through DatabaseLogins.
        /// </summary>
        public int NumberDatabaseLogins
        {
            get
            {
                return m_lbLogins.Items.Count;
            }
        }
        #endregion

        private void m_btnRefreshUsers_Click(object sender, EventArgs e)
        {
            if (eRefreshNTUsers != null)
            {
                eRefreshNTUsers(m_cbServer.Text);
            }
        }

        private void m_btnHelp_Click(object sender, EventArgs e)
        {
            if (eHelp != null)
            {
                eHelp();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // TopMost is raised only around the base load, so the dialog comes to the front when
            // first shown but does not stay above other windows afterwards.
            TopMost = true;
            base.OnLoad(e);
            TopMost = false;
        }

        private void m_controlBox_DisableForm(object sender, EventArgs e)
        {
            DisableForm();
        }

        private void m_controlBox_EnableForm(object sender, EventArgs e)
        {
            EnableForm();
        }

        public void UpdateProgress(int progress, string message)
        {
            // The update and Refresh run together on the creating thread; Refresh repaints the
            // progress control at once instead of waiting for a later paint.
            SynchronizedInvokeHelper.ExecuteOnCreateThread(this, () =>
            {
                m_userControlPercentComplete.UpdateProgress(progress, message);
                m_userControlPercentComplete.Refresh();
            });
        }

        public virtual void EnableForm()
        {
            // The cursor is reset through the marshaling Cursor setter before the controls are
            // re-enabled.
            Cursor = Cursors.Default;
            SetFormEnabled(true);
        }

        public virtual void DisableForm()
        {
            // Shows the wait cursor first, then disables the controls, so the busy state appears
            // even while the disable is still queued.
            Cursor = Cursors.WaitCursor;
            SetFormEnabled(false);
        }

        /// <summary>
        /// Toggles archive, backup and restore, users, jobs, Help and Close, but leaves the server
        /// and SQL instance panels as they are. The progress control is forced on in both
        /// directions so it stays usable while the rest of the form is disabled.
        /// </summary>
        private void SetFormEnabled(bool bEnabled)
        {
            SynchronizedInvokeHelper.ExecuteOnCreateThread(this, () =>
            {
                ArchiveEnabled = bEnabled;
                BackUpRestoreWidgetsEnabled = bEnabled;
                UsersEnabled = bEnabled;
                // This includes the jobs group that holds the control whose DisableForm event
                // triggered the call.
                JobsPanelEnabled = bEnabled;
                m_btnHelp.Enabled = bEnabled;
                m_btnClose.Enabled = bEnabled;
                m_userControlPercentComplete.Enabled = true;
            });
        }
    }
}
