using XRite.Utility.Application;

namespace ATSIICore
{
    public static class ATSIIConstants
    {
        public const string DEFAULT_DATABASE_SERVER_INSTANCE = "ATSII";

        /// <summary>
        /// The SQL Server instance that holds the application's database; the same for every
        /// application type.
        /// </summary>
        public static string GetDefaultDatabaseServerInstance(EApplicationType applicationType)
        {
            return DEFAULT_DATABASE_SERVER_INSTANCE;
        }
    }
}
