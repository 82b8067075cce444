/*
 * Exposes a registered DS1401 platform object to COM automation clients through the
 * IPmRegisteredMABXPlatform interface. The constructor builds board detail, memory and inventory
 * wrappers from the platform object and keeps the first hardware node of type "ProcessorBoard" to
 * back the Properties collection. Each explicit interface member first asks m_STAInvoker whether
 * InvokeRequired is set. If it is, the member hands the invoker a delegate that points back at
 * itself and returns the invoker's result. Otherwise it holds an AutomationFlag for the length of
 * the call and forwards to the public or inherited member of the same name, or to a base method.
 */
using System;
using System.Collections.Generic;

using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects.Automation;
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// COM sees this class through IPmRegisteredMABXPlatform as its default interface, and
    /// AutoDispatch gives late-bound IDispatch access to the class interface.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(torneTec.PlatformManagement.Automation.IPmRegisteredMABXPlatform))]
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDispatch)]
    public class RegisteredDS1401PlatformAutomation : BasePlatformNGAutomation, IPmRegisteredMABXPlatform
    {
        /// <summary>
        /// Created once in the constructor and handed out unchanged by BoardDetails after the
        /// accessibility check.
        /// </summary>
        private DS1401BoardDetails boardDetails;
        /// <summary>
        /// Created once in the constructor and returned as is by MemoryInfo.
        /// </summary>
        private DS1401MemoryInfo memoryInfo;
        /// <summary>
        /// Created once in the constructor and returned as is by InventoryInformation.
        /// </summary>
        private InventoryInformation inventoryInformation;
        /// <summary>
        /// One invoker per instance; every explicit interface member consults it before doing any
        /// work.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();
        /// <summary>
        /// Holds the first ProcessorBoard node found in the constructor, or stays null when none is
        /// found, and Properties then wraps that null.
        /// </summary>
        private IHardwareNode node;

        /// <summary>
        /// Builds the three wrapper objects from the same platform object before the node search,
        /// so they exist even if no processor board is found.
        /// </summary>
        public RegisteredDS1401PlatformAutomation(IPlatformObject ds1401Platform)
            : base(ds1401Platform)
        {
            this.boardDetails = new DS1401BoardDetails(ds1401Platform);
            this.memoryInfo = new DS1401MemoryInfo(ds1401Platform);
            this.inventoryInformation = new InventoryInformation(ds1401Platform);
            // As processor board can not be accessible here, so get the node using IHardwareTree interface
            IEnumerable<IHardwareNode> mPCashNodes = (ds1401Platform as IHardwareTree).FindNodes(x => x.HardwareType == "ProcessorBoard");
            // A null result skips the search and leaves node unset.
            if (mPCashNodes != null)
            {
                // Only the first match is kept: with two ProcessorBoard nodes, the one enumerated
                // first wins and the break ends the loop. An empty sequence leaves node null.
                foreach (IHardwareNode procBoard in mPCashNodes)
                {
                    node = procBoard;
                    break;
                }
            }
        }

        /// <summary>
        /// Hides the inherited Properties with 'new' and builds a fresh node-backed collection on
        /// every read, so no two callers share one instance.
        /// </summary>
        public new IPmProperties Properties
        {
            get { return new HardwareNodeBasedPropertiesCollection(node); }
        }

        /// <summary>
        /// The delegate passed to the invoker casts to the interface, so the redirected call comes
        /// back through this same getter rather than reading the field directly.
        /// </summary>
        IPmMABXBoardDetails IPmRegisteredMABXPlatform.BoardDetails
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmMABXBoardDetails> funcWrap = () => ((IPmRegisteredMABXPlatform)this).BoardDetails;
                    return m_STAInvoker.Call<IPmMABXBoardDetails>(funcWrap);
                }
                // The flag is disposed as soon as the forwarded getter returns, so it covers only
                // that one call.
                using (AutomationFlag isInAutomation = new AutomationFlag(true))
                    return BoardDetails;
            }
        }

        /// <summary>
        /// Both the COM path and direct callers reach ThrowIfNotAccessible here before the cached
        /// wrapper is returned.
        /// </summary>
        public IPmMABXBoardDetails BoardDetails
        {
            get
            {
                ThrowIfNotAccessible();
                return boardDetails;
            }
        }

        /// <summary>
        /// The unqualified name resolves to the ConnectionState member that this class inherits,
        /// since none is declared here.
        /// </summary>
        ConnectionState IPmRegisteredMABXPlatform.ConnectionState
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<ConnectionState> funcWrap = () => ((IPmRegisteredMABXPlatform)this).ConnectionState;
                    return m_STAInvoker.Call<ConnectionState>(funcWrap);
                }
                using (AutomationFlag isInAutomation = new AutomationFlag(true))
                    return ConnectionState;
            }
        }

        /// <summary>
        /// Same routing as the other getters. The result comes from the inherited ConnectionType
        /// member.
        /// </summary>
        InterfaceConnectionType IPmRegisteredMABXPlatform.ConnectionType
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<InterfaceConnectionType> funcWrap = () => ((IPmRegisteredMABXPlatform)this).ConnectionType;
                    return m_STAInvoker.Call<InterfaceConnectionType>(funcWrap);
                }
                using (AutomationFlag isInAutomation = new AutomationFlag(true))
                    return ConnectionType;
            }
        }
        /// <summary>
        /// Uses 'this.' only for clarity. It still resolves to the public InventoryInformation
        /// below, which runs the accessibility check.
        /// </summary>
        IPmInventoryInformation IPmRegisteredMABXPlatform.InventoryInformation
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmInventoryInformation> funcWrap = () => ((IPmRegisteredMABXPlatform)this).InventoryInformation;
                    return m_STAInvoker.Call<IPmInventoryInformation>(funcWrap);
                }
                using (AutomationFlag isInAutomation = new AutomationFlag(true))
                    return this.InventoryInformation;
            }
        }

        /// <summary>
        /// Returns the wrapper created in the constructor once ThrowIfNotAccessible has passed.
        /// </summary>
        public IPmInventoryInformation InventoryInformation
        {
            get
            {
                ThrowIfNotAccessible();
                return inventoryInformation;
            }
        }

        /// <summary>
        /// Routes through the invoker when required. Otherwise it forwards to the public MemoryInfo
        /// with the flag set.
        /// </summary>
        IPmMABXMemoryInfo IPmRegisteredMABXPlatform.MemoryInfo
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmMABXMemoryInfo> funcWrap = () => ((IPmRegisteredMABXPlatform)this).MemoryInfo;
                    return m_STAInvoker.Call<IPmMABXMemoryInfo>(funcWrap);
                }
                using (AutomationFlag isInAutomation = new AutomationFlag(true))
                    return MemoryInfo;
            }
        }

        /// <summary>
        /// Same guard and return as BoardDetails, applied to the memory wrapper.
        /// </summary>
        public IPmMABXMemoryInfo MemoryInfo
        {
            get
            {
                ThrowIfNotAccessible();
                return memoryInfo;
            }
        }

        /// <summary>
        /// Returns the inherited NetClient value. Only the thread routing and flag are added here.
        /// </summary>
        string IPmRegisteredMABXPlatform.NetClient
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> funcWrap = () => ((IPmRegisteredMABXPlatform)this).NetClient;
                    return m_STAInvoker.Call<string>(funcWrap);
                }
                using (AutomationFlag isInAutomation = new AutomationFlag(true))
                    return NetClient;
            }
        }

        /// <summary>
        /// Forwards to the hiding Properties above, so COM clients also get a new collection around
        /// the processor board node on each read.
        /// </summary>
        IPmProperties IPmRegisteredMABXPlatform.Properties
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmProperties> funcWrap = () => ((IPmRegisteredMABXPlatform)this).Properties;
                    return m_STAInvoker.Call<IPmProperties>(funcWrap);
                }
                using (AutomationFlag isInAutomation = new AutomationFlag(true))
                    return Properties;
            }
        }

        /// <summary>
        /// Forwards to the inherited DisplayName with the same routing.
        /// </summary>
        string IPmRegisteredMABXPlatform.DisplayName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> funcWrap = () => ((IPmRegisteredMABXPlatform)this).DisplayName;
                    return m_STAInvoker.Call<string>(funcWrap);
                }
                using (AutomationFlag isInAutomation = new AutomationFlag(true))
                    return DisplayName;
            }
        }

        /// <summary>
        /// Forwards to the inherited IsAssignable with the same routing.
        /// </summary>
        bool IPmRegisteredMABXPlatform.IsAssignable
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<bool> funcWrap = () => ((IPmRegisteredMABXPlatform)this).IsAssignable;
                    return m_STAInvoker.Call<bool>(funcWrap);
                }
                using (AutomationFlag isInAutomation = new AutomationFlag(true))
                    return IsAssignable;
            }
        }

        /// <summary>
        /// Forwards to the inherited Type with the same routing.
        /// </summary>
        PlatformType IPmRegisteredMABXPlatform.Type
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<PlatformType> funcWrap = () => ((IPmRegisteredMABXPlatform)this).Type;
                    return m_STAInvoker.Call<PlatformType>(funcWrap);
                }
                using (AutomationFlag isInAutomation = new AutomationFlag(true))
                    return Type;
            }
        }

        /// <summary>
        /// Forwards to the inherited UniqueName with the same routing.
        /// </summary>
        string IPmRegisteredMABXPlatform.UniqueName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<string> funcWrap = () => ((IPmRegisteredMABXPlatform)this).UniqueName;
                    return m_STAInvoker.Call<string>(funcWrap);
                }
                using (AutomationFlag isInAutomation = new AutomationFlag(true))
                    return UniqueName;
            }
        }

        /// <summary>
        /// Forwards to the inherited RealTimeApplication with the same routing.
        /// </summary>
        IPmRealTimeApplication IPmRegisteredMABXPlatform.RealTimeApplication
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmRealTimeApplication> funcWrap = () => ((IPmRegisteredMABXPlatform)this).RealTimeApplication;
                    return m_STAInvoker.Call<IPmRealTimeApplication>(funcWrap);
                }
                using (AutomationFlag isInAutomation = new AutomationFlag(true))
                    return RealTimeApplication;
            }
        }

        /// <summary>
        /// Forwards to the inherited IOPlatforms with the same routing.
        /// </summary>
        IPmIOPlatforms IPmRegisteredMABXPlatform.IOPlatforms
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<IPmIOPlatforms> funcWrap = () => ((IPmRegisteredMABXPlatform)this).IOPlatforms;
                    return m_STAInvoker.Call<IPmIOPlatforms>(funcWrap);
                }
                using (AutomationFlag isInAutomation = new AutomationFlag(true))
                    return IOPlatforms;
            }
        }

        /// <summary>
        /// Forwards to the public PlugState below, which applies its own disposal check instead of
        /// ThrowIfNotAccessible.
        /// </summary>
        PlugState IPmRegisteredMABXPlatform.PlugState
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STAInvoker.STACallWrapper<PlugState> funcWrap = () => ((IPmRegisteredMABXPlatform)this).PlugState;
                    return m_STAInvoker.Call<PlugState>(funcWrap);
                }
                using (AutomationFlag isInAutomation = new AutomationFlag(true))
                    return PlugState;
            }
        }

        /// <summary>
        /// Reports a disposed object as a COMException, so the COM client gets an error instead of
        /// a stale state.
        /// </summary>
        public PlugState PlugState
        {
            get
            {
                if (this.Disposed)
                {
                    throw new System.Runtime.InteropServices.COMException("Object is disposed");
                }                
                
                // OwnerPlatform must be a BasePlatformNG; otherwise the cast yields null and
                // reading Plugged fails. For example, Plugged == false maps to
                // PlugState.Unplugged, and true maps to Plugged.
                if (!(this.OwnerPlatform as torneTec.PlatformManagement.PlatformObjects.BasePlatformNG).Plugged)
                {
                    return PlugState.Unplugged;
                }
                else
                {
                    return PlugState.Plugged;
                }
            }
        }

        /// <summary>
        /// Void members use the void wrapper and return right after the invoker call, so the body
        /// does not run a second time on the calling thread.
        /// </summary>
        void IPmRegisteredMABXPlatform.ClearCompleteFlash()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid funcWrap = ((IPmRegisteredMABXPlatform)this).ClearCompleteFlash;
                m_STAInvoker.Call(funcWrap);
                return;
            }
            using (AutomationFlag isInAutomation = new AutomationFlag(true))
                ClearCompleteFlash();
        }

        /// <summary>
        /// The path argument travels with the delegate through Call&lt;string&gt;, so the
        /// redirected call receives the same ApplicationFullPath.
        /// </summary>
        void IPmRegisteredMABXPlatform.LoadRealTimeApplicationToFlash(string ApplicationFullPath)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid<string> funcWrap = ((IPmRegisteredMABXPlatform)this).LoadRealTimeApplicationToFlash;
                m_STAInvoker.Call<string>(funcWrap, ApplicationFullPath);
                return;
            }
            using (AutomationFlag isInAutomation = new AutomationFlag(true))
                LoadRealTimeApplicationToFlash(ApplicationFullPath);
        }

        /// <summary>
        /// Calls the base implementation by name, so an override in this class could not intercept
        /// it.
        /// </summary>
        void IPmRegisteredMABXPlatform.ClearFlashApplicationMemory()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid funcWrap = ((IPmRegisteredMABXPlatform)this).ClearFlashApplicationMemory;
                m_STAInvoker.Call(funcWrap);
                return;
            }
            using (AutomationFlag isInAutomation = new AutomationFlag(true))
                base.ClearFlashApplicationMemory();
        }

        /// <summary>
        /// Like ClearFlashApplicationMemory, this goes straight to the base method once routing is
        /// settled.
        /// </summary>
        void IPmRegisteredMABXPlatform.ClearFlightRecorderMemory()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid funcWrap = ((IPmRegisteredMABXPlatform)this).ClearFlightRecorderMemory;
                m_STAInvoker.Call(funcWrap);
                return;
            }
            using (AutomationFlag isInAutomation = new AutomationFlag(true))
                base.ClearFlightRecorderMemory();
        }

        /// <summary>
        /// Same pattern: invoker redirect or flagged call to base.ClearNonvolatileData.
        /// </summary>
        void IPmRegisteredMABXPlatform.ClearNonvolatileData()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid funcWrap = ((IPmRegisteredMABXPlatform)this).ClearNonvolatileData;
                m_STAInvoker.Call(funcWrap);
                return;
            }
            using (AutomationFlag isInAutomation = new AutomationFlag(true))
                base.ClearNonvolatileData();
        }

        /// <summary>
        /// Passes the path through the invoker, then forwards to the inherited
        /// LoadRealtimeApplication.
        /// </summary>
        void IPmRegisteredMABXPlatform.LoadRealtimeApplication(string ApplicationFullPath)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid<string> funcWrap = ((IPmRegisteredMABXPlatform)this).LoadRealtimeApplication;
                m_STAInvoker.Call<string>(funcWrap, ApplicationFullPath);
                return;
            }
            using (AutomationFlag isInAutomation = new AutomationFlag(true))
                LoadRealtimeApplication(ApplicationFullPath);
        }

        /// <summary>
        /// Forwards to the inherited StopRTP under the automation flag once no redirect is needed.
        /// </summary>
        void IPmRegisteredMABXPlatform.StopRTP()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                STAInvoker.STACallWrapperVoid funcWrap = ((IPmRegisteredMABXPlatform)this).StopRTP;
                m_STAInvoker.Call(funcWrap);
                return;
            }
            using (AutomationFlag isInAutomation = new AutomationFlag(true))
                StopRTP();
        }

    }
}
