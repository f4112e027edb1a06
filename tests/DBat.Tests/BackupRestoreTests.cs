/*
 * Backs up and restores the connected database through the main window's backup box and buttons,
 * and checks the file names the window refuses. Each test gets a scanned, connected TestApp whose
 * shower records messages and errors and gives a preset Yes/No answer. The failing-disk test
 * builds the window with an SMOServer whose Backup throws. Each test deletes its backup file in
 * finally, so a failed run leaves nothing behind for the next one.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using XRite.Utility.Database;
using XRite.Utility.PercentComplete;
using Xunit;

namespace DBat.Tests
{
	public class BackupRestoreTests
	{
		private const string BACKUP = "DBatTestsBackup.bak";

		[Fact]
		public void BackupThenRestoreBringsBackADeletedJob()
		{
			using (var app = new TestApp())
			{
				string strPath = Path.Combine(app.m_strBackupDirectory, BACKUP);
				try
				{
					app.ScanAndConnect();
					app.Find<ComboBox>("m_cbBackupFile").Text = BACKUP;
					app.Click("m_btnBackup");

					Assert.Empty(app.m_shower.m_errors);
					Assert.True(File.Exists(strPath));
					Assert.Contains(BACKUP, app.Find<ComboBox>("m_cbBackupFile").Items.Cast<object>().Select(o => o.ToString()));

					// Backing up to an existing name must ask first; the question is the first
					// recorded message.
					app.m_shower.m_bPopupYesNoMessageBox = true;
					app.m_shower.m_messages.Clear();
					app.Click("m_btnBackup");
					Assert.Contains("already exists", app.m_shower.m_messages.First());

					// Deleting job 2 leaves Packaging with only Cereal Box, so seeing Soap Wrapper
					// again proves the restore.
					TestDatabase.Scalar("DELETE FROM Sheets WHERE JobID = @p0", 2);
					TestDatabase.Scalar("DELETE FROM Jobs WHERE JobID = @p0", 2);
					app.Click("m_btnRefreshProject");
					app.SelectProject("Packaging");
					Assert.Equal(new[] { "Cereal Box" }, app.Items("m_lbJobs"));

					app.Find<ComboBox>("m_cbBackupFile").Text = BACKUP;
					app.Click("m_btnRestore");

					Assert.Empty(app.m_shower.m_errors);
					Assert.Equal(new[] { "Cereal Box", "Soap Wrapper" }, app.Items("m_lbJobs"));
				}
				finally
				{
					File.Delete(strPath);
				}
			}
		}

		[Fact]
		public void AnOverwriteWhoseBackupFailsKeepsTheOldFile()
		{
			// TestApp builds its server from this factory with the window's PercentCompleteModel.
			using (var app = new TestApp(pcModel => new FailingBackupServer(pcModel)))
			{
				string strPath = Path.Combine(app.m_strBackupDirectory, BACKUP);
				try
				{
					app.ScanAndConnect();
					// Known bytes show afterwards whether the old file was overwritten.
					File.WriteAllBytes(strPath, new byte[] { 1, 2, 3 });
					// Yes to the overwrite question, so that the failing Backup is actually
					// reached.
					app.m_shower.m_bPopupYesNoMessageBox = true;
					app.Find<ComboBox>("m_cbBackupFile").Text = BACKUP;
					app.Click("m_btnBackup");

					Assert.Equal(FailingBackupServer.DISK_FULL, Assert.Single(app.m_shower.m_errors));
					Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(strPath));
				}
				finally
				{
					File.Delete(strPath);
				}
			}
		}

		/// <summary>
		/// Each row expects exactly one error or message containing the text. The Yes answer keeps
		/// a refused overwrite from being mistaken for a name check.
		/// </summary>
		[Theory]
		[InlineData("m_btnBackup", "a.b.bak", "has multiple .'s")]
		[InlineData("m_btnBackup", "x.txt", "must end with [.bak]")]
		[InlineData("m_btnBackup", "", "cannot be empty")]
		[InlineData("m_btnBackup", "dir/x.bak", "must not have single or multiple [\\] or [/]")]
		[InlineData("m_btnRestore", "x.txt", "must end with [.bak]")]
		[InlineData("m_btnBackup", "DefaultDatabase.bak", "is protected")]
		[InlineData("m_btnRestore", "DBatTestsMissing.bak", "File does not exist")]
		public void RefusedBackupFileNamesSayWhy(string strButton, string strFileName, string strMessage)
		{
			using (var app = new TestApp())
			{
				app.ScanAndConnect();
				app.m_shower.m_messages.Clear();
				app.m_shower.m_bPopupYesNoMessageBox = true;
				app.Find<ComboBox>("m_cbBackupFile").Text = strFileName;
				app.Click(strButton);

				Assert.Contains(strMessage, Assert.Single(app.m_shower.m_errors.Concat(app.m_shower.m_messages)));
			}
		}

		/// <summary>
		/// The SQL Server as it is when its disk is full: every backup fails.
		/// </summary>
		private class FailingBackupServer : SMOServer
		{
			public const string DISK_FULL = "There is not enough space on the disk.";

			public FailingBackupServer(PercentCompleteModel pcModel) : base(pcModel)
			{
			}

			public override void Backup(string strDatabaseName, string strFullPath)
			{
				throw new IOException(DISK_FULL);
			}
		}
	}
}
