/*
 * Tests the job and project delete controllers directly, using recording views and a recording
 * data source instead of the window. Each test builds a controller on the shared fields and fires
 * the view's delete event. It then compares the questions asked, the locks taken, the job IDs
 * deleted and the progress lines with fixed lists. JobListFromDBMock offers two projects and the
 * same three job names for any project.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ATSIICore.Jobs;
using Xunit;

namespace DBat.Tests
{
	/// <summary>
	/// Deleting jobs and projects (J6) through the controllers with the first-commit test doubles.
	/// </summary>
	public class ManageJobsControllerTests
	{
		/// <summary>
		/// The same three names for each project give the project test six jobs.
		/// </summary>
		private readonly JobListFromDBMock m_jobList = new JobListFromDBMock
		{
			m_CurrentProjects = new[] { "Labels", "Packaging" },
			m_GetJobNamesForProject_arrJobNames = new[] { "A", "B", "C" }
		};
		private readonly JobDataSource m_dataSource = new JobDataSource();
		private readonly TestShower m_shower = new TestShower(null);
		private readonly ManageCurrentJobsViewMock m_jobsView = new ManageCurrentJobsViewMock();
		private readonly ProjectsView m_projectsView = new ProjectsView();
		private readonly MainView m_mainView = new MainView();
		private readonly ManageJobsModel m_model = new ManageJobsModel();
		/// <summary>
		/// Counts how often either controller raises eStartEvent.
		/// </summary>
		private int m_iStarts;

		[Fact]
		public void DeletingJobsLocksAndDeletesEachSelectedJobWithProgress()
		{
			bool bReloaded = false;
			// Indices 0 and 2 of the job names are A and C.
			CreateJobsController(0, 2).ReloadProjectsEvent += () => bReloaded = true;
			m_shower.m_bPopupYesNoMessageBox = true;
			m_jobsView.FireeDeleteJobsEvent();

			Assert.Equal(new[] { "Packaging - A", "Packaging - C" }, m_shower.m_PopupYesNoMessageBox_arrJobDesc);
			Assert.Equal(new[] { "Packaging - A", "Packaging - C" }, m_dataSource.m_locked);
			Assert.Equal(new object[] { 1, 2 }, m_dataSource.m_DeleteJob_arrJobID.ToArray());
			// Progress is the share of jobs done: with two jobs, 0 before A, 50 after A and again
			// before C, 100 after C, then 0 with an empty message.
			Assert.Equal(new[] { "0 Deleting job A", "50 Successfully deleted job A", "50 Deleting job C", "100 Successfully deleted job C", "0 " },
				m_mainView.m_progress);
			Assert.True(bReloaded);
		}

		[Fact]
		public void DeclinedDeletesDoNothing()
		{
			// No Yes answer is set, so both questions are declined. m_iStarts staying 0 shows that
			// neither controller started.
			CreateJobsController(0);
			m_jobsView.FireeDeleteJobsEvent();
			Assert.True(m_shower.m_bPopupYesNoMessageBoxCalled);
			m_shower.m_bPopupYesNoMessageBoxCalled = false;
			CreateProjectsController(0);
			m_projectsView.m_deleteProject();
			Assert.True(m_shower.m_bPopupYesNoMessageBoxCalled);

			Assert.Equal(0, m_iStarts);
			Assert.Empty(m_dataSource.m_locked);
			Assert.Empty(m_dataSource.m_DeleteJob_arrJobID);
		}

		[Fact]
		public void AnErrorOnOneJobIsShownAndTheOthersAreDeleted()
		{
			// DeleteJob throws for ID 1 before reaching base, so only 2 and 3 are recorded, and
			// the exception's message becomes the one error shown.
			m_dataSource.m_iFailingJobID = 1;
			CreateJobsController(0, 1, 2);
			m_shower.m_bPopupYesNoMessageBox = true;
			m_jobsView.FireeDeleteJobsEvent();

			Assert.Equal(new object[] { 2, 3 }, m_dataSource.m_DeleteJob_arrJobID.ToArray());
			Assert.StartsWith("Job 1 can't be deleted", Assert.Single(m_shower.m_errors));
		}

		[Fact]
		public void DeletingProjectsDeletesEveryJobOfEachAndReloadsTheProjects()
		{
			CreateProjectsController(0, 1);
			m_shower.m_bPopupYesNoMessageBox = true;
			m_projectsView.m_deleteProject();

			Assert.Equal(new[] { "Labels - A", "Labels - B", "Labels - C", "Packaging - A", "Packaging - B", "Packaging - C" },
				m_shower.m_PopupYesNoMessageBox_arrJobDesc);
			Assert.Equal(m_shower.m_PopupYesNoMessageBox_arrJobDesc, m_dataSource.m_locked);
			Assert.Equal(new object[] { 1, 2, 3, 4, 5, 6 }, m_dataSource.m_DeleteJob_arrJobID.ToArray());
			// Per project: two projects make the steps 0, 50, 50, 100, then the reset to 0.
			Assert.Equal(new[] { "0 Deleting project Labels", "50 Successfully deleted project Labels", "50 Deleting project Packaging",
				"100 Successfully deleted project Packaging", "0 " }, m_mainView.m_progress);
			Assert.True(m_jobList.m_bIsReloadCalled);
			Assert.Equal(m_jobList.m_CurrentProjects, m_projectsView.m_arrProjects);
		}

		/// <summary>
		/// Packaging selected, then the jobs at the given indices.
		/// </summary>
		private ManageCurrentJobsController CreateJobsController(params int[] arrJobs)
		{
			// Index 1 is Packaging.
			m_model.SelectedProjectIndices = new[] { 1 };
			var controller = new ManageCurrentJobsController(m_jobList, m_dataSource, m_shower, m_jobsView, null, m_model, m_mainView);
			// Counts each start and returns true.
			controller.eStartEvent += () => ++m_iStarts > 0;
			m_jobsView.FireJobsSelectedEvent(arrJobs);
			return controller;
		}

		private void CreateProjectsController(params int[] arrProjects)
		{
			m_model.SelectedProjectIndices = arrProjects;
			new ManageProjectsController(m_jobList, m_dataSource, m_shower, m_projectsView, m_model, m_mainView).eStartEvent += () => ++m_iStarts > 0;
		}

		/// <summary>
		/// Looks each job up by name, records each lock, and fails to delete the job m_iFailingJobID.
		/// </summary>
		private class JobDataSource : DBJobDataSourceMock
		{
			public readonly List<string> m_locked = new List<string>();
			public int m_iFailingJobID;

			public override IJobInfoDB GetIJobInfo(string strJobName, string strProjectName)
			{
				return new JobInfo(0, strJobName, strProjectName);
			}

			public override void LockJob(IJobInfoDB job)
			{
				// Recorded as "project - job", the same form as the confirmation list, so test
				// lines can compare the two directly.
				m_locked.Add(job.GetProjectName() + " - " + job.GetJobName());
			}

			public override void DeleteJob(int iJobID)
			{
				if (iJobID == m_iFailingJobID)
				{
					throw new ApplicationException("Job " + iJobID + " can't be deleted");
				}
				base.DeleteJob(iJobID);
			}
		}

		private class ProjectsView : IManageProjectsView
		{
			/// <summary>
			/// The controller registers its delete handler here; calling it plays the button.
			/// </summary>
			public DeleteProject m_deleteProject;
			public string[] m_arrProjects;

			public void AddRefreshProjectsListener(RefreshProjects ev) { }
			public void AddProjectSelectedListener(ProjectSelected ev) { }
			public void AddDeleteProjectListener(DeleteProject ev) { m_deleteProject = ev; }
			public bool ProjectDeleteEnabled { get; set; }
			/// <summary>
			/// Keeps the names the controller reloads with, for comparison with the mock's
			/// projects.
			/// </summary>
			public void ReloadProjects(string[] arrProjectNames, string strProjectToSelect) { m_arrProjects = arrProjectNames; }
			public void SetJobControlsEnabled(bool bEnabled) { }
		}

		/// <summary>
		/// Records each progress step as "percent message".
		/// </summary>
		private class MainView : IMainView
		{
			public readonly List<string> m_progress = new List<string>();

			public Cursor Cursor { get; set; }

			public void UpdateProgress(int progress, string message)
			{
				m_progress.Add(progress + " " + message);
			}
		}
	}
}
