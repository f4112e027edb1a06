/*
 * Password entry dialog that implements IEnterPasswordView; its layout and control properties all
 * come from resources. The Submit button, which is also the form's accept button so Enter triggers
 * it, raises ePasswordEntered, and the change-password button raises ePasswordChangeRequest.
 * Subscribers read the typed text through GetEnteredPassword and close the form through CloseView.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ATSIICore.Password;
using System.Resources;

namespace DBat.Password
{
	/// <summary>
	/// Enter your password dialog that implements the IEnterPasswordView interface.
	/// </summary>
	public class DlgEnterPassword : System.Windows.Forms.Form, IEnterPasswordView
	{
		private System.Windows.Forms.TextBox m_txtPwd;
		private System.Windows.Forms.Button m_btnSubmit;
		private System.Windows.Forms.Button m_btnChangePwd;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DlgEnterPassword()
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
			// Child components are disposed only on an explicit Dispose, not from the finalizer.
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
         System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DlgEnterPassword));
         this.m_txtPwd = new System.Windows.Forms.TextBox();
         this.m_btnSubmit = new System.Windows.Forms.Button();
         this.m_btnChangePwd = new System.Windows.Forms.Button();
         this.SuspendLayout();
         // 
         // m_txtPwd
         // 
         this.m_txtPwd.AccessibleDescription = ((string)(resources.GetObject("m_txtPwd.AccessibleDescription")));
         this.m_txtPwd.AccessibleName = ((string)(resources.GetObject("m_txtPwd.AccessibleName")));
         this.m_txtPwd.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_txtPwd.Anchor")));
         this.m_txtPwd.AutoSize = ((bool)(resources.GetObject("m_txtPwd.AutoSize")));
         this.m_txtPwd.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_txtPwd.BackgroundImage")));
         this.m_txtPwd.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_txtPwd.Dock")));
         this.m_txtPwd.Enabled = ((bool)(resources.GetObject("m_txtPwd.Enabled")));
         this.m_txtPwd.Font = ((System.Drawing.Font)(resources.GetObject("m_txtPwd.Font")));
         this.m_txtPwd.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_txtPwd.ImeMode")));
         this.m_txtPwd.Location = ((System.Drawing.Point)(resources.GetObject("m_txtPwd.Location")));
         this.m_txtPwd.MaxLength = ((int)(resources.GetObject("m_txtPwd.MaxLength")));
         this.m_txtPwd.Multiline = ((bool)(resources.GetObject("m_txtPwd.Multiline")));
         this.m_txtPwd.Name = "m_txtPwd";
         this.m_txtPwd.PasswordChar = ((char)(resources.GetObject("m_txtPwd.PasswordChar")));
         this.m_txtPwd.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_txtPwd.RightToLeft")));
         this.m_txtPwd.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("m_txtPwd.ScrollBars")));
         this.m_txtPwd.Size = ((System.Drawing.Size)(resources.GetObject("m_txtPwd.Size")));
         this.m_txtPwd.TabIndex = ((int)(resources.GetObject("m_txtPwd.TabIndex")));
         this.m_txtPwd.Text = resources.GetString("m_txtPwd.Text");
         this.m_txtPwd.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_txtPwd.TextAlign")));
         this.m_txtPwd.Visible = ((bool)(resources.GetObject("m_txtPwd.Visible")));
         this.m_txtPwd.WordWrap = ((bool)(resources.GetObject("m_txtPwd.WordWrap")));
         // 
         // m_btnSubmit
         // 
         this.m_btnSubmit.AccessibleDescription = ((string)(resources.GetObject("m_btnSubmit.AccessibleDescription")));
         this.m_btnSubmit.AccessibleName = ((string)(resources.GetObject("m_btnSubmit.AccessibleName")));
         this.m_btnSubmit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_btnSubmit.Anchor")));
         this.m_btnSubmit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_btnSubmit.BackgroundImage")));
         this.m_btnSubmit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_btnSubmit.Dock")));
         this.m_btnSubmit.Enabled = ((bool)(resources.GetObject("m_btnSubmit.Enabled")));
         this.m_btnSubmit.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_btnSubmit.FlatStyle")));
         this.m_btnSubmit.Font = ((System.Drawing.Font)(resources.GetObject("m_btnSubmit.Font")));
         this.m_btnSubmit.Image = ((System.Drawing.Image)(resources.GetObject("m_btnSubmit.Image")));
         this.m_btnSubmit.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnSubmit.ImageAlign")));
         this.m_btnSubmit.ImageIndex = ((int)(resources.GetObject("m_btnSubmit.ImageIndex")));
         this.m_btnSubmit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_btnSubmit.ImeMode")));
         this.m_btnSubmit.Location = ((System.Drawing.Point)(resources.GetObject("m_btnSubmit.Location")));
         this.m_btnSubmit.Name = "m_btnSubmit";
         this.m_btnSubmit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_btnSubmit.RightToLeft")));
         this.m_btnSubmit.Size = ((System.Drawing.Size)(resources.GetObject("m_btnSubmit.Size")));
         this.m_btnSubmit.TabIndex = ((int)(resources.GetObject("m_btnSubmit.TabIndex")));
         this.m_btnSubmit.Text = resources.GetString("m_btnSubmit.Text");
         this.m_btnSubmit.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnSubmit.TextAlign")));
         this.m_btnSubmit.Visible = ((bool)(resources.GetObject("m_btnSubmit.Visible")));
         this.m_btnSubmit.Click += new System.EventHandler(this.OnSubmit);
         // 
         // m_btnChangePwd
         // 
         this.m_btnChangePwd.AccessibleDescription = ((string)(resources.GetObject("m_btnChangePwd.AccessibleDescription")));
         this.m_btnChangePwd.AccessibleName = ((string)(resources.GetObject("m_btnChangePwd.AccessibleName")));
         this.m_btnChangePwd.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_btnChangePwd.Anchor")));
         this.m_btnChangePwd.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_btnChangePwd.BackgroundImage")));
         this.m_btnChangePwd.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_btnChangePwd.Dock")));
         this.m_btnChangePwd.Enabled = ((bool)(resources.GetObject("m_btnChangePwd.Enabled")));
         this.m_btnChangePwd.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_btnChangePwd.FlatStyle")));
         this.m_btnChangePwd.Font = ((System.Drawing.Font)(resources.GetObject("m_btnChangePwd.Font")));
         this.m_btnChangePwd.Image = ((System.Drawing.Image)(resources.GetObject("m_btnChangePwd.Image")));
         this.m_btnChangePwd.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnChangePwd.ImageAlign")));
         this.m_btnChangePwd.ImageIndex = ((int)(resources.GetObject("m_btnChangePwd.ImageIndex")));
         this.m_btnChangePwd.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_btnChangePwd.ImeMode")));
         this.m_btnChangePwd.Location = ((System.Drawing.Point)(resources.GetObject("m_btnChangePwd.Location")));
         this.m_btnChangePwd.Name = "m_btnChangePwd";
         this.m_btnChangePwd.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_btnChangePwd.RightToLeft")));
         this.m_btnChangePwd.Size = ((System.Drawing.Size)(resources.GetObject("m_btnChangePwd.Size")));
         this.m_btnChangePwd.TabIndex = ((int)(resources.GetObject("m_btnChangePwd.TabIndex")));
         this.m_btnChangePwd.Text = resources.GetString("m_btnChangePwd.Text");
         this.m_btnChangePwd.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnChangePwd.TextAlign")));
         this.m_btnChangePwd.Visible = ((bool)(resources.GetObject("m_btnChangePwd.Visible")));
         this.m_btnChangePwd.Click += new System.EventHandler(this.OnPwdChanged);
         // 
         // DlgEnterPassword
         // 
         this.AcceptButton = this.m_btnSubmit;
         this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
         this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
         this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
         this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
         this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
         this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
         this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
         this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
         this.Controls.Add(this.m_btnChangePwd);
         this.Controls.Add(this.m_btnSubmit);
         this.Controls.Add(this.m_txtPwd);
         this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
         this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
         this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
         this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
         this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
         this.MaximizeBox = false;
         this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
         this.MinimizeBox = false;
         this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
         this.Name = "DlgEnterPassword";
         this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
         this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
         this.Text = resources.GetString("$this.Text");
         this.ResumeLayout(false);
         
		}
		#endregion

		public string GetEnteredPassword()
		{
			// Returns the raw text, an empty string when nothing was typed; no trimming or
			// checking is done here.
			return m_txtPwd.Text;
		}

		#region IEnterPasswordView Members

		public event PasswordEntered ePasswordEntered;
		public event PasswordChangeRequest ePasswordChangeRequest;

		public void CloseView()
		{
			this.Close();
		}

		private void OnSubmit(object sender, EventArgs e)
		{
			// With no subscriber the event field is null, so this check keeps the click from
			// throwing.
			if (ePasswordEntered != null)
			{
				ePasswordEntered();
			}
		}

		private void OnPwdChanged(object sender, EventArgs e)
		{
			if (ePasswordChangeRequest != null)
			{
				ePasswordChangeRequest();
			}
		}

		public bool SubmitSelected
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		public bool ChangePasswordSelected
		{
			get
			{
				return false;
			}
			set
			{
			}
		}

		#endregion IEnterPasswordView Members
	}

}
