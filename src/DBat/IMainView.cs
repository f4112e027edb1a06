/*
 * Lets callers set the view's cursor and report progress with a message.
 */
using System.Windows.Forms;

namespace DBat
{
    public interface IMainView
    {
        Cursor Cursor { get; set; }

        void UpdateProgress(int progress, string message);
    }
}
