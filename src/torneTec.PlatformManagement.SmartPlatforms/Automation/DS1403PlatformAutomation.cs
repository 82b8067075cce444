/*
 * Provides the COM automation object for a registered DS1403 platform. The constructor stores the
 * platform and keeps the first node of hardware type "ProcessorBoard", which later backs
 * Properties. Each explicit IPmRegisteredDS1403Platform member marshals through m_STAInvoker or
 * runs inside an AutomationFlag scope, then delegates to a public member. Members such as
 * DisplayName, IOPlatforms, IsAssignable, Type, UniqueName and LoadRealtimeApplication are not
 * declared in this class and resolve to the base. IOUnits, ProcessingUnits, Properties and
 * RealTimeApplications create a new wrapper object on every access. Flash, configuration and
 * controlled-load operations go through AutomationHelper, which receives base implementations or
 * inherited methods as callbacks.
 */
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects;
using torneTec.PlatformManagement.PlatformObjects.Automation;
using torneTec.PlatformManagement.PlatformObjects.PlatformHelper;
using torneTec.PlatformManagement.SmartPlatforms;
using torneTec.PlatformManagement.SmartPlatforms.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComDefaultInterface(typeof(IPmRegisteredDS1403Platform))]
    [ComVisible(true)]
    public sealed class DS1403PlatformAutomation : BasePlatformNGAutomation, IPmRegisteredDS1403Platform
    {
        #region Members

        /// <summary>
        /// Platform object from the constructor, or null if null was passed; ProcessingUnits hands
        /// it to a new collection.
        /// </summary>
        private IPlatformObject parent;
        /// <summary>
        /// First "ProcessorBoard" node found at construction, or null when there is no platform or
        /// no match. Properties passes this value on as it is.
        /// </summary>
        private IHardwareNode node;

        #endregion Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the DS1403PlatformAutomation class.
        /// </summary>
        /// <param name="platformObject">The reference to the platformObject.</param>
        public DS1403PlatformAutomation(IPlatformObject platformObject) :
            base(platformObject)
        {
            // For a null platformObject both fields stay null, though the base constructor still
            // receives the null.
            if (platformObject != null)
            {
                this.parent = platformObject;

                // The result of the as cast is dereferenced directly, so platformObject must
                // implement IHardwareTree here.
                IEnumerable<IHardwareNode> nodes = (platformObject as IHardwareTree).FindNodes(new Predicate<IHardwareNode>(x => x.HardwareType == "ProcessorBoard"));

                if (nodes != null)
                {
                    // Takes the first enumerated node and breaks, which is equivalent to
                    // FirstOrDefault. With two processor boards, only the first one returned by
                    // FindNodes is kept. The loop variable shadows the field, so "this.node" is
                    // needed for the assignment.
                    foreach (IHardwareNode node in nodes)
                    {
                        this.node = node;
                        break;
                    }
                }
            }
        }

        #endregion Constructors

        /// <summary>
        /// IPmRegisteredDS1403Platform implementation
        /// </summary>
        #region IPmRegisteredDS1403Platform Members

        string IPmRegisteredDS1403Platform.DisplayName
        {
            get
            {
                string retVal;

                // When the caller is on the wrong thread, the same explicit member is re-entered
                // through the invoker, and the read happens in the else branch of that nested
                // call.
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> f = new STAInvoker.STACallWrapper<string>(() => ((IPmRegisteredDS1403Platform)this).DisplayName);
                    retVal = m_STAInvoker.Call<string>(f);
                }
                else
                {
                    // The flag is held only for the delegated call and is disposed even if that
                    // call throws.
                    using (new AutomationFlag(true))
                    {
                        // DisplayName is not declared in this class, so this reads the base
                        // member.
                        retVal = DisplayName;
                    }
                }

                return retVal;
            }
        }

        IPmIOPlatforms IPmRegisteredDS1403Platform.IOPlatforms
        {
            get
            {
                IPmIOPlatforms retVal;

                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmIOPlatforms> f = new STAInvoker.STACallWrapper<IPmIOPlatforms>(() => ((IPmRegisteredDS1403Platform)this).IOPlatforms);
                    retVal = m_STAInvoker.Call<IPmIOPlatforms>(f);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // IOPlatforms also resolves to the base class.
                        retVal = IOPlatforms;
                    }
                }

                return retVal;
            }
        }

        IPmUnits IPmRegisteredDS1403Platform.IOUnits
        {
            get
            {
                IPmUnits retVal;

                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmUnits> f = new STAInvoker.STACallWrapper<IPmUnits>(() => ((IPmRegisteredDS1403Platform)this).IOUnits);
                    retVal = m_STAInvoker.Call<IPmUnits>(f);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // The public IOUnits searches the hardware tree again on each call.
                        retVal = IOUnits;
                    }
                }

                return retVal;
            }
        }

        bool IPmRegisteredDS1403Platform.IsAssignable
        {
            get
            {
                bool retVal;

                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<bool> f = new STAInvoker.STACallWrapper<bool>(() => ((IPmRegisteredDS1403Platform)this).IsAssignable);
                    retVal = m_STAInvoker.Call<bool>(f);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // IsAssignable, like Type and UniqueName below, is read from the base
                        // class.
                        retVal = IsAssignable;
                    }
                }

                return retVal;
            }
        }

        IPmPlatformsCollection IPmRegisteredDS1403Platform.ProcessingUnits
        {
            get
            {
                IPmPlatformsCollection retVal;

                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmPlatformsCollection> f = new STAInvoker.STACallWrapper<IPmPlatformsCollection>(() => ((IPmRegisteredDS1403Platform)this).ProcessingUnits);
                    retVal = m_STAInvoker.Call<IPmPlatformsCollection>(f);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        retVal = ProcessingUnits;
                    }
                }

                return retVal;
            }
        }

        IPmProperties IPmRegisteredDS1403Platform.Properties
        {
            get
            {
                IPmProperties retVal;

                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmProperties> f = new STAInvoker.STACallWrapper<IPmProperties>(() => ((IPmRegisteredDS1403Platform)this).Properties);
                    retVal = m_STAInvoker.Call<IPmProperties>(f);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        retVal = Properties;
                    }
                }

                return retVal;
            }
        }

        IPmRealTimeApplications IPmRegisteredDS1403Platform.RealTimeApplications
        {
            get
            {
                IPmRealTimeApplications retVal;

                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmRealTimeApplications> f = new STAInvoker.STACallWrapper<IPmRealTimeApplications>(() => ((IPmRegisteredDS1403Platform)this).RealTimeApplications);
                    retVal = m_STAInvoker.Call<IPmRealTimeApplications>(f);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        retVal = RealTimeApplications;
                    }
                }

                return retVal;
            }
        }

        PlatformType IPmRegisteredDS1403Platform.Type
        {
            get
            {
                PlatformType retVal;

                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<PlatformType> f = new STAInvoker.STACallWrapper<PlatformType>(() => ((IPmRegisteredDS1403Platform)this).Type);
                    retVal = m_STAInvoker.Call<PlatformType>(f);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        retVal = Type;
                    }
                }

                return retVal;
            }
        }

        string IPmRegisteredDS1403Platform.UniqueName
        {
            get
            {
                string retVal;

                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> f = new STAInvoker.STACallWrapper<string>(() => ((IPmRegisteredDS1403Platform)this).UniqueName);
                    retVal = m_STAInvoker.Call<string>(f);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        retVal = UniqueName;
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Calls the public override, which in turn hands the base implementation to
        /// AutomationHelper.
        /// </summary>
        void IPmRegisteredDS1403Platform.ClearCompleteFlash()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid f = new STAInvoker.STACallWrapperVoid(() => ((IPmRegisteredDS1403Platform)this).ClearCompleteFlash());
                m_STAInvoker.Call(f);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    ClearCompleteFlash();
                }
            }
        }

        void IPmRegisteredDS1403Platform.InitializeHardwareConfiguration(string HtfxFilePath)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // The path is passed through Call and arrives as the lambda parameter.
                STAInvoker.STACallWrapperVoid<string> f = new STAInvoker.STACallWrapperVoid<string>(path => ((IPmRegisteredDS1403Platform)this).InitializeHardwareConfiguration(path));
                m_STAInvoker.Call(f, HtfxFilePath);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    InitializeHardwareConfiguration(HtfxFilePath);
                }
            }
        }

        void IPmRegisteredDS1403Platform.LoadRealTimeApplicationToFlash(string ApplicationFullPath)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid<string> f = new STAInvoker.STACallWrapperVoid<string>(path => ((IPmRegisteredDS1403Platform)this).LoadRealTimeApplicationToFlash(path));
                m_STAInvoker.Call(f, ApplicationFullPath);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    LoadRealTimeApplicationToFlash(ApplicationFullPath);
                }
            }
        }

        void IPmRegisteredDS1403Platform.LoadRealtimeApplication(string ApplicationFullPath)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid<string> f = new STAInvoker.STACallWrapperVoid<string>(path => ((IPmRegisteredDS1403Platform)this).LoadRealtimeApplication(path));
                m_STAInvoker.Call(f, ApplicationFullPath);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    // LoadRealtimeApplication is not declared here, so the base method runs.
                    LoadRealtimeApplication(ApplicationFullPath);
                }
            }
        }

        void IPmRegisteredDS1403Platform.LoadRealtimeApplicationControlled(string ApplicationFullPath, bool UnloadConflictingApplication, bool StartAfterLoading, ReducedCompatibilityBehavior ReducedCompatibilityBehavior)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // The four-argument wrapper forwards every argument unchanged through the invoker.
                STAInvoker.STACallWrapperVoid<string, bool, bool, ReducedCompatibilityBehavior> f = new STAInvoker.STACallWrapperVoid<string, bool, bool, ReducedCompatibilityBehavior>(
                    (path, unload, start, behavior) => ((IPmRegisteredDS1403Platform)this).LoadRealtimeApplicationControlled(path, unload, start, behavior));
                m_STAInvoker.Call(f, ApplicationFullPath, UnloadConflictingApplication, StartAfterLoading, ReducedCompatibilityBehavior);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    LoadRealtimeApplicationControlled(ApplicationFullPath, UnloadConflictingApplication, StartAfterLoading, ReducedCompatibilityBehavior);
                }
            }
        }

        /// <summary>
        /// One invoker per instance, initialized before the constructor body runs.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        #endregion IPmRegisteredDS1403Platform Members

        /// <summary>
        /// IIOUnits misc methods.
        /// </summary>    
        #region Methods

        /// <summary>
        /// IPmRegisteredDS1403Platform.IOUnits method.
        /// </summary>
        public torneTec.PlatformManagement.Automation.IPmUnits IOUnits
        {
            get
            {
                // The tree of OwnerPlatform is searched at call time, not the node stored by the
                // constructor. The result is null both when there is no "ProcessorBoard" node and
                // when the first match is not a SmartHardwareNode.
                PlatformObjects.HardwareNodes.SmartHardwareNode processorBoardNode = (base.OwnerPlatform as IHardwareTree).FindNodes(
                    new Predicate<IHardwareNode>(x => x.HardwareType == "ProcessorBoard")).FirstOrDefault<IHardwareNode>() as PlatformObjects.HardwareNodes.SmartHardwareNode;

                if (processorBoardNode != null)
                {
                    // A new DS1403IOUnits over the processor board is created on every access.
                    IPmUnits unit = new DS1403IOUnits(processorBoardNode);

                    return unit;
                }

                // Without a matching processor board, COM callers receive null rather than an
                // empty collection.
                return null;
            }
        }

        /// <summary>
        /// IPmRegisteredDS1403Platform.ProcessingUnits method.
        /// </summary>
        public torneTec.PlatformManagement.Automation.IPmPlatformsCollection ProcessingUnits
        {
            get
            {
                // A new collection is built from the constructor's platform object on each access,
                // with no accessibility check.
                IPmPlatformsCollection retVal = new DS1403ProcessingUnitsCollectionAutomation(this.parent);
                return retVal;
            }
        }

        /// <summary>
        /// IPmRegisteredDS1403Platform.Properties method.
        /// </summary>
        public torneTec.PlatformManagement.Automation.IPmProperties Properties
        {
            get
            {
                // Wraps the node chosen in the constructor, not the result of a new search.
                IPmProperties properties = new HardwareNodeBasedPropertiesCollection(this.node);

                return properties;
            }
        }

        /// <summary>
        /// IPmRegisteredDS1403Platform.RealTimeApplications method.
        /// </summary>
        public torneTec.PlatformManagement.Automation.IPmRealTimeApplications RealTimeApplications
        {
            get
            {
                base.ThrowIfNotAccessible();

                // A new control collection over OwnerPlatform is created on each access.
                return new SmartRealTimeApplicationsControlCollectionAutomation(base.OwnerPlatform);
            }
        }

        /// <summary>
        /// IPmRegisteredDS1403Platform.ClearCompleteFlash method.     
        /// </summary>
        public override void ClearCompleteFlash()
        {
            base.ThrowIfNotAccessible();

            // The lambda calls base.ClearCompleteFlash, not this override. Calling
            // ClearCompleteFlash() from inside it would re-enter this method and recurse.
            AutomationHelper.ClearCompleteFlash(base.OwnerPlatform, () => base.ClearCompleteFlash());
        }

        /// <summary>
        /// IPmRegisteredDS1403Platform.InitializeHardwareConfiguration method.
        /// </summary>
        public void InitializeHardwareConfiguration(string HtfxFilePath)
        {
            base.ThrowIfNotAccessible();

            // Only the owning platform and the path are passed; no base implementation is handed
            // over for this operation.
            AutomationHelper.InitializeHardwareConfiguration(base.OwnerPlatform, HtfxFilePath);
        }

        /// <summary>
        /// IPmRegisteredDS1403Platform.LoadRealtimeApplicationControlled method.
        /// <param name="ApplicationFullPath">The fullpath of the SDF file name.</param>
        /// <param name="UnloadConflictingApplication">If true already running realtime applications that prevent successful loading maybe unloaded.</param>
        /// <param name="StartAfterLoading">If true: start realtime application after loading. if false: application is only loaded and not started.</param>
        /// <param name="ReducedCompatibilityBehavior">Can be used to relax the limitations regarding potential incompatibilites between application and target - settings with impact could result in a system with malfunctioning behavior.</param>
        /// </summary>
        public void LoadRealtimeApplicationControlled(string ApplicationFullPath, bool UnloadConflictingApplication, bool StartAfterLoading, ReducedCompatibilityBehavior ReducedCompatibilityBehavior)
        {
            base.ThrowIfNotAccessible();

            // The helper receives two callbacks: enum checking goes to the base's
            // IsValidEnumValue, and the actual load goes to the inherited LoadApplication.
            AutomationHelper.LoadRealtimeApplicationControlled(ApplicationFullPath, UnloadConflictingApplication, StartAfterLoading, ReducedCompatibilityBehavior,
                            (t, o) => base.IsValidEnumValue(t, o),
                            (s, lo) => LoadApplication(s, lo));
        }

        /// <summary>
        /// IPmRegisteredDS1403Platform.LoadRealTimeApplicationToFlash method.
        /// </summary>
        public override void LoadRealTimeApplicationToFlash(string ApplicationFullPath)
        {
            base.ThrowIfNotAccessible();

            // Passes base.LoadRealTimeApplicationToFlash as the action, so the helper reaches the
            // inherited implementation instead of recursing into this override.
            AutomationHelper.LoadRealTimeApplicationToFlash(ApplicationFullPath, base.OwnerPlatform, new Action<string>((AppFullPath) => base.LoadRealTimeApplicationToFlash(AppFullPath)));
        }

        #endregion Methods
    }
}
