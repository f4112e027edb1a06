// Stand-in for the maker's XRite utility library: starting named background threads.
using System.Globalization;
using System.Threading;

namespace XRite.Utility.Threading
{
	public static class ThreadUtility
	{
		/// <summary>
		/// Starts a named background thread running start and returns it.
		/// </summary>
		public static Thread CreateAndStartThread(ThreadStart start, string strName)
		{
			Thread thread = new Thread(start);
			thread.Name = strName;
			thread.IsBackground = true;
			thread.Start();
			return thread;
		}
	}

	public static class ThreadUtilityLocalCulture
	{
		/// <summary>
		/// As ThreadUtility, with the thread's CurrentCulture and CurrentUICulture set to culture.
		/// </summary>
		public static Thread CreateAndStartThread(ThreadStart start, string strName, CultureInfo culture)
		{
			return ThreadUtility.CreateAndStartThread(delegate()
			{
				Thread.CurrentThread.CurrentCulture = culture;
				Thread.CurrentThread.CurrentUICulture = culture;
				start();
			}, strName);
		}
	}
}
