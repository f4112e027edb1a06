using System.Configuration;

namespace ATSIICore
{
    /// <summary>
    /// Whether this installation is a Belrero application, from the "BelreroApplication" setting
    /// of the program's settings file; false when it is not set.
    /// </summary>
    public class BelreroApplicationLevel
    {
        private const string BELRERO_APPLICATION_KEY = "BelreroApplication";

        public bool IsBelreroApplication
        {
            get
            {
                string strValue = ConfigurationManager.AppSettings[BELRERO_APPLICATION_KEY];
                return strValue != null && bool.Parse(strValue);
            }
        }
    }
}
