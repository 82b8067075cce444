/*
 * Exposes one DS1007 platform object to COM automation clients. Every explicit
 * IPmRegisteredDS1007Platform member first checks m_STAInvoker.InvokeRequired. If a switch is
 * needed, the member calls itself again through the invoker; on the STA it runs inside an
 * AutomationFlag(true) scope and forwards to the base class or to this class's public members. The
 * load path goes from LoadRealtimeApplicationControlled, which handles the application at index 0
 * and builds LoadOption flags, to LoadApplication, which runs the owner platform's steered
 * download and turns each failing DownloadResult into an exception. Processor names and node
 * properties come from the owner platform and from the first ProcessorBoard hardware node that the
 * constructor finds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.IO;
using torneTec;
using torneTec.Common;
using torneTec.Common.Automation;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandlerInterfaces;
using torneTec.DataAccessInterface;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.Internal;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.Foundation;
using torneTec.PlatformManagement.Foundation.Interfaces;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.Automation;
using torneTec.PlatformManagement.PlatformObjects.DownloadManager;
using torneTec.PlatformManagement.PlatformObjects.Messages;
using torneTec.PlatformManagement.PlatformObjects.Properties;
using torneTec.PlatformManagement.SmartPlatforms.Messages;
using torneTec.PlatformManagement.Automation.Interfaces;


namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// The DS1007Platform automation class.
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmRegisteredDS1007Platform))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public sealed class DS1007PlatformAutomation : HybridPlatformBaseAutomation, IPmRegisteredDS1007Platform
    {
        #region Member fields

        /// <summary>
        /// Object to get in touch with <b>STA</b>.
        /// </summary>
        /// <remarks>
        /// In case of a call from the user object, there is a transfer to the <b>MTA</b> and the property can be used to return to the <b>STA</b>.
        /// </remarks>
        readonly STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// Contained real-time processing units.
        /// </summary>
        DS1007ProcessingUnitsCollectionAutomation ProcessingUnits;

        /// <summary>
        /// DS1007 node.
        /// </summary>
        IHardwareNode node = null;

        #endregion Member fields

        #region Constructors

        /// <summary>
        /// Constructor for automation object.
        /// </summary>
        /// <param name="platformObject">Underlying object, encapsulated by this automation instance.</param>
        public DS1007PlatformAutomation(IPlatformObject platformObject)
            : base(platformObject)
        { 
            // The processing-unit collection is built from the same platform object. Its Count
            // later gates two calls: GetProcessorNames refuses exactly one unit, and
            // LoadRealTimeApplicationToFlash refuses two or more.
            ProcessingUnits = new DS1007ProcessingUnitsCollectionAutomation(platformObject);
            // Searches the platform's hardware tree for nodes whose HardwareType equals
            // "ProcessorBoard". The platform object has to implement IHardwareTree for FindNodes
            // to be reached.
            IEnumerable<IHardwareNode> nodes = (platformObject as IHardwareTree).FindNodes(x => x.HardwareType == "ProcessorBoard");
            if (nodes != null)
            {
                // Only the first matching node is kept and the loop breaks at once. With no match,
                // node stays null and Properties wraps a null node.
                foreach (IHardwareNode nodeHandler in nodes)
                {
                    node = nodeHandler;
                    break;
                }
            }
        }

        #endregion

        #region Automation interface

        #region Properties

        /// <summary>
        /// Off the STA, the getter calls itself through m_STAInvoker, so the same code runs again
        /// where InvokeRequired is false. There it reads base.DisplayName inside an AutomationFlag
        /// scope, which is disposed when the using block ends even if the read throws.
        /// </summary>
        string IPmRegisteredDS1007Platform.DisplayName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // no nPm here but object reference directly, because it would become called 
                    // as late bound property by clients if defined as an late bound object
                    STAInvoker.STACallWrapper<string> d = delegate() { return (this as IPmRegisteredDS1007Platform).DisplayName; };
                    return this.m_STAInvoker.Call<string>(d);
                }

                // The flag scope wraps only the forwarded call. Every other member of this
                // interface uses the same pattern.
                using (new AutomationFlag(true))
                {
                    return base.DisplayName;
                }
            }
        }

        IPmIOPlatforms IPmRegisteredDS1007Platform.IOPlatforms
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmIOPlatforms> d = delegate() { return (this as IPmRegisteredDS1007Platform).IOPlatforms; };
                    return m_STAInvoker.Call(d);
                }
                using (new AutomationFlag(true))
                {
                    return base.IOPlatforms;
                }
            }
        }

        bool IPmRegisteredDS1007Platform.IsAssignable
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<bool> d = delegate() { return (this as IPmRegisteredDS1007Platform).IsAssignable; };
                    return m_STAInvoker.Call(d);
                }
                using (new AutomationFlag(true))
                {
                    return base.IsAssignable;
                }
            }
        }

        /// <summary>
        /// Returns the collection created in the constructor, not a fresh one, so all clients of
        /// this automation object share one instance.
        /// </summary>
        IPmPlatformsCollection IPmRegisteredDS1007Platform.ProcessingUnits
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // no nPm here but object reference directly, because it would become called 
                    // as late bound property by clients if defined as an late bound object
                    STAInvoker.STACallWrapper<IPmPlatformsCollection> d = delegate() { return (this as IPmRegisteredDS1007Platform).ProcessingUnits; };
                    return m_STAInvoker.Call(d);
                }

                using (new AutomationFlag(true))
                {
                    // this.ProcessingUnits means the private field, not this property. An explicit
                    // interface member can only be reached through an interface reference, so
                    // there is no recursion.
                    return this.ProcessingUnits;
                }
            }
        }

        /// <summary>
        /// Forwards to the public Properties property below, which builds a new collection on every
        /// read.
        /// </summary>
        IPmProperties IPmRegisteredDS1007Platform.Properties
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmProperties> d = delegate() { return (this as IPmRegisteredDS1007Platform).Properties; };
                    return m_STAInvoker.Call(d);
                }

                using (new AutomationFlag(true))
                {
                    return this.Properties;
                }
            }
        }

        IPmRealTimeApplications IPmRegisteredDS1007Platform.RealTimeApplications
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmRealTimeApplications> d = delegate() { return (this as IPmRegisteredDS1007Platform).RealTimeApplications; };
                    return m_STAInvoker.Call(d);
                }
                using (new AutomationFlag(true))
                {
                    return base.RealTimeApplications;
                }
            }
        }

        PlatformType IPmRegisteredDS1007Platform.Type
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<PlatformType> d = delegate() { return (this as IPmRegisteredDS1007Platform).Type; };
                    return m_STAInvoker.Call(d);
                }

                using (new AutomationFlag(true))
                {
                    return base.Type;
                }
            }
        }

        string IPmRegisteredDS1007Platform.UniqueName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> d = delegate() { return (this as IPmRegisteredDS1007Platform).UniqueName; };
                    return m_STAInvoker.Call(d);
                }
                using (new AutomationFlag(true))
                {
                    return base.UniqueName;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The argument travels with the call. The delegate takes it as its parameter and
        /// m_STAInvoker.Call hands the captured value across; on the STA the call then takes the
        /// direct path.
        /// </summary>
        bool IPmRegisteredDS1007Platform.ApplyProcessorNames(IPmPlatformProcessorNames ProcessorNamesCollection)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<bool, IPmPlatformProcessorNames> d = delegate(IPmPlatformProcessorNames ProcessorNamesCollection1)
                {
                    return (this as IPmRegisteredDS1007Platform).ApplyProcessorNames(ProcessorNamesCollection1);
                };
                return m_STAInvoker.Call(d, ProcessorNamesCollection);
            }

            using (new AutomationFlag(true))
            {
                // The unqualified call binds to the public class method ApplyProcessorNames, not
                // back to this explicit member.
                return ApplyProcessorNames(ProcessorNamesCollection);
            }
        }
                
        /// <summary>
        /// Members without a result use STACallWrapperVoid and an else branch, because there is no
        /// value to return from the STA call.
        /// </summary>
        void IPmRegisteredDS1007Platform.ClearCompleteFlash()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid d = delegate() { (this as IPmRegisteredDS1007Platform).ClearCompleteFlash(); };
                m_STAInvoker.Call(d);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    // ClearCompleteFlash is not declared in this class, so this call resolves to
                    // an inherited member.
                    ClearCompleteFlash();
                }
            }
        }

        IPmPlatformProcessorNames IPmRegisteredDS1007Platform.GetProcessorNames()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapper<IPmPlatformProcessorNames> d = delegate() { return (this as IPmRegisteredDS1007Platform).GetProcessorNames(); };
                return m_STAInvoker.Call(d);
            }

            using (new AutomationFlag(true))
            {
                return GetProcessorNames();
            }
        }

        /// <summary>
        /// Dispatches to the override further below, which refuses multi-unit platforms before
        /// delegating to the base implementation.
        /// </summary>
        void IPmRegisteredDS1007Platform.LoadRealTimeApplicationToFlash(string ApplicationFullPath)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid<String> d = delegate(String ApplicationFullPath1) { (this as IPmRegisteredDS1007Platform).LoadRealTimeApplicationToFlash(ApplicationFullPath1); };
                m_STAInvoker.Call(d, ApplicationFullPath);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    LoadRealTimeApplicationToFlash(ApplicationFullPath);
                }
            }
        }

        /// <summary>
        /// The delegate names its parameter modelFullPath, but the value passed is the same
        /// ApplicationFullPath.
        /// </summary>
        void IPmRegisteredDS1007Platform.LoadRealtimeApplication(string ApplicationFullPath)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid<string> d = delegate(String modelFullPath) { (this as IPmRegisteredDS1007Platform).LoadRealtimeApplication(modelFullPath); };
                m_STAInvoker.Call(d, ApplicationFullPath);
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
        /// The four arguments are forwarded in order. UnloadConflictingApplication becomes the
        /// StopCurrentlyRunningApplication parameter of the override.
        /// </summary>
        void IPmRegisteredDS1007Platform.LoadRealtimeApplicationControlled(String ApplicationFullPath, Boolean UnloadConflictingApplication, Boolean StartAfterLoading, ReducedCompatibilityBehavior ReducedCompatibilityBehavior)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid<String, Boolean, Boolean, ReducedCompatibilityBehavior> d = delegate(String ApplicationFullPath1, Boolean UnloadConflictingApplication1, Boolean StartAfterLoading1, ReducedCompatibilityBehavior ReducedCompatibilityBehavior1)
                {
                    (this as IPmRegisteredDS1007Platform).LoadRealtimeApplicationControlled(ApplicationFullPath1, UnloadConflictingApplication1, StartAfterLoading1, ReducedCompatibilityBehavior1);
                };
                m_STAInvoker.Call(d, ApplicationFullPath, UnloadConflictingApplication, StartAfterLoading, ReducedCompatibilityBehavior);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    LoadRealtimeApplicationControlled(ApplicationFullPath, UnloadConflictingApplication, StartAfterLoading, ReducedCompatibilityBehavior);
                }
            }
        }

        #endregion

        #endregion

        #region Other Properties

        /// <summary>
        /// Gets the object containing the properties of the nodes of the DS1007 device.
        /// </summary>
        public IPmProperties Properties
        {
            // A new HardwareNodeBasedPropertiesCollection around the node found in the constructor
            // is created on every get, so two reads return two distinct objects.
            get
            {
                return new HardwareNodeBasedPropertiesCollection(node);
            }
        }

        #endregion

        #region Methods.

        /// <summary>
        /// Gets all processor names of the connected processing units.
        /// </summary>
        public IPmPlatformProcessorNames GetProcessorNames()
        {
            // A single processing unit is refused: Count == 1 throws. A null collection, zero
            // units, or two or more units fall through to the owner platform query.
            if (this.ProcessingUnits != null && this.ProcessingUnits.Count == 1)
            {
                throw new System.Runtime.InteropServices.COMException(PlatformObjects.Properties.Resources.COMExceptionProcessorNamesNotAvailableForSingle);
            }
            // OwnerPlatform is cast directly to IProcessorNameSupportingPlatform, so an owner
            // without that interface gives an InvalidCastException. Its names are wrapped in a
            // PlatformProcessorNamesCollection, the type ApplyProcessorNames expects back.
            return new PlatformProcessorNamesCollection(((IProcessorNameSupportingPlatform)this.OwnerPlatform).GetProcessorNames());
        }

        /// <summary>
        /// Apply the processorNames to the connected processing units CPUs.
        /// </summary>
        /// <param name="ProcessorNamesList">List of the ProcessorNames that shall be applied to the DS1007Platform object.</param>
        public bool ApplyProcessorNames(IPmPlatformProcessorNames ProcessorNamesList)
        {
            // Do not allow that the user can call this function improperly.
            if (ProcessorNamesList == null)
            {
                // A null list is refused before any platform state is read.
                throw new System.Runtime.InteropServices.COMException(PlatformObjects.Properties.Resources.COMExceptionProcessorNamesListEmpty);
            }
            // Names can only be applied while no real-time application exists. With one or more
            // present, the message includes the owner's PoName.
            if (this.RealTimeApplications != null && this.RealTimeApplications.Count >= 1)
            {
                throw new System.Runtime.InteropServices.COMException(string.Format(PlatformObjects.Properties.Resources.COMExceptionProcessorNamesFoundRTA, this.OwnerPlatform.PoName));
            }
            // Reads the dictionary of string keys mapped to sequences of string pairs. This
            // requires the argument to be the concrete PlatformProcessorNamesCollection, as
            // returned by GetProcessorNames.
            IDictionary<string, IEnumerable<Pair<string, string>>> tmp = (ProcessorNamesList as PlatformProcessorNamesCollection).ProcessorNames;
            // The boolean reported by the owner's SetProcessorNames is returned unchanged to the
            // COM client.
            return ((IProcessorNameSupportingPlatform)this.OwnerPlatform).SetProcessorNames(tmp);
        }

        #endregion.
        #region Internal Methods.

        /// <summary>
        /// Loads a real-time application into flash (nonvolatile) memory without erasing bootcode and user application in flash if bootcode can be preserved.
        /// </summary>
        /// <param name="applicationFullPath">Absolute path of the real-time application file.</param>
        public override void LoadRealTimeApplicationToFlash(string ApplicationFullPath)
        {
            // Loading to flash is allowed only with fewer than two known processing units. For
            // example, Count 2 throws with the platform name in the message, while Count 1 or a
            // null collection continues to the base load.
            if (this!=null && (this.ProcessingUnits != null && this.ProcessingUnits.Count >= 2))
            {
                throw new System.Runtime.InteropServices.COMException(string.Format(PlatformObjects.Properties.Resources.IDS_EXCEPT_LOADTOFLASH_NOT_POSSIBLE_MP,this.OwnerPlatform.PoName));
            }
            base.LoadRealTimeApplicationToFlash(ApplicationFullPath);
        }

        /// <summary>
        /// Loads a file into a platform using given options.
        /// </summary>
        /// <param name="ApplicationFullPath">Full path of the real-time application file.</param>
        /// <param name="options">Additional options for loading a real-time application.</param>
        protected override void LoadApplication(string ApplicationFullPath, LoadOption options)
        {
            // Accessibility is checked before any path, file or download work starts.
            base.ThrowIfNotAccessible();

            // The owner must support steered downloads; otherwise a NotSupportedException without
            // a message is thrown.
            ISteeredDownloadSupportingPlatform platform = base.OwnerPlatform as ISteeredDownloadSupportingPlatform;
            if (platform == null)
            {
                throw new System.NotSupportedException();
            }

            // Resolves the given path through BasePlatformNG. A null or empty result is reported
            // as an invalid application.
            ApplicationFullPath = BasePlatformNG.GetFullApplicationPath(ApplicationFullPath);
            if (string.IsNullOrEmpty(ApplicationFullPath))
            {
                throw new System.Runtime.InteropServices.COMException(PlatformObjects.Properties.Resources.MessageInvalidApplication);
            }

            // Existence is checked on the resolved path, so the not-found message shows that
            // resolved path.
            if (!File.Exists(ApplicationFullPath))
            {
                throw new System.Runtime.InteropServices.COMException(string.Format(PlatformObjects.Properties.Resources.MessageApplicationNotFound, ApplicationFullPath));
            }
            // Opens a message context carrying an InfoLoadingApplication for this path and
            // platform. It spans the download and the result mapping, and is disposed even when
            // one of the exceptions below escapes.
            using (((((this.OwnerPlatform as BasePlatform)).MessageWrapper)).CreateContext(new InfoLoadingApplication(ApplicationFullPath, base.OwnerPlatform.PoName)))
            {
                IRealTimeApplication rtApp;
                // isPFP records whether the owner reports further processing for CreateSDF work.
                // Later it only chooses the message for Cancel and Error results.
                bool isPFP = false; //PlatformFurtherProcessing
                AutomationDownloadSteerer2 steerer = null;

                // The further-processing query runs only for owners implementing
                // IPlatformFurtherProcessing. Each branch builds the steerer from the owner's
                // MessageWrapper and the caller's options.
                if (this.OwnerPlatform != null && this.OwnerPlatform is IPlatformFurtherProcessing)
                {
                    isPFP = ( this.OwnerPlatform as IPlatformFurtherProcessing).PlatformFurtherProcessing(SubsequentWorkId.CreateSDF);
                    if (isPFP)
                    {
                        steerer = new AutomationDownloadSteerer2(((this.OwnerPlatform as BasePlatform)).MessageWrapper, options);
                    }
                    else
                    {
                        steerer = new AutomationDownloadSteerer2(((this.OwnerPlatform as BasePlatform)).MessageWrapper, options);
                    }
                }
                else
                {
                    steerer = new AutomationDownloadSteerer2(((this.OwnerPlatform as BasePlatform)).MessageWrapper, options);
                }
                // The steerer gets the owner's name and a functor that returns the owner platform
                // whatever name is passed to it.
                steerer.PlatformName = this.OwnerPlatform.PoName;
                steerer.PlatformObjectGetterFunctor = (string name) => { return this.OwnerPlatform; };

                // The download is delegated to the owner platform, and only the returned
                // DownloadResult is inspected afterwards.
                DownloadResult result = (base.OwnerPlatform as ISteeredDownloadSupportingPlatform).LoadRealTimeApplication(ApplicationFullPath, steerer, out rtApp);

                // Success ends the method normally. A result not matched by the branches below
                // also ends it without an exception.
                if (result != DownloadResult.Success)
                {
                    // InappropriateModel throws the already-loaded message only when neither
                    // OptimizeImages nor DontStart is set. LoadRealtimeApplicationControlled
                    // always adds OptimizeImages, so on that path this result never throws;
                    // options equal to LoadOption.None would throw.
                    if (result == DownloadResult.InappropriateModel) // ApplicationAlreadyLoaded
                    {
                        if (((options & LoadOption.OptimizeImages) != LoadOption.OptimizeImages) && ((options & LoadOption.DontStart) != LoadOption.DontStart))
                        {
                            throw new System.Runtime.InteropServices.COMException(PlatformObjects.Properties.Resources.MessageApplicationAlreadyLoaded);
                        }
                    }
                    else if (result == DownloadResult.Cancel)
                    {
                        // When further processing was reported, Cancel gives the
                        // no-processor-names message instead of the plain cancel message.
                        if (isPFP)
                        {
                            throw new System.Runtime.InteropServices.COMException(PlatformObjects.Properties.Resources.MessageLoadingFailedNoProcessorNames);
                        }
                        else
                        {
                            throw new System.Runtime.InteropServices.COMException(PlatformObjects.Properties.Resources.MessageLoadingCanceled);
                        }
                    }
                    else if (result == DownloadResult.Aborted)
                    {
                        throw new System.Runtime.InteropServices.COMException(PlatformObjects.Properties.Resources.MessageLoadingAborted);
                    }
                    else if (result == DownloadResult.Error)
                    {
                        // Error follows the same rule as Cancel: with isPFP it reports missing
                        // processor names, otherwise a generic loading failure.
                        if (isPFP)
                        {
                            throw new System.Runtime.InteropServices.COMException(PlatformObjects.Properties.Resources.MessageLoadingFailedNoProcessorNames);
                        }
                        else
                        {
                            throw new System.Runtime.InteropServices.COMException(PlatformObjects.Properties.Resources.MessageLoadingFailed);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads a real-time application, contains a flow control concept for some additional parameters of the real-time application download.
        /// </summary>
        /// <param name="ApplicationFullPath">The full path of the real-time application to be downloaded.</param>
        /// <param name="StopCurrentlyRunningApplication">If an application is already running, it will be stopped.</param>
        /// <param name="StartAfterLoading">If set the application will be running after the download.</param>
        /// <param name="ReducedCompatibilityBehavior">
        /// Describes the kind of reduced compatibility requirement to the platform.
        /// Also used as a representation of the load target.
        /// </param>
        public override void LoadRealtimeApplicationControlled(string ApplicationFullPath, bool StopCurrentlyRunningApplication, bool StartAfterLoading, ReducedCompatibilityBehavior ReducedCompatibilityBehavior)
        {
            // The same accessibility gate as in LoadApplication runs first, so no running
            // application is stopped on an inaccessible platform.
            base.ThrowIfNotAccessible();

            // The raw path is checked here without resolution. A null, empty or missing file gives
            // an ArgumentException, not the COMException used in LoadApplication.
            if (string.IsNullOrEmpty(ApplicationFullPath) || !File.Exists(ApplicationFullPath))
            {
                throw new System.ArgumentException();
            }
            // Values that IsValidEnumValue does not accept for ReducedCompatibilityBehavior are
            // refused with an out-of-range message.
            if (!this.IsValidEnumValue(typeof(ReducedCompatibilityBehavior), ReducedCompatibilityBehavior))
            {
                throw new ArgumentException(PlatformObjects.Properties.Resources.IDS_EXCEPT_PROP_ARGUMENT_OUT_OF_RANGE);
            }

            LoadOption loadOptions = LoadOption.None;

            // Only the application at index 0 is considered. An entry that is not
            // IControllableRealTimeApplication2 counts as no running application.
            var runningApplication = this.GetRTA(0) as IControllableRealTimeApplication2;
            // When stopping is requested, any running application is stopped and then unloaded
            // before the download. DontStart is added even when there was nothing to stop.
            if (StopCurrentlyRunningApplication)
            {
                if (runningApplication != null)
                {
                    // If the owner reports further processing for CreateSDF, the running
                    // application is left untouched and the load fails with the no-processor-names
                    // message.
                    if ((this.OwnerPlatform != null && this.OwnerPlatform is IPlatformFurtherProcessing))
                    {
                        if ((this.OwnerPlatform as IPlatformFurtherProcessing).PlatformFurtherProcessing(SubsequentWorkId.CreateSDF))
                        {
                            throw new System.Runtime.InteropServices.COMException(PlatformObjects.Properties.Resources.MessageLoadingFailedNoProcessorNames);
                        }
                        else
                        {
                            // Stop comes before Unload in both branches, so the application is no
                            // longer running when it is removed.
                            runningApplication.Stop();
                            runningApplication.Unload();
                        }
                    }
                    else
                    {
                        runningApplication.Stop();
                        runningApplication.Unload();
                    }
                }
                loadOptions |= LoadOption.DontStart;
            }
            else if (runningApplication != null)
            {
                // An application at index 0 without a stop request raises
                // InvalidOperationException, so the caller must opt in to replacing it.
                throw new System.InvalidOperationException();
            }

            // The platform provides an own load option for the case in which the real-time application should be started.
            if (StartAfterLoading)
            {
                // Both bits can end up set together. For example, stop=true and start=true give
                // DontStart | StartApplication, and the download steerer receives both.
                loadOptions |= LoadOption.StartApplication;
            }

            // ReducedPlatformValidation takes priority: if both it and Bypass are set, only
            // IgnoreModel is added.
            if (ReducedCompatibilityBehavior.HasFlag(ReducedCompatibilityBehavior.ReducedPlatformValidation))
            {
                loadOptions |= LoadOption.IgnoreModel;
            }
            else if (ReducedCompatibilityBehavior.HasFlag(ReducedCompatibilityBehavior.Bypass))
            {
                loadOptions |= LoadOption.Bypass;
            }

            // OptimizeImages is added on every call, which also keeps LoadApplication from
            // throwing on an InappropriateModel result.
            loadOptions |= LoadOption.OptimizeImages;
            // Virtual call to the LoadApplication override above, which performs the resolution,
            // the download and the result mapping.
            this.LoadApplication(ApplicationFullPath, loadOptions);
        }

        #endregion

        #region Private help functions

        /// <summary>
        /// Retrieves a RT application using the index
        /// </summary>
        /// <param name="index">index of the RT application to be retrieved</param>
        /// <returns>RTApplicationAutomation object (not the privately encapsulated object)</returns>
        IControllableRealTimeApplication GetRTA(int index)
        {
            // Stays null when the owner does not support real-time applications, or when the item
            // at the index is not an IControllableRealTimeApplication.
            IControllableRealTimeApplication rta = null;
            IRTApplicationSupportingPlatform platform = base.OwnerPlatform as IRTApplicationSupportingPlatform;
            if (platform != null)
            {
                // The item is converted with as, so a wrong type yields null rather than an
                // exception. What an out-of-range index does depends on the RTApplications
                // collection.
                rta = platform.RTApplications.Item(index) as IControllableRealTimeApplication;
            }
            return rta;
        }

        #endregion Private help functions
    }
}
