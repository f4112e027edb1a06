// Stand-in for the maker's XRite data transfer library: ImportExportTest.ProgressChangedArgs, the
// argument of DataTransferModel.ProgressChanged.
using System;

namespace ImportExportTest
{
    public class ProgressChangedArgs : EventArgs
    {
        private readonly double m_dProgress;
        private readonly string m_strMessage;

        /// <param name="dProgress">percent done, 0 to 100</param>
        public ProgressChangedArgs(double dProgress, string strMessage)
        {
            m_dProgress = dProgress;
            m_strMessage = strMessage;
        }

        public double Progress
        {
            get { return m_dProgress; }
        }

        public string Message
        {
            get { return m_strMessage; }
        }
    }
}
