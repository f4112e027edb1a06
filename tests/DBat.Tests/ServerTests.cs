/*
 * Tests the server panel of the main window through TestApp. Scanning a host fills the instance
 * list and moves the enabled button from Scan to Connect. A host that does not answer leaves Scan
 * enabled with one recorded error. After connecting, the machine's accounts can be listed, added
 * as logins and removed again. It also checks which SqlServerService names give an instance name
 * and which throw.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using XRite.Utility.DB;
using Xunit;

namespace DBat.Tests
{
	public class ServerTests
	{
		/// <summary>
		/// An account expected on the localhost machine, written in the SERVER\account form that
		/// the user list uses.
		/// </summary>
		private const string NT_USER = @"localhost\nobody";

		[Fact]
		public void ScanListsTheInstanceAndEnablesConnect()
		{
			using (var app = new TestApp())
			{
				app.Find<ComboBox>("m_cbServer").Text = TestApp.SERVER;
				app.Click("m_btnScan");

				Assert.Empty(app.m_shower.m_errors);
				Assert.Contains(TestApp.INSTANCE, app.Find<ComboBox>("m_cbSqlServers").Items.Cast<object>().Select(o => o.ToString()));
				Assert.True(app.Find<Button>("m_btnConnect").Enabled);
				Assert.False(app.Find<Button>("m_btnScan").Enabled);
			}
		}

		[Fact]
		public void ScanOfAServerThatDoesNotAnswerShowsTheErrorAndKeepsTheServerPanel()
		{
			using (var app = new TestApp())
			{
				// Names under the .invalid domain never resolve, so the scan has to fail and
				// record exactly one error.
				app.Find<ComboBox>("m_cbServer").Text = "nohost.invalid";
				app.Click("m_btnScan");

				Assert.Single(app.m_shower.m_errors);
				Assert.True(app.Find<Button>("m_btnScan").Enabled);
				Assert.False(app.Find<Button>("m_btnConnect").Enabled);
			}
		}

		[Theory]
		[InlineData("MSSQLSERVER", "MSSQLSERVER")]
		[InlineData("MSSQL$ATSII", "ATSII")]
		public void SqlServerServiceNamesGiveTheirInstance(string strServiceName, string strInstanceName)
		{
			Assert.Equal(strInstanceName, new SqlServerService(strServiceName).InstanceName);
		}

		[Theory]
		[InlineData("SQLBrowser")]
		[InlineData("SQLAgent$ATSII")]
		[InlineData("MSSQLFDLauncher")]
		public void OtherServiceNamesAreRefused(string strServiceName)
		{
			// Services of other kinds are refused by the constructor with an ApplicationException.
			Assert.Throws<ApplicationException>(() => new SqlServerService(strServiceName));
		}

		[Fact]
		public void RefreshUsersListsTheMachinesAccountsAndEnablesAdd()
		{
			using (var app = new TestApp())
			{
				app.ScanAndConnect();
				app.Click("m_btnRefreshUsers");

				Assert.Empty(app.m_shower.m_errors);
				string[] users = app.Items("m_lbNTUsers");
				Assert.Contains(NT_USER, users);
				Assert.All(users, u => Assert.StartsWith(TestApp.SERVER + @"\", u));
				Assert.True(app.Find<Button>("m_btnAddUser").Enabled);
			}
		}

		[Fact]
		public void AddedUserIsListedAmongTheLoginsUntilRemoved()
		{
			using (var app = new TestApp())
			{
				app.ScanAndConnect();
				app.Click("m_btnRefreshUsers");
				app.Find<ListBox>("m_lbNTUsers").SelectedItem = NT_USER;
				app.Click("m_btnAddUser");

				Assert.Empty(app.m_shower.m_errors);
				Assert.Contains(NT_USER, app.Items("m_lbLogins"));

				// Adding the same selected user a second time is refused, with a single error
				// saying the login already exists.
				app.Click("m_btnAddUser");
				Assert.Contains("already exists", Assert.Single(app.m_shower.m_errors));

				app.Find<ListBox>("m_lbLogins").SelectedItem = NT_USER;
				app.Click("m_btnRemoveUser");
				// Still one error, so the removal itself recorded none.
				Assert.Single(app.m_shower.m_errors);
				Assert.DoesNotContain(NT_USER, app.Items("m_lbLogins"));
			}
		}
	}
}
