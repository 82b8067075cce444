/*
 * Exposes a registered DS1005 platform to COM automation clients through
 * IPmRegisteredDS1005Platform, which is the default interface of this AutoDispatch class. The
 * constructor builds board-detail, memory and inventory helpers from the platform object. It also
 * keeps the first hardware node whose type is "ProcessorBoard", which later feeds the Properties
 * collection. Every explicit interface member follows one pattern. If m_STAInvoker reports
 * InvokeRequired, the member binds a delegate to itself by name and passes it to
 * m_STAInvoker.Call. Otherwise it runs the matching public or inherited member inside an
 * AutomationFlag scope. Dispose releases the three helpers before handing on to the base class.
 */
using System;
using System.Runtime.InteropServices;
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformNG.BaseRegisteredPlatform.Automation;
using torneTec.PlatformManagement.PlatformObjects.Automation;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// A PmPlatform object is provided for each DS1005 registered platform contained by the PlatformManager's PlatformList collection.<br />
    /// Access to monitor the DS1005 and its memories is given.
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmRegisteredDS1005Platform))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public sealed class RegisteredDS1005PlatformAutomation : BasePlatformNGAutomation, IPmRegisteredDS1005Platform
    {
        /// <summary>
        /// Created with the object and shared by every explicit interface member. Each call asks it
        /// whether the call must be rerouted through Call before any work is done.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();
        /// <summary>
        /// This helper and the next two are built once in the constructor from the same platform
        /// object. The public getters return them as is, and Dispose sets them to null.
        /// </summary>
        private DS1005BoardDetails boardDetails;
        private DS1005MemoryInfo memoryInfo;
        private InventoryInformation inventoryInformation;
        /// <summary>
        /// The first hardware node of type "ProcessorBoard", or null if the tree has none. It is
        /// passed to each new Properties collection, and Dispose does not release it.
        /// </summary>
        private IHardwareNode node;

        /// <summary>
        /// Constructor
        /// </summary>
        public RegisteredDS1005PlatformAutomation(IPlatformObject ds1005Platform)
            :base(ds1005Platform)
        {
            // The helpers are created eagerly. Whether they may be read is decided later, in each
            // public getter, by ThrowIfNotAccessible.
            boardDetails = new DS1005BoardDetails(ds1005Platform);
            memoryInfo = new DS1005MemoryInfo(ds1005Platform);
            inventoryInformation = new InventoryInformation(ds1005Platform);

            const string SearchHardwareType = "ProcessorBoard";
            // Requires ds1005Platform to also implement IHardwareTree, because the as-cast result
            // is used without a null check. A null result from FindNodes itself is handled by the
            // check below.
            var nodes = (ds1005Platform as IHardwareTree).FindNodes(x => x.HardwareType == SearchHardwareType);
            if (null != nodes)
            {
                // Keeps only the first match and stops enumerating. If several processor-board
                // nodes exist, the later ones are ignored; if none exist, node stays null.
                foreach (var n in nodes)
                {
                    this.node = n;
                    break;
                }
            }

        }

        IPmDS1005BoardDetails IPmRegisteredDS1005Platform.BoardDetails
        {
            get
            {
                // Every explicit member branches the same way: the first branch reroutes the call,
                // and the other branch does the actual work.
                if (m_STAInvoker.InvokeRequired)
                {
                    // Binds a delegate to this very accessor by its interface-qualified method
                    // name, so Call re-enters it. The string must match the interface namespace
                    // and accessor name exactly, or CreateDelegate throws at run time. Renaming
                    // the property or the interface therefore means changing this string as well.
                    STAInvoker.STACallWrapper<IPmDS1005BoardDetails> stacallWrapper =(STAInvoker.STACallWrapper<global::torneTec.PlatformManagement.Automation.IPmDS1005BoardDetails> )Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<global::torneTec.PlatformManagement.Automation.IPmDS1005BoardDetails>), this, "torneTec.PlatformManagement.Automation.IPmRegisteredDS1005Platform.get_BoardDetails");
                    // Whatever Call returns goes straight back to the automation caller; no
                    // further checks are made on it here.
                    return m_STAInvoker.Call(stacallWrapper);
                }
                else
                {
                    // The using disposes the AutomationFlag as soon as the return leaves the
                    // block, and also if the getter throws.
                    using (new AutomationFlag(true))
                    {
                        // Resolves to the public BoardDetails property below, which performs the
                        // accessibility check. An explicit implementation is reachable only
                        // through the interface, so this does not recurse.
                        return this.BoardDetails;
                    }
                }
            }
        }

        torneTec.PlatformManagement.Automation.ConnectionState IPmRegisteredDS1005Platform.ConnectionState
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                   STAInvoker.STACallWrapper<global::torneTec.PlatformManagement.Automation.ConnectionState> stacallWrapper =(STAInvoker.STACallWrapper<global::torneTec.PlatformManagement.Automation.ConnectionState> )Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<global::torneTec.PlatformManagement.Automation.ConnectionState>), this, "torneTec.PlatformManagement.Automation.IPmRegisteredDS1005Platform.get_ConnectionState");
                   return this.m_STAInvoker.Call(stacallWrapper);
                }
                // There is no else here, but the early return in the rerouted branch gives the
                // same two-way split as in BoardDetails.
                using (new AutomationFlag(true))
                {
                    // Reads the inherited value directly; this class adds no accessibility check
                    // of its own here.
                    return base.ConnectionState;
                }
            }
        }

        torneTec.PlatformManagement.Automation.InterfaceConnectionType torneTec.PlatformManagement.Automation.IPmRegisteredDS1005Platform.ConnectionType
        {
            get
            {
                if (this.m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<global::torneTec.PlatformManagement.Automation.InterfaceConnectionType> stacallWrapper =(STAInvoker.STACallWrapper<global::torneTec.PlatformManagement.Automation.InterfaceConnectionType> )Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<global::torneTec.PlatformManagement.Automation.InterfaceConnectionType>), this, "torneTec.PlatformManagement.Automation.IPmRegisteredDS1005Platform.get_ConnectionType");
                    return this.m_STAInvoker.Call(stacallWrapper);
                }
                using (new AutomationFlag(true))
                {
                    // Reads the inherited value inside the flag scope, exactly like
                    // ConnectionState.
                    return base.ConnectionType;
                }
            }
        }

        IPmDS1005MemoryInfo IPmRegisteredDS1005Platform.MemoryInfo
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmDS1005MemoryInfo> stacallWrapper = (STAInvoker.STACallWrapper<global::torneTec.PlatformManagement.Automation.IPmDS1005MemoryInfo>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<global::torneTec.PlatformManagement.Automation.IPmDS1005MemoryInfo>), this, "torneTec.PlatformManagement.Automation.IPmRegisteredDS1005Platform.get_MemoryInfo");
                    return m_STAInvoker.Call(stacallWrapper);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // Goes to the public MemoryInfo below, so ThrowIfNotAccessible applies
                        // before the cached helper is returned.
                        return this.MemoryInfo;
                    }
                }
            }
        }

        string IPmRegisteredDS1005Platform.NetClient
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> stacallWrapper = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmRegisteredDS1005Platform.get_NetClient");
                    return m_STAInvoker.Call(stacallWrapper);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // This class declares no NetClient member, so this reads the inherited
                        // one.
                        return this.NetClient;
                    }
                }
            }
        }

        IPmProperties IPmRegisteredDS1005Platform.Properties
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmProperties> stacallWrapper = (STAInvoker.STACallWrapper<global::torneTec.PlatformManagement.Automation.IPmProperties>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<global::torneTec.PlatformManagement.Automation.IPmProperties>), this, "torneTec.PlatformManagement.Automation.IPmRegisteredDS1005Platform.get_Properties");
                    return m_STAInvoker.Call(stacallWrapper);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // Goes to the public Properties below, which builds a fresh collection on
                        // every read.
                        return this.Properties;
                    }
                }
            }
        }

        string IPmRegisteredDS1005Platform.DisplayName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> stacallWrapper = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmRegisteredDS1005Platform.get_DisplayName");
                    return m_STAInvoker.Call(stacallWrapper);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // Reads the inherited value; no local state is involved.
                        return base.DisplayName;
                    }
                }
            }
        }

        bool IPmRegisteredDS1005Platform.IsAssignable
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<bool> stacallWrapper = (STAInvoker.STACallWrapper<bool>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<bool>), this, "torneTec.PlatformManagement.Automation.IPmRegisteredDS1005Platform.get_IsAssignable");
                    return m_STAInvoker.Call(stacallWrapper);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // Reads the inherited value; no local state is involved.
                        return base.IsAssignable;
                    }
                }
            }
        }

        torneTec.PlatformManagement.Automation.PlatformType IPmRegisteredDS1005Platform.Type
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<global::torneTec.PlatformManagement.Automation.PlatformType> stacallWrapper =(STAInvoker.STACallWrapper<global::torneTec.PlatformManagement.Automation.PlatformType> )Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<global::torneTec.PlatformManagement.Automation.PlatformType>), this, "torneTec.PlatformManagement.Automation.IPmRegisteredDS1005Platform.get_Type");
                    return m_STAInvoker.Call(stacallWrapper);
                }
                // Same early-return shape as ConnectionState: the flag scope is reached only when
                // no rerouting was needed.
                using (new AutomationFlag(true))
                {
                    return base.Type;
                }
            }
        }

        string IPmRegisteredDS1005Platform.UniqueName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> stacallWrapper = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this, "torneTec.PlatformManagement.Automation.IPmRegisteredDS1005Platform.get_UniqueName");
                    return m_STAInvoker.Call(stacallWrapper);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // Reads the inherited value; no local state is involved.
                        return base.UniqueName;
                    }
                }
            }
        }

        torneTec.PlatformManagement.Automation.IPmRealTimeApplication IPmRegisteredDS1005Platform.RealTimeApplication
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<global::torneTec.PlatformManagement.Automation.IPmRealTimeApplication> stacallWrapper =(STAInvoker.STACallWrapper<global::torneTec.PlatformManagement.Automation.IPmRealTimeApplication> )Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<global::torneTec.PlatformManagement.Automation.IPmRealTimeApplication>), this, "torneTec.PlatformManagement.Automation.IPmRegisteredDS1005Platform.get_RealTimeApplication");
                    return m_STAInvoker.Call(stacallWrapper);
                }
                using (new AutomationFlag(true))
                {
                    // Returns the inherited object unchanged; this class keeps no copy of it.
                    return base.RealTimeApplication;
                }
            }
        }

        torneTec.PlatformManagement.Automation.IPmInventoryInformation IPmRegisteredDS1005Platform.InventoryInformation
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<global::torneTec.PlatformManagement.Automation.IPmInventoryInformation> stacallWrapper =(STAInvoker.STACallWrapper<global::torneTec.PlatformManagement.Automation.IPmInventoryInformation> )Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<global::torneTec.PlatformManagement.Automation.IPmInventoryInformation>), this, "torneTec.PlatformManagement.Automation.IPmRegisteredDS1005Platform.get_InventoryInformation");
                    return m_STAInvoker.Call(stacallWrapper);
                }
                using (new AutomationFlag(true))
                {
                    // Goes to the public InventoryInformation below, so the accessibility check
                    // applies.
                    return this.InventoryInformation;
                }
            }
        }

        torneTec.PlatformManagement.Automation.IPmIOPlatforms IPmRegisteredDS1005Platform.IOPlatforms
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<global::torneTec.PlatformManagement.Automation.IPmIOPlatforms> stacallWrapper =(STAInvoker.STACallWrapper<global::torneTec.PlatformManagement.Automation.IPmIOPlatforms> )Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<global::torneTec.PlatformManagement.Automation.IPmIOPlatforms>), this, "torneTec.PlatformManagement.Automation.IPmRegisteredDS1005Platform.get_IOPlatforms");
                    return m_STAInvoker.Call(stacallWrapper);
                }
                using (new AutomationFlag(true))
                {
                    // Returns the inherited object unchanged; this class keeps no copy of it.
                    return base.IOPlatforms;
                }
            }
        }

        void IPmRegisteredDS1005Platform.ClearCompleteFlash()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // The void delegate type is used because nothing is returned. The name string
                // follows the same exact-match rule as the getters.
                STAInvoker.STACallWrapperVoid stacallWrapper = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.PlatformManagement.Automation.IPmRegisteredDS1005Platform.ClearCompleteFlash");
                m_STAInvoker.Call(stacallWrapper);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    // Resolves to a ClearCompleteFlash member of this class or its base, not to
                    // this explicit implementation, because an explicit implementation cannot be
                    // called by its simple name.
                    this.ClearCompleteFlash();
                }
            }
        }

        void IPmRegisteredDS1005Platform.LoadRealTimeApplicationToFlash(string ApplicationFullPath)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // Uses the one-argument void wrapper, so the path is passed to Call separately
                // instead of being captured in the delegate.
                STAInvoker.STACallWrapperVoid<string> stacallWrapper = (STAInvoker.STACallWrapperVoid<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<string>), this, "torneTec.PlatformManagement.Automation.IPmRegisteredDS1005Platform.LoadRealTimeApplicationToFlash");
                // ApplicationFullPath is handed on unchanged; neither branch validates it here.
                m_STAInvoker.Call(stacallWrapper, ApplicationFullPath);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    // Calls the inherited member of the same name; the explicit implementation is
                    // not re-entered.
                    this.LoadRealTimeApplicationToFlash(ApplicationFullPath);
                }
            }
        }

        void IPmRegisteredDS1005Platform.ClearFlashApplicationMemory()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid stacallWrapper = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.PlatformManagement.Automation.IPmRegisteredDS1005Platform.ClearFlashApplicationMemory");
                m_STAInvoker.Call(stacallWrapper);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    // Calls the base implementation directly inside the flag scope.
                    base.ClearFlashApplicationMemory();
                }
            }
        }

        void IPmRegisteredDS1005Platform.ClearFlightRecorderMemory()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid stacallWrapper = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.PlatformManagement.Automation.IPmRegisteredDS1005Platform.ClearFlightRecorderMemory");
                m_STAInvoker.Call(stacallWrapper);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    // Calls the base implementation directly inside the flag scope.
                    base.ClearFlightRecorderMemory();
                }
            }
        }

        void IPmRegisteredDS1005Platform.ClearNonvolatileData()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid stacallWrapper = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.PlatformManagement.Automation.IPmRegisteredDS1005Platform.ClearNonvolatileData");
                m_STAInvoker.Call(stacallWrapper);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    // Calls the base implementation directly inside the flag scope.
                    base.ClearNonvolatileData();
                }
            }
        }

        void IPmRegisteredDS1005Platform.LoadRealtimeApplication(string ApplicationFullPath)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // Note the casing "Realtime", which differs from LoadRealTimeApplicationToFlash.
                // The name string must match this exact spelling.
                STAInvoker.STACallWrapperVoid<string> stacallWrapper = (STAInvoker.STACallWrapperVoid<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<string>), this, "torneTec.PlatformManagement.Automation.IPmRegisteredDS1005Platform.LoadRealtimeApplication");
                m_STAInvoker.Call(stacallWrapper, ApplicationFullPath);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    // Resolves to the inherited LoadRealtimeApplication, not to this explicit
                    // implementation.
                    this.LoadRealtimeApplication(ApplicationFullPath);
                }
            }
        }

        void IPmRegisteredDS1005Platform.StopRTP()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid stacallWrapper = (STAInvoker.STACallWrapperVoid)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid), this, "torneTec.PlatformManagement.Automation.IPmRegisteredDS1005Platform.StopRTP");
                m_STAInvoker.Call(stacallWrapper);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    // Resolves to the inherited StopRTP, not to this explicit implementation.
                    this.StopRTP();
                }
            }
        }

        /// <summary>
        /// Access to monitor the DS1005 board
        /// </summary>
        public torneTec.PlatformManagement.Automation.IPmDS1005BoardDetails BoardDetails
        {
            get 
            {
                // Throws when the platform is not accessible, so automation clients cannot reach
                // the cached helper in that state.
                this.ThrowIfNotAccessible();
                return this.boardDetails;
            }
        }

        /// <summary>
        /// Access to monitor the DS1005 board memory
        /// </summary>
        public torneTec.PlatformManagement.Automation.IPmDS1005MemoryInfo MemoryInfo
        {
            get 
            {
                // The same accessibility gate as BoardDetails is applied before the cached memory
                // helper is returned.
                this.ThrowIfNotAccessible();
                return this.memoryInfo;
            }
        }

        /// <summary>
        /// This PlatformManager automation interface object allows to read out the information regarding the inventory of the platform.
        /// </summary>
        public torneTec.PlatformManagement.Automation.IPmInventoryInformation InventoryInformation
        {
            get
            {
                // The same accessibility gate as BoardDetails is applied before the cached
                // inventory helper is returned.
                this.ThrowIfNotAccessible();
                return this.inventoryInformation;
            }
        }

        /// <summary>
        /// Provides access to all available properties of the entity.
        /// </summary>
        public torneTec.PlatformManagement.Automation.IPmProperties Properties
        {
            // Unlike the three getters above, this one makes no ThrowIfNotAccessible call.
            get
            {
                // Each read allocates a new collection over the node found in the constructor, so
                // two reads give two distinct objects. If no processor-board node was found, null
                // is passed in.
                return new HardwareNodeBasedPropertiesCollection(this.node);
            }
        }

        /// <summary>
        /// Releases the three helpers only on explicit disposal. On the finalizer path, where
        /// disposing is false, it goes straight to the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The Disposed check makes a second Dispose call skip the helper cleanup.
            if (disposing && !this.Disposed)
            {
                // The cast requires each helper type to implement IDisposable. Setting the field
                // to null afterwards means a later getter that passes ThrowIfNotAccessible returns
                // null. The same steps follow for the other two helpers.
                if (this.boardDetails != null) ((IDisposable)this.boardDetails).Dispose();
                this.boardDetails = null;
                
                if (this.memoryInfo != null) ((IDisposable)this.memoryInfo).Dispose();
                this.memoryInfo = null;

                if (this.inventoryInformation != null) ((IDisposable)this.inventoryInformation).Dispose();
                this.inventoryInformation = null;
            }
            // Runs on every call, including repeated calls and the finalizer path, so the base
            // class handles its own Disposed state.
            base.Dispose(disposing);
        }
    }
}
