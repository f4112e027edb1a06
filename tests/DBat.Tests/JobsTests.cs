/*
 * Exercises projects and jobs through the main window's own controls: selecting, refreshing,
 * deleting, exporting and importing, then checks the database with SQL. Connect opens a scanned,
 * connected TestApp and selects a project and jobs by index. The shower's preset Yes/No answer and
 * file paths take the place of the user's choices. The reset data has Labels with Wine Label and
 * Packaging with Cereal Box and Soap Wrapper: three jobs and four sheets.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace DBat.Tests
{
	/// <summary>
	/// Projects and jobs (J5 to J8) through the window's own controls against the stand-in.
	/// </summary>
	public class JobsTests
	{
		[Fact]
		public void OneSelectedProjectListsItsJobsAndSeveralDisableTheJobControls()
		{
			using (TestApp app = Connect("Labels", 0))
			{
				Assert.Equal(new[] { "Wine Label" }, app.Items("m_lbJobs"));
				Assert.True(app.Find<ListBox>("m_lbJobs").Enabled && app.Find<Button>("m_btnExport").Enabled && app.Find<Button>("m_btnDeleteJobs").Enabled);

				// Adding index 1 to the selection makes two projects selected, which must empty
				// and disable the job list and its buttons.
				app.Find<ListBox>("m_lbProjects").SetSelected(1, true);
				Application.DoEvents();

				Assert.Empty(app.Items("m_lbJobs"));
				Assert.False(app.Find<ListBox>("m_lbJobs").Enabled);
				Assert.False(app.Find<Button>("m_btnExport").Enabled);
				Assert.False(app.Find<Button>("m_btnDeleteJobs").Enabled);
			}
		}

		[Fact]
		public void RefreshListsAJobAddedInTheDatabase()
		{
			using (TestApp app = Connect("Labels"))
			{
				// JobID 4 follows the three jobs of the reset data, and the expected list puts
				// Beer Label first.
				TestDatabase.Scalar("INSERT INTO Jobs (JobID, ProjectName, JobName, LockedBy) VALUES (4, @p0, @p1, NULL)", "Labels", "Beer Label");
				app.Click("m_btnRefreshProject");

				Assert.Equal(new[] { "Beer Label", "Wine Label" }, app.Items("m_lbJobs"));
			}
		}

		[Fact]
		public void DeletingAJobRemovesItWithItsSheetsAndShowsTheProgress()
		{
			using (TestApp app = Connect("Packaging", 0))
			{
				// Subscribed before the click, so every progress text is captured.
				var progress = new List<string>();
				app.Find<Label>("m_lblProgress").TextChanged += (sender, e) => progress.Add(((Label)sender).Text);
				List<bool> offThread = OffThreadEnabledChanges(app);
				app.m_shower.m_bPopupYesNoMessageBox = true;
				app.Click("m_btnDeleteJobs");

				Assert.Empty(app.m_shower.m_errors);
				Assert.Empty(offThread);
				// Only the selected job, index 0, is offered for confirmation.
				Assert.Equal(new[] { "Packaging - Cereal Box" }, app.m_shower.m_PopupYesNoMessageBox_arrJobDesc);
				Assert.Contains("Deleting job Cereal Box", progress);
				Assert.Equal(new[] { "Soap Wrapper" }, app.Items("m_lbJobs"));
				// Jobs go from 3 to 2 and sheets from 4 to 2, so Cereal Box left with its two
				// sheets.
				Assert.Equal(2, Count("SELECT COUNT(*) FROM Jobs"));
				Assert.Equal(2, Count("SELECT COUNT(*) FROM Sheets"));
			}
		}

		[Fact]
		public void DeletingAProjectRemovesAllItsJobs()
		{
			using (TestApp app = Connect("Packaging"))
			{
				app.m_shower.m_bPopupYesNoMessageBox = true;
				app.Click("m_btnDeleteProject");

				Assert.Empty(app.m_shower.m_errors);
				Assert.Equal(new[] { "Packaging - Cereal Box", "Packaging - Soap Wrapper" }, app.m_shower.m_PopupYesNoMessageBox_arrJobDesc);
				Assert.Equal(new[] { "Labels" }, app.Items("m_lbProjects"));
				// What remains is the single Labels job with its one sheet.
				Assert.Equal(1, Count("SELECT COUNT(*) FROM Jobs"));
				Assert.Equal(1, Count("SELECT COUNT(*) FROM Sheets"));
			}
		}

		[Fact]
		public void AnsweringNoDeletesNothing()
		{
			// m_bPopupYesNoMessageBox is not set here, and both questions must leave every job and
			// sheet in place.
			using (TestApp app = Connect("Packaging", 0, 1))
			{
				app.Click("m_btnDeleteJobs");
				app.Click("m_btnDeleteProject");

				Assert.True(app.m_shower.m_bPopupYesNoMessageBoxCalled);
				Assert.Equal(new[] { "Cereal Box", "Soap Wrapper" }, app.Items("m_lbJobs"));
				Assert.Equal(3, Count("SELECT COUNT(*) FROM Jobs"));
				Assert.Equal(4, Count("SELECT COUNT(*) FROM Sheets"));
			}
		}

		[Fact]
		public void AnExportedJobImportsBackWithItsSheetsButNotTwice()
		{
			string strFile = Path.GetTempFileName();
			using (TestApp app = Connect("Packaging", 0))
			{
				// Taken before the export, so the import can be compared sheet by sheet.
				string[] arrSheets = Sheets("Cereal Box");
				app.m_shower.mSaveFile = strFile;
				app.Click("m_btnExport");
				// The export must leave the job unlocked.
				Assert.Equal(DBNull.Value, TestDatabase.Scalar("SELECT LockedBy FROM Jobs WHERE JobID = 1"));
				TestDatabase.Scalar("DELETE FROM Sheets WHERE JobID = 1");
				TestDatabase.Scalar("DELETE FROM Jobs WHERE JobID = 1");

				app.m_shower.mOpenFile = strFile;
				app.Click("m_btnImport");
				Assert.Empty(app.m_shower.m_errors);
				Assert.Equal(arrSheets, Sheets("Cereal Box"));
				Assert.Equal(new[] { "Cereal Box", "Soap Wrapper" }, app.Items("m_lbJobs"));

				// The same file a second time must be refused, because the job now exists again.
				app.Click("m_btnImport");
				Assert.Equal(new[] { "Job [Cereal Box] - [Packaging] already exists in the database." }, app.m_shower.m_errors);
			}
			File.Delete(strFile);
		}

		[Fact]
		public void CancelledFileDialogsChangeNothing()
		{
			using (TestApp app = Connect("Packaging", 0))
			{
				// A null path plays a cancelled dialog; both dialogs must still have been shown.
				app.m_shower.mSaveFile = null;
				app.m_shower.mOpenFile = null;
				app.Click("m_btnExport");
				app.Click("m_btnImport");

				Assert.True(app.m_shower.mSaveDialogCalled && app.m_shower.mOpenDialogCalled);
				Assert.Empty(app.m_shower.m_messages);
				Assert.Empty(app.m_shower.m_errors);
				Assert.Equal(3, Count("SELECT COUNT(*) FROM Jobs"));
			}
		}

		[Fact]
		public void ExportingTwoJobsIsRefused()
		{
			using (TestApp app = Connect("Packaging", 0, 1))
			{
				// With two jobs selected, the refusal comes before any save dialog.
				app.Click("m_btnExport");

				Assert.Equal(new[] { "Only one job can be exported at a time." }, app.m_shower.m_errors);
				Assert.False(app.m_shower.mSaveDialogCalled);
			}
		}

		[Fact]
		public void ImportingAFileThatIsNotAJobFileShowsAnError()
		{
			string strFile = Path.GetTempFileName();
			File.WriteAllText(strFile, "not a job");
			using (TestApp app = Connect("Packaging"))
			{
				app.m_shower.mOpenFile = strFile;
				app.Click("m_btnImport");

				Assert.Contains("is not a job file", Assert.Single(app.m_shower.m_errors));
				Assert.Equal(3, Count("SELECT COUNT(*) FROM Jobs"));
			}
			File.Delete(strFile);
		}

		/// <summary>
		/// Connects, selects the project and then the jobs at the given indices.
		/// </summary>
		private static TestApp Connect(string strProject, params int[] arrJobs)
		{
			var app = new TestApp();
			app.ScanAndConnect();
			app.SelectProject(strProject);
			foreach (int i in arrJobs)
			{
				app.Find<ListBox>("m_lbJobs").SetSelected(i, true);
			}
			// Lets the window react to the selections before the test reads the controls; the
			// caller disposes the app.
			Application.DoEvents();
			return app;
		}

		/// <summary>
		/// The Enabled values that the jobs control took on a thread other than the window's: the
		/// delete button runs its work on a thread of its own.
		/// </summary>
		private static List<bool> OffThreadEnabledChanges(TestApp app)
		{
			var changes = new List<bool>();
			Control jobs = app.Find<Control>("m_controlBox");
			// InvokeRequired is true only when the handler runs on a thread other than the one
			// that created the control, so only such changes are recorded.
			jobs.EnabledChanged += (sender, e) => { if (jobs.InvokeRequired) changes.Add(jobs.Enabled); };
			return changes;
		}

		private static int Count(string strSql)
		{
			return Convert.ToInt32(TestDatabase.Scalar(strSql));
		}

		/// <summary>
		/// Name, date and data of each sheet of the Packaging job.
		/// </summary>
		private static string[] Sheets(string strJob)
		{
			var sheets = new List<string>();
			using (SqlConnection connection = TestDatabase.Open("ATSII"))
			using (var command = new SqlCommand("SELECT s.SheetName, s.SheetDate, s.SheetData FROM Sheets s JOIN Jobs j ON s.JobID = j.JobID " +
				"WHERE j.ProjectName = 'Packaging' AND j.JobName = @job ORDER BY s.SheetName", connection))
			{
				command.Parameters.AddWithValue("@job", strJob);
				using (SqlDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						// The round-trip date format keeps full precision, so a time changed by
						// the import would show.
						sheets.Add(reader.GetString(0) + "|" + reader.GetDateTime(1).ToString("o") + "|" + reader.GetString(2));
					}
				}
			}
			return sheets.ToArray();
		}
	}
}
