using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DBat.Tests
{
	public class StartTests
	{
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
	}
}
