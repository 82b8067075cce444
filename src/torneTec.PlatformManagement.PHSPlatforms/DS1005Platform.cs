/*
 * Models a single-processor real-time board as a platform built on PhsBasePlatformNG. Connecting
 * adds the board's I/O platforms and then runs DS230x board detection. Disconnecting and disposing
 * tear those I/O platforms down again. Create builds the automation facade and I/O list, then
 * re-checks the hardware when the detected running state is 2 and may mark the platform
 * nonfunctional. Platform queries, menu commands and flash clearing are answered here or handed to
 * the base class. As a multiprocessor member it keeps a flag, a parent platform and a processor
 * name, and passes loading and check-loop calls to the board access or download manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation.Exceptions;
using torneTec.PlatformManagement.Platforms.Automation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
using torneTec.PlatformManagement.PlatformObjects.IOPlatforms;
using torneTec.PlatformManagement.PlatformObjects.Utils;
using torneTec.PlatformManagement.PHSPlatforms.Messages;
using torneTec.PlatformManagement.PHSPlatforms.Properties;

using ProcessorState = torneTec.InterfaceDefinitions.PlatformManagement.ProcessorState;

namespace torneTec.PlatformManagement.Platforms
{
    /// <summary>
    /// Platform class for DS1005 Real-Time Systems
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(IRTApplicationSupportingPlatform))]
    [System.Runtime.InteropServices.ComVisible(true)]
    public sealed class DS1005Platform : PhsBasePlatformNG, IIOBoardSupportingPlatform, IMCInformation, IFlashSupportingPlatform, IMultiprocessorMember
    {
        /*           Attributes          */
        private RegisteredDS1005PlatformAutomation automationFacade = null;

        // for multiprocessor
        private bool isMpMember = false;
        /// <summary>
        /// Set only through IMultiprocessorMember.ParentPlatform; when it is non-null, a firmware
        /// update is started on this parent and gets this platform as the single item to update.
        /// </summary>
        private IPlatformObject _parentPlatform = null;
        /// <summary>
        /// Starts empty; the ProcessorName setter changes it and announces the change through
        /// UpdateProperties.
        /// </summary>
        private string _processorName = string.Empty;
        #region Constructors
        /// <summary>
        /// Passes null creation info and a null name to the base; both constructors set the same
        /// automation facade type before any other member runs.
        /// </summary>
        public DS1005Platform()
            : base(null, null)
        {
            automationFacadeType = typeof(RegisteredDS1005PlatformAutomation);
        }

        public DS1005Platform(IPlatformCreationInfo creationInfo, string platformName)
            : base(creationInfo, platformName)
        {
            automationFacadeType = typeof(RegisteredDS1005PlatformAutomation);
        }

        /// <summary>
        /// Adds no behaviour of its own; the whole hardware tree is built by the base
        /// implementation.
        /// </summary>
        protected override void InitHardwareTree(bool connected)
        {
            base.InitHardwareTree(connected);
        }
        #endregion

        /*           Methods         */
        #region Internal Methods of Base Platform
        /// <summary>
        /// Gets a list of names of board properties that can be provided by this platform.
        /// </summary>
        protected override IEnumerable<string> BoardProperties
        {
            get
            {
                // The names must match the property names used elsewhere, for example
                // ProcessorName's setter reports its change under the same "ProcessorName" entry
                // listed here.
                return new[] { "BusFrequency",
                               "ProcessorType",
                               "ProcessorFrequency",
                               "ProcessorState",
                               "ProcessorTemperature",
                               "FlashEPROMSize",
                               "GlobalRAMSize",
                               "L2CacheSize",
                               "VcmModuleVersion",
                               "ProcessorName",
                               "ApplicationName",
                               "ApplicationFullPath",
                               "ApplicationBuildDate"};

            }
        }

        /// <summary>
        /// Return a builder of the platform nodes
        /// </summary>
        /// <returns>The builder of the platform nodes</returns>
        protected override PlatformNodesBuilder NewPlatformNodesBuilder()
        {
            // The builder gets the same embedded node description that PlatformNodes returns, so
            // the built tree and the reported XML agree.
            return new PlatformNodesBuilder(this, FeatureManager, XmlParserInternal, Resources.DS1005PlatformNodes);
        }

        /// <summary>
        /// Gets the PlatformNodes.xml with all nodes relevant for this platform
        /// </summary>
        public override string PlatformNodes
        {
            get
            {
                return Resources.DS1005PlatformNodes;
            }
        }
        protected override double VerficationTimespan
        {
            // A fixed value of 2500 that the base verification logic reads; the unit is defined
            // there.
            get { return 2500; }
        }
        /// <summary>
        /// I/O platforms are destroyed before the base disconnect, which mirrors ConnectToHardware
        /// adding them only after the base connection exists.
        /// </summary>
        protected override void DisconnectFromHardware()
        {
            DestroyIOPlatforms();
            base.DisconnectFromHardware();
        }

        protected override void ConnectToHardware(int runningState)
        {
            base.ConnectToHardware(runningState);

            // create available I/O platforms
            ioPlatforms.AddRange(GetIOPlatforms());

            // Detection runs after the I/O platforms have been added, and the detector is disposed
            // as soon as it has scanned this platform.
            using (DS230xDetection ds230XDetection = new DS230xDetection(MessageWrapper, FeatureManager, null))
            {
                ds230XDetection.DetectDs230xBoards(this);
            }
        }

        /// <summary>
        /// Interface function to get the platform type.
        /// </summary>
        /// <param name="poInformation">information type to get</param>
        /// <returns>the platform type</returns>
        protected override object GetPlatformInformationInternal(PlatformInformation poInformation)
        {
            // For platform state, an answer from the associated extension takes priority.
            // Otherwise the processor state is mapped and then overridden by the functional flag.
            // Cases not handled here go to the base class.
            object retVal = null;
            switch (poInformation)
            {
                case PlatformInformation.GetPlatformState:

                    if (this.AssociatedExtension != null)
                    {
                        var data = ((IPlatformInformation)this.AssociatedExtension).GetPlatformInformation(poInformation);
                        // Only a string result counts, and only if it is not "blank" in any letter
                        // case. A null, a non-string value or "Blank" falls through to the
                        // processor-state mapping.
                        if (data is string && !((string)data).Equals("blank", StringComparison.InvariantCultureIgnoreCase))
                        {
                            return data;
                        }
                    }

                    // Running maps to Running, Stopped to Stopped, and both frozen error states to
                    // Defective; any other processor state reports Disconnected.
                    if (ProcessorStateInternal == ProcessorState.Running) retVal = PlatformState.Running;
                    else if (ProcessorStateInternal == ProcessorState.Stopped) retVal = PlatformState.Stopped;
                    else if (ProcessorStateInternal == ProcessorState.FrozenErrorCurrent || ProcessorStateInternal == ProcessorState.FrozenErrorTrapped) retVal = PlatformState.Defective;
                    else retVal = PlatformState.Disconnected;

                    // This check runs last, so a board whose processor is Running but which Create
                    // marked nonfunctional reports Nonfunctional.
                    if (!IsPlatformFunctional)
                        retVal = PlatformState.Nonfunctional;

                    break;

                case PlatformInformation.GetPlatformType:
                    retVal = Resources.DS1005PlatformTypeString;
                    break;

                case PlatformInformation.GetGigalinkConnection:
                    // Only the first ProcessorBoard node is used. If there is none, or it is not
                    // an AdvancedHardwareNode over IClibPlatformAccess, the result stays null and
                    // no error is raised.
                    var processorNode = HardwareTreeInternal.FindNodes(x => x.HardwareType == "ProcessorBoard").FirstOrDefault() as AdvancedHardwareNode<IClibPlatformAccess>;
                    if (processorNode != null)
                    {
                        var hasGigalink = processorNode.Source.GetBoardProperty("HasGigalinkModule");
                        // A board without the Gigalink module gets a message that is both
                        // submitted to the message wrapper and thrown, so the caller sees the same
                        // message as the log.
                        if (!(bool)hasGigalink)
                        {
                            var msg = NewMessageWithModuleName(new NoGigalinkModule1(PoName), PoName);
                            MessageWrapper.Submit(msg);
                            throw new PlatformMessageException(msg);
                        }

                        // The neighbor data comes straight from the board access without further
                        // conversion.
                        retVal = processorNode.Source.GetGigalinkNeighbors();
                    }
                    break;
                case PlatformInformation.ProcessorName:
                    retVal = ProcessorName;
                    break;
                case PlatformInformation.GetIsMpMember:
                    retVal = isMpMember;
                    break;
                default:
                    retVal = base.GetPlatformInformationInternal(poInformation);
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Must name exactly the cases GetPlatformInformationInternal answers itself, so callers
        /// that ask first and then query are not sent to the base for these five.
        /// </summary>
        protected override bool HasPlatformInformationInternal(PlatformInformation poInformation)
        {
            bool retVal = false;
            switch (poInformation)
            {
                case PlatformInformation.GetPlatformState:
                case PlatformInformation.GetPlatformType:
                case PlatformInformation.ProcessorName:
                case PlatformInformation.GetGigalinkConnection:
                case PlatformInformation.GetIsMpMember:
                    retVal = true;
                    break;
                default:
                    retVal = base.HasPlatformInformationInternal(poInformation);
                    break;
            }
            return retVal;
        }
        #endregion

        #region Automation Methods

        protected override PlatformType PlatformTypeInternal
        {
            get
            {
                return PlatformType.DS1005;
            }
        }

        protected override int GetSubModuleNumber()
        {
            // The submodule number is parsed from resource text on every call; a non-numeric
            // resource value would make int.Parse throw FormatException.
            return int.Parse(Resources.DS_SUBMODUL);
        }

        protected override string DisplayNameInternal
        {
            get
            {
                // For a platform named "Rack1" this yields "Rack1 [" followed by the platform type
                // string and "]".
                return PlatformNameInternal + " [" + Resources.DS1005PlatformTypeString + "]";
            }
        }

        /// <summary>
        /// The facade and I/O platforms are created only when the base Create succeeds, but the
        /// running-state check below runs in either case.
        /// </summary>
        public override bool Create(object featureManager, object configuration)
        {
            bool retVal = base.Create(featureManager, configuration);
            if (retVal)
            {
                automationFacade = new RegisteredDS1005PlatformAutomation(this);
                ioPlatforms.AddRange(GetIOPlatforms());
            }
            // A running state of 2 is checked a second time after a 500 ms pause. Only if it
            // persists is the platform disabled: it is marked nonfunctional, verification is
            // switched off, it leaves the message dispatcher, and a notice is sent without
            // waiting.
            if (VerificationHelper.LastDetectionInfo.RunningState == 2)
            {
                System.Threading.Thread.Sleep(500);
                VerificationHelper.Verify();
                if (VerificationHelper.LastDetectionInfo.RunningState == 2)
                {
                    IsPlatformFunctional = false;
                    VerificationHelper.VerificationEnabled = false;
                    RemoveFromMessageDispatcher();
                    MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new torneTec.PlatformManagement.PlatformObjects.Messages.PlatformNonFunctional(this.PoName), this.PoName));
                }
            }

            // Keeps verification of dynamic properties in step with the platform's
            // EnableDynamicProperties setting.
            if (VerificationHelper != null) VerificationHelper.VerificationDynamicPropertiesEnabled = EnableDynamicProperties;

            return retVal;
        }

        public override void Register(IPlatformRegisterInfo registerInfo)
        {
            base.Register(registerInfo);

            // Detection runs again only if some I/O platform has a board type beginning with
            // "ds230" in any letter case; null or empty board types are skipped.
            if (ioPlatforms.Any(x => !String.IsNullOrEmpty(x.BoardType) && x.BoardType.ToLower().StartsWith("ds230")))
            {
                using (DS230xDetection ds230XDetection = new DS230xDetection(MessageWrapper, FeatureManager, null))
                {
                    ds230XDetection.DetectDs230xBoards(this);
                }
            }
        }
        #endregion

        #region Factory
        public override ChildNodesSort<IPlatformNode> ChildNodesSorter
        {
            get
            {
                // A new sorter wrapper is returned on each read, all using NodeSorter.
                return new ChildNodesSort<IPlatformNode>(NodeSorter);
            }
        }

        private IEnumerable<IPlatformNode> NodeSorter(IPlatformNode parent, IEnumerable<IPlatformNode> children)
        {
            // The children are copied first so that sorting never reorders the caller's sequence;
            // List.Sort is not stable, so nodes that compare equal may swap places.
            var list = new List<IPlatformNode>(children);
            list.Sort(new PlatformNodeComparer());
            return list;
        }

        internal sealed class PlatformNodeComparer : IComparer<IPlatformNode>
        {
            /// <summary>
            /// Nulls come first, then all "Application" nodes, then all others, each group ordered
            /// by DisplayText with culture-sensitive String.Compare. For example, Board "A",
            /// Application "B" and Application "A" sort as Application "A", Application "B", Board
            /// "A".
            /// </summary>
            public int Compare(IPlatformNode x, IPlatformNode y)
            {
                if (x == null && y == null) return 0;
                if (x == null) return -1;
                if (y == null) return 1;

                if (x.Type == "Application")
                {
                    if (y.Type == "Application")
                        return String.Compare(x.DisplayText, y.DisplayText);

                    return -1;
                }

                if (y.Type == "Application")
                    return 1;

                return String.Compare(x.DisplayText, y.DisplayText);
            }
        }

        #endregion

        protected override IPNGLoader CreateLoaderWrapper()
        {
            // The loader comes from the feature manager acting as object factory and is tied to
            // this board's index.
            return (FeatureManager as IObjectFactory).CreateFromQualifiedName<IPNGLoader>(ObjectFactoryTypeNames.DS1005Loader, false, BoardIndexInternal);
        }

        public override IRealTimeApplication LoadRTApplication(string applicationFullPath, LoadOption options)
        {
            return base.LoadRTApplication(applicationFullPath, options);
        }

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

        /// <summary>
        /// Only sources that are hardware nodes are handled. Any other source returns null without
        /// consulting the base class.
        /// </summary>
        public override object InvokeMenuCommand(object source, int commandId)
        {
            object retVal = null;

            if (source is IHardwareNode)
            {
                switch (commandId)
                {
                    // Clear flash goes through the feature's provider and returns null; if the
                    // feature is missing, the command does nothing.
                    case 11: // clear flash
                        var provider = FeatureManager.GetFeature("FlashManagementProvider") as IFlashManagementProvider;
                        provider?.ClearFlash(this);
                        break;

                    case 13: // update firmware
                        var update = FeatureManager.GetFeature(PlatformManagementConstants.UpdateFirmwareProvider2) as IUpdateFirmwareProvider;
                        if (update != null)
                        {
                            // A platform with a parent in a multiprocessor system is updated
                            // through that parent, with itself as the only item; otherwise it
                            // updates itself directly.
                            if (_parentPlatform != null)
                                update.UpdateFirmware(_parentPlatform, new IPlatformObjectBase[] { this });
                            else
                                update.UpdateFirmware(this);
                        }
                        break;

                    default:
                        retVal = base.InvokeMenuCommand(source, commandId);
                        break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// "Show details" is always enabled for hardware nodes, other commands are decided by the
        /// base class, and sources that are not hardware nodes get false.
        /// </summary>
        public override bool GetMenuItemEnabled(object source, int commandId)
        {
            bool retVal = false;

            if (source is IHardwareNode)
            {
                switch (commandId)
                {
                    case 3: // show details
                        retVal = true;
                        break;
                    default:
                        retVal = base.GetMenuItemEnabled(source, commandId);
                        break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Managed cleanup happens only when disposing is true; the facade field is set to null so
        /// a second Dispose does not dispose it again.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DestroyIOPlatforms();

                if (automationFacade != null)
                {
                    ((IDisposable)automationFacade).Dispose();
                    automationFacade = null;
                }
            }

            base.Dispose(disposing);
        }

        public IEnumerable<IIOBoard> IOBoards
        {
            // Cast is deferred, so an element that is not an IIOBoard throws InvalidCastException
            // only when the sequence is enumerated.
            get { return ioPlatforms.Cast<IIOBoard>(); }
        }

        public FlashOption Options
        {
            // Clearing the flash on this platform always uses the option that clears everything.
            get { return FlashOption.ClearEverything; }
        }

        protected override void FinalizeClearFlashStep(IClibAccess clibAccess, IPNGLoader loader)
        {
            // The base's final clear-flash step runs only when IsRunning reports 0; for any other
            // value the step is left out.
            if (clibAccess.IsRunning() == 0)
                base.FinalizeClearFlashStep(clibAccess, loader);
        }


        #region Implementation IMultiProcessorMember

        /// <summary>
        /// Gets or sets whether this platform is a member of a multiprocessor system.
        /// </summary>
        bool IMultiprocessorMember.IsMpMember
        {
            get
            {
                return isMpMember;
            }
            // After storing the flag, the setter refreshes the board properties of the first
            // ProcessorBoard node, so properties that depend on multiprocessor membership are read
            // again from the board.
            set
            {
                isMpMember = value;
                var hardwareNodes = this.HardwareTreeInternal.FindNodes(x => x.HardwareType == "ProcessorBoard").FirstOrDefault();
                var node = hardwareNodes as AdvancedHardwareNode<IClibPlatformAccess>;
                var prop = (IPlatformFacade)node.GetPropertyFacade(PropertyFacadeType.BoardProperty);
                // force new retrieval of board property
                prop.Refresh();
            }
        }

        /// <summary>
        /// Gets and sets the internal string for the processor name.
        /// </summary>
        public string ProcessorName
        {
            get
            {
                return _processorName;
            }
            // Publishes the new name as the single changed property, which is one of the names in
            // BoardProperties.
            set
            {
                _processorName = value;

                var data = new List<string>();
                data.Add("ProcessorName");
                UpdateProperties(data);
            }
        }

        /// <summary>
        /// Calls StopRtpInternal with a hard reset and true. It passes a predicate that accepts
        /// every affected item and two callbacks that do nothing.
        /// </summary>
        public bool StopRtp(bool hardReset, bool waitForCheckLoop)
        {
            return base.StopRtpInternal(
                LoadOption.HardReset,
                true,
                (affected, tag) => true,
                (affected, tag) => { },
                (affected, tag) => { });
        }

        /// <summary>
        /// Used for MP-Environment. Waits for the hardware check loop.
        /// </summary>
        /// <param name="timeout">Timeout for reply from the master processor.</param>
        /// <param name="platformAccess">PlatformAccess on which the check loop is awaited</param>
        /// <returns>true if successful</returns>
        bool IMultiprocessorMember.WaitForHardwareCheckLoop(int timeout, IClibPlatformAccess platformAccess)
        {
            // Waiting is delegated to the download manager, which must be a DS1005DownloadManager
            // for this call to reach it.
            return (DownloadManager as DS1005DownloadManager).WaitForHardwareCheckLoop(platformAccess, timeout);
        }

        /// <summary>
        /// Writes Ecucores array (opt. Index table) to the processor boards which are involved in the multiprocessor system.
        /// </summary>
        /// <param name="serialNumbers">The serial number list.</param>
        /// <param name="platformAccess">PlatformAccess on which the optional CPU array should be written.</param>
        void IMultiprocessorMember.WriteOptionalCPUArray(IList<int> serialNumbers, IClibPlatformAccess platformAccess)
        {
            // A null access makes the call do nothing. A Clib failure is turned into a ClibError
            // message carrying the DSP error code and filed under the owner platform's name
            // instead of being rethrown.
            if (platformAccess != null)
            {
                try
                {
                    platformAccess.WriteOptionalCPUArray(serialNumbers);
                }
                catch (ClibAccessException clibAcccEx)
                {
                    MessageWrapper.Submit(NewMessageWithModuleName(new torneTec.PlatformManagement.PlatformObjects.Messages.ClibError(clibAcccEx.DspErrorCode), this.OwnerPlatform.PoName));
                }
            }
        }

        /// <summary>
        /// Used for MP-Environment. Clears the ECUcores array (opt. Index table) on the processor boards which are involved in the multiprocessor system.
        /// </summary>
        /// <param name="platformAccess">PlatformAccess on which the optional CPU array should be cleared</param>
        void IMultiprocessorMember.ClearOptionalCPUArray(IClibPlatformAccess platformAccess)
        {
            // Same pattern as writing the array: nothing happens on a null access, and Clib errors
            // become a submitted message rather than an exception.
            if (platformAccess != null)
            {
                try
                {
                    platformAccess.ClearOptionalCPUArray();
                }
                catch (ClibAccessException clibAcccEx)
                {
                    MessageWrapper.Submit(NewMessageWithModuleName(new torneTec.PlatformManagement.PlatformObjects.Messages.ClibError(clibAcccEx.DspErrorCode), this.OwnerPlatform.PoName));
                }
            }
        }

        /// <summary>
        /// Loads an application to the real time system.
        /// This is a internal method for multiprocessor loading process.
        /// </summary>
        /// <param name="applicationFullPath">
        /// The path to the application file.
        /// </param>
        /// <param name="options">
        /// A enum value to load the application softly, fastly, hardly (default).
        /// </param>
        /// <param name="platformAccess">PlatformAccess on which the application is loaded</param>
        IRealTimeApplication IMultiprocessorMember.LoadMPApplication(string applicationFullPath, LoadOption options, IClibPlatformAccess platformAccess)
        {
            // Loading for a multiprocessor member goes through the same base loader as single
            // loading, but on the given board access.
            return base.LoadMPApplication(applicationFullPath, options, platformAccess);
        }

        /// <summary>
        /// Checks if the application is terminated
        /// </summary>
        /// <param name="platformAccess">PlatformAccess check if member application is terminated</param>
        bool IMultiprocessorMember.IsMemberApplicationTerminated(IClibPlatformAccess platformAccess)
        {
            // Relies on the download manager being a DS1005DownloadManager, as with the hardware
            // check loop.
            return (DownloadManager as DS1005DownloadManager).IsMemberApplicationTerminated(platformAccess);
        }

        /// <summary>
        /// This operation and the three after it are not supported for this board and always throw
        /// NotSupportedException, so multiprocessor coordinators must not call them here.
        /// </summary>
        bool IMultiprocessorMember.ResetRtp(IClibPlatformAccess platformAccess)
        {
            throw new NotSupportedException();
        }

        bool IMultiprocessorMember.StartHardwareCheckLoop(IClibPlatformAccess platformAccess)
        {
            throw new NotSupportedException();
        }

        bool IMultiprocessorMember.WriteHWCheckKeyword(IClibPlatformAccess platformAccess)
        {
            throw new NotSupportedException();
        }

        void IMultiprocessorMember.ResetIO(IClibPlatformAccess platformAccess)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets/Sets the parent platform of a processor board member.
        /// </summary>
        IPlatformObject IMultiprocessorMember.ParentPlatform
        {
            get
            {
                return _parentPlatform;
            }
            set
            {
                _parentPlatform = value;
            }
        }
        #endregion

        #region IMCInformation implementation
        // A DS1005 has a single processor core: it is no multi-core device.
        long IMCInformation.GetCurrentCoreNumber() => 0;

        long IMCInformation.GetNumberOfAvailableCores() => 1;

        long IMCInformation.GetTotalNumberOfCores() => 1;

        bool IMCInformation.InstanceIsMCDevice() => false;
        #endregion
    }
}
