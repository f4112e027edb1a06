// Stand-in for the maker's XRite utility library: a Yes/No question over a list of lines.
using System.Windows.Forms;

namespace XRite.Utility
{
	/// <summary>
	/// A dialog that lists the lines set by AddItems and closes with Yes or No; the caller sets
	/// the title through Text.
	/// </summary>
	public class DlgYesNoWithAList : Form
	{
		#region Members
		private ListBox m_lbItems;
		private Button m_btnYes;
		private Button m_btnNo;
		private FlowLayoutPanel m_pnlButtons;
		#endregion

		public DlgYesNoWithAList()
		{
			m_lbItems = new ListBox();
			m_lbItems.Name = "m_lbItems";
			m_lbItems.Dock = DockStyle.Fill;
			m_lbItems.IntegralHeight = false;

			m_btnNo = new Button();
			m_btnNo.Name = "m_btnNo";
			m_btnNo.Text = "No";
			m_btnNo.DialogResult = DialogResult.No;

			m_btnYes = new Button();
			m_btnYes.Name = "m_btnYes";
			m_btnYes.Text = "Yes";
			m_btnYes.DialogResult = DialogResult.Yes;

			m_pnlButtons = new FlowLayoutPanel();
			m_pnlButtons.Dock = DockStyle.Bottom;
			m_pnlButtons.FlowDirection = FlowDirection.RightToLeft;
			m_pnlButtons.Height = 36;
			m_pnlButtons.Controls.Add(m_btnNo);
			m_pnlButtons.Controls.Add(m_btnYes);

			Controls.Add(m_lbItems);
			Controls.Add(m_pnlButtons);
			AcceptButton = m_btnYes;
			CancelButton = m_btnNo;
			ClientSize = new System.Drawing.Size(420, 260);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
		}

		public string[] AddItems
		{
			set
			{
				m_lbItems.Items.Clear();
				m_lbItems.Items.AddRange(value);
			}
		}
	}
}
