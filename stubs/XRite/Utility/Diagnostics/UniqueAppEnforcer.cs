// Stand-in for the maker's XRite utility library: one running instance of the program.
using System;
using System.IO;
using System.Reflection;

namespace XRite.Utility.Diagnostics
{
	public static class UniqueAppEnforcer
	{
		/// <summary>
		/// Held open, unshared and locked, for the life of the process.
		/// </summary>
		private static FileStream m_lockFile;

		/// <summary>
		/// Takes the program's lock file in the temp folder; exits the process when another
		/// process holds it.
		/// </summary>
		public static void BringOtherToFrontAndExitIfNotUnique()
		{
			if (m_lockFile != null)
				return;
			string strPath = Path.Combine(Path.GetTempPath(), AppDomain.CurrentDomain.FriendlyName + ".lock");
			try
			{
				m_lockFile = new FileStream(strPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
				// Mono keeps FileShare.None within the process; the byte lock keeps out the others.
				m_lockFile.Lock(0, 1);
			}
			catch (IOException)
			{
				Environment.Exit(0);
			}
		}
	}
}
