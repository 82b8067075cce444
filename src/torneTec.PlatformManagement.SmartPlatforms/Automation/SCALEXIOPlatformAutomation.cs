/*
 * Exposes a SCALEXIO platform object to COM automation clients through
 * IPmRegisteredSCALEXIOPlatform. The constructor keeps the platform object and the first hardware
 * node of type "ProcessorBoard". Properties reads from that stored node, while IOUnits searches
 * the hardware tree again on every read. The public members mostly check accessibility and then
 * hand the work to AutomationHelper or the base class. The explicit interface members, reached by
 * COM clients through the default interface, first ask m_STAInvoker whether the call must be
 * marshalled and, if so, re-enter themselves through it; otherwise they run the public member or
 * base member inside an AutomationFlag scope.
 */
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.Automation;
using torneTec.PlatformManagement.PlatformObjects.HardwareNodes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// Represents a SCALEXIO platform in order to allow the automation clients to manage the platform.
    /// </summary>
    [ComVisible(true), ComDefaultInterface(typeof(IPmRegisteredSCALEXIOPlatform)), ClassInterface(ClassInterfaceType.AutoDispatch)]
    public sealed class SCALEXIOPlatformAutomation : BasePlatformNGAutomation, IPmRegisteredSCALEXIOPlatform
    {
        /// <summary>
        /// Platform object given to the constructor; set only when that argument is non-null and
        /// used as the source for ProcessingUnits.
        /// </summary>
        IPlatformObject parent;
        /// <summary>
        /// First "ProcessorBoard" node found at construction; stays null when the platform object
        /// is null or the search yields no node.
        /// </summary>
        IHardwareNode node;

        public SCALEXIOPlatformAutomation(IPlatformObject platformObject)
            : base(platformObject)
        {
            if (platformObject != null)
            {
                parent = platformObject;
                // The search can return several processor boards; only the first is kept, by the
                // loop below.
                IEnumerable<IHardwareNode> processorNodes = (platformObject as IHardwareTree).FindNodes(x => x.HardwareType == "ProcessorBoard");
                if (processorNodes != null)
                {
                    // Taking the first element and breaking works like FirstOrDefault, but runs
                    // only after the null check on the search result.
                    foreach (var item in processorNodes)
                    {
                        node = item;
                        break;
                    }
                }
            }
        }

        public IPmProperties Properties
        {
            get
            {
                // A new wrapper is built on each read around the node captured at construction, so
                // boards added later are not seen here.
                return new HardwareNodeBasedPropertiesCollection(node);
            }
        }

        public IPmRealTimeApplications RealTimeApplications
        {
            get
            {
                ThrowIfNotAccessible();
                // A fresh collection is built on every read, based on the current OwnerPlatform.
                return new SmartRealTimeApplicationsControlCollectionAutomation(OwnerPlatform);
            }
        }

        /// <summary>
        /// Gets its result by casting OwnerPlatform to IRTApplicationSupportingPlatform and its
        /// RTApplications to IControllableRealTimeApplication; either failed cast yields null.
        /// </summary>
        private IControllableRealTimeApplication GetRTA(int index)
        {
            IControllableRealTimeApplication result = null;
            IRTApplicationSupportingPlatform controllableapp = OwnerPlatform as IRTApplicationSupportingPlatform;
            if (controllableapp != null)
            {
                result = controllableapp.RTApplications as IControllableRealTimeApplication;
            }
            return result;
        }

        public override void ClearCompleteFlash()
        {
            ThrowIfNotAccessible();
            // The lambda makes the helper call the base-class implementation; passing this
            // override instead would make the helper re-enter it.
            AutomationHelper.ClearCompleteFlash(OwnerPlatform, () => base.ClearCompleteFlash());
        }

        public override void LoadRealTimeApplicationToFlash(string ApplicationFullPath)
        {
            ThrowIfNotAccessible();
            // As with flash clearing, the lambda routes the helper to the base implementation and
            // so avoids re-entering this override.
            AutomationHelper.LoadRealTimeApplicationToFlash(ApplicationFullPath, OwnerPlatform, path => base.LoadRealTimeApplicationToFlash(path));
        }

        /// <summary>
        /// Loads application to the platform using an extension of LoadOptions.
        /// </summary>
        public void LoadRealtimeApplicationControlled(string ApplicationFullPath, bool UnloadConflictingApplication, bool StartAfterLoading, ReducedCompatibilityBehavior ReducedCompatibilityBehavior)
        {
            ThrowIfNotAccessible();
            // IsValidEnumValue and LoadApplication are handed to the helper as delegates, so the
            // helper runs the enum check and the actual load.
            AutomationHelper.LoadRealtimeApplicationControlled(ApplicationFullPath, UnloadConflictingApplication, StartAfterLoading, ReducedCompatibilityBehavior, IsValidEnumValue, (path, loadOption) => LoadApplication(path, loadOption));
        }

        public PlugState PlugState
        {
            get
            {
                // An owner that is not a BasePlatformNG always reports Unplugged; otherwise its
                // Plugged flag picks the state.
                BasePlatformNG platform = OwnerPlatform as BasePlatformNG;
                if (platform != null)
                {
                    return (platform.Plugged ? PlugState.Plugged : PlugState.Unplugged);
                }
                else
                { return PlugState.Unplugged; }
            }
        }

        /// <summary>
        /// Retrieves the IO Units available on the platform.
        /// </summary>
        public IPmUnits IOUnits
        {
            get
            {
                // Searches the tree on each read; the first processor board is used only if it is
                // a SmartHardwareNode, else the property returns null.
                var processor = ((IHardwareTree)OwnerPlatform).FindNodes(x => x.HardwareType == "ProcessorBoard").FirstOrDefault() as SmartHardwareNode;
                if (processor != null)
                {
                    return new SCALEXIOUnits(processor) as IPmUnits;
                }
                return null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each instance owns its invoker; every explicit interface member asks it whether the call
        /// must be marshalled and, if so, runs the call through it.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        public IPmPlatformsCollection ProcessingUnits
        {
            get
            {
                // Uses the stored constructor argument, not OwnerPlatform, and builds a new
                // collection on every read.
                return new SCALEXIOProcessingUnitsCollectionAutomation(parent);
            }
        }

        public void InitializeHardwareConfiguration(string htfxFilePath)
        {
            ThrowIfNotAccessible();
            AutomationHelper.InitializeHardwareConfiguration(OwnerPlatform, htfxFilePath);
        }

        /// <summary>
        /// The cast to the interface is needed because an explicit implementation can only be
        /// reached through the interface; the lambda re-enters this same member, so the real work
        /// happens in the non-marshalled path on whatever thread Call uses.
        /// </summary>
        string IPmRegisteredSCALEXIOPlatform.DisplayName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var method = new STAInvoker.STACallWrapper<string>(() => ((IPmRegisteredSCALEXIOPlatform)this).DisplayName);
                    return m_STAInvoker.Call<string>(method);
                }
                // The using block keeps the AutomationFlag set while the value is read and
                // disposes it when the member returns or throws.
                using (AutomationFlag af = new AutomationFlag(true))
                {
                    // This class has no DisplayName of its own, so the inherited one supplies the
                    // value.
                    return base.DisplayName;
                }
            }
        }

        IPmIOPlatforms IPmRegisteredSCALEXIOPlatform.IOPlatforms
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var method = new STAInvoker.STACallWrapper<IPmIOPlatforms>(() => ((IPmRegisteredSCALEXIOPlatform)this).IOPlatforms);
                    return m_STAInvoker.Call<IPmIOPlatforms>(method);
                }
                using (AutomationFlag af = new AutomationFlag(true))
                {
                    // The inherited IOPlatforms supplies the value, since this class defines none.
                    return base.IOPlatforms;
                }
            }
        }

        IPmUnits IPmRegisteredSCALEXIOPlatform.IOUnits
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var method = new STAInvoker.STACallWrapper<IPmUnits>(() => ((IPmRegisteredSCALEXIOPlatform)this).IOUnits);
                    return m_STAInvoker.Call<IPmUnits>(method);
                }
                using (AutomationFlag af = new AutomationFlag(true))
                {
                    // The simple name resolves to the public IOUnits property, not this explicit
                    // member, so there is no recursion.
                    return IOUnits;
                }
            }
        }

        bool IPmRegisteredSCALEXIOPlatform.IsAssignable
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var method = new STAInvoker.STACallWrapper<bool>(() => ((IPmRegisteredSCALEXIOPlatform)this).IsAssignable);
                    return m_STAInvoker.Call<bool>(method);
                }
                using (AutomationFlag af = new AutomationFlag(true))
                {
                    return base.IsAssignable;
                }
            }
        }

        IPmPlatformsCollection IPmRegisteredSCALEXIOPlatform.ProcessingUnits
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var method = new STAInvoker.STACallWrapper<IPmPlatformsCollection>(() => ((IPmRegisteredSCALEXIOPlatform)this).ProcessingUnits);
                    return m_STAInvoker.Call<IPmPlatformsCollection>(method);
                }
                using (AutomationFlag af = new AutomationFlag(true))
                {
                    // Resolves to the public ProcessingUnits property, which builds the collection
                    // from the stored platform object.
                    return ProcessingUnits;
                }
            }
        }

        IPmProperties IPmRegisteredSCALEXIOPlatform.Properties
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var method = new STAInvoker.STACallWrapper<IPmProperties>(() => ((IPmRegisteredSCALEXIOPlatform)this).Properties);
                    return m_STAInvoker.Call<IPmProperties>(method);
                }
                using (AutomationFlag af = new AutomationFlag(true))
                {
                    // Resolves to the public Properties property, which wraps the processor node
                    // stored at construction.
                    return Properties;
                }
            }
        }

        IPmRealTimeApplications IPmRegisteredSCALEXIOPlatform.RealTimeApplications
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var method = new STAInvoker.STACallWrapper<IPmRealTimeApplications>(() => ((IPmRegisteredSCALEXIOPlatform)this).RealTimeApplications);
                    return m_STAInvoker.Call<IPmRealTimeApplications>(method);
                }
                using (AutomationFlag af = new AutomationFlag(true))
                {
                    // Resolves to the public RealTimeApplications property, which throws first
                    // when the platform is not accessible.
                    return RealTimeApplications;
                }
            }
        }

        PlatformType IPmRegisteredSCALEXIOPlatform.Type
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var method = new STAInvoker.STACallWrapper<PlatformType>(() => ((IPmRegisteredSCALEXIOPlatform)this).Type);
                    return m_STAInvoker.Call<PlatformType>(method);
                }
                using (AutomationFlag af = new AutomationFlag(true))
                {
                    // Type and UniqueName come straight from the base class, as they have no
                    // override here.
                    return base.Type;
                }
            }
        }

        string IPmRegisteredSCALEXIOPlatform.UniqueName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    var method = new STAInvoker.STACallWrapper<string>(() => ((IPmRegisteredSCALEXIOPlatform)this).UniqueName);
                    return m_STAInvoker.Call<string>(method);
                }
                using (AutomationFlag af = new AutomationFlag(true))
                {
                    return base.UniqueName;
                }
            }
        }

        void IPmRegisteredSCALEXIOPlatform.ClearCompleteFlash()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // Void members use the STACallWrapperVoid form; the return after Call keeps the
                // work from running a second time on the calling thread.
                var method = new STAInvoker.STACallWrapperVoid(() => ((IPmRegisteredSCALEXIOPlatform)this).ClearCompleteFlash());
                m_STAInvoker.Call(method);
                return;
            }
            using (AutomationFlag af = new AutomationFlag(true))
            {
                // Calls the public override, which checks accessibility and then hands the work to
                // AutomationHelper.
                ClearCompleteFlash();
            }
        }

        void IPmRegisteredSCALEXIOPlatform.InitializeHardwareConfiguration(string HtfxFilePath)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // The path is passed as an argument to Call and reaches the lambda as its
                // parameter, rather than being captured.
                var method = new STAInvoker.STACallWrapperVoid<string>(path => ((IPmRegisteredSCALEXIOPlatform)this).InitializeHardwareConfiguration(path));
                m_STAInvoker.Call<string>(method, HtfxFilePath);
                return;
            }
            using (AutomationFlag af = new AutomationFlag(true))
            {
                // Resolves to the public method, which checks accessibility before handing the
                // htfx path to AutomationHelper.
                InitializeHardwareConfiguration(HtfxFilePath);
            }
        }

        void IPmRegisteredSCALEXIOPlatform.LoadRealTimeApplicationToFlash(string ApplicationFullPath)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                var method = new STAInvoker.STACallWrapperVoid<string>(path => ((IPmRegisteredSCALEXIOPlatform)this).LoadRealTimeApplicationToFlash(path));
                m_STAInvoker.Call<string>(method, ApplicationFullPath);
                return;
            }
            using (AutomationFlag af = new AutomationFlag(true))
            {
                LoadRealTimeApplicationToFlash(ApplicationFullPath);
            }
        }

        void IPmRegisteredSCALEXIOPlatform.LoadRealtimeApplication(string ApplicationFullPath)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                var method = new STAInvoker.STACallWrapperVoid<string>(path => ((IPmRegisteredSCALEXIOPlatform)this).LoadRealtimeApplication(path));
                m_STAInvoker.Call<string>(method, ApplicationFullPath);
                return;
            }
            using (AutomationFlag af = new AutomationFlag(true))
            {
                // The simple name binds to the class's non-explicit LoadRealtimeApplication, not
                // to this interface method.
                LoadRealtimeApplication(ApplicationFullPath);
            }
        }

        void IPmRegisteredSCALEXIOPlatform.LoadRealtimeApplicationControlled(string ApplicationFullPath, bool UnloadConflictingApplication, bool StartAfterLoading, ReducedCompatibilityBehavior ReducedCompatibilityBehavior)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // Uses the four-argument wrapper so that each option reaches the re-entered call
                // unchanged.
                var method = new STAInvoker.STACallWrapperVoid<string, bool, bool, ReducedCompatibilityBehavior>(
                    (path, unload, start, behavior) => ((IPmRegisteredSCALEXIOPlatform)this).LoadRealtimeApplicationControlled(path, unload, start, behavior));
                m_STAInvoker.Call<string, bool, bool, ReducedCompatibilityBehavior>(method, ApplicationFullPath, UnloadConflictingApplication, StartAfterLoading, ReducedCompatibilityBehavior);
                return;
            }
            using (AutomationFlag af = new AutomationFlag(true))
            {
                // Runs the public overload, which passes IsValidEnumValue and LoadApplication to
                // AutomationHelper.
                LoadRealtimeApplicationControlled(ApplicationFullPath, UnloadConflictingApplication, StartAfterLoading, ReducedCompatibilityBehavior);
            }
        }
    }
}
