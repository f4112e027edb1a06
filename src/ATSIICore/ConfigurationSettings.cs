/*
 * Answers whether the program runs density only, read from the "DensityOnly" setting of
 * App.config; the factory returns this same reader whatever application type it is given.
 */
using System.Configuration;
using XRite.Utility.Application;

namespace ATSIICore
{
    public interface IConfigurationSettings
    {
        bool IsDensityOnly();
    }

    public static class ConfigurationSettingsFactory
    {
        public static IConfigurationSettings GetConfigurationSettings(EApplicationType applicationType)
        {
            return new AppConfigConfigurationSettings();
        }

        /// <summary>
        /// Reads the settings from the program's settings file (App.config).
        /// </summary>
        private class AppConfigConfigurationSettings : IConfigurationSettings
        {
            private const string DENSITY_ONLY_KEY = "DensityOnly";

            public bool IsDensityOnly()
            {
                string strValue = ConfigurationManager.AppSettings[DENSITY_ONLY_KEY];
                // A missing key gives false; any other value must parse as a boolean, such as
                // "True", or bool.Parse throws FormatException.
                return strValue != null && bool.Parse(strValue);
            }
        }
    }
}
