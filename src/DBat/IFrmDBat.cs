using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using PercentComplete.UI;
using XRite.Utility.DB;

namespace DBat
{
    /// <summary>
    /// Main maintenance window contract; the presenter subscribes to these events and drives the
    /// enabled state of each panel through the properties below.
    /// </summary>
    public interface IFrmDBat : IMainView, IWin32Window
    {
        /// <summary>
        /// Called when a user requests to scan for databases/projects.
        /// </summary>
        event FrmDBat.Scan eScan;
        
        /// <summary>
        /// Occurs when a user requests to connect to a database.
        /// </summary>
        event FrmDBat.Connect eConnect;
        
        event FrmDBat.Archive eArchive;

        event FrmDBat.Backup eBackup;

        event FrmDBat.Restore eRestore;

        event FrmDBat.AddUser eAddUser;

        event FrmDBat.RemoveUser eRemoveUser;

        /// <summary>
        /// Called when a user requests to close the application.
        /// </summary>
        event FrmDBat.CloseApplication eCloseApplication;

        /// <summary>
        /// Called when a user requests help.
        /// </summary>
        event FrmDBat.Help eHelp;

        event FrmDBat.RefreshNTUsers eRefreshNTUsers;        

        void SetSelectedBackupFileName(string strBackupFileName);

        void SetRemoteFilePath(string strRemoteFilePath);

        /// <summary>
        /// Returns the jobs list control so the jobs presenter can be wired to it directly.
        /// </summary>
        UserControllManageJobs GetControlListBox();

        bool ServerPanelEnabled { get; set; }

        bool MSSqlPanelEnabled { get; set; }

        bool JobsPanelEnabled { get; set; }

        bool ArchiveEnabled { get; set; }

        bool BackUpRestoreWidgetsEnabled { get; set; }

        bool BackUpButtonEnabled { get; set; }

        bool UsersEnabled { get; set; }

        bool ManageUsersEnabled { get; set; }

        /// <summary>
        /// Sets the name of the server to connect to.
        /// </summary>
        /// <param name="strServerName"></param>
        void SetSelectedServerName(string strServerName);

        void SetSelectedInstanceName(string strInstanceName);

        /// <summary>
        /// Write-only lists replace the displayed contents; the view exposes no way to read them
        /// back.
        /// </summary>
        List<string> ServerList { set; }

        ArrayList MsSqlInstanceList { set; }

        ArrayList BackupFileList { set; }

        ArrayList NTUsersList { set; }

        List<string> DatabaseLogins { set; }

        UserControlPercentComplete UserControlPercentComplete { get; }

        string ServerName { get; }

        SqlServerService ServiceInstance { get; }

        /// <summary>
        /// Write-only; NumberDatabaseLogins reports the current count so the caller can decide
        /// whether removal is possible.
        /// </summary>
        bool RemoveDatabaseLoginsEnabled { set; }

        int NumberDatabaseLogins { get; }

        /// <summary>
        /// EnableForm and DisableForm bracket long operations so the user cannot start a second one
        /// meanwhile.
        /// </summary>
        void EnableForm();

        void DisableForm();
    }   
}
