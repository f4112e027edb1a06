using System.Windows.Forms;

namespace ATSIICore.Password
{
    public delegate void PasswordEntered();
    public delegate void PasswordChangeRequest();

    /// <summary>
    /// The sign-in dialog: raises ePasswordEntered when a password is submitted and
    /// ePasswordChangeRequest when the user asks to change the password. It stays open until
    /// CloseView is called or the user closes it.
    /// </summary>
    public interface IEnterPasswordView : IWin32Window
    {
        event PasswordEntered ePasswordEntered;
        event PasswordChangeRequest ePasswordChangeRequest;
        string GetEnteredPassword();
        void CloseView();
        bool SubmitSelected { get; set; }
        bool ChangePasswordSelected { get; set; }
        DialogResult ShowDialog(IWin32Window owner);
    }
}
