// Stand-in for the maker's XRite utility library: the program's log file.
using System;
using System.IO;

namespace XRite.Utility.Logging
{
	/// <summary>
	/// Appends to [directory]/[application].log between TurnOnLogger and TurnOffLogger; calls
	/// while it is off do nothing.
	/// </summary>
	public static class ATSIIScanLogger
	{
		private static StreamWriter m_writer;

		public static void TurnOnLogger(string strLogDirectory, string strApplicationName)
		{
			m_writer = new StreamWriter(Path.Combine(strLogDirectory, strApplicationName + ".log"), true);
			m_writer.AutoFlush = true;
		}

		public static void TurnOffLogger()
		{
			if (m_writer == null)
				return;
			m_writer.Dispose();
			m_writer = null;
		}

		public static void LogException(string strMessage, Exception e)
		{
			if (m_writer == null)
				return;
			m_writer.WriteLine("{0:yyyy-MM-dd HH:mm:ss} {1}: {2}", DateTime.Now, strMessage, e);
		}
	}
}
