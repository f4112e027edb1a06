// SKELETON: signatures agreed between the parts of the build; each helper moves the members it
// owns out of here into real files and deletes them from this file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace XRite.Utility
{
    public delegate void GenericEventHandler();

    public static class SynchronizedInvokeHelper
    {
        public static void ExecuteOnCreateThread(this Control control, MethodInvoker method) { throw new NotImplementedException(); }
    }

    public class DlgYesNoWithAList : Form
    {
        public string[] AddItems { set { throw new NotImplementedException(); } }
    }
}

namespace XRite.Utility.Threading
{
    public static class ThreadUtility
    {
        public static Thread CreateAndStartThread(ThreadStart start, string strName) { throw new NotImplementedException(); }
    }

    public static class ThreadUtilityLocalCulture
    {
        public static Thread CreateAndStartThread(ThreadStart start, string strName, CultureInfo culture) { throw new NotImplementedException(); }
    }
}

namespace XRite.Localization
{
    public static class CultureManager
    {
        public static CultureInfo Culture { get { throw new NotImplementedException(); } set { throw new NotImplementedException(); } }
    }

    public abstract class ResourceBundle
    {
        protected abstract string GetResXStringLocation();
        public string GetString(string strKey) { throw new NotImplementedException(); }
    }
}

namespace XRite.Help.UI
{
    public class HelpEvent
    {
        public HelpEvent(Control owner, string strHelpFile, string strTopic) { throw new NotImplementedException(); }
        public void DisplayHelpDialog() { throw new NotImplementedException(); }
    }
}

namespace XRite.Utility.Application
{
    public enum EApplicationType { ATSII, Capricorn, ZoneControl }

    public class FileLocationHelper
    {
        public FileLocationHelper(bool isBelreroApplication, EApplicationType applicationType, bool isDensityOnly) { throw new NotImplementedException(); }
        public string GetSettingsDirectory() { throw new NotImplementedException(); }
        public string GetLogFileDirectory() { throw new NotImplementedException(); }
        public string GetDatabaseBackupDirectory() { throw new NotImplementedException(); }
    }
}

namespace XRite.Utility.Diagnostics
{
    public static class UniqueAppEnforcer
    {
        public static void BringOtherToFrontAndExitIfNotUnique() { throw new NotImplementedException(); }
    }
}

namespace XRite.Utility.Logging
{
    public static class ATSIIScanLogger
    {
        public static void TurnOnLogger(string strLogDirectory, string strApplicationName) { throw new NotImplementedException(); }
        public static void TurnOffLogger() { throw new NotImplementedException(); }
        public static void LogException(string strMessage, Exception e) { throw new NotImplementedException(); }
    }
}

namespace XRite.ColorEnumerations
{
    public static class CalSpaceTypeUtility
    {
        public static void SetIsCapricornOrZoneControl(bool bIsCapricornOrZoneControl) { throw new NotImplementedException(); }
        public static void SetSpectroEyeEnabled(bool bEnabled) { throw new NotImplementedException(); }
    }
}

namespace XRite.Utility.IniFile
{
    public interface IFormattedINIFile
    {
        /// <summary>null when the key is absent.</summary>
        string GetIniValue(string strSection, string strKey);
        void SetValue(string strSection, string strKey, string strValue);
    }

    public class INIFileFactory
    {
        public INIFileFactory(XRite.Utility.Application.FileLocationHelper fileLocationHelper) { throw new NotImplementedException(); }
        /// <summary>The file lives in the helper's settings directory.</summary>
        public IFormattedINIFile CreateINIFile(string strFileName) { throw new NotImplementedException(); }
    }

    public static class IniFileReaderHelper
    {
        public static string GetString(IFormattedINIFile iniFile, string strSection, string strKey, string strDefault) { throw new NotImplementedException(); }
    }
}

namespace XRite.Utility.PercentComplete
{
    public delegate void PercentCompleteChanged(string strInformation, int iPercent);

    public class PercentCompleteModel
    {
        public event PercentCompleteChanged ePercentCompleteChanged;
        public void UpdateCompleteState(string strInformation, int iPercent) { throw new NotImplementedException(); }
        public void ResetCompleteState() { throw new NotImplementedException(); }
    }
}

namespace XRite.Utility.DB
{
    public class SqlServerService
    {
        public SqlServerService(string strServiceName) { throw new NotImplementedException(); }
        public string InstanceName { get { throw new NotImplementedException(); } }
    }
}
