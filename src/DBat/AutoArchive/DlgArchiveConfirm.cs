/*
 * A modal Yes/No dialog that asks for a month count and hands it back through DeleteSheetAgeMonths
 * after the caller shows it through IArchiveConfirmView.ShowDialog. The Yes and No buttons carry
 * DialogResult.Yes and DialogResult.No, Enter maps to Yes and Escape to No, and the window has no
 * control box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace DBat.AutoArchive
{
    public class DlgArchiveConfirm : System.Windows.Forms.Form, IArchiveConfirmView
    {
        private System.Windows.Forms.NumericUpDown m_numJobsOlderThanMonths;
        private System.Windows.Forms.Label m_lblThisWillCreate;
        private System.Windows.Forms.Button m_btnNo;
        private System.Windows.Forms.Button m_btnYes;
        private System.Windows.Forms.Label m_lblJobsOlderThanMonths;
        private System.Windows.Forms.Label m_lblWouldLikeToContinue;

        // Required designer variable.
        private System.ComponentModel.Container components = null;

        public DlgArchiveConfirm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DlgArchiveConfirm));
			this.m_numJobsOlderThanMonths = new System.Windows.Forms.NumericUpDown();
			this.m_lblThisWillCreate = new System.Windows.Forms.Label();
			this.m_lblJobsOlderThanMonths = new System.Windows.Forms.Label();
			this.m_lblWouldLikeToContinue = new System.Windows.Forms.Label();
			this.m_btnNo = new System.Windows.Forms.Button();
			this.m_btnYes = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.m_numJobsOlderThanMonths)).BeginInit();
			this.SuspendLayout();
			// 
			// m_numJobsOlderThanMonths
			// 
			this.m_numJobsOlderThanMonths.AccessibleDescription = resources.GetString("m_numJobsOlderThanMonths.AccessibleDescription");
			this.m_numJobsOlderThanMonths.AccessibleName = resources.GetString("m_numJobsOlderThanMonths.AccessibleName");
			this.m_numJobsOlderThanMonths.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_numJobsOlderThanMonths.Anchor")));
			this.m_numJobsOlderThanMonths.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_numJobsOlderThanMonths.Dock")));
			this.m_numJobsOlderThanMonths.Enabled = ((bool)(resources.GetObject("m_numJobsOlderThanMonths.Enabled")));
			this.m_numJobsOlderThanMonths.Font = ((System.Drawing.Font)(resources.GetObject("m_numJobsOlderThanMonths.Font")));
			this.m_numJobsOlderThanMonths.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_numJobsOlderThanMonths.ImeMode")));
			this.m_numJobsOlderThanMonths.Location = ((System.Drawing.Point)(resources.GetObject("m_numJobsOlderThanMonths.Location")));
			this.m_numJobsOlderThanMonths.Minimum = new decimal(new int[] {
																			  1,
																			  0,
																			  0,
																			  0});
			this.m_numJobsOlderThanMonths.Name = "m_numJobsOlderThanMonths";
			this.m_numJobsOlderThanMonths.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_numJobsOlderThanMonths.RightToLeft")));
			this.m_numJobsOlderThanMonths.Size = ((System.Drawing.Size)(resources.GetObject("m_numJobsOlderThanMonths.Size")));
			this.m_numJobsOlderThanMonths.TabIndex = ((int)(resources.GetObject("m_numJobsOlderThanMonths.TabIndex")));
			this.m_numJobsOlderThanMonths.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("m_numJobsOlderThanMonths.TextAlign")));
			this.m_numJobsOlderThanMonths.ThousandsSeparator = ((bool)(resources.GetObject("m_numJobsOlderThanMonths.ThousandsSeparator")));
			this.m_numJobsOlderThanMonths.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("m_numJobsOlderThanMonths.UpDownAlign")));
			this.m_numJobsOlderThanMonths.Value = new decimal(new int[] {
																			1,
																			0,
																			0,
																			0});
			this.m_numJobsOlderThanMonths.Visible = ((bool)(resources.GetObject("m_numJobsOlderThanMonths.Visible")));
			this.m_numJobsOlderThanMonths.Leave += new System.EventHandler(this.m_numJobsOlderThanMonths_Leave);
			// 
			// m_lblThisWillCreate
			// 
			this.m_lblThisWillCreate.AccessibleDescription = resources.GetString("m_lblThisWillCreate.AccessibleDescription");
			this.m_lblThisWillCreate.AccessibleName = resources.GetString("m_lblThisWillCreate.AccessibleName");
			this.m_lblThisWillCreate.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_lblThisWillCreate.Anchor")));
			this.m_lblThisWillCreate.AutoSize = ((bool)(resources.GetObject("m_lblThisWillCreate.AutoSize")));
			this.m_lblThisWillCreate.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_lblThisWillCreate.Dock")));
			this.m_lblThisWillCreate.Enabled = ((bool)(resources.GetObject("m_lblThisWillCreate.Enabled")));
			this.m_lblThisWillCreate.Font = ((System.Drawing.Font)(resources.GetObject("m_lblThisWillCreate.Font")));
			this.m_lblThisWillCreate.Image = ((System.Drawing.Image)(resources.GetObject("m_lblThisWillCreate.Image")));
			this.m_lblThisWillCreate.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblThisWillCreate.ImageAlign")));
			this.m_lblThisWillCreate.ImageIndex = ((int)(resources.GetObject("m_lblThisWillCreate.ImageIndex")));
			this.m_lblThisWillCreate.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_lblThisWillCreate.ImeMode")));
			this.m_lblThisWillCreate.Location = ((System.Drawing.Point)(resources.GetObject("m_lblThisWillCreate.Location")));
			this.m_lblThisWillCreate.Name = "m_lblThisWillCreate";
			this.m_lblThisWillCreate.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_lblThisWillCreate.RightToLeft")));
			this.m_lblThisWillCreate.Size = ((System.Drawing.Size)(resources.GetObject("m_lblThisWillCreate.Size")));
			this.m_lblThisWillCreate.TabIndex = ((int)(resources.GetObject("m_lblThisWillCreate.TabIndex")));
			this.m_lblThisWillCreate.Text = resources.GetString("m_lblThisWillCreate.Text");
			this.m_lblThisWillCreate.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblThisWillCreate.TextAlign")));
			this.m_lblThisWillCreate.Visible = ((bool)(resources.GetObject("m_lblThisWillCreate.Visible")));
			// 
			// m_lblJobsOlderThanMonths
			// 
			this.m_lblJobsOlderThanMonths.AccessibleDescription = resources.GetString("m_lblJobsOlderThanMonths.AccessibleDescription");
			this.m_lblJobsOlderThanMonths.AccessibleName = resources.GetString("m_lblJobsOlderThanMonths.AccessibleName");
			this.m_lblJobsOlderThanMonths.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_lblJobsOlderThanMonths.Anchor")));
			this.m_lblJobsOlderThanMonths.AutoSize = ((bool)(resources.GetObject("m_lblJobsOlderThanMonths.AutoSize")));
			this.m_lblJobsOlderThanMonths.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_lblJobsOlderThanMonths.Dock")));
			this.m_lblJobsOlderThanMonths.Enabled = ((bool)(resources.GetObject("m_lblJobsOlderThanMonths.Enabled")));
			this.m_lblJobsOlderThanMonths.Font = ((System.Drawing.Font)(resources.GetObject("m_lblJobsOlderThanMonths.Font")));
			this.m_lblJobsOlderThanMonths.Image = ((System.Drawing.Image)(resources.GetObject("m_lblJobsOlderThanMonths.Image")));
			this.m_lblJobsOlderThanMonths.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblJobsOlderThanMonths.ImageAlign")));
			this.m_lblJobsOlderThanMonths.ImageIndex = ((int)(resources.GetObject("m_lblJobsOlderThanMonths.ImageIndex")));
			this.m_lblJobsOlderThanMonths.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_lblJobsOlderThanMonths.ImeMode")));
			this.m_lblJobsOlderThanMonths.Location = ((System.Drawing.Point)(resources.GetObject("m_lblJobsOlderThanMonths.Location")));
			this.m_lblJobsOlderThanMonths.Name = "m_lblJobsOlderThanMonths";
			this.m_lblJobsOlderThanMonths.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_lblJobsOlderThanMonths.RightToLeft")));
			this.m_lblJobsOlderThanMonths.Size = ((System.Drawing.Size)(resources.GetObject("m_lblJobsOlderThanMonths.Size")));
			this.m_lblJobsOlderThanMonths.TabIndex = ((int)(resources.GetObject("m_lblJobsOlderThanMonths.TabIndex")));
			this.m_lblJobsOlderThanMonths.Text = resources.GetString("m_lblJobsOlderThanMonths.Text");
			this.m_lblJobsOlderThanMonths.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblJobsOlderThanMonths.TextAlign")));
			this.m_lblJobsOlderThanMonths.Visible = ((bool)(resources.GetObject("m_lblJobsOlderThanMonths.Visible")));
			// 
			// m_lblWouldLikeToContinue
			// 
			this.m_lblWouldLikeToContinue.AccessibleDescription = resources.GetString("m_lblWouldLikeToContinue.AccessibleDescription");
			this.m_lblWouldLikeToContinue.AccessibleName = resources.GetString("m_lblWouldLikeToContinue.AccessibleName");
			this.m_lblWouldLikeToContinue.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_lblWouldLikeToContinue.Anchor")));
			this.m_lblWouldLikeToContinue.AutoSize = ((bool)(resources.GetObject("m_lblWouldLikeToContinue.AutoSize")));
			this.m_lblWouldLikeToContinue.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_lblWouldLikeToContinue.Dock")));
			this.m_lblWouldLikeToContinue.Enabled = ((bool)(resources.GetObject("m_lblWouldLikeToContinue.Enabled")));
			this.m_lblWouldLikeToContinue.Font = ((System.Drawing.Font)(resources.GetObject("m_lblWouldLikeToContinue.Font")));
			this.m_lblWouldLikeToContinue.Image = ((System.Drawing.Image)(resources.GetObject("m_lblWouldLikeToContinue.Image")));
			this.m_lblWouldLikeToContinue.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblWouldLikeToContinue.ImageAlign")));
			this.m_lblWouldLikeToContinue.ImageIndex = ((int)(resources.GetObject("m_lblWouldLikeToContinue.ImageIndex")));
			this.m_lblWouldLikeToContinue.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_lblWouldLikeToContinue.ImeMode")));
			this.m_lblWouldLikeToContinue.Location = ((System.Drawing.Point)(resources.GetObject("m_lblWouldLikeToContinue.Location")));
			this.m_lblWouldLikeToContinue.Name = "m_lblWouldLikeToContinue";
			this.m_lblWouldLikeToContinue.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_lblWouldLikeToContinue.RightToLeft")));
			this.m_lblWouldLikeToContinue.Size = ((System.Drawing.Size)(resources.GetObject("m_lblWouldLikeToContinue.Size")));
			this.m_lblWouldLikeToContinue.TabIndex = ((int)(resources.GetObject("m_lblWouldLikeToContinue.TabIndex")));
			this.m_lblWouldLikeToContinue.Text = resources.GetString("m_lblWouldLikeToContinue.Text");
			this.m_lblWouldLikeToContinue.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_lblWouldLikeToContinue.TextAlign")));
			this.m_lblWouldLikeToContinue.Visible = ((bool)(resources.GetObject("m_lblWouldLikeToContinue.Visible")));
			// 
			// m_btnNo
			// 
			this.m_btnNo.AccessibleDescription = resources.GetString("m_btnNo.AccessibleDescription");
			this.m_btnNo.AccessibleName = resources.GetString("m_btnNo.AccessibleName");
			this.m_btnNo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_btnNo.Anchor")));
			this.m_btnNo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_btnNo.BackgroundImage")));
			this.m_btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.m_btnNo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_btnNo.Dock")));
			this.m_btnNo.Enabled = ((bool)(resources.GetObject("m_btnNo.Enabled")));
			this.m_btnNo.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_btnNo.FlatStyle")));
			this.m_btnNo.Font = ((System.Drawing.Font)(resources.GetObject("m_btnNo.Font")));
			this.m_btnNo.Image = ((System.Drawing.Image)(resources.GetObject("m_btnNo.Image")));
			this.m_btnNo.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnNo.ImageAlign")));
			this.m_btnNo.ImageIndex = ((int)(resources.GetObject("m_btnNo.ImageIndex")));
			this.m_btnNo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_btnNo.ImeMode")));
			this.m_btnNo.Location = ((System.Drawing.Point)(resources.GetObject("m_btnNo.Location")));
			this.m_btnNo.Name = "m_btnNo";
			this.m_btnNo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_btnNo.RightToLeft")));
			this.m_btnNo.Size = ((System.Drawing.Size)(resources.GetObject("m_btnNo.Size")));
			this.m_btnNo.TabIndex = ((int)(resources.GetObject("m_btnNo.TabIndex")));
			this.m_btnNo.Text = resources.GetString("m_btnNo.Text");
			this.m_btnNo.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnNo.TextAlign")));
			this.m_btnNo.Visible = ((bool)(resources.GetObject("m_btnNo.Visible")));
			// 
			// m_btnYes
			// 
			this.m_btnYes.AccessibleDescription = resources.GetString("m_btnYes.AccessibleDescription");
			this.m_btnYes.AccessibleName = resources.GetString("m_btnYes.AccessibleName");
			this.m_btnYes.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_btnYes.Anchor")));
			this.m_btnYes.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_btnYes.BackgroundImage")));
			this.m_btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.m_btnYes.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_btnYes.Dock")));
			this.m_btnYes.Enabled = ((bool)(resources.GetObject("m_btnYes.Enabled")));
			this.m_btnYes.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("m_btnYes.FlatStyle")));
			this.m_btnYes.Font = ((System.Drawing.Font)(resources.GetObject("m_btnYes.Font")));
			this.m_btnYes.Image = ((System.Drawing.Image)(resources.GetObject("m_btnYes.Image")));
			this.m_btnYes.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnYes.ImageAlign")));
			this.m_btnYes.ImageIndex = ((int)(resources.GetObject("m_btnYes.ImageIndex")));
			this.m_btnYes.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_btnYes.ImeMode")));
			this.m_btnYes.Location = ((System.Drawing.Point)(resources.GetObject("m_btnYes.Location")));
			this.m_btnYes.Name = "m_btnYes";
			this.m_btnYes.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_btnYes.RightToLeft")));
			this.m_btnYes.Size = ((System.Drawing.Size)(resources.GetObject("m_btnYes.Size")));
			this.m_btnYes.TabIndex = ((int)(resources.GetObject("m_btnYes.TabIndex")));
			this.m_btnYes.Text = resources.GetString("m_btnYes.Text");
			this.m_btnYes.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("m_btnYes.TextAlign")));
			this.m_btnYes.Visible = ((bool)(resources.GetObject("m_btnYes.Visible")));
			// 
			// DlgArchiveConfirm
			// 
			this.AcceptButton = this.m_btnYes;
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.m_btnNo;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.m_btnNo,
																		  this.m_btnYes,
																		  this.m_lblWouldLikeToContinue,
																		  this.m_lblJobsOlderThanMonths,
																		  this.m_numJobsOlderThanMonths,
																		  this.m_lblThisWillCreate});
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "DlgArchiveConfirm";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			((System.ComponentModel.ISupportInitialize)(this.m_numJobsOlderThanMonths)).EndInit();
			this.ResumeLayout(false);

		}
        #endregion

        /// <summary>
        /// Truncates the control's decimal Value to int. The Minimum of 1 set in
        /// InitializeComponent keeps the result at 1 or more, and the control's default Maximum of
        /// 100 is left unchanged.
        /// </summary>
        public int DeleteSheetAgeMonths
        {
            get
            {
                return (int)m_numJobsOlderThanMonths.Value;
            }
        }
        
        #region Private Methods

        private void m_numJobsOlderThanMonths_Leave(object sender, System.EventArgs e)
        {
            //Refresh the text in the numeric up down. This works around the fact that people can 
            //erase the displayed value by typing in a new number without selecting all text first.
            m_numJobsOlderThanMonths.Text = m_numJobsOlderThanMonths.Value.ToString();
        }

        #endregion
        /// <summary>
        /// Explicit implementation, so a caller holding only the view interface can show the dialog
        /// modally. The returned value is the DialogResult of the button pressed.
        /// </summary>
        System.Windows.Forms.DialogResult IArchiveConfirmView.ShowDialog(System.Windows.Forms.IWin32Window owner)
        {
            return base.ShowDialog(owner);
        }
        
    }
}
