/*
 * Keeps process-wide startup state for the session manager GUI in a singleton that is created on
 * first use. The constructor loads the executable white list into the running-programs manager and
 * creates the main window view model. It also records whether another process with the same name
 * is running. StartUp turns command-line switches into a startup view, trace and verbose flags and
 * a program-fault file name, or it runs the setup actions and shuts the application down. Folder
 * helpers create subfolders under the common application data and temp paths, grant modify rights
 * to everyone and cache the app-data results. SessionManager must be set before InitializeModels
 * is called, and setting it also creates the MATLAB integration manager.
 */
using torneTec.SessionManager;
using torneTec.SessionManager.Services;
using torneTec.SessionManagerGUI.Config;
using torneTec.SessionManagerGUI.LicenseBorrowing;
using torneTec.SessionManagerGUI.Logging;
using torneTec.SessionManagerGUI.MainWindowVM;
using torneTec.SessionManagerGUI.OS;
using SystemService = torneTec.SessionManagerGUI.OS.SystemService;
using torneTec.SessionManagerGUI.Properties;
using torneTec.SessionManagerGUI.UserMessages;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerInterfaces.Exceptions;
using torneTec.Common.Matlab;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Xml.Linq;

namespace torneTec.SessionManagerGUI
{
  /// <summary>
  /// Reached only through Instance, because the constructor is private.
  /// </summary>
  public class ApplicationState
  {
    private readonly PathProvider pathProvider = new PathProvider();
    /// <summary>
    /// Created on the first read of Instance and never replaced afterwards.
    /// </summary>
    private static ApplicationState instance;
    /// <summary>
    /// Fixed once in the constructor and never recomputed, so it reflects the processes running
    /// when Instance was first read.
    /// </summary>
    private bool isSingletonApp;
    private MatlabIntegrationManager matlabIntegrationManager;
    private InstallationSetServer sessionManager;

    /// <summary>
    /// Null means not yet evaluated; after the first call it holds true or false, so later calls
    /// skip the checks and the logging.
    /// </summary>
    private bool? isConfiguredForLicenseBorrowing = null;
    /// <summary>
    /// These three caches stay null until creation succeeds, so a failed attempt is retried on the
    /// next call.
    /// </summary>
    private DirectoryInfo appDataConfigFolder = null;
    private DirectoryInfo appDataLicBFolder = null;
    private DirectoryInfo appDataFolder = null;

    private ApplicationState()
    {
      AppStartupView = ManagerViews.Undefined;

      this.RunningProgramsManager = torneTec.SessionManager.RunningProgramsManager.Instance;
      // XDocument.Parse throws if the resource is not well-formed XML, and that exception would
      // escape the constructor and Instance.
      this.RunningProgramsManager.SetWhiteList(XDocument.Parse(Resources.ExecutableWhiteList));
      this.ProgramFaultFileName = string.Empty;
      this.OpenDumpInEditor = false;
      this.MainWindowViewModel = new MainWindowViewModel();

      // The process list includes this process, so a length of 1 means no other copy is running;
      // with two copies open it is 2 and isSingletonApp is false.
      string processName = Process.GetCurrentProcess().ProcessName;
      Process[] sameApps = Process.GetProcessesByName(processName);
      this.isSingletonApp = sameApps.Length == 1;

      this.pathProvider.Initialize();
    }

    public static ApplicationState Instance
    {
      get
      {
        if (instance == null)
        {
          instance = new ApplicationState();
        }

        return instance;
      }
    }

    internal RunningProgramsManager RunningProgramsManager
    {
      get;
      private set;
    }

    internal LicBorrowingConfiguration LicenseBorrowingConfig
    {
      get;
      private set;
    }

    /// <summary>
    /// The configuration counts as usable only if the config folder can be obtained, the borrowing
    /// configuration is valid and the backend DLL is recent enough. Any failure or exception leaves
    /// the cached answer false.
    /// </summary>
    internal bool IsConfiguredForLicenseBorrowing()
    {
      bool result = false;
      if (!isConfiguredForLicenseBorrowing.HasValue)
      {
        // Set before the try block so that an exception still leaves a value and the .Value read
        // below cannot throw.
        isConfiguredForLicenseBorrowing = false;

        try
        {
          if (TryGetAppDataConfigFolder(out DirectoryInfo _))
          {
            LicenseBorrowingConfig = new LicBorrowingConfiguration();
            LicenseBorrowingConfig.Initialize();
            if (LicenseBorrowingConfig.IsValid)
            {
              MessageHandler.Instance.WriteToLog("LicB: LicenseBorrowingConfig IsValid success.", false);
              if (GetIsRequiredFnlDllVersion())
              {
                MessageHandler.Instance.WriteToLog("LicB: isConfiguredForLicenseBorrowing success.", false);
                result = true;
                isConfiguredForLicenseBorrowing = true;
              }
            }
          }
        }
        catch (Exception exc)
        {
          SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred in method torneTec.SessionManagerGUI.App.IsConfiguredForLicenseBorrowing: Could not evaluate configuration for license borrowing properly.", exc);
        }

        string acquisitionResult = isConfiguredForLicenseBorrowing.Value ? "License borrowing is initialized." : "License borrowing is not initialized.";
        SessionManagerLogging.WriteInfoLogEntry($"Method torneTec.SessionManagerGUI.App.IsConfiguredForLicenseBorrowing: {acquisitionResult}");
      }
      else
      {
        // Cached path: returns the earlier answer without logging again.
        result = isConfiguredForLicenseBorrowing == true;
      }

      return result;
    }

    /// <summary>
    /// Looks for the backend DLL next to the executing assembly; a missing file or an unreadable
    /// version gives false, and errors are logged rather than thrown.
    /// </summary>
    private bool GetIsRequiredFnlDllVersion()
    {
      bool result = false;

      try
      {
        string executablePath = Assembly.GetExecutingAssembly().Location;
        string workingDirectory = Path.GetDirectoryName(executablePath);
        workingDirectory = Path.Combine(workingDirectory, "CmnDSNLBackendx86.dll");

        if (File.Exists(workingDirectory))
        {
          try
          {
            Version fileVersion = GetDllVersion(workingDirectory);
            Version requiredVersion = new Version(1, 0, 0, 26);

            result = fileVersion >= requiredVersion;

            MessageHandler.Instance.WriteToLog("FileVersion of CmnDSNLBackendx86.dll is : " + fileVersion.ToString() + "", false);
          }
          catch (Exception exc)
          {
            MessageHandler.Instance.WriteExceptionToLog("Failed evaluating file version of CmnDSNLBackendx86.dll.", exc, true);
          }
        }
      }
      catch (Exception exc)
      {
        MessageHandler.Instance.WriteExceptionToLog("Initializing the FlexNetLifeAccessor failed.", exc, true);
      }

      return result;
    }

    private Version GetDllVersion(string dllPath)
    {
      FileVersionInfo info = FileVersionInfo.GetVersionInfo(dllPath);
      // Built from the file version parts, not the product version, so only the FileVersion
      // resource matters.
      return new Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart);
    }

    /// <summary>
    /// Creates the Config subfolder of the data folder on the first success and caches it; later
    /// calls return the cached folder without touching the disk.
    /// </summary>
    internal bool TryGetAppDataConfigFolder(out DirectoryInfo configFolder)
    {
      bool result = false;
      configFolder = null;
      if (appDataConfigFolder == null)
      {
        // If the data folder cannot be obtained, result stays false and configFolder stays null.
        if (TryGetAppDataPath(out DirectoryInfo appDataPath))
        {
          try
          {
            DirectoryInfo tmpAppDataConfigFolder = appDataPath.CreateSubdirectory("Config");
            // Rights are granted before the cache is set, so if this throws the cache stays null
            // and the next call tries again.
            SystemService.AddModifyRightForEveryone(tmpAppDataConfigFolder);
            appDataConfigFolder = tmpAppDataConfigFolder;
            configFolder = tmpAppDataConfigFolder;
            result = true;
          }
          catch (Exception exc)
          {
            MessageHandler.Instance.WriteExceptionToLog("Failed to create config folder.", exc, true);
            configFolder = null;
            result = false;
          }
        }
      }
      else
      {
        configFolder = appDataConfigFolder;
        result = true;
      }

      return result;
    }

    /// <summary>
    /// Same pattern as TryGetAppDataConfigFolder, using the LicB subfolder.
    /// </summary>
    internal bool TryGetAppDataLicBFolder(out DirectoryInfo licBFolder)
    {
      bool result = false;
      licBFolder = null;
      if (appDataLicBFolder == null)
      {
        if (TryGetAppDataPath(out DirectoryInfo appDataPath))
        {
          try
          {
            DirectoryInfo tmpAppDataLicBFolder = appDataPath.CreateSubdirectory("LicB");
            SystemService.AddModifyRightForEveryone(tmpAppDataLicBFolder);
            appDataLicBFolder = tmpAppDataLicBFolder;
            licBFolder = tmpAppDataLicBFolder;
            result = true;
          }
          catch (Exception exc)
          {
            MessageHandler.Instance.WriteExceptionToLog("Failed to create LicB folder.", exc, true);
            licBFolder = null;
            result = false;
          }
        }
      }
      else
      {
        licBFolder = appDataLicBFolder;
        result = true;
      }

      return result;
    }

    /// <summary>
    /// Not cached: each call creates or reuses the torneTec\SessionManager folder under the temp
    /// path and reapplies the rights, and any exception reaches the caller.
    /// </summary>
    internal DirectoryInfo DemandSessionManagerTempFolder()
    {
      string tempPath = System.IO.Path.GetTempPath();
      DirectoryInfo tempFolder = new DirectoryInfo(tempPath);
      DirectoryInfo torneTecFolder = tempFolder.CreateSubdirectory("torneTec");
      SystemService.AddModifyRightForEveryone(torneTecFolder);
      DirectoryInfo sessionManagerTempFolder = torneTecFolder.CreateSubdirectory("SessionManager");
      SystemService.AddModifyRightForEveryone(sessionManagerTempFolder);
      return sessionManagerTempFolder;
    }

    /// <summary>
    /// Builds the path CommonApplicationData\torneTec\InstallationManager\Data; result starts true
    /// and only a failed creation turns it false.
    /// </summary>
    public bool TryGetAppDataPath(out DirectoryInfo dataFolder)
    {
      bool result = true;
      dataFolder = null;

      if (appDataFolder == null)
      {
        try
        {
          string appDataPath = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
          DirectoryInfo appData = new DirectoryInfo(appDataPath);
          DirectoryInfo torneTecAppData = appData.CreateSubdirectory("torneTec");
          DirectoryInfo instManagerData = torneTecAppData.CreateSubdirectory("InstallationManager");
          appDataFolder = instManagerData.CreateSubdirectory("Data");
        }
        catch (Exception exc)
        {
          MessageHandler.Instance.WriteExceptionToLog("Failed to create data folder.", exc, true);
          dataFolder = null;
          result = false;
        }
      }
      // After a failure appDataFolder is still null, so the out value is null too.
      dataFolder = appDataFolder;

      return result;
    }

    public bool IsSingletonApp
    {
      get { return this.isSingletonApp; }
    }

    public string AppDirLicUtil
    {
      get { return this.pathProvider.AppDirLicUtil; }
    }

    public string AppDirBin
    {
      get { return this.pathProvider.AppDirBin; }
    }

    public InstallationSetServer SessionManager
    {
      get { return this.sessionManager; }
      // Each assignment creates a new MATLAB integration manager for the new value.
      internal set 
      { 
        this.sessionManager = value;
        this.matlabIntegrationManager = MatlabIntegrationManager.CreateInstance((ISessionManager)value);
      }
    }

    internal MatlabIntegrationManager MatlabIntegrationManager
    {
      get { return this.matlabIntegrationManager; }
    }

    public bool ShowHelp
    {
      get;
      private set;
    }

    public bool OpenDumpInEditor
    {
      get;
      set;
    }

    public bool ActionTrace
    {
      get;
      private set;
    }

    public bool Verbose
    {
      get;
      private set;
    }

    internal ManagerViews AppStartupView
    {
      get;
      set;
    }

    internal string ProgramFaultFileName
    {
      get;
      private set;
    }

    /// <summary>
    /// Returns false only when /ExecuteSetupActions was given, which tells the caller not to
    /// continue normal startup. Exceptions are logged and do not change the result.
    /// </summary>
    internal bool StartUp(string[] cmdLineArgs)
    {
      bool result = true;

      try
      {
        // build log string for command line args
        string logCmdLineArgs = string.Empty;
        if (cmdLineArgs != null)
        {
          foreach (string cmdLineArg in cmdLineArgs)
          {
            logCmdLineArgs += cmdLineArg;
            logCmdLineArgs += " ";
          }
        }
        SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "Start. Passed parameters: '" + logCmdLineArgs + "'.", MethodInfo.GetCurrentMethod().Name);

        // Switches match exactly, in only the two spellings listed for each; any other casing
        // falls through to default and is logged as unknown.
        const string openViewString = "/OpenView";
        const string openViewStringLower = "/openview";
        const string programFaultString = "/ProgramFault";
        const string programFaultStringLower = "/programfault";
        const string actionTraceString = "/ActionTrace";
        const string actionTraceStringLower = "/actiontrace";
        const string verboseString = "/Verbose";
        const string verboseStringLower = "/verbose";
        const string executeSetupActionsString = "/ExecuteSetupActions";
        const string executeSetupActionsStringLower = "/executeSetupActions";
        bool showSplashScreen = true;

        for (int i = 0; i < cmdLineArgs.Length; i++)
        {
          string cmdLineArg = cmdLineArgs[i];

          // Later switches overwrite earlier ones: "/OpenView:Licensing /OpenView:MATLAB" ends
          // with MatlabView.
          switch (cmdLineArg)
          {
            case openViewString + ":InstallationSets":
            case openViewStringLower + ":installationsets":
              {
                this.AppStartupView = ManagerViews.InstallationSetView;
              }
              break;
            case openViewString + ":Diagnostics":
            case openViewStringLower + ":diagnostics":
              {
                this.AppStartupView = ManagerViews.DiagnosticsView;
              }
              break;
            case openViewString + ":Licensing":
            case openViewStringLower + ":licensing":
              {
                this.AppStartupView = ManagerViews.LicenseView;
              }
              break;
            case openViewString + ":MATLAB":
            case openViewStringLower + ":matlab":
              {
                this.AppStartupView = ManagerViews.MatlabView;
              }
              break;
            case actionTraceString:
            case actionTraceStringLower:
              {
                this.ActionTrace = true;
              }
              break;
            case verboseString:
            case verboseStringLower:
              {
                this.Verbose = true;
              }
              break;
            // Runs the setup actions synchronously and requests shutdown with exit code 0 or -1;
            // the remaining arguments are still parsed, and the splash screen is suppressed.
            case executeSetupActionsString:
            case executeSetupActionsStringLower:
              {
                result = false;
                showSplashScreen = false;
                int exitCode = this.ExecuteSetupActions();
                SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "Application will shutdown now.", MethodInfo.GetCurrentMethod().Name);
                Application.Current.Shutdown(exitCode);
              }
              break;
            default:
              // Prefix test ignores case. Example: /ProgramFault:"x.dmp" drops 14 characters (13
              // for the switch plus the colon), which leaves "x.dmp" in quotes, and the trim
              // reduces it to x.dmp.
              if (cmdLineArg.StartsWith(programFaultString, System.StringComparison.CurrentCultureIgnoreCase))
              {
                this.AppStartupView = ManagerViews.ProgramFaultView;
                // expecting /ProgramFault:filenamewithpath
                if (cmdLineArg.Length>programFaultString.Length)
                {
                  if (cmdLineArg[programFaultString.Length] == ':')
                  {
                    cmdLineArg = cmdLineArg.Remove(0, programFaultString.Length+1).Trim(new char[] { ' ', '\"' });
                    // stored filename
                    this.ProgramFaultFileName = cmdLineArg;
                  }
                }
              }
              else
              {
                MessageHandler.Instance.WriteToLog("Unknown command line option: '" + cmdLineArgs[i] + "'.", false);
              }
              break;
          }
        }

        // The splash screen is shown with auto-close and topmost both set.
        if (showSplashScreen)
        {
          SplashScreen splScreen = new SplashScreen("resources/Splashscreen.png");
          splScreen.Show(true, true);
        }
      }
      catch (Exception exc)
      {
        SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exc, MethodInfo.GetCurrentMethod().Name);
      }

      SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "End. Method will return '" + result.ToString() + "'.", MethodInfo.GetCurrentMethod().Name);
      return result;
    }
    /// <summary>
    /// Turns the outcome of the setup actions into the exit code: 0 on success, -1 after a logged
    /// exception.
    /// </summary>
    private int ExecuteSetupActions()
    {
      try
      {
        SetupActions.Execute();
      }
      catch (Exception exc)
      {
        SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exc, MethodInfo.GetCurrentMethod().Name);
        return -1;
      }

      return 0;
    }

    public enum ManagerViews
    {
      Undefined,
      InstallationSetView,
      DiagnosticsView,
      MatlabView,
      LicenseView,
      ProgramFaultView,
      HelpView,
      AppExtensionView
    };

    /// <summary>
    /// If loading fails, config keeps its previous value. On success, the assignment overwrites any
    /// Verbose set by /Verbose in StartUp if this runs afterwards.
    /// </summary>
    internal void EvalIMConfig()
    {
      IMConfigFileAccessor configAccessor = new IMConfigFileAccessor();
      if (configAccessor.TryLoad(out this.config))
      {
        this.Verbose = this.config.Verbose;
      }
    }

    /// <summary>
    /// config starts as a default IMConfiguration, so these flags can be read before EvalIMConfig.
    /// </summary>
    public bool ShowDevelopTab
    {
      get { return this.config.ShowDevelopTab; }
    }

    public bool ShowLicenseTab
    {
      get { return this.config.ShowLicenseTab; }
    }

    private IMConfiguration config = new IMConfiguration();

    public bool ShowLogFile
    {
      get { return this.config.ShowLogFile; }
    }

    public MainWindowViewModel MainWindowViewModel
    {
      get;
      private set;
    }
    /// <summary>
    /// Throws unless SessionManager was set. The key store and license backup manager are
    /// initialized before the view model receives the session manager.
    /// </summary>
    internal void InitializeModels()
    {
      if(this.SessionManager == null)
      {
        throw new SessionManagerException("Precondition violation. SessionManager not available.");
      }

      LicenseKeyStore.KeyStore.Instance.Initialize();
      Utils.LicenseBackupManager.Instance.Initialize();
      this.MainWindowViewModel.Initialize(this.SessionManager);
    }
  }
}
