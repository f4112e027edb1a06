/*
 * Drives the archive dialog, its presenter and ArchiveModel against a database that
 * TestDatabase.Reset puts back before each test, and reads the effects back with SQL. Each test
 * opens the dialog modeless through Open and acts on its named controls through Click and Check.
 * It then compares the ArchiveOptions row, the Sheets count and what FolderShower recorded.
 * ArchiveNow wraps the archive button in two timers, so that a hang in the archive path becomes a
 * failed assertion instead of a stuck run. Dispose closes the last dialog and deletes the per-test
 * folder.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ATSIICore.Database.AutoArchive;
using ATSIICore.Database.Version;
using ATSIICore.Help;
using DBat.AutoArchive;
using XRite.Utility.Database;
using Xunit;

namespace DBat.Tests
{
	/// <summary>
	/// The archive settings (J13), Archive Sheets and Optimize Database now (J14) and the archive
	/// dialog's help (J15): the real dialogs, presenter and ArchiveModel against the stand-in.
	/// </summary>
	public class ArchiveTests : IDisposable
	{
		/// <summary>
		/// The last test appends a Workstation ID to this string, so that its second connection
		/// reports another computer name.
		/// </summary>
		private static readonly string s_strConnection = ATSIICore.ATSIIAppsHelper.CreateConnectionString(TestApp.SERVER + @"\" + TestApp.INSTANCE, "ATSII");
		/// <summary>
		/// xUnit makes one instance per test, so every test gets its own folder name. The folder is
		/// not created here, which lets the No-answer test assert that it is still absent.
		/// </summary>
		private readonly string m_strFolder = Path.Combine(Path.GetTempPath(), "dbat-archive-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// Shared by every dialog that Open creates within one test, so recorded messages, errors
		/// and the browse answer carry over when the dialog is reopened.
		/// </summary>
		private readonly FolderShower m_shower = new FolderShower();
		/// <summary>
		/// Built once per test and reused by each Open, so a second dialog sees the same connection
		/// and stored settings.
		/// </summary>
		private readonly ArchiveModel m_model = new ArchiveModel(new DBArchiveDataSource(new DBDatabaseScriptRunner()),
			ScriptUtility.CreateScriptUtility(), new DBVersionUpdater());
		/// <summary>
		/// Holds only the latest dialog, because Open disposes the previous one first.
		/// </summary>
		private DlgArchive m_dialog;

		public ArchiveTests()
		{
			// The expected counts below (four sheets, LastArchiveDateTime null) rest on the data
			// this reset leaves.
			TestDatabase.Reset();
			// Closed, as the program hands it over: the model opens it for each call.
			m_model.SetConnection(new SqlConnection(s_strConnection));
		}

		[Fact]
		public void ArchiveButtonOpensTheDialogWhoseHelpShowsTheTopicDAT_06()
		{
			using (var app = new TestApp())
			{
				app.ScanAndConnect();
				string strHelp = null;
				// The handler gets the DlgArchive opened by clicking m_btnArchive. Single fails
				// unless exactly one open form is owned by the dialog, and that form's title
				// carries the topic file name. Cancel closes the dialog afterwards.
				using (Dialogs.When<DlgArchive>(dialog =>
				{
					Dialogs.Click(dialog, "m_btnHelp");
					Form help = Application.OpenForms.Cast<Form>().Single(f => f.Owner == dialog);
					strHelp = help.Text;
					help.Close();
					Dialogs.Click(dialog, "m_btnCancel");
				}))
				{
					app.Click("m_btnArchive");
				}
				Assert.Equal("DAT_06.htm", strHelp);
			}
		}

		[Fact]
		public void TheDialogShowsTheStoredSettingsAndTheModeEnablesTheOptionPanels()
		{
			// Mode 1 must come back as EAutoArchiveMode.AutoArchive. The last-archive box reads
			// "Never" because LastArchiveDateTime is still null.
			var next = new DateTime(2027, 2, 14, 3, 30, 0);
			TestDatabase.Scalar("UPDATE ArchiveOptions SET AutoArchiveMode = 1, CheckMonthlyFrequency = 3, DeleteSheetAgeMonths = 6, " +
				"NextArchiveCheckDateTime = @p0, ArchivePath = @p1", next, m_strFolder);
			IArchiveView view = Open();

			Assert.Equal(new object[] { EAutoArchiveMode.AutoArchive, 3, 6, next, m_strFolder, "Never" }, new object[] { view.AutoArchiveMode,
				view.CheckMonthlyFrequency, view.DeleteSheetAgeMonths, view.NextArchiveCheckDateTime, view.ArchivePath, Find("m_txtLastArchiveDate").Text });
			// AutoArchive enables the options panel but not the sheet-age panel inside it. The
			// optimize option enables both panels, and Off enables neither.
			Assert.Equal(new[] { true, false }, Panels());
			// Each switch tells the presenter of the option selected, not of the one left.
			var selected = new System.Collections.Generic.List<string>();
			// Attached only after the dialog has shown the stored mode, so only the three clicks
			// below are recorded, in the order delete, off, on.
			view.eAutoArchiveOffSelected += () => selected.Add("off");
			view.eAutoArchiveSelected += () => selected.Add("on");
			view.eAutoArchiveAndDeleteSheetsSelected += () => selected.Add("delete");
			Check("m_rdoAutoArchiveOnOptimizeSheets");
			Assert.Equal(new[] { true, true }, Panels());
			Check("m_rdoAutoArchiveOff");
			Assert.Equal(new[] { false, false }, Panels());
			Check("m_rdoAutoArchiveOn");
			Assert.Equal(new[] { true, false }, Panels());
			Assert.Equal(new[] { "delete", "off", "on" }, selected);
		}

		[Fact]
		public void SaveStoresTheSettingsAndCancelAfterABrowseRestoresThem()
		{
			var next = new DateTime(2027, 3, 1, 4, 15, 0);
			IArchiveView view = Open();
			// The optimize-sheets option is stored as mode 2, against the 1 that AutoArchive
			// stores in the previous test.
			Check("m_rdoAutoArchiveOnOptimizeSheets");
			view.CheckMonthlyFrequency = 3;
			view.DeleteSheetAgeMonths = 6;
			view.NextArchiveCheckDateTime = next;
			// Browse asks FolderShower for a folder and gets this path.
			m_shower.m_strFolder = m_strFolder;
			Click("m_btnBrowse");
			Click("m_btnSave");
			object[] saved = { 2, 3, 6, next, m_strFolder };
			Assert.Equal(saved, Stored());

			// A second dialog on the same model. Browsing writes the new folder to the row at
			// once, and Cancel must put back the saved values.
			Open();
			m_shower.m_strFolder = Path.Combine(m_strFolder, "other");
			Click("m_btnBrowse");
			Assert.Equal(m_shower.m_strFolder, Stored()[4]);
			Click("m_btnCancel");
			Assert.Equal(saved, Stored());
			Assert.Empty(m_shower.m_errors);
		}

		[Fact]
		public void ArchiveNowDoesNothingAfterNoAndAfterYesBacksUpAndDeletesTheSheetsOlderThanTheMonthsChosen()
		{
			// Only the path is stored; the folder itself appears only when a Yes answer writes the
			// backup into it.
			TestDatabase.Scalar("UPDATE ArchiveOptions SET ArchivePath = @p0", m_strFolder);
			Open();
			// No must leave the folder absent, all four sheets present and LastArchiveDateTime
			// null.
			ArchiveNow(confirm => Dialogs.Click(confirm, "m_btnNo"));
			Assert.False(Directory.Exists(m_strFolder));
			Assert.Equal(4, Convert.ToInt32(TestDatabase.Scalar("SELECT COUNT(*) FROM Sheets")));
			Assert.Equal(DBNull.Value, TestDatabase.Scalar("SELECT LastArchiveDateTime FROM ArchiveOptions"));

			ArchiveNow(confirm =>
			{
				// 20 months is the age that the sheet count below is checked against.
				Dialogs.Find<NumericUpDown>(confirm, "m_numJobsOlderThanMonths").Value = 20;
				Dialogs.Click(confirm, "m_btnYes");
			});
			Assert.Empty(m_shower.m_errors);
			Assert.Equal(new[] { "Archive Sheets and Optimize Database operation was successful." }, m_shower.m_messages);
			// Exactly one backup matching the pattern must exist, and it must not be empty.
			Assert.True(new FileInfo(Directory.GetFiles(m_strFolder, "ATSII_*.bak").Single()).Length > 0);
			// Today is 2026-12-13: of the sheets of 2024-03-01, 2025-06-15, 2026-11-20 and 2026-12-01 only the first is older than 20 months.
			Assert.Equal(3, Convert.ToInt32(TestDatabase.Scalar("SELECT COUNT(*) FROM Sheets")));
			// Four sheets become three; the one removed is SheetID 1.
			Assert.Equal(0, Convert.ToInt32(TestDatabase.Scalar("SELECT COUNT(*) FROM Sheets WHERE SheetID = 1")));
			// Only the date part is compared, so the time of day at which the archive ran does not
			// matter.
			Assert.Equal(DateTime.Today, ((DateTime)TestDatabase.Scalar("SELECT LastArchiveDateTime FROM ArchiveOptions")).Date);
			Assert.NotEqual("Never", Find("m_txtLastArchiveDate").Text);
		}

		[Fact]
		public void AnOlderDatabaseShowsItsInformationDisabledAndIsNotArchivedWhileAnotherComputerIsConnected()
		{
			// Version 1 makes the database older, which must disable the archive group, the
			// last-date box and Save.
			TestDatabase.Scalar("UPDATE DatabaseVersion SET Version = 1");
			Open();
			Assert.False(Find("m_grpArchive").Enabled || Find("m_txtLastArchiveDate").Enabled || Find("m_btnSave").Enabled);
			// Null here, as every open connection comes from this computer.
			Assert.Null(m_model.CheckNoConnectedComputers());

			// Workstation ID makes this connection report OTHERPC as its host. While it stays
			// open, the archive must be refused and the sheets kept.
			using (var other = new SqlConnection(s_strConnection + ";Workstation ID=OTHERPC"))
			{
				other.Open();
				ArchiveNow(confirm => Dialogs.Click(confirm, "m_btnYes"));
			}
			Assert.Contains("following computers are currently connected:" + Environment.NewLine + "OTHERPC", Assert.Single(m_shower.m_errors));
			Assert.Equal(4, Convert.ToInt32(TestDatabase.Scalar("SELECT COUNT(*) FROM Sheets")));
		}

		/// <summary>
		/// Opens the archive dialog and its presenter as ArchiveLauncher does, but modeless, so that
		/// the test clicks on, and with a shower that records.
		/// </summary>
		private IArchiveView Open()
		{
			if (m_dialog != null)
			{
				m_dialog.Dispose();
			}
			m_dialog = new DlgArchive();
			// No field keeps the presenter; the test reaches it only through the view's controls
			// and events.
			new ArchivePresenter(m_dialog.GetArchiveView(), m_model, new DlgArchiveConfirm(), new DlgArchiveProgress(), m_shower,
				HelpHelper.CreateHelpEvent(typeof(DBatMain), m_dialog, "DAT_06.htm"));
			// Show rather than a modal call lets the test thread go on. DoEvents lets the dialog
			// load and the view fill before the test reads it.
			m_dialog.Show();
			Application.DoEvents();
			return m_dialog.GetArchiveView();
		}

		/// <summary>
		/// Clicks Archive Sheets and Optimize Database Now and answers the confirmation. A progress
		/// dialog still shown after 10 s is closed, and a window thread still blocked after 20 s is
		/// interrupted: either fails the test instead of hanging it.
		/// </summary>
		private void ArchiveNow(Action<DlgArchiveConfirm> answer)
		{
			// bStuck is set by the watchdog on this thread. bClicking is read by the thread timer
			// on a pool thread, so both are guarded by a lock on window.
			bool bStuck = false, bClicking = true;
			// Kept for the thread timer's callback, which runs elsewhere and must interrupt this
			// thread.
			Thread window = Thread.CurrentThread;
			// The usings are disposed in reverse order, so the thread timer stops first. A
			// callback that is already running is kept harmless by bClicking.
			using (Dialogs.When(answer))
			using (var watchdog = new System.Windows.Forms.Timer { Interval = 10000 })
			using (new System.Threading.Timer(state => { lock (window) if (bClicking) window.Interrupt(); }, null, 20000, Timeout.Infinite))
			{
				// A Windows Forms timer ticks only while this thread pumps messages. It can
				// therefore close a progress dialog left open during the click, but not free a
				// thread that is blocked; that case falls to the thread timer.
				watchdog.Tick += delegate
				{
					watchdog.Stop();
					// ToList copies the open forms first, because closing a form changes
					// Application.OpenForms during enumeration.
					foreach (DlgArchiveProgress progress in Application.OpenForms.OfType<DlgArchiveProgress>().Where(f => f.Visible).ToList())
					{
						bStuck = true;
						progress.Close();
					}
				};
				watchdog.Start();
				try
				{
					// An interrupt delivered while this thread is blocked in a wait surfaces here
					// as ThreadInterruptedException.
					Click("m_btnArchiveAndOptimize");
				}
				catch (ThreadInterruptedException)
				{
					Assert.True(false, "Deadlock: the window's thread waits for the archive thread, which waits for the window's thread.");
				}
				finally
				{
					// Cleared under the lock, so a late timer callback cannot interrupt the thread
					// after the click has returned.
					lock (window) bClicking = false;
				}
			}
			Assert.False(bStuck, "The progress dialog did not close by itself.");
		}

		private Control Find(string strName)
		{
			return Dialogs.Find<Control>(m_dialog, strName);
		}

		private void Click(string strButton)
		{
			Dialogs.Click(m_dialog, strButton);
			// DoEvents runs the work that the click queued before the test checks its effects.
			Application.DoEvents();
		}

		private void Check(string strRadioButton)
		{
			// PerformClick goes through the radio button's Click, so the view raises its mode
			// events just as for a user.
			Dialogs.Find<RadioButton>(m_dialog, strRadioButton).PerformClick();
			Application.DoEvents();
		}

		/// <summary>
		/// Whether the options panel and the sheet-age panel inside it can be used.
		/// </summary>
		private bool[] Panels()
		{
			return new[] { Find("m_pnlArchiveOptions").Enabled, Find("m_pnlOptimizeSheetsOptions").Enabled };
		}

		/// <summary>
		/// Mode, frequency, sheet age, next check and folder as stored.
		/// </summary>
		private static object[] Stored()
		{
			// A fresh connection per call sees what the dialog has committed. The first row's
			// columns are in the order of the saved arrays.
			using (SqlConnection connection = TestDatabase.Open("ATSII"))
			using (var command = new SqlCommand("SELECT AutoArchiveMode, CheckMonthlyFrequency, DeleteSheetAgeMonths, NextArchiveCheckDateTime, ArchivePath FROM ArchiveOptions", connection))
			using (SqlDataReader reader = command.ExecuteReader())
			{
				reader.Read();
				var values = new object[5];
				reader.GetValues(values);
				return values;
			}
		}

		public void Dispose()
		{
			if (m_dialog != null)
			{
				m_dialog.Dispose();
			}
			// The folder is removed with its contents, since a Yes answer leaves a backup file in
			// it.
			if (Directory.Exists(m_strFolder))
			{
				Directory.Delete(m_strFolder, true);
			}
		}

		/// <summary>
		/// A TestShower whose folder dialog answers m_strFolder.
		/// </summary>
		private class FolderShower : TestShower
		{
			public string m_strFolder;

			public FolderShower() : base(null)
			{
			}

			/// <summary>
			/// Ignores rootFolder and returns whatever the test set last.
			/// </summary>
			public override string PopupFolderDialog(Environment.SpecialFolder rootFolder)
			{
				return m_strFolder;
			}
		}
	}
}
