using System.ComponentModel;
using System.Windows.Forms;

namespace DBat.AutoArchive
{
    /// <summary>
    /// Summary description for Archive.
    /// </summary>
    public class DlgArchive : System.Windows.Forms.Form
    {
        private UserControlArchive userControlArchive1;


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public DlgArchive()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// The presenter is wired to the embedded user control, not to the form. The control raises
        /// the view events and receives the values.
        /// </summary>
        public IArchiveView GetArchiveView()
        {
            return userControlArchive1;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgArchive));
            this.userControlArchive1 = new DBat.AutoArchive.UserControlArchive();
            this.SuspendLayout();
            // 
            // userControlArchive1
            // 
            resources.ApplyResources(this.userControlArchive1, "userControlArchive1");
            this.userControlArchive1.Name = "userControlArchive1";
            // 
            // DlgArchive
            // 
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.userControlArchive1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "DlgArchive";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }
        #endregion
    }
}
