/*
 * Starts the tool. It detects the application type, builds configuration, file locations and
 * INI-backed settings from it, enforces a single running copy, and turns on logging and culture
 * settings. Then it creates the form, the shared models and the controller, and runs the message
 * loop. The controller is not stored, because it works through the form it populates. Any
 * exception is logged and shown in a popup, and the logger is turned off in finally.
 */
using System;
using System.Windows.Forms;
using ATSIICore.Database.AutoArchive;
using ATSIICore.Database.Version;
using ATSIICore.Icons;
using ATSIICore.Util;
using DatabaseAdmin;
using DBat.AutoArchive;
using XRite.Help.UI;
using XRite.Utility;
using XRite.Utility.Application;
using XRite.Utility.Database;
using XRite.Utility.Diagnostics;
using XRite.Utility.IniFile;
using XRite.Utility.Logging;
using XRite.Utility.PercentComplete;
using XRite.ColorEnumerations;
namespace DBat
{
    public class DBatMain
    {
        [STAThread]
        private static void Main()
        {
	        try
	        {
                // The application type drives configuration, file locations, the calibration-space
                // flags below and the default instance the controller accepts for sign-in.
                var applicationType = new ATSIICore.ApplicationTypeModel().ApplicationType;
                var auiUtility = new ATSIICore.AUIUtility(new ATSIICore.BelreroApplicationLevel(), applicationType);
                var isBelreroApplication = auiUtility.IsBelreroApplication();

                var configurationSettings =
                    ATSIICore.ConfigurationSettingsFactory.
                    GetConfigurationSettings(applicationType);


                // The same arguments are used again below to get the default backup directory.
                var fileLocationHelper = new FileLocationHelper(isBelreroApplication,
                                                          applicationType,
                                                          configurationSettings.IsDensityOnly());
                var factory = new INIFileFactory(fileLocationHelper);



                var ats2IniFile = new ATSIICore.ATS2IniFile(factory);
                var instrumentOptions =
                    new ATSIICore.Util.InstrumentOptions(factory);

                // User settings supply the database name, the saved server, instance and file
                // names, and the backup filter used by the controller.
                var userSettings = new DBatUserSettings(factory);
            
                // Called after settings are read but before logging starts or any window is
                // created.
                UniqueAppEnforcer.BringOtherToFrontAndExitIfNotUnique();

	            // Added for real time logging of entire utility.
                var logPath = fileLocationHelper.GetLogFileDirectory();
                // The log directory must exist before the logger is pointed at it.
                ATSIICore.ApplicationLoader.CreateLogDirectoryIfNecessary(logPath);

	            ATSIIScanLogger.TurnOnLogger(logPath, "DBat Utility");
                ATSIICore.ATSIIAppsHelper.LoadCultureSettings(ats2IniFile);

                // These flags are set globally before the form and models are created.
                CalSpaceTypeUtility.SetIsCapricornOrZoneControl(
                    applicationType == EApplicationType.Capricorn ||
                    applicationType == EApplicationType.ZoneControl);

                CalSpaceTypeUtility.SetSpectroEyeEnabled(instrumentOptions.GetIsHandheldSpectroEye());

                FrmDBat frmDBat = new FrmDBat();
                var shower = new DBatShower(frmDBat);
                // One percent-complete model is shared by the server model, the server information
                // and the controller, so the controller can reset progress after each action.
                var pcModel = new PercentCompleteModel();
                var sqlServerModel = new SMOServer(pcModel); 
                frmDBat.Icon = new IconFactory().GetDatabaseIcon();
                var serverInfo = new ServerInformation(pcModel);
                ATSIICore.ATSIIAppsHelper.UpdateApplicationMode(applicationType);
                var helpEvent =
                    ATSIICore.Help.HelpHelper.CreateHelpEvent(typeof(DBatMain),
                                                              frmDBat, @"DAT.htm");
                // The same archive model goes to both the controller and the launcher's builder,
                // so the path and connection set by the controller are the ones the launcher sees.
                var archiveModel =
                    new ArchiveModel(new ATSIICore.Database.AutoArchive.
                                         DBArchiveDataSource
                                         (
                                         new DBDatabaseScriptRunner()),
                    ScriptUtility.CreateScriptUtility(),
                    new DBVersionUpdater());
                var defaultBackupDirectory = new FileLocationHelper(isBelreroApplication,
                                                          applicationType,
                                                          configurationSettings.IsDensityOnly()).
                                                GetDatabaseBackupDirectory();

                // The constructor fills the server list, wires the handlers and sets the starting
                // panel state before Application.Run shows the form.
                new DBatController(frmDBat, shower,
                                   userSettings.GetDatabaseName(), pcModel,
                                   sqlServerModel,
                                   serverInfo,
                                   helpEvent,
                                    archiveModel,
                                   new ArchiveLauncher(new ArchiveBuilder(
                                                           archiveModel )),
                                   userSettings, applicationType,
                                   defaultBackupDirectory);

                Application.EnableVisualStyles();
                Application.DoEvents();
                Application.Run(frmDBat);

            }
            catch (Exception e)
            {
                ATSIIScanLogger.LogException("Application crash", e);
                // The popup is created with no owner form, since start-up may fail before the main
                // form is usable.
                new DBatShower(null).PopupErrorMessageBox(e.Message);
            }
            finally
            {
		        ATSIIScanLogger.TurnOffLogger();
	        }

        }
    }
}
