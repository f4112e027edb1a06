// Stand-in for the maker's XRite utility library: runs code on the thread that created a control.
using System.Windows.Forms;

namespace XRite.Utility
{
	public static class SynchronizedInvokeHelper
	{
		/// <summary>
		/// Invokes the method on the control's creating thread when called from another thread;
		/// runs it directly when the control is null or has no handle yet.
		/// </summary>
		public static void ExecuteOnCreateThread(this Control control, MethodInvoker method)
		{
			if (control != null && control.IsHandleCreated && control.InvokeRequired)
				control.Invoke(method);
			else
				method();
		}
	}
}
