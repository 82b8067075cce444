using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Threading;
using Tornetec.SetupGen.Logging;
using System.Windows;
using torneTec.SetupGen.Helpers.Arp;
using torneTec.SetupGen.Helpers.Processes;
using torneTec.SetupGen.MasterSetup.Base.CmdLine;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Base.Events;
using torneTec.SetupGen.MasterSetup.Base.Interfaces;
using torneTec.SetupGen.MasterSetup.Base.Properties;
using torneTec.SetupGen.MasterSetup.Core.Entities;
using torneTec.SetupGen.MasterSetup.Core.Interfaces;
using torneTec.SetupGen.MasterSetup.Core.Serialization;
using torneTec.SetupGen.MasterSetup.DataAccess;
using torneTec.SetupGen.MasterSetup.Helper.Dialog;
using torneTec.SetupGen.MasterSetup.Helper.Errors;
using FirstFloor.ModernUI.Windows.Controls;
using Microsoft.Win32;

namespace torneTec.SetupGen.MasterSetup.Main.Session
{
    [DataContract(Namespace = "http://torneTec.SetupGen.MasterSetup.Entities")]
    [KnownType(typeof(string[]))]
    public partial class MasterSetupSession : MsEvents, IMasterSetupSession
    {
        #region Properties

        public IDsInstallSession InstallSession { get; set; }

        public virtual Dictionary<Guid, ArpMainEntry> BootStrapperArpEntries { get; internal set; }

        /// <summary>
        /// LogFileTempMasterSetup
        /// </summary>
        public string LogFileTempMasterSetup { get; set; }

        public string InstallSessionDataFile { get; internal set; }

        public string ExecutableListFile { get; internal set; }

        public string MsDataDir { get; set; }

        /// <summary>
        /// FullName of the locally installed executable
        /// </summary>
        public string LocalInstalledApplicationFullName { get; internal set; }

        public bool IsInitialized { get; set; }

        public bool RunPostInstall { get; set; }

        public bool UseRecordedDataProductSetSelection { get; set; }

        public bool UseRecordedDataRunIm { get; set; }

        public bool StartupAbortedState { get; set; }

        public virtual InstallStateEnum SessionState { get; set; }

        public virtual bool IsExclusive { get; internal set; }

        /// <summary> If we switch to a new EXE for uninstall, then the
        ///  Master Setup may not uninstall itself
        /// </summary>
        public bool CanUninstallMasterSetupAtFinish { get; internal set; }

        /// <summary>
        /// If this this bootstrapper was already uninstalled we must not ask for it before running it
        /// </summary>
        public bool UninstallBootStrapperIncomplete { get; set; }

        public bool CanShutDownMachineAtFinish { get; internal set; }

        public Dictionary<string, bool> SelectionFromUnattendedFile { get; internal set; }

        public bool MediaRequiredForUninstallRelease { get; private set; }

        public bool UserReboot { get; private set; }

        public string BackupFolderFile { get; set; }

        public virtual List<string> BackupFolders { get; private set; }

        public List<DsProductSetInstance> DeselectedPsInstances { get; set; }

        /// <summary>
        /// Returns the shared session, creating one on first access under SingletonLock. The setter
        /// bypasses the lock, and every constructor call also overwrites the shared instance.
        /// </summary>
        public static MasterSetupSession Instance
        {
            get
            {
                // lock for threadsafety
                lock (SingletonLock)
                {
                    if (instance == null)
                    {
                        instance = new MasterSetupSession();
                    }

                    return instance;
                }
            }
            set { instance = value; }
        }

        #endregion

        #region Constructor
        public MasterSetupSession()
        {
            StartupAbortedState = false;
            this.RunPostInstall = false;
            this.UserReboot = false; // we will set it to true only by user canceling the installation
            this.UseRecordedDataProductSetSelection = false;
            this.UseRecordedDataRunIm = false;
            this.SessionState = InstallStateEnum.Undefined;
            this.CanUninstallMasterSetupAtFinish = false;
            this.UninstallBootStrapperIncomplete = false;
            this.CanShutDownMachineAtFinish = false;
            this.IsInitialized = false;
            this.IsExclusive = true;
            this.LocalInstalledApplicationFullName = string.Empty;
            // MsDataDir, the log file and the backup folder file all live under the same
            // torneTecMasterSetup folder in the user's temp path.
            this.MsDataDir = Path.Combine(Path.GetTempPath(), @"torneTecMasterSetup");
            this.LogFileTempMasterSetup = Path.Combine(Path.GetTempPath(), @"torneTecMasterSetup\torneTec_MasterSetup.log");
            this.SelectionFromUnattendedFile = new Dictionary<string, bool>();
            this.BackupFolders = new List<string>();
            this.BackupFolderFile = Path.Combine(Path.GetTempPath(), @"torneTecMasterSetup", "BackupFolder.txt");
            this.DeselectedPsInstances = new List<DsProductSetInstance>();
            this.BootStrapperArpEntries = new Dictionary<Guid, ArpMainEntry>();
            var currentDirectoryInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);

            // MsCmdLineStates.Test is read before SetCommandLineStates runs in StartUp, so the
            // data file path depends on whatever command line state exists when the session is
            // constructed.
            if (MsCmdLineStates.Test)
            {
                this.InstallSessionDataFile = Path.Combine(Path.GetTempPath(), @"torneTecMasterSetup", "InstallSessionData.xml");
            }
            else
            {
                this.InstallSessionDataFile = Path.Combine(currentDirectoryInfo.FullName, @"InstallSessionData.xml");
            }

            this.ExecutableListFile = Path.Combine(currentDirectoryInfo.FullName, @"ExecutableList.xml");

            // Every new session replaces the shared singleton here, so the most recently
            // constructed session is the one that property setters and event handlers reach
            // through the instance field.
            instance = this; // we need that for access in property setters and events like SessionLoadFailed. Otherwise in these methods instance is null
        }
        #endregion

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// 0 = no previous installation found
        /// 1 = same version found
        /// 2 = newer version found
        /// -1 = error in Initialize method
        /// </remarks>
        public virtual int StartUp()
        {
            // Blocks until the shared AutoResetEvent is signalled. Each signal lets only one
            // waiting StartUp through.
            MasterSetupSession.AutoResetEvent.WaitOne();
            int retVal;

            try
            {
                string osName = DsTargetSystemInformations.Instance.OsName;
                Logger.Instance.LogInfoMessage("Os name = " + osName);
                Logger.Instance.LogTraceMessage("Current working directory of torneTec Setup: <{0}>", AppDomain.CurrentDomain.BaseDirectory);
                // Switches the current directory to the executable's folder, so that later
                // relative paths resolve against the setup folder rather than the caller's
                // directory.
                Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
                Console.WriteLine();
                Console.WriteLine(Resources.torneTec_Setup);

                // The command line must be parsed first, because every later step reads
                // MsCmdLineStates (Unattended, Ignorependingreboot, Dvdroot).
                if (!this.SetCommandLineStates())
                {
                    Logger.Instance.LogErrorMessage("Could not perform SetCommandLineStates! torneTec Setup aborts.");
                    return -1;
                }

                this.RaiseInstallSessionCommandLineParsedSuccess();

                // The running-programs check happens only in unattended mode and before the
                // preconditions. If it fails, startup aborts with -1.
                if (MsCmdLineStates.Unattended)
                {
                    if (!this.CheckRunningPrograms())
                    {
                        Logger.Instance.LogErrorMessage("Could not check running programs!");
                        Thread.Sleep(1000);
                        return -1;
                    }
                }

                // check preconditions e.g. is windows service running
                if (!PreConditions.CheckAllPreconditions())
                {
                    Logger.Instance.LogErrorMessage("Preconditions not met! torneTec Setup aborts.");
                    Thread.Sleep(1000);
                    return -1;
                }

                // Sets SessionState to Install or Modify. SwitchLogFolder runs right after, before
                // the -1 check, so the log folder is switched even when state detection fails.
                retVal = this.SetStartupSessionState();
                this.SwitchLogFolder();

                if (-1 == retVal)
                {
                    Logger.Instance.LogErrorMessage("SetStartupSessionState returns -1! Session state could not be detected! torneTec Setup aborts.");
                    Thread.Sleep(1000);
                    return retVal;
                }

                // This check is skipped when state detection failed, and it runs before the parent
                // process is logged.
                if (!this.CheckResources())
                {
                    Logger.Instance.LogErrorMessage("Missing resources");
                    Thread.Sleep(1000);
                    return -1;
                }

                Logger.Instance.LogTraceMessage(string.Format("this.SessionState is: {0}", this.SessionState));
                DsParentProcess.LogParentProcessInfos();

                bool runsOnReSharper = DsParentProcess.CurrentParentProcess != null &&
                                       (DsParentProcess.CurrentParentProcess.ProcessName.Contains("ReSharper")
                                        || DsParentProcess.CurrentParentProcess.ProcessName.Contains("nunit"));

                // A return value of 0 means no local session data was found, which is a first
                // installation. A first installation may only be started by a parent process named
                // "Setup", compared ignoring case. A null parent is also rejected.
                if (retVal == 0 && !runsOnReSharper) //StartUpSessionState.Undefined
                {
                    if ((DsParentProcess.CurrentParentProcess == null) || (!DsParentProcess.CurrentParentProcess.ProcessName.Equals("Setup", StringComparison.OrdinalIgnoreCase)))
                    {
                        Logger.Instance.LogErrorMessage("Direct calls of torneTec.MasterSetup.exe in INSTALL mode are not allowed. Use Setup.exe");
                        Thread.Sleep(1000);
                        return -1;
                    }
                }

                // SetStartupSessionState always sets Install or Modify, so this block runs
                // whenever state detection succeeded.
                if (this.SessionState != InstallStateEnum.Undefined)
                {
                    var rebootRequired = PreConditions.PendingRebootByDs();

                    // 0: no reboot is required, -1: reboot is required but we will ignore such request, +1 a reboot is required
                    if ((rebootRequired > 0 || !PreConditions.CanIgnorePermanentRebootEntry()))
                    {
                        //if setup is used installed with the commandline options -ignorependingreboot or -noreboot ==> print the information 
                        //but do not abort the setup
                        if (MsCmdLineStates.Ignorependingreboot)
                        {
                            Logger.Instance.LogWarningMessage(Resources.MasterSetupSession_StartUp_Pending_reboot_was_detected_);
                            Logger.Instance.LogWarningMessage(Resources.Setup_will_ignore_required_reboot);
                            Console.WriteLine("WARN: " + Resources.MasterSetupSession_StartUp_Pending_reboot_was_detected_);
                            Console.WriteLine(Resources.Setup_will_ignore_required_reboot);
                            Logger.Instance.LogInfoMessage(Resources.Reboot_cancelled_by_commandline_option);
                            Logger.Instance.LogWarningMessage("------------------!!! Important message begin: !!!------------------");
                            Logger.Instance.LogWarningMessage(Resources.Setup_will_ignore_required_reboot);
                            Logger.Instance.LogWarningMessage("------------------!!! Important message end. !!!--------------------");
                            Console.WriteLine("WARN: " + Resources.Reboot_cancelled_by_commandline_option);
                            Console.WriteLine("------------------!!! Important message begin: !!!------------------");
                            Console.WriteLine("WARN: " + Resources.Setup_will_ignore_required_reboot);
                            Console.WriteLine("------------------!!! Important message end. !!!--------------------");
                        }
                        else
                        {
                            // abort the setup and print the appropriated error message to
                            // 1.     the log file
                            // 2.     the error state messages
                            string shortMessage = Resources.Pending_reboot_was_detected;

                            // A value of 2 marks a pending reboot that needs an admin restart, and
                            // it gets its own message. Any other positive value uses the generic
                            // pending reboot text.
                            if (rebootRequired == 2)
                            {
                                Logger.Instance.LogErrorMessage("Admin restart required!");
                                shortMessage = Resources.Pending_admin_reboot_was_detected;
                            }

                            Logger.Instance.LogErrorMessage(shortMessage);
                            // The error state is cleared first, so this pending reboot message is
                            // the only one shown to the user.
                            DsErrorState.ClearMessage();
                            DsErrorState.AddMessage(shortMessage);
                            Thread.Sleep(1000);
                            return -1;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogErrorMessage("Could not start setup. Reason: " + ex.Message);
                Logger.Instance.LogErrorMessage("Trace: " + ex.StackTrace);
                Thread.Sleep(1000);
                retVal = -1;
            }

            return retVal;
        }

        /// <summary>
        /// Sets the SessionState value according to whether an installation was found or not
        /// </summary>
        /// <returns></returns>
        internal virtual int SetStartupSessionState()
        {
            int retVal = -1;
            // Install is the default. It stays in place when no session data is found and also
            // when loading fails.
            this.SessionState = InstallStateEnum.Install;
            var currentDirectoryInfo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            var localInstallSessionData = Path.Combine(currentDirectoryInfo.FullName, "InstallSessionData.xml");

            // Maintenance mode is chosen only when the executable runs from below
            // <CommonProgramFiles(x86)>\torneTec\Setup and has an InstallSessionData.xml beside
            // it. This local path is used even in test mode, where InstallSessionDataFile points
            // to the temp folder instead.
            if (currentDirectoryInfo.FullName.StartsWith(Path.Combine(DsTargetSystemInformations.Instance.CommonProgramFilesFolderPathX86, "torneTec", "Setup"), StringComparison.OrdinalIgnoreCase) &&
                File.Exists(localInstallSessionData))
            {
                // If torneTec.MasterSetup.exe is in <CommonProgramFiles(x86)>\torneTec\Setup\<DVD Id>\ and local session data file <torneTec.MasterSetup.exe-Folder>\InstallSessionData.xml exists
                // we start the Master Setup in maintenance mode. 
                try
                {
                    Logger.Instance.LogTraceMessage("Found local session data <" + localInstallSessionData + "> - switching to Maintenance Mode");
                    Logger.Instance.LogTraceMessage("Reading Session data: <" + localInstallSessionData + ">");
                    // Read in the DsInstallSession.
                    this.InstallSession = DsEntitySerialization.DeSerializeEntity<DsInstallSession>(localInstallSessionData);

                    // Check if it was readed correctly
                    if (this.InstallSession != null)
                    {
                        // restore the 32-bit and 64-bit installation paths because we may need them later (for example by displaying the error message dialog)
                        DsBasicInformation.GlobalTargetDirX64 = this.InstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX64;
                        DsBasicInformation.GlobalTargetDirX86 = this.InstallSession.DsMasterSetupInput.DsUserInputGlobal.GlobalTargetDirX86;
                        this.IsInitialized = true;
                        this.SessionState = InstallStateEnum.Modify;
                        // The installed copy of the executable is found under
                        // <CommonProgramFiles(x86)>\torneTec\Setup\<DvdId>\, using the current
                        // executable's own file name.
                        this.LocalInstalledApplicationFullName = Path.Combine(DsTargetSystemInformations.Instance.CommonProgramFilesFolderPathX86, @"torneTec\Setup", this.InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DvdId, AppDomain.CurrentDomain.FriendlyName); ;
                        Logger.Instance.LogTraceMessage("Initialization of Installsession Data succeeded.");
                        retVal = 1;
                    }
                    else
                    {
                        // Return Error
                        Logger.Instance.LogErrorMessage("Initialization error: No Installsession Data in entities!");
                        retVal = -1;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogErrorMessage("Initialization error: " + ex.Message);
                    // Logs the whole inner exception chain. The outermost message appears twice
                    // because it was already logged on the line above.
                    while (ex != null)
                    {
                        Logger.Instance.LogErrorMessage("Error message : " + ex.Message);
                        ex = ex.InnerException;
                    }

                    return -1;
                }
            }
            else
            {
                // Error cases:
                // 1. local file <torneTec.MasterSetup.exe-Folder>\InstallSessionData.xml is missing for any reason
                // 2. Master Setup is not installed at all
                try
                {
                    Logger.Instance.LogTraceMessage("Master Setup not installed");
                    this.LocalInstalledApplicationFullName = string.Empty;
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogErrorMessage("Initialization error: " + ex.Message);
                    while (ex != null)
                    {
                        Logger.Instance.LogErrorMessage("Error message : " + ex.Message);
                        ex = ex.InnerException;
                    }

                    return -1;
                }

                retVal = 0;
            }

            return retVal;
        }

        /// <summary>
        /// Get the new DVD root path either from the detected drive or depending on command line
        /// </summary>
        /// <returns></returns>      
        public bool GetDvdRoot()
        {
            var retvalue = false;

            // InitialDvdRoot starts as the media path stored in the session. Each branch below
            // either confirms it or replaces it.
            DsBasicInformation.InitialDvdRoot = this.InstallSession.DsMasterSetupInput.DsUserInputGlobal.DvdRootPath;

            // Try getting new path from command line first
            if (!string.IsNullOrEmpty(MsCmdLineStates.Dvdroot))
            {
                Logger.Instance.LogTraceMessage("Setting DvdRootPath by commandline parameter to: <" + MsCmdLineStates.Dvdroot + ">");

                // An invalid -dvdroot aborts an unattended run with false. An interactive run
                // shows a message and then asks the user for the media.
                if (!this.VerifyNewDvdRootPath(MsCmdLineStates.Dvdroot))
                {
                    // Commandline parameter -dvdroot echtes Medium
                    if (MsCmdLineStates.Unattended)
                    {
                        Logger.Instance.LogErrorMessage(Resources.Wrong_DVD_Root_path_in_Commandline);
                        retvalue = false;
                    }
                    else
                    {
                        DsUiDispatcher.Invoke(() => ModernDialog.ShowMessage(Resources.Wrong_DVD_Root_path_in_Commandline, Resources.torneTec_Setup, MessageBoxButton.OK));
                        retvalue = true;
                    }
                }
                else
                {
                    // The verified command line path is also written back into the session input,
                    // so it is kept for later runs.
                    DsBasicInformation.InitialDvdRoot = MsCmdLineStates.Dvdroot;
                    this.InstallSession.DsMasterSetupInput.DsUserInputGlobal.DvdRootPath = DsBasicInformation.InitialDvdRoot;
                    return this.SetCompatibilityFlags();
                }
            }
            else
            {
                // Get new path from session file DVDInfo.xml
                if (!this.VerifyNewDvdRootPath(DsBasicInformation.InitialDvdRoot))
                {
                    // request a new dvd root path by the user 
                    retvalue = true;
                }
                else
                {
                    this.InstallSession.DsMasterSetupInput.DsUserInputGlobal.DvdRootPath = DsBasicInformation.InitialDvdRoot;
                    Logger.Instance.LogTraceMessage("DVDRoot path is: <" + DsBasicInformation.InitialDvdRoot + ">");
                    return this.SetCompatibilityFlags();
                }
            }

            // The user is asked for the media only when retvalue is true. Compatibility flags are
            // set only after the user accepts with OK.
            return retvalue && this.AskDvdRoot() && this.SetCompatibilityFlags();
        }

        public void TriggerRaiseInstallSessionLoaded()
        {
            Logger.Instance.LogTraceMessage("before RaiseInstallSessionLoaded");
            this.RaiseInstallSessionLoaded();
            Logger.Instance.LogTraceMessage("after RaiseInstallSessionLoaded");
        }

        public void TriggerRaiseInstallSessionLoadedCancelled()
        {
            this.RaiseInstallSessionLoadedCancelled();
        }

        /// <summary>
        /// Sets the new selected path to the DvdRoot of the current Install session or the master setup DVD detected on the file system.
        /// </summary>
        /// <returns></returns>      
        private bool AskDvdRoot()
        {
            // get path to Desktop as value for init of folder browser dialog
            var desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            // The folder dialog starts at the stored media path when that folder still exists, and
            // at the desktop otherwise.
            if (Directory.Exists(this.InstallSession.DsMasterSetupInput.DsUserInputGlobal.DvdRootPath))
            {
                desktopPath = this.InstallSession.DsMasterSetupInput.DsUserInputGlobal.DvdRootPath;
            }

            var directoryInfo = new DirectoryInfo(desktopPath);
            MessageBoxResult result = MessageBoxResult.None;
            // Line breaks in the media UI name are turned into spaces, so the prompt stays on one
            // line.
            var messageText = $"Installation Media required for {this.InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DVDUIName.Replace('\n', ' ')}.";
            // This error text is set only while the dialog is open and is cleared right after, so
            // it does not carry over into other DsModernDialog uses.
            DsModernDialog.ErrorMessage = "Selected path is not a valid DVD Root path.";

            // Without a WPF application the dialog is never shown, the result stays None, and the
            // method returns false.
            if (Application.Current != null)
            {
                DsModernDialog.SelectedPath = directoryInfo.FullName;
                result = Application.Current.Dispatcher.Invoke<MessageBoxResult>(
                    delegate
                    {
                        return DsModernDialog.DsShowMessage(messageText, Resources.torneTec_Setup, MessageBoxButton.OKCancel);
                    }
                );
            }
            DsModernDialog.ErrorMessage = string.Empty;

            if (result == MessageBoxResult.OK)
            {
                // The result of the dialog is DsModernDialog.SelectedPath. Checking the path the
                // user chose happens through VerifyNewDvdRootPath's fallback.
                DsBasicInformation.InitialDvdRoot = DsModernDialog.SelectedPath;
                this.InstallSession.DsMasterSetupInput.DsUserInputGlobal.DvdRootPath = DsModernDialog.SelectedPath;
                return true;
            }
            return false;
        }

        /// <summary>
        /// In both cases:
        /// 1)  Setup switches DVD (e.g. there are several products from one product family)
        ///      In this case the -dvdroot commandline option is not used and the DVDRootPath is the path of the new DVD.
        /// 2)  The path to the DVDRoot changes, e.g. to a local network drive.
        ///      In this case the -dvdroot commandline option is used and this.InstallSession.DVDRootPath is NOT used for verification. The verification uses the commandline path parameter and the DVDId
        /// </summary>
        /// <param name="pathToValidate"></param>
        /// <returns></returns>
        public bool VerifyNewDvdRootPath(string pathToValidate = "")
        {
            // An empty or missing argument means the path comes from the folder the user picked in
            // DsModernDialog.
            if (string.IsNullOrEmpty(pathToValidate))
            {
                pathToValidate = DsModernDialog.SelectedPath;
            }

            Logger.Instance.LogTraceMessage("Verifying DVD root directory: <" + pathToValidate + ">");

            try
            {
                // Check if the entered folder is null or empty
                if (string.IsNullOrWhiteSpace(pathToValidate))
                {
                    Logger.Instance.LogWarningMessage("Verification error: Directory null or empty!");
                    return false;
                }

                // Check if the entered folder exists
                if (!Directory.Exists(pathToValidate))
                {
                    Logger.Instance.LogWarningMessage("Verification error: Directory not found: <" + pathToValidate + ">");
                    return false;
                }

                // Get DVDId from DVDInfo.xml
                var dsReleaseDvDConfigNew = new DsReleaseDvdConfig(Path.Combine(pathToValidate, this.InstallSession.MasterSetupDvdFolderName, "DVDInfo.xml"), false);

                if (!this.InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DvdId.Equals(dsReleaseDvDConfigNew.DvdId))
                {
                    Logger.Instance.LogWarningMessage("Verification error: DVD ID of this session <" + this.InstallSession.DsReleaseDvd.DsReleaseDvDConfig.DvdId + "> does not match the new DVDID <" + dsReleaseDvDConfigNew.DvdId + ">");
                    return false;
                }
            }
            catch (Exception ex)
            {
                // A failed check counts as an error only in unattended runs. In interactive runs
                // it is only a warning, because the user can pick another path.
                if (MsCmdLineStates.Unattended)
                {
                    Logger.Instance.LogErrorMessage("Verification error: " + ex.Message);
                    DsErrorState.IncrementErrorCount();
                }
                else
                {
                    Logger.Instance.LogWarningMessage("Verification error: " + ex.Message);
                }

                return false;
            }

            // Now, test whether there are product sets compatible to this dvd root
            // If the action is triggered by path shall come from the user the ini files will be compared with those of the installation media otherwise the comparison caused by a commandline option will not be necessary as long as the 
            // compared dvd will be the same type. 
            // If somebody would refer multiple setups of the same type to the same dvdroot the last setup call would overwrite the dvdroot.
            var oldDvdRootPath = DsBasicInformation.InitialDvdRoot;
            // InitializeProducts reads the media through the global InitialDvdRoot, so that value
            // is switched before the call and restored when the call fails. On success the new
            // path stays set.
            DsBasicInformation.InitialDvdRoot = pathToValidate;
            var retVal = this.InstallSession.DsReleaseDvd.InitializeProducts(MsCmdLineStates.Unattended);

            if (!retVal)
            {
                DsBasicInformation.InitialDvdRoot = oldDvdRootPath;
                return retVal;
            }

            Logger.Instance.LogTraceMessage("new DVDRoot path is: <" + DsBasicInformation.InitialDvdRoot + ">");
            return retVal;
        }

        /// <summary>
        /// Checks if torneTec MasterSetup is installed and if it is it returns its install location
        /// </summary>
        /// <returns>Install location of torneTec MasterSetup or empty string if it is not installed</returns>
        internal string CheckMasterSetupInstalled(string arpKeyName)
        {
            string retVal = string.Empty;

            // An empty key name never touches the registry. It gives an empty string, the same
            // result as "not installed".
            if (string.IsNullOrEmpty(arpKeyName))
            {
                Logger.Instance.LogErrorMessage("arpKeyName is null or empty!");
                return string.Empty;
            }

            try
            {
                Logger.Instance.LogTraceMessage("mpcToFind " + arpKeyName);

                // Reads HKLM Uninstall\<arpKeyName> read-only. On a 64-bit OS the registry view is
                // decided by the process bitness.
                using (RegistryKey masterSetupRegkey = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + arpKeyName, false))
                {
                    if (masterSetupRegkey == null)
                    {
                        Logger.Instance.LogTraceMessage("Not installed");
                        return string.Empty;
                    }

                    Logger.Instance.LogTraceMessage("Reading InstallLocation");
                    // The cast throws when InstallLocation is not a string value. That case is
                    // caught below and counted as an error.
                    var path = (string)masterSetupRegkey.GetValue("InstallLocation");

                    if (path != null)
                    {
                        retVal = path;
                    }
                }

                if (string.IsNullOrEmpty(retVal))
                {
                    Logger.Instance.LogTraceMessage("Could not read InstallLocation");
                    return string.Empty;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogErrorMessage(ex.Message);

                if (ex.InnerException != null)
                {
                    Logger.Instance.LogErrorException(ex.InnerException);
                }

                // Registry failures raise the global error count, but callers only see an empty
                // string, just as when nothing is installed.
                DsErrorState.IncrementErrorCount();
                return string.Empty;
            }

            return retVal;
        }

        /// <summary>
        /// Sets the CommanLineStates
        /// </summary>
        /// <returns></returns>
        private bool SetCommandLineStates()
        {
            bool retval = true;

            try
            {
                // Parsing is wrapped, so an exception from the parser aborts the setup like a
                // parse failure instead of escaping from StartUp's try.
                retval = MsCmdLineArgs.ParseCommandLine(Environment.GetCommandLineArgs(), false);
            }
            catch (Exception exception)
            {
                Logger.Instance.LogErrorException(exception);
                Logger.Instance.LogFatalMessage(exception.StackTrace);
                return false;
            }

            if (!retval)
            {
                Logger.Instance.LogErrorMessage("Error parsing commandline! torneTec Setup aborts.");
                return false;
            }

            // set the filtered values to the state dictionary
            MsCmdLineStates.Install = MsCmdLineArgs.Options.Install;
            MsCmdLineStates.Modify = MsCmdLineArgs.Options.Modify;
            MsCmdLineStates.Repair = MsCmdLineArgs.Options.Repair;
            MsCmdLineStates.Uninstall = MsCmdLineArgs.Options.Uninstall;
            MsCmdLineStates.VerboseCmd = MsCmdLineArgs.Options.Verbose;
            MsCmdLineStates.LoadFileName = MsCmdLineArgs.Options.LoadFileName;
            MsCmdLineStates.Configonly = MsCmdLineArgs.Options.Configonly;
            MsCmdLineStates.Ignorependingreboot = MsCmdLineArgs.Options.Ignorependingreboot;
            MsCmdLineStates.NoReboot = MsCmdLineArgs.Options.NoReboot;
            MsCmdLineStates.Multiinstance = MsCmdLineArgs.Options.Multiinstance;
            MsCmdLineStates.Dvdroot = MsCmdLineArgs.Options.Dvdroot;
            MsCmdLineStates.Logfolder = MsCmdLineArgs.Options.Logfolder;
            MsCmdLineStates.Test = MsCmdLineArgs.Options.Test;
            retval = MsCmdLineStates.VerifyCmdLine();
            return retval;
        }
    }
}
