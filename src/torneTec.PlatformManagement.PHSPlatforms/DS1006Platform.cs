namespace torneTec.PlatformManagement.Platforms {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading;
    using Automation;
    using Common.MessageHandler;
    using Common.MessageHandler.MessageWrapper;
    using Foundation.Exceptions;
    using InterfaceDefinitions.PlatformManagement;
    using InterfaceDefinitions.PlatformManagement.Basic;
    using InterfaceDefinitions.PlatformManagement.ClibAccess;
    using InterfaceDefinitions.PlatformManagement.Internal;
    using InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
    using PHSPlatforms.Messages;
    using PHSPlatforms.Properties;
    using PlatformManagement.Automation;
    using PlatformObjects;
    using PlatformObjects.DownloadManager;
    using PlatformObjects.HardwareNodes;
    using PlatformObjects.IOPlatforms;
    using PlatformObjects.Messages;
    using PlatformObjects.Utils;
    using ProcessorState = torneTec.InterfaceDefinitions.PlatformManagement.ProcessorState;

    /// <summary>
    /// This class is the platform object of a DS1006 processor board.
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IRTApplicationSupportingPlatform))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public sealed class DS1006Platform : PhsBasePlatformNG, IIOBoardSupportingPlatform, IMCInformation, IFlashSupportingPlatform, IMultiprocessorMember {
        #region Members

        /// <summary>
        /// The port addresses of the known MC systems, grouped per connection type.
        /// </summary>
        private static Dictionary<InterfaceConnectionType, List<List<int>>> s_mcInfo = new Dictionary<InterfaceConnectionType, List<List<int>>>();

        /// <summary>
        /// The current running automation facade.
        /// </summary>
        private RegisteredDS1006PlatformAutomation automationFacade;

        /// <summary>
        /// The current core number.
        /// </summary>
        private int currentCoreNumber;

        /// <summary>
        /// The available number of cores.
        /// </summary>
        private int availableNoOfCores = 1;

        /// <summary>
        /// The total number of cores.
        /// </summary>
        private int totalNoOfCores = 1;

        /// <summary>
        /// Flag that indicates whether the DS1006 instance is part of an MC system.
        /// </summary>
        private bool isPartOfMc;

        /// <summary>
        /// The MC system number.
        /// </summary>
        private int mcSystemNumber = -1;

        /// <summary>
        /// Flag that indicates whether the device is an MP member.
        /// </summary>
        private bool isMpMember;

        /// <summary>
        /// When this flag is enabled, then the download progress events are disabled. 
        /// </summary>
        private bool mpCallRunning;

        /// <summary>
        /// Optional field to store the name of processor/core
        /// </summary>
        private string processorName = string.Empty;

        /// <summary>
        /// The _parent platform
        /// </summary>
        private IPlatformObject _parentPlatform = null;

        /// <summary>
        /// Describes whether a factory FPGA is present or not.
        /// </summary>
        private bool _factoryFPGADetected;

        #endregion Members

        /// <summary>
        /// Describes the current hardware node configuration (adapter, board, processor) and provides management capabilities for the connected DS1006.
        /// Its connection type to the DS1006 is Any. The generated platform object name is DS1006x, where the substring "x" might take the value 1 or 2.
        /// </summary>
        public DS1006Platform()
            : base(null, null) {
            automationFacadeType = typeof(RegisteredDS1006PlatformAutomation);
        }

        /// <summary>
        /// Describes the current hardware node configuration (adapter, board, processor) and provides management capabilities for the connected DS1006.
        /// Its connection type to the DS1006 is Any. The generated platform object name is DS1006x, where the substring "x" might take the value 1 or 2.
        /// </summary>
        /// <param name="creationInfos">The creation infos.</param>
        /// <param name="platformName">Name of the platform.</param>
        public DS1006Platform(IPlatformCreationInfo creationInfos, string platformName)
            : base(creationInfos, platformName) {
            automationFacadeType = typeof(RegisteredDS1006PlatformAutomation);
        }

        #region IMultiprocessorMember implementation
        /// <summary>
        /// Clears the optional CPU array.
        /// </summary>
        /// <param name="platformAccess">The IClibPlatformAccess interface.</param>
        void IMultiprocessorMember.ClearOptionalCPUArray(IClibPlatformAccess platformAccess) {
            if (platformAccess != null) {
                try {
                    // While the ProgressHelper scope is open, mpCallRunning suppresses download
                    // progress events (see DownloadProgressed). Clib errors are reported under the
                    // owner platform's name and are not rethrown.
                    using (new ProgressHelper(delegate(bool isMpCallRunning) { mpCallRunning = isMpCallRunning; })) {
                        platformAccess.ClearOptionalCPUArray();
                    }
                } catch (ClibAccessException clibEx) {
                    MessageWrapper.Submit(NewMessageWithModuleName(new ClibError(clibEx.DspErrorCode), ((IPlatformObject)OwnerPlatform).PoName));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the device is already an MP member or not. Only readable and settable before a call to Create().
        /// </summary>
        /// <value><c>true</c> if this instance is mp member; otherwise, <c>false</c>.</value>
        bool IMultiprocessorMember.IsMpMember {
            get {
                return isMpMember;
            }
            set {
                isMpMember = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the processor.
        /// </summary>
        /// <value>The name of the processor.</value>
        string IMultiprocessorMember.ProcessorName {
            get {
                return processorName;
            }
            set {
                processorName = value;

                // Property listeners are notified so the new processor name shows up immediately.
                List<string> properties = new List<string> { "ProcessorName" };
                UpdateProperties(properties);
            }
        }

        /// <summary>
        /// Loads the real time application for the MP master instance.
        /// </summary>
        /// <param name="applicationFullPath">The application full path.</param>
        /// <param name="options">The load options.</param>
        /// <param name="platformAccess">The IClibPlatformAccess interface.</param>
        /// <returns> The loaded RtAppl.</returns>
        IRealTimeApplication IMultiprocessorMember.LoadMPApplication(string applicationFullPath, LoadOption options, IClibPlatformAccess platformAccess) {
            IRealTimeApplication rtApplication = null;
            // Progress events are suppressed for the whole MP load, so only the MP master reports
            // progress.
            using (new ProgressHelper(delegate(bool isMpCallRunning) { mpCallRunning = isMpCallRunning; })) {
                rtApplication = base.LoadMPApplication(applicationFullPath, options, platformAccess);
            }

            return rtApplication;
        }

        /// <summary>
        /// Resets the RTP.
        /// </summary>
        /// <param name="platformAccess">The IClibPlatformAccess interface.</param>
        /// <returns>True if the RTP reset was successful, otherwise false.</returns>
        bool IMultiprocessorMember.ResetRtp(IClibPlatformAccess platformAccess) {
            // These MP calls assume DownloadManager is a DS1006DownloadManager; the cast throws
            // otherwise.
            return ((DS1006DownloadManager)DownloadManager).PullResetLine(platformAccess);
        }

        /// <summary>
        /// Starts the hardware check loop.
        /// </summary>
        /// <param name="platformAccess">The IClibPlatformAccess interface.</param>
        /// <returns>True if the expected result is the same as the actual, otherwise false.</returns>
        bool IMultiprocessorMember.StartHardwareCheckLoop(IClibPlatformAccess platformAccess) {
            return ((DS1006DownloadManager)DownloadManager).StartHWCheckLoop(0, platformAccess);
        }

        /// <summary>
        /// Waits for the hardware check loop.
        /// </summary>
        /// <param name="timeout">The timeout.</param>
        /// <param name="platformAccess">The IClibPlatformAccess interface.</param>
        /// <returns>True if the expected/actual are the same, otherwise false.</returns>
        bool IMultiprocessorMember.WaitForHardwareCheckLoop(int timeout, IClibPlatformAccess platformAccess) {
            bool waitFinished = false;

            // The wait can take up to the timeout, and progress events stay suppressed throughout.
            using (new ProgressHelper(delegate(bool isMpCallRunning) { mpCallRunning = isMpCallRunning; })) {
                waitFinished = ((DS1006DownloadManager)DownloadManager).WaitForHardwareCheckLoop(platformAccess, timeout);
            }

            return waitFinished;
        }

        /// <summary>
        /// Writes the hardware check keyword.
        /// </summary>
        /// <param name="platformAccess">The IClibPlatformAccess interface.</param>
        /// <returns>True if the keyword could be written, otherwise false.</returns>
        bool IMultiprocessorMember.WriteHWCheckKeyword(IClibPlatformAccess platformAccess) {
            return ((DS1006DownloadManager)DownloadManager).WriteHWCheckLoopKeyword(platformAccess);
        }

        /// <summary>
        /// Writes the optional CPU array.
        /// </summary>
        /// <param name="serialNumbers">The serial numbers of the MP member candidates that are detected by the master.</param>
        /// <param name="platformAccess">The IClibPlatformAccess interface.</param>
        void IMultiprocessorMember.WriteOptionalCPUArray(IList<int> serialNumbers, IClibPlatformAccess platformAccess) {
            if (platformAccess != null) {
                try {
                    using (new ProgressHelper(delegate(bool isMpCallRunning) { mpCallRunning = isMpCallRunning; })) {
                        platformAccess.WriteOptionalCPUArray(serialNumbers);
                    }
                } catch (ClibAccessException clibEx) {
                    MessageWrapper.Submit(NewMessageWithModuleName(new ClibError(clibEx.DspErrorCode), ((IPlatformObject)OwnerPlatform).PoName));
                }
            }
        }

        /// <summary>
        /// Determines whether termination status of the member application is valid.
        /// </summary>
        /// <param name="platformAccess">The IClibPlatformAccess interface.</param>
        /// <returns>True if the termination status of the member application is valid, otherwise false.</returns>
        public bool IsMemberApplicationTerminated(IClibPlatformAccess platformAccess) {
            return ((DS1006DownloadManager)DownloadManager).IsMemberApplicationTerminated(platformAccess);
        }

        /// <summary>
        /// Resets all I/O-related settings.
        /// </summary>
        /// <param name="platformAccess">The platform access.</param>
        void IMultiprocessorMember.ResetIO(IClibPlatformAccess platformAccess) {
            ((DS1006DownloadManager)DownloadManager).ResetIO(platformAccess);
        }

        /// <summary>
        /// Gets or sets the parent platform.
        /// </summary>
        /// <value>The parent platform.</value>
        IPlatformObject IMultiprocessorMember.ParentPlatform {
            get {
                return _parentPlatform;
            }
            set {
                _parentPlatform = value;
            }
        }
        #endregion IMultiprocessorMember implementation

        /// <summary>
        /// Gets the type of a registered connected platform.
        /// </summary>
        protected override PlatformType PlatformTypeInternal {
            get {
                return PlatformType.DS1006;
            }
        }

        /// <summary>
        /// Gets the sub module number for the option hierarchy.
        /// </summary>
        /// <returns>The sub module number.</returns>
        protected override int GetSubModuleNumber() {
            // The resource string must parse as an integer, or int.Parse throws a FormatException.
            return int.Parse(Resources.DS_SUBMODUL);
        }

        /// <summary>
        /// Creates the platform.
        /// </summary>
        /// <param name="featureManager">The current feature manager.</param>
        /// <param name="configuration">The configuration interface of the container/host.</param>
        /// <returns>True if platform is currently present, otherwise false.</returns>
        public override bool Create(object featureManager, object configuration) {
            // The MC information is read once the hardware tree is initialized during base.Create.
            // It has to be assigned before that call, or the core counts and system number keep
            // their defaults of 1, 1 and -1.
            HardwareTreeInitialized = delegate { GetClibMcInformation(); };
            bool createReturn = base.Create(featureManager, configuration);
            if (createReturn) {
                ioPlatforms.AddRange(GetIOPlatforms());
            }

            // VerificationHelper is dereferenced below without a null check, so Create relies on
            // it being set after base.Create.
            if (VerificationHelper != null) {
                VerificationHelper.VerificationDynamicPropertiesEnabled = EnableDynamicProperties;
            }

            // A running state of 2 or a detected factory FPGA gets one more check after a 500 ms
            // pause before the board is declared non-functional. If the second verification still
            // shows either condition, verification is switched off and the board stops receiving
            // dispatcher messages.
            if (VerificationHelper.LastDetectionInfo.RunningState == 2 || VerificationHelper.LastDetectionInfo.FactoryFPGADetected) {
                Thread.Sleep(500);
                VerificationHelper.Verify();

                if (VerificationHelper.LastDetectionInfo.RunningState == 2 || VerificationHelper.LastDetectionInfo.FactoryFPGADetected) {
                    IsPlatformFunctional = false;
                    _factoryFPGADetected = VerificationHelper.LastDetectionInfo.FactoryFPGADetected;
                    VerificationHelper.VerificationEnabled = false;
                    VerificationHelper.VerificationDynamicPropertiesEnabled = false;
                    RemoveFromMessageDispatcher();
                }

                // The non-functional message is only sent for running state 2. A factory FPGA
                // alone marks the board non-functional without this message.
                if (VerificationHelper.LastDetectionInfo.RunningState == 2) {
                    MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new PlatformNonFunctional(PoName), PoName));
                }
            }

            // A running state of 0 only raises a warning. The platform stays functional in that
            // case.
            if (VerificationHelper.LastDetectionInfo.RunningState == 0) {
                MessageWrapper.SubmitAndForget(NewMessageWithModuleName(new WarningProcessorStateUndefined(OwnerPlatform.PoName), OwnerPlatform.PoName));
            }

            return createReturn;
        }

        /// <summary>
        /// Registers the specified register information.
        /// </summary>
        /// <param name="registerInfo">The register information.</param>
        public override void Register(IPlatformRegisterInfo registerInfo) {
            base.Register(registerInfo);

            // DS230x detection runs only when at least one attached I/O board type starts with
            // "ds230", compared case-insensitively.
            if (ioPlatforms.Any(delegate(IOPlatform x) { return !string.IsNullOrEmpty(x.BoardType) && x.BoardType.ToLower().StartsWith("ds230"); })) {
                using (DS230xDetection detection = new DS230xDetection(MessageWrapper, FeatureManager, null)) {
                    detection.DetectDs230xBoards(this);
                }
            }
        }

        /// <summary>
        /// Disconnects the Platform object from the connected hardware.
        /// </summary>
        protected override void DisconnectFromHardware() {
            // I/O platforms are destroyed before the base disconnect. ConnectToHardware adds them
            // again, so skipping this step would duplicate entries.
            DestroyIOPlatforms();
            base.DisconnectFromHardware();
        }

        /// <summary>
        /// Connects to the hardware.
        /// </summary>
        /// <param name="runningState">State of the running.</param>
        protected override void ConnectToHardware(int runningState) {
            base.ConnectToHardware(runningState);

            // I/O boards are re-read on every reconnect, and DS230x detection always runs here,
            // unlike in Register.
            ioPlatforms.AddRange(GetIOPlatforms());

            using (DS230xDetection detection = new DS230xDetection(MessageWrapper, FeatureManager, null)) {
                detection.DetectDs230xBoards(this);
            }
        }

        /// <summary>
        /// Creates the loader wrapper.
        /// </summary>
        /// <returns>The Rt application loader.</returns>
        protected override IPNGLoader CreateLoaderWrapper() {
            return ((IObjectFactory)FeatureManager).CreateFromQualifiedName<IPNGLoader>(ObjectFactoryTypeNames.DS1006Loader, false, this.BoardIndexInternal);
        }

        /// <summary>
        /// Gets the MC system number from the MC.
        /// </summary>
        private void GetClibMcInformation() {
            // The result of this first FindNodes call is discarded; only the HardwareTreeInternal
            // lookup below is used.
            FindNodes(delegate(IHardwareNode node) { return node.HardwareType == "ProcessorBoard"; });
            AdvancedHardwareNode<IClibPlatformAccess> processorNode =
                HardwareTreeInternal.FindNodes(x => x.HardwareType == "ProcessorBoard")
                                    .FirstOrDefault() as AdvancedHardwareNode<IClibPlatformAccess>;
            if (processorNode != null) {
                IClibPlatformAccess clibPlatformAccess = processorNode.Source;
                if (clibPlatformAccess != null) {
                    IClibMcInformation mcInformation = clibPlatformAccess.McInformation;
                    if (mcInformation != null) {
                        isPartOfMc = true;
                        currentCoreNumber = mcInformation.CurrentCoreNumber;
                        availableNoOfCores = mcInformation.AvailableCoreNumber;
                        totalNoOfCores = mcInformation.TotalCoreNumber;
                    }
                }
            }

            if (isPartOfMc) {
                List<List<int>> mc;
                // Groups are kept per connection type, so the same port address on different
                // connection types never shares a system number.
                if (!s_mcInfo.TryGetValue(ConnectionTypeInternal, out mc)) {
                    mc = new List<List<int>>();
                    s_mcInfo[ConnectionTypeInternal] = mc;
                }

                // Another core of the same MC system may already have registered. The groups are
                // shared across all instances through the static dictionary, so a port address
                // found here reuses its existing group index.
                int mcIndex = mc.FindIndex(delegate(List<int> x) { return x.Contains(PortAddressInternal); });
                if (mcIndex == -1) {
                    List<int> portAddresses = new List<int>();
                    for (int j = 0; j < totalNoOfCores; j++) {
                        // Each core of an MC system is assumed to sit 16 port addresses from its
                        // neighbour. For example, with current core 1, port 0x300 and 3 total
                        // cores, the candidates are 0x2F0, 0x300 and 0x310.
                        int portAddress = ((j - currentCoreNumber) * 16) + PortAddressInternal;
                        portAddresses.Add(portAddress);
                    }

                    // Any existing group that holds one of the sibling core addresses belongs to
                    // the same MC system. This port is added to that group rather than starting a
                    // new one, so all cores report the same system number.
                    List<int> platform = mc.Where(z => z.Any(delegate(int y) { return portAddresses.Contains(y); })).FirstOrDefault();
                    if (platform != null) {
                        platform.Add(PortAddressInternal);
                        mcIndex = mc.IndexOf(platform);
                    } else {
                        List<int> mcList = new List<int>();
                        mcList.Add(PortAddressInternal);
                        mc.Add(mcList);
                        mcIndex = mc.IndexOf(mcList);
                    }
                }

                // The MC system number is the group's position in the per-connection-type list. It
                // stays -1 when the board is not part of an MC system.
                if (mcIndex != -1) {
                    mcSystemNumber = mcIndex;
                }
            }
        }

        /// <summary>
        /// Creates the platform nodes.
        /// </summary>
        /// <returns>The platform node builder.</returns>
        protected override PlatformNodesBuilder NewPlatformNodesBuilder() {
            return new PlatformNodesBuilder(this, FeatureManager, XmlParserInternal, Resources.DS1006PlatformNodes);
        }

        /// <summary>
        /// Gets the platform nodes from the seeker.
        /// </summary>
        /// <value>The platform nodes from the seeker.</value>
        public override string PlatformNodes {
            get {
                return Resources.DS1006PlatformNodes;
            }
        }

        /// <summary>
        /// Prepares clearing the flash ROM: unlocks the program, locks the board,
        /// starts the hardware check loop and unlocks the board again.
        /// </summary>
        /// <param name="clibAccess">CLib access.</param>
        /// <param name="loader">Application loader.</param>
        protected override void PrepareForClearFlashStep(IClibAccess clibAccess, IPNGLoader loader) {
            // The order matters: the board is locked only while the hardware check loop starts.
            // Any exception is rethrown unchanged; UnlockBoard runs in any case, as in the download
            // managers.
            try {
                clibAccess.UnlockProgram();
                clibAccess.LockBoard();
                loader.StartHardwareCheckLoop();
            } catch {
                throw;
            } finally {
                clibAccess.UnlockBoard();
            }
        }

        /// <summary>
        /// Returns the requested platform information.
        /// </summary>
        /// <param name="poInformation">The requested platform information.</param>
        /// <returns>The platform information.</returns>
        protected override object GetPlatformInformationInternal(PlatformInformation poInformation) {
            object returnValue = null;

            switch (poInformation) {
                case PlatformInformation.PlatformIconIndex:
                    // An icon index supplied by an associated extension wins unless it is missing
                    // or "blank", compared case-insensitively.
                    if (AssociatedExtension != null) {
                        object iconIndex = AssociatedExtension.GetPlatformInformation(PlatformInformation.PlatformIconIndex);
                        string indexValue = iconIndex as string;
                        if (indexValue != null && !indexValue.Equals("blank", StringComparison.InvariantCultureIgnoreCase)) {
                            return iconIndex;
                        }
                    }

                    if (ProcessorStateInternal == ProcessorState.ELoaded) {
                        returnValue = 7;
                    } else if (ProcessorStateInternal == ProcessorState.ERunning) {
                        returnValue = 8;
                    } else if (ProcessorStateInternal == ProcessorState.ECrashed || ProcessorStateInternal == ProcessorState.ELoading) {
                        returnValue = 4;
                    } else if (ProcessorStateInternal == ProcessorState.EOffline && Plugged) {
                        returnValue = 28;
                    } else {
                        returnValue = 0;
                    }

                    // The non-functional icon overrides every state-based icon.
                    if (!IsPlatformFunctional) {
                        returnValue = 29;
                    }
                    break;
                case PlatformInformation.PlatformTypeString:
                    returnValue = Resources.DS1006PlatformTypeString;
                    break;
                case PlatformInformation.McSystemNumber:
                    returnValue = mcSystemNumber;
                    break;
                case PlatformInformation.GigalinkNeighbors:
                    AdvancedHardwareNode<IClibPlatformAccess> processorNode =
                        HardwareTreeInternal.FindNodes(x => x.HardwareType == "ProcessorBoard")
                                            .FirstOrDefault() as AdvancedHardwareNode<IClibPlatformAccess>;
                    if (processorNode != null) {
                        IClibMcInformation mcInformation = processorNode.Source.McInformation;
                        // The Gigalink check throws when the board has neither a Gigalink module
                        // nor MC information. The message is submitted before the exception, so
                        // callers see it even if they catch it.
                        if (!(bool)processorNode.Source.GetBoardProperty("HasGigalinkModule") && mcInformation == null) {
                            BaseMessage returnMessage = BasePlatformNG.NewMessageWithModuleName(new NoGigalinkModule2(PoName), PoName);
                            MessageWrapper.Submit(returnMessage);
                            throw new PlatformMessageException(returnMessage);
                        }

                        if (mcInformation != null) {
                            // If some cores are occupied, an MCCoreOccupied message is returned
                            // instead of the neighbours. The firmware check below can still
                            // overwrite it.
                            if (mcInformation.AvailableCoreNumber != mcInformation.TotalCoreNumber) {
                                returnValue = BasePlatformNG.NewMessageWithModuleName(new MCCoreOccupied(PoName), PoName);
                            }

                            string bootFirmwareVersion = processorNode.Source.GetBootFirmwareVersion();
                            string[] firmwareValues = bootFirmwareVersion.Split('.');

                            double firmwareMajor = 0.0;
                            // Boot firmware below 2.4 is rejected. For example, "1.9" fails on the
                            // major number, "2.3" fails on the minor number, while "2.4" and "3.0"
                            // pass. A major part that cannot be parsed skips the check entirely,
                            // and so does a missing minor part when the major is 2.
                            if (firmwareValues.Count() > 0 && double.TryParse(firmwareValues[0], out firmwareMajor) && firmwareMajor <= 2) {
                                double firmwareMinor = 0.0;
                                if (firmwareMajor < 2 || (firmwareValues.Count() > 1 && double.TryParse(firmwareValues[1], out firmwareMinor) && firmwareMinor < 4)) {
                                    returnValue = BasePlatformNG.NewMessageWithModuleName(new MCOldFirmware(PoName, "2.4", bootFirmwareVersion), PoName);
                                    MessageWrapper.Submit(returnValue as BaseMessage);
                                }
                            }
                        }

                        // Neighbours are queried only if no error message has been placed in
                        // returnValue.
                        if (returnValue == null) {
                            returnValue = processorNode.Source.GetGigalinkNeighbors();
                        }
                    }
                    break;
                case PlatformInformation.ProcessorName:
                    returnValue = processorName;
                    break;
                case PlatformInformation.IsMpMember:
                    returnValue = isMpMember;
                    break;
                case PlatformInformation.FactoryFPGADetected:
                    returnValue = _factoryFPGADetected;
                    break;
                default:
                    returnValue = base.GetPlatformInformationInternal(poInformation);
                    break;
            }

            return returnValue;
        }

        /// <summary>
        /// Determines whether the desired platform information is available.
        /// </summary>
        /// <param name="poInformation">The desired platform information.</param>
        /// <returns>True if the information is available, otherwise false.</returns>
        protected override bool HasPlatformInformationInternal(PlatformInformation poInformation) {
            bool isSupported = false;
            // These cases must stay in step with the cases handled in
            // GetPlatformInformationInternal.
            switch (poInformation) {
                case PlatformInformation.FactoryFPGADetected:
                case PlatformInformation.GigalinkNeighbors:
                case PlatformInformation.IsMpMember:
                case PlatformInformation.McSystemNumber:
                case PlatformInformation.PlatformIconIndex:
                case PlatformInformation.PlatformTypeString:
                case PlatformInformation.ProcessorName:
                    isSupported = true;
                    break;
                default:
                    isSupported = base.HasPlatformInformationInternal(poInformation);
                    break;
            }

            return isSupported;
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>The display name.</value>
        protected override string DisplayNameInternal {
            get {
                return PlatformNameInternal + " [" + Resources.DS1006PlatformTypeString + "]";
            }
        }

        /// <summary>
        /// Fires the RTP loading event.
        /// </summary>
        /// <param name="e">The EventArgs which contents the completed percentage.</param>
        protected override void DownloadProgressed(RtaLoadProgressEventArgs e) {
            // mpCallRunning is set only inside a ProgressHelper scope during multiprocessor calls.
            if (!mpCallRunning) {
                base.DownloadProgressed(e);
            }
        }

        /// <summary>
        /// Loads a target application.
        /// </summary>
        /// <param name="applicationFullPath">
        /// The path (directory and file name) that points to the ASM file (or to another file, which is accepted by
        /// the current CLib of the PHS-Bus platform manager) that contains your real-time application.
        /// </param>
        /// <param name="options">Load options</param>
        /// <returns>The loaded RtAppl.</returns>
        public override IRealTimeApplication LoadRTApplication(string applicationFullPath, LoadOption options) {
            return base.LoadRTApplication(applicationFullPath, options);
        }

        /// <summary>
        /// Gets or sets the Rt application collection.
        /// </summary>
        /// <returns>An <see cref="IRealTimeApplications"/> object containing all loaded real-time applications.</returns>
        public override IRealTimeApplications RTApplications {
            get {
                return base.RTApplications;
            }

            set {
                base.RTApplications = value;
            }
        }

        /// <summary>
        /// Gets the RTApplicationFileFilter
        /// </summary>
        protected override string RTApplicationFileFilter {
            get { return Resources.FileFilterDS1006; }
        }

        /// <summary>
        /// Trigger a menu command for the the DS1006Platform.
        /// </summary>
        /// <param name="source">Originator of the menu command. Used to determine the commands state.</param>
        /// <param name="commandId">ID of the command to invoke. These are defined in the MenuCommands class.</param>
        /// <returns>Information defined by the platform object, which can be NULL.</returns>
        public override object InvokeMenuCommand(object source, int commandId) {
            object result = null;
            if (source is IHardwareNode) {
                switch (commandId) {
                    case 11:
                        IFlashManagementProvider flashProvider = FeatureManager.GetFeature("FlashManagementProvider") as IFlashManagementProvider;
                        if (flashProvider != null) {
                            flashProvider.ClearFlash(this);
                        }
                        break;
                    case 13:
                        IUpdateFirmwareProvider updateFirmwareProvider = FeatureManager.GetFeature(PlatformManagementConstants.UpdateFirmwareProvider2) as IUpdateFirmwareProvider;
                        if (updateFirmwareProvider != null) {
                            // When the board is an MP member with a parent, the firmware update
                            // runs through the parent with this board as its only child.
                            if (_parentPlatform != null) {
                                updateFirmwareProvider.UpdateFirmware(_parentPlatform, new List<IPlatformObjectBase> { this });
                            } else {
                                updateFirmwareProvider.UpdateFirmware(this);
                            }
                        }
                        break;
                    default:
                        result = base.InvokeMenuCommand(source, commandId);
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Get the menu state for the DS1006Platform.
        /// </summary>
        /// <param name="source">Originator of the menu command. Used to determine the commands state.</param>
        /// <param name="commandId">ID of the command to query the state for. These are defined in the MenuCommands class.</param>
        /// <returns>true, if the specified command should be enabled for the provided source or false otherwise.</returns>
        public override bool GetMenuItemEnabled(object source, int commandId) {
            if (source is IHardwareNode) {
                bool supportsCommand = false;
                // Command 3 is always enabled for hardware nodes. Other commands defer to the base
                // class.
                if (commandId == 3) {
                    supportsCommand = true;
                } else {
                    supportsCommand = base.GetMenuItemEnabled(source, commandId);
                }

                return supportsCommand;
            }

            return false;
        }

        #region IIOBoardSupportingPlatform implementation

        /// <summary>
        /// Gets the IO boards.
        /// </summary>
        /// <value>The IO boards.</value>
        public IEnumerable<IIOBoard> IOBoards {
            get {
                return ioPlatforms.Cast<IIOBoard>();
            }
        }
        #endregion IIOBoardSupportingPlatform implementation

        #region IMCInformation implementation

        /// <summary>
        /// Gets the current core number.
        /// </summary>
        /// <returns>The current core number of the processor within the MC system.</returns>
        public long GetCurrentCoreNumber() {
            return currentCoreNumber;
        }

        /// <summary>
        /// Returns the actual number of available cores of the processor at the time of access.
        /// </summary>
        /// <returns>The number of available cores.</returns>
        public long GetNumberOfAvailableCores() {
            return availableNoOfCores;
        }

        /// <summary>
        /// Returns the total number of available cores of the processor.
        /// </summary>
        /// <returns>The number of available cores.</returns>
        public long GetTotalNumberOfCores() {
            return totalNoOfCores;
        }

        /// <summary>
        /// Checks if a processor has a mc instance or not.
        /// </summary>
        /// <returns>True if the processor is part of a MC system, otherwise false.</returns>
        public bool InstanceIsMCDevice() {
            return isPartOfMc;
        }
        #endregion IMCInformation implementation

        #region Dispose

        /// <summary>
        /// Releases used resources if equal true, otherwise only unmanaged resources.
        /// </summary>
        /// <param name="disposing">If true "Dispose" has been called, otherwise the instance is destroyed.</param>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                List<List<int>> mc;
                if (s_mcInfo.TryGetValue(ConnectionTypeInternal, out mc)) {
                    // This port address is removed from its MC group so that a later board at the
                    // same address is not matched to a stale system. An emptied group is dropped,
                    // which shifts the index, and so the system number, of every later group in
                    // the list.
                    int selectedMc = mc.FindIndex(delegate(List<int> x) { return x.Contains(PortAddressInternal); });
                    if (selectedMc != -1) {
                        mc[selectedMc].Remove(PortAddressInternal);

                        if (mc[selectedMc].Count == 0) {
                            mc.RemoveAt(selectedMc);
                        }
                    }
                }

                DestroyIOPlatforms();

                if (automationFacade != null) {
                    ((IDisposable)automationFacade).Dispose();
                    automationFacade = null;
                }
            }
            
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region IFlashSupportingPlatform implementation

        /// <summary>
        /// Gets the flash options, that the DS1006 supports.
        /// </summary>
        /// <value>The options.</value>
        public FlashOption Options {
            get {
                return FlashOption.ClearAtChangeCrossCopy | FlashOption.ClearAtStart | FlashOption.ClearFlash;
            }
        }
        #endregion IFlashSupportingPlatform implementation

        /// <summary>
        /// Gets the board properties.
        /// </summary>
        /// <value>The names of the board properties.</value>
        protected override IEnumerable<string> BoardProperties {
            get {
                return new[] {
                                 "BusFrequency",
                                 "ProcessorType",
                                 "ProcessorFrequency",
                                 "ProcessorState",
                                 "ProcessorTemperature",
                                 "GlobalRAMSize",
                                 "L2CacheSize",
                                 "VcmModuleVersion",
                                 "ProcessorName",
                                 "ApplicationName",
                                 "ApplicationFullPath",
                                 "ApplicationBuildDate"
                             };
            }
        }
    }
}
