/*
 * Runs the database administration window and steps it from choosing a server, to choosing an
 * instance, to a connected state with backup, restore, user, job and archive actions. The
 * constructor fills the server list and restores saved choices. Scan lists instances, and Connect
 * signs in over a job connection, builds the project and job controllers, connects the server
 * model and loads logins and backup files through a master connection. Both SqlConnection fields
 * stay closed between uses and are opened only around each call. Most actions show failures in a
 * popup and reset cursor, form and progress state in finally.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ATSIICore.Database.AutoArchive;
using ATSIICore.Jobs;
using ATSIICore.JobList;
using ATSIICore.Password;
using DatabaseAdmin;
using DBat.AutoArchive;
using DBat.Password;
using GenericGUI;
using ImportExportTest;
using XRite.Help.UI;
using XRite.Utility;
using XRite.Utility.Database;
using XRite.Utility.DB;
using XRite.Utility.PercentComplete;
using Cursors=System.Windows.Forms.Cursors;
using SqlServerService=XRite.Utility.DB.SqlServerService;
using XRite.DataTransfer;

namespace DBat
{
    /// <summary>
    /// MVC Controller Class
    /// </summary>
    public partial class DBatController
    {
        ///<summary>
        ///hex 80040C1D
        ///</summary>
        private const int OPEN_CONNECTION_DETECTED_ERROR_CODE=-2147218403;
        /// <summary>
        /// The view interface: every enable flag, list and selection is pushed to it, and it also
        /// supplies the server name and instance for reconnecting during a restore.
        /// </summary>
        private readonly IFrmDBat m_frmDBat;
        private readonly DBatShower m_shower;
        private readonly PercentCompleteModel m_pcModel;
        private readonly ISQLServerModel m_sqlServerModel;
        private readonly ServerInformation m_serverInfo;
        private readonly string m_strDatabaseName;
        /// <summary>
        /// Null until InitATSIIConnection succeeds for the default instance, and
        /// IsATSIIConnectionPresent only tests for null. It is kept closed between operations and
        /// reopened on demand by CheckAndOpenATSIIConnection.
        /// </summary>
        private SqlConnection m_jobConnection;
        /// <summary>
        /// Created together with m_masterConnection by InitDatabaseConnection during Connect and
        /// replaced on each Connect.
        /// </summary>
        private DBMasterDataSource m_masterDataSource;
        private SqlConnection m_masterConnection;
        /// <summary>
        /// Backup directory on the server. Backup and Restore join file names to it with
        /// Path.Combine, and the master data source lists backup files from it.
        /// </summary>
        private string _strBackupDir;
        /// <summary>
        /// Extension read from user settings. ValidateAndTrimRemoteFileName requires names to end
        /// with it, and it also filters the remote file listing.
        /// </summary>
        private string m_strBackupFileFilter;
        /// <summary>
        /// Both job controllers are set during Connect, and Restore refreshes projects through this
        /// one.
        /// </summary>
        private ManageProjectsController m_controlProjectsController;
        private ManageCurrentJobsController m_controlCurrentJobsController;
        readonly HelpEvent m_helpEvent;
        private readonly IArchiveModel m_archiveModel;
        private readonly ArchiveLauncher m_archiveLauncher;
	    private readonly DBatUserSettings _userSettings;
        private readonly XRite.Utility.Application.EApplicationType _applicationType;
        #region constructor

        /// <summary>
        /// MVC Controller Class constructor
        /// </summary>
        /// <param name="frmDBat"></param>
        /// <param name="shower"></param>
        /// <param name="strDatabaseName"></param>
        /// <param name="pcModel"></param>
        /// <param name="sqlServerModel"></param>
        /// <param name="serverInformation"></param>
        /// <param name="helpEvent"></param>
        /// <param name="archiveModel"></param>
        /// <param name="archiveLauncher"></param>
        /// <param name="userSettings"> </param>
        /// <param name="applicationType"> </param>
        /// <param name="backupDirectory"></param>
        public DBatController(IFrmDBat frmDBat,
                              DBatShower shower, string strDatabaseName,
                              PercentCompleteModel pcModel,
                              ISQLServerModel sqlServerModel,
                              ServerInformation serverInformation,
                              HelpEvent helpEvent, IArchiveModel archiveModel,
                              ArchiveLauncher archiveLauncher,
                              DBatUserSettings userSettings, XRite.Utility.Application.EApplicationType applicationType,
                              string backupDirectory)
        {
            // Dependencies are stored first. The flags that follow give the starting state, where
            // only the server panel is usable until Scan and Connect move the form forward.
            m_frmDBat = frmDBat;
            m_shower = shower;
            m_strDatabaseName = strDatabaseName;
            m_pcModel = pcModel;
            m_sqlServerModel = sqlServerModel;
            m_serverInfo = serverInformation;
            m_helpEvent = helpEvent;
            m_archiveModel = archiveModel;
            m_archiveLauncher = archiveLauncher;
	        _userSettings = userSettings;
            _applicationType = applicationType;

            m_frmDBat.ServerPanelEnabled = true;

            m_frmDBat.MSSqlPanelEnabled = false;

            m_frmDBat.ArchiveEnabled = false;

            m_frmDBat.BackUpRestoreWidgetsEnabled = false;
            m_frmDBat.UsersEnabled = false;

            m_frmDBat.ManageUsersEnabled = false;

            m_frmDBat.JobsPanelEnabled = false;
            _strBackupDir = backupDirectory;
            //query server for list of instances
            var alInstances = m_sqlServerModel.GetServerList();

            // When server discovery finds nothing, the local machine name is offered instead, so a
            // machine named WS01 gets the one-entry list [WS01].
            if (alInstances.Count == 0)
            {
                alInstances.Add(Environment.MachineName);
            }
            m_frmDBat.ServerList = alInstances;

	        // A server name saved by an earlier successful Scan is preselected. A null setting
	        // leaves the form's default selection.
	        String serverName = _userSettings.GetServerName();
            if (serverName != null)
            {
	            m_frmDBat.SetSelectedServerName(serverName);
	        }
            // The filter is read before the handlers are wired, so validation and file listing
            // have it from the first user action.
            m_strBackupFileFilter = _userSettings.GetRemoteFileFilterExtension();
            
            InitializeHandlers();
            RefreshView();
        }
        #endregion constructor
        #region Refresh

        private void RefreshView()
        {
            // The remove-logins control is enabled only while the form holds at least one database
            // login. Most actions call this in finally so the control follows the latest
            // DatabaseLogins list.
            m_frmDBat.RemoveDatabaseLoginsEnabled = m_frmDBat.NumberDatabaseLogins>0;
        }

        #endregion refresh

        /// <param name="strServerName"></param>
        private void Scan(string strServerName)
        {
            // Lists the instances visible on the chosen server, preselects the saved instance and
            // moves the form from the server panel to the instance panel. The server name is saved
            // only after all of that succeeds.
            Cursor oldCursor = m_frmDBat.Cursor;

            try
            {
                m_frmDBat.Cursor = Cursors.WaitCursor;
                ArrayList alInstances =
                    m_serverInfo.GetSQLServersOnRemoteComputer(strServerName);
                if(alInstances.Count == 0)
                {
                    // An empty instance list becomes an exception, so the popup explains why and
                    // the panels keep their state.
                    throw new ApplicationException(
                        String.Format(ResourceBundleDBat.GetResourceBundle().GetString(
                                          "The current user is not " +
                                          "allowed to access any " +
                                          "database instances on server " +
                                          "[{0}]"),
                                      strServerName));
                }

                m_frmDBat.MsSqlInstanceList = alInstances;
	            var selectedInstance = _userSettings.GetInstanceName();
                if (selectedInstance != null)
                {
	                m_frmDBat.SetSelectedInstanceName(selectedInstance);
	            }

                m_frmDBat.ServerPanelEnabled = false;

                m_frmDBat.MSSqlPanelEnabled = true;
                _userSettings.SetServerName(strServerName);
            }
            catch (Exception e)
            {
                // On any failure, including an empty list, the server panel stays enabled so the
                // user can pick another server.
                m_shower.PopupErrorMessageBox(e);
            }
            finally
            {
                // Cursor, progress and remove-button state are restored whether the scan worked or
                // not.
                RefreshView();
                m_pcModel.ResetCompleteState();
                m_frmDBat.Cursor = oldCursor;
            }
        }

#region connect
        /// <summary>
        /// Becomes true once InitATSIIConnection has created the job connection, and stays true
        /// after that connection is closed, because only the reference is tested.
        /// </summary>
        private bool IsATSIIConnectionPresent()
        {
            return (m_jobConnection != null);
        }

        /// <summary>
        /// Little hack to allow us to test things!
        /// </summary>
        /// <returns></returns>
        protected virtual bool CheckAndOpenATSIIConnection()
        {
            // With no job connection this returns false without a popup. Otherwise it opens the
            // connection if needed and returns true, or shows the open failure and returns false.
            // The job controllers' start events call it before their database work.
            if (!IsATSIIConnectionPresent())
            {
                return false;
            }
            bool bRetVal = false;
            try
            {
                if (m_jobConnection.State != ConnectionState.Open)
                {
                    m_jobConnection.Open();
                }
                bRetVal = true;
            }
            catch (Exception e)
            {
                m_shower.PopupErrorMessageBox(e);
            }
            return bRetVal;
        }

        /// <summary>
        /// Closes only an open job connection, so it can be called repeatedly or before any
        /// connection exists. The SqlConnection object is kept so it can be reopened.
        /// </summary>
        private void CloseATSIIConnection()
        {
            if (IsATSIIConnectionPresent())
            {
                if (m_jobConnection.State == ConnectionState.Open)
                {
                    m_jobConnection.Close();
                }
            }
        }

        /// <summary>
        /// Like CloseATSIIConnection, this closes only an open master connection and does nothing
        /// otherwise.
        /// </summary>
        void CloseMasterConnection()
        {
            if ((m_masterConnection != null) && 
                (m_masterConnection.State == ConnectionState.Open))
            {
                m_masterConnection.Close();
            }
        }

        /// <summary>
        /// Useful for testing.
        /// </summary>
        /// <param name="strServerName"></param>
        /// <param name="strInstanceName"></param>
        /// <returns></returns>
        protected virtual bool InitATSIIConnection(string strServerName, string strInstanceName)
        {            
            // Only the application's default instance, compared ignoring case, gets a job
            // connection. Any other instance returns false, so Authenticate fails and Connect
            // stops. Server "SRV1" and instance "INST" give the data source "SRV1\INST". Open
            // failures propagate to the caller.
            if (ATSIICore.ATSIIConstants.GetDefaultDatabaseServerInstance(
                _applicationType).Equals(strInstanceName, StringComparison.OrdinalIgnoreCase))
            {
                m_jobConnection = new SqlConnection(
                                              ATSIICore.ATSIIAppsHelper.CreateConnectionString(strServerName + @"\" +
                                                                                           strInstanceName));
                m_jobConnection.Open();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Useful for testing
        /// </summary>
        protected virtual void InitProjectsAndJobsFromDB()
        {            
            // Both job controllers share one job list, job data source and jobs model built on the
            // job connection, so their events can drive each other. The projects controller must
            // exist first because the current-jobs setup subscribes to its events. The job
            // connection is closed afterwards, even if setup throws.
            try
            {
                var jobListFromDB = new JobListFromDB(m_jobConnection);
                var dbJobDataSource = new DBJobDataSource(m_jobConnection);
                var jobsModel = new ManageJobsModel();
                InitManageProjectsController(jobListFromDB,
                                             dbJobDataSource, jobsModel);
                InitManageCurrentJobsController(jobListFromDB,
                                                dbJobDataSource, jobsModel);
            }
            finally
            {
                CloseATSIIConnection();
            }
        }

        private void InitManageProjectsController(JobListFromDB jobListFromDB,
                                                         DBJobDataSource dBJobDataSource,
                                                         ManageJobsModel model)
        {
            m_controlProjectsController =
                new ManageProjectsController(jobListFromDB,
                                             dBJobDataSource,
                                             m_shower,
                                             m_frmDBat.GetControlListBox(),
                                             model,
                                             m_frmDBat);
            // The start and end events open and close the shared job connection around the
            // controller's own database work.
            m_controlProjectsController.eStartEvent +=
                CheckAndOpenATSIIConnection;
            m_controlProjectsController.eEndEvent +=
                CloseATSIIConnection;
            m_controlProjectsController.RefreshProject();
        }

        private void InitManageCurrentJobsController(JobListFromDB jobListFromDB,
                                                         DBJobDataSource dBJobDataSource,
                                                         ManageJobsModel model)
        {
            // The transfer model gets the job connection's connection string rather than the
            // connection itself, and its progress is forwarded to the form's percent-complete
            // control.
            var dataTransferModel = new DataTransferModel(m_jobConnection.ConnectionString);
            dataTransferModel.ProgressChanged += DataTransferProgressChanged;
            m_controlCurrentJobsController =
                new ManageCurrentJobsController(jobListFromDB,
                                                dBJobDataSource,
                                                m_shower,
                                                m_frmDBat.GetControlListBox(),
                                                dataTransferModel,
                                                model,
                                                m_frmDBat);
            m_controlCurrentJobsController.eStartEvent +=
                CheckAndOpenATSIIConnection;
            m_controlCurrentJobsController.eEndEvent +=
                CloseATSIIConnection;
            //stuff to allow sharing of multiple components and a little bit of event handling
            m_controlProjectsController.ClearJobsEvent +=
                m_controlCurrentJobsController.ClearJobs;
            m_controlProjectsController.ReloadJobsEvent +=
                m_controlCurrentJobsController.ReloadJobs;
            // This reverse link lets the jobs controller trigger a project refresh, so either list
            // can bring the other up to date.
            m_controlCurrentJobsController.ReloadProjectsEvent +=
                m_controlProjectsController.RefreshProject;
            m_controlProjectsController.RefreshProject();
        }

        private  void DataTransferProgressChanged(ImportExportTest.ProgressChangedArgs args)
        {
            // Progress is converted to int for the percent control, and the model's message is
            // shown alongside it.
            m_frmDBat.UserControlPercentComplete.UpdateProgress(
                Convert.ToInt32(args.Progress), 
                args.Message);
        }

        /// <summary>
        /// Hack for testing.
        /// </summary>
        /// <param name="strServerName"></param>
        /// <param name="strInstanceName"></param>
        /// <param name="databaseName"></param>
        protected virtual void InitDatabaseConnection(string strServerName,
                                                      string strInstanceName, string databaseName)
        {
            // Builds but does not open a connection to the given database on server\instance, and
            // wraps it in a data source. The master helpers open and close it for each call.
            m_masterConnection = new SqlConnection(ATSIICore.ATSIIAppsHelper.CreateConnectionString(strServerName + @"\" +
                                                                                                strInstanceName,  databaseName));
            m_masterDataSource = new DBMasterDataSource(m_masterConnection);
        }

        /// <summary>
        /// Hack for testing
        /// </summary>
        /// <returns> ArrayList </returns>
        protected virtual ArrayList GetRemoteBackupFileList()
        {
            // Opens the master connection only for the listing of files in the backup directory
            // that match the filter. The connection is closed even when the query throws, and the
            // exception goes on to the caller.
            try
            {
                m_masterConnection.Open();
                return m_masterDataSource.GetRemoteFiles(_strBackupDir,
                                                         m_strBackupFileFilter);
            }
            finally
            {
                CloseMasterConnection();
            }
        }


        /// <param name="strServerName"></param>
        /// <param name="service"></param>
        private void Connect(string strServerName, SqlServerService service)
        {
            // Sign-in comes first, and a refusal returns before any view state changes. The job
            // controllers are built while the authenticated job connection is still open. Then the
            // server model connects, logins load and the GUI is reset, and only after that is
            // master queried for backup files.
            Cursor oldCursor = m_frmDBat.Cursor;
            try
            {
                if (!Authenticate(strServerName, service))
                {
                    return;
                }
                InitProjectsAndJobsFromDB();
                
                //sequence of events:
                m_frmDBat.Cursor = Cursors.WaitCursor;
                m_sqlServerModel.InitServer();
                m_sqlServerModel.Connect(strServerName, service);
                m_frmDBat.SetRemoteFilePath(_strBackupDir);
                m_frmDBat.DatabaseLogins =
                    m_sqlServerModel.GetUsersLogin(m_strDatabaseName);
                ResetGuiForConnect();
                
                InitDatabaseConnection(strServerName, service.InstanceName,
                                                         "master");
                var alFileList= GetRemoteBackupFileList();
                String remoteBackupFileNameInIni = _userSettings.GetRemoteFileName();
                // An empty listing still shows the name saved in settings. For example, no files
                // found and a saved name of nightly.bak gives the list [nightly.bak].
                if (alFileList.Count == 0)
                {
                    alFileList.Add(remoteBackupFileNameInIni);
                }
                
                m_frmDBat.BackupFileList = alFileList;
                m_frmDBat.SetSelectedBackupFileName(remoteBackupFileNameInIni);
                m_frmDBat.JobsPanelEnabled = true;
                // The service's ToString form is saved as the instance name, and Scan reads it
                // back to preselect the instance next time.
                _userSettings.SetInstanceName(service.ToString());
            }
            catch (Exception e)
            {
                // A failed connect returns the form to the server panel with the instance panel
                // disabled.
                m_shower.PopupErrorMessageBox(e);
                m_frmDBat.ServerPanelEnabled = true;
                m_frmDBat.MSSqlPanelEnabled = false;
            }
            finally
            {
                RefreshView();
                m_pcModel.ResetCompleteState();
                m_frmDBat.Cursor = oldCursor;
            }
        }

        /// <summary>
        /// After connecting, the instance panel is locked and the backup, restore and user widgets
        /// open. Archive and backup-button state depends on the database and is decided by
        /// ResetGuiForAutoArchive.
        /// </summary>
        private void ResetGuiForConnect()
        {
            m_frmDBat.MSSqlPanelEnabled = false;

            m_frmDBat.BackUpRestoreWidgetsEnabled = true;
            m_frmDBat.UsersEnabled = true;
            ResetGuiForAutoArchive();
        }

        private void ResetGuiForAutoArchive()
        {
            // Reopens the job connection only long enough for the archive model to report whether
            // auto-archive can run. Both the archive control and the backup button follow that one
            // answer.
            CheckAndOpenATSIIConnection();
            bool bArchiveEnabled;
            try
            {
                m_archiveModel.SetConnection(m_jobConnection);
                bArchiveEnabled = m_archiveModel.CanAutoArchiveBePerformed;
            }
            finally
            {
                CloseATSIIConnection();
            }

            m_frmDBat.ArchiveEnabled = bArchiveEnabled;
            m_frmDBat.BackUpButtonEnabled = bArchiveEnabled;
        }

        /// <summary>
        /// The archive path is refreshed from the stored auto-archive options, and the job
        /// connection is handed over before the archive dialog is launched over the form. Any
        /// failure is shown in a popup.
        /// </summary>
        private void Archive()
        {
            try
            {
                //because they can set archive from two different places!
                SetArchiveModelArchivePath();
                
                m_archiveModel.SetConnection(m_jobConnection);
                m_archiveLauncher.Launch(m_frmDBat);
            }
            catch (Exception e)
            {
                m_shower.PopupErrorMessageBox(e);
            }
        }

        private void SetArchiveModelArchivePath()
        {
            // The stored options are read fresh on each call, so the path most recently saved
            // there wins.
            m_archiveModel.ArchivePath = m_archiveModel.GetAutoArchiveOptionsInfo().ArchivePath;
        }

        /// <summary>
        /// Returns true only when the instance is the default one, its job connection opens and the
        /// password dialogs accept the user. An exception becomes a popup and counts as failure.
        /// </summary>
        private bool Authenticate(string strServerName, SqlServerService service)
        {
            bool bSucceeded = false;
            try
            {
                if (InitATSIIConnection(strServerName, service.InstanceName))
                {
                    if (!CheckAndOpenATSIIConnection())
                    {
                        return bSucceeded;
                    }
                    bSucceeded = Authenticate();

                }

            }
            catch (Exception e)
            {
                m_shower.PopupErrorMessageBox(e);
            }
            // A failed or refused sign-in leaves no job connection open.
            if (!bSucceeded)
            {
                CloseATSIIConnection();
            }
            return bSucceeded;
        }

        /// <summary>
        /// Protect our dependencies so we can test this class.
        /// </summary>
        /// <returns></returns>
        ///
        protected virtual bool Authenticate()
        {
            // The password check is delegated to the shared helper, along with change-password and
            // enter-password dialogs and a password data source on the job connection. The view is
            // cast with "as", so a view that is not a Form is passed as null.
            return ATSIICore.ATSIIAppsHelper.Authenticate(null, new DlgChangedPassword(),
                                                new DlgEnterPassword(),
                                                new PasswordDataSourceFactory(
                                                    m_jobConnection),
                                                m_shower, m_frmDBat as Form);
        }

#endregion connect

        /// <summary>
        /// Loads the server's NT user list into the form and enables user management only when that
        /// lookup succeeds.
        /// </summary>
        private void RefreshNTUsers(string strServerName)
        {
            Cursor oldCursor = m_frmDBat.Cursor;
            try
            {
                m_frmDBat.Cursor = Cursors.WaitCursor;
                m_frmDBat.NTUsersList = m_serverInfo.GetNTUsersOnRemoteComputer(strServerName);
                m_frmDBat.ManageUsersEnabled = true;
            }
            catch (Exception e)
            {
                m_shower.PopupErrorMessageBox(e);
            }
            finally
            {
                RefreshView();
                m_pcModel.ResetCompleteState();
                m_frmDBat.Cursor = oldCursor;
            }
        }

        /// <exception cref="ArgumentException"></exception>
        /// <param name="strRemoteFileName"></param>
        /// <param name="verifyCreate"> </param>
        /// <returns></returns>
        protected virtual string ValidateAndTrimRemoteFileName(string strRemoteFileName, bool verifyCreate)
        {
            // Rules are checked in order and the first failure throws: null, blank after trimming,
            // any slash or backslash, more than one dot, then a missing filter suffix. With filter
            // ".bak", " a.bak " returns "a.bak", "dir/a.bak" fails on the slash and "a.b.bak"
            // fails on the dots. The suffix test is case-sensitive.
            if (strRemoteFileName == null) 
            {
                throw new ArgumentNullException("strRemoteFileName");
            }
            strRemoteFileName = strRemoteFileName.Trim();
            var bundle = ResourceBundleDBat.GetResourceBundle();
            if ("".Equals(strRemoteFileName))
            {
                throw new ArgumentException(bundle.GetString("Remote file name cannot be empty."));
            }
            if ((strRemoteFileName.IndexOf('\\') != -1)
                || (strRemoteFileName.IndexOf('/') != -1))
            {

                throw new ArgumentException(
                    String.Format(ResourceBundleDBat.GetResourceBundle().GetString("Remote file name [{0}] must not have " +
                                                                             "single or multiple [\\] or [/] in file " +
                                                                             "name." +
                                                                             "File path is not needed."),
                                  strRemoteFileName));
            }
            // Equal first and last dot positions mean zero or one dot. "a.bak" gives 1 and 1,
            // "abak" gives -1 and -1, and "a.b.bak" gives 1 and 3, which throws.
            if (strRemoteFileName.LastIndexOf('.') != strRemoteFileName.IndexOf('.'))
            {
                throw new ArgumentException(
                    String.Format(ResourceBundleDBat.GetResourceBundle().GetString("Remote file name [{0}] has multiple " +
                                                                             ".'s ." +
                                                                             "Please enter file name such as [*.bak] " +
                                                                             " where * correspond to name of file " +
                                                                             "without [.]"), strRemoteFileName));
            }
            if (!strRemoteFileName.EndsWith(
                m_strBackupFileFilter))
            {
                throw new ArgumentException(
                    String.Format(ResourceBundleDBat.GetResourceBundle().GetString("Remote file name must end with [{0}]"),
                                  m_strBackupFileFilter));
            }
            //coming out of this is a valid file name
            if (verifyCreate)
            {//check to see if file is valid on file system
                // A probe file is created and deleted in the backup directory to prove the name is
                // usable there; an existing file already proves it and is left untouched. Only
                // ArgumentException is rewrapped; IO and permission errors propagate unchanged.
                try
                {
                    string strFullPath = Path.Combine(
                        _strBackupDir, strRemoteFileName);
                    if (!File.Exists(strFullPath))
                    {
                        File.Create(strFullPath).Close();
                        File.Delete(strFullPath);
                    }
                }
                catch (ArgumentException)
                {
                    throw new ArgumentException(
                        String.Format(bundle.GetString(
                                          "Remote file name is invalid"),
                                      m_strBackupFileFilter));
                }
            }
            return strRemoteFileName;
        }

        /// <exception cref="SqlException"></exception>
        /// <param name="strRemoteFileName"></param>
        /// <returns></returns>
        protected virtual bool DoesRemoteFileExist(string strRemoteFileName)
        {
            // The server is asked through master whether the full path exists, so the answer
            // reflects the server's file system. The master connection is closed afterwards even
            // if the query throws.
            try
            {
                m_masterConnection.Open();
                return m_masterDataSource.DoesRemoteFileExist(
                    Path.Combine(_strBackupDir, strRemoteFileName));
            }
            finally
            {
                CloseMasterConnection();
            }
        }

        //testable!
        protected virtual bool DoesRemoteFileExistSimple(string pathToBackupFile)
        {
            // Unlike DoesRemoteFileExist, this checks the path with File.Exists on the machine
            // running the tool.
            return File.Exists(pathToBackupFile);
        }

        /// <exception cref="SqlException"></exception>
        /// <exception cref="ApplicationException"></exception>
        /// <exception cref="ArgumentException"></exception>
        private void Backup(string strRemoteFileName)
        {
            // The name is trimmed once here, so the protected-name check, the existence check, the
            // backup and the saved setting all see the same name. The check is case-sensitive, so
            // "defaultdatabase.bak" is not blocked here.
            strRemoteFileName = strRemoteFileName.Trim();
            if ("DefaultDatabase.bak".Equals(strRemoteFileName))
            {
                // A protected name only shows a message and returns before the form is disabled,
                // so no cleanup is needed.
                m_shower.PopupMessageBox(
                    string.Format(ResourceBundleDBat.GetResourceBundle().GetString(
                                          "Backup file [{0}] is protected and " +
                                          "cannot be used to create a new " +
                                          "backup of the database.  Please " +
                                          "specify a different name."),
                                  strRemoteFileName));
                return;
            }
            try
            {
                // The form stays disabled for the whole operation and is re-enabled in finally on
                // every path.
                m_frmDBat.DisableForm();
                string strFullPath = Path.Combine(
                    _strBackupDir, strRemoteFileName);
                bool bExists = DoesRemoteFileExistSimple(strFullPath);
                bool bOverWriteOrDoesntExist = true;
                // Only an existing file triggers the overwrite question. A new name goes straight
                // on with bOverWriteOrDoesntExist still true.
                if (bExists)
                {
                    bOverWriteOrDoesntExist =
                        m_shower.PopupYesNoMessageBox(
                            String.Format(ResourceBundleDBat.GetResourceBundle().GetString(
                                              "Backup remote file [{0}] " +
                                              "already exists.  Would you " +
                                              "like to overrite this file?"),
                                          strRemoteFileName),
                            ResourceBundleDBat.GetResourceBundle().GetString(
                                "File already Exists"));
                }

                if (bOverWriteOrDoesntExist)
                {
                    // Validation runs after the overwrite answer and with verifyCreate set, so a
                    // bad name reaches the popup handler before any backup starts. The full path
                    // was built from the same trimmed name, so it still matches.
                    strRemoteFileName = ValidateAndTrimRemoteFileName(strRemoteFileName, true);

                    m_sqlServerModel.Backup(m_strDatabaseName,
                                            strFullPath);
                    // After a successful backup the name is saved, the file list is reloaded from
                    // master and the new name is selected, so the next backup or restore defaults
                    // to it.
                    _userSettings.SetRemoteFileName(strRemoteFileName);
                    m_frmDBat.BackupFileList =
                        GetRemoteBackupFileList();
                    m_frmDBat.SetSelectedBackupFileName(strRemoteFileName);
                    m_shower.PopupMessageBox(
                        string.Format(
                            ResourceBundleDBat.GetResourceBundle().GetString(
                                "Successful backup to remote file [{0}]"),
                            strRemoteFileName));
                }
                else
                {
                    m_shower.PopupMessageBox(
                        String.Format(ResourceBundleDBat.GetResourceBundle().GetString(
                                          "Backup of remote file [{0}] was " +
                                          "aborted by the user."),
                                      strRemoteFileName));
                }
            }
            catch (Exception e)
            {
                m_shower.PopupErrorMessageBox(e);
            }
            finally
            {
                RefreshView();
                m_pcModel.ResetCompleteState();
                m_frmDBat.EnableForm();
            }
        }

        private void Restore(string strRemoteFileName)
        {
            try
            {
                // The name is validated without the probe file, its existence is confirmed on the
                // server, and the user confirms. Then every connection this tool holds is dropped
                // and the server model reconnects fresh before restoring. A "no" answer still
                // passes through finally, which re-enables the form and rechecks archive state.
                m_frmDBat.DisableForm();
                //should raise exception if no .bak
                strRemoteFileName =
                    ValidateAndTrimRemoteFileName(strRemoteFileName, false);
                if (!DoesRemoteFileExist(strRemoteFileName))
                {
                    throw new FileNotFoundException(ResourceBundleDBat.GetResourceBundle().GetString("File does not exist. Please select a new one"));
                }


                if (
                    !m_shower.PopupYesNoMessageBox(
                        string.Format(
                            ResourceBundleDBat.GetResourceBundle().GetString(
                                "The restore operation will cause all data in the current " +
                                "database to be lost and replaced by [{0}].  Please make " +
                                "sure that all other applications are closed before " +
                                "continuing with the restore.  Are you sure you want to " +
                                "continue?"),
                            strRemoteFileName),
                        ResourceBundleDBat.GetResourceBundle().GetString(
                            "Restore Database")))
                {
                    return; //jump to Finally block!  Would be better with try statements
                }
                //must disconnect from database for restore to succeed.
                CloseATSIIConnection();
                CloseMasterConnection();
                m_sqlServerModel.Disconnect();
                m_sqlServerModel.InitServer();
                // Reconnection uses the server and instance currently selected on the form.
                m_sqlServerModel.Connect(m_frmDBat.ServerName,
                                         m_frmDBat.ServiceInstance);
                m_sqlServerModel.Restore(m_strDatabaseName,
                                         Path.Combine(_strBackupDir, strRemoteFileName));

                // Logins and projects are reloaded because the restored database replaces them,
                // and the restored name becomes the saved default.
                m_frmDBat.DatabaseLogins =
                    m_sqlServerModel.GetUsersLogin(m_strDatabaseName);
                m_controlProjectsController.RefreshProject();
                _userSettings.SetRemoteFileName(strRemoteFileName);
                m_shower.PopupMessageBox(ResourceBundleDBat.GetResourceBundle().GetString("Successful restore of database."));
            }
            catch (FileNotFoundException fileNotFoundException)
            {//mostly for test classes
                m_shower.PopupErrorMessageBox(fileNotFoundException);
            }
            catch (Exception e)
            {
                // A COMException with the open-connection code is wrapped in an
                // ApplicationException with a localized explanation, keeping the original as the
                // inner exception. Any other error is shown unchanged.
                var comException = e as COMException;
                if (comException != null)
                {
                    if (comException.ErrorCode == OPEN_CONNECTION_DETECTED_ERROR_CODE)
                    {
                        e = new ApplicationException(ResourceBundleDBat.GetResourceBundle().GetString("Failed to restore database.") +
                                                      "\r\n" +
                                                     ResourceBundleDBat.GetResourceBundle().GetString("There is an open connection to the database.") + "\r\n" + ResourceBundleDBat.GetResourceBundle().GetString("Please close all applications that are connected to the database before you restore."), e);
                    }
                }
                m_shower.PopupErrorMessageBox(e);
            }
            finally
            {
                m_pcModel.ResetCompleteState();
                m_frmDBat.EnableForm();
                ResetGuiForAutoArchive();    //in case db has changed
                RefreshView();
           
            }
        }

        /// <summary>
        /// The login is added to the configured database with the role lists "sysadmin" and
        /// "db_owner". The login list is then reloaded so RefreshView can update the remove
        /// control.
        /// </summary>
        private void AddUser(string strUserLogin)
        {
            Cursor oldCursor = m_frmDBat.Cursor;
            try
            {

                m_frmDBat.Cursor = Cursors.WaitCursor;
                m_sqlServerModel.AddUser(strUserLogin,
                                         m_strDatabaseName,
                                         new[] {
                                               "sysadmin"
                                         },
                                         new[] {
                                             "db_owner"
                                         }
                    );

                m_frmDBat.DatabaseLogins =
                    m_sqlServerModel.GetUsersLogin(m_strDatabaseName);
            }
            catch (Exception e)
            {
                m_shower.PopupErrorMessageBox(e);
            }
            finally
            {
                RefreshView();
                m_pcModel.ResetCompleteState();
                m_frmDBat.Cursor = oldCursor;
            }
        }

        private void RemoveUser(string strUserLogin)
        {
            Cursor oldCursor = m_frmDBat.Cursor;
            try
            {
                m_frmDBat.Cursor = Cursors.WaitCursor;
                // The login list is reloaded after removal, so removing the last login disables
                // the remove control through RefreshView.
                m_sqlServerModel.RemoveUser(m_strDatabaseName, strUserLogin);
                m_frmDBat.DatabaseLogins =
                    m_sqlServerModel.GetUsersLogin(m_strDatabaseName);
            }
            catch (Exception e)
            {
                m_shower.PopupErrorMessageBox(e);
            }
            finally
            {
                RefreshView();
                m_pcModel.ResetCompleteState();

                m_frmDBat.Cursor = oldCursor;
            }
        }

        private void CloseApplication()
        {
            //close out any connections
            try
            {
                // Disconnecting the server model is the only step, and a failure is shown in a
                // popup instead of being thrown.
                m_sqlServerModel.Disconnect();
            }
            catch (Exception e)
            {
                m_shower.PopupErrorMessageBox(e);
            }
        }

        #region PercentComplete
        private void PercentComplete(string strInformation, int iPercent)
        {
            // Text that contains the English word "restored" or "backed up" (ordinal,
            // case-sensitive match) is replaced by a localized line built from the percent, so 40
            // with "restored" shows the "{0} percent restored." text filled with 40. Any other
            // text passes through unchanged.
            if (strInformation.IndexOf("restored", StringComparison.Ordinal) > -1)
            {
                strInformation = string.Format(ResourceBundleDBat.GetResourceBundle().GetString("{0} percent restored."), iPercent);
            }
            else if (strInformation.IndexOf("backed up", StringComparison.Ordinal) > -1)
            {
                strInformation = string.Format(ResourceBundleDBat.GetResourceBundle().GetString("{0} percent backed up."), iPercent);
            }
            m_frmDBat.UserControlPercentComplete.UpdateProgress(iPercent,strInformation);
            // Refresh repaints the control right after each update.
            m_frmDBat.UserControlPercentComplete.Refresh();
        }
        #endregion PercentComplete
    }
}
