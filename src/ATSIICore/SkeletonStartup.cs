// SKELETON: signatures agreed between the parts of the build; each helper moves the members it
// owns out of here into real files and deletes them from this file.
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using XRite.Utility.Application;
using XRite.Utility.IniFile;

namespace GenericGUI
{
    public interface IErrorShower
    {
        void PopupErrorMessageBox(string strMessage);
    }
}

namespace ATSIICore
{
    public class ApplicationTypeModel
    {
        public EApplicationType ApplicationType { get { throw new NotImplementedException(); } }
    }

    public class BelreroApplicationLevel
    {
    }

    public class AUIUtility
    {
        public AUIUtility(BelreroApplicationLevel level, EApplicationType applicationType) { throw new NotImplementedException(); }
        public bool IsBelreroApplication() { throw new NotImplementedException(); }
    }

    public interface IConfigurationSettings
    {
        bool IsDensityOnly();
    }

    public static class ConfigurationSettingsFactory
    {
        public static IConfigurationSettings GetConfigurationSettings(EApplicationType applicationType) { throw new NotImplementedException(); }
    }

    public class ATS2IniFile
    {
        public ATS2IniFile(INIFileFactory factory) { throw new NotImplementedException(); }
    }

    public static class ApplicationLoader
    {
        public static void CreateLogDirectoryIfNecessary(string strLogDirectory) { throw new NotImplementedException(); }
    }

    public static class ATSIIConstants
    {
        public static string GetDefaultDatabaseServerInstance(EApplicationType applicationType) { throw new NotImplementedException(); }
    }

    public static partial class ATSIIAppsHelper
    {
        public static void LoadCultureSettings(ATS2IniFile ats2IniFile) { throw new NotImplementedException(); }
        public static void UpdateApplicationMode(EApplicationType applicationType) { throw new NotImplementedException(); }
        public static string CreateConnectionString(string strDataSource) { throw new NotImplementedException(); }
        public static string CreateConnectionString(string strDataSource, string strDatabaseName) { throw new NotImplementedException(); }
    }
}

namespace ATSIICore.Util
{
    public class InstrumentOptions
    {
        public InstrumentOptions(INIFileFactory factory) { throw new NotImplementedException(); }
        public bool GetIsHandheldSpectroEye() { throw new NotImplementedException(); }
    }
}

namespace ATSIICore.Icons
{
    public class IconFactory
    {
        public Icon GetDatabaseIcon() { throw new NotImplementedException(); }
    }
}

namespace ATSIICore.Help
{
    public static class HelpHelper
    {
        public static XRite.Help.UI.HelpEvent CreateHelpEvent(Type type, Control owner, string strTopic) { throw new NotImplementedException(); }
    }
}
