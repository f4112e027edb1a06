using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using ATSIICore.Password;
using DBat.Password;
using Xunit;

namespace DBat.Tests
{
	/// <summary>
	/// The database password: Connect's sign-in (J3) and the change from the sign-in dialog (J4),
	/// with the real dialogs against the stand-in.
	/// </summary>
	public class PasswordTests
	{
		private readonly TestShower m_shower = new TestShower(null);

		[Fact]
		public void ConnectRefusesAWrongPasswordAndListsTheProjectsAfterTheRightOne()
		{
			using (var app = new TestApp())
			{
				TestDatabase.Scalar("UPDATE DatabasePassword SET Password = @p0", "pw");
				bool bStayed = false;
				using (Dialogs.When<DlgEnterPassword>(dialog =>
				{
					Submit(dialog, "wrong");
					bStayed = dialog.Visible;
					Submit(dialog, "pw");
				}))
				{
					app.ScanAndConnect();
				}

				Assert.True(bStayed);
				Assert.Equal(new[] { "The password is incorrect." }, app.m_shower.m_errors);
				Assert.Equal(new[] { "Labels", "Packaging" }, app.Items("m_lbProjects"));
			}
		}

		[Theory]
		[InlineData(null, true)]
		[InlineData("pw", false)]
		public void OnlyAStoredPasswordShowsTheDialogAndClosingItFailsTheSignIn(string strStored, bool bSignedIn)
		{
			bool bShown = false;
			using (Dialogs.When<DlgEnterPassword>(dialog =>
			{
				bShown = true;
				dialog.Close();
			}))
			{
				Assert.Equal(bSignedIn, SignIn(strStored));
			}
			Assert.Equal(strStored != null, bShown);
		}

		[Theory]
		[InlineData("wrong", "new", "new", "The old password is incorrect.")]
		[InlineData("pw", "new", "other", "The new passwords do not match.")]
		public void AChangeWithAWrongOldPasswordOrAMismatchedRepeatIsRefused(string strOld, string strNew, string strRepeat, string strError)
		{
			bool bStayed = false;
			using (Dialogs.When<DlgEnterPassword>(enter => Change(enter, strOld, strNew, strRepeat, change =>
			{
				bStayed = change.Visible;
				Dialogs.Click(change, "m_btnCancel");
			}, () => enter.Close())))
			{
				Assert.False(SignIn("pw"));
			}

			Assert.True(bStayed);
			Assert.Equal(new[] { strError }, m_shower.m_errors);
			Assert.Equal("pw", TestDatabase.Scalar("SELECT Password FROM DatabasePassword"));
		}

		[Fact]
		public void AChangeStoresTheNewPasswordWhichTheSignInThenNeeds()
		{
			using (Dialogs.When<DlgEnterPassword>(enter => Change(enter, "pw", "new", "new", change => { }, () =>
			{
				Submit(enter, "pw");
				Submit(enter, "new");
			})))
			{
				Assert.True(SignIn("pw"));
			}

			Assert.Equal("new", TestDatabase.Scalar("SELECT Password FROM DatabasePassword"));
			Assert.Equal(new[] { "The password is incorrect." }, m_shower.m_errors);
		}

		/// <summary>
		/// Signs in as Connect does, on the ATSII database with strStored as its password.
		/// </summary>
		private bool SignIn(string strStored)
		{
			TestDatabase.Reset();
			if (strStored != null)
			{
				TestDatabase.Scalar("UPDATE DatabasePassword SET Password = @p0", strStored);
			}
			using (SqlConnection connection = TestDatabase.Open("ATSII"))
			{
				return ATSIICore.ATSIIAppsHelper.Authenticate(null, new DlgChangedPassword(), new DlgEnterPassword(),
					new PasswordDataSourceFactory(connection), m_shower, null);
			}
		}

		private static void Submit(DlgEnterPassword dialog, string strPassword)
		{
			Dialogs.Find<TextBox>(dialog, "m_txtPwd").Text = strPassword;
			Dialogs.Click(dialog, "m_btnSubmit");
		}

		/// <summary>
		/// Clicks Change Password, types the three passwords in the change dialog and clicks OK, then
		/// hands that dialog to afterOK; once it has closed, runs thenOnEnter on the sign-in dialog.
		/// The click goes through BeginInvoke, so the timer's Tick returns before the nested dialog.
		/// </summary>
		private static void Change(DlgEnterPassword enter, string strOld, string strNew, string strRepeat,
			Action<DlgChangedPassword> afterOK, Action thenOnEnter)
		{
			Dialogs.When<DlgChangedPassword>(change =>
			{
				Dialogs.Find<TextBox>(change, "m_txtOldPwd").Text = strOld;
				Dialogs.Find<TextBox>(change, "m_txtNewPwd").Text = strNew;
				Dialogs.Find<TextBox>(change, "m_txtRepeatPwd").Text = strRepeat;
				Dialogs.Click(change, "m_btnOK");
				afterOK(change);
			});
			enter.BeginInvoke(new MethodInvoker(() =>
			{
				Dialogs.Click(enter, "m_btnChangePwd");
				thenOnEnter();
			}));
		}
	}
}
