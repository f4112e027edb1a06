using System;
using System.Configuration;
using XRite.Utility.Application;

namespace ATSIICore
{
    /// <summary>
    /// The application type this program runs as, from the "ApplicationType" setting of the
    /// program's settings file; ATSII when it is not set.
    /// </summary>
    public class ApplicationTypeModel
    {
        private const string APPLICATION_TYPE_KEY = "ApplicationType";

        public EApplicationType ApplicationType
        {
            get
            {
                string strValue = ConfigurationManager.AppSettings[APPLICATION_TYPE_KEY];
                return strValue == null ? EApplicationType.ATSII
                                        : (EApplicationType)Enum.Parse(typeof(EApplicationType), strValue, true);
            }
        }
    }
}
