/*
 * Runs an MSI-based setup from the command line and returns its outcome as the process exit code.
 * Main checks how the process was started, sets up logging under the temp folder, reads
 * SetupInfo.xml, and checks privileges, the installer service and pending restarts. It then calls
 * BootstrapperMain, which picks install, repair, modify or uninstall from CmdLineOptions.ClOptions
 * and hands off to DoInstall or DoModifyRepairOrUninstall. These steps share state through
 * DataStores.Globals.Properties, where string flags such as _BsInstall, _BsUninstall and
 * _BsSkipSetupByUser, set by earlier steps, steer later ones, including the PreMsi and PostMsi
 * action runs around each MSI call. Failures become negative codes that Main adds to
 * ErrorState.ErrorLevelCollected, so the order of flag setting, action runs and settings saves
 * matters.
 */
using System;
using System.Windows.Forms;
using Logging = Tornetec.SetupGen.Logging;

namespace torneTec.SetupGen.Bootstrapper
{
    using CommandLineOptions;
    using ErrorStates;
    using Exceptions;
    using InternalBSFunctions;
    using UserInterface.Forms.Resources;
    using Helpers;
    using Helpers.Arp;
    using Helpers.GlobalLogging;
    using Helpers.Logging;
    using Helpers.Processes;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Security.Principal;
    using System.Text;

    /// <summary>
    /// Holds the entry point and the static steps it calls; there is no instance state, so values
    /// pass between steps through parameters, the DataStores globals, CmdLineOptions.ClOptions and
    /// the ErrorState fields.
    /// </summary>
    internal class Bootstrapper
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            // Registered before any other work, so an exception that escapes every try block
            // below, on this or another thread, is passed to BsExceptions.HandleUnknownException.
            System.AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(Exceptions.BsExceptions.HandleUnknownException);

            bool oNew;
            // errorLevel holds this run's own code and errorLevelFromGlobalSetup holds
            // BootstrapperMain's result; both are declared outside the try blocks so the inner
            // catch can still add them to ErrorState.ErrorLevelCollected.
            int errorLevel = 0;
            int errorLevelFromGlobalSetup = 0;
            // The named mutex is requested with initial ownership, and oNew is false when another
            // process already created it. The using block encloses the whole run, so the mutex
            // handle stays open until Main returns, whichever path it takes.
            using (System.Threading.Mutex mutex = new System.Threading.Mutex(true, @"nameMutex", out oNew))
            {

                try
                {
                    // Both the formatting culture and the UI culture are fixed to en-US without
                    // user overrides, so numbers and dates in the logs and the resource strings do
                    // not depend on the machine's regional settings.
                    System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(@"en-US", false);
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo(@"en-US", false);

                    // set the return value to the 'no error' state
                    errorLevel = 0;
                    errorLevelFromGlobalSetup = 0;

                    try
                    {
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                        bool cascaded = false;
                        var sb = new StringBuilder();
                        // Builds a bracketed echo of the raw arguments and looks for --cascaded by
                        // exact, case-sensitive comparison before the real parser runs, because
                        // the log folder is chosen from this flag before ParseCommandLine is
                        // called. Example: args {"--install", "--cascaded"} give "<--install>
                        // <--cascaded> " and cascaded = true.
                        foreach (string argsArg in args)
                        {
                            sb.Append("<");
                            sb.Append(argsArg);
                            sb.Append("> ");
                            if (@"--cascaded" == argsArg)
                            {
                                cascaded = true;
                            }
                        }
                        // Removes the trailing space after the last "> " so the logged line ends
                        // with ">". The length guard keeps Remove from being called on an empty
                        // builder, where it would throw.
                        if (1 <= args.Length)
                        {
                            sb.Remove(sb.Length - 1, 1);
                        }

                        // A second concurrent run is refused with -1 unless --cascaded was passed,
                        // so only cascaded runs proceed while another instance holds the mutex.
                        // This return happens before the log folder is chosen, so nothing is
                        // logged for the refused run.
                        if (!oNew && !cascaded)
                        {
                            return -1;
                        }

                        if (cascaded)
                        {
                            // Each cascaded run gets its own log folder. The backslash in
                            // cascadedSubProgramPart makes the timestamp a subfolder of
                            // torneTecInstaller_cascaded under the temp path, and the "ff"
                            // hundredths keep two runs started in the same second apart.
                            // Non-cascaded runs all reuse the torneTecInstaller folder directly.
                            string timestamp = string.Format(@"{0:yyyy-MM-dd_HH-mm-ss-ff}", DateTime.Now);
                            string cascadedSubProgramPart = @"_cascaded\" + timestamp;
                            DataStores.Helpers.LoggingDirFullName = Path.Combine(
                                Path.GetTempPath(),
                                @"torneTecInstaller" + cascadedSubProgramPart);
                        }
                        else
                        {
                            DataStores.Helpers.LoggingDirFullName = Path.Combine(
                                Path.GetTempPath(),
                                @"torneTecInstaller");
                        }

                        // init the logfile
                        DataStores.Helpers.InitLogfile();

                        // The first log entry
                        Logging.Logger.Instance.LogInfoMessage(@"Temporary logging dir is: <" + DataStores.Helpers.LoggingDirFullName + ">");
                        Logging.Logger.Instance.LogTraceMessage(
                            @"Temporary Logfile is: ""{0}""", Logging.Logger.Instance.LogFile);
                        Logging.Logger.Instance.LogInfoMessage(
                            "Operating System is: \"{0}\" ({1})", 
                            OsInfo.GetOSString(),
                            Environment.OSVersion.Version);
                        // sb is used only for this one log line; the same arguments are logged
                        // again one per line after the working directory changes.
                        Logging.Logger.Instance.LogTraceMessage(
                            "Argument line has {0} parameter(s): \"{1}\"",
                            args.Length,
                            sb.ToString());

                        bool bParseOk;
                        try
                        {
                            // ParseCommandLine fills CmdLineOptions.ClOptions, which every later
                            // step reads. It reports bad input either by throwing or by returning
                            // false, and both paths end the run with -1 without clearing the ZIP
                            // cache or copying the log files.
                            bParseOk = CmdLineOptions.ParseCommandLine(args);
                        }
                        catch (Exception ex)
                        {
                            errorLevel = -1;
                            Logging.Logger.Instance.LogFatalMessage(string.Format(Resources.Msg_Error_ParseCmdLine, ex.Message));
                            Logging.Logger.Instance.LogFatalMessage(
                                @"Stack trace: " + Logging.Logger.Instance.GetFullStackTrace(ex));

                            bParseOk = false;

                            Logging.Logger.Instance.LogErrorMessage(@"An error occurred while processing command line parameters.");
                            Logging.Logger.Instance.LogInfoMessage(@"Collected Errorcodes: -1");
                            Logging.Logger.Instance.LogInfoMessage(@"BOOTSTRAPPER_GLOBALRETURN: -1");

                            return errorLevel;
                        }

                        if (false == bParseOk)
                        {
                            Logging.Logger.Instance.LogErrorMessage(@"An error occurred while processing command line parameters.");
                            Logging.Logger.Instance.LogInfoMessage(@"Collected Errorcodes: -1");
                            Logging.Logger.Instance.LogInfoMessage(@"BOOTSTRAPPER_GLOBALRETURN: -1");

                            errorLevel = -1;

                            return errorLevel;
                        }

                        // After the parent process is logged, direct starts are rejected. When
                        // there is no parent, or its name is neither torneTec.MasterSetup nor
                        // Bootstrapper (compared case-insensitively), an uninstall request needs
                        // --force and any other request needs --test; otherwise the run ends with
                        // -1. An uninstall with --force, or a run with --test, continues as if the
                        // expected parent had started it.
                        DsParentProcess.LogParentProcessInfos();
                        // if neither the master setup nor a bootstrapper is running as parent process, 
                        // nor the test flag is set
                        if (    (null == DsParentProcess.CurrentParentProcess) 
                            || (   (!DsParentProcess.CurrentParentProcess.ProcessName.Equals(@"torneTec.MasterSetup", StringComparison.OrdinalIgnoreCase))
                                && (!DsParentProcess.CurrentParentProcess.ProcessName.Equals(@"Bootstrapper", StringComparison.OrdinalIgnoreCase))
                               )
                           )
                        {
                            if (!string.IsNullOrEmpty(CmdLineOptions.ClOptions.Uninstall))
                            {
                                if (!CmdLineOptions.ClOptions.Force)
                                {
                                    Logging.Logger.Instance.LogErrorMessage(
                                        @"Direct calls of BootStrapper are not allowed for uninstall. Use torneTec Setup");
                                    Logging.Logger.Instance.LogInfoMessage(@"Collected Errorcodes: -1");
                                    Logging.Logger.Instance.LogInfoMessage(@"BOOTSTRAPPER_GLOBALRETURN: -1");
                                    errorLevel = -1;
                                    return errorLevel;
                                }
                            }
                            else if (!CmdLineOptions.ClOptions.Test)
                            {
                                Logging.Logger.Instance.LogErrorMessage(@"Direct calls of BootStrapper are not allowed. Use torneTec Setup");
                                Logging.Logger.Instance.LogInfoMessage(@"Collected Errorcodes: -1");
                                Logging.Logger.Instance.LogInfoMessage(@"BOOTSTRAPPER_GLOBALRETURN: -1");
                                errorLevel = -1;
                                return errorLevel;
                            }
                        }

                        // A configuration file given on the command line is checked before any
                        // setup work: it must exist and must open for reading, otherwise the run
                        // ends with -1 and both failure paths log Msg_Error_LoadConfigFile with
                        // the file name.
                        if (!string.IsNullOrEmpty(CmdLineOptions.ClOptions.LoadFileName))
                        {
                            try
                            {
                                // test if file exists
                                if (!File.Exists(CmdLineOptions.ClOptions.LoadFileName))
                                {
                                    Logging.Logger.Instance.LogErrorMessage(
                                        Resources.Msg_Error_LoadConfigFile, CmdLineOptions.ClOptions.LoadFileName,
                                        @"File not found!");
                                    Logging.Logger.Instance.LogInfoMessage(@"Collected Errorcodes: -1");
                                    Logging.Logger.Instance.LogInfoMessage(@"BOOTSTRAPPER_GLOBALRETURN: -1");
                                    errorLevel = -1;

                                    return errorLevel;
                                }

                                // test file for reading
                                var file = new FileInfo(CmdLineOptions.ClOptions.LoadFileName);
                                // Opening the stream only tests that the file can be read; an
                                // access error here lands in the catch below.
                                FileStream f = file.OpenRead();
                            }
                            catch (Exception ex)
                            {
                                Logging.Logger.Instance.LogErrorMessage(
                                    Resources.Msg_Error_LoadConfigFile, CmdLineOptions.ClOptions.LoadFileName, ex.Message);

                                Logging.Logger.Instance.LogInfoMessage(@"Collected Errorcodes: -1");
                                Logging.Logger.Instance.LogInfoMessage(@"BOOTSTRAPPER_GLOBALRETURN: -1");
                                errorLevel = -1;
                                return errorLevel;
                            }
                        }

                        // The extra log folder from the command line is only stored for
                        // DataStores.Helpers here; it does not replace LoggingDirFullName, which
                        // stays in the temp folder.
                        if (!string.IsNullOrEmpty(CmdLineOptions.ClOptions.Logfolder))
                        {
                            DataStores.Helpers.AdditionalLoggingDirFullName = CmdLineOptions.ClOptions.Logfolder;
                        }


                        // This path uses the command-line MsiSearchPath and is used only for the
                        // log banner below and the DefaultTargetBaseDir check; the later reads in
                        // Main use defaultSetupInfoFile, whose folder depends on the mode.
                        string setupInfoFile = Path.Combine(CmdLineOptions.ClOptions.MsiSearchPath, @"SetupInfo.xml");

                        // The banner only goes to the log. The empty catch means a missing or
                        // malformed SetupInfo.xml just leaves the banner incomplete and does not
                        // stop the run at this point.
                        try
                        {
                            Logging.Logger.Instance.LogTraceMessage(@"======================================================================================================================================");
                            Logging.Logger.Instance.LogTraceMessage(
                                @"DisplayName:    """ + DataStores.Helpers.GetAttributeInfoFromXML(setupInfoFile, @"DisplayName") + @""".");
                            string subtitle = DataStores.Helpers.GetAttributeInfoFromXML(setupInfoFile, @"Subtitle");
                            // Subtitle and PreRelease lines are written only for non-empty values,
                            // and PreRelease is logged as a bare marker without its value.
                            if ((null != subtitle) && (!subtitle.Equals(string.Empty)))
                            {
                                Logging.Logger.Instance.LogTraceMessage(
                                    @"Subtitle:       """ + DataStores.Helpers.GetAttributeInfoFromXML(setupInfoFile, @"Subtitle") + @""".");
                            }
                            Logging.Logger.Instance.LogTraceMessage(
                                @"ReleaseVersion: """ + DataStores.Helpers.GetAttributeInfoFromXML(setupInfoFile, @"ReleaseVersion") + @""".");
                            Logging.Logger.Instance.LogTraceMessage(
                                @"MsiPlatform:    """ + DataStores.Helpers.GetAttributeInfoFromXML(setupInfoFile, @"MsiPlatform") + @""".");
                            string prerelease = DataStores.Helpers.GetAttributeInfoFromXML(setupInfoFile, @"PreRelease");
                            if ((null != prerelease) && (!prerelease.Equals(string.Empty)))
                            {
                                Logging.Logger.Instance.LogTraceMessage(
                                    @"PreRelease");
                            }
                            Logging.Logger.Instance.LogTraceMessage(@"======================================================================================================================================");
                        }
                        catch
                        {
                        }

                        // Only --verbose connects to the parent console; the same option also sets
                        // BsVerboseMsiLog before the MSI log mode is chosen further down.
                        if (CmdLineOptions.ClOptions.Verbose)
                        {
                            Logging.Logger.Instance.LogTraceMessage(@"Connecting to parent console...");
                            Helpers.ParentConsole.ConnectToParentConsole();
                        }

                        // __COMPAT_LAYER is the Windows variable that holds the compatibility-mode
                        // settings of a process. Each listed token is matched as an upper-cased
                        // substring, so a value such as "WinXPSp3" becomes "WINXPSP3", contains
                        // "WINXP" and aborts with -1. A missing variable, or one without any
                        // token, for example only "RunAsAdmin", passes.
                        string lExtended = Environment.GetEnvironmentVariable(@"__COMPAT_LAYER");

                        if (null != lExtended)
                        {
                            if (lExtended.ToUpper().Contains(@"Win95".ToUpper())
                                || lExtended.ToUpper().Contains(@"Win98".ToUpper())
                                || lExtended.ToUpper().Contains(@"NT4".ToUpper())
                                || lExtended.ToUpper().Contains(@"Win2000".ToUpper())
                                || lExtended.ToUpper().Contains(@"WinXP".ToUpper())
                                || lExtended.ToUpper().Contains(@"WinSRV".ToUpper())
                                || lExtended.ToUpper().Contains(@"Vista".ToUpper())
                                || lExtended.ToUpper().Contains(@"Win7RTM".ToUpper())
                                || lExtended.ToUpper().Contains(@"Win8RTM".ToUpper())
                                || lExtended.ToUpper().Contains(@"Win81RTM".ToUpper())
                                )
                            {
                                Logging.Logger.Instance.LogWarningMessage(
                                    Resources.Msg_NoCompatLayer);
                                Logging.Logger.Instance.LogErrorMessage(@"ERROR: Aborting: Exit code: -1");
                                errorLevel = -1;

                                return errorLevel;
                            }
                        }


                        // change to the directory where the bootstrapper who is running is in
                        try
                        {
                            // Setting the working directory to Application.StartupPath makes
                            // relative paths used later resolve beside the running executable and
                            // not in the caller's folder; if this fails the run ends with -1.
                            Directory.SetCurrentDirectory(Application.StartupPath);
                        }
                        catch (Exception ex)
                        {
                            Logging.Logger.Instance.LogErrorMessage(@"ERROR: Can't set the current directory to the path of the bootstrapper. Exception: " + ex.Message);
                            Logging.Logger.Instance.LogFatalMessage(@"Stack trace: " + Logging.Logger.Instance.GetFullStackTrace(ex));
                            errorLevel = -1;
                            return errorLevel;
                        }

                        Logging.Logger.Instance.LogTraceMessage(@"Number of command line parameters: {0}", args.Length);
                        foreach (string argsArg in args)
                        {
                            Logging.Logger.Instance.LogTraceMessage(@"    <{0}>", argsArg);
                        }

                        if (!bParseOk)
                        {
                            Logging.Logger.Instance.LogErrorMessage(@"ERROR: Aborting: Exit code: -1");

                            Logging.Logger.Instance.LogInfoMessage(@"Collected Errorcodes: -1");
                            Logging.Logger.Instance.LogInfoMessage(@"BOOTSTRAPPER_GLOBALRETURN: -1");

                            // Do cleanup
                            DataStores.Helpers.ClearUpZipCache();
                            DataStores.Helpers.CopyLogfiles();

                            errorLevel = -1;
                            return errorLevel;
                        }

                        // add /skipsetupbyuser property
                        DataStores.Globals.Properties.AddDefaultProperty(@"_BsSkipSetupByUser", @"1");

                        // add /nogui property
                        DataStores.Globals.Properties.AddProperty(@"_BsNoGui", @"1");

                        // add /cascaded property
                        DataStores.Globals.Properties.AddProperty(
                            @"_BsCascadedBootStrapper",
                            CmdLineOptions.ClOptions.Cascaded ? @"1" : @"0");

                        // Fetch target dir
                        var defaultTargetBaseDir = DataStores.Helpers.GetAttributeInfoFromXML(setupInfoFile, @"DefaultTargetBaseDir");
                        // A cascaded run needs the DefaultTargetBaseDir attribute in
                        // SetupInfo.xml. Without it a message box is shown, the logs are copied
                        // and -1 is returned; this path does not clear the ZIP cache.
                        if (CmdLineOptions.ClOptions.Cascaded && (string.IsNullOrEmpty(defaultTargetBaseDir)))
                        {
                            MessageBox.Show("Attribute DefaultTargetBaseDir must not be null or empty in cascaded setups!", @"SetupInfo Error!",
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                            DataStores.Helpers.CopyLogfiles();
                            errorLevel = -1;
                            return errorLevel;
                        }

                        Logging.Logger.Instance.LogTraceMessage(@"Creating the global background window.");
                        try
                        {
                            // Creating the GUI Elements and the background window
                            // Atention: Never call any MSI sql or msiexec.exe during background window
                            // initialization, because after the background window initialization the
                            // the process and the files of the bootstrapper are locked.
                            UserInterface.BackgroundWindow.InitBackgroundWindow();
                            // The background window is created and hidden at once, so it exists
                            // for the rest of the run without being shown here.
                            UserInterface.BackgroundWindow.HideForm();

                            // Install, modify and repair read SetupInfo.xml from the media folder
                            // given by MsiSearchPath; every other mode, such as uninstall, reads
                            // the SetupInfo.xml beside the running executable.
                            string defaultSetupInfoFile;
                            if (CmdLineOptions.ClOptions.Install || 
                                (!string.IsNullOrEmpty(CmdLineOptions.ClOptions.Modify))
                                || (!string.IsNullOrEmpty(CmdLineOptions.ClOptions.Repair)))
                            {
                                defaultSetupInfoFile = Path.Combine(CmdLineOptions.ClOptions.MsiSearchPath, @"SetupInfo.xml");
                            }
                            else
                            {
                                defaultSetupInfoFile = Path.Combine(Application.StartupPath, @"SetupInfo.xml");
                            }
                            // PRERELEASE always gets a value, either the attribute text or "0", so
                            // later comparisons with "1" have something to compare. Only the value
                            // "1", in any case, is logged as the flag; other non-empty texts are
                            // stored but not logged.
                            string prerelease = DataStores.Helpers.GetAttributeInfoFromXML(defaultSetupInfoFile, @"PreRelease");
                            if (!string.IsNullOrEmpty(prerelease))
                            {
                                DataStores.Globals.Properties.AddProperty("PRERELEASE", prerelease);
                                if (prerelease.Equals("1", StringComparison.OrdinalIgnoreCase))
                                {
                                    Logging.Logger.Instance.LogTraceMessage(@"PreRelease flag found.");
                                }
                            }
                            else
                            {
                                DataStores.Globals.Properties.AddProperty("PRERELEASE", "0");
                            }

                            // Subtitle is stored only when it is non-empty, so releases without
                            // one leave the Subtitle property unset.
                            string subtitle = DataStores.Helpers.GetAttributeInfoFromXML(
                                defaultSetupInfoFile, @"Subtitle");
                            if (!string.IsNullOrEmpty(subtitle))
                            {
                                DataStores.Globals.Properties.AddProperty("Subtitle", subtitle);
                                Logging.Logger.Instance.LogTraceMessage(
                                    @"Subtitle found: """ + subtitle + @"""");
                            }

                            // A missing or empty CreationTimestamp stops every mode except
                            // uninstall: the exception thrown here is caught below and ends the
                            // run with -1, while an uninstall only logs the error and continues.
                            string creationTimestamp = DataStores.Helpers.GetAttributeInfoFromXML(defaultSetupInfoFile, @"CreationTimestamp");
                            if (!string.IsNullOrEmpty(creationTimestamp))
                            {
                                Logging.Logger.Instance.LogTraceMessage(
                                    @"CreationTimestamp of SetupInfo.xml: """ + creationTimestamp + @"""");
                            }
                            else
                            {
                                string msg = @"Missing or empty attribute <CreationTimestamp> in SetupInfo.xml";
                                Logging.Logger.Instance.LogErrorMessage(msg);
                                if (string.IsNullOrEmpty(CmdLineOptions.ClOptions.Uninstall))
                                {
                                    throw new Exception(msg);
                                }
                            }


                            // For installs, _BsSetupKind starts as "Product" and is replaced by
                            // the SetupKind attribute when one is present; BootstrapperMain later
                            // compares it with "GR". UniqueMsiSetupName is copied into the
                            // properties only when present.
                            if (CmdLineOptions.ClOptions.Install)
                            {
                                // Get Product DisplayName from CD (XML File)
                                string displayName = DataStores.Helpers.GetAttributeInfoFromXML(
                                    defaultSetupInfoFile, @"DisplayName");

                                subtitle = DataStores.Helpers.GetAttributeInfoFromXML(
                                    defaultSetupInfoFile, @"Subtitle");

                                DataStores.Globals.Properties.AddProperty(
                                    @"_BsSetupKind",
                                    @"Product");

                                string setupKind = string.Empty;
                                setupKind = DataStores.Helpers.GetAttributeInfoFromXML(
                                    defaultSetupInfoFile, @"SetupKind");
                                if (!string.IsNullOrEmpty(setupKind))
                                {
                                    DataStores.Globals.Properties.AddProperty(@"_BsSetupKind", setupKind);
                                }

                                string uniqueMsiSetupName = DataStores.Helpers.GetAttributeInfoFromXML(
                                    defaultSetupInfoFile, @"UniqueMsiSetupName");
                                if (!string.IsNullOrEmpty(uniqueMsiSetupName))
                                {
                                    DataStores.Globals.Properties.AddProperty("_BsUniqueMsiSetupName", uniqueMsiSetupName);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure while creating the window or reading SetupInfo.xml ends
                            // the run with -1 after the ZIP cache is cleared; the log files are
                            // not copied on this path.
                            Logging.Logger.Instance.LogErrorMessage(@"Error: """ + ex.Message + @"""");

                            Logging.Logger.Instance.LogErrorMessage(
                                @"Stack trace: " + Logging.Logger.Instance.GetFullStackTrace(ex));

                            errorLevel = -1;

                            Logging.Logger.Instance.LogErrorMessage(@"Initialization error!");
                            Logging.Logger.Instance.LogErrorMessage(@"Aborting: Exit code: -1");

                            Logging.Logger.Instance.LogInfoMessage(@"Collected Errorcodes: -1");
                            Logging.Logger.Instance.LogInfoMessage(@"BOOTSTRAPPER_GLOBALRETURN: -1");

                            // Do cleanup
                            DataStores.Helpers.ClearUpZipCache();

                            return errorLevel;
                        }

                        // Membership in an administrators role and Windows Installer 4.5 or newer
                        // are checked only now, after the background window exists; failing either
                        // check returns -2 after cleanup and a log copy.
                        if (!CheckPreconditions())
                        {
                            Logging.Logger.Instance.LogErrorMessage(@"ERROR: Aborting: preconditions not met!");
                            Logging.Logger.Instance.LogErrorMessage(@"ERROR: Aborting: Exit code: -2");

                            Logging.Logger.Instance.LogInfoMessage(@"Collected Errorcodes: -2");
                            Logging.Logger.Instance.LogInfoMessage(@"BOOTSTRAPPER_GLOBALRETURN: -2");

                            // Do cleanup
                            DataStores.Helpers.ClearUpZipCache();
                            DataStores.Helpers.CopyLogfiles();

                            errorLevel = -2;
                            return errorLevel;
                        }


                        // In this file a true result from PollIsNoMsiInProgress is treated as an
                        // installer operation that is still running. This first poll ends the run
                        // with -2 and copies the logs, while the later polls with (1, 60) either
                        // only wait or stop the install or maintenance step.
                        Logging.Logger.Instance.LogTraceMessage(UserInterface.Forms.Resources.Resources.BackgroundWindow_Activity_WaitMSI);

                        // Check for status MSI in progress (from previous installation run probably)
                        if (MsiInProgress.PollIsNoMsiInProgress(1, 10))
                        {
                            Logging.Logger.Instance.LogErrorMessage(@"An external MSI operation is still in progress. torneTec Setup can't continue.");
                            
                            Logging.Logger.Instance.LogInfoMessage(@"Collected Errorcodes: -2");
                            Logging.Logger.Instance.LogInfoMessage(@"BOOTSTRAPPER_GLOBALRETURN: -2");

                            // Do cleanup
                            DataStores.Helpers.CopyLogfiles();

                            errorLevel = -2;

                            return errorLevel;
                        }

                        // The property is set just before InstallerFileStore.SetMSILogMode is
                        // called, which chooses between the verbose and normal MSI log switches.
                        if (CmdLineOptions.ClOptions.Verbose)
                        {
                            DataStores.Globals.Properties.AddProperty(@"BsVerboseMsiLog", @"1");
                        }

                        // Set MsiLogMode (Verbose= '/l*v" or Normal= "/l ")
                        DataStores.InstallerFileStore.SetMSILogMode();


                        // Check, restart requirement (RebootRequired and FileRenameOperations) a first time before geting to the worker
                        bool bRestartRequired = false;

                        // Check, restart requirement (FileRenameOperations)
                        // Checks, if last setup has required a Reboot OR if there are FileRenameOperations
                        // Later in AskAndMarkForReboot will be checked if an action has demanded a reboot.
                        bRestartRequired = RebootRequired.CheckIsPreviousRebootRequired();
                        // The pending-file-rename check runs only when no previous-reboot flag was
                        // found, and one true result from either source is enough. Example: the
                        // previous-reboot flag is set, so the rename check is skipped and
                        // bRestartRequired stays true.
                        if (!bRestartRequired)
                        {
                            bRestartRequired = RebootRequired.CheckPendingFileRenameOperationsKeyValue();
                        }

                        if (bRestartRequired)
                        {
                            // --ignorependingreboot turns a pending restart into warnings in the
                            // log and on the console and lets the run go on. Without it the run
                            // ends with -1, and this path neither clears the ZIP cache nor copies
                            // the logs.
                            if (CmdLineOptions.ClOptions.IgnorePendingReboot)
                            {
                                Logging.Logger.Instance.LogWarningMessage(@"Pending restart was detected!");
                                Logging.Logger.Instance.LogWarningMessage(@"torneTec Setup will ignore required restart before or after installing torneTec products.");
                                System.Console.WriteLine(@"WARN: Pending restart was detected!");
                                System.Console.WriteLine(@"torneTec Setup will ignore required restart before or after installing torneTec products.");
                            }
                            else
                            {
                                // The ?? keeps the log call from receiving a null message when the
                                // resource string is missing.
                                Logging.Logger.Instance.LogErrorMessage(Resources.Msg_Error_PreviousRebootRequired ?? string.Empty);
                                errorLevel = -1;

                                Logging.Logger.Instance.LogInfoMessage(@"Collected Errorcodes: " + errorLevel);
                                Logging.Logger.Instance.LogInfoMessage(@"BOOTSTRAPPER_GLOBALRETURN: " + errorLevel);
                                return errorLevel;
                            }
                        }

                        // The last check for prerequisite software installations or pending file renames
                        // After Installation has finished...
                        MsiInProgress.PollIsNoMsiInProgress(1, 60);

                        // Before BootstrapperMain, one more installer poll runs with its result
                        // ignored, and the registry pointer to the log folder is saved and then
                        // replaced with this run's folder. Afterwards a top-level run removes the
                        // pointer, while a cascaded run writes the saved value back, so the parent
                        // bootstrapper's pointer is still there after the nested run.
                        string registryInfoForLogOld = LogInfoForRegistry.GetRegistryInfoForLog();
                        LogInfoForRegistry.SetRegistryInfoForLog(DataStores.Helpers.LoggingDirFullName);

                        // BootstrapperMain returns only 0 or -10; failures inside DoInstall or
                        // DoModifyRepairOrUninstall are stored in ErrorState fields or thrown, and
                        // a throw ends in the catch block below.
                        errorLevelFromGlobalSetup = BootstrapperMain(args);

                        if (!CmdLineOptions.ClOptions.Cascaded)
                        {
                            Logging.Logger.Instance.LogTraceMessage(@"Not Cascaded: Remove the registry info of the temporary BootStrapper logging dir");
                            LogInfoForRegistry.RemoveRegistryInfoForLog();
                        }
                        else
                        {
                            Logging.Logger.Instance.LogTraceMessage(@"Cascaded: Restore the saved value of parent BootStrapper Logging dir");
                            LogInfoForRegistry.SetRegistryInfoForLog(registryInfoForLogOld);
                        }

                        // The last check for prerequisite software installations or pending file renames
                        // After setup hase changed any files...
                        AskAndMarkForReboot();

                        // AskAndMarkForReboot, called just above, is used for the reboot state it
                        // records; it returns false on every path and its result is not used. The
                        // history file path is only written to the log here, and WriteHistoryLog
                        // receives the folder from GetLoggingDir.
                        string myLogName = @"torneTec_InstallationHistoryLog.csv";
                        string CommonAppDataDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                        string myLogDir = Path.Combine(CommonAppDataDir, @"torneTec");
                        string historyLogFile = Path.Combine(myLogDir, myLogName);
                        Logging.Logger.Instance.LogInfoMessage(@"The torneTec History Logging can be found here: <" + historyLogFile + ">");

                        // The exit code is a sum. errorLevel is still 0 here because every earlier
                        // non-zero assignment was followed by a return, so the result is
                        // BootstrapperMain's code plus ErrorState.ErrorLevelCollected. Example:
                        // -10 from BootstrapperMain with nothing collected gives -10, and any
                        // non-zero sum logs Msg_Error_GlobalErrors.
                        errorLevel = errorLevel + errorLevelFromGlobalSetup + ErrorState.ErrorLevelCollected;
                        if (0 != errorLevel)
                        {
                            Logging.Logger.Instance.LogErrorMessage(Resources.Msg_Error_GlobalErrors);
                        }

                        string myLogDir2 = DataStores.Helpers.GetLoggingDir();

                        // _BsSkipSetupByUser is given "1" through AddDefaultProperty earlier in
                        // Main, "0" at the start of DoInstall and DoModifyRepairOrUninstall, and
                        // "1" again when their PreMsi or PostMsi actions return false. No history
                        // entry is written when its final value is "1".
                        if (@"1" != DataStores.Globals.Properties.GetProperty(@"_BsSkipSetupByUser"))
                        {
                            WriteHistoryLog(myLogDir2);
                        }

                        // ---------------------------------------------------------------------
                        Logging.Logger.Instance.LogInfoMessage(@"Collected Errorcodes: " + errorLevel);
                        Logging.Logger.Instance.LogInfoMessage(@"BOOTSTRAPPER_GLOBALRETURN: " + errorLevel);

                        // Do cleanup
                        DataStores.Helpers.ClearUpZipCache();
                        DataStores.Helpers.CopyLogfiles();

                        // The bootstrapper files are removed only after an uninstall that also set
                        // _BSDeleteBootstrapper to "1", and only after the logs have been copied
                        // just above.
                        if (@"1" == DataStores.Globals.Properties.GetProperty(@"_BsUninstall"))
                        {
                            if (@"1" == DataStores.Globals.Properties.GetProperty(@"_BSDeleteBootstrapper"))
                            {
                                DataStores.Helpers.ClearUpBootStrapper();
                            }
                        }

                        // be sure to exit any form dialogs being opened
                        Application.Exit();
                        // Application.Exit closes any forms that are still open before the exit
                        // code goes back to the caller.
                        return errorLevel;
                    }
                    catch (Exception ex)
                    {

                        // Any exception that escapes the steps above, including those thrown from
                        // DoInstall or the maintenance path, lands here. The code is -9 plus
                        // BootstrapperMain's result plus ErrorState.ErrorLevelCollected. Example:
                        // a throw before BootstrapperMain leaves errorLevelFromGlobalSetup at 0,
                        // so with nothing collected the exit code is -9. Early returns inside the
                        // try never reach this block.
                        Logging.Logger.Instance.LogErrorMessage(@"Error occurred in BootStrapper!");
                        Logging.Logger.Instance.LogErrorMessage(@"Reason: ""{0}""", ex.Message);
                        Logging.Logger.Instance.LogErrorMessage(@"Stack trace: {0}", Logging.Logger.Instance.GetFullStackTrace(ex));

                        errorLevel = -9;
                        errorLevel = errorLevel + errorLevelFromGlobalSetup + ErrorState.ErrorLevelCollected;
                        Logging.Logger.Instance.LogErrorMessage(@"ERROR: Aborting: Exit code: {0}", errorLevel);

                        Logging.Logger.Instance.LogInfoMessage(@"Collected Errorcodes: {0}", errorLevel);
                        Logging.Logger.Instance.LogInfoMessage(@"BOOTSTRAPPER_GLOBALRETURN: {0}", errorLevel);

                        // Do cleanup
                        DataStores.Helpers.ClearUpZipCache();
                        DataStores.Helpers.CopyLogfiles();

                        return errorLevel;
                    }
                }
                catch (Exception ex)
                {
                    
                    // Reached when the culture setup fails or a logging call inside the inner
                    // catch throws; it returns -1 without adding the collected error levels and
                    // without copying the logs.
                    Logging.Logger.Instance.LogErrorMessage(@"Error: {0}", ex.Message);
                    Logging.Logger.Instance.LogErrorMessage(ex.StackTrace);
                    errorLevel = -1;
                    return errorLevel;
                }

            
            }
        }

        /// <summary>
        /// Builds one entry for the global history log from the DisplayName in InfoStore and the
        /// mode flags, then passes it to GlobalLog.CreateGlobalLogEntry with the fixed type
        /// "Setup". A pre-release name gets a suffix: DisplayName " Prod " with PRERELEASE "1" and
        /// Subtitle "Beta" gives "Prod (PreRelease Beta)", and a set CreationTimestamp is added
        /// inside the parentheses too. A missing or null DisplayName leaves the name empty.
        /// </summary>
        private static void WriteHistoryLog(string myLogDir)
        {

            var displayName = string.Empty;

            string tmpValue;

            if (DataStores.Globals.InfoStore.Info.TryGetValue(@"DisplayName", out tmpValue))
            {
                if (null != tmpValue)
                {
                    displayName = tmpValue.Trim();
                    if (DataStores.PropertyStore.GlobalProperties.GetProperty(@"PRERELEASE").Equals(@"1"))
                    {   
                        displayName = displayName + @" (PreRelease";
                        string subtitle = DataStores.PropertyStore.GlobalProperties.GetProperty(@"Subtitle");
                        if ((null != subtitle) && (!subtitle.Equals(string.Empty)))
                        {
                            displayName = displayName + " " + subtitle;
                        }
                        string creationTimestamp = DataStores.PropertyStore.GlobalProperties.GetProperty(@"CreationTimestamp");
                        if ((null != creationTimestamp) && (!creationTimestamp.Equals(string.Empty)))
                        {
                            displayName = displayName + " " + creationTimestamp;
                        }
                        displayName += @")";
                    }
                }

            }

            // The mode is taken from the first flag equal to "1", in the order install, modify,
            // repair, uninstall; when none is set, the entry gets an empty kind.
            var setupKind = string.Empty;
            if (@"1" == DataStores.Globals.Properties.GetProperty(@"_BsInstall"))
            {
                setupKind = @"Install";
            }
            else if (@"1" == DataStores.Globals.Properties.GetProperty(@"_BsModify"))
            {
                setupKind = @"Modify";
            }
            else if (@"1" == DataStores.Globals.Properties.GetProperty(@"_BsRepair"))
            {
                setupKind = @"Repair";
            }
            else if (@"1" == DataStores.Globals.Properties.GetProperty(@"_BsUninstall"))
            {
                setupKind = @"Uninstall";
            }

            const string type = @"Setup";
            var gl = new GlobalLog();
            gl.CreateGlobalLogEntry(displayName, type, setupKind, myLogDir);

        }



        /// <summary>
        /// Runs the chosen setup mode and returns 0 or -10. It first uses programs.txt to refuse
        /// the run while listed GUI programs are open and to end listed GUI-less processes. Then
        /// the options are checked in the order install, repair, modify, uninstall, and only the
        /// first one present is acted on. Its own failures give -10, while DoInstall and
        /// DoModifyRepairOrUninstall report theirs through ErrorState or exceptions.
        /// </summary>
        private static int BootstrapperMain(string[] args)
        {
            int errorLevel = 0;

            // ----------------------------------------------------------
            // BP: Checking running BootStrapper and needed products start
            // ----------------------------------------------------------
            // programsIndex contains the list of setups to be checked using BOOTSTRAPPER_CHECK_PROGRAMS_RUNNING
            IList<string> running = new List<string>();
            var programsFile = string.Empty;

            // Attention: This file is a mix of programs with both types "GUI" and "GUIless"
            // BOOTSTRAPPER_CHECK_PROGRAMS_RUNNING checks entries with type "GUI" only.
            // In BOOTSTRAPPER_DEINSTALL_PROGRAM entries with both types are ignored, because the files
            // have already been consumed and doesn't exist anymore.
            if (CmdLineOptions.ClOptions.Install)
            {
                // For an install, programs.txt comes from the media folder in MsiSearchPath; for
                // the other modes it is the copy beside the running executable. DoInstall and
                // DoModifyRepairOrUninstall copy the media's programs.txt into
                // InstalledBootstrapperPath at the end of a run.
                programsFile = Path.Combine(CmdLineOptions.ClOptions.MsiSearchPath, @"programs.txt");
            }
            else
            {
                programsFile = Path.Combine(Application.StartupPath, @"programs.txt");
            }
            var programsFileInfo = new FileInfo(programsFile);

            // Without programs.txt both running-program checks are skipped, and the run goes
            // straight to the mode choice.
            if (programsFileInfo.Exists)
            {
                Logging.Logger.Instance.LogInfoMessage(@"Checking running processes start:");

                running.Clear();
                // Only entries of type "GUI" are checked here. BootStrapper.exe is removed from
                // the result so this process does not block itself; List.Remove matches that exact
                // casing. Any other remaining name is logged and the method returns -10 before any
                // mode runs. A null list is treated like an empty one.
                if (RunningPrograms.CheckRunningPrograms(programsFile, @"GUI", out running))
                {
                    if ((null != running) && (0 < running.Count))
                    {
                        running.Remove(@"BootStrapper.exe");
                    }

                    if ((null != running) && (0 < running.Count))
                    {
                        Logging.Logger.Instance.LogErrorMessage(@"Running programs found:");
                        foreach (string process in running)
                        {
                            Logging.Logger.Instance.LogErrorMessage(@"Close the following programs first: {0}",
                                                process);
                        }
                        Logging.Logger.Instance.LogErrorMessage(@"and restart torneTec Setup.");
                        Logging.Logger.Instance.LogErrorMessage(@"torneTec Setup aborts.");
                        errorLevel = -10;
                        return errorLevel;
                    }
                }

                IList<string> running2 = new List<string>();
                // GUI-less entries never stop the run: after BootStrapper.exe is dropped, the rest
                // go straight to KillProceses, and the only condition checked is the return value
                // of CheckRunningPrograms.
                if (RunningPrograms.CheckRunningPrograms(programsFile, @"GUIless", out running2))
                {
                    if ((null != running2) && (0 < running2.Count))
                    {
                        running2.Remove(@"BootStrapper.exe");
                    }

                    if ((null != running2) && (0 < running2.Count))
                    {
                        // Try to kill those "GUIless" processes and skip errors
                        RunningPrograms.KillProceses(running2);
                    }
                }
                Logging.Logger.Instance.LogInfoMessage(@"Checking running processes finished.");
            }
            // --------------------------------------------------------
            // BP: Checking running BootStrapper and needed products ende
            // --------------------------------------------------------

            Logging.Logger.Instance.LogInfoMessage(@"Checking for valid command line parameters.");

            if (CmdLineOptions.ClOptions.Install)
            {
                bool bInstallFirst = false;

                Logging.Logger.Instance.LogTraceMessage(
                    @"--install command line parameter found. Check, if the product is already installed.");

                List<ArpMainEntry> result;
                try
                {
                    // CheckIfProductIsAlreadyInstalled loads the MSI data and returns every
                    // installed instance of MAINPRODUCTCODE, after which NOTLASTINSTANCE is reset
                    // to "0". If it throws, result stays null and the check below returns -10.
                    result = CheckIfProductIsAlreadyInstalled();
                    DataStores.Globals.Properties.AddProperty(@"NOTLASTINSTANCE", @"0");
                }
                catch (Exception ex)
                {
                    Logging.Logger.Instance.LogFatalMessage(
                                            @"Error while checking for installed instances. Exception: ""{0}"".", ex.Message);
                    Logging.Logger.Instance.LogFatalMessage(
                                        @"Stack trace: {0}", Logging.Logger.Instance.GetFullStackTrace(ex));

                    result = null;
                    errorLevel = -10;
                }
                if (null == result)
                {
                    // There been an error message already while checking for installed instances
                    bInstallFirst = false;
                    Logging.Logger.Instance.LogErrorMessage(@"Error while checking for installed instances. Error message box already shown.");
                    errorLevel = -10;
                    return errorLevel;
                }

                // No installed instance means a plain first install. When instances exist, a
                // cascaded run always installs; otherwise only a setup whose _BsSetupKind is "GR"
                // can still count as a first install, and only when the MSI on the media is newer.
                // Every other case goes to the instance-count rules further down.
                if (0 == result.Count)
                {
                    // No previous instance installed
                    bInstallFirst = true;
                }
                else if (0 < result.Count)
                {
                    // With property _BsCascadedBootStrapper we can differentiate between:
                    // 1) Check if setup is already installed or not (_BsCascadedBootStrapper not set), 
                    // 2) Install of setup when no other instance is installed (_BsCascadedBootStrapper not set)
                    // 3) Install of setup when there is already one instance of the same setup version
                    //    never got installed (_BsCascadedBootStrapper not set)
                    // 4) Install of setup when already one or more instance of the same version or other versions
                    //    are already installed.
                    if (@"1" == DataStores.Globals.Properties.GetProperty(@"_BsCascadedBootStrapper"))
                    {
                        bInstallFirst = true;
                    }
                    else
                    {
                        // Only result[0] is compared, so when several instances are installed, the
                        // version of the first one returned by GetAllInstalledInstances decides.
                        if (@"GR" == DataStores.Globals.Properties.GetProperty(@"_BsSetupKind"))
                        {
                            var installedVersion = result[0].Version;
                            Logging.Logger.Instance.LogTraceMessage(@"installedVersion: " + installedVersion);
                            // Reading the MSI file
                            MsiVersion msiFileVersion = null;
                            // The MSI used is the first *.msi file in the MsiSearchPath property.
                            // A missing folder makes GetFiles throw out of BootstrapperMain into
                            // Main's catch, while a failed version read is only logged and leaves
                            // msiFileVersion null, which keeps bInstallFirst false.
                            string[] fileNames = Directory.GetFiles(
                                DataStores.Globals.Properties.GetProperty(@"MsiSearchPath"), @"*.msi");

                            if (0 != fileNames.Length)
                            {
                                Logging.Logger.Instance.LogInfoMessage(
                                    @"Found MSI file: {0}", fileNames[0]);
                                var msiFileInfo = (FileInfo)null;
                                string fileName = fileNames[0];
                                try
                                {
                                    msiFileInfo = new FileInfo(fileName);
                                }
                                catch (Exception ex)
                                {
                                    string msg = @"Can't get FileInfo for MSI file """ + fileName + @""". Exception: """ + ex.Message + @""".";
                                    Logging.Logger.Instance.LogErrorMessage(msg);
                                }
                                if ((null == msiFileInfo) || (!msiFileInfo.Exists))
                                {
                                    string msg = @"File """ + fileName + @""" does not exist.";
                                    Logging.Logger.Instance.LogErrorMessage(msg);
                                }

                                string directoryName = Helpers.Filesystem.EndWithPathSeperator(msiFileInfo.Directory.FullName);

                                try
                                {
                                    string productVersion = InternalMSIHelper.GetMsiProductVersionProperty(msiFileInfo.FullName);

                                    msiFileVersion = new MsiVersion(productVersion);
                                    Logging.Logger.Instance.LogInfoMessage(
                                        @"ProductVersion: {0}", productVersion);
                                }
                                catch (Exception ex)
                                {
                                    string msg = @"Can't get product code and/or version from MSI file """ + msiFileInfo.FullName + @""". Exception: """ + ex.Message + @""".";
                                    Logging.Logger.Instance.LogErrorMessage(msg);
                                }
                            }
                            // Installs only when the installed version sorts below the MSI
                            // version. Example: installed 2.1 against MSI 2.2 gives a negative
                            // CompareTo and installs; equal versions or an older MSI go on to the
                            // instance-count checks.
                            if ((null != msiFileVersion) && (0 > installedVersion.CompareTo(msiFileVersion)))
                            {
                                bInstallFirst = true;
                            }
                        }
                    }
                }

                // When this is not a first install, another instance is added only if InfoStore
                // has a Transformations entry other than "0" and fewer than 15 instances exist;
                // with 15 already installed, a 16th is refused. Both refusals set -10 and fall
                // through to the end of the method, unlike the earlier failures, which return at
                // once.
                if (bInstallFirst)
                {
                    DoInstall();
                }
                else if(null != result)
                {
                    Logging.Logger.Instance.LogInfoMessage(
                        @"The product is already installed {0} times.", result.Count);

                    if ((!DataStores.Globals.InfoStore.Info.ContainsKey("Transformations"))
                        || (@"0" == DataStores.Globals.InfoStore.Info["Transformations"]))
                    {
                        Logging.Logger.Instance.LogErrorMessage(
                            @"The product is already {0} times installed, but the installation of product transformations is not enabled.", 
                            result.Count);
                        errorLevel = -10;
                    }
                    else if (15 <= result.Count)
                    {
                        Logging.Logger.Instance.LogErrorMessage(
                                                @"Maximum supported number of instance installations ({0}) reached. Cannot install more instances of this product.", 15);
                        errorLevel = -10;
                    }
                    else
                    {
                        DoInstall();
                    }
                }
            }
            else if (0 != CmdLineOptions.ClOptions.Repair.Length)
            {
                Logging.Logger.Instance.LogInfoMessage(
                                        @"--repair command line parameter found. Doing repair for product ""{0}"".", CmdLineOptions.ClOptions.Repair);

                // The ArpMainEntry is built from the product code given with --repair. An entry
                // that is not the active instance is refused with -10, and the message names its
                // InstallLocation, or "Unknown" when that is empty.
                var arpMainEntry = new ArpMainEntry(CmdLineOptions.ClOptions.Repair);

                if (!arpMainEntry.IsActiveInstance)
                {
                    // Not active 
                    string reason = @"Unknown";
                    string loc = arpMainEntry.InstallLocation;
                    if (!string.IsNullOrEmpty(loc))
                    {
                        reason = loc;
                    }
                    string msg =
                        string.Format(
                            Resources.Msg_Maint_Set_Not_Active,
                            reason, CmdLineOptions.ClOptions.Repair);
                    Logging.Logger.Instance.LogErrorMessage(msg);
                    errorLevel = -10;

                    return errorLevel;
                }

                // Set the custom action property for repair
                DataStores.Globals.Properties.DeleteProperty(
                    @"_BsInstall");
                DataStores.Globals.Properties.DeleteProperty(
                    @"_BsModify");
                DataStores.Globals.Properties.AddProperty(
                    @"_BsRepair", @"1");
                DataStores.Globals.Properties.DeleteProperty(
                    @"_BsUninstall");

                // Do Repair
                DoModifyRepairOrUninstall(CmdLineOptions.ClOptions.Repair);
            }
            else if ((0 != CmdLineOptions.ClOptions.Modify.Length) || (0 != CmdLineOptions.ClOptions.Uninstall.Length))
            {
                // When both --modify and --uninstall are given, modify wins. Each branch follows
                // the repair pattern: check that the instance is active, set only that mode's flag
                // to "1" and delete the other three, then call DoModifyRepairOrUninstall with the
                // given code.
                if (0 != CmdLineOptions.ClOptions.Modify.Length)
                {
                    Logging.Logger.Instance.LogInfoMessage(
                        @"--modify command line parameter found. Doing modify for product ""{0}"".", CmdLineOptions.ClOptions.Modify);

                    var arpMainEntry = new ArpMainEntry(CmdLineOptions.ClOptions.Modify);

                    if (!arpMainEntry.IsActiveInstance)
                    {
                        // Not active
                        string reason = @"Unknown";
                        string loc = arpMainEntry.InstallLocation;
                        if (!string.IsNullOrEmpty(loc))
                        {
                            reason = loc;
                        }
                        string msg =
                            string.Format(
                                Resources.Msg_Maint_Set_Not_Active,
                                reason, CmdLineOptions.ClOptions.Modify);
                        Logging.Logger.Instance.LogErrorMessage(msg);
                        errorLevel = -10;

                        return errorLevel;
                    }

                    // Set the custom action property for modify
                    DataStores.Globals.Properties.DeleteProperty(@"_BsInstall");
                    DataStores.Globals.Properties.AddProperty(@"_BsModify", @"1");
                    DataStores.Globals.Properties.DeleteProperty(@"_BsRepair");
                    DataStores.Globals.Properties.DeleteProperty(@"_BsUninstall");

                    // Do Modify
                    DoModifyRepairOrUninstall(CmdLineOptions.ClOptions.Modify);
                }
                else if (0 != CmdLineOptions.ClOptions.Uninstall.Length)
                {
                    Logging.Logger.Instance.LogInfoMessage(
                        @"--uninstall command line parameter found. Doing uninstall for product ""{0}"".", CmdLineOptions.ClOptions.Uninstall);

                    var arpMainEntry = new ArpMainEntry(CmdLineOptions.ClOptions.Uninstall);

                    if (!arpMainEntry.IsActiveInstance)
                    {
                        // Not active
                        string reason = @"Unknown";
                        string loc = arpMainEntry.InstallLocation;
                        if (!string.IsNullOrEmpty(loc))
                        {
                            reason = loc;
                        }
                        string msg =
                            string.Format(
                                Resources.Msg_Maint_Set_Not_Active,
                                reason, CmdLineOptions.ClOptions.Uninstall);
                        Logging.Logger.Instance.LogErrorMessage(msg);
                        errorLevel = -10;

                        return errorLevel;
                    }

                    // Set the custom action property for uninstall
                    DataStores.Globals.Properties.DeleteProperty(@"_BsInstall");
                    DataStores.Globals.Properties.DeleteProperty(@"_BsModify");
                    DataStores.Globals.Properties.DeleteProperty(@"_BsRepair");
                    DataStores.Globals.Properties.AddProperty(@"_BsUninstall", @"1");

                    // Do Uninstall
                    DoModifyRepairOrUninstall(CmdLineOptions.ClOptions.Uninstall);
                }
            }

            // Every path that did not return early reaches this point, including the two
            // instance-count refusals, so the registry value is removed after the mode step
            // whatever its outcome.
            DataStores.Helpers.RemovePathExtensionRegistryValue();

            Logging.Logger.Instance.LogInfoMessage(
                                    @"Reached end of BootstrapperMain. Exiting with {0}.", errorLevel);

            return errorLevel;
        }

        /// <summary>
        /// Gathers restart reasons after the setup step and records them through
        /// RebootRequired.SetIsPrevRebootRequired. The reasons are the previous-reboot flag,
        /// pending file renames (checked only when that flag is clear), and the _BsMsiRebootNeeded
        /// and _BsActionRebootNeeded properties; each state is logged. It returns false on every
        /// path.
        /// </summary>
        private static bool AskAndMarkForReboot()
        {
            var result = false;

            var checkPendingFileRenameOperations = false;
            var checkpreviousRebootRequired = false;
            var pendingFileRenameOperations = false;
            var msiFileRebootRequired = false;
            var bsActionReboootRequired = false;
            var msiFileAdminRebootRequired = false;

            // Check, restart requirement (RebootRequired)
            checkpreviousRebootRequired = RebootRequired.CheckIsPreviousRebootRequired();

            // Check, restart requirement (FileRenameOperations)
            if (!checkpreviousRebootRequired)
            {
                checkPendingFileRenameOperations = RebootRequired.FindPendingFileRenameOperationsKeyValue();
            }

            // Check restartAfterInstallationRequired
            var propertyValue = DataStores.Globals.Properties.GetProperty(@"_BsMsiRebootNeeded");
            // A property counts as set when it is non-empty and not "0" (compared ignoring case):
            // "1" or "true" turn it on, while null, "" and "0" do not.
            if ((!string.IsNullOrEmpty(propertyValue)) && (!propertyValue.Equals(@"0", StringComparison.OrdinalIgnoreCase)))
            {
                msiFileRebootRequired = true;
            }

            propertyValue = DataStores.Globals.Properties.GetProperty(@"_BsActionRebootNeeded");
            if (!string.IsNullOrEmpty(propertyValue) && (!propertyValue.Equals(@"0", StringComparison.OrdinalIgnoreCase)))
            {
                bsActionReboootRequired = true;
            }

            propertyValue = DataStores.Globals.Properties.GetProperty(@"_BsActionAdminRebootNeeded");
            if (!string.IsNullOrEmpty(propertyValue) && (!propertyValue.Equals(@"0", StringComparison.OrdinalIgnoreCase)))
            {
                msiFileAdminRebootRequired = true;
            }

            if (checkpreviousRebootRequired)
            {
                Logging.Logger.Instance.LogWarningMessage(@"tornetecRebootRequired == true");
            }
            else
            {
                Logging.Logger.Instance.LogInfoMessage(@"tornetecRebootRequired == false");
            }

            if (checkPendingFileRenameOperations)
            {
                Logging.Logger.Instance.LogWarningMessage(@"pendingFileRenameOperations == true");
                pendingFileRenameOperations = true;
            }
            else
            {
                Logging.Logger.Instance.LogInfoMessage(@"pendingFileRenameOperations == false");
            }

            if (msiFileRebootRequired)
            {
                Logging.Logger.Instance.LogWarningMessage(@"msiFileRebootRequired == true");
            }
            else
            {
                Logging.Logger.Instance.LogInfoMessage(@"msiFileRebootRequired == false");
            }


            if (msiFileAdminRebootRequired)
            {
                Logging.Logger.Instance.LogInfoMessage(@"msiFileAdminRebootRequired == true");
            }
            else
            {
                Logging.Logger.Instance.LogInfoMessage(@"msiFileAdminRebootRequired == false");
            }

            if (bsActionReboootRequired)
            {
                Logging.Logger.Instance.LogWarningMessage(@"bsActionReboootRequired == true");
            }
            else
            {
                Logging.Logger.Instance.LogInfoMessage(@"bsActionReboootRequired == false");
            }

            // The admin-reboot property does not trigger this branch on its own. It only decides
            // whether the restart is marked as one as admin (2) or a plain one (1).
            if (pendingFileRenameOperations || checkpreviousRebootRequired || msiFileRebootRequired || bsActionReboootRequired)
            {
                if (msiFileAdminRebootRequired)
                {
                    RebootRequired.SetIsPrevRebootRequired(true);
                }
                else
                {
                    RebootRequired.SetIsPrevRebootRequired(false);
                }

                Logging.Logger.Instance.LogTraceMessage(@"The ""_BsMsiRebootNeeded"" or ""_BsActionRebootNeeded"" property is set.");

                // --ignorependingreboot only skips the rest of this branch: the reboot mark has
                // already been written above, and both paths return the same false.
                if (CmdLineOptions.ClOptions.IgnorePendingReboot)
                {
                    Logging.Logger.Instance.LogInfoMessage(
                        @"Restart cancelled by commandline option --ignorependingreboot.");
                    return result;
                }
            }
            else
            {
                Logging.Logger.Instance.LogInfoMessage("No restart required");
            }

            return result;
        }

        /// <summary>
        /// Loads the MSI information into the globals, then lists the installed instances of the
        /// MAINPRODUCTCODE property. NotImplementedException passes through unchanged. Any other
        /// failure, or an empty product code, sets ErrorState.PreMsiErrorLevel_3 to -100 and throws
        /// InvalidOperationException. The list is stored in
        /// DataStores.InstanceStore.InstalledInstances and that stored list is returned.
        /// </summary>
        internal static List<ArpMainEntry> CheckIfProductIsAlreadyInstalled()
        {
            Logging.Logger.Instance.LogInfoMessage(@"Read the MSI files to get the MainProduct code and check if the product is already installed.");

            try
            {
                ExtractMsiFileInfoToGlobals();
            }
            catch (NotImplementedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.Logger.Instance.LogFatalMessage(
                                        @"The info from the MSI files could no be read. Exception: ""{0}"".", ex.Message);
                Logging.Logger.Instance.LogFatalMessage(
                                    @"Stack trace: {0}", Logging.Logger.Instance.GetFullStackTrace(ex));

                ErrorState.PreMsiErrorLevel_3 = -100;

                throw new InvalidOperationException(@"The info from the MSI files could no be read.", ex);
            }

            string productCode = DataStores.Globals.Properties.GetProperty(@"MAINPRODUCTCODE");
            if (string.IsNullOrEmpty(productCode))
            {
                ErrorState.PreMsiErrorLevel_3 = -100;

                Logging.Logger.Instance.LogFatalMessage(Resources.Msg_Error_ReadInstallationData1);
                Logging.Logger.Instance.LogFatalMessage(@"MainProductCode property not found or invalid.");

                throw new InvalidOperationException(@"MainProductCode property not found or invalid.");
            }

            DataStores.InstanceStore.InstalledInstances = ArpMainEntry.GetAllInstalledInstances(productCode);

            return DataStores.InstanceStore.InstalledInstances;
        }

        /// <summary>
        /// Works like CheckIfProductIsAlreadyInstalled, but the product code comes from the
        /// parameter with its last two characters replaced, not from MAINPRODUCTCODE, and the
        /// instance count is logged. DoModifyRepairOrUninstall uses the count to set
        /// NOTLASTINSTANCE.
        /// </summary>
        internal static List<ArpMainEntry> CheckIfProductIsAlreadyInstalledEx(string paramMainProductCode)
        {
            Logging.Logger.Instance.LogInfoMessage(@"Read the MSI files to get the MainProduct code and check if the product is already installed.");

            try
            {
                ExtractMsiFileInfoToGlobals();
            }
            catch (NotImplementedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logging.Logger.Instance.LogFatalMessage(
                                        @"The info from the MSI files could no be read. Exception: ""{0}"".", ex.Message);
                Logging.Logger.Instance.LogFatalMessage(
                                    @"Stack trace: {0}", Logging.Logger.Instance.GetFullStackTrace(ex));

                ErrorState.PreMsiErrorLevel_3 = -100;

                throw new InvalidOperationException(@"The info from the MSI files could no be read.", ex);
            }

            // Example: "{11111111-2222-3333-4444-555555555553}" loses "3}" and becomes
            // "{11111111-2222-3333-4444-555555555550}". A parameter shorter than two characters
            // makes Substring throw ArgumentOutOfRangeException, and a null one throws
            // NullReferenceException.
            string productCode = paramMainProductCode.Substring(0, paramMainProductCode.Length - 2);
            productCode = productCode + @"0}";

            if (string.IsNullOrEmpty(productCode))
            {
                ErrorState.PreMsiErrorLevel_3 = -100;

                Logging.Logger.Instance.LogFatalMessage(Resources.Msg_Error_ReadInstallationData1);
                Logging.Logger.Instance.LogFatalMessage(@"MainProductCode property not found or invalid.");

                throw new InvalidOperationException(@"MainProductCode property not found or invalid.");
            }

            DataStores.InstanceStore.InstalledInstances = ArpMainEntry.GetAllInstalledInstances(productCode);

            Logging.Logger.Instance.LogTraceMessage(@"InstalledInstances: {0}", DataStores.InstanceStore.InstalledInstances.Count);
            return DataStores.InstanceStore.InstalledInstances;
        }

        /// <summary>
        /// Fills DataStores.Globals from the MSI files in the folder chosen by
        /// ConstructMsiSearchPath. NotImplementedException is rethrown unchanged; any other
        /// exception sets PreMsiErrorLevel_3 to -100, is logged with its stack trace, and is
        /// rethrown to the caller.
        /// </summary>
        internal static void ExtractMsiFileInfoToGlobals()
        {
            try
            {
                DataStores.Globals.InitFromMsiFiles(ConstructMsiSearchPath());
            }
            catch (NotImplementedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ErrorState.PreMsiErrorLevel_3 = -100;

                Logging.Logger.Instance.LogFatalMessage(
                    @"Reading information from the MSI files failed: exception ""{0}""", ex.Message);
                Logging.Logger.Instance.LogFatalMessage(
                    @"Stack trace: {0}", Logging.Logger.Instance.GetFullStackTrace(ex));
                throw;
            }
        }

        /// <summary>
        /// Returns true only when the process runs as a member of the Administrators or System
        /// Operators role and Windows Installer is at least version 4.5. If either check fails, the
        /// reason is logged and false is returned, and Main then exits with -2.
        /// </summary>
        private static bool CheckPreconditions()
        {
            var windowsPrincipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            var administratorsSid = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
            var operatorsSid = new SecurityIdentifier(WellKnownSidType.BuiltinSystemOperatorsSid, null);
            if (!windowsPrincipal.IsInRole(WindowsBuiltInRole.Administrator) && !windowsPrincipal.IsInRole(WindowsBuiltInRole.SystemOperator))
            {
                Logging.Logger.Instance.LogErrorMessage(@"Missing administrator privileges!");
                return false;
            }

            MsiVersion msiVersion = Msi.GetMsiVersion();
            // Example: 3.1 fails on the major version, 4.0 fails on the minor check, and 4.5, 4.6
            // and 5.0 all pass.
            if ((msiVersion.MajorVersion < 4) || ((4 == msiVersion.MajorVersion) && (msiVersion.MinorVersion < 5)))
            {
                Logging.Logger.Instance.LogErrorMessage(
                    @"Found MSI version ""{0}"". At least version 4.5 is required.", msiVersion.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Picks the MSI folder: the command-line MsiSearchPath as given, otherwise the
        /// MsiSearchPath property with a trailing separator, otherwise an empty string. Any
        /// exception while reading them is swallowed and leaves the empty string. The result is
        /// written back to the MsiSearchPath property and returned, so later readers of the
        /// property see the same path.
        /// </summary>
        private static string ConstructMsiSearchPath()
        {
            Logging.Logger.Instance.LogTraceMessage(@"Determining the msi search path:");
            string msiSearchPath = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(CmdLineOptions.ClOptions.MsiSearchPath))
                {
                    // get the msiSearchPath from the command line, if set
                    msiSearchPath = CmdLineOptions.ClOptions.MsiSearchPath;
                    Logging.Logger.Instance.LogTraceMessage(
                        @"Using MsiSearchPath from the command line: ""{0}"".", msiSearchPath);
                }
                else if (DataStores.Globals.Properties.Contains(@"MsiSearchPath"))
                {
                    // get the msiSearchPath from the global config file
                    msiSearchPath = DataStores.Globals.Properties.GetProperty(@"MsiSearchPath");
                    // Only the property value gets a trailing separator; a command-line value is
                    // used exactly as typed.
                    msiSearchPath = Helpers.Filesystem.EndWithPathSeperator(msiSearchPath);
                    Logging.Logger.Instance.LogTraceMessage(
                        @"Using search path from the global property ""{0}"": ""{1}"".",
                        @"MsiSearchPath", msiSearchPath);
                }
            }
            catch (Exception)
            {
            }

            DataStores.Globals.Properties.AddProperty(@"MsiSearchPath", msiSearchPath);

            // Save the MsiSearchpath in the globals.
            DataStores.Globals.Properties.AddProperty(@"MsiSearchPath", msiSearchPath);
            Logging.Logger.Instance.LogTraceMessage(@"Final msi search path: ""{0}"".", msiSearchPath);
            return msiSearchPath;
        }


        /// <summary>
        /// Runs repair, modify or uninstall for the given product code, and also the rollback that
        /// DoInstall starts after failed PostMsi actions. It loads the saved global settings for
        /// the product, applies the command-line paths, runs PreMsi actions, calls the matching
        /// InstallerFileStore operation and runs PostMsi actions. It then saves the settings and
        /// copies SetupInfo.xml and programs.txt, or, for uninstall, removes registry entries,
        /// temporary settings and leftover folders. Failures are thrown as BootstrapperException or
        /// stored in ErrorState.
        /// </summary>
        private static void DoModifyRepairOrUninstall(string mainProductCode)
        {
            // Mark (initial) the setup as _BsSkipSetupByUser="0"
            DataStores.Globals.Properties.AddDefaultProperty(@"_BsSkipSetupByUser", @"0");

            Logging.Logger.Instance.LogInfoMessage(@"Starting maintenance setup ""{0}"".", mainProductCode);

            var setupInfoFile = string.Empty;
            var setupKind = string.Empty;

            // read information from installed setup
            try
            {
                // GlobalsInitialized is cleared right before LoadGlobalSettings. The command-line
                // MsiSearchPath and SearchPath are applied after the load, so when they are
                // non-empty they replace the saved values.
                DataStores.Globals.GlobalsInitialized = false;

                DataStores.Globals.LoadGlobalSettings(mainProductCode);

                Logging.Logger.Instance.LogTraceMessage(
                    @"MAINTENANCE: Overriding Proprties with the CommandLine Proprties:");

                string msiSearchPath = CmdLineOptions.ClOptions.MsiSearchPath;
                if (!string.IsNullOrEmpty(msiSearchPath))
                {
                    DataStores.Globals.Properties.AddProperty(@"MsiSearchPath", msiSearchPath);
                }

                string searchPath = CmdLineOptions.ClOptions.SearchPath;
                if (!string.IsNullOrEmpty(searchPath))
                {
                    // add optional search path if existent
                    DataStores.Globals.Properties.AddProperty(@"SearchPath", searchPath);
                }

                // RunningBootstrapperPath records the folder this executable runs from; for modes
                // other than install, modify and repair, SetupInfo.xml is read from there below.
                DataStores.Globals.Properties.AddProperty(@"RunningBootstrapperPath", Application.StartupPath);
            }
            catch (Exception ex)
            {
                // If the saved state cannot be loaded, PreMsiErrorLevel_3 is set to -100 and the
                // exception is rethrown, so it ends in Main's catch block.
                ErrorState.PreMsiErrorLevel_3 = -100;

                Logging.Logger.Instance.LogFatalMessage(
                    @"Error reading the saved setup status for product ""{0}"": exception ""{1}""", mainProductCode, ex.Message);
                throw;
            }

            // The SetupInfo.xml folder is chosen from the flags as they stand after the load:
            // install, modify and repair use the command-line MsiSearchPath, every other case the
            // folder of the running executable.
            setupInfoFile = string.Empty;

            if ((@"1" == DataStores.Globals.Properties.GetProperty(@"_BsInstall")) || 
                (@"1" == DataStores.Globals.Properties.GetProperty(@"_BsModify")) ||
                (@"1" == DataStores.Globals.Properties.GetProperty(@"_BsRepair")))
            {
                setupInfoFile = Path.Combine(CmdLineOptions.ClOptions.MsiSearchPath, @"SetupInfo.xml");
            }
            else
            {
                setupInfoFile = Path.Combine(DataStores.Globals.Properties.GetProperty(@"RunningBootstrapperPath"), @"SetupInfo.xml");
            }

            // Get Product DisplayName from CD (XML File)
            try
            {
                DataStores.Helpers.GetAttributeInfoFromXML(setupInfoFile, @"DisplayName");
            }
            catch (Exception ex)
            {
                Logging.Logger.Instance.LogWarningMessage(@"Failed to get DisplayName from SetupInfo.xml. Exception: ""{0}"".", ex.Message);
            }


            // _BsSetupKind falls back to "Product" and is replaced by a non-empty SetupKind
            // attribute; a read error keeps the fallback and only logs a warning.
            DataStores.Globals.Properties.AddProperty(
                @"_BsSetupKind",
                @"Product");
            setupKind = string.Empty;
            try
            {
                setupKind = DataStores.Helpers.GetAttributeInfoFromXML(
                    setupInfoFile, @"SetupKind");
                if (!string.IsNullOrEmpty(setupKind))
                {
                    DataStores.Globals.Properties.AddProperty(
                        @"_BsSetupKind",
                        setupKind);
                }
            }
            catch (Exception ex)
            {
                Logging.Logger.Instance.LogWarningMessage(@"Failed to get SetupKind from SetupInfo.xml. Exception: ""{0}"".", ex.Message);
            }

            string subtitle = DataStores.Helpers.GetAttributeInfoFromXML(setupInfoFile, @"Subtitle");

            // Clear the NOTLASTINSTANCE property. Only set when MAINTENANCE is running.
            DataStores.Globals.Properties.AddProperty(@"NOTLASTINSTANCE", @"0");
            // NOTLASTINSTANCE is first cleared and then set to "1" when more than one instance of
            // the derived product code is installed; the repair branch below sets it back to "0".
            if (CheckIfProductIsAlreadyInstalledEx(mainProductCode).Count > 1)
            {
                DataStores.Globals.Properties.AddProperty(@"NOTLASTINSTANCE", @"1");
            }

            if (@"1" == DataStores.Globals.Properties.GetProperty(@"_BsUninstall"))
            {
                Logging.Logger.Instance.LogTraceMessage(@"PropertyDefaultNames.BsUninstall");
                DataStores.Globals.Features.changeNewSelectionStateToUninstall();
            }

            if (@"1" == DataStores.Globals.Properties.GetProperty(@"_BsModify"))
            {
                Logging.Logger.Instance.LogTraceMessage(@"PropertyDefaultNames.BsModify");

                if (!string.IsNullOrEmpty(CmdLineOptions.ClOptions.LoadFileName))
                {
                    Logging.Logger.Instance.LogTraceMessage(@"Processing the configuration file supplied features to be installed.");
                    // For modify with a configuration file, an invalid file sets
                    // PreMsiErrorLevel_3 to -100 and ends maintenance before any action or MSI
                    // call.
                    if (!DataStores.Globals.Actions.LoadBootStrapperInput(CmdLineOptions.ClOptions.LoadFileName))
                    {
                        ErrorState.PreMsiErrorLevel_3 = -100;

                        Logging.Logger.Instance.LogErrorMessage(
                            @"Configuration file not valid: <{0}>", CmdLineOptions.ClOptions.LoadFileName);
                        return;
                    }
                }
            }

            // Unless CP_NOACTIVATE is exactly "1", the installation set in DSTARGETDIR is
            // activated, and for repair a cascaded installation-manager setup is reinstalled
            // first. Every failure in this block is logged as a warning and never stops the
            // maintenance run.
            if ((DataStores.Globals.Properties.GetProperty(@"CP_NOACTIVATE") == null) ||
                (!DataStores.Globals.Properties.GetProperty(@"CP_NOACTIVATE").Equals(@"1")))
            {
                if (@"1" == DataStores.Globals.Properties.GetProperty(@"_BsRepair"))
                {
                    try
                    {
                        Logging.Logger.Instance.LogTraceMessage(@"Repairing torneTec Installation Manager");
                        string[] targetInfo = { @"Cascaded_InstallationManager", @"2" };
                        GlobalResourcesSetups.InstallGlobalResources(
                            new[] { targetInfo }, 
                            false);
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.Instance.LogWarningMessage(@"Exception while repairing torneTec Installation Manager: {0}", ex.Message);
                        Logging.Logger.Instance.LogWarningMessage(@"No torneTec Installation Manager installed?");
                        Logging.Logger.Instance.LogWarningMessage(ex.StackTrace);
                    }
                }

                Logging.Logger.Instance.LogTraceMessage(@"Activating installation.");
                InstallationSetHandler dSInstallationManager = null;
                try
                {
                    dSInstallationManager = new InstallationSetHandler();
                }
                catch (Exception ex)
                {
                    Logging.Logger.Instance.LogWarningMessage(@"Exception while creating torneTec Installation Manager object: {0}", ex.Message);
                    Logging.Logger.Instance.LogWarningMessage(@"No torneTec Installation Manager installed?");
                    Logging.Logger.Instance.LogWarningMessage(ex.StackTrace);
                }
                if (null != dSInstallationManager)
                {
                    try
                    {
                        if (
                            !dSInstallationManager.ActivateInstallationSet(
                                DataStores.Globals.Properties.GetProperty(@"DSTARGETDIR")))
                        {
                            Logging.Logger.Instance.LogWarningMessage(
                                @"Error while activating setup: <{0}>",
                                DataStores.Globals.Properties.GetProperty(@"DSTARGETDIR"));
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.Logger.Instance.LogWarningMessage(@"Exception while activating set: {0}", ex.Message);
                        Logging.Logger.Instance.LogWarningMessage(ex.StackTrace);
                    }
                }
            }

            Logging.Logger.Instance.LogTraceMessage(@"Start PreMsi Actions");
            // PreMsi actions run after the mode flags and settings are in place. A false result,
            // from a user cancel or a failed vital action, gives _BsSkipSetupByUser "1" through
            // AddDefaultProperty and ends the method before any MSI call.
            bool actionResult = DataStores.Globals.Actions.Execute(DataStores.Interfaces.ActionExecutePoint.PreMsi);
            Logging.Logger.Instance.LogTraceMessage(@"Finished PreMsi Actions");

            if (!actionResult)
            {
                Logging.Logger.Instance.LogTraceMessage(@"The user has canceled the modify setup or an action flagged as vital failed.");

                DataStores.Globals.Properties.AddDefaultProperty(@"_BsSkipSetupByUser", @"1");

                return;
            }

            if (@"1" == DataStores.Globals.Properties.GetProperty(@"_BsUninstall"))
            {
                Logging.Logger.Instance.LogTraceMessage(@"PropertyDefaultNames.BsUninstall");
                // For uninstall, a temporary copy of the global settings is made before the MSI
                // uninstall; DeleteTemporaryGlobalSettings removes it later in the uninstall
                // branch.
                DataStores.Globals.CopyGlobalSettingsToTemp();
            }

            // A true poll result stops maintenance with only log entries; this method sets no
            // ErrorState value on this path.
            if (MsiInProgress.PollIsNoMsiInProgress(1, 60))
            {
                Logging.Logger.Instance.LogWarningMessage(@"An external MSI operation is still in progress. torneTec Setup has timed out.");
                Logging.Logger.Instance.LogErrorMessage(@"An external MSI operation is still in progress. torneTec Setup can't continue.");
                return;
            }

            if (@"1" == DataStores.Globals.Properties.GetProperty(@"_BsModify"))
            {
                Logging.Logger.Instance.LogTraceMessage(@"PropertyDefaultNames.BsModify");
                try
                {
                    // Modify calls InstallSelectedFeatures with an empty bootstrapper path. Any
                    // failure sets PreMsiErrorLevel_3 to -100 and is rethrown as
                    // BootstrapperException.
                    InstallSelectedFeatures(string.Empty, @"torneTec Setup Maintenance");
                }
                catch (Exception ex)
                {
                    ErrorState.PreMsiErrorLevel_3 = -100;

                    Logging.Logger.Instance.LogErrorMessage(
                                            @"Error modify the msi files, exception: ""{0}"".", ex.Message);
                    Logging.Logger.Instance.LogFatalMessage(
                                        @"Stack trace: {0}", Logging.Logger.Instance.GetFullStackTrace(ex));
                    throw new BootstrapperException(@"Error modify the msi files!");
                }
            }
            else if (@"1" == DataStores.Globals.Properties.GetProperty(@"_BsRepair"))
            {
                Logging.Logger.Instance.LogTraceMessage(@"PropertyDefaultNames.BsRepair");
                // when repairing set property back to 0, to delete license information in InstallLicense()
                DataStores.Globals.Properties.AddProperty(
                    @"NOTLASTINSTANCE", @"0");
                // Repair first restores the network connection to MsiSearchPath when that path is
                // set, then repairs the installed features; failures are handled as in the modify
                // branch.
                string msiSearchPath = DataStores.Globals.Properties.GetProperty(
                    @"MsiSearchPath");
                if (!string.IsNullOrEmpty(msiSearchPath))
                {

                    // When repairing, the network connection is expired. Try to restore.
                    DataStores.Helpers.RestoreConnectionForPath(msiSearchPath);

                }
                try
                {
                    DataStores.InstallerFileStore.RepairInstalledFeatures(mainProductCode,
                                                                          @"torneTec Setup Repair");
                }
                catch (Exception ex)
                {
                    ErrorState.PreMsiErrorLevel_3 = -100;

                    Logging.Logger.Instance.LogErrorMessage(
                                            @"Error repairing the installed product, exception: ""{0}"".", ex.Message);
                    Logging.Logger.Instance.LogFatalMessage(
                                        @"Stack trace: {0}", Logging.Logger.Instance.GetFullStackTrace(ex));
                    throw new BootstrapperException(@"Error repairing the installed product!");
                }
            }
            else if (@"1" == DataStores.Globals.Properties.GetProperty(@"_BsUninstall"))
            {
                Logging.Logger.Instance.LogTraceMessage(@"PropertyDefaultNames.BsUninstall");

                // The full path of *this* executable
                var currentExecutableFullPath = Application.ExecutablePath;

                // Get the subdirectories which include files extracted from the patch msi file that can be deleted now
                IList<string> pathInstallerUninstallDirectories = DataStores.Helpers.GetPatchInstallerUninstallDirectories();

                // The patch installer folders are listed before the MSI uninstall runs and removed
                // only after it succeeds; a failed uninstall throws BootstrapperException and
                // leaves them in place.
                try
                {
                    DataStores.InstallerFileStore.Uninstall(mainProductCode, @"torneTec Setup Uninstall");
                }
                catch (Exception ex)
                {
                    ErrorState.PreMsiErrorLevel_3 = -100;

                    Logging.Logger.Instance.LogFatalMessage(
                                            @"Error uninstalling the msi files. Exception: ""{0}"".", ex.Message);
                    Logging.Logger.Instance.LogFatalMessage(
                                        @"Stack trace: {0}", Logging.Logger.Instance.GetFullStackTrace(ex));
                    throw new BootstrapperException(@"Error uninstalling the msi files.");
                }

                // at this point any directories in the list of declared PatchInstallerDir can be deleted
                DataStores.Helpers.RemovePathInstallerFiles(pathInstallerUninstallDirectories);
            }

            // CommonAppDataFolder is joined by string concatenation, not Path.Combine, so it must
            // end with a separator. Example: "X\" and CLEANMAINPRODUCTCODE "ABC" give
            // "X\torneTec\ABC". This folder is used after the PostMsi actions for the license
            // check or the uninstall cleanup.
            var mainProductCodeClean = DataStores.Globals.Properties.GetProperty(@"CLEANMAINPRODUCTCODE");

            var cdDataFileFolderCd = DataStores.Globals.Properties.GetProperty(@"CommonAppDataFolder")
                                     + @"torneTec\" + mainProductCodeClean;

            DataStores.Globals.Properties.GetProperty(@"_BsTemp_LicenseDir");

            // The global and it's temporary data store files might get deleted during this action.
            Logging.Logger.Instance.LogTraceMessage(@"Start Post MSI Actions");
            // PostMsi actions run after the MSI step. A false result gives _BsSkipSetupByUser "1"
            // and ends the method before settings are saved or anything is removed.
            actionResult = DataStores.Globals.Actions.Execute(DataStores.Interfaces.ActionExecutePoint.PostMsi);
            Logging.Logger.Instance.LogTraceMessage(@"Finished Post MSI Actions");
            if (!actionResult)
            {
                Logging.Logger.Instance.LogTraceMessage(
                    @"The user has cancelled the maintenance setup or an action flagged as vital failed.");

                DataStores.Globals.Properties.AddDefaultProperty(@"_BsSkipSetupByUser", @"1");

                return;
            }

            // Resolved here, before the uninstall branch below calls
            // DeleteTemporaryGlobalSettings; that branch uses it to remove the folder when it
            // exists.
            var bsInstallerDir = DataStores.VariablePattern.ReplaceVariables(@"[%CommonProgramFiles]\torneTec\Setup\[MAINPRODUCTCODE]\Bootstrapper\");

            // Every mode except uninstall saves the settings here. If license.dsp exists in the
            // product's common-data folder, the local license storage is also created, and a
            // registry failure there is only logged.
            if (@"1" != DataStores.Globals.Properties.GetProperty(@"_BsUninstall"))
            {
                DataStores.Globals.SaveGlobalSettings();

                if (File.Exists(cdDataFileFolderCd + @"\license.dsp"))
                {
                    try
                    {
                        RegistryManipulator.CreateLocalLicenseStorage();
                    }
                    catch (RegistryManipulatorException ex)
                    {
                        Logging.Logger.Instance.LogErrorMessage(ex.Message);
                    }
                }
            }
            else if (@"1" == DataStores.Globals.Properties.GetProperty(@"_BsUninstall"))
            {
                try
                {
                    // Uninstall removes the license map and then the installation-set registry
                    // entries. A failure in the first skips the second, and either failure sets
                    // PostMsiErrorLevel_7 to -1000000 while cleanup goes on.
                    RegistryManipulator.RemoveLicenseMap();

                    RegistryManipulator.RemoveInstallationSetRegistryInfo();
                }
                catch (RegistryManipulatorException ex)
                {
                    Logging.Logger.Instance.LogErrorMessage(@"Error during cleaning up: {0}", ex.Message);
                    ErrorState.PostMsiErrorLevel_7 = -1000000;
                }

                // Delete temporary global config files, license files and install files.
                string installPath = DataStores.Globals.Properties.GetProperty(@"DSTARGETDIR");
                DataStores.Globals.DeleteTemporaryGlobalSettings();

                // The DSTOOLSDIR folder is deleted only when its resolved path exists and contains
                // mainProductCode as text, for example a path with that braced code as one of its
                // folders. Any other folder is left alone, and a failed delete is only a warning.
                string targetDir = DataStores.Globals.Properties.GetProperty(@"DSTOOLSDIR");

                if (!string.IsNullOrEmpty(targetDir))
                {
                    string realTargetDir = DataStores.VariablePattern.ReplaceVariables(targetDir);

                    if (Directory.Exists(realTargetDir))
                    {
                        // check if this is the correct directory, and
                        // if was installed by this program.
                        if ((Directory.Exists(realTargetDir)) && (realTargetDir.Contains(mainProductCode)))
                        {
                            var dirInfo = new DirectoryInfo(realTargetDir);

                            Logging.Logger.Instance.LogTraceMessage(@"Deleting directory <{0}>", realTargetDir);
                            try
                            {
                                Helpers.Filesystem.DeleteDirectory(dirInfo);
                            }
                            catch (Exception ex)
                            {
                                Logging.Logger.Instance.LogWarningMessage(
                                    @"Deleting directory <" + realTargetDir + @"> failed! Reason: " + ex.Message);
                            }
                        }
                    }
                }

                // Delete the temporary Bootstrapper Directory (coming from a msix file)
                if (Directory.Exists(bsInstallerDir))
                {
                    DataStores.Helpers.ClearUpBootStrapperDir(bsInstallerDir);
                }

                // Delete the initial user configuration directory, coming from a msix file)
                if (Directory.Exists(cdDataFileFolderCd))
                {
                    DataStores.Helpers.ClearUpInitialConfigDir(cdDataFileFolderCd);
                }
            }

            if (DataStores.Globals.Properties.GetProperty(@"_BsModify") == @"1")
            {
                DataStores.Globals.SaveGlobalSettings();
            }

            if (@"1" == DataStores.Globals.Properties.GetProperty(@"_BsUninstall"))
            {
                string targetDir = DataStores.Globals.Properties.GetProperty(@"DSTARGETDIR");
                // The target folder is kept when CP_KEEPTARGETDIR is exactly "true"
                // (case-sensitive). Otherwise a folder that still exists is deleted when it holds
                // no files at any depth, or archived and then emptied when files remain.
                if ((DataStores.Globals.Properties.GetProperty(@"CP_KEEPTARGETDIR") == null) || 
                    (!DataStores.Globals.Properties.GetProperty(@"CP_KEEPTARGETDIR").Equals(@"true")))
                {
                    Logging.Logger.Instance.LogTraceMessage(@"Check if installation directory still exists after uninstall.");
                    if (Directory.Exists(targetDir))
                    {
                        // Empty means no files at any depth; empty subfolders still count as
                        // empty, and Directory.Delete with recursion removes them as well.
                        if (Directory.GetFiles(targetDir, @"*", SearchOption.AllDirectories).Length == 0)
                        {
                            Logging.Logger.Instance.LogTraceMessage(
                                                    @"Installation directory still exists after uninstall, but contains no files: <" + targetDir + @">");

                            // Remove empty directory, because all reference counted install files are deleted
                            // as part of the MSI uninstall sequence
                            // test shows that locked files cannot be deleted but the directory can.

                            // 1st attempt
                            Logging.Logger.Instance.LogTraceMessage(@"Delete installation directory: <" + targetDir + @">");
                            try
                            {
                                Directory.Delete(targetDir, true);
                            }
                            catch (Exception)
                            {
                                Logging.Logger.Instance.LogTraceMessage(
                                    @"Could not delete installation directory.");
                                // 2nd attempt
                                if (Directory.Exists(targetDir))
                                {
                                    // The second attempt runs only if the folder still exists
                                    // after the first one failed; its error is logged as a warning
                                    // and not counted in ErrorState.
                                    try
                                    {
                                        Directory.Delete(targetDir, true);
                                    }
                                    catch (Exception exc)
                                    {
                                        Logging.Logger.Instance.LogWarningMessage(
                                            "Still could not delete installation directory. Reason: " + exc.Message);
                                        Logging.Logger.Instance.LogWarningMessage(exc.StackTrace ?? "");
                                    }
                                }
                            }
                        }
                        else
                        {
                            Logging.Logger.Instance.LogTraceMessage(
                                @"Installation directory still exists after uninstall: <" + targetDir + @">");

                            // Other programs have registered references of files in the target dir. Therefore files
                            // cannot be deleted. Save the files to a new subdirectory for users to be able to remove
                            // the remaining files of torneTec products or other software manually.

                            string saveDirectory = targetDir + "_UninstalledButNotEmpty";

                            // Example: targetDir "D:\Apps\Prod" gives saveDirectory
                            // "D:\Apps\Prod_UninstalledButNotEmpty" and an archive
                            // "Prod_<timestamp>.zip" inside it. When targetDir has no trailing
                            // separator, saveDirectory sits beside it, so the archive is not
                            // written into the folder being archived, and later uninstalls add new
                            // timestamped archives to the same folder.
                            string saveFilePath = string.Empty;
                            try
                            {
                                var di = new DirectoryInfo(targetDir);

                                string now = string.Format(@"{0:yyyy-MM-dd_HH-mm-ss}", DateTime.Now);

                                saveFilePath = Path.Combine(saveDirectory, di.Name + "_" + now + ".zip");

                                // Create the directory if it doesn't exists
                                if (!Directory.Exists(saveDirectory))
                                {
                                    Directory.CreateDirectory(saveDirectory);
                                }

                                // Save files to compressed archive
                                Logging.Logger.Instance.LogTraceMessage(@"Compressing files to: <" + saveFilePath + ">");
                                // A throw here, or while creating saveDirectory, goes to the outer
                                // catch, which sets PostMsiErrorLevel_7 and deletes a partial
                                // archive.
                                System.IO.Compression.ZipFile.CreateFromDirectory(targetDir, saveFilePath);

                                // Write a warning info file for users
                                string userInfoFilePath = Path.Combine(saveDirectory, @"Info.txt");
                                
                                try
                                {
                                    // Info.txt is written only when the archive exists and no
                                    // Info.txt is there yet, so a later uninstall into the same
                                    // backup folder keeps the first text.
                                    if (File.Exists(saveFilePath) && !File.Exists(userInfoFilePath))
                                    {
                                        var userInfoFileContent = new StringBuilder();

                                        userInfoFileContent.AppendLine(string.Format(Properties.Resources.Bootstrapper_DoModifyRepairOrUninstall_Information_file____0__, userInfoFilePath));
                                        userInfoFileContent.AppendLine();
                                        userInfoFileContent.AppendLine(Properties.Resources.Bootstrapper_DoModifyRepairOrUninstall_Information_file____2);
                                        userInfoFileContent.AppendLine(string.Format(Properties.Resources.Bootstrapper_DoModifyRepairOrUninstall_Information_file____3, saveDirectory));
                                        userInfoFileContent.AppendLine(Properties.Resources.Bootstrapper_DoModifyRepairOrUninstall_Information_file____4);
                                        userInfoFileContent.AppendLine(Properties.Resources.Bootstrapper_DoModifyRepairOrUninstall_Information_file____5);

                                        File.AppendAllText(userInfoFilePath, userInfoFileContent + Environment.NewLine, Encoding.UTF8);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Logging.Logger.Instance.LogWarningMessage(@"Could not write user info file: " + userInfoFilePath + ". Reason: " + ex.Message);
                                }


                                // Save the backup folder name
                                try
                                {
                                    // Each backup folder path is appended as a new line to
                                    // BackupFolder.txt in the torneTecMasterSetup folder under the
                                    // temp path; a failure there is only a warning.
                                    var dii = new DirectoryInfo(Path.Combine(Path.GetTempPath(), @"torneTecMasterSetup"));

                                    if (!dii.Exists)
                                    {
                                        dii.Create();
                                    }

                                    File.AppendAllText(
                                        Path.Combine(dii.FullName, @"BackupFolder.txt"),
                                        saveDirectory + Environment.NewLine,
                                        Encoding.UTF8);
                                }
                                catch (Exception ex)
                                {
                                    Logging.Logger.Instance.LogWarningMessage(@"Could not write BackupFolder.txt after uninstall. Reason: " + ex.Message);
                                    Logging.Logger.Instance.LogWarningMessage(ex.StackTrace ?? "");
                                }

                                // Clear up target dir
                                try
                                {
                                    Logging.Logger.Instance.LogTraceMessage(@"Clearing up installation directory: <" + di.FullName + ">");
                                    // The installation folder is emptied only after the archive
                                    // and the notes are written; a failure here is a warning and
                                    // leaves the archive in place.
                                    Helpers.Filesystem.DeleteDirectoryRecursive(di);
                                }
                                catch (Exception ex)
                                {
                                    Logging.Logger.Instance.LogWarningMessage(@"Could not remove old installation directory after uninstall. Reason: " + ex.Message);
                                    Logging.Logger.Instance.LogWarningMessage(ex.StackTrace ?? "");
                                }
                            }
                            catch (Exception ex)
                            {
                                Logging.Logger.Instance.LogErrorMessage(@"Could not backup old installation directory <" + targetDir + @"> after uninstall. Reason: " + ex.Message);
                                Logging.Logger.Instance.LogErrorMessage(ex.StackTrace ?? "");

                                // Reached when creating the folder or the archive fails. The
                                // partial archive is deleted so no incomplete backup remains, and
                                // Directory.Delete without recursion removes saveDirectory only if
                                // it is now empty, so an Info.txt from an earlier run keeps it.
                                ErrorState.PostMsiErrorLevel_7 = -1000000;

                                // Clear up
                                try
                                {
                                   if ((!string.IsNullOrEmpty(saveFilePath)) && (File.Exists(saveFilePath)))
                                    {
                                        Logging.Logger.Instance.LogErrorMessage(@"Deleting backup file <" + saveFilePath + @"> because backup was incomplete!");
                                        Logging.Logger.Instance.LogErrorMessage(@"Please create a backup of <" + targetDir + @"> manually if you need data from this installation directory later!");

                                        File.Delete(saveFilePath);

                                        try
                                        {
                                            Directory.Delete(saveDirectory, false);
                                        }
                                        catch (Exception)
                                        {
                                            // Ignore
                                        }
                                    }
                                }
                                catch (Exception ex2)
                                {
                                    Logging.Logger.Instance.LogErrorMessage(@"Could delete incomplete backup file. Reason: " + ex2.Message);
                                }
                            }
                        }
                    }
                }
            }

            // After a modify or repair, SetupInfo.xml and programs.txt are copied from
            // MsiSearchPath into InstalledBootstrapperPath. An existing target is made writable
            // and deleted first, and the copy is tried once with overwrite; every failure in these
            // steps is ignored.
            if (@"1" != DataStores.Globals.Properties.GetProperty(@"_BsUninstall"))
            {
                // Copy new SetupInfo.xml at the end (after installation or modification)
                // If copy fails try to delete readonly attribute and retry copy operation.
                string dstSetupInfo = Path.Combine(DataStores.Globals.Properties.GetProperty(@"InstalledBootstrapperPath"), @"SetupInfo.xml");
                string srcSetupInfo = DataStores.Globals.Properties.GetProperty(@"MsiSearchPath");
                srcSetupInfo = Path.Combine(srcSetupInfo, @"SetupInfo.xml");

                if (File.Exists(srcSetupInfo))
                {
                    Logging.Logger.Instance.LogInfoMessage(@"Prepare to copy ""{0}"" to ""{1}""", srcSetupInfo, dstSetupInfo);

                    var fi = new FileInfo(dstSetupInfo);
                    if (fi.Exists)
                    {
#pragma warning disable 168
                        try
                        {
                            Logging.Logger.Instance.LogInfoMessage(@"Remove previous ""{0}""", dstSetupInfo);
                            fi.IsReadOnly = false;
                            fi.Delete();
                            fi.Refresh();
                        }
                        catch (Exception ex)
                        {
                            // Ignore
                        }
#pragma warning restore 168
                    }

                    try
                    {
                        var fi2 = new FileInfo(srcSetupInfo);
                        Logging.Logger.Instance.LogInfoMessage(@"Copy new ""{0}"" to ""{1}""", srcSetupInfo, dstSetupInfo);
                        fi2.CopyTo(dstSetupInfo, true);
                    }
                    catch (Exception)
                    {
                        // Ignore
                    }

                }

                // Copy new programs.txt at the end (after installation or modification)
                // If copy fails try to delete readonly attribute and retry copy operation.
                string dstPrograms = Path.Combine(DataStores.Globals.Properties.GetProperty(@"InstalledBootstrapperPath"), @"programs.txt");

                string srcPrograms = DataStores.Globals.Properties.GetProperty(@"MsiSearchPath");
                srcPrograms = Path.Combine(srcPrograms, @"programs.txt");

                if (File.Exists(srcPrograms))
                {
                    Logging.Logger.Instance.LogInfoMessage(@"Prepare to copy ""{0}"" to ""{1}""", srcPrograms, dstPrograms);

                    var fi = new FileInfo(dstPrograms);
                    if (fi.Exists)
                    {
#pragma warning disable 168
                        try
                        {
                            Logging.Logger.Instance.LogInfoMessage(@"Remove previous ""{0}""", dstPrograms);
                            fi.IsReadOnly = false;
                            fi.Delete();
                            fi.Refresh();
                        }
                        catch (Exception ex)
                        {
                            // Ignore
                        }
#pragma warning restore 168
                    }

                    try
                    {
                        var fi2 = new FileInfo(srcPrograms);
                        Logging.Logger.Instance.LogInfoMessage(@"Copy new ""{0}"" to ""{1}""", srcPrograms, dstPrograms);
                        fi2.CopyTo(dstPrograms, true);
                    }
                    catch (Exception)
                    {
                        // Ignore
                    }

                }
            }

            Logging.Logger.Instance.LogTraceMessage(@"Finished maintenance setup.");
        }

        /// <summary>
        /// Performs a first or additional installation. It loads the MSI data into the globals,
        /// sets the install flags and paths, applies a configuration file, runs PreMsi actions,
        /// prepares the common-data folder, installs the selected features, saves the settings and
        /// runs PostMsi actions. A PostMsi failure starts a rollback through
        /// DoModifyRepairOrUninstall; on success a HelpDesk shortcut is created and the setup files
        /// are copied. Errors are thrown or stored in ErrorState.PreMsiErrorLevel_3, not returned.
        /// </summary>
        static void DoInstall()
        {
            // Reset the SkipSetupByUser property and set to "0"
            // It might be "1" if a previous setup has been run.
            DataStores.Globals.Properties.AddDefaultProperty(@"_BsSkipSetupByUser", @"0");

            Logging.Logger.Instance.LogTraceMessage(@"Starting install");

            // fill the globals with the information from the MSI files
            try
            {
                // Loading runs before anything below reads MAINPRODUCTCODE. A failure other than
                // NotImplementedException sets -100 and is rethrown wrapped in
                // InvalidOperationException, so it ends in Main's catch.
                ExtractMsiFileInfoToGlobals();
            }
            catch (NotImplementedException)
            {
                throw;
            }
            catch (Exception ex)
            {
                ErrorState.PreMsiErrorLevel_3 = -100;

                Logging.Logger.Instance.LogFatalMessage(
                    @"The info from the MSI files could no be read. Exception: ""{0}"".", ex.Message);
                Logging.Logger.Instance.LogFatalMessage(
                    @"Stack trace: {0}", Logging.Logger.Instance.GetFullStackTrace(ex));

                throw new InvalidOperationException(@"The info from the MSI files could no be read.", ex);
            }

            // set custom action property for install (used later by the actions pre-msi and post-msi, when executed)
            DataStores.Globals.Properties.AddProperty(
                @"_BsInstall", @"1");
            DataStores.Globals.Properties.DeleteProperty(
                @"_BsModify");
            DataStores.Globals.Properties.DeleteProperty(
                @"_BsRepair");
            DataStores.Globals.Properties.DeleteProperty(
                @"_BsUninstall");

            // The tree-state properties are set to fixed strings for later actions to read;
            // nothing in this file reads them.
            DataStores.Globals.Properties.AddProperty(@"_BsSavedTreeState", @"0");
            DataStores.Globals.Properties.AddProperty(@"_BsTreeStateAll", @"0");
            DataStores.Globals.Properties.AddProperty(@"_BsTreeStateCustom", @"1");
            DataStores.Globals.Properties.AddProperty(@"_BsSavedTreeState", @"0");

            // InstalledBootstrapperPath comes from the variable pattern with a trailing backslash;
            // the copy steps at the end of this method and of DoModifyRepairOrUninstall combine it
            // with SetupInfo.xml and programs.txt.
            DataStores.Globals.Properties.AddProperty(
                @"InstalledBootstrapperPath",
                DataStores.VariablePattern.ReplaceVariables(
                    @"[%CommonProgramFiles]\torneTec\Setup\[MAINPRODUCTCODE]\Bootstrapper\"));

            DataStores.Globals.Properties.AddProperty(
                @"INSTANCE",
                DataStores.Helpers.GetDSActualInstanceName());

            // A configuration file selects the features, and an invalid one sets -100 and ends the
            // install before any action runs. Without a file, this method leaves the feature
            // selection as it is.
            if (!string.IsNullOrEmpty(CmdLineOptions.ClOptions.LoadFileName))
            {
                Logging.Logger.Instance.LogTraceMessage(@"Processing the configuration file supplied features to be installed.");
                if (!DataStores.Globals.Actions.LoadBootStrapperInput(CmdLineOptions.ClOptions.LoadFileName))
                {
                    ErrorState.PreMsiErrorLevel_3 = -100;

                    Logging.Logger.Instance.LogErrorMessage(
                        @"Configuration file not valid: <{0}>", CmdLineOptions.ClOptions.LoadFileName);
                    return;
                }
            }
            else
            {
                Logging.Logger.Instance.LogTraceMessage(@"No specific features requested, preselecting all.");
            }

            Logging.Logger.Instance.LogTraceMessage(@"Finished processing the command line supplied features to be installed in the global feature store:");

            string setupInfoFile = string.Empty;
            // _BsInstall was just set to "1", so this check takes the MsiSearchPath branch.
            if ((@"1" == DataStores.Globals.Properties.GetProperty(@"_BsInstall")) || 
                (@"1" == DataStores.Globals.Properties.GetProperty(@"_BsModify")) ||
                (@"1" == DataStores.Globals.Properties.GetProperty(@"_BsRepair")))
            {
                setupInfoFile = Path.Combine(CmdLineOptions.ClOptions.MsiSearchPath, @"SetupInfo.xml");
            }
            else
            {
                setupInfoFile = Path.Combine(DataStores.Globals.Properties.GetProperty(@"RunningBootstrapperPath"), @"SetupInfo.xml");
            }

            // Get Product DisplayName from CD (XML File)
            try
            {
                DataStores.Helpers.GetAttributeInfoFromXML(setupInfoFile, @"DisplayName");
                
                // MsiPlatform falls back to "x86" when the attribute is missing or empty; a read
                // error only logs a warning and leaves MsiPlatform unset.
                string platform = DataStores.Helpers.GetAttributeInfoFromXML(setupInfoFile, @"MsiPlatform");
                if (string.IsNullOrEmpty(platform))
                {
                    platform = @"x86";
                }
                DataStores.Globals.Properties.AddProperty(@"MsiPlatform", platform);
            }
            catch (Exception ex)
            {
                Logging.Logger.Instance.LogWarningMessage(@"Cannot get information from SetupInfo.xml. Exception: ""{0}"".", ex.Message);
            }

            // The PreMsi actions are executed before the installation of the MSI
            if (!DataStores.Globals.Actions.Execute(DataStores.Interfaces.ActionExecutePoint.PreMsi))
            {
                // A false PreMsi result, from a cancel or a failed vital action, ends the install
                // before any folder or MSI change, and _BsSkipSetupByUser is given "1".
                Logging.Logger.Instance.LogTraceMessage(@"The user has canceled the installation or an action flagged as vital failed.");
                DataStores.Globals.Properties.AddDefaultProperty(
                    @"_BsSkipSetupByUser", @"1");
                return;
            }

            // Create common appdata folder for Bootstrapper
            var commonAppData = DataStores.Globals.Properties.GetProperty(@"CLEANMAINPRODUCTCODE");
            // The product's common-data folder is built by string concatenation, so
            // CommonAppDataFolder must end with a separator. The folder is created if missing, and
            // SetFolderPermissionsEveryoneModify is applied to it on every run, not only after
            // creation.
            var cdDataFileFolderCd = DataStores.Globals.Properties.GetProperty(@"CommonAppDataFolder")
                                     + @"torneTec\" + commonAppData;

            var di = new DirectoryInfo(cdDataFileFolderCd);
            if (!di.Exists)
            {
                Logging.Logger.Instance.LogTraceMessage(@"Creating Directory: {0}", cdDataFileFolderCd);
                di.Create();
            }
            else
            {
                Logging.Logger.Instance.LogTraceMessage(@"Directory: {0} already exists.", cdDataFileFolderCd);
            }
            Helpers.Filesystem.SetFolderPermissionsEveryoneModify(di.FullName);

            if (MsiInProgress.PollIsNoMsiInProgress(1, 60))
            {
                Logging.Logger.Instance.LogWarningMessage(@"An external MSI operation is still in progress. torneTec Setup has timed out.");
                Logging.Logger.Instance.LogErrorMessage(@"An external MSI operation is still in progress. torneTec Setup can't continue.");
                return;
            }

            // invoke the installation of the msi files
            string myInstanceName = null;
            try
            {
                // InstallSelectedFeatures returns the result string of the MSI install, which is
                // kept as the instance name. An exception is logged here and not rethrown, which
                // leaves the name null so the check below stops the install.
                myInstanceName = InstallSelectedFeatures(DataStores.Globals.InstalledBootstrapperPathName,
                                                         @"torneTec Setup Install");
            }
            catch (Exception ex)
            {
                ErrorState.PreMsiErrorLevel_3 = -100;

                Logging.Logger.Instance.LogFatalMessage(
                    @"Error installing the msi files. Exception: ""{0}"".", ex.Message);
                Logging.Logger.Instance.LogFatalMessage(
                    @"Stack trace: {0}", Logging.Logger.Instance.GetFullStackTrace(ex));

            }
            // An empty instance name means the MSI install failed. In that case the value stored
            // is -100, the same pre-MSI error value used throughout this file.
            if (string.IsNullOrEmpty(myInstanceName))
            {
                ErrorState.PreMsiErrorLevel_3 = -100;

                Logging.Logger.Instance.LogErrorMessage(@"Error installing the msi files. Can't continue.");
                return;
            }

            // Save global properties
            DataStores.Globals.SaveGlobalSettings();

            // Settings are saved both before the PostMsi actions and again after they succeed. A
            // false result sets _BsRollback to "1" and calls DoModifyRepairOrUninstall with
            // MAINPRODUCTCODE, and throws BootstrapperException when that property is missing.
            bool actionResult = DataStores.Globals.Actions.Execute(DataStores.Interfaces.ActionExecutePoint.PostMsi);
            if (!actionResult)
            {
                Logging.Logger.Instance.LogTraceMessage(@"The user has canceled the installation or an action flagged as vital failed.");

                // Indicate that default Setup should be performed if bootstrapper is start
                // manually (via double click)
                DataStores.Globals.Properties.AddDefaultProperty(
                    @"_BsSkipSetupByUser", @"1");

                string mainProductCode = DataStores.Globals.Properties.GetProperty(@"MAINPRODUCTCODE");
                if (null == mainProductCode)
                {
                    ErrorState.PreMsiErrorLevel_3 = -100;
                    Logging.Logger.Instance.LogFatalMessage(
                        @"No {0} property found. Can't rollback/uninstall.", @"MAINPRODUCTCODE");
                    throw new BootstrapperException(@"No MAINPRODUCTCODE property found. Can't rollback/uninstall.");
                }

                DataStores.Globals.Properties.AddProperty(@"_BsRollback", @"1");

                DoModifyRepairOrUninstall(mainProductCode);

                return;
            }

            // Save global properties
            DataStores.Globals.SaveGlobalSettings();
            // DSDOKUTARGET is joined with the file name by concatenation, so it needs a trailing
            // separator. The shortcut is made only when torneTecHelpDesk.exe exists there; it
            // starts minimized and its description includes RELEASEVERSION. An exception from Save
            // is not caught in this method and ends in Main's catch.
            string uninstLinkName;

            // Create Links
            uninstLinkName = DataStores.Globals.Properties.GetProperty(@"DSDOKUTARGET")
                             + @"torneTecHelpDesk.exe";
            if (new FileInfo(uninstLinkName).Exists)
            {
                var lnk = new Helpers.ShellLink
                              {
                                  Target = uninstLinkName,
                                  Description = @"torneTec HelpDesk " +
                                                DataStores.Globals.Properties.GetProperty(@"RELEASEVERSION"),
                                  DisplayMode = Helpers.ShellLink.LinkDisplayMode.efMinimized
                              };
                string lnkName = Path.Combine(DataStores.Globals.Properties.GetProperty(@"HELPDESKPROGRAMFOLDER"), @"torneTecHelpDesk.lnk");
                lnk.Save(lnkName);
            }

            // Copy new SetupInfo.xml at the end (after installation or modification)
            // If copy fails try to delete readonly attribute and retry copy operation.
            string dstSetupInfo = Path.Combine(DataStores.Globals.Properties.GetProperty(@"InstalledBootstrapperPath"), @"SetupInfo.xml");
            // Same copy step as at the end of maintenance: clear the read-only flag, delete the
            // old file, then copy once with overwrite, ignoring every error.
            string srcSetupInfo = DataStores.Globals.Properties.GetProperty(@"MsiSearchPath");
            srcSetupInfo = Path.Combine(srcSetupInfo, @"SetupInfo.xml");

            if (File.Exists(srcSetupInfo))
            {
                Logging.Logger.Instance.LogInfoMessage(@"Prepare to copy ""{0}"" to ""{1}""", srcSetupInfo, dstSetupInfo);

                var fi = new FileInfo(dstSetupInfo);
                if (fi.Exists)
                {
#pragma warning disable 168
                    try
                    {
                        Logging.Logger.Instance.LogInfoMessage(@"Remove previous ""{0}""", dstSetupInfo);
                        fi.IsReadOnly = false;
                        fi.Delete();
                        fi.Refresh();
                    }
                    catch (Exception ex)
                    {
                        // Ignore
                    }
#pragma warning restore 168
                }

                try
                {
                    var fi2 = new FileInfo(srcSetupInfo);
                    Logging.Logger.Instance.LogInfoMessage(@"Copy new ""{0}"" to ""{1}""", srcSetupInfo, dstSetupInfo);
                    fi2.CopyTo(dstSetupInfo, true);
                }
                catch (Exception)
                {
                    // Ignore
                }
            }

            // Copy new programs.txt at the end (after installation or modification)
            // If copy fails try to delete readonly attribute and retry copy operation.
            string dstPrograms = Path.Combine(DataStores.Globals.Properties.GetProperty(@"InstalledBootstrapperPath"), @"programs.txt");

            string srcPrograms = DataStores.Globals.Properties.GetProperty(@"MsiSearchPath");
            srcPrograms = Path.Combine(srcPrograms, @"programs.txt");

            if (File.Exists(srcPrograms))
            {
                Logging.Logger.Instance.LogInfoMessage(@"Prepare to copy ""{0}"" to ""{1}""", srcPrograms, dstPrograms);

                var fi = new FileInfo(dstPrograms);
                if (fi.Exists)
                {
#pragma warning disable 168
                    try
                    {
                        Logging.Logger.Instance.LogInfoMessage(@"Remove previous ""{0}""", dstPrograms);
                        fi.IsReadOnly = false;
                        fi.Delete();
                        fi.Refresh();
                    }
                    catch (Exception ex)
                    {
                        // Ignore
                    }
#pragma warning restore 168
                }

                try
                {
                    var fi2 = new FileInfo(srcPrograms);
                    Logging.Logger.Instance.LogInfoMessage(@"Copy new ""{0}"" to ""{1}""", srcPrograms, dstPrograms);
                    fi2.CopyTo(dstPrograms, true);
                }
                catch (Exception)
                {
                    // Ignore
                }

            }

            Logging.Logger.Instance.LogTraceMessage(@"Finished install");
        }


        /// <summary>
        /// Normalizes MAINPRODUCTCODE to the braced, upper-case GUID form, installs the selected
        /// packages through InstallerFileStore.Install with the non-bootstrapper properties, and
        /// returns Install's result, which DoInstall keeps as the instance name. A code that is
        /// empty or cannot be parsed sets PreMsiErrorLevel_3 to -100 and throws
        /// InvalidOperationException before any install.
        /// </summary>
        static string InstallSelectedFeatures(string bootstrapperPathName, string msiTransactionName)
        {
            Logging.Logger.Instance.LogTraceMessage(@"Install selected features");

            string productCode = DataStores.Globals.Properties.GetProperty(@"MAINPRODUCTCODE");
            Logging.Logger.Instance.LogTraceMessage(@"Original main product code: ""{0}"".", productCode);

            var newGuid = System.Guid.Empty;
            try
            {
                // Test parameter, as a first step, raise an exception, if necessary
                newGuid = new System.Guid(productCode);
                // Normalize productcode
                productCode = newGuid.ToString(@"B").ToUpper();
                // Example: "12345678-90ab-cdef-1234-567890abcdef" parses and becomes
                // "{12345678-90AB-CDEF-1234-567890ABCDEF}". A null code makes the Guid constructor
                // throw, so it takes the same failure path as a malformed one.
                Logging.Logger.Instance.LogTraceMessage(@"Normalized main product code: ""{0}"".", productCode);
            }
            catch (Exception ex)
            {
                ErrorState.PreMsiErrorLevel_3 = -100;

                Logging.Logger.Instance.LogErrorMessage(
                    @"The main product code property is not a valid Guid. Exception: ""{0}"".", ex.Message);
                Logging.Logger.Instance.LogErrorMessage(
                    @"Stack trace: {0}", Logging.Logger.Instance.GetFullStackTrace(ex));

                productCode = string.Empty;
            }
            if (string.IsNullOrEmpty(productCode))
            {
                ErrorState.PreMsiErrorLevel_3 = -100;

                Logging.Logger.Instance.LogFatalMessage(
                    @"Missing valid main product code in the global properties.");
                throw new InvalidOperationException(
                    @"Missing main product code in the global properties.");
            }
            var installResult = string.Empty;
            
            installResult = DataStores.InstallerFileStore.Install(
                productCode,
                msiTransactionName,
                DataStores.Globals.Properties.NonBootstrapperProperties,
                DataStores.Globals.Features.SelectedPackageGuids,
                bootstrapperPathName);

            // The package names are logged after Install returns, from the same
            // SelectedPackageGuids collection that was passed to it, each looked up by GUID in the
            // package tree.
            ICollection<Guid> pgs = DataStores.Globals.Features.SelectedPackageGuids;

            Logging.Logger.Instance.LogTraceMessage(@"Packages to be installed start");
            foreach (var g in pgs)
            {
                Logging.Logger.Instance.LogTraceMessage(DataStores.Globals.Features.PackageTree.GetPackageByGuid(g).Name);
            }
            Logging.Logger.Instance.LogTraceMessage(@"Packages to be installed end");

            Logging.Logger.Instance.LogTraceMessage(@"Finished: Install selected features.");
            return installResult;
        }
    }
}
