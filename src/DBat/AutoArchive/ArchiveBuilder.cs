/*
 * Factory for the archive settings screen. It creates the three dialogs and a presenter that joins
 * them to the one model given at construction. Every factory method is virtual, so a subclass can
 * supply other views or presenters.
 */
using ATSIICore.Database.AutoArchive;
using ATSIICore.Help;

namespace DBat.AutoArchive 
{
    public class ArchiveBuilder
    {
        private readonly IArchiveModel m_archiveModel;
        
        public ArchiveBuilder(IArchiveModel archiveModel)
        {
            m_archiveModel = archiveModel;
        }

        public virtual ArchivePresenter CreateArchivePresenter(IArchiveView archiveView, IArchiveConfirmView archiveConfirmView, IArchiveProgressView archiveProgressView, XRite.Help.UI.HelpEvent helpEvent)
        {
            // The shower gets the view as its parent only if the view is a WinForms Control;
            // otherwise the as cast passes null.
            return new ArchivePresenter(archiveView, m_archiveModel, archiveConfirmView, archiveProgressView, new DBatShower(archiveView as System.Windows.Forms.Control), helpEvent);
        }

        public virtual DlgArchive CreateArchiveView()
        {
            return new DlgArchive();
        }

        public virtual IArchiveConfirmView CreateArchiveConfirmView()
        {
            return new DlgArchiveConfirm();
        }

        public virtual IArchiveProgressView CreateArchiveProgressView()
        {
            return new DlgArchiveProgress();
        }
    }
}
