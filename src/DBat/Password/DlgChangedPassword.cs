using System.Windows.Forms;
using ATSIICore.Password;

namespace DBat.Password
{
	public class DlgChangedPassword : System.Windows.Forms.Form, IChangePasswordView
	{
	}
}
