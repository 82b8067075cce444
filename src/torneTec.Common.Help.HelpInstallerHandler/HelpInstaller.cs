/*
 * Carries out one help installer job against the Cobrili builder control. Initialize must run
 * first: it creates the control and points its logging at the configured Cobrili log, or at
 * Cobrili.log in the log folder. Execute reads the action and file type from the configurator and
 * runs install, repair, uninstall or final delete. It then uninitializes the control and reports
 * the outcome to the log and the console. Each Cobrili call that reports failure is retried once
 * after Initialize builds a new control; master helpset installs first try a database update and
 * end with a ten-second pause.
 */
using System;
using System.IO;
using System.Threading;
using CobriliBuilderCtrlLib;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
using torneTec.Common.Help.HelpInstaller;
using torneTec.Common.Help.HelpInstallerHandler.Interfaces;
using static torneTec.Common.Help.HelpInstaller.FileTypeEnum;
using Action = torneTec.Common.Help.HelpInstaller.Arguments.Action;

namespace torneTec.Common.Help.HelpInstallerHandler
{
    internal class HelpInstaller : IHelpInstaller
    {
        private const string ParameterNameRelease = "Release";
        private const string ParameterNameLanguage = "Language";
        /// <summary>
        /// Helpset id passed with the database update that comes before a master helpset import.
        /// </summary>
        private const string TornetecHelpMasterHelpsetId = "torneTecHelp";
        private const string CobriliLogFileName = "Cobrili.log";

        /// <summary>
        /// Created by Initialize and replaced on every retry; Execute and the operation methods
        /// need it to be set.
        /// </summary>
        private CobriliBuilderControl cobriliBuilderControl;

        public ILogger Logger { get; set; }

        public IHelpInstallerConfigurator HelpInstallerConfigurator { get; set; }

        /// <summary>
        /// May be null or empty; DatabaseUpdateFileExists then reports false without touching the
        /// disk, and the update is skipped.
        /// </summary>
        private string PathToDatabaseUpdateFile { get; }

        /// <summary>
        /// Used only when no Cobrili log path was given, as the folder for Cobrili.log.
        /// </summary>
        private string PathToLogFolder { get; }


        public bool DatabaseUpdateFileExists => !string.IsNullOrEmpty(PathToDatabaseUpdateFile) && File.Exists(PathToDatabaseUpdateFile);

        public HelpInstaller(string pathToDatabaseUpdateFile, string pathToLogFolder)

        {
            this.PathToDatabaseUpdateFile = pathToDatabaseUpdateFile;
            this.PathToLogFolder = pathToLogFolder;
        }

        public void Initialize()
        {
            try
            {
                if (HelpInstallerConfigurator == null)
                {
                    // Thrown and caught just below, so a missing configurator is logged as a fatal
                    // initialization error and never reaches the caller; the control field is left
                    // unchanged.
                    throw new ArgumentNullException("HelpInstallerConfigurator");
                }

                cobriliBuilderControl = new CobriliBuilderControl();
                string cobrilLog;
                // EnabledCobriliLogging is set by the configurator's ValidateConfiguration; e.g.
                // without a Cobrili log path and with log folder <dir>, the file is
                // <dir>\Cobrili.log.
                if (HelpInstallerConfigurator.EnabledCobriliLogging)
                {
                    cobrilLog = HelpInstallerConfigurator.HelpInstallerOptions.CobriliLogfile;
                }
                else
                {
                    cobrilLog = Path.Combine(PathToLogFolder, CobriliLogFileName);
                }
                // Each Initialize, including every retry, starts logging again to the same file.
                cobriliBuilderControl.StartLoggingToFile(cobrilLog, 3, 50, 1, 0);
                Logger.Log("Initialized.", MessageType.Info);
            }
            catch (Exception ex)
            {
                // Exceptions are logged, not rethrown, so callers go on after a failed
                // initialization.
                Logger.Log(string.Format("Unable to initialize Cobrili system: {0}", ex), MessageType.Fatal);
            }
        }

        /// <summary>
        /// Needs Initialize to have run and ValidateConfiguration to have set FileType. Returns the
        /// action's result; an unknown action throws before Uninit is reached.
        /// </summary>
        public bool Execute()
        {
            // deciding between Helpbuilder modes
            Logger.Log("Action: " + HelpInstallerConfigurator.HelpInstallerOptions.Action, MessageType.Info);

            bool success;
            switch (HelpInstallerConfigurator.HelpInstallerOptions.Action)
            {
                case Action.Install:
                    {
                        success = InstallHelpSet();
                        break;
                    }
                case Action.Repair:
                    {
                        // Repairing a master helpset is done as a normal install, with the
                        // database update and the given overwrite flag; other helpsets are
                        // re-imported with overwrite forced on.
                        success = HelpInstallerConfigurator.FileType == FileTypes.MasterHelpset ? InstallHelpSet() : RepairHelpSet();
                        break;
                    }
                case Action.Uninstall:
                    {
                        // Uninstalling a master helpset is refused but reported as success, so
                        // callers see no failure.
                        if (HelpInstallerConfigurator.FileType == FileTypes.MasterHelpset)
                        {
                            Logger.Log("Uninstalling of Master Helpsets is not allowed. Master Helpset will not be uninstalled.", MessageType.Info);
                            success = true;
                        }
                        else
                        {
                            success = UninstallHelpSet();
                        }
                        break;
                    }
                case Action.FinalDelete:
                    {
                        success = FinalDelete();
                        break;
                    }
                default:
                    throw new ArgumentException("Unable to determine HelpInstaller mode.");
            }

            try
            {
                // Runs after every action that was handled, whether it succeeded or not; a failure
                // here is logged at Info level and does not change the result.
                var uninitResult = cobriliBuilderControl.Uninit();
                Logger.Log(string.Format("Uninitialization result: {0}", uninitResult), MessageType.Info);
            }
            catch (Exception ex)
            {
                Logger.Log(string.Format("Uninitialization failed. Error: {0}", ex), MessageType.Info);
            }

            if (success)
            {
                // Both branches print only the helpset's file name, e.g. action Install on
                // <dir>\x.hs prints "Success: Install x.hs".
                var successString = "Execution success on " + Path.GetFileName(HelpInstallerConfigurator.HelpInstallerOptions.HelpSetPath) + " with parameters: " + Path.GetFileName(HelpInstallerConfigurator.HelpInstallerOptions.ToCommandLineArgumentsString());
                Logger.Log(successString, MessageType.Info);

                Console.WriteLine($"Success: {HelpInstallerConfigurator.HelpInstallerOptions.Action} {Path.GetFileName(HelpInstallerConfigurator.HelpInstallerOptions.HelpSetPath)}");
            }
            else
            {
                var failString = "Execution failed on " + Path.GetFileName(HelpInstallerConfigurator.HelpInstallerOptions.HelpSetPath) + " with parameters: " + Path.GetFileName(HelpInstallerConfigurator.HelpInstallerOptions.ToCommandLineArgumentsString());
                Logger.Log(failString, MessageType.Fatal);

                Console.WriteLine($"Failed: {HelpInstallerConfigurator.HelpInstallerOptions.Action} {Path.GetFileName(HelpInstallerConfigurator.HelpInstallerOptions.HelpSetPath)}");
            }

            return success;
        }

        /// <summary>
        /// Chooses by FileType. A master helpset gets a database update, an import with one retry
        /// and a fixed pause. An ordinary helpset gets an import with one retry. Any other file
        /// type returns false without calling Cobrili.
        /// </summary>
        public bool InstallHelpSet()
        {
            Logger.Log("Installing" + (HelpInstallerConfigurator.FileType == FileTypes.MasterHelpset ? " Master" : " ") +
                               "Helpset with following parameters: " +
                               string.Format("{0}: '{1}', ", "overwritehelpset", HelpInstallerConfigurator.HelpInstallerOptions.OverwriteHelpSet) +
                               string.Format("{0}: '{1}', ", "cobriliprogressdialogshown", HelpInstallerConfigurator.HelpInstallerOptions.CobriliProgressDialogShown) +
                               "helpsetpath: '" + HelpInstallerConfigurator.HelpInstallerOptions.HelpSetPath + "' ", MessageType.Info);

            if (HelpInstallerConfigurator.FileType == FileTypes.MasterHelpset)
            {
                // Attempt to update database, if database version is lower than installer
                PerformDatabaseUpdate();

                // add helpset import
                var success = cobriliBuilderControl.ImportMasterHelpset(
                    HelpInstallerConfigurator.HelpInstallerOptions.HelpSetPath,
                    HelpInstallerConfigurator.HelpInstallerOptions.CobriliProgressDialogShown ? 1 : 0,
                    HelpInstallerConfigurator.HelpInstallerOptions.OverwriteHelpSet ? 1 : 0);


                if (!success)
                {
                    // Cobrili has thrown an exception, that is some kind of fine. Rerun cobrili and try again
                    Logger.Log("Robustness fallback for master helpset import.", MessageType.Info);
                    // Initialize replaces the control field, so the retry runs on a new instance;
                    // a second failure is returned as is, with no further attempt.
                    Initialize();
                    success = cobriliBuilderControl.ImportMasterHelpset(
                        HelpInstallerConfigurator.HelpInstallerOptions.HelpSetPath,
                        HelpInstallerConfigurator.HelpInstallerOptions.CobriliProgressDialogShown ? 1 : 0,
                        HelpInstallerConfigurator.HelpInstallerOptions.OverwriteHelpSet ? 1 : 0);
                }

                Logger.Log("Wait 10 seconds after master helpset import...", MessageType.Info);
                // The pause runs whether the import succeeded or not and blocks the calling thread
                // for 10 000 ms.
                Thread.Sleep(10000);
                return success;
            }
            else if (HelpInstallerConfigurator.FileType == FileTypes.Helpset)
            {
                // Boolean options map to Cobrili's integer flags: true becomes 1 and false becomes
                // 0.
                var success = cobriliBuilderControl.ImportHelpset(
                    HelpInstallerConfigurator.HelpInstallerOptions.HelpSetPath,
                    HelpInstallerConfigurator.HelpInstallerOptions.CobriliProgressDialogShown ? 1 : 0,
                    HelpInstallerConfigurator.HelpInstallerOptions.OverwriteHelpSet ? 1 : 0);

                if (!success)
                {
                    // Cobrili has thrown an exception, that is some kind of fine. Rerun cobrili and try again
                    Logger.Log("Robustness fallback for helpset import.", MessageType.Info);
                    Initialize();
                    success = cobriliBuilderControl.ImportHelpset(
                        HelpInstallerConfigurator.HelpInstallerOptions.HelpSetPath,
                        HelpInstallerConfigurator.HelpInstallerOptions.CobriliProgressDialogShown ? 1 : 0,
                        HelpInstallerConfigurator.HelpInstallerOptions.OverwriteHelpSet ? 1 : 0);
                }
                return success;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Repair is always an overwriting re-import of the helpset file.
        /// </summary>
        public bool RepairHelpSet()
        {
            return RepairHelpSetWithImportOverwrite();
        }

        public bool UninstallHelpSet()
        {
            // Identifies the helpset by external id plus the Release and Language name/value
            // pairs; empty values are passed unchanged, because validation only logs them.
            var success = cobriliBuilderControl.DeleteHelpsetWithParam2(HelpInstallerConfigurator.HelpInstallerOptions.ExternalId, ParameterNameRelease, HelpInstallerConfigurator.HelpInstallerOptions.Release, ParameterNameLanguage, HelpInstallerConfigurator.HelpInstallerOptions.Language);

            if (!success)
            {
                // Cobrili has thrown an exception, that is some kind of fine. Rerun cobrili and try again
                Logger.Log("Robustness fallback for helpset uninstall.", MessageType.Info);
                Initialize();
                success = cobriliBuilderControl.DeleteHelpsetWithParam2(HelpInstallerConfigurator.HelpInstallerOptions.ExternalId, ParameterNameRelease, HelpInstallerConfigurator.HelpInstallerOptions.Release, ParameterNameLanguage, HelpInstallerConfigurator.HelpInstallerOptions.Language);

            }
            return success;
        }

        public bool FinalDelete()
        {
            // Takes no helpset options; only the action matters.
            var success = cobriliBuilderControl.FinalDelete();

            if (!success)
            {
                // Cobrili has thrown an exception, that is some kind of fine. Rerun cobrili and try again
                Logger.Log("Robustness fallback for final delete.", MessageType.Info);
                Initialize();
                success = cobriliBuilderControl.FinalDelete();
            }
            return success;
        }

        private bool RepairHelpSetWithImportOverwrite()
        {
            // The log states overwrite True because the import below passes 1 whatever
            // OverwriteHelpSet holds.
            Logger.Log("Repairing Helpset with overwriting re-import with following parameters:" +
                       "overwritehelpset: '" + bool.TrueString + "', " +
                       string.Format("{0}: '{1}', ", "cobriliprogressdialogshown", HelpInstallerConfigurator.HelpInstallerOptions.CobriliProgressDialogShown) +
                       "helpsetpath: '" + HelpInstallerConfigurator.HelpInstallerOptions.HelpSetPath + "'", MessageType.Info);

            var success = cobriliBuilderControl.ImportHelpset(
                HelpInstallerConfigurator.HelpInstallerOptions.HelpSetPath,
                HelpInstallerConfigurator.HelpInstallerOptions.CobriliProgressDialogShown ? 1 : 0,
                1); // ImportOverwrite
            if (!success)
            {
                // Cobrili has thrown an exception, that is some kind of fine. Rerun cobrili and try again
                Logger.Log("Robustness fallback for repair helpset.", MessageType.Info);
                Initialize();
                success = cobriliBuilderControl.ImportHelpset(
                    HelpInstallerConfigurator.HelpInstallerOptions.HelpSetPath,
                    HelpInstallerConfigurator.HelpInstallerOptions.CobriliProgressDialogShown ? 1 : 0,
                    1); // ImportOverwrite
            }

            return success;
        }

        /// <summary>
        /// Never stops the master import: a missing update file only gives a warning, exceptions
        /// are logged, and the update result is logged but not returned.
        /// </summary>
        private void PerformDatabaseUpdate()
        {
            try
            {
                if (!DatabaseUpdateFileExists)
                {
                    Logger.Log("Unable to update database. Can not find update file at: " + PathToDatabaseUpdateFile, MessageType.Warning);
                    return;
                }
                Logger.Log("Database update start.", MessageType.Info);
                var success = cobriliBuilderControl.MakeDatabaseUpdate(PathToDatabaseUpdateFile,
                    HelpInstallerConfigurator.HelpInstallerOptions.CobriliProgressDialogShown ? 1 : 0, TornetecHelpMasterHelpsetId);
                Logger.Log(string.Format("Database update result: {0}", success), MessageType.Info);
            }
            catch (Exception ex)
            {
                Logger.Log(string.Format("Database update failed. Error: {0}", ex), MessageType.Info);
            }
        }
    }
}
