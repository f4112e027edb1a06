/*
 * A progress panel that shows a progress bar and a message label. Its layout and properties are
 * loaded from the control's resources by InitializeComponent. Callers report progress through
 * UpdateProgress, which passes both updates to SynchronizedInvokeHelper.ExecuteOnCreateThread
 * together with this control.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using XRite.Localization;
using XRite.Utility;


namespace PercentComplete.UI
{
	public class UserControlPercentComplete : System.Windows.Forms.UserControl
	{
	
		
		

		#region Constructor, Dispose
		public UserControlPercentComplete()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#endregion

		public void UpdateProgress( int progress, String message )
		{
			SynchronizedInvokeHelper.ExecuteOnCreateThread( this, new MethodInvoker(
				delegate {
					// The value goes straight into ProgressBar.Value, which throws
					// ArgumentOutOfRangeException outside Minimum..Maximum. InitializeComponent
					// leaves these at their defaults of 0 to 100.
					m_progressBar.Value = progress;
					m_lblProgress.Text = message;
				}));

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
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(UserControlPercentComplete));
			this.m_progressBar = new System.Windows.Forms.ProgressBar();
			this.m_lblProgress = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// m_progressBar
			// 
			this.m_progressBar.AccessibleDescription = resources.GetString("m_progressBar.AccessibleDescription");
			this.m_progressBar.AccessibleName = resources.GetString("m_progressBar.AccessibleName");
			this.m_progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_progressBar.Anchor")));
			this.m_progressBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_progressBar.BackgroundImage")));
			this.m_progressBar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_progressBar.Dock")));
			this.m_progressBar.Enabled = ((bool)(resources.GetObject("m_progressBar.Enabled")));
			this.m_progressBar.Font = ((System.Drawing.Font)(resources.GetObject("m_progressBar.Font")));
			this.m_progressBar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_progressBar.ImeMode")));
			this.m_progressBar.Location = ((System.Drawing.Point)(resources.GetObject("m_progressBar.Location")));
			this.m_progressBar.Name = "m_progressBar";
			this.m_progressBar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_progressBar.RightToLeft")));
			this.m_progressBar.Size = ((System.Drawing.Size)(resources.GetObject("m_progressBar.Size")));
			this.m_progressBar.TabIndex = ((int)(resources.GetObject("m_progressBar.TabIndex")));
			this.m_progressBar.Text = resources.GetString("m_progressBar.Text");
			this.m_progressBar.Visible = ((bool)(resources.GetObject("m_progressBar.Visible")));
			// 
			// m_lblProgress
			// 
			this.m_lblProgress.AccessibleDescription = resources.GetString("m_lblProgress.AccessibleDescription");
			this.m_lblProgress.AccessibleName = resources.GetString("m_lblProgress.AccessibleName");
			this.m_lblProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_lblProgress.Anchor")));
			this.m_lblProgress.AutoSize = ((bool)(resources.GetObject("m_lblProgress.AutoSize")));
			this.m_lblProgress.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_lblProgress.Dock")));
			this.m_lblProgress.Enabled = ((bool)(resources.GetObject("m_lblProgress.Enabled")));
			this.m_lblProgress.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_lblProgress.Font = ((System.Drawing.Font)(resources.GetObject("m_lblProgress.Font")));
			this.m_lblProgress.Image = ((System.Drawing.Image)(resources.GetObject("m_lblProgress.Image")));
			this.m_lblProgress.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblProgress.ImageAlign")));
			this.m_lblProgress.ImageIndex = ((int)(resources.GetObject("m_lblProgress.ImageIndex")));
			this.m_lblProgress.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_lblProgress.ImeMode")));
			this.m_lblProgress.Location = ((System.Drawing.Point)(resources.GetObject("m_lblProgress.Location")));
			this.m_lblProgress.Name = "m_lblProgress";
			this.m_lblProgress.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_lblProgress.RightToLeft")));
			this.m_lblProgress.Size = ((System.Drawing.Size)(resources.GetObject("m_lblProgress.Size")));
			this.m_lblProgress.TabIndex = ((int)(resources.GetObject("m_lblProgress.TabIndex")));
			this.m_lblProgress.Text = resources.GetString("m_lblProgress.Text");
			this.m_lblProgress.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblProgress.TextAlign")));
			this.m_lblProgress.Visible = ((bool)(resources.GetObject("m_lblProgress.Visible")));
			// 
			// UserControlPercentComplete
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.m_lblProgress);
			this.Controls.Add(this.m_progressBar);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "UserControlPercentComplete";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);
		}
		#endregion

		#region Member Variables

		private System.Windows.Forms.ProgressBar m_progressBar;
		private System.Windows.Forms.Label m_lblProgress;
	
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion
	}
}
