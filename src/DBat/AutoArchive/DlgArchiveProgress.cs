/*
 * A modal wait dialog shown while an archive is written on another thread. The bar does not track
 * real progress: a timer started in Load adds 5 on each tick and wraps back to 0 after reaching
 * 100. The archiving thread ends the dialog through HideWindow, which stores the current
 * DialogResult and posts Hide to the form's thread when a handle exists. When HideWindow runs
 * before the handle is created, Load replays the stored result so ShowDialog can still return.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using XRite.Utility;

namespace DBat.AutoArchive
{
	public class DlgArchiveProgress : System.Windows.Forms.Form, IArchiveProgressView
	{
		private System.Windows.Forms.Label m_lblWaitNotification;
        private System.Windows.Forms.Label m_lblArchivePath;
        private System.Windows.Forms.ProgressBar m_pbArchiveProgress;
        private System.Windows.Forms.Timer progressTimer;
        private System.ComponentModel.IContainer components;
        // The result set before an early HideWindow, which a window not shown yet can't act on.
        private volatile int m_iHiddenResult;
        
		public DlgArchiveProgress()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DlgArchiveProgress));
            this.m_lblWaitNotification = new System.Windows.Forms.Label();
            this.m_lblArchivePath = new System.Windows.Forms.Label();
            this.m_pbArchiveProgress = new System.Windows.Forms.ProgressBar();
            this.progressTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // m_lblWaitNotification
            // 
            this.m_lblWaitNotification.AccessibleDescription = resources.GetString("m_lblWaitNotification.AccessibleDescription");
            this.m_lblWaitNotification.AccessibleName = resources.GetString("m_lblWaitNotification.AccessibleName");
            this.m_lblWaitNotification.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_lblWaitNotification.Anchor")));
            this.m_lblWaitNotification.AutoSize = ((bool)(resources.GetObject("m_lblWaitNotification.AutoSize")));
            this.m_lblWaitNotification.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_lblWaitNotification.Dock")));
            this.m_lblWaitNotification.Enabled = ((bool)(resources.GetObject("m_lblWaitNotification.Enabled")));
            this.m_lblWaitNotification.Font = ((System.Drawing.Font)(resources.GetObject("m_lblWaitNotification.Font")));
            this.m_lblWaitNotification.Image = ((System.Drawing.Image)(resources.GetObject("m_lblWaitNotification.Image")));
            this.m_lblWaitNotification.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblWaitNotification.ImageAlign")));
            this.m_lblWaitNotification.ImageIndex = ((int)(resources.GetObject("m_lblWaitNotification.ImageIndex")));
            this.m_lblWaitNotification.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_lblWaitNotification.ImeMode")));
            this.m_lblWaitNotification.Location = ((System.Drawing.Point)(resources.GetObject("m_lblWaitNotification.Location")));
            this.m_lblWaitNotification.Name = "m_lblWaitNotification";
            this.m_lblWaitNotification.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_lblWaitNotification.RightToLeft")));
            this.m_lblWaitNotification.Size = ((System.Drawing.Size)(resources.GetObject("m_lblWaitNotification.Size")));
            this.m_lblWaitNotification.TabIndex = ((int)(resources.GetObject("m_lblWaitNotification.TabIndex")));
            this.m_lblWaitNotification.Text = resources.GetString("m_lblWaitNotification.Text");
            this.m_lblWaitNotification.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblWaitNotification.TextAlign")));
            this.m_lblWaitNotification.Visible = ((bool)(resources.GetObject("m_lblWaitNotification.Visible")));
            // 
            // m_lblArchivePath
            // 
            this.m_lblArchivePath.AccessibleDescription = resources.GetString("m_lblArchivePath.AccessibleDescription");
            this.m_lblArchivePath.AccessibleName = resources.GetString("m_lblArchivePath.AccessibleName");
            this.m_lblArchivePath.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_lblArchivePath.Anchor")));
            this.m_lblArchivePath.AutoSize = ((bool)(resources.GetObject("m_lblArchivePath.AutoSize")));
            this.m_lblArchivePath.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_lblArchivePath.Dock")));
            this.m_lblArchivePath.Enabled = ((bool)(resources.GetObject("m_lblArchivePath.Enabled")));
            this.m_lblArchivePath.Font = ((System.Drawing.Font)(resources.GetObject("m_lblArchivePath.Font")));
            this.m_lblArchivePath.Image = ((System.Drawing.Image)(resources.GetObject("m_lblArchivePath.Image")));
            this.m_lblArchivePath.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblArchivePath.ImageAlign")));
            this.m_lblArchivePath.ImageIndex = ((int)(resources.GetObject("m_lblArchivePath.ImageIndex")));
            this.m_lblArchivePath.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_lblArchivePath.ImeMode")));
            this.m_lblArchivePath.Location = ((System.Drawing.Point)(resources.GetObject("m_lblArchivePath.Location")));
            this.m_lblArchivePath.Name = "m_lblArchivePath";
            this.m_lblArchivePath.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_lblArchivePath.RightToLeft")));
            this.m_lblArchivePath.Size = ((System.Drawing.Size)(resources.GetObject("m_lblArchivePath.Size")));
            this.m_lblArchivePath.TabIndex = ((int)(resources.GetObject("m_lblArchivePath.TabIndex")));
            this.m_lblArchivePath.Text = resources.GetString("m_lblArchivePath.Text");
            this.m_lblArchivePath.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblArchivePath.TextAlign")));
            this.m_lblArchivePath.Visible = ((bool)(resources.GetObject("m_lblArchivePath.Visible")));
            // 
            // m_pbArchiveProgress
            // 
            this.m_pbArchiveProgress.AccessibleDescription = resources.GetString("m_pbArchiveProgress.AccessibleDescription");
            this.m_pbArchiveProgress.AccessibleName = resources.GetString("m_pbArchiveProgress.AccessibleName");
            this.m_pbArchiveProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_pbArchiveProgress.Anchor")));
            this.m_pbArchiveProgress.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_pbArchiveProgress.BackgroundImage")));
            this.m_pbArchiveProgress.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_pbArchiveProgress.Dock")));
            this.m_pbArchiveProgress.Enabled = ((bool)(resources.GetObject("m_pbArchiveProgress.Enabled")));
            this.m_pbArchiveProgress.Font = ((System.Drawing.Font)(resources.GetObject("m_pbArchiveProgress.Font")));
            this.m_pbArchiveProgress.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_pbArchiveProgress.ImeMode")));
            this.m_pbArchiveProgress.Location = ((System.Drawing.Point)(resources.GetObject("m_pbArchiveProgress.Location")));
            this.m_pbArchiveProgress.Name = "m_pbArchiveProgress";
            this.m_pbArchiveProgress.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_pbArchiveProgress.RightToLeft")));
            this.m_pbArchiveProgress.Size = ((System.Drawing.Size)(resources.GetObject("m_pbArchiveProgress.Size")));
            this.m_pbArchiveProgress.TabIndex = ((int)(resources.GetObject("m_pbArchiveProgress.TabIndex")));
            this.m_pbArchiveProgress.Text = resources.GetString("m_pbArchiveProgress.Text");
            this.m_pbArchiveProgress.Visible = ((bool)(resources.GetObject("m_pbArchiveProgress.Visible")));
            // 
            // progressTimer
            // 
            this.progressTimer.Tick += new System.EventHandler(this.progressTimer_Tick);
            // 
            // DlgArchiveProgress
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.ControlBox = false;
            this.Controls.Add(this.m_pbArchiveProgress);
            this.Controls.Add(this.m_lblArchivePath);
            this.Controls.Add(this.m_lblWaitNotification);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "DlgArchiveProgress";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.ShowInTaskbar = false;
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Load += new System.EventHandler(this.DlgArchiveProgress_Load);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Wraps the bar's Value. Setting a value outside the bar's range throws, and the Tick
        /// handler avoids that by wrapping at 100.
        /// </summary>
        private int PercentComplete
        {
            get { return m_pbArchiveProgress.Value; }
            set { m_pbArchiveProgress.Value = value; }
        }

		#region As IArchiveProgressView

		public void HideWindow()
		{
			// Posted to the form's creating thread, without waiting, so the archiving thread may
			// call this while that thread waits for it to end. When the work ends before the
			// window is shown, Load closes it with the result kept here.
			m_iHiddenResult = (int)DialogResult;
			// BeginInvoke throws when no handle exists yet, so in that case only the stored result
			// is kept for Load to act on.
			if( IsHandleCreated )
				BeginInvoke( new MethodInvoker( Hide ) );
		}

		public void SetArchiveFullPath( string strArchivePathAndFile )
		{
			// Reloads the localized label text on each call and uses it as the format string, so
			// the path fills its {0} placeholder.
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager( typeof( DlgArchiveProgress ) );
			m_lblArchivePath.Text = String.Format( resources.GetString( "m_lblArchivePath.Text" ), strArchivePathAndFile );
		}

		#endregion

		#region Event Handlers

		private void DlgArchiveProgress_Load(object sender, System.EventArgs e)
		{
			progressTimer.Start();
			// The DialogResult assignment is posted rather than made here because the form is
			// still being shown. Once Load returns, setting it closes the modal dialog with the
			// stored result.
			if( m_iHiddenResult != (int)DialogResult.None )
				BeginInvoke( new MethodInvoker( () => DialogResult = (DialogResult)m_iHiddenResult ) );
		}

		#endregion

		#region As IArchiveProgressView

		DialogResult IArchiveProgressView.DialogResult
		{
			get{ return DialogResult; }
			set{ DialogResult = value; }
		}

		DialogResult IArchiveProgressView.ShowDialog( IWin32Window owner)
		{
			return base.ShowDialog( owner );
		}

		#endregion

        /// <summary>
        /// For example, 95 becomes 100; on the next tick 100 resets to 0 and then becomes 5, so the
        /// value never passes 100.
        /// </summary>
        private void progressTimer_Tick(object sender, System.EventArgs e)
        {
            if (this.PercentComplete == 100)
            {
                this.PercentComplete = 0;
            }
            this.PercentComplete += 5;
        }
        
	}
}
