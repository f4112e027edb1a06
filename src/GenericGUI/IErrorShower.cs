namespace GenericGUI
{
    /// <summary>
    /// Shows an error to the user; the sign-in reports its failures through it.
    /// </summary>
    public interface IErrorShower
    {
        void PopupErrorMessageBox(string strMessage);
    }
}
