/*
 * Subscribes the controller's handlers to the form's events and the model's progress event, with
 * help going straight to m_helpEvent; m_frmDBat, m_helpEvent and m_pcModel must be set first, and
 * a second call would subscribe every handler twice.
 */
namespace DBat
{
    public partial class DBatController
    {
        private void InitializeHandlers()
        {
            m_frmDBat.eScan += Scan;
            m_frmDBat.eConnect += Connect;
            m_frmDBat.eArchive += Archive;
            m_frmDBat.eBackup += Backup;
            m_frmDBat.eRestore += Restore;
            m_frmDBat.eAddUser += AddUser;
            m_frmDBat.eRemoveUser += RemoveUser;
            m_frmDBat.eRefreshNTUsers += RefreshNTUsers;
            m_frmDBat.eCloseApplication += CloseApplication;
            m_frmDBat.eHelp += m_helpEvent.DisplayHelpDialog;
            m_pcModel.ePercentCompleteChanged += PercentComplete;
        }
    }
}
