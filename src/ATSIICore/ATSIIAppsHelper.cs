using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Globalization;
using System.Threading;
using XRite.Localization;
using XRite.Utility.Application;

namespace ATSIICore
{
    /// <summary>
    /// Start-up and connection helpers shared by the ATSII applications.
    /// </summary>
    public static partial class ATSIIAppsHelper
    {
        #region Constants

        private const string DEFAULT_DATABASE_NAME = "ATSII";
        private const string SQL_SERVER_PORT_KEY = "SqlServerPort";
        private const int DEFAULT_SQL_SERVER_PORT = 1433;

        #endregion

        /// <summary>
        /// The application mode set by UpdateApplicationMode; connections carry it as their
        /// application name.
        /// </summary>
        private static EApplicationType m_applicationType = EApplicationType.ATSII;

        #region Culture

        /// <summary>
        /// Applies the culture named in ATS2.ini to the culture manager and the current thread;
        /// without one the current culture stays.
        /// </summary>
        public static void LoadCultureSettings(ATS2IniFile ats2IniFile)
        {
            string strCultureName = ats2IniFile.GetCultureName();
            if (string.IsNullOrEmpty(strCultureName))
                return;

            CultureInfo culture = new CultureInfo(strCultureName);
            CultureManager.Culture = culture;
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }

        #endregion

        #region Connection

        public static void UpdateApplicationMode(EApplicationType applicationType)
        {
            m_applicationType = applicationType;
        }

        /// <summary>
        /// The connection string for the ATSII database on strDataSource ("server\instance").
        /// </summary>
        public static string CreateConnectionString(string strDataSource)
        {
            return CreateConnectionString(strDataSource, DEFAULT_DATABASE_NAME);
        }

        /// <summary>
        /// The connection string for strDatabaseName on strDataSource ("server\instance"), signed
        /// in as the user who runs the program. The port from the "SqlServerPort" setting is
        /// appended, because Mono's SqlClient can't resolve a named instance. Connections are not
        /// pooled, so closing one ends its server session.
        /// </summary>
        public static string CreateConnectionString(string strDataSource, string strDatabaseName)
        {
            string strPort = ConfigurationManager.AppSettings[SQL_SERVER_PORT_KEY];
            int iPort = strPort == null ? DEFAULT_SQL_SERVER_PORT : int.Parse(strPort, CultureInfo.InvariantCulture);

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = strDataSource + "," + iPort.ToString(CultureInfo.InvariantCulture);
            builder.InitialCatalog = strDatabaseName;
            builder.UserID = Environment.UserName;
            builder.Password = "";
            builder.Pooling = false;
            builder.ApplicationName = m_applicationType.ToString();
            return builder.ConnectionString;
        }

        #endregion
    }
}
