namespace torneTec.PlatformManagement.Platforms
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.IO;
  using System.Linq;
  using System.Runtime.InteropServices;
  using System.Windows.Forms;
  using torneTec.Common;
  using torneTec.Common.Automation;
  using torneTec.Common.ECUDiagnostics.Base.UCDAccess;
  using torneTec.Common.Foundation.Misc;
  using torneTec.Common.MessageHandler;
  using torneTec.Common.MessageHandler.MessageWrapper;
  using torneTec.Common.XILAPIAccess.Access;
  using torneTec.Common.XILAPIAccess.Exception;
  using torneTec.Common.XILAPIAccess.Messages;
  using torneTec.Common.XILAPIAccess.Wrapper;
  using torneTec.Common.XILAPIInterfaces.Enums;
  using torneTec.Common.XILAPIInterfaces.Interfaces.Access;
  using torneTec.Common.XILAPIInterfaces.Interfaces.ExperimentAdapter;
  using torneTec.Common.XILAPIInterfaces.Interfaces.Model;
  using torneTec.Common.XILAPIInterfaces.Interfaces.Platform;
  using torneTec.InterfaceDefinitions.PlatformManagement;
  using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
  using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
  using torneTec.PlatformManagement.Automation;
  using torneTec.PlatformManagement.Foundation.Utils;
  using torneTec.PlatformManagement.PlatformObjects;
  using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
  using torneTec.PlatformManagement.PlatformObjects.Utils;
  using torneTec.PlatformManagement.Platforms.Messages;
  using torneTec.PlatformManagement.Properties;

  /// <summary>
  /// XIL-API Platform.
  /// </summary>
  [ComVisible(false)]
  public sealed class XILAPIPlatform : APIBasedPlatformNG, IXILAPIPlatform, IConnectionEvents2, IConnectionEvents
  {
    /// <summary>
    /// Module number of the ma port platform.
    /// </summary>
    public const int MainModuleNumber = 6;

    /// <summary>
    /// Sub module number of the map port platform.
    /// </summary>
    public const int SubModuleNumber = 1845;

    /// <summary>
    /// Command id of the menu item that starts the simulation.
    /// </summary>
    private const int IdLevelMaportStartSimulation = 5;

    /// <summary>
    /// Command id of the menu item that stops the simulation.
    /// </summary>
    private const int IdLevelMaportStopSimulation = 6;

    /// <summary>
    /// Command id of the MA port menu level.
    /// </summary>
    private const int IdLevelMaport = 26;

    /// <summary>
    /// Command id of the menu item that loads a configuration.
    /// </summary>
    private const int IdLoadConfiguration = 27;

    /// <summary>
    /// Command id of the command that loads a given configuration.
    /// </summary>
    private const int IdLoadConfigurationWithConfiguration = 28;

    /// <summary>
    /// Command id of the menu item that reloads the configuration.
    /// </summary>
    private const int IdReloadConfiguration = 29;

    /// <summary>
    /// Command id of the menu item that disconnects the platform.
    /// </summary>
    private const int IdDisconnect = 30;

    /// <summary>
    /// Lock for synchronized access to the fields plugState and checkPluggedState.
    /// </summary>
    private readonly object plugLock = new object();

    /// <summary>
    /// Main message wrapper.
    /// </summary>
    private readonly MessageHandlerWrapper messageHandlerWrapper;

    /// <summary>
    /// Verify lock.
    /// </summary>
    private readonly VerifyLock varifyLocked = new VerifyLock();

    /// <summary>
    /// The platform creation infos.
    /// </summary>
    private readonly IPlatformCreationInfo platformCreationInfo;

    /// <summary>
    /// Whether the platform should be created in silent mode or not.
    /// </summary>
    private readonly bool silent;

    /// <summary>
    /// Whether the plugged state of the platform should be checked or not.
    /// </summary>
    private bool checkPluggedState;

    /// <summary>
    /// The display name of the platform.
    /// </summary>
    private string displayName;

    /// <summary>
    /// Register info manager of the platform.
    /// </summary>
    private XILAPIRegisterInfoManager registerInfoManager;

    /// <summary>
    /// The plugged state of the platform (plugged/unplugged)
    /// </summary>
    private PlugState plugState = PlugState.Plugged;

    /// <summary>
    /// Current state of the ma port simulation as read from the state detection service.
    /// </summary>
    private APIState state;

    /// <summary>
    /// The API state before unplugged.
    /// </summary>
    private APIState stateBeforeUnplugged;

    /// <summary>
    /// Reference to the XIL-API access object.
    /// </summary>
    private XILAPIAccess xilapiAccess;

    /// <summary>
    /// Initializes a new instance of the <see cref="XILAPIPlatform"/> class.
    /// </summary>
    /// <param name="creationInfos">Creation infos.</param>
    /// <param name="platformName">Platform name.</param>
    public XILAPIPlatform(IPlatformCreationInfo creationInfos, string platformName)
      : base(creationInfos, platformName)
    {
      this.displayName = platformName;
      // The name is read lazily so messages use the platform object name once it is set, with the
      // constructor name as fallback.
      this.messageHandlerWrapper = new MessageHandlerWrapper(() => string.IsNullOrEmpty(this.PoName) ? platformName : this.PoName);
      this.xilapiAccess = new XILAPIAccess(this.messageHandlerWrapper);
      this.platformCreationInfo = creationInfos;
      this.automationFacadeType = typeof(torneTec.PlatformManagement.Platforms.Automation.XILMAPortPlatformAutomationFacade);
    }

    #region Methods of IXILAPIPlatform interface.
    
    /// <summary>
    /// Event raised when the platform get connected.
    /// </summary>
    public event EventHandler<EventArgs> PlatformConnected;

    /// <summary>
    /// Event raised when the platform get disconnected.
    /// </summary>
    public event EventHandler<EventArgs> PlatformDisconnected;

    /// <summary>
    /// Event raised when the platform get plugged.
    /// </summary>
    public event EventHandler<EventArgs> PlatformPlugged;
    
    /// <summary>
    /// Event raised when the platform get rebooted.
    /// </summary>
    public event EventHandler<EventArgs> PlatformRebooted;

    /// <summary>
    /// Event raised when the platform get unplugged.
    /// </summary>
    public event EventHandler<EventArgs> PlatformUnplugged;

    /// <summary>
    /// Gets a value indicating whether the extension quiet mode.
    /// </summary>
    public bool ExtensionQuietMode
    {
      get
      {
        if (this.AssociatedExtension != null)
        {
          // Quiet mode is on only when the extension reports the suppression flag as true; a
          // missing flag or no extension means off, and a null value throws.
          if (this.AssociatedExtension is IPlatformInformation info && info.HasPlatformInformation(PlatformInformation.SuppressPluggedMessages))
          {
            bool? isPluggedMessagesSuppressed = (bool?)info.GetPlatformInformation(PlatformInformation.SuppressPluggedMessages);
            if (isPluggedMessagesSuppressed.Value == true)
            {
              return true;
            }
          }
        }

        return false;
      }
    }

    /// <summary>
    /// Gets the platform creation info.
    /// </summary>
    /// <value>
    /// The platform creation info.
    /// </value>
    public IPlatformCreationInfo PlatformCreationInfo
    {
      get
      {
        return this.platformCreationInfo;
      }
    }

    /// <summary>
    /// Gets platform nodes.
    /// </summary>
    public override string PlatformNodes
    {
      get
      {
        return Resources.PlatformNodes;
      }
    }

    /// <summary>
    /// Gets or sets the platform display name.
    /// </summary>
    /// <value>
    /// The display name of the platform.
    /// </value>
    [Browsable(false)]
    public override string PoDisplayName
    {
      get
      {
        return this.displayName;
      }

      set
      {
        this.displayName = value;
      }
    }

    /// <summary>
    /// Gets the state of the XIL-API.
    /// </summary>
    /// <value>
    /// The state of the XIL-API.
    /// </value>
    public APIState State
    {
      get
      {
        return this.state;
      }
    }

    /// <summary>
    /// Gets the access interface to the configured XIL-API platform.
    /// </summary>
    public IXILAPIAccess XILAPIAccess
    {
      get
      {
        return this.xilapiAccess;
      }
    }

    /// <summary>
    /// Gets the XIL-API access object
    /// </summary>
    public XILAPIAccess XILAPIAccessInternal
    {
      get
      {
        return this.xilapiAccess;
      }
    }
    #endregion Methods of IXILAPIPlatform interface.

    #region Methods of interface IPlatform.

    /// <summary>
    /// Gets the platform register infos.
    /// </summary>
    protected override IPlatformRegisterInfo PlatformRegisterInfoInternal
    {
      get
      {
        IPlatformObjectManager2 objectManager = this.FeatureManager.GetPlatformObjectAccess() as IPlatformObjectManager2;
        if (objectManager == null)
        {
          return null;
        }

        IEnumerable<IPlatformRegisterInfo> registeredPlatformsWithMatchingNames = objectManager.PlatformRegisterInfoServer.RegisteredPlatforms.Where(registerInfoArg => registerInfoArg.Name == this.PoName);
        return registeredPlatformsWithMatchingNames.FirstOrDefault();
      }

      set
      {
        throw new NotSupportedException();
      }
    }

    /// <summary>
    /// Gets the type of the platform.
    /// </summary>
    protected override PlatformType PlatformTypeInternal
    {
      get
      {
        return PlatformType.XILSimulator;
      }
    }

    /// <summary>
    /// Gets file filter description that filters the files for platform extensions when the user
    /// has selected the file type that supports the "runtime application" service. Descriptions are
    /// separated by the '|'.
    /// </summary>
    protected override string RTApplicationFileFilter
    {
      get
      {
        return this.XILAPIAccess.ApiInfo.FileExtensionDialogFormat;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the plugged state of the platform hast to be checked.
    /// As well as if the platform is plugged or unplugged. 
    /// 
    /// The plugged state must not be check for MAPortPlatform instances without the hw pot attached,
    /// the other time there should be an check for the plugged state. 
    /// </summary>
    private bool CheckPluggedState
    {
      get
      {
        // Checking applies while a configuration was loaded and an extension is attached, and also
        // whenever the platform is marked unplugged, so an unplugged mark is never hidden by
        // checking being switched off.
        return (this.checkPluggedState && this.AssociatedExtension != null) || this.plugState == PlugState.Unplugged;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the hardware is been plugged.
    /// </summary>
    private bool IsPlugged
    {
      get
      {
        lock (this.plugLock)
        {
          // Plugged unless plug checking is active and the recorded state is unplugged; when
          // checking is off this is always true, so the tree and connection state then report the
          // platform as plugged.
          return !this.CheckPluggedState || (this.CheckPluggedState && this.plugState == PlugState.Plugged);
        }
      }
    }

    /// <summary>
    /// Configures thes platform.
    /// </summary>
    public void Configure()
    {
      using (new VerifyLockHandler(this.varifyLocked))
      {
        bool configurationSuccessfull = false;

        // Avoid further actions when the platform has been disposed.
        BasePlatform ownerPlatform = this.OwnerPlatform as BasePlatform;
        if (ownerPlatform == null)
        {
          return;
        }

        // The state is captured before the dialog so a connection left behind by a failed
        // configure can be undone below.
        APIState stateBefore = this.xilapiAccess.State;
        Action mainAction = delegate
        {
          string apiFile = this.GetConfigurationPathInterActive();
          // An empty path means the dialog was cancelled or the platform was disposed while it was
          // open.
          if (apiFile != string.Empty)
          {
            // The selected path is made absolute because the working directory is restored after
            // the dialog.
            apiFile = Path.GetFullPath(apiFile);
            IAPIConfigurationInfo apiConfigurationInfo = new ApiConfigurationInfo(apiFile);
            this.ConfigureInternal(apiConfigurationInfo, ForceConfigMode.EnableStateDetection, ConfigureEnvironment.Default);
            configurationSuccessfull = true;
          }
        };
        Action postAction = delegate
        {
          this.UpdateState(this.XILAPIAccessInternal.State, true, false);
        };

        try
        {
          this.ExecuteActionWithTransaction(TransactionType.StopSimulation, mainAction, postAction, new IDS_CONFIGURE_MAPORT(this.OwnerPlatform.PoName));
        }
        finally
        {
          // If no configuration has been done (because of exception, user reaction or whatever) and
          // the state of the API before has been "disconnected" but has changed in the configure method 
          // because of an exception in the online configuration service then disconnect the API.
          if (!configurationSuccessfull && stateBefore == APIState.Disconnected && this.xilapiAccess.State != APIState.Disconnected)
          {
            this.Disconnect(false);
          }
        }
      }
    }
    
    /// <summary>
    /// Configure the platforms by the specified API configuration info.
    /// </summary>
    /// <param name="apiConfigurationInfo">Configuration data.</param>
    public void Configure(IAPIConfigurationInfo apiConfigurationInfo)
    {
      // Call Configure with specifuc ForceConfigMode
      if (AutomationFlag.IsAutomated)
      {
        // Use this specific force config mode when configure is called by automater
        this.Configure(apiConfigurationInfo, ForceConfigMode.LimitedForceLoad);
      }
      else
      {
        this.Configure(apiConfigurationInfo, ForceConfigMode.EnableStateDetection);
      }
    }

    /// <summary>
    /// Configure the platforms by the specified API configuration info and the specified 
    /// mode to force a configuration.
    /// </summary>
    /// <param name="apiConfigurationInfo">Configuration data.</param>
    /// <param name="forceConfigMode">Flag to force configuration.</param>
    public void Configure(IAPIConfigurationInfo apiConfigurationInfo, ForceConfigMode forceConfigMode)
    {
      bool configurationSuccessfull = false;
      // The success flag is set inside the main action, so it stays false if the transaction was
      // refused or threw.
      using (new VerifyLockHandler(this.varifyLocked))
      {
        APIState stateBefore = this.xilapiAccess.State;
        try
        {
          Action mainAction = delegate
          {
            this.ConfigureInternal(apiConfigurationInfo, forceConfigMode, ConfigureEnvironment.Default);
            configurationSuccessfull = true;
          };
          Action postAction = delegate
          {
            this.UpdateState(this.XILAPIAccessInternal.State, true, false);
          };

          this.ExecuteActionWithTransaction(TransactionType.ConfigureProsoft, mainAction, postAction, new IDS_CONFIGURE_MAPORT(this.OwnerPlatform.PoName));
        }
        finally
        {
          // If no configuration has been done (because of exception, user reaction or whatever) and
          // the state of the API before has been "disconnected" but has changed in the configure method 
          // because of an exception in the online configuration service then disconnect the API.
          if (!configurationSuccessfull && stateBefore == APIState.Disconnected && this.xilapiAccess.State != APIState.Disconnected)
          {
            this.Disconnect(false);
          }
        }
      }
    }

    /// <summary>
    /// Configures the platforms by the specified API configuration info.
    /// </summary>
    /// <param name="apiConfigurationInfo">Configuration data.</param>
    /// <param name="forceConfigMode">The ForceConfigMode.</param>
    /// <param name="configureEnvironment">The environment in which Configure is called.</param>
    public void ConfigureInternal(IAPIConfigurationInfo apiConfigurationInfo, ForceConfigMode forceConfigMode, ConfigureEnvironment configureEnvironment)
    {
      try
      {
        Cursor.Current = Cursors.WaitCursor;
        this.XILAPIAccess.Configure(apiConfigurationInfo, forceConfigMode, configureEnvironment);
        // The stored configuration is updated only after the access configure returns; a failed
        // configure leaves the previous entry.
        this.registerInfoManager.UpdateConfigurationFile(apiConfigurationInfo);
        IDS_CONFIGURE_SUCCESSFUL message = new IDS_CONFIGURE_SUCCESSFUL(apiConfigurationInfo.FullPath);
        this.messageHandlerWrapper.ShowMessage(message, null);
        // Plug checking is turned on only after a successful configure; Disconnect turns it off
        // again.
        lock (this.plugLock)
        {
          this.checkPluggedState = true;
        }

        this.CheckUnplugged(false);
      }
      finally
      {
        Cursor.Current = Cursors.Default;
      }
    }

    /// <summary>
    /// Configures the last configuration.
    /// </summary>
    public void ConfigureLastConfiguration()
    {
      this.ConfigureLastConfiguration(ConfigureEnvironment.Default);
    }

    /// <summary>
    /// Configures the last configuration.
    /// </summary>
    /// <param name="configureEnvironment">The environment in which Configure is called.</param>
    public void ConfigureLastConfiguration(ConfigureEnvironment configureEnvironment)
    {
      // The last configuration is only restored while disconnected, so an existing connection is
      // never replaced.
      if (this.xilapiAccess.State == APIState.Disconnected)
      {
        // Both values come from the same key, so the file name and the full path passed on are the
        // same string.
        object filename = this.registerInfoManager.GetValue("XILConfigurationFile");
        object fullpath = this.registerInfoManager.GetValue("XILConfigurationFile");
        if (filename != null && fullpath != null)
        {
          IAPIConfigurationInfo apiConfigurationInfo = new ApiConfigurationInfo(filename.ToString(), fullpath.ToString());
          // At connect time the transaction wrapper and verify lock are bypassed, because Verify
          // calls this directly.
          if (configureEnvironment == ConfigureEnvironment.ConnectTime)
          {
            this.ConfigureInternal(apiConfigurationInfo, ForceConfigMode.DisableStateDetection, configureEnvironment);
          }
          else
          {
            this.Configure(apiConfigurationInfo, ForceConfigMode.DisableStateDetection);
          }
        }
      }
    }

    /// <summary>
    /// Initializes the platform.
    /// </summary>
    /// <param name="featureManager">The feature manager.</param>
    /// <param name="configuration">The configuration.</param>
    /// <returns>A value indicating whether the initialization was succeed or not.</returns>
    public override bool Create(object featureManager, object configuration)
    {
      bool result = base.Create(featureManager, configuration);
      if (result)
      {
        this.TLSMessageWrapper = new torneTec.PlatformManagement.Foundation.Utils.TLSMessageWrapper(PlatformManagementConstants.s_PlatformManagement, this.GetSubModuleNumber(), this.PlatformName);
        this.registerInfoManager = new XILAPIRegisterInfoManager(this.FeatureManager, this);

        if (this.FeatureManager.Coordinator != null)
        {
          ((IComponentStateEvents)this.FeatureManager.Coordinator).OnStartupCompleted += this.OnStartupCompleted;
        }

        // The handler is detached again in Dispose through the same feature lookup.
        if (this.FeatureManager.GetFeature("RefreshInterfaceConnectionProvider") is IRefreshInterfaceConnectionProvider capsule)
        {
          capsule.InterfaceConnectionsRefreshed += this.OnInterfaceConnectionsRefreshed;
        }

        try
        {
          var apiinfoprovider = XILAPIInfoProvider.GetInstance();
          // Each creation info key must be present; a missing key throws and is reported as an
          // initialization failure.
          string vendorName = this.platformCreationInfo.CreationInfo["VendorName"].ToString();
          string productVersion = this.platformCreationInfo.CreationInfo["ProductVersion"].ToString();
          string productName = this.platformCreationInfo.CreationInfo["ProductName"].ToString();
          string version = this.platformCreationInfo.CreationInfo["XILVersion"].ToString();

          // All four identifiers must match exactly; the first matching implementation is used.
          var mapport = apiinfoprovider.ApiInfos.FirstOrDefault(apiInfo => apiInfo.MAPortIdentifier.ProductName == productName &&
            apiInfo.MAPortIdentifier.ProductVersion == productVersion &&
            apiInfo.MAPortIdentifier.VendorName == vendorName &&
            apiInfo.MAPortIdentifier.Version == version);

          if (mapport != null)
          {
            this.XILAPIAccessInternal.Initialize(mapport);
          }
          else
          {
            IDS_XIL_API_IMLEMENTATION_NOT_FOUND msg = new IDS_XIL_API_IMLEMENTATION_NOT_FOUND($"{vendorName} {productName} {productVersion} (XIL API version {version})");
            this.messageHandlerWrapper.ShowMessage(msg, null);
            result = false;
          }
        }
        catch (Exception ex)
        {
          IDS_EXCEPTION_INITIALIZE_XIL_API_ACCESS msg = new IDS_EXCEPTION_INITIALIZE_XIL_API_ACCESS(ex.Message);
          this.messageHandlerWrapper.ShowMessage(msg, null);
          result = false;
        }
        
        // The API info is appended even when initialization failed, so the name shows which
        // implementation was requested.
        this.displayName = string.Format("{0} [{1}]", this.displayName, this.XILAPIAccess.ApiInfo);
      }

      return result;
    }

    /// <summary>
    /// Disconnects the API and disposes the xil api access.
    /// </summary>
    public void Disconnect()
    {
      using (new VerifyLockHandler(this.varifyLocked))
      {
        // Returns early when already disconnected, so no transaction or message is produced.
        if (this.XILAPIAccess.State == APIState.Disconnected)
        {
          return;
        }

        // Avoid further actions when the platform has been disposed.
        BasePlatform ownerPlatform = this.OwnerPlatform as BasePlatform;
        if (ownerPlatform == null)
        {
          return;
        }

        Action mainAction = delegate
        {
          // True here also clears the stored configuration, so the last configuration is not
          // restored afterwards.
          this.Disconnect(true);
        };

        Action postAction = delegate
        {
        };

        this.ExecuteActionWithTransaction(TransactionType.Disconnect, mainAction, postAction, new IDS_DISCONNECT_MAPORT(this.OwnerPlatform.PoName));
      }
    }

    /// <summary>
    /// Opens a dialog and allows the user to choose a configuration file.
    /// </summary>
    /// <returns>Path to the selected configuration file if the user has choosen one else empty string.</returns>
    public string GetConfigurationPathInterActive()
    {
      // show interactive dialog
      string configurationPath = string.Empty;
      Common.DSCFileDialogWrapper dialog = new Common.DSCFileDialogWrapper();
      // The file dialog can change the process working directory, so it is saved here and restored
      // after the dialog.
      string currentDir = System.IO.Directory.GetCurrentDirectory();
      dialog.CreateFileDialog(true, this.xilapiAccess.ApiInfo.FileExtensionDialogFormat, false, Resources.CaptionSelectConfiguration);
      // A selection is ignored when the platform was disposed while the dialog was open.
      if (dialog.ShowDialog() == DialogResult.OK && this.Disposed == false)
      {
        configurationPath = dialog.SelectedFiles.FirstOrDefault();
      }

      dialog.Destroy();
      System.IO.Directory.SetCurrentDirectory(currentDir);

      return configurationPath;
    }

    /// <summary>
    /// Gets a value indicating whether end user can use the user interface feature get menu item
    /// enabled or not.
    /// </summary>
    /// <param name="source">The current plaform node.</param>
    /// <param name="commandId">Command ID of the interested menu item.</param>
    /// <returns>True, if menu item is enable otherwise false.</returns>
    public override bool GetMenuItemEnabled(object source, int commandId)
    {
      SimpleHardwareNode simpleHardwareNode = source as SimpleHardwareNode;
      if (simpleHardwareNode != null)
      {
        if (simpleHardwareNode.HardwareType == "XILAPISimulation")
        {
            // Start is enabled only while the simulation is stopped and stop only while it is
            // running.
            if (commandId == IdLevelMaportStartSimulation)
            {
              return this.XILAPIAccess.State == APIState.Simulation;
            }
            else if (commandId == IdLevelMaportStopSimulation)
            {
              return this.XILAPIAccess.State == APIState.SimulationStarted;
            }
        }
        else if (simpleHardwareNode is AdvancedHardwareNode<IPlatformObject>)
        {
          if (commandId == IdLoadConfiguration)
          {
            return true;
          }
          else if (commandId == IdReloadConfiguration)
          {
            // Reload and disconnect need a loaded configuration.
            return (this.XILAPIAccess.ApiConfiguration != null);
          }
          else if (commandId == IdDisconnect)
          {
            return (this.XILAPIAccess.ApiConfiguration != null);
          }
        }
      }

      return base.GetMenuItemEnabled(source, commandId);
    }

    /// <summary>
    /// A end user can use the user interface feature to get access to specific hardware
    /// functionalities. This method allows the end user to call these features.
    /// </summary>
    /// <param name="source">The node where the user has click on menu item.</param>
    /// <param name="commandId">The Id of the menu item.</param>
    /// <returns>The description for requested menu item otherwise empty string.</returns>
    public override string GetMenuItemText(object source, int commandId)
    {
      SimpleHardwareNode simpleHardwareNode = source as SimpleHardwareNode;
      if (simpleHardwareNode != null && simpleHardwareNode is AdvancedHardwareNode<IPlatformObject>)
      {
        if (commandId == IdLoadConfiguration ||
            commandId == IdLoadConfigurationWithConfiguration)
        {
          return Resources.ID_LOAD_CONFIGURATION;
        }
        else if (commandId == IdReloadConfiguration)
        {
          return Resources.ID_RELOAD_CONFIGURATION;
        }
        else if (commandId == IdDisconnect)
        {
          return Resources.ID_DISCONNECT;
        }
        else if (commandId == IdLevelMaport)
        {
          return Resources.ID_MA_PORT;
        }
      }

      return base.GetMenuItemText(source, commandId);
    }

    /// <summary>
    /// Gets a value indicating whether the menu item is visible or not.
    /// </summary>
    /// <param name="source">The node where the user has click on menu item.</param>
    /// <param name="commandId">The Id of the menu item.</param>
    /// <returns>Whether the menu item is visible(true) or not(false).</returns>
    public override bool GetMenuItemVisible(object source, int commandId)
    {
      return base.GetMenuItemVisible(source, commandId);
    }
        
    /// <summary>
    /// A end user can use the user interface feature to get access to specific hardware
    /// functionalities. This method allows the end user to call these features.
    /// </summary>
    /// <param name="source">The node where the user has click on menu item.</param>
    /// <param name="commandId">The Id of the menu item.</param>
    /// <returns>
    /// This object is overridden in subclasses of the IUIFeature interface to return navigation context information.
    /// </returns>
    public override object InvokeMenuCommand(object source, int commandId)
    {
      SimpleHardwareNode simpleHardwareNode = source as SimpleHardwareNode;
      if (simpleHardwareNode != null)
      {
        if (simpleHardwareNode.HardwareType == "XILAPISimulation")
        {
          if (commandId == IdLevelMaportStartSimulation)
          {
            try
            {
              this.StartSimulation();
            }
            catch (Exception e)
            {
              IDS_START_SIMULATION_FAILED message = new IDS_START_SIMULATION_FAILED(e.Message);
              this.messageHandlerWrapper.DisplayMessage(message);
            }
          }
          else if (commandId == IdLevelMaportStopSimulation)
          {
            try
            {
              this.StopSimulation();
            }
            catch (Exception e)
            {
              IDS_STOP_SIMULATION_FAILED message = new IDS_STOP_SIMULATION_FAILED(e.Message);
              this.messageHandlerWrapper.DisplayMessage(message);
            }
          }
        }
        else if (simpleHardwareNode is AdvancedHardwareNode<IPlatformObject>)
        {
          if (commandId == IdLoadConfiguration)
          {
            try
            {
              this.Configure();
            }
            catch (APIException e)
            {
              // Nothing is reported when the user aborted the configuration.
              if (e.ErrorCode != ErrorCode.UserAbortion)
              {
                IDS_LOAD_CONFIGURATION_FAILED message = new IDS_LOAD_CONFIGURATION_FAILED(e.Message);
                this.messageHandlerWrapper.DisplayMessage(message);
              }
            }
            catch (Exception e)
            {
              IDS_LOAD_CONFIGURATION_FAILED message = new IDS_LOAD_CONFIGURATION_FAILED(e.Message);
              this.messageHandlerWrapper.DisplayMessage(message);
            }
          }
          else if (commandId == IdReloadConfiguration)
          {
            try
            {
              this.ReloadConfiguration();
            }
            catch (Exception e)
            {
              IDS_RELOAD_CONFIGURATION_FAILED message = new IDS_RELOAD_CONFIGURATION_FAILED(e.Message);
              this.messageHandlerWrapper.DisplayMessage(message);
            }
          }
          else if (commandId == IdDisconnect)
          {
            try
            {
              this.Disconnect();
            }
            catch (Exception e)
            {
              IDS_DISCONNECT_CONFIGURATION_FAILED message = new IDS_DISCONNECT_CONFIGURATION_FAILED(e.Message);
              this.messageHandlerWrapper.DisplayMessage(message);
            }
          }
        }
      }

      return base.InvokeMenuCommand(source, commandId);
    }

    /// <summary>
    /// A end user can use the user interface feature to get access to specific hardware
    /// functionalities. This method allows the end user to call these features.
    /// This method allows the end user to call these features.
    /// </summary>
    /// <param name="source">The node where the user has click on menu item.</param>
    /// <param name="commandId">The Id of the menu item.</param>
    /// <param name="data">Command ID of the interested menu item.</param>
    /// <returns>Data that results from the normal use of this context menu command.</returns>
    public override object InvokeMenuCommand(object source, int commandId, object data)
    {
      SimpleHardwareNode simpleHardwareNode = source as SimpleHardwareNode;
      if (simpleHardwareNode != null && simpleHardwareNode is AdvancedHardwareNode<IPlatformObject>)
      {
        if (commandId == IdLoadConfigurationWithConfiguration)
        {
          string mapPath = string.Empty;

          // Only a single string is accepted as dropped data; several objects and any other type
          // are reported and the command returns null.
          if (data != null && data is string[])
          {
            string[] dataArr = (string[])data;
            if (dataArr.Length == 1)
            {
              mapPath = dataArr[0];
            }
            else
            {
              this.messageHandlerWrapper.DisplayMessage(BasePlatformNG.NewMessageWithModuleName(new ErrorSeveralObjectsDropped(), this.PoName));
              return null;
            }
          }
          else
          {
            this.messageHandlerWrapper.DisplayMessage(BasePlatformNG.NewMessageWithModuleName(new ErrorDroppedObjectInvalid(), this.PoName));
            return null;
          }

          try
          {
            this.LoadAndConfigure(mapPath);
          }
          catch (Exception e)
          {
            IDS_LOAD_CONFIGURATION_FAILED message = new IDS_LOAD_CONFIGURATION_FAILED(e.Message);
            this.messageHandlerWrapper.DisplayMessage(message);
          }
        }
      }

      return base.InvokeMenuCommand(source, commandId, data);
    }

    /// <summary>
    /// Configure the the platform by using the specified configuration file.
    /// </summary>
    /// <param name="configurationFile">Configuration file for the platform.</param>
    /// <returns>A value indicating whether the configuration was loaded and configured or not.</returns>
    public override bool LoadAndConfigure(string configurationFile)
    {
      try
      {
        string xilAPIExtension = this.xilapiAccess.ApiInfo.FileExtension;
        FileInfo info = new FileInfo(configurationFile);
        // A "*.*" filter accepts any file; otherwise the filter must end with the file's
        // extension, so for a filter such as "*.abc" the file "x.abc" passes.
        if (xilAPIExtension == "*.*" || xilAPIExtension.EndsWith(info.Extension))
        {
          IAPIConfigurationInfo apiConfigurationInfo = new ApiConfigurationInfo(configurationFile);
          this.Configure(apiConfigurationInfo);
          return true;
        }
        else
        {
          IDS_FILE_EXTENSION_NOT_SUPPORTED message = new IDS_FILE_EXTENSION_NOT_SUPPORTED(info.Extension);
          this.messageHandlerWrapper.ShowMessage(message, null);
          return false;
        }
      }
      catch (Exception e)
      {
        IDS_LOAD_CONFIGURATION_FAILED message = new IDS_LOAD_CONFIGURATION_FAILED(e.Message);
        this.messageHandlerWrapper.DisplayMessage(message);
        return false;
      }
    }

    /// <summary>
    /// Event "Refresh Interface Connections" for a specific platform.
    /// </summary>
    /// <param name="sender">Sender object which generates the event.</param>
    /// <param name="e">Gives information about changed interface connections.</param>
    public void OnInterfaceConnectionsRefreshed(object sender, RefreshInterfaceConnectionEventArgs e)
    {
      CmnDSConfigurationAdapter userConfigurationAccess = new CmnDSConfigurationAdapter();
      if (userConfigurationAccess.ConfigureMAPortRefreshInterfaces != 0)
      {
        try
        {
          // show last configuration when refresh interface connections service has been executed.
          this.ConfigureLastConfiguration();
        }
        catch (Exception e1)
        {
          IDS_CONFIGURATION_FAILED_ON_REFRESH message = new IDS_CONFIGURATION_FAILED_ON_REFRESH(e1.Message);
          this.messageHandlerWrapper.ShowMessage(message, null);
        }
      }
    }

    /// <summary>
    /// Event "startup completed" for a specific platform.
    /// </summary>
    /// <param name="sender">Sender object which generates the event.</param>
    /// <param name="e">Gives information about changed platform STARTUP state.</param>
    public void OnStartupCompleted(object sender, ComponentStateEventArgs e)
    {
      CmnDSConfigurationAdapter userConfigurationAccess = new CmnDSConfigurationAdapter();
      if (userConfigurationAccess.ConfigureMAPortStartUp != 0)
      {
        try
        {
          // reconfigure the connection when the platform has been started
          // only when disconnected or stopped.
          this.ConfigureLastConfiguration();
        }
        catch (Exception e1)
        {
          IDS_CONFIGURATION_FAILED_ON_START_UP message = new IDS_CONFIGURATION_FAILED_ON_START_UP(e1.Message);
          this.messageHandlerWrapper.ShowMessage(message, null);
        }
      }
    }

    /// <summary>
    /// Starts the simulation for the configured connection or throws an exception if the 
    /// simulation couldn't be started.
    /// </summary>
    public void StartSimulation()
    {
      using (new VerifyLockHandler(this.varifyLocked))
      {
        if (this.XILAPIAccess.State == APIState.Disconnected)
        {
          throw new InvalidOperationException(Resources.XILAPIPlatform_Change_Simulation_State_Disconnected);
        }
        else if (this.XILAPIAccess.State == APIState.Simulation)
        {
          // Avoid further actions when the platform has been disposed.
          BasePlatform ownerPlatform = this.OwnerPlatform as BasePlatform;
          if (ownerPlatform == null)
          {
            return;
          }

          Action mainAction = delegate
          {
            this.XILAPIAccessInternal.StartSimulation();
          };
          Action postAction = delegate
          {
            this.UpdateState(this.XILAPIAccessInternal.State, false, false);
          };

          this.ExecuteActionWithTransaction(TransactionType.StartSimulation, mainAction, postAction, new IDS_START_SIMULATION_MAPORT(this.OwnerPlatform.PoName));
        }
      }
    }

    /// <summary>
    /// Stops the simulation for the configured connection or throws an exception if the 
    /// simulation couldn't be stopped.
    /// </summary>
    public void StopSimulation()
    {
      using (new VerifyLockHandler(this.varifyLocked))
      {
        if (this.XILAPIAccess.State == APIState.Disconnected)
        {
          throw new InvalidOperationException(Resources.XILAPIPlatform_Change_Simulation_State_Disconnected);
        }
        else if (this.XILAPIAccess.State == APIState.SimulationStarted)
        {
          // Avoid further actions when the platform has been disposed.
          BasePlatform ownerPlatform = this.OwnerPlatform as BasePlatform;
          if (ownerPlatform == null)
          {
            return;
          }

          Action mainAction = delegate
          {
            this.XILAPIAccessInternal.StopSimulation();
          };
          Action postAction = delegate
          {
            this.UpdateState(this.XILAPIAccessInternal.State, false, false);
          };

          this.ExecuteActionWithTransaction(TransactionType.StopSimulation, mainAction, postAction, new IDS_STOP_SIMULATION_MAPORT(this.OwnerPlatform.PoName));
        }
      }
    }

    /// <summary>
    /// Verifies the configuration of the platform.
    /// </summary>
    /// <param name="verifyInfo">Contains the information that a verification produce.</param>
    public override void Verify(IDictionary<string, object> verifyInfo)
    {
      base.Verify(verifyInfo);

      // Skipped while a configure, disconnect or simulation command holds the verify lock, so
      // polling does not race with a command in progress.
      if (this.Disposed || this.varifyLocked.State)
      {
        return;
      }

      if (!this.IsPlugged)
      {
        // Resume reloads the stored configuration without state detection and, if the simulation
        // was running before the unplug and is now stopped, starts it again.
        if (this.ResumeConfigurationEnabled())
        {
          try
          {
            this.ConfigureLastConfiguration(ConfigureEnvironment.ConnectTime);
            if (this.stateBeforeUnplugged == APIState.SimulationStarted && this.xilapiAccess.State == APIState.Simulation)
            {
              this.messageHandlerWrapper.ShowMessage(new IDS_RESTART_SIMULATION(), null);
              this.xilapiAccess.StartSimulation();
            }
          }
          catch
          {
          }
        }
      }

      APIState state = this.XILAPIAccessInternal.State;
      // Without an extension the state is refreshed on every verify; with one only when it has
      // changed.
      if (this.AssociatedExtension == null || this.state != state)
      {
        // The state is captured before UpdateState overwrites the field, so the change message can
        // be chosen.
        APIState previousState = this.state;
        this.UpdateState(state, false, false);
        if (previousState != state)
        {
          BaseMessage stateChanged = null;
          switch (state)
          {
            case APIState.Disconnected:
              stateChanged = new IDS_STATE_CHANGED_DISCONNECTED();
              break;
            case APIState.SimulationStarted:
              stateChanged = new IDS_STATE_CHANGED_SIMULATION_STARTED();
              break;
            case APIState.Simulation:
              stateChanged = new IDS_STATE_CHANGED_SIMULATION_STOPPED();
              break;
          }

          // Other API states leave stateChanged null, which is still passed on.
          this.messageHandlerWrapper.ShowMessage(stateChanged, null);
        }
      }
    }

    /// <summary>
    /// Disposes the access interface to the XIL-API window.
    /// </summary>
    /// <param name="disposing">
    /// True, when disposing was initiated by user call, false in other cases.
    /// </param>
    protected override void Dispose(bool disposing)
    {
      if (this.Disposed)
      {
        return;
      }

      if (disposing)
      {
        try
        {
          // The access object is disconnected and released before the event handlers are detached;
          // an exception in any of these steps is shown and disposal continues.
          this.DisconnectAndDisposeXILAPIAccess();
          if (this.FeatureManager.Coordinator != null)
          {
            ((IComponentStateEvents)this.FeatureManager.Coordinator).OnStartupCompleted -= this.OnStartupCompleted;
          }

          if (this.FeatureManager.GetFeature("RefreshInterfaceConnectionProvider") is IRefreshInterfaceConnectionProvider capsule)
          {
            capsule.InterfaceConnectionsRefreshed -= this.OnInterfaceConnectionsRefreshed;
          }
        }
        catch (Exception e)
        {
          IDS_EXCEPTION_ON_DISPOSE message = new IDS_EXCEPTION_ON_DISPOSE(e.Message);
          this.messageHandlerWrapper.ShowMessage(message, null);
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Gets the platform information.
    /// </summary>
    /// <param name="poInformation">Requested platform information.</param>
    /// <returns>Requested platform information.</returns>
    protected override object GetPlatformInformationInternal(PlatformInformation poInformation)
    {
      object result = null;
      switch (poInformation)
      {
        case PlatformInformation.Plugged:
          result = this.IsPlugged;
          break;

        case PlatformInformation.ConnectionState:
          if (this.IsPlugged)
          {
            // Any other API state leaves the result null.
            switch (this.state)
            {
              case APIState.Disconnected:
                result = ConnectionState.Disconnected;
                break;
              case APIState.Simulation:
              case APIState.SimulationStarted:
                result = ConnectionState.Connected;
                break;
            }
          }
          else
          {
            result = ConnectionState.Disconnected;
          }

          break;

        case PlatformInformation.ImageIndex:
          // Image indexes for the plugged and unplugged icons.
          result = this.IsPlugged ? 104 : 119;
          break;

        case PlatformInformation.PlatformType:
          result = this.PlatformType;
          break;

        case PlatformInformation.EnableFForSimulate:
          if (this.AssociatedExtension != null)
          {
            object isEnableFForSimulate = (this.AssociatedExtension as IPlatformInformation).GetPlatformInformation(poInformation);
            // An extension value is passed on only when it is a string other than "blank",
            // compared ignoring case; otherwise 0 is returned.
            if (isEnableFForSimulate is string && !((string)isEnableFForSimulate).Equals("blank", StringComparison.InvariantCultureIgnoreCase))
            {
              return isEnableFForSimulate;
            }
          }

          result = 0;
          break;

        case PlatformInformation.PlatformTypeDescription:
          result = Resources.PlatformTypeString;
          break;

        default:
          result = base.GetPlatformInformationInternal(poInformation);
          break;
      }

      return result;
    }

    /// <summary>
    /// Determines whether platform object has limited information.
    /// </summary>
    /// <param name="poInformation">Type of information, see the PlatformInformation enumeration.</param>
    /// <returns>True, if platform information exists otherwise false.</returns>
    protected override bool HasPlatformInformationInternal(PlatformInformation poInformation)
    {
      bool result = false;
      switch (poInformation)
      {
        case PlatformInformation.Plugged:
        case PlatformInformation.ConnectionState:
        case PlatformInformation.ImageIndex:
        case PlatformInformation.EnableFForSimulate:
        case PlatformInformation.PlatformTypeDescription:
          result = true;
          break;
        default:
          result = base.HasPlatformInformationInternal(poInformation);
          break;
      }

      return result;
    }

    /// <summary>
    /// Creates new hardware nodes builder. This method is called from InitHardwareTree()
    /// </summary>
    /// <param name="uniqueStringGetter">Generates unique names used by new hardware nodes.</param>
    /// <param name="modifyHandler">Handles the modification of the hardware nodes.</param>
    /// <returns>Hardware nodes builder being initalized.</returns>
    protected override HardwareNodesBuilder NewHardwareNodesBuilder(
      Func<string, string> uniqueStringGetter,
      Func<HardareNodeModifyReason, IHardwareNode, object, bool> modifyHandler)
    {
      return new XILHardwareNodesBuilder(
        this,
        this.XmlParserInternal,
        uniqueStringGetter,
        modifyHandler,
        this.HardwareNode_PropertiesUpdated);
    }

    /// <summary>
    /// Builds up the platform tree. This method is called from CreatePlatformTree().
    /// </summary>
    /// <returns>Platform node builder object that builds up platform tree.</returns>
    protected override PlatformNodesBuilder NewPlatformNodesBuilder()
    {
      return new PlatformNodesBuilder(
        this,
        this.FeatureManager,
        this.XmlParserInternal, 
        Resources.PlatformNodes);
    }

    /// <summary>
    /// State transaction, that is called when the TransactionState is finished.
    /// </summary>
    /// <param name="e">TransactionStateEventArgs.</param>
    protected override void TransactionStateChanged(TransactionStateEventArgs e)
    {
      base.TransactionStateChanged(e);

      if (e.Transaction == TransactionType.ManageRecentHardware)
      {
        if (e.NewValue == TransactionState.Set)
        {
          try
          {
            this.ConfigureLastConfiguration();
          }
          catch (Exception e1)
          {
            IDS_CONFIGURATION_FAILED_ON_MANAGE_RECENT_HARDWARE message = new IDS_CONFIGURATION_FAILED_ON_MANAGE_RECENT_HARDWARE(e1.Message);
            this.messageHandlerWrapper.ShowMessage(message, null);
          }
        }
      }
    }

    /// <summary>
    /// State transaction, that is called when the TransactionState is changing.
    /// </summary>
    /// <param name="e">TransactionStateEventArgs.</param>
    protected override void TransactionStateChanging(TransactionStateEventArgs e)
    {
      base.TransactionStateChanging(e);

      // The access object is released when the platform is being removed or a failed add is being
      // cleaned up.
      if ((e.Transaction == TransactionType.Remove && e.NewValue == TransactionState.Cleaning) ||
          (e.Transaction == TransactionType.Add && e.NewValue == TransactionState.Cleaning))
      {
        this.DisconnectAndDisposeXILAPIAccess();
      }
    }
    #endregion Methods of interface IPlatform.

    /// <summary>
    /// Checks whether the platform has been unplugged.
    /// </summary>
    /// <param name="disconnectCall">Whether disconnect was called before.</param>
    private void CheckUnplugged(bool disconnectCall)
    {
      ConnectionEventArgs e = new ConnectionEventArgs();
      e.RebootDetected = false;
      bool checkForMessage = false;
      PlugState newState = PlugState.Plugged;
      bool isResumeConfigurationEnabled = this.ResumeConfigurationEnabled();
      lock (this.plugLock)
      {
        // The access state is read once under the lock so that all branches below compare against
        // the same value.
        APIState temState = this.xilapiAccess.State;
        if (this.CheckPluggedState)
        {
          // Without an extension an unplugged mark cannot be kept, so it is reset to plugged and a
          // plugged notice is raised.
          if (this.AssociatedExtension == null && this.plugState == PlugState.Unplugged)
          {
            checkForMessage = true;
            newState = PlugState.Plugged;

            this.plugState = PlugState.Plugged;
          }
          else if (temState == APIState.Disconnected && this.state != APIState.Disconnected && this.plugState == PlugState.Plugged)
          {
            this.stateBeforeUnplugged = this.state;
            checkForMessage = true;
            newState = PlugState.Unplugged;

            // The unplugged mark is stored only when the extension allows resume; otherwise the
            // change is reported as a plain disconnect and the state stays plugged.
            if (isResumeConfigurationEnabled)
            {
              this.plugState = PlugState.Unplugged;
            }
          }
          else if (temState != APIState.Disconnected && this.plugState == PlugState.Unplugged)
          {
            checkForMessage = true;
            newState = PlugState.Plugged;
            this.plugState = PlugState.Plugged;
          }
        }
        else
        {
          // With checking off, a lost connection that was not caused by Disconnect and has no
          // extension attached is reported as a disconnect, raising the unplugged event without
          // changing plugState.
          if (!disconnectCall && this.AssociatedExtension == null && this.state != APIState.Disconnected && temState == APIState.Disconnected)
          {
            BaseMessage disconnectAfterReboot = NewMessageWithModuleName(new IDS_DISCONNECTED(this.PoName), this.PoName);
            if (!this.ExtensionQuietMode)
            {
              this.TLSMessageWrapper.SubmitAndForget(disconnectAfterReboot);
            }
            else
            {
              ((MessageWrapperBase)this.MessageWrapper).SubmitAndForget(disconnectAfterReboot);
            }

            this.OnPlatformUnplugged(this, e);
          }
        }
      }

      // Events and messages are sent after the lock is released so handlers can query IsPlugged
      // without waiting on plugLock.
      if (checkForMessage)
      {
        switch (newState)
        {
          case PlugState.Plugged:
            this.OnPlatformPlugged(this, e);
            break;
          case PlugState.Unplugged:
            BaseMessage unplugged = isResumeConfigurationEnabled ? NewMessageWithModuleName(new IDS_UNPLUGGED(this.PoName), this.PoName) : NewMessageWithModuleName(new IDS_DISCONNECTED(this.PoName), this.PoName);
            if (!this.ExtensionQuietMode)
            {
              this.TLSMessageWrapper.SubmitAndForget(unplugged);
            }
            else
            {
              ((MessageWrapperBase)this.MessageWrapper).SubmitAndForget(unplugged);
            }

            this.OnPlatformUnplugged(this, e);
            break;
        }

        // The tree is cleared, rebuilt with the new plugged value and recreated in this order; the
        // same sequence closes UpdateState.
        this.ClearPlatformTree();
        this.UpdateHardwareTree(this.IsPlugged);
        this.CreatePlatformTree();
      }
    }
        
    /// <summary>
    /// Disconnets the API.
    /// </summary>
    /// <param name="updateRecentHardware">Whether the hardware configuration should be updated in the user configuration file or not.</param>
    private void Disconnect(bool updateRecentHardware)
    {
      try
      {
        if (this.XILAPIAccessInternal.State != APIState.Disconnected)
        {
          this.XILAPIAccessInternal.Disconnect();

          if (updateRecentHardware)
          {
            // Null clears the stored configuration.
            this.registerInfoManager.UpdateConfigurationFile(null);
          }

          IDS_DISCONNECT_SUCCESSFUL message = new IDS_DISCONNECT_SUCCESSFUL();
          this.messageHandlerWrapper.ShowMessage(message, null);
        }
      }
      finally
      {
        // Checking is turned off and the state is updated even if the disconnect throws, so the
        // flags follow the real access state.
        lock (this.plugLock)
        {
          this.checkPluggedState = false;
        }

        // Passing true as the disconnect flag suppresses the "disconnected" message that
        // CheckUnplugged would otherwise send for a lost connection.
        this.UpdateState(this.XILAPIAccessInternal.State, false, true);
      }
    }

    /// <summary>
    /// Disconnects and dispose the xil api access object.
    /// </summary>
    private void DisconnectAndDisposeXILAPIAccess()
    {
      if (this.xilapiAccess != null)
      {
        try
        {
          // Disconnect and dispose are tried separately so a failed disconnect still releases the
          // access object; the field is then set to null.
          this.Disconnect(false);
        }
        catch (Exception e)
        {
          IDS_EXCEPTION_ON_DISCONNECT_MAPORT message = new IDS_EXCEPTION_ON_DISCONNECT_MAPORT(e.Message);
          this.messageHandlerWrapper.ShowMessage(message, null);
        }

        try
        {
          this.xilapiAccess.Dispose();
        }
        catch (Exception e)
        {
          IDS_EXCEPTION_ON_DISPOSE_MAPORT message = new IDS_EXCEPTION_ON_DISPOSE_MAPORT(e.Message);
          this.messageHandlerWrapper.ShowMessage(message, null);
        }

        this.xilapiAccess = null;
      }
    }
    
    /// <summary>
    /// Executes the specified actions within a command transaction.
    /// </summary>
    /// <param name="transactionType">Transaction type.</param>
    /// <param name="mainAction">The main actions.</param>
    /// <param name="postAction">The post actions called after completion of the main actions.</param>
    /// <param name="message">The message to display when a transaction can not be started.</param>
    private void ExecuteActionWithTransaction(TransactionType transactionType, Action mainAction, Action postAction, BaseMessage message)
    {
      BasePlatform ownerPlatform = this.OwnerPlatform as BasePlatform;
      if (ownerPlatform == null)
      {
        return;
      }

      // When the transaction cannot start, only automated callers get an exception; interactive
      // callers get only the message shown through the context.
      using (TransactionHelperAdvanced transactionHelper = new TransactionHelperAdvanced(ownerPlatform.FeatureManager as ITransactionState, transactionType, ownerPlatform.MessageWrapper as IMessageWrapper, this.silent))
      {
        using (IContext context = ((MessageWrapperBase)(this.OwnerPlatform as BasePlatform).MessageWrapper).CreateContext(message))
        {
          if (transactionHelper.StartTransaction(new string[] { this.PoName }, null))
          {
            try
            {
              Cursor.Current = Cursors.WaitCursor;
              // The transaction is finished only when the main action completes; on an exception
              // it is cancelled and the exception is rethrown.
              mainAction();
              transactionHelper.FinishTransaction(new string[] { this.PoName }, null);
            }
            catch (Exception)
            {
              transactionHelper.CancelTransaction(new string[] { this.PoName }, null);
              throw;
            }
            finally
            {
              Cursor.Current = Cursors.Default;
            }

            // The post action runs only after a finished transaction and outside the wait cursor
            // block.
            postAction();
          }
          else
          {
            if (AutomationFlag.IsAutomated)
            {
              string error = this.GetError(context.ContextMessage);
              if (error != null)
              {
                throw new System.Runtime.InteropServices.COMException(error);
              }
              else
              {
                throw new System.Runtime.InteropServices.COMException(torneTec.PlatformManagement.Properties.Resources.MessageFeatureUnaccessible);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Get error message.
    /// </summary>
    /// <param name="msg">IMessage msg.</param>
    /// <returns>message.</returns>
    private string GetError(IMessage msg)
    {
      return torneTec.PlatformManagement.Foundation.Utils.TLSMessageWrapper.GetError(msg);
    }

    /// <summary>
    /// PropertiesUpdated event.
    /// </summary>
    /// <param name="sender">C# Event sender.</param>
    /// <param name="e">PropertiesUpdated Event Arguments.</param>
    private void HardwareNode_PropertiesUpdated(object sender, PropertiesUpdatedEventArgs e)
    {
    }

    /// <summary>
    /// Event handler for the OnPlatformConnected event.
    /// </summary>
    private void OnPlatformConnected()
    {
      this.PlatformConnected?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Event handler for the OnPlatformDisconnected event.
    /// </summary>
    private void OnPlatformDisconnected()
    {
      this.PlatformDisconnected?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Event raised when platform gets plugged.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="e">Event argument.</param>
    private void OnPlatformPlugged(object sender, EventArgs e)
    {
      if (this.PlatformPlugged != null)
      {
        // Exceptions thrown by subscribers are swallowed, so one failing handler does not stop
        // plug handling.
        DynamicDelegateInvoker.InvokeEvent<EventArgs, Exception>(this.PlatformPlugged, sender, e, exInfo => { });
      }
    }

    /// <summary>
    /// Event handler for the OnPlatformRebooted event.
    /// </summary>
    private void OnPlatformRebooted()
    {
      this.PlatformRebooted?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Event raised when platform gets unplugged.
    /// </summary>
    /// <param name="sender">Sender of the event.</param>
    /// <param name="e">Event argument.</param>
    private void OnPlatformUnplugged(object sender, EventArgs e)
    {
      if (this.PlatformUnplugged != null)
      {
        DynamicDelegateInvoker.InvokeEvent<EventArgs, Exception>(this.PlatformUnplugged, sender, e, exInfo => { });
      }
    }
        
    /// <summary>
    /// Reloads the configuration.
    /// </summary>
    private void ReloadConfiguration()
    {
      using (new VerifyLockHandler(this.varifyLocked))
      {
        // Avoid further actions when the platform has been disposed.
        BasePlatform ownerPlatform = this.OwnerPlatform as BasePlatform;
        if (ownerPlatform == null)
        {
          return;
        }

        Action mainAction = delegate
        {
          this.XILAPIAccess.ReloadConfiguration();
        };

        Action postAction = delegate
        {
          this.UpdateState(this.XILAPIAccessInternal.State, true, false);
        };

        this.ExecuteActionWithTransaction(TransactionType.ConfigureProsoft, mainAction, postAction, new IDS_RELOAD_CONFIGURE_MAPORT(this.OwnerPlatform.PoName));
      }
    }

    /// <summary>
    /// Check whether resume configuration should be enabled or not.
    /// </summary>
    /// <returns>If true, Resume Configuration should be enabled.</returns>
    private bool ResumeConfigurationEnabled()
    {
      IPlatformObject extension = this.AssociatedExtension;
      if (extension != null)
      {
        // The cast assumes every extension is an experiment adapter; any other type throws here.
        var experiment = extension as IXILAPIExperimentAdapter;
        if (experiment.ResumeConfigurationEnabled())
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Updates the hardware tree.
    /// </summary>
    /// <param name="runningState">Whether the platform is running or not.</param>
    private void UpdateHardwareTree(bool runningState)
    {
      STAInvoker staInvoker = this.FeatureManager.GetSTAInvoker() as STAInvoker;
      // The hardware tree is rebuilt on the STA thread; calls from other threads are marshalled
      // there.
      if (staInvoker != null && staInvoker.InvokeRequired)
      {
        STAInvoker.STACallWrapperVoid<bool> myCallWrapper = new STAInvoker.STACallWrapperVoid<bool>(this.UpdateHardwareTree);
        staInvoker.Call<bool>(myCallWrapper, runningState);
      }
      else
      {
        this.InitHardwareTree(runningState);
      }
    }

    /// <summary>
    /// Updates the state.
    /// This is done by calling some virtual function which can be overridden by a derived class.
    /// Those virtual method are called AFTER the state was updated.
    /// </summary>
    /// <param name="currentState">The current state.</param>
    /// <param name="configureExecuted">If set to <c>true</c> a "ConfigureProsoft" transaction was executed.</param>
    /// <param name="disconnectCall">True, when called from Disconnect method.</param>
    private void UpdateState(APIState currentState, bool configureExecuted, bool disconnectCall)
    {
      // Plug detection runs before the stored state is replaced, because CheckUnplugged compares
      // the old value of state with the live access state.
      this.CheckUnplugged(disconnectCall);
      // A configure always republishes events even when the state is unchanged, since a new
      // application may have replaced the old one.
      if (this.state != currentState || configureExecuted)
      {
        // The old state is kept in a local so the transitions below can be chosen from the old and
        // new pair.
        APIState state = this.state;
        this.state = currentState;

        string fileName = string.Empty;
        string fullPath = string.Empty;
        if (this.XILAPIAccessInternal.ApiConfiguration != null)
        {
          fileName = this.XILAPIAccessInternal.ApiConfiguration.FileName;
          fullPath = this.XILAPIAccessInternal.ApiConfiguration.FullPath;
        }

        // State Disconnect
        if (currentState == APIState.Disconnected)
        {
          // Leaving a connection raises stop before unload when the simulation was running, so
          // listeners see events in reverse order of start.
          switch (state)
          {
            case APIState.SimulationStarted:
              this.OnRealTimeApplicationStopped(new RTPEventArgs(fileName, fullPath, default(DateTime), false));
              this.OnRealTimeApplicationUnloaded(new RTPEventArgs(fileName, fullPath, default(DateTime), false));
              break;
            case APIState.Simulation:
              this.OnRealTimeApplicationUnloaded(new RTPEventArgs(fileName, fullPath, default(DateTime), false));
              break;
          }
        }

        // State Simulation Started
        if (currentState == APIState.SimulationStarted)
        {
          switch (state)
          {
            // From disconnected straight to running, load is raised before start.
            case APIState.Disconnected:
              this.OnRealTimeApplicationLoaded(new RTPEventArgs(fileName, fullPath, default(DateTime), false));
              this.OnRealTimeApplicationStarted(new RTPEventArgs(fileName, fullPath, default(DateTime), false));
              break;
            case APIState.Simulation:
              // After a configure the application counts as replaced, so unload and load come
              // before start.
              if (configureExecuted)
              {
                this.OnRealTimeApplicationUnloaded(new RTPEventArgs(fileName, fullPath, default(DateTime), false));
                this.OnRealTimeApplicationLoaded(new RTPEventArgs(fileName, fullPath, default(DateTime), false));
              }

              this.OnRealTimeApplicationStarted(new RTPEventArgs(fileName, fullPath, default(DateTime), false));
              break;
            // Running to running only produces events after a configure, as a full stop, unload,
            // load, start cycle.
            case APIState.SimulationStarted:
              if (configureExecuted)
              {
                this.OnRealTimeApplicationStopped(new RTPEventArgs(fileName, fullPath, default(DateTime), false));
                this.OnRealTimeApplicationUnloaded(new RTPEventArgs(fileName, fullPath, default(DateTime), false));
                this.OnRealTimeApplicationLoaded(new RTPEventArgs(fileName, fullPath, default(DateTime), false));
                this.OnRealTimeApplicationStarted(new RTPEventArgs(fileName, fullPath, default(DateTime), false));
              }
              break;
          }
        }

        // State Simulation Stopped
        if (currentState == APIState.Simulation)
        {
          switch (state)
          {
            case APIState.Disconnected:
              this.OnRealTimeApplicationLoaded(new RTPEventArgs(fileName, fullPath, default(DateTime), false));
              break;
            case APIState.SimulationStarted:
              // A configure that leaves the simulation stopped reports the old application stopped
              // and unloaded and the new one loaded; a plain stop reports only stopped.
              if (configureExecuted)
              {
                this.OnRealTimeApplicationStopped(new RTPEventArgs(fileName, fullPath, default(DateTime), false));
                this.OnRealTimeApplicationUnloaded(new RTPEventArgs(fileName, fullPath, default(DateTime), false));
                this.OnRealTimeApplicationLoaded(new RTPEventArgs(fileName, fullPath, default(DateTime), false));
              }
              else
              {
                this.OnRealTimeApplicationStopped(new RTPEventArgs(fileName, fullPath, default(DateTime), false));
              }
              break;
            case APIState.Simulation:
              if (configureExecuted)
              {
                this.OnRealTimeApplicationUnloaded(new RTPEventArgs(fileName, fullPath, default(DateTime), false));
                this.OnRealTimeApplicationLoaded(new RTPEventArgs(fileName, fullPath, default(DateTime), false));
              }
              break;
          }
        }

        this.ClearPlatformTree();
        this.UpdateHardwareTree(this.IsPlugged);
        this.CreatePlatformTree();
      }
    }
  }
}
