/*
 * Represents a DS1401 board as a platform object on top of PhsBasePlatformNG, adding its I/O
 * boards, flash options, menu commands and platform-information answers. The creation-info
 * constructor installs an AbortCreation check that reads the board's VCM XML and rejects certain
 * board types. Create runs the base creation, collects the I/O platforms and then checks the
 * configuration section, switching the platform to non-functional if it stays invalid. Connecting
 * and disconnecting the hardware add and destroy the I/O platforms around the base logic. A
 * DS1401VerificationHelper is built with its events wired to this platform, and Dispose releases
 * the I/O platforms and the automation facade before the base.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Linq;

using torneTec.Common.Foundation;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Exceptions;
using torneTec.InterfaceDefinitions.PlatformManagement.Automation19;
using torneTec.InterfaceDefinitions.PlatformManagement.CalibrationDataManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.IoManagement.Automation19;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.InterfaceDefinitions.PlatformManagement.Trace14;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.Messages;
using torneTec.PlatformManagement.PlatformObjects.Utils;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.PlatformManagement.PHSPlatforms.Messages;
using torneTec.PlatformManagement.PHSPlatforms.Properties;
using torneTec.PlatformManagement.Platforms.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.PlatformManagement.Foundation.AbstractionLayer;

using ProcessorState = torneTec.InterfaceDefinitions.PlatformManagement.ProcessorState;

namespace torneTec.PlatformManagement.Platforms
{
    /// <summary>
    /// DS1401 Platform.
    /// </summary>
    [ComVisible(true), ComDefaultInterface(typeof(IRTApplicationSupportingPlatform)),
    ClassInterface(ClassInterfaceType.AutoDispatch)]
    public sealed class DS1401Platform : PhsBasePlatformNG,
        IIOBoardSupportingPlatform,
        IFlashSupportingPlatform
    {
        /// <summary>
        /// Disposed and set to null in Dispose when disposing is true; the null check there lets
        /// Dispose run more than once.
        /// </summary>
        private RegisteredDS1401PlatformAutomation automationFacade;

        /// <summary>
        /// Initializes a new instance of the DS1401Platform class.
        /// </summary>
        public DS1401Platform()
            : base(null, null)
        {
            // Passes null creation info and a null name to the base and only records the facade
            // type, so no AbortCreation check is installed on this path.
            this.automationFacadeType = typeof(RegisteredDS1401PlatformAutomation);
        }

        /// <summary>
        /// Initializes the DS1401Platform instance
        /// </summary>
        public DS1401Platform(IPlatformCreationInfo creationInfos, string platformName)
            : base(creationInfos, platformName)
        {
            this.automationFacadeType = typeof(RegisteredDS1401PlatformAutomation);
            // Returns false after posting a MABXTypeObsolete message when the VCM XML names one of
            // the three listed board types, and true otherwise.
            this.AbortCreation = () =>
            {
                IClibPlatformInfo platformInfo = GetClibPlatformInfo();
                // A fresh platform access is opened for this check and disposed by the using block
                // before either value is returned.
                using (IClibPlatformAccess plfAccess = clibAccessMgmt.CreatePlatformAccess(platformInfo, this.PoName))
                {
                    string xmlString = plfAccess.GetVcmXmlStream();

                    // A plain substring test over the whole XML text, so the identifier matches
                    // wherever it appears in the stream.
                    if (xmlString.Contains("DS1501") ||
                        xmlString.Contains("DS1504") ||
                        xmlString.Contains("DS1505"))
                    {
                        MessageWrapper.SubmitAndForget(new MABXTypeObsolete());
                        return false;
                    }
                }
                return true;
            };
        }

        /// <summary>
        /// gets the platform type
        /// </summary>
        protected override torneTec.PlatformManagement.Automation.PlatformType PlatformTypeInternal
        {
            get { return torneTec.PlatformManagement.Automation.PlatformType.DS1401; }
        }

        #region Platform abstract,protected Members
        /// <summary>
        /// gets the submodel number
        /// </summary>
        /// <returns>the returned value</returns>
        protected override int GetSubModuleNumber()
        {
            // int.Parse throws a FormatException if the resource string is not an integer.
            return int.Parse(Resources.DS_SUBMODUL);
        }

        /// <summary>
        /// create the platform verification helper
        /// </summary>
        /// <returns>the platform verifiction help- instance</returns>
        protected override PlatformVerificationHelper CreatePlatformVerificationHelper()
        {
            // Initialize runs before the two handlers are attached, so anything the helper raises
            // during initialization does not reach this platform's handlers.
            DS1401VerificationHelper helper = new DS1401VerificationHelper(this, FeatureManager as IObjectFactory);
            helper.Initialize(clibAccessMgmt);
            helper.DriverResetDetected += new EventHandler<PlatformVerificationEventArgs>(verificationHelper_DriverResetDetected);
            helper.Verified += new EventHandler<EventArgs>(verificationHelper_Verified);
            return helper;
        }

        /// <summary>
        /// Perform the platform creation
        /// </summary>
        /// <param name="featureManager"></param>
        /// <param name="configuration"></param>
        /// <returns></returns>
        public override bool Create(object featureManager, object configuration)
        {
            // I/O platforms are added only when the base creation succeeds, but the configuration
            // check below runs either way and the base result is returned unchanged, even if the
            // platform is marked non-functional.
            bool result = base.Create(featureManager, configuration);
            if (result)
            {
                ioPlatforms.AddRange(GetIOPlatforms());
            }
            // Check for correct xml parsed 
            IClibPlatformInfo platformInfo = GetClibPlatformInfo();
            using (IClibPlatformAccess plfAccess = clibAccessMgmt.CreatePlatformAccess(platformInfo, this.PoName))
            {
                // The section is read twice with a 500 ms pause in between, which blocks the
                // calling thread; only a second failure marks the platform as non-functional.
                if (!plfAccess.IsConfigSectionValid())
                { // try as last chance to get valid information 
                    Thread.Sleep(500);
                    // if still not valid switch platform to non functional
                    if (!plfAccess.IsConfigSectionValid())
                    {
                        // Order: mark as non-functional, stop verification, leave the message
                        // dispatcher, then post PlatformNonFunctional tagged with the module name.
                        IsPlatformFunctional = false;
                        if (null != VerificationHelper)
                            VerificationHelper.VerificationEnabled = false;
                        RemoveFromMessageDispatcher();
                        this.MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new PlatformNonFunctional(PoName), PoName));
                    }
                }
                if (null != VerificationHelper)
                {
                    // Copied on every Create call, including when verification was just disabled
                    // above.
                    VerificationHelper.VerificationDynamicPropertiesEnabled = EnableDynamicProperties;
                }
            }
            return result;
        }

        /// <summary>Disconnects from hardware.</summary>
        protected override void DisconnectFromHardware()
        {
            // I/O platforms are destroyed before the base disconnects; ConnectToHardware does the
            // reverse, connecting the base first and then adding them.
            DestroyIOPlatforms();
            base.DisconnectFromHardware();
        }

        /// <summary>Connects to hardware for specified runningstate.</summary>
        /// <param name="runningState">Current runningstate.</param>
        protected override void ConnectToHardware(int runningState)
        {
            base.ConnectToHardware(runningState);
            // AddRange appends to the existing list and does not replace it.
            ioPlatforms.AddRange(GetIOPlatforms());
        }

        /// <summary>
        /// create the platform loader
        /// </summary>
        /// <returns>IPNGLoader</returns>
        protected override IPNGLoader CreateLoaderWrapper()
        {
            // Resolves the loader from the feature manager by its qualified type name, passing
            // false and the board index as creation arguments.
            return (FeatureManager as IObjectFactory).CreateFromQualifiedName<IPNGLoader>
                    (ObjectFactoryTypeNames.DS1401Loader, false, BoardIndexInternal);
        }

        /// <summary>
        /// gets the platform board properties
        /// </summary>
        protected override IEnumerable<string> BoardProperties
        {
            get
            {
                // A new array is built on each read; the three Application entries and
                // ProcessorState are also listed as dynamic below.
                return new string[] {
                    "BusFrequency",
                    "ProcessorType",
                    "ProcessorFrequency",
                    "ProcessorState",
                    "ProcessorTemperature",
                    "FlashEPROMSize",
                    "GlobalRAMSize",
                    "VcmModuleVersion",
                    "ProcessorName",
                    "BoardTemperature",
                    "BatteryVoltage",
                    "LocalRAMSize",
                    "ApplicationName",
                    "ApplicationFullPath",
                    "ApplicationBuildDate"
                };
            }
        }

        /// <summary>
        /// gets the board properties which are dynamic
        /// </summary>
        public override IEnumerable<string> DynamicBoardProperties
        {
            get
            {
                // Every entry except RuntimeCounter also appears in BoardProperties;
                // RuntimeCounter appears only here.
                return new string[] {
                    "ApplicationName", 
                    "ApplicationFullPath", 
                    "ApplicationBuildDate", 
                    "ProcessorState",
                    "BoardTemperature", 
                    "BatteryVoltage",
                    "RuntimeCounter"
                };
            }
        }

        /// <summary>
        /// gets the platform toplogy
        /// </summary>
        public override string PlatformNodes
        {
            get { return Resources.DS1401PlatformNodes; }
        }

        /// <summary>
        /// gets the platform display name
        /// </summary>
        protected override string DisplayNameInternal
        {
            // For example, a platform named Rack1 yields "Rack1 [" followed by the type string and
            // "]".
            get { return this.PlatformNameInternal + " [" + Resources.DS1401PlatformTypeString + "]"; }
        }

        /// <summary>
        /// gets the used verification timespan
        /// </summary>
        protected override double VerficationTimespan
        {
            get { return 2500d; }
        }

        /// <summary>
        /// create the platform nodes builder
        /// </summary>
        /// <returns>the platform nopdes builder instance</returns>
        protected override PlatformNodesBuilder NewPlatformNodesBuilder()
        {
            // Uses the same topology resource as PlatformNodes, so the builder and the reported
            // topology come from one source.
            return new PlatformNodesBuilder(this, FeatureManager, XmlParserInternal, Resources.DS1401PlatformNodes);
        }

        /// <summary>
        /// gets the platform information
        /// </summary>
        /// <param name="poInformation"></param>
        /// <returns>the value</returns>
        protected override object GetPlatformInformationInternal(PlatformInformation poInformation)
        {
            object plInformation = null;
            switch (poInformation)
            {
                // A non-functional platform reports DefaultError whatever its plug state; a
                // functional one reports Default when unplugged or disconnected and DefaultOk
                // otherwise.
                case PlatformInformation.State:
                    if (IsPlatformFunctional)
                    {
                        if (PlugStateInternal == PlugState.Unplugged ||
                            HardwareConnectionStateInternal == ConnectionState.Disconnected)
                            plInformation = (int)ModelStates.Default;
                        else
                            plInformation = (int)ModelStates.DefaultOk;
                    }
                    else
                        plInformation = (int)ModelStates.DefaultError;
                    break;

                case PlatformInformation.ApplicationState:
                    // The extension's answer is used only if it is a string other than "blank" in
                    // any letter case; null, non-string or blank answers fall through to the
                    // processor-state mapping.
                    if (null != AssociatedExtension)
                    {
                        object result = ((IPlatformInformation)AssociatedExtension).GetPlatformInformation(poInformation);
                        String strValue = result as String;
                        // This early return bypasses the Prohibited override applied further down.
                        if (null != strValue && !strValue.Equals("blank", StringComparison.InvariantCultureIgnoreCase))
                            return result;
                    }

                    // Turbo maps to Application, Shutdown to ApplicationStop, Stop or Sleep to
                    // ApplicationError, and any other processor state to Blank.
                    if (ProcessorStateInternal == ProcessorState.Turbo)
                        plInformation = (int)ModelStates.Application;
                    else if (ProcessorStateInternal == ProcessorState.Shutdown)
                        plInformation = (int)ModelStates.ApplicationStop;
                    else if ((ProcessorStateInternal == ProcessorState.Stop) || 
                             (ProcessorStateInternal == ProcessorState.Sleep))
                        plInformation = (int)ModelStates.ApplicationError;
                    else
                        plInformation = (int)ModelStates.Blank;
                    // Overrides the mapped value so that a non-functional platform reports
                    // Prohibited whatever its processor state.
                    if (!IsPlatformFunctional)
                        plInformation = (int)ModelStates.Prohibited;
                    break;

                case PlatformInformation.PlatformType:
                    plInformation = Resources.DS1401PlatformTypeString;
                    break;

                case PlatformInformation.BoardRevision:
                    // Opens a new platform access on every query rather than caching the revision.
                    plInformation = GetBoardRevision();
                    break;

                default:
                    plInformation = base.GetPlatformInformationInternal(poInformation);            
                    break;
            }
            return plInformation;
        }

        /// <summary>
        /// gets the board revision
        /// </summary>
        /// <returns>the value</returns>
        private int GetBoardRevision()
        {
            // Stays 0 when the board property comes back null; Convert.ToInt32 throws if the value
            // cannot be converted.
            int useValue = 0;
            IClibPlatformInfo platformInfo = GetClibPlatformInfo();
            using (IClibPlatformAccess plfAccess = clibAccessMgmt.CreatePlatformAccess(platformInfo, PoName))
            {
                object plBRevInformation = plfAccess.GetBoardProperty("BoardRevision");
                if (null != plBRevInformation)
                {
                    useValue = Convert.ToInt32(plBRevInformation);
                }
            }
            return useValue;
        }

        /// <summary>
        /// has platform informations
        /// </summary>
        /// <param name="poInformation"></param>
        /// <returns>the value</returns>
        protected override bool HasPlatformInformationInternal(PlatformInformation poInformation)
        {
            bool support = false;
            switch (poInformation)
            {
                // These cases must match the ones handled in GetPlatformInformationInternal, or
                // callers would be told that unanswered information is supported.
                case PlatformInformation.State:
                case PlatformInformation.ApplicationState:
                case PlatformInformation.PlatformType:
                case PlatformInformation.BoardRevision:
                    support = true;
                    break;
                default:
                    support = base.HasPlatformInformationInternal(poInformation);
                    break;
            }
            return support;
        }

        /// <summary>
        /// loads the application
        /// </summary>
        /// <param name="applicationFullPath"></param>
        /// <param name="options"></param>
        /// <returns>the load application</returns>
        public override IRealTimeApplication LoadRTApplication(string applicationFullPath, LoadOption options)
        {
            return base.LoadRTApplication(applicationFullPath, options);
        }

        /// <summary>
        /// gets the rt applications
        /// </summary>
        public override IRealTimeApplications RTApplications
        {
            get
            {
                return base.RTApplications;
            }
            set
            {
                base.RTApplications = value;
            }
        }
        #endregion

        #region IPlatformObject Members
        /// <summary>
        /// Executes a context menu command.
        /// </summary>
        /// <param name="source">a IHardwareNode</param>
        /// <param name="commandId"></param>
        /// <returns></returns>
        public override object InvokeMenuCommand(object source, int commandId)
        {
            object result = null;
            // Sources that are not IHardwareNode return null without reaching the base handler.
            if (source is IHardwareNode)
            {
                switch (commandId)
                {
                    // Features are looked up by name on each command; a missing feature makes the
                    // command do nothing and the result stays null.
                    case 11: // format flash
                        IFlashManagementProvider prv = FeatureManager.GetFeature("FlashManagementProvider") as IFlashManagementProvider;
                        if (null != prv)
                            prv.ClearFlash(this); // clear flash
                        break;

                    case 31: // MABX System Time dialog
                        IMABXSystemTimeProvider mabxTimeProvider = FeatureManager.GetFeature(PlatformManagementConstants.MABXSystemTimeProvider) as IMABXSystemTimeProvider;
                        if (null != mabxTimeProvider)
                        {
                            // The dialog is shown only if the processor board node is an advanced
                            // node wrapping an IClibPlatformAccess; otherwise the command does
                            // nothing.
                            IAdvancedHardwareNode<IClibPlatformAccess> m_platformAccessNode = HardwareNodesBuilder.GetProcessorBoardHardwareNode(this) as IAdvancedHardwareNode<IClibPlatformAccess>;
                            if (null != m_platformAccessNode)
                            {
                                IClibPlatformAccess platformAccess = m_platformAccessNode.Source;
                                mabxTimeProvider.ShowMABXSystemTimeDialog(platformAccess);
                            }
                        }
                        break;

                    case 14: // tabx flight recorder provider
                        IUsbFlightRecorderProvider flShProvider = FeatureManager.GetFeature(PlatformManagementConstants.FlightRecorderProvider) as IUsbFlightRecorderProvider;
                        if (null != flShProvider)                        
                            flShProvider.ExploreToUSBFlightRecorder(this, null);
                        break;

                    default:
                        result = base.InvokeMenuCommand(source, commandId);
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Gets whether a context menu command is enabled.
        /// </summary>
        /// <param name="source">a IHardwareNode</param>
        /// <param name="commandId"></param>
        /// <returns></returns>
        public override bool GetMenuItemEnabled(object source, int commandId)
        {
            bool enabled = false;
            // Non-hardware-node sources are always disabled; for hardware nodes, command 3 is
            // always enabled and every other command, including 11, 14 and 31, is left to the
            // base.
            if (source is IHardwareNode)
            {
                switch (commandId)
                {
                    case 3:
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
        /// Gets whether a context menu command is visible.
        /// </summary>
        /// <param name="source">a IHardwareNode</param>
        /// <param name="commandId"></param>
        /// <returns></returns>
        public override bool GetMenuItemVisible(object source, int commandId)
        {
            // Unlike the two methods above, the source type is not checked here; over Ethernet
            // only command 14 is hidden and everything else is left to the base.
            if (ConnectionTypeInternal == InterfaceConnectionType.Ethernet)
            {
                switch (commandId)
                {
                    case 14: // flight recorder
                        return false;
                }
            }

            return base.GetMenuItemVisible(source, commandId);
        }

        #endregion

        #region IIOBoardSupportingPlatform Member

        /// <summary>
        /// get IO boards
        /// </summary>
        public IEnumerable<IIOBoard> IOBoards
        {
            // Cast is lazy, so the list is read when the result is enumerated, and an element that
            // is not an IIOBoard throws InvalidCastException at that point.
            get { return this.ioPlatforms.Cast<IIOBoard>(); }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// dispose the unmanaged resources
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // On the managed path, the I/O boards and the facade are released before the base;
            // with disposing false, only the base runs.
            if (disposing)
            {
                // Free other state (managed objects).
                this.DestroyIOPlatforms(); // dispose all I/O boards                  

                if (null != automationFacade)
                {
                    automationFacade.Dispose();
                    automationFacade = null;
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region IFlashSupportingPlatform Member
        /// <summary>
        /// gets the supported flash options
        /// </summary>
        public FlashOption Options
        {
            // Both flash options are offered as one flag set.
            get { return FlashOption.ProgramAll | FlashOption.ProgramModule; }
        }

        #endregion
    }
}
