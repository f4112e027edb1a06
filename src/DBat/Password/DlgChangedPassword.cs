using System;
using System.ComponentModel;
using System.Windows.Forms;
using ATSIICore.Password;

namespace DBat.Password
{
	/// <summary>
	/// Change password dialog that implements the IChangePasswordView interface: old, new and
	/// repeated password.
	/// </summary>
	public class DlgChangedPassword : System.Windows.Forms.Form, IChangePasswordView
	{
		private System.Windows.Forms.Label m_lblOldPwd;
		private System.Windows.Forms.TextBox m_txtOldPwd;
		private System.Windows.Forms.Label m_lblNewPwd;
		private System.Windows.Forms.TextBox m_txtNewPwd;
		private System.Windows.Forms.Label m_lblRepeatPwd;
		private System.Windows.Forms.TextBox m_txtRepeatPwd;
		private System.Windows.Forms.Button m_btnOK;
		private System.Windows.Forms.Button m_btnCancel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DlgChangedPassword()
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgChangedPassword));
			this.m_lblOldPwd = new System.Windows.Forms.Label();
			this.m_txtOldPwd = new System.Windows.Forms.TextBox();
			this.m_lblNewPwd = new System.Windows.Forms.Label();
			this.m_txtNewPwd = new System.Windows.Forms.TextBox();
			this.m_lblRepeatPwd = new System.Windows.Forms.Label();
			this.m_txtRepeatPwd = new System.Windows.Forms.TextBox();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_lblOldPwd
			// 
			resources.ApplyResources(this.m_lblOldPwd, "m_lblOldPwd");
			this.m_lblOldPwd.Name = "m_lblOldPwd";
			// 
			// m_txtOldPwd
			// 
			resources.ApplyResources(this.m_txtOldPwd, "m_txtOldPwd");
			this.m_txtOldPwd.Name = "m_txtOldPwd";
			this.m_txtOldPwd.UseSystemPasswordChar = true;
			// 
			// m_lblNewPwd
			// 
			resources.ApplyResources(this.m_lblNewPwd, "m_lblNewPwd");
			this.m_lblNewPwd.Name = "m_lblNewPwd";
			// 
			// m_txtNewPwd
			// 
			resources.ApplyResources(this.m_txtNewPwd, "m_txtNewPwd");
			this.m_txtNewPwd.Name = "m_txtNewPwd";
			this.m_txtNewPwd.UseSystemPasswordChar = true;
			// 
			// m_lblRepeatPwd
			// 
			resources.ApplyResources(this.m_lblRepeatPwd, "m_lblRepeatPwd");
			this.m_lblRepeatPwd.Name = "m_lblRepeatPwd";
			// 
			// m_txtRepeatPwd
			// 
			resources.ApplyResources(this.m_txtRepeatPwd, "m_txtRepeatPwd");
			this.m_txtRepeatPwd.Name = "m_txtRepeatPwd";
			this.m_txtRepeatPwd.UseSystemPasswordChar = true;
			// 
			// m_btnOK
			// 
			resources.ApplyResources(this.m_btnOK, "m_btnOK");
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.Click += new System.EventHandler(this.OnOK);
			// 
			// m_btnCancel
			// 
			resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.Name = "m_btnCancel";
			// 
			// DlgChangedPassword
			// 
			this.AcceptButton = this.m_btnOK;
			this.CancelButton = this.m_btnCancel;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.m_lblOldPwd);
			this.Controls.Add(this.m_txtOldPwd);
			this.Controls.Add(this.m_lblNewPwd);
			this.Controls.Add(this.m_txtNewPwd);
			this.Controls.Add(this.m_lblRepeatPwd);
			this.Controls.Add(this.m_txtRepeatPwd);
			this.Controls.Add(this.m_btnOK);
			this.Controls.Add(this.m_btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DlgChangedPassword";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region IChangePasswordView Members

		public event PasswordEntered ePasswordsEntered;

		/// <summary>
		/// The texts are returned exactly as typed; an empty box gives an empty string.
		/// </summary>
		public string GetOldPassword()
		{
			return m_txtOldPwd.Text;
		}

		public string GetNewPassword()
		{
			return m_txtNewPwd.Text;
		}

		public string GetRepeatedPassword()
		{
			return m_txtRepeatPwd.Text;
		}

		public void CloseView()
		{
			this.Close();
		}

		/// <summary>
		/// Runs on the OK click and on Enter, because m_btnOK is the AcceptButton. It never closes
		/// the form; the form closes only through CloseView or Cancel.
		/// </summary>
		private void OnOK(object sender, EventArgs e)
		{
			if (ePasswordsEntered != null)
			{
				ePasswordsEntered();
			}
		}

		#endregion IChangePasswordView Members
	}
}
