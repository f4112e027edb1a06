/*
 * Opens the archive settings dialog modally and disposes its views afterwards. Launch asks the
 * builder for the three views, binds help to the main dialog and creates the presenter. The
 * presenter's constructor wires the view's events and fills in the view, so all of this is ready
 * before ShowDialog.
 */
using System.Windows.Forms;
using ATSIICore.Help;

namespace DBat.AutoArchive
{
    public class ArchiveLauncher
    {
        private ArchiveBuilder m_archiveBuilder;


        public ArchiveLauncher(ArchiveBuilder archiveBuilder)
        {
            m_archiveBuilder = archiveBuilder;
        }

        protected ArchiveLauncher()
        {
        }

        public virtual void Launch(IWin32Window window)
        {
            var archiveView              = m_archiveBuilder.CreateArchiveView();
            var archiveConfirmView       = m_archiveBuilder.CreateArchiveConfirmView();
            var archiveProgressView      = m_archiveBuilder.CreateArchiveProgressView();
            var helpEvent                = HelpHelper.CreateHelpEvent(typeof(DBatMain), archiveView, "DAT_06.htm");
            // The presenter gets the user control inside the dialog as its IArchiveView, not the
            // form itself.
            var archivePresenter         = m_archiveBuilder.CreateArchivePresenter(archiveView.GetArchiveView(),
                                                                                   archiveConfirmView, archiveProgressView, helpEvent);

            // Blocks until the dialog closes, and every presenter handler runs inside this call.
            archiveView.ShowDialog(window);
            // Closed dialogs keep their windows until disposed.
            archiveView.Dispose();
            (archiveConfirmView as System.IDisposable)?.Dispose();
            (archiveProgressView as System.IDisposable)?.Dispose();
        }
    }
}
