/*
 * Exposes a multiprocessor platform object to COM automation as one registered platform, and
 * forwards most work to the owner platform, used as MPPlatform, IMPConfiguration or BasePlatform.
 * The constructor picks the hardware node whose properties the platform reports. Flash clearing,
 * processor-name editing, topology checking and stopping the real-time application check the
 * platform state and then act on the member platforms or the owner. Each explicit
 * IPmRegisteredMultiProcessorPlatform member first moves the call onto the STA thread held in
 * m_STAInvoker when needed. On that thread it runs the matching public member inside an
 * AutomationFlag(true) scope.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using System.Runtime.InteropServices;

using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Platforms;
using torneTec.PlatformManagement.PlatformObjects.Automation;
using torneTec.PlatformManagement.Foundation.Utils;
using torneTec.PlatformManagement.Foundation.Forests;
using torneTec.PlatformManagement.Platforms.Properties;
using torneTec.PlatformManagement.Properties;

using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.InterfaceDefinitions.PlatformManagement.MPPlatformInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using TorneTec.Hbc.Data;
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.PlatformManagement.Platforms.Automation.Messages;
using PMI = torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.Common.MessageHandler.MessageWrapper;
using torneTec.PlatformManagement.Platforms.Messages;
using torneTec.Common.MessageHandlerInterfaces;
using torneTec.PlatformManagement.PHSPlatforms.Properties;
using torneTec.PlatformManagement.Automation.RcpHil.ConfigurationLibrary;
using torneTec.PlatformManagement.Automation.Planning;
using ProcessorState = torneTec.InterfaceDefinitions.PlatformManagement.ProcessorState;


namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// Implementation of the API for the automation layer of the registered multi-process platform.
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmRegisteredMultiProcessorPlatform))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class RegisteredMPPlatformAutomation : BasePlatformNGAutomation, IPmRegisteredMultiProcessorPlatform
    {
        /// <summary>
        /// The constructor for the RegisteredMPPlatformAutomation class.
        /// </summary>
        /// <param name="ownerPlatform">Reference to the owner platform.</param>
        public RegisteredMPPlatformAutomation(PMI.IPlatformObject ownerPlatform) : base(ownerPlatform)
        {
            // The tree root is the fallback node, kept when FindNodes returns null or finds no
            // MpSystem node.
            node = ((IHardwareTree)ownerPlatform).Root;

            // The hardware type is matched against "MpSystem" with an ordinal, case-sensitive
            // string comparison.
            IEnumerable<IHardwareNode> mpSystemNodes = ((IHardwareTree)ownerPlatform).FindNodes(x => x.HardwareType == "MpSystem");
            if (mpSystemNodes != null)
            {
                // Only the first match is used; the break stops the loop, so later MpSystem nodes
                // never replace it.
                foreach (IHardwareNode hwNode in mpSystemNodes)
                {
                    node = hwNode;
                    break;
                }
            }
        }
        /// <summary>
        /// The fully-qualified name of the standard string "ProcessorName".
        /// </summary>
        private const string sKey = "ProcessorName";
        /// <summary>
        /// The hardware node providing the properties of the platform.
        /// </summary>
        private IHardwareNode node;
        /// <summary>
        /// Reference to a separate STA thread.
        /// </summary>
        private STAInvoker m_STAInvoker = new torneTec.Common.Automation.STAInvoker();

        /// <summary>
        /// Collection of all available platforms of the multiprocessor platform.
        /// </summary>
        /// <value>
        /// The platforms.
        /// </value>
        public IPmPlatformsCollection Platforms
        {
            get
            {
                // A new collection object over OwnerPlatform is built on every read, so callers
                // get no cached instance and each one sees the current members.
                return new MPPlatformSimpleCollectionAutomation(OwnerPlatform);
            }
        }

        /// <summary>
        /// Collection of properties of the platform.
        /// </summary>
        /// <value>
        /// The properties.
        /// </value>
        public IPmProperties Properties
        {
            get
            {
                // The properties come from the node chosen in the constructor, which is the first
                // MpSystem node if one exists and otherwise the tree root.
                return new HardwareNodeBasedPropertiesCollection(node);
            }
        }

        /// <summary>
        /// Clears the complete internal flash memory.
        /// </summary>
        public override void ClearCompleteFlash()
        {
            // The accessibility check runs before anything else, so an inaccessible platform fails
            // before its applications are inspected.
            ThrowIfNotAccessible();

            // A single member platform with at least one real-time application blocks the whole
            // clear, and no member is touched. Every member is cast to
            // IRTApplicationSupportingPlatform for this check.
            if (((MPPlatform)OwnerPlatform).Platforms.Any(x => ((IRTApplicationSupportingPlatform)x).RTApplications.Count > 0))
            {
                throw new COMException(torneTec.PlatformManagement.PlatformObjects.Properties.Resources.MessageApplicationRunning);
            }
            else
            {
                ((MPPlatform)OwnerPlatform).VerificationHelper.VerificationEnabled = false;

                // Verification stays disabled while the members are cleared, and the finally block
                // turns it back on even if a member's clear throws.
                try
                {
                    // The filter keeps platforms that do not implement IMCInformation, MC-capable
                    // platforms that are not MC device instances, and device instances whose
                    // current core number is 0. For example, a device seen as core 0, core 1 and
                    // core 2 is cleared once, through core 0. Where is lazy, so the filter runs
                    // during the foreach inside the try.
                    IEnumerable<PMI.IPlatformObject> onlyFirstMCPlatforms = ((MPPlatform)OwnerPlatform).Platforms.Where((PMI.IPlatformObject x) =>
                    {
                        // hide additional core instances that have no own connection to the flash memory.
                        bool queryResult = false;
                        if (x is IMCInformation)
                        {
                            if (!((IMCInformation)x).InstanceIsMCDevice())
                            {
                                queryResult = true;
                            }
                            else
                            {
                                queryResult = (((IMCInformation)x).GetCurrentCoreNumber() == 0);
                            }
                        }
                        else
                        {
                            queryResult = true;
                        }
                        return queryResult;
                    }
                    );

                    // Each kept member gets a fresh automation facade built with a null hardware
                    // node, and that facade's ClearCompleteFlash runs. An exception stops the
                    // loop, so later members are not cleared.
                    foreach (PlatformObjects.BasePlatformNG platform in onlyFirstMCPlatforms)
                    {
                        ((BasePlatformNGAutomation)platform.NewFacade((IHardwareNode)null)).ClearCompleteFlash();
                    }
                }
                finally
                {
                    ((MPPlatform)OwnerPlatform).VerificationHelper.VerificationEnabled = true;
                }
            }
        }

        /// <summary>
        /// Gets the name of the processor.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public string GetProcessorName(object index)
        {
            // The empty string is returned when the owner does not implement IMPConfiguration.
            // Otherwise the untyped index goes unchanged to the owner's lookup.
            string name = string.Empty;
            IMPConfiguration mpPlatform = OwnerPlatform as IMPConfiguration;
            if (mpPlatform != null)
            {
                name = mpPlatform.GetProcessorName(index);
            }
            return name;
        }
        /// <summary>
        /// Gets a value reflecting the multi-processor type of the platform.
        /// </summary>
        /// <value>
        /// The type of the multiprocessor.
        /// </value>
        public int MultiprocessorType
        {
            get
            {
                // 0 is returned when the owner does not implement IMPConfiguration; otherwise the
                // SystemType enum value is returned as its integer.
                int multiProcessorType = 0;
                IMPConfiguration mpPlatform = OwnerPlatform as IMPConfiguration;
                if (mpPlatform != null)
                {
                    multiProcessorType = (int)mpPlatform.SystemType;
                }
                return multiProcessorType;
            }
        }

        /// <summary>
        /// Sets the name of the processor.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="processorName">Name of the processor.</param>
        public void SetProcessorName(object index, string processorName)
        {
            // The first guard refuses the edit while any member's configuration state is
            // ApplicationBuildingLoading or FreezeFirstStart, and the message names that member.
            // Because it runs first, this error wins over a null index or an invalid name.
            foreach (PMI.IPlatformObject platform in ((MPPlatform)OwnerPlatform).Platforms)
            {
                IPlatformInformation hwInfo = platform as IPlatformInformation;
                if (hwInfo != null && hwInfo.HasPlatformInformation(PlatformInformation.ConfigurationState) == true)
                {
                    Object tmp = hwInfo.GetPlatformInformation(PlatformInformation.ConfigurationState);

                    if (tmp != null && tmp is ProcessorState &&
                        ((ProcessorState)tmp == ProcessorState.ApplicationBuildingLoading || (ProcessorState)tmp == ProcessorState.FreezeFirstStart))
                    {
                        throw new COMException(String.Format(torneTec.PlatformManagement.PHSPlatforms.Properties.Resources.IDS_EDIT_PROCESSORNAME_APPLICATION_IS_RUNNING, platform.PoName));
                    }
                }
            }
            // Only a null index is rejected here; a non-null index goes on to the processor-name
            // lookup further down.
            if (index == null)
            {
                // out of range
                throw new COMException(torneTec.PlatformManagement.PHSPlatforms.Properties.Resources.IDS_INVALID_PARAM);
            }

            IPlatformObject owner = OwnerPlatform;
            // An owner with an associated extension blocks the edit completely, whatever name is
            // given.
            if (owner != null && ((MPPlatform)owner).AssociatedExtension != null)
            {
                // can not edit the processor name of the platform, because one platform is assigned
                throw new COMException(torneTec.PlatformManagement.PHSPlatforms.Properties.Resources.IDS_EDIT_PROCESSORNAME_PLATFORM_ASSIGNED);
            }

            // Null or empty input is rejected before trimming. Whitespace-only input passes this
            // check, becomes empty after trimming and is then judged by IsValidProcessorName.
            if (String.IsNullOrEmpty(processorName))
            {
                // invalid name
                throw new COMException(torneTec.PlatformManagement.PHSPlatforms.Properties.Resources.IDS_EDIT_PROCESSORNAME_INVALID_CARACTERS);
            }

            // the name can not start or end with spaces, remove
            string trimmedName = processorName.Trim();
            // The trimmed name replaces the input whenever trimming changed it. For example, "
            // CPU1 " becomes "CPU1", and "   " becomes "" (different lengths).
            if (String.IsNullOrEmpty(trimmedName) || trimmedName.Length != processorName.Length)
            {
                processorName = trimmedName;
            }

            //abort if invalid name
            if (!ProcessorNameGenerator.IsValidProcessorName(processorName))
            {
                // invalid name
                throw new COMException(string.Format(torneTec.PlatformManagement.PHSPlatforms.Properties.Resources.IDS_EDIT_PROCESSORNAME_INVALID_NAME, processorName));
            }

            // String.Equals here is ordinal and case-sensitive, so a change that only alters
            // letter case, such as "cpu1" to "CPU1", still counts as a rename.
            string formerName = GetProcessorName(index);
            bool refreshNeeded = false;
            if (!String.Equals(formerName, processorName))
            {
                // The map is keyed by each member's platform name. Its value holds one pair of the
                // "ProcessorName" key and the processor name that member should have after the
                // edit.
                IDictionary<string, IEnumerable<Pair<string, string>>> nddUpdate = new Dictionary<string, IEnumerable<Pair<string, string>>>();
                string uri = string.Empty;

                IMPConfiguration mpPlatform = OwnerPlatform as IMPConfiguration;

                if (mpPlatform != null)
                {
                    // Members are visited by position, and each iteration resets uri so that one
                    // member's platform name cannot carry over to the next.
                    for (int i = 0; i < mpPlatform.Platforms.Count; i++)
                    {
                        // A member without platform-name information keeps this empty result, but
                        // its uri stays empty too, so it adds nothing to the map.
                        IEnumerable<Pair<string, string>> result = new EmptyEnumerable<Pair<string, string>>();
                        uri = string.Empty;
                        if (((PMI.IPlatformInformation)mpPlatform.Platforms.Item(i)).HasPlatformInformation(PMI.PlatformInformation.PlatformName))
                        {
                            List<Pair<string, string>> propertiesNode = new List<Pair<string, string>>();
                            object platformName = ((PMI.IPlatformInformation)mpPlatform.Platforms.Item(i)).GetPlatformInformation(PMI.PlatformInformation.PlatformName);
                            if (platformName != null)
                            {
                                // The platform name becomes the map key through ToString.
                                uri = platformName.ToString();
                            }
                            string newProcessorName = null;

                            // The platformName variable is reused for the processor-name lookup,
                            // so it is cleared first to drop the platform-name value.
                            platformName = null;
                            string providedProcessorName = string.Empty;
                            if (((PMI.IPlatformInformation)mpPlatform.Platforms.Item(i)).HasPlatformInformation(PMI.PlatformInformation.ProcessorName))
                            {
                                platformName = ((PMI.IPlatformInformation)mpPlatform.Platforms.Item(i)).GetPlatformInformation(PMI.PlatformInformation.ProcessorName);
                                if (platformName != null)
                                {
                                    providedProcessorName = platformName.ToString();
                                }
                            }
                            // A member whose current processor name equals the former name,
                            // ignoring case, gets the new name and marks the edit as needing to be
                            // applied. Other members keep their current name in the map. For
                            // example, with former "CPU1" a member reporting "cpu1" is renamed,
                            // and every member that matches is renamed.
                            if (String.Equals(formerName, providedProcessorName, StringComparison.CurrentCultureIgnoreCase))
                            {
                                // is in properties

                                providedProcessorName = processorName;

                                refreshNeeded = true;
                            }

                            newProcessorName = providedProcessorName;

                            Pair<string, string> data = new Pair<string, string>(sKey, newProcessorName);
                            propertiesNode.Add(data);

                            result = new System.Collections.ObjectModel.Collection<Pair<string, string>>(propertiesNode);

                        }

                        // Every member that provides a platform name adds an entry; a member
                        // without one adds no entry.
                        if (!String.IsNullOrEmpty(uri))
                        {
                            // Dictionary.Add throws ArgumentException if two members report the
                            // same platform name.
                            nddUpdate.Add(uri, result);
                        }
                    }
                }

                // If no member matched the former name, nothing is applied and the method returns
                // without error.
                if (refreshNeeded)
                {
                    // The editing capability is looked up as a feature of the owner; if the
                    // feature is missing, no names are applied and no error is raised.
                    IProcessorNameEditingProvider processorNameEditingCapability = ((BasePlatform)(OwnerPlatform as BasePlatformNG)).FeatureManager.GetFeature(PlatformManagementConstants.ProcessorNameEditingProvider) as IProcessorNameEditingProvider;
                    if (processorNameEditingCapability != null)
                    {

                        ProcessorNameForest ndd = new ProcessorNameForest(OwnerPlatform, nddUpdate);

                        // A false result from the provider is reported to the caller as a
                        // duplicate processor name.
                        if (processorNameEditingCapability.ApplyProcessorNames(ndd) == false)
                        {
                            throw new COMException(torneTec.PlatformManagement.PHSPlatforms.Properties.Resources.IDS_EDIT_PROCESSORNAME_DUPLICATE_NAME);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Verifies the correct cabling of the platform.
        /// </summary>
        /// <returns>
        /// true if topology is valid, otherwise false.
        /// </returns>
        /// <exception cref="System.Runtime.InteropServices.COMException">The platform object is not connected.</exception>
        public bool IsTopologyValid()
        {
            // The IsConnected value is unboxed to bool, and a disconnected platform throws before
            // any topology work starts.
            if ((bool)((this.OwnerPlatform as IPlatformInformation).GetPlatformInformation(PlatformInformation.IsConnected)) == false)
            {
                throw new COMException(torneTec.PlatformManagement.PHSPlatforms.Properties.Resources.PlatformUnplugged);
            }
            IMPConfiguration platform = this.OwnerPlatform as IMPConfiguration;

            // The topology check is switched on only for this call, and the caller's setting is
            // put back before the result is returned.
            bool savedSetting = platform.TopologyCheckEnabled;
            platform.TopologyCheckEnabled = true;
            bool result = platform.CheckMpTopology();
            platform.TopologyCheckEnabled = savedSetting;
            return result;
        }

        /// <summary>
        /// Stops the application currently running on this platform instance (and all relevant peers)
        /// </summary>
        /// <exception cref="System.NotSupportedException">The platform does not support thisOperation.</exception>
        /// <exception cref="System.Runtime.InteropServices.COMException">
        /// </exception>
        public override void StopRTP()
        {
            // The accessibility check comes first; an owner that is not an
            // INonControllableRTApplicationSupportingPlatform then gets NotSupportedException.
            ThrowIfNotAccessible();
            INonControllableRTApplicationSupportingPlatform owner = OwnerPlatform as INonControllableRTApplicationSupportingPlatform;
            if (owner != null)
            {
                // A RecoveryStopProcessing transaction is opened on the owner's feature manager
                // and message wrapper, and the using block disposes it on every exit path,
                // including the throws below.
                using (TransactionHelperAdvanced helper = new TransactionHelperAdvanced(((OwnerPlatform as BasePlatform).FeatureManager) as ITransactionState, TransactionType.RecoveryStopProcessing, (OwnerPlatform as BasePlatform).MessageWrapper, true))
                {
                    // The message context, started with an InfoStopRtp message for the owner,
                    // gathers the messages from which GetError takes the text for any exception
                    // below.
                    using (IContext context = (OwnerPlatform as BasePlatform).MessageWrapper.CreateContext(new PlatformObjects.Messages.InfoStopRtp(OwnerPlatform.PoName)))
                    {
                        // The transaction must start for the affected platforms before the stop is
                        // tried; if it does not start, nothing is stopped.
                        if (helper.StartTransaction(GetAffectedPlatforms(), string.Empty))
                        {
                            // The owner stops without opening its own transaction, because the
                            // helper already holds one. Success finishes the transaction; failure
                            // cancels it before throwing.
                            if ((owner as MPPlatform).StopRtpTransactionless())
                            {
                                helper.FinishTransaction(GetAffectedPlatforms(), string.Empty);
                            }
                            else
                            {
                                helper.CancelTransaction(GetAffectedPlatforms(), string.Empty);
                                // Error text found in the context is preferred, and the generic
                                // stop-failure resource is used only when the context has none.
                                string error = GetError(context.ContextMessage);
                                if (error != null)
                                {
                                    throw new COMException(error);
                                }
                                else
                                {
                                    throw new COMException(torneTec.PlatformManagement.PHSPlatforms.Properties.Resources.ErrorStopRtp);
                                }
                            }
                        }
                        else
                        {
                            // A refused transaction start reports the context's error if there is
                            // one, and otherwise reports that the feature is unaccessible.
                            string error = GetError(context.ContextMessage);
                            if (error != null)
                            {
                                throw new COMException(error);
                            }
                            else
                            {
                                throw new COMException(torneTec.PlatformManagement.PlatformObjects.Properties.Resources.MessageFeatureUnaccessible);
                            }
                        }
                    }
                }
            }
            else
            {
                // Owners without this stop capability get NotSupportedException rather than a
                // COMException.
                throw new NotSupportedException();
            }
        }
        #region IPmRegisteredMultiProcessorPlatform Member
        /// <summary>
        /// Each explicit member follows one pattern. Off the STA thread, it wraps a call to itself
        /// in a delegate and runs it through m_STAInvoker, so the second pass on the STA thread
        /// takes the else branch. On the STA thread, it runs the class's public member inside an
        /// AutomationFlag(true) scope.
        /// </summary>
        ConnectionState IPmRegisteredMultiProcessorPlatform.ConnectionState
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The lambda calls this explicit property again through the interface cast, so
                    // the STA thread repeats the InvokeRequired check and then reads the value
                    // directly.
                    STAInvoker.STACallWrapper<ConnectionState> del = new torneTec.Common.Automation.STAInvoker.STACallWrapper<ConnectionState>(() => ((IPmRegisteredMultiProcessorPlatform)this).ConnectionState);
                    return m_STAInvoker.Call<ConnectionState>(del);
                }
                else
                {
                    // The AutomationFlag lives only for this read and is disposed when the getter
                    // returns, even if the read throws.
                    using (new AutomationFlag(true))
                    {
                        // this.ConnectionState resolves to the member visible on the class, not to
                        // this explicit implementation, so the call does not recurse.
                        return this.ConnectionState;
                    }
                }
            }
        }

        /// <summary>
        /// The STA-side read reaches the public MultiprocessorType, which gives 0 for owners that
        /// are not IMPConfiguration.
        /// </summary>
        int IPmRegisteredMultiProcessorPlatform.MultiprocessorType
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<int> del = new torneTec.Common.Automation.STAInvoker.STACallWrapper<int>(() => ((IPmRegisteredMultiProcessorPlatform)this).MultiprocessorType);
                    return m_STAInvoker.Call<int>(del);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return this.MultiprocessorType;
                    }
                }
            }
        }

        /// <summary>
        /// The public Platforms getter builds a new collection on every call, so each read through
        /// this interface also returns a new object, created on the STA thread.
        /// </summary>
        IPmPlatformsCollection IPmRegisteredMultiProcessorPlatform.Platforms
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmPlatformsCollection> del = new torneTec.Common.Automation.STAInvoker.STACallWrapper<IPmPlatformsCollection>(() => ((IPmRegisteredMultiProcessorPlatform)this).Platforms);
                    return m_STAInvoker.Call<IPmPlatformsCollection>(del);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return this.Platforms;
                    }
                }
            }
        }

        /// <summary>
        /// The collection returned is built over the hardware node chosen in the constructor.
        /// </summary>
        IPmProperties IPmRegisteredMultiProcessorPlatform.Properties
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmProperties> del = new torneTec.Common.Automation.STAInvoker.STACallWrapper<IPmProperties>(() => ((IPmRegisteredMultiProcessorPlatform)this).Properties);
                    return m_STAInvoker.Call<IPmProperties>(del);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return this.Properties;
                    }
                }
            }
        }

        /// <summary>
        /// The display name comes from the member visible on the class, read under the same thread
        /// and flag handling.
        /// </summary>
        string IPmRegisteredMultiProcessorPlatform.DisplayName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> del = new torneTec.Common.Automation.STAInvoker.STACallWrapper<string>(() => ((IPmRegisteredMultiProcessorPlatform)this).DisplayName);
                    return m_STAInvoker.Call<string>(del);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return this.DisplayName;
                    }
                }
            }
        }

        /// <summary>
        /// Whether the platform can be assigned is read from the member visible on the class.
        /// </summary>
        bool IPmRegisteredMultiProcessorPlatform.IsAssignable
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<bool> del = new torneTec.Common.Automation.STAInvoker.STACallWrapper<bool>(() => ((IPmRegisteredMultiProcessorPlatform)this).IsAssignable);
                    return m_STAInvoker.Call<bool>(del);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return this.IsAssignable;
                    }
                }
            }
        }

        /// <summary>
        /// The platform type is read the same way, through the member visible on the class.
        /// </summary>
        PlatformType IPmRegisteredMultiProcessorPlatform.Type
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<PlatformType> del = new torneTec.Common.Automation.STAInvoker.STACallWrapper<PlatformType>(() => ((IPmRegisteredMultiProcessorPlatform)this).Type);
                    return m_STAInvoker.Call<PlatformType>(del);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return this.Type;
                    }
                }
            }
        }

        /// <summary>
        /// The unique name is read on the STA thread inside the automation flag scope.
        /// </summary>
        string IPmRegisteredMultiProcessorPlatform.UniqueName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> del = new torneTec.Common.Automation.STAInvoker.STACallWrapper<string>(() => ((IPmRegisteredMultiProcessorPlatform)this).UniqueName);
                    return m_STAInvoker.Call<string>(del);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return this.UniqueName;
                    }
                }
            }
        }

        /// <summary>
        /// The real-time application object is fetched from the member visible on the class, under
        /// the same handling.
        /// </summary>
        IPmRealTimeApplication IPmRegisteredMultiProcessorPlatform.RealTimeApplication
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmRealTimeApplication> del = new torneTec.Common.Automation.STAInvoker.STACallWrapper<IPmRealTimeApplication>(() => ((IPmRegisteredMultiProcessorPlatform)this).RealTimeApplication);
                    return m_STAInvoker.Call<IPmRealTimeApplication>(del);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return this.RealTimeApplication;
                    }
                }
            }
        }

        /// <summary>
        /// The method group is wrapped, and Index is passed to STAInvoker as an argument, so the
        /// STA thread runs this same method with the original index.
        /// </summary>
        string IPmRegisteredMultiProcessorPlatform.GetProcessorName(object Index)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<string, object> del = new torneTec.Common.Automation.STAInvoker.STACallWrapper<string, object>(((IPmRegisteredMultiProcessorPlatform)this).GetProcessorName);
                return m_STAInvoker.Call<string, object>(del, Index);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    return this.GetProcessorName(Index);
                }
            }
        }

        /// <summary>
        /// Both arguments pass unchanged through the void wrapper, so the STA thread runs every
        /// validation step of the public SetProcessorName.
        /// </summary>
        void IPmRegisteredMultiProcessorPlatform.SetProcessorName(object Index, string ProcessorName)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid<object, string> del = new torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<object, string>(((IPmRegisteredMultiProcessorPlatform)this).SetProcessorName);
                m_STAInvoker.Call<object, string>(del, Index, ProcessorName);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    this.SetProcessorName(Index, ProcessorName);
                }
            }
        }

        /// <summary>
        /// The STA-side call reaches the public IsTopologyValid, which throws for a disconnected
        /// platform.
        /// </summary>
        bool IPmRegisteredMultiProcessorPlatform.IsTopologyValid()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<bool> del = new torneTec.Common.Automation.STAInvoker.STACallWrapper<bool>(((IPmRegisteredMultiProcessorPlatform)this).IsTopologyValid);
                return m_STAInvoker.Call<bool>(del);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    return this.IsTopologyValid();
                }
            }
        }

        /// <summary>
        /// The STA-side call reaches this class's override, which refuses to clear while any member
        /// has a real-time application.
        /// </summary>
        void IPmRegisteredMultiProcessorPlatform.ClearCompleteFlash()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid del = new torneTec.Common.Automation.STAInvoker.STACallWrapperVoid(((IPmRegisteredMultiProcessorPlatform)this).ClearCompleteFlash);
                m_STAInvoker.Call(del);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    this.ClearCompleteFlash();
                }
            }
        }

        /// <summary>
        /// The application path passes unchanged through STAInvoker to the
        /// LoadRealTimeApplicationToFlash member visible on the class.
        /// </summary>
        void IPmRegisteredMultiProcessorPlatform.LoadRealTimeApplicationToFlash(string ApplicationFullPath)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid<string> del = new torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<string>(((IPmRegisteredMultiProcessorPlatform)this).LoadRealTimeApplicationToFlash);
                m_STAInvoker.Call<string>(del, ApplicationFullPath);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    this.LoadRealTimeApplicationToFlash(ApplicationFullPath);
                }
            }
        }

        /// <summary>
        /// The path is forwarded the same way to the LoadRealtimeApplication member visible on the
        /// class.
        /// </summary>
        void IPmRegisteredMultiProcessorPlatform.LoadRealtimeApplication(string ApplicationFullPath)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid<string> del = new torneTec.Common.Automation.STAInvoker.STACallWrapperVoid<string>(((IPmRegisteredMultiProcessorPlatform)this).LoadRealtimeApplication);
                m_STAInvoker.Call<string>(del, ApplicationFullPath);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    this.LoadRealtimeApplication(ApplicationFullPath);
                }
            }
        }

        /// <summary>
        /// The STA-side call reaches this class's StopRTP override, with its transaction and its
        /// error reporting.
        /// </summary>
        void IPmRegisteredMultiProcessorPlatform.StopRTP()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid del = new torneTec.Common.Automation.STAInvoker.STACallWrapperVoid(((IPmRegisteredMultiProcessorPlatform)this).StopRTP);
                m_STAInvoker.Call(del);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    this.StopRTP();
                }
            }
        }
        #endregion

    }
}
