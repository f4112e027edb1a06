/*
 * Tests start-up and the parts around the database panels. One test runs Main on its own thread,
 * waits for the window, reads its server list and closes it, expecting Main to return. The others
 * use TestApp or the classes directly: Scan and Connect fill projects and jobs from the sample
 * data, settings are read back by a fresh reader, strings come from the string table, and Help
 * opens the window's topic.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using XRite.Utility.Application;
using XRite.Utility.IniFile;
using Xunit;

namespace DBat.Tests
{
	public class StartTests
	{
		[Fact]
		public void MainOpensTheWindowWithTheServerListAndCloseEndsIt()
		{
			// Main is non-public and static, so it is reached by reflection; Windows Forms needs
			// the STA thread for its message loop.
			var main = new Thread(() => typeof(DBatMain).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
			main.SetApartmentState(ApartmentState.STA);
			main.Start();
			FrmDBat form = null;
			// Pump keeps checking for up to 30 seconds until a visible FrmDBat is open.
			TestApp.Pump(() => (form = Application.OpenForms.OfType<FrmDBat>().FirstOrDefault(f => f.Visible)) != null);
			Assert.NotNull(form);

			// The form belongs to the Main thread, so its combo box is read through Invoke.
			string[] servers = (string[])form.Invoke(new Func<string[]>(() =>
				((ComboBox)form.Controls.Find("m_cbServer", true).Single()).Items.Cast<object>().Select(o => o.ToString()).ToArray()));
			Assert.Contains(Environment.MachineName, servers);

			form.Invoke(new MethodInvoker(() => ((Button)form.Controls.Find("m_btnClose", true).Single()).PerformClick()));
			// Clicking Close has to end Main's message loop so that the thread finishes within 20
			// seconds.
			Assert.True(main.Join(TimeSpan.FromSeconds(20)));
		}

		[Fact]
		public void ScanAndConnectFillsTheWindowFromTheDatabase()
		{
			using (var app = new TestApp())
			{
				app.ScanAndConnect();

				Assert.Empty(app.m_shower.m_errors);
				Assert.Equal(new[] { "Labels", "Packaging" }, app.Items("m_lbProjects"));
				app.SelectProject("Packaging");
				Assert.Equal(new[] { "Cereal Box", "Soap Wrapper" }, app.Items("m_lbJobs"));
			}
		}

		[Fact]
		public void SettingsAreReadBackAfterARestartAndDefaultWhenAbsent()
		{
			// The stored server name is kept so it can be written back at the end, with an empty
			// string when none was stored.
			var factory = new INIFileFactory(new FileLocationHelper(false, EApplicationType.ATSII, false));
			string strServerName = new DBatUserSettings(factory).GetServerName();
			new DBatUserSettings(factory).SetServerName("server-read-back");

			// New factory and settings objects act as a restarted program, so the value must come
			// back from the file.
			var restarted = new DBatUserSettings(new INIFileFactory(new FileLocationHelper(false, EApplicationType.ATSII, false)));
			Assert.Equal("server-read-back", restarted.GetServerName());
			Assert.Equal(DBatUserSettings.Defaults.DATABASENAMEDEFAULT, restarted.GetDatabaseName());
			restarted.SetServerName(strServerName ?? "");
		}

		[Fact]
		public void StringsComeFromTheStringTableOrAreTheKeyItself()
		{
			Assert.Equal("Error", new ResourceBundleDBat().GetString("ERROR"));
			// A key missing from the string table comes back unchanged.
			Assert.Equal("Restore Database", new ResourceBundleDBat().GetString("Restore Database"));
		}

		[Fact]
		public void HelpOpensTheTopicOfTheMainWindow()
		{
			using (var app = new TestApp())
			{
				app.Click("m_btnHelp");

				// The help window is the single open form owned by the main form.
				Form help = Application.OpenForms.Cast<Form>().Single(f => f.Owner == app.m_form);
				Assert.Equal("DAT.htm", help.Text);
				Assert.Contains("DAT.htm", help.Controls.Find("m_tbPage", true).Single().Text);
				help.Close();
			}
		}
	}
}
