using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ATSIICore.Database.AutoArchive;
using ATSIICore.Database.Version;
using DatabaseAdmin;
using DBat;
using DBat.AutoArchive;
using XRite.Utility.Application;
using XRite.Utility.Database;
using XRite.Utility.IniFile;
using XRite.Utility.PercentComplete;

namespace DBat.Tests
{
	/// <summary>
	/// The program's classes joined as DBatMain.Main joins them, with a shower that records what
	/// the program would show and gives the answers a test sets. The ATSII database on the SQL
	/// Server stand-in is put back to the schema and sample data first.
	/// </summary>
	internal class TestApp : IDisposable
	{
		public const string SERVER = "localhost";
		public const string INSTANCE = "ATSII";

		public readonly FrmDBat m_form;
		public readonly TestShower m_shower;
		public readonly DBatUserSettings m_userSettings;
		public readonly PercentCompleteModel m_pcModel;
		public readonly IArchiveModel m_archiveModel;
		public readonly string m_strBackupDirectory;
		public readonly List<string> m_progress = new List<string>();

		public TestApp(Func<PercentCompleteModel, SMOServer> createSqlServerModel = null)
		{
			TestDatabase.Reset();
			var applicationType = new ATSIICore.ApplicationTypeModel().ApplicationType;
			var isBelreroApplication = new ATSIICore.AUIUtility(new ATSIICore.BelreroApplicationLevel(), applicationType).IsBelreroApplication();
			var configurationSettings = ATSIICore.ConfigurationSettingsFactory.GetConfigurationSettings(applicationType);
			var fileLocationHelper = new FileLocationHelper(isBelreroApplication, applicationType, configurationSettings.IsDensityOnly());
			var factory = new INIFileFactory(fileLocationHelper);
			m_userSettings = new DBatUserSettings(factory);

			m_form = new FrmDBat();
			m_shower = new TestShower(m_form);
			m_pcModel = new PercentCompleteModel();
			m_pcModel.ePercentCompleteChanged += (strInformation, iPercent) => m_progress.Add(strInformation);
			var sqlServerModel = createSqlServerModel == null ? new SMOServer(m_pcModel) : createSqlServerModel(m_pcModel);
			var serverInfo = new ServerInformation(m_pcModel);
			ATSIICore.ATSIIAppsHelper.UpdateApplicationMode(applicationType);
			var helpEvent = ATSIICore.Help.HelpHelper.CreateHelpEvent(typeof(DBatMain), m_form, @"DAT.htm");
			m_archiveModel = new ArchiveModel(new DBArchiveDataSource(new DBDatabaseScriptRunner()),
				ScriptUtility.CreateScriptUtility(), new DBVersionUpdater());
			m_strBackupDirectory = fileLocationHelper.GetDatabaseBackupDirectory();
			new DBatController(m_form, m_shower, m_userSettings.GetDatabaseName(), m_pcModel, sqlServerModel, serverInfo,
				helpEvent, m_archiveModel, new ArchiveLauncher(new ArchiveBuilder(m_archiveModel)), m_userSettings,
				applicationType, m_strBackupDirectory);
			m_form.Show();
			Application.DoEvents();
		}

		public T Find<T>(string strName) where T : Control
		{
			return Dialogs.Find<T>(m_form, strName);
		}

		/// <summary>
		/// Clicks the button and pumps messages until the work it started, on this thread or on a
		/// background thread, has put the window's cursor back, or until the time runs out.
		/// </summary>
		public void Click(string strButton)
		{
			Find<Button>(strButton).PerformClick();
			DateTime started = DateTime.Now;
			Pump(() => DateTime.Now - started > TimeSpan.FromMilliseconds(300) && m_form.Cursor == Cursors.Default);
		}

		public static void Pump(Func<bool> done)
		{
			DateTime end = DateTime.Now.AddSeconds(30);
			do
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			} while (!done() && DateTime.Now < end);
			Application.DoEvents();
		}

		/// <summary>
		/// Scans localhost and connects to the ATSII instance, as a user does at first.
		/// </summary>
		public void ScanAndConnect()
		{
			Find<ComboBox>("m_cbServer").Text = SERVER;
			Click("m_btnScan");
			ComboBox instances = Find<ComboBox>("m_cbSqlServers");
			instances.SelectedItem = instances.Items.Cast<object>().Single(o => o.ToString() == INSTANCE);
			Click("m_btnConnect");
		}

		public void SelectProject(string strProject)
		{
			ListBox projects = Find<ListBox>("m_lbProjects");
			projects.SelectedIndex = -1;
			projects.SetSelected(projects.Items.IndexOf(strProject), true);
			Application.DoEvents();
		}

		public string[] Items(string strListBox)
		{
			return Find<ListBox>(strListBox).Items.Cast<object>().Select(o => o.ToString()).ToArray();
		}

		public void Dispose()
		{
			m_form.Dispose();
			Application.DoEvents();
		}
	}

	/// <summary>
	/// Puts the ATSII database back to its schema and sample data: created once from the scripts
	/// through the program's own script runner, saved to a backup, and restored before each test.
	/// </summary>
	internal static class TestDatabase
	{
		private static readonly string s_strPristine = Path.Combine(Path.GetTempPath(), "dbat-tests-pristine.bak");
		private static bool s_bCreated;

		public static SqlConnection Open(string strDatabase)
		{
			var connection = new SqlConnection(ATSIICore.ATSIIAppsHelper.CreateConnectionString(
				TestApp.SERVER + @"\" + TestApp.INSTANCE, strDatabase));
			connection.Open();
			return connection;
		}

		public static void Reset()
		{
			using (SqlConnection master = Open("master"))
			{
				if (!s_bCreated)
				{
					using (SqlConnection atsii = Open("ATSII"))
					{
						var runner = new DBDatabaseScriptRunner();
						runner.RunScript(atsii, ScriptUtility.CreateScriptUtility().GetScript("ATSIISchema.sql"));
						runner.RunScript(atsii, ScriptUtility.CreateScriptUtility().GetScript("ATSIISampleData.sql"));
					}
					Execute(master, "BACKUP DATABASE [ATSII] TO DISK = @path WITH INIT", s_strPristine);
					s_bCreated = true;
				}
				Execute(master, "RESTORE DATABASE [ATSII] FROM DISK = @path WITH REPLACE", s_strPristine);
			}
		}

		private static void Execute(SqlConnection connection, string strSql, string strPath)
		{
			using (var command = new SqlCommand(strSql, connection))
			{
				command.Parameters.AddWithValue("@path", strPath);
				command.ExecuteNonQuery();
			}
		}

		public static object Scalar(string strSql, params object[] arrValues)
		{
			using (SqlConnection connection = Open("ATSII"))
			using (var command = new SqlCommand(strSql, connection))
			{
				for (int i = 0; i < arrValues.Length; i++)
				{
					command.Parameters.AddWithValue("@p" + i, arrValues[i]);
				}
				return command.ExecuteScalar();
			}
		}
	}

	/// <summary>
	/// Records every message instead of showing it and answers questions with m_bPopupYesNoMessageBox
	/// (and the file dialogs with the names DBatShowerMock holds).
	/// </summary>
	internal class TestShower : DBatShowerMock
	{
		public readonly List<string> m_messages = new List<string>();
		public readonly List<string> m_errors = new List<string>();

		public TestShower(Control parent)
		{
			m_parent = parent;
		}

		public override Cursor Cursor
		{
			get { return m_Cursor.Count == 0 ? Cursors.Default : base.Cursor; }
			set { base.Cursor = value; }
		}

		public override void PopupErrorMessageBox(Exception ex)
		{
			base.PopupErrorMessageBox(ex);
			m_errors.Add(ex.Message);
		}

		public override void PopupErrorMessageBox(string strMessage)
		{
			m_errors.Add(strMessage);
		}

		public override bool PopupYesNoMessageBox(string strMessage, string strTitle)
		{
			m_messages.Add(strMessage);
			return m_bPopupYesNoMessageBox;
		}

		public override void PopupMessageBox(string strMessage)
		{
			base.PopupMessageBox(strMessage);
			m_messages.Add(strMessage);
		}

		public override void PopupMessageBox(string strMessage, string strTitle)
		{
			m_messages.Add(strMessage);
		}
	}

	/// <summary>
	/// Drives modal dialogs: a timer, started before the call that shows the dialog, ticks inside
	/// its modal loop and hands the dialog over once it is shown.
	/// </summary>
	internal static class Dialogs
	{
		public static Timer When<T>(Action<T> act) where T : Form
		{
			var timer = new Timer { Interval = 50 };
			timer.Tick += delegate
			{
				T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
				if (dialog != null)
				{
					timer.Stop();
					act(dialog);
				}
			};
			timer.Start();
			return timer;
		}

		public static T Find<T>(Control parent, string strName) where T : Control
		{
			return (T)parent.Controls.Find(strName, true).Single();
		}

		public static void Click(Control parent, string strButton)
		{
			Find<Button>(parent, strButton).PerformClick();
		}
	}
}
