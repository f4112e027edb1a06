using System.Windows.Forms;
using ATSIICore.Password;
using GenericGUI;

namespace ATSIICore
{
    public static partial class ATSIIAppsHelper
    {
        #region Authenticate

        /// <summary>
        /// Signs in to the database whose password the factory's data source reads; the connection
        /// is open. With no password set this is true at once. A password already entered
        /// (strPassword not null) is checked in place of asking; otherwise the enter view is shown
        /// modally over owner until the right password is entered (true) or the view is closed
        /// (false). The enter view's change request shows the change view, which stores a new
        /// password once the old one and the repeat are right.
        /// </summary>
        public static bool Authenticate(string strPassword, IChangePasswordView changePasswordView,
                                        IEnterPasswordView enterPasswordView,
                                        PasswordDataSourceFactory passwordDataSourceFactory,
                                        IErrorShower shower, Form owner)
        {
            DBPasswordDataSource dataSource = passwordDataSourceFactory.CreatePasswordDataSource();
            if (dataSource.GetPassword() == null)
            {
                return true;
            }
            if (strPassword != null)
            {
                return strPassword == dataSource.GetPassword();
            }

            bool bAuthenticated = false;
            // The stored password is read again on each attempt, since a change in between
            // replaces it.
            PasswordEntered passwordEntered = delegate
            {
                if (enterPasswordView.GetEnteredPassword() == dataSource.GetPassword())
                {
                    bAuthenticated = true;
                    enterPasswordView.CloseView();
                }
                else
                {
                    shower.PopupErrorMessageBox("The password is incorrect.");
                }
            };
            PasswordEntered passwordsChanged = delegate
            {
                if (changePasswordView.GetOldPassword() != dataSource.GetPassword())
                {
                    shower.PopupErrorMessageBox("The old password is incorrect.");
                }
                else if (changePasswordView.GetNewPassword() != changePasswordView.GetRepeatedPassword())
                {
                    shower.PopupErrorMessageBox("The new passwords do not match.");
                }
                else
                {
                    dataSource.SetPassword(changePasswordView.GetNewPassword());
                    changePasswordView.CloseView();
                }
            };
            PasswordChangeRequest passwordChangeRequest = delegate
            {
                changePasswordView.ShowDialog(enterPasswordView);
            };

            enterPasswordView.ePasswordEntered += passwordEntered;
            enterPasswordView.ePasswordChangeRequest += passwordChangeRequest;
            changePasswordView.ePasswordsEntered += passwordsChanged;
            try
            {
                enterPasswordView.ShowDialog(owner);
            }
            finally
            {
                enterPasswordView.ePasswordEntered -= passwordEntered;
                enterPasswordView.ePasswordChangeRequest -= passwordChangeRequest;
                changePasswordView.ePasswordsEntered -= passwordsChanged;
            }
            return bAuthenticated;
        }

        #endregion Authenticate
    }
}
