using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PHSPlatforms.Properties;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.Messages;
using torneTec.PlatformManagement.PlatformObjects.Utils;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

using ProcessorState = torneTec.InterfaceDefinitions.PlatformManagement.ProcessorState;
using ApplicationState = torneTec.InterfaceDefinitions.PlatformManagement.Internal.PhsApplicationState;

namespace torneTec.PlatformManagement.Platforms
{
    /// <summary>
    /// Provides basic functionality for board DS1104.
    /// </summary>
    /// <remarks>
    /// <note type="caution">This implementation represents DS1104 RTI and DS1104 (model 2) only!</note>
    /// </remarks>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IRTApplicationSupportingPlatform))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public sealed class DS1104Platform : PhsBasePlatformNG, IFlashSupportingPlatform
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DS1104Platform"/> class.
        /// </summary>
        public DS1104Platform()
            : base(null, null)
        {
            // Both constructors set the same automation facade type; keep them in step when it
            // changes.
            this.automationFacadeType = typeof(Automation.RegisteredDS1104PlatformAutomation);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DS1104Platform"/> class.
        /// </summary>
        /// <param name="creationInfos">A collection containing information that is required for platform object creation.</param>
        /// <param name="platformName">The unique PO (platform object) name that shall be used to identify this instance of <b>IPlatformObject</b>.</param>
        public DS1104Platform(IPlatformCreationInfo creationInfos, string platformName)
            : base(creationInfos, platformName)
        {
            this.automationFacadeType = typeof(Automation.RegisteredDS1104PlatformAutomation);
        }

        /// <summary>
        /// Retrieves the platform type similiar to the <see cref="InterfaceDefinitions.PlatformManagement.PlatformType" /> enumeration.
        /// </summary>
        /// <value>An DS1104 platform type.</value>
        protected override PlatformType PlatformTypeInternal
        {
            get
            {
                return PlatformType.DS1104;
            }
        }

        /// <summary>
        /// Retrieves the string with the default platform nodes.
        /// </summary>
        /// <remarks>
        /// This implementation returns the predefined list of hardware nodes for a DS1104 board.
        /// </remarks>
        /// <value>The string with the platform nodes.</value>
        public override string PlatformNodes
        {
            get
            {
                return Resources.DS1104PlatformNodes;
            }
        }

        /// <summary>
        /// Gets the sub module number for error handling.
        /// </summary>
        /// <returns>The sub module number for error handling.</returns>
        protected override int GetSubModuleNumber()
        {
            // Throws when the resource string is not a valid integer.
            return Int32.Parse(Resources.DS_SUBMODUL);
        }

        /// <summary>
        /// Creates this platform object.
        /// </summary>
        /// <param name="featureManager">The invoking feature manager.</param>
        /// <param name="configuration">The configuration data to be used to verify, that the board you want to use exists and to validate the configuration settings of your board.</param>
        /// <returns><b>True</b> for successful operation, otherwise <b>false</b>.</returns>        
        public override bool Create(object featureManager, object configuration)
        {
            // The base result is returned unchanged; a failed configuration check below marks the
            // platform non-functional but does not turn the result into false.
            bool success = base.Create(featureManager, configuration);

            IClibPlatformInfo creationInfos = this.GetClibPlatformInfo();
            IClibPlatformAccess platformAccess = this.clibAccessMgmt.CreatePlatformAccess(creationInfos, this.PoName);
            // VerificationHelper is null-checked here but used unchecked in the retry branch
            // below, so that branch expects the base Create to have set it.
            if (this.VerificationHelper != null)
            {
                this.VerificationHelper.VerificationDynamicPropertiesEnabled = this.EnableDynamicProperties;
            }
            // The configuration section is checked twice with a 500 ms pause, so a single
            // transient failure does not disable the platform.
            if (!platformAccess.IsConfigSectionValid())
            {
                Thread.Sleep(500);
                if (!platformAccess.IsConfigSectionValid())
                {
                    // Once the second check fails, verification and dynamic properties are
                    // switched off and the platform leaves the message dispatcher, so no further
                    // verification events arrive for it.
                    this.IsPlatformFunctional = false;
                    this.VerificationHelper.VerificationEnabled = false;
                    this.VerificationHelper.VerificationDynamicPropertiesEnabled = false;
                    this.RemoveFromMessageDispatcher();
#pragma warning disable S3217 // Explicit conversions of "Enum"s to/from "Integer" should not be made
                    this.MessageWrapper.SubmitAndForget(BasePlatformNG.NewMessageWithModuleName(new PlatformNonFunctional(this.PoName), this.PoName));
#pragma warning restore S3217 // Explicit conversions of "Enum"s to/from "Integer" should not be made
                }
            }

            // The access object and the platform info, when disposable, are released on every
            // path, since they serve only this check.
            platformAccess?.Dispose();
            var disposablePlatformInfo = creationInfos as IDisposable;
            disposablePlatformInfo?.Dispose();
            return success;
        }

        /// <summary>
        /// Checks the platform for errors.
        /// </summary>
        /// <param name="checkErrorInfo">The information to check for errors.</param>
        public override void CheckError(IDictionary<string, object> checkErrorInfo)
        {
            base.CheckError(checkErrorInfo);
        }

        /// <summary>
        /// Verifies without errors or state changes if a device with the same address is still plugged in and/or the application on it is still running.
        /// </summary>
        /// <param name="verifyInfo">A collection which contains information required for detection.</param>
        public override void Verify(IDictionary<string, object> verifyInfo)
        {
            // Verification is skipped after disposal and while the helper has verification
            // disabled, for example after the exception flag was detected.
            if (!this.Disposed)
            {
                if (this.VerificationHelper.VerificationEnabled)
                {
                    this.VerificationHelper.Verify();
                }
            }
        }

        /// <summary>
        /// Creates the real internal <see cref="IPNGLoader" /> instance.
        /// </summary>
        /// <returns>The <see cref="IPNGLoader" /> implementation.</returns>
        protected override IPNGLoader CreateLoaderWrapper()
        {
            // The cast yields null when the feature manager is not an IObjectFactory, and the call
            // then throws a NullReferenceException.
            return (this.FeatureManager as IObjectFactory).CreateFromQualifiedName<IPNGLoader>(ObjectFactoryTypeNames.DS1104Loader, false, this.BoardIndexInternal);
        }

        /// <summary>
        /// Creates the platform node builder.
        /// </summary>
        /// <returns>The nodebuilder instance.</returns>
        protected override PlatformNodesBuilder NewPlatformNodesBuilder()
        {
            return new PlatformNodesBuilder(this, this.FeatureManager, this.XmlParserInternal, Resources.DS1104PlatformNodes);
        }

        /// <summary>
        /// Gets the hardware properties supported by this <see cref="IPlatformObject"/>.
        /// </summary>
        /// <value>List of property names.</value>
        protected override IEnumerable<string> BoardProperties
        {
            get
            {
                return new[]
                {
                    "BusFrequency",
                    "ProcessorType",
                    "ProcessorFrequency",
                    "ProcessorState",
                    "FlashEPROMSize",
                    "GlobalRAMSize",
                    "VcmModuleVersion",
                    "ProcessorName",
                    "SlaveProcessorState",
                    "ApplicationName",
                    "ApplicationFullPath",
                    "ApplicationBuildDate"
                };
            }
        }

        /// <summary>
        /// Gets the dynamic properties for board related information.
        /// </summary>
        public override IEnumerable<string> DynamicBoardProperties
        {
            get
            {
                // These are a subset of BoardProperties: the values that can change while the
                // board stays plugged in.
                return new[]
                {
                    "ApplicationName",
                    "ApplicationFullPath",
                    "ApplicationBuildDate",
                    "ProcessorState"
                };
            }
        }

        /// <summary>
        /// Gets information from this platform.
        /// </summary>
        /// <remarks>
        /// <para>
        /// <b>GetPlatformInformation</b> is the Internal implementation of the interface method with the same name.<br/>
        /// Inherited class extends the information that they can provide.
        /// </para>
        /// <note type="inherit">
        /// Inherited classes must overwrite the method if they can provide additional information or change the behavior while supporting the same ones.
        /// </note>
        /// </remarks>
        /// <param name="poInformation">A constant of the <see cref="PlatformInformation" /> enumeration identifying the needed information.</param>
        /// <returns>An arbitrary object that represents the information that are requested by <paramref name="poInformation"/>.</returns>
        /// <seealso cref="IPlatformCreationInfo"/>
        protected override object GetPlatformInformationInternal(PlatformInformation poInformation)
        {
            object rPlatformInformation;

            switch (poInformation)
            {
                case PlatformInformation.VerificationState:
                    if (this.IsPlatformFunctional)
                    {
                        // A board that is unplugged or whose connection was reset reports
                        // ACCESS_RESET_DETECTED, even while the platform is still functional.
                        if (this.PlugStateInternal == PlugState.NOT_PLUGGED || this.HardwareConnectionStateInternal == ConnectionState.RESET)
                        {
                            rPlatformInformation = VerificationState.ACCESS_RESET_DETECTED;
                        }
                        else
                        {
                            rPlatformInformation = VerificationState.READY;
                        }
                    }
                    else
                    {
                        rPlatformInformation = VerificationState.PLATFORM_NON_FUNCTIONAL;
                    }
                    break;
                case PlatformInformation.ApplicationState:
                    // A string answer from the extension takes priority unless it is "blank" in
                    // any casing; any other answer falls through to the local evaluation.
                    if (this.AssociatedExtension != null)
                    {
                        IPlatformInformation extension = (IPlatformInformation)this.AssociatedExtension;
                        var info = extension.GetPlatformInformation(poInformation);
                        if (info is string infoString &&
                            !infoString.Equals("blank", StringComparison.InvariantCultureIgnoreCase))
                        {
                            return info;
                        }
                    }

                    // ApplicationState 4 is the value the verification helper writes when it sees
                    // the exception flag; it overrides every processor state.
                    if (this.VerificationHelper.LastDetectionInfo.ApplicationState == 4)
                    {
                        rPlatformInformation = ApplicationState.ERROR_ARITHMETICAL_EXCEPTION;
                    }
                    else if (this.ProcessorStateInternal == ProcessorState.NOT_LOADED)
                    {
                        rPlatformInformation = ApplicationState.NO_APPL_LOADED;
                    }
                    else if (this.ProcessorStateInternal == ProcessorState.RUNNING)
                    {
                        rPlatformInformation = ApplicationState.APPL_RUNNING;
                    }
                    else if (this.ProcessorStateInternal == ProcessorState.IDLE ||
                        this.ProcessorStateInternal == ProcessorState.HALT)
                    {
                        rPlatformInformation = ApplicationState.APPL_LOADED;
                    }
                    else
                    {
                        rPlatformInformation = ApplicationState.NOT_AVAILABLE;
                    }
                    break;

                case PlatformInformation.DisplayType:
                    rPlatformInformation = Resources.DS1104PlatformTypeString;
                    break;
                default:
                    rPlatformInformation = base.GetPlatformInformationInternal(poInformation);
                    break;
            }

            return rPlatformInformation;
        }

        /// <summary>
        /// Retrieves the display name used by an end-user interface to represent the platform.
        /// </summary>
        /// <value>The string to display.</value>
        protected override string DisplayNameInternal
        {
            get { return this.PlatformNameInternal + " [" + Resources.DS1104PlatformTypeString + "]"; }
        }

        /// <summary>
        /// Determines, whether a specific <see cref="PlatformInformation"/> value is supported.
        /// </summary>
        /// <remarks><b>HasPlatformInformationInternal</b> is the Internal implementation of the interface method with the same name.</remarks>
        /// <param name="poInformation">The <see cref="PlatformInformation"/> value to query.</param>
        /// <returns><b>True</b> when the information is supported, otherwise <b>false</b>.</returns>
        protected override bool HasPlatformInformationInternal(PlatformInformation poInformation)
        {
            bool hasInformation = false;

            switch (poInformation)
            {
                case PlatformInformation.ApplicationState:
                case PlatformInformation.VerificationState:
                case PlatformInformation.DisplayType:
                    hasInformation = true;
                    break;
                default:
                    hasInformation = base.HasPlatformInformationInternal(poInformation);
                    break;
            }

            return hasInformation;
        }

        #region IRtaSupportingCore implementation
        /// <summary>
        /// Downloads a real-time application.
        /// </summary>
        /// <remarks><b>LoadRTApplication</b> is the Internal implementation of the interface method with the same name.</remarks>
        /// <param name="applicationFullPath">The full path (filename and extension) of the application to download.</param>
        /// <param name="options">One or more flags of the LoadOption enumeration affecting the behavior of this method.</param>
        /// <remarks>
        /// The board type DS1104 does not support platform reset so only <see cref="InterfaceDefinitions.PlatformManagement.PlatformInterfaces.LoadOption.ResetBeforeLoad"/> is used.
        /// </remarks>
        /// <returns>An instance of an <see cref="IRealTimeApplication"/> that represents the downloaded functionality.</returns>
        /// <exception cref="InterfaceDefinitions.PlatformManagement.PlatformInterfaces.ApplicationLoaderException">An exception during load occur.</exception>
        public override IRealTimeApplication LoadRTApplication(string applicationFullPath, LoadOption options)
        {
            return base.LoadRTApplication(applicationFullPath, options);
        }

        /// <summary>
        /// Gets or sets the real-time application instances currently loaded for this platform object.
        /// </summary>
        /// <value>A collection with all real-time applications that were loaded in this session.</value>
        public override IRealTimeApplications RTApplications
        {
            get { return base.RTApplications; }
            set { base.RTApplications = value; }
        }
        #endregion

        /// <summary>
        /// Invokes a menu command on the <see cref="IHardwareNode"/> designated by <paramref name="source"/>.
        /// </summary>
        /// <param name="source">The node that should be called.</param>
        /// <param name="commandId">The optional menu command ID, that implements the property or functionality.</param>
        /// <returns>Command-specific object (result of specific action).</returns>
        /// <exception cref="ArgumentException">The <paramref name="source"/> is not applicable for this command.</exception> 
        /// <exception cref="InvalidOperationException">The <paramref name="commandId"/> is disabled or not supported.</exception>      
        public override object InvokeMenuCommand(object source, int commandId)
        {
            object rValue = null;

            // Sources that are not hardware nodes yield null, and the base class is not consulted.
            if (source is IHardwareNode)
            {
                // Only ClearFlash is handled here, and it does nothing when the flash management
                // feature is missing; the result is then null.
                switch ((PlatformNodeCommand)commandId)
                {
                    case PlatformNodeCommand.ClearFlash:

                        IFlashManagementProvider mgmtProvider = this.FeatureManager.GetFeature("FlashManagementProvider") as IFlashManagementProvider;
                        if (mgmtProvider != null)
                        {
                            mgmtProvider.ClearFlash(this);
                        }
                        break;
                    default:
                        rValue = base.InvokeMenuCommand(source, commandId);
                        break;
                }
            }

            return rValue;
        }

        /// <summary>
        /// Indicates the state of a command, which is represented as a menu element on <see cref="IHardwareNode"/> designated by <paramref name="source"/>.
        /// </summary>
        /// <param name="source">The node that should be called.</param>
        /// <param name="commandId">The menu command ID, that implements the property or functionality.</param>
        /// <returns><b>True</b>, if the node behind the menu item is visible and available.
        /// Otherwise and on internal errors <b>false</b>.</returns>
        /// <exception cref="ArgumentException">The <paramref name="source"/> is not applicable for this command.</exception>        
        public override bool GetMenuItemEnabled(object source, int commandId)
        {
            bool enabled = false;

            if (source is IHardwareNode)
            {
                switch ((PlatformNodeCommand)commandId)
                {
                    // DownloadFile is always enabled on hardware nodes, whatever the base class
                    // would report.
                    case PlatformNodeCommand.DownloadFile:
                        enabled = true;
                        break;
                    default:
                        enabled = base.GetMenuItemEnabled(source, commandId);
                        break;
                }
            }

            return enabled;

        }

        /// <summary>
        /// Retrieves the features or capabilities this platform provides.
        /// </summary>
        /// <value>A bit-mapped value combining one or more <see cref="InterfaceDefinitions.PlatformManagement.PlatformInterfaces.FlashOption" />
        /// enumeration members describing the features this platform provides.</value>
        public FlashOption Options
        {
            // Both flags are reported as supported regardless of the board state.
            get { return FlashOption.KeepContent | FlashOption.DisableWriteProtection; }
        }

        /// <summary>
        /// Creates the platform verification helper instance.
        /// </summary>
        /// <returns>The instance.</returns>
        protected override PlatformVerificationHelper CreatePlatformVerificationHelper()
        {
            DS1104VerificationHelper createdVerificationHelper = new DS1104VerificationHelper(this, this.FeatureManager as IObjectFactory);

            // Initialize runs before the handlers are attached, so events raised during
            // initialization reach no handler of this platform.
            createdVerificationHelper.Initialize(this.clibAccessMgmt);
            createdVerificationHelper.DriverResetDetected += this.verificationHelper_DriverResetDetected;
            createdVerificationHelper.Verified += this.verificationHelper_Verified;

            return createdVerificationHelper;
        }

        /// <summary>
        /// Evaluates the platform states.
        /// </summary>
        /// <param name="e">The verification event args.</param>
        /// <param name="quiet">A flag that indicates that no additional event processing should be handled inside this method.</param>
        protected override void EvaluatePlatformStates(PlatformVerificationEventArgs e, bool quiet)
        {
            // Only the change from PLUGGED to not running is acted on, so repeated NO_RUNNING
            // results do not raise the unplug event again. The quiet flag is not consulted.
            if ((e.DetectionInfo.RunningState == RunningState.NO_RUNNING) &&
                (this.plugState == PlugState.PLUGGED))
            {
                this.plugState = PlugState.NOT_PLUGGED;
                this.DisconnectFromHardware();
                ConnectionEventArgs eventArgs = new ConnectionEventArgs();
                // The unplug raised here never reports a reboot.
                eventArgs.RebootDetected = false;
                this.OnPlatformUnplugged(this, eventArgs);
            }
        }
    }
}
