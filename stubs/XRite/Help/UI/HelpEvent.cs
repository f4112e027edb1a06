// Stand-in for the maker's XRite utility library: showing a help topic. Mono's Help.ShowHelp
// shows nothing and Mono has no working WebBrowser here, so the page's text is shown in a plain
// window.
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace XRite.Help.UI
{
	public class HelpEvent
	{
		#region Members
		private readonly Control m_owner;
		private readonly string m_strHelpFile;
		private readonly string m_strTopic;
		#endregion

		/// <param name="owner">Its form owns the help window.</param>
		/// <param name="strHelpFile">The topic's page, an .htm file.</param>
		/// <param name="strTopic">The topic, the help window's title.</param>
		public HelpEvent(Control owner, string strHelpFile, string strTopic)
		{
			m_owner = owner;
			m_strHelpFile = strHelpFile;
			m_strTopic = strTopic;
		}

		/// <summary>
		/// Shows the page's text (its title among it), tags stripped, in a non-modal window titled with the topic; a page
		/// that can't be read shows the error instead.
		/// </summary>
		public void DisplayHelpDialog()
		{
			string strText;
			try
			{
				strText = WebUtility.HtmlDecode(Regex.Replace(File.ReadAllText(m_strHelpFile), "<[^>]*>", "")).Trim();
			}
			catch (IOException e)
			{
				strText = "The help page could not be opened: " + e.Message;
			}

			TextBox tbPage = new TextBox();
			tbPage.Name = "m_tbPage";
			tbPage.Multiline = true;
			tbPage.ReadOnly = true;
			tbPage.ScrollBars = ScrollBars.Vertical;
			tbPage.Dock = DockStyle.Fill;
			tbPage.Text = Regex.Replace(strText, "\r?\n", "\r\n");

			Form frmHelp = new Form();
			frmHelp.Text = m_strTopic;
			frmHelp.ClientSize = new System.Drawing.Size(600, 450);
			frmHelp.Controls.Add(tbPage);

			Form owner = m_owner.FindForm();
			if (owner != null)
				frmHelp.Show(owner);
			else
				frmHelp.Show();
		}
	}
}
