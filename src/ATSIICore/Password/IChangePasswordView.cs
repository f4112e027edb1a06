using System.Windows.Forms;

namespace ATSIICore.Password
{
    /// <summary>
    /// The change password dialog: raises ePasswordsEntered when OK is pressed with the old, the
    /// new and the repeated password. It stays open until CloseView is called or the user cancels.
    /// </summary>
    public interface IChangePasswordView
    {
        event PasswordEntered ePasswordsEntered;
        string GetOldPassword();
        string GetNewPassword();
        string GetRepeatedPassword();
        void CloseView();
        DialogResult ShowDialog(IWin32Window owner);
    }
}
