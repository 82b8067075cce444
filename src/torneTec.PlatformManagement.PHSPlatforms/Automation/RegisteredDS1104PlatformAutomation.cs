/*
 * Exposes a DS1104 platform object to COM automation clients. The constructor wraps the platform
 * in board-details, memory-info and inventory objects, and keeps the first hardware node of type
 * "ProcessorBoard". The public properties return these wrappers, mostly after an accessibility
 * check from the base class. Each explicit IPmRegisteredDS1104Platform member first checks the
 * shared STAInvoker. If the call is on the wrong thread, the member sends itself to the invoker's
 * thread through a delegate. Otherwise it runs the work inside an AutomationFlag(true) scope and
 * passes it to the class's own members or the inherited ones.
 */
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects.Automation;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.Common.Automation;
using static torneTec.Common.Automation.STAInvoker;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// Automation interface of the RegisteredDS1104Platform platform.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmRegisteredDS1104Platform))]
    public sealed class RegisteredDS1104PlatformAutomation : BasePlatformNGAutomation, IPmRegisteredDS1104Platform
    {
        /// <summary>
        /// One invoker per instance, shared by every explicit interface member. Its InvokeRequired
        /// result decides whether a call must be sent to another thread before the real work runs.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        /// <summary>
        /// Created once in the constructor, so every read of the matching property returns the same
        /// instance.
        /// </summary>
        private DS1104BoardDetails boardDetails;
        private DS1104MemoryInfo memoryInfo;
        private InventoryInformation inventoryInformation;
        /// <summary>
        /// Holds the first "ProcessorBoard" node found. It stays null if FindNodes returns null or
        /// finds no match, and in that case Properties builds its collection from a null node.
        /// </summary>
        private IHardwareNode node;


        /// <summary>
        /// Constructs a Automation interface of the RegisteredDS1104Platform type.
        /// </summary>
        public RegisteredDS1104PlatformAutomation(IPlatformObject ds1104Platform) : base(ds1104Platform)
        {
            boardDetails = new DS1104BoardDetails(ds1104Platform);
            memoryInfo = new DS1104MemoryInfo(ds1104Platform);
            inventoryInformation = new InventoryInformation(ds1104Platform);
  
            // The platform object is expected to implement IHardwareTree, because the as-cast
            // result is used without a null check.
            IEnumerable<IHardwareNode> nodes = (ds1104Platform as IHardwareTree).FindNodes(x => x.HardwareType == "ProcessorBoard");
            if (nodes != null)
            {
                // Only the first element is kept, and the loop breaks at once. With several
                // processor boards, the order of FindNodes decides which one is used.
                foreach (IHardwareNode x in nodes)
                {
                    node = x;
                    break;
                }
            }
        }

        /// <summary>
        /// The properties.
        /// </summary>
        public IPmProperties Properties
        {
            get
            {
                // Builds a new collection on every read, so callers never share one. Unlike the
                // other public properties, no ThrowIfNotAccessible check runs here.
                return new HardwareNodeBasedPropertiesCollection(node);
            }
        }

        /// <summary>
        /// Gets the details of the DS1104 board.
        /// </summary>
        public IPmDS1104BoardDetails BoardDetails
        {
            get
            {
                // The base-class check runs before the cached wrapper is handed out. An
                // inaccessible platform therefore fails here rather than in later calls on the
                // details object.
                this.ThrowIfNotAccessible();
                return boardDetails;
            }
        }

        /// <summary>
        /// Information about the physical device
        /// </summary>
        public IPmInventoryInformation InventoryInformation
        {
            get
            {
                this.ThrowIfNotAccessible();
                return inventoryInformation;
            }
        }

       /// <summary>
       /// Returns detailed memory information for the DS1104
       /// </summary>
      public  IPmDS1104MemoryInfo MemoryInfo
        {
            get
            {
                this.ThrowIfNotAccessible();
                return memoryInfo;
            }
        }


        /// <see cref="IPmRegisteredDS1104Platform"/>
        void IPmRegisteredDS1104Platform.ClearCompleteFlash()
        {
            // Sends the call to the invoker's thread by wrapping this same interface method as a
            // delegate. On that thread InvokeRequired is false, so the second pass reaches the
            // using block. The return stops the work from also running on the calling thread.
            if (m_STAInvoker.InvokeRequired)
            {
                STACallWrapperVoid cb = ((IPmRegisteredDS1104Platform)this).ClearCompleteFlash;
                m_STAInvoker.Call(cb);
                return;
            }
            // The flag stays set only for the duration of the call. Disposal at the end of the
            // using block clears the scope even if the call throws.
            using (new AutomationFlag(true))
            {
                // This calls the class's own or inherited ClearCompleteFlash. An explicit
                // interface member can only be reached through an interface cast, so the call does
                // not recurse into this method.
                this.ClearCompleteFlash();
            }
        }

        /// <see cref="IPmRegisteredDS1104Platform"/>
        void IPmRegisteredDS1104Platform.LoadRealTimeApplicationToFlash(string ApplicationFullPath)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // Same marshalling pattern as above, with the path string passed through Call to
                // the second invocation.
                STACallWrapperVoid<string> cb = ((IPmRegisteredDS1104Platform)this).LoadRealTimeApplicationToFlash;
                m_STAInvoker.Call(cb, ApplicationFullPath);
                return;
            }
            using (new AutomationFlag(true))
            {
                // Runs the flash load through the class member inside the automation scope, not
                // through this interface method again.
                this.LoadRealTimeApplicationToFlash(ApplicationFullPath);
            }
        }

        /// <see cref="IPmRegisteredDS1104Platform"/>
        void IPmRegisteredDS1104Platform.LoadRealtimeApplication(string ApplicationFullPath)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // The application path reaches the re-entered method unchanged, and only that
                // second pass performs the load.
                STACallWrapperVoid<string> cb = ((IPmRegisteredDS1104Platform)this).LoadRealtimeApplication;
                m_STAInvoker.Call(cb, ApplicationFullPath);
                return;
            }
            using (new AutomationFlag(true))
            {
                this.LoadRealtimeApplication(ApplicationFullPath);
            }
        }

        /// <see cref="IPmRegisteredDS1104Platform"/>
        void IPmRegisteredDS1104Platform.StopRTP()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // Same marshalling as the other void members, with no arguments to forward.
                STACallWrapperVoid cb = ((IPmRegisteredDS1104Platform)this).StopRTP;
                m_STAInvoker.Call(cb);
                return;
            }
            using (new AutomationFlag(true))
            {
                this.StopRTP();
            }
        }
        IPmDS1104BoardDetails IPmRegisteredDS1104Platform.BoardDetails
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The lambda casts this to the interface so that it re-enters this getter on
                    // the invoker's thread. Call then returns that result to the original caller.
                    STACallWrapper<IPmDS1104BoardDetails> cb = () => ((IPmRegisteredDS1104Platform)this).BoardDetails;
                    return m_STAInvoker.Call(cb);
                }
                using (new AutomationFlag(true))
                {
                    // Reads the public property, so ThrowIfNotAccessible runs inside the
                    // automation scope.
                    return this.BoardDetails;
                }
            }
        }

        ConnectionState IPmRegisteredDS1104Platform.ConnectionState
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // The value read on the invoker's thread is passed back as the return of Call.
                    STACallWrapper<ConnectionState> cb = () => ((IPmRegisteredDS1104Platform)this).ConnectionState;
                    return m_STAInvoker.Call(cb);
                }
                using (new AutomationFlag(true))
                {
                    // Read straight from BasePlatformNGAutomation, without the accessibility check
                    // that the board, memory and inventory properties apply.
                    return base.ConnectionState;
                }
            }
        }

        IPmDS1104MemoryInfo IPmRegisteredDS1104Platform.MemoryInfo
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<IPmDS1104MemoryInfo> cb = () => ((IPmRegisteredDS1104Platform)this).MemoryInfo;
                    return m_STAInvoker.Call(cb);
                }
                using (new AutomationFlag(true))
                {
                    // Goes through the public MemoryInfo property, so the accessibility check
                    // applies before the cached object is returned.
                    return this.MemoryInfo;
                }
            }
        }

        IPmProperties IPmRegisteredDS1104Platform.Properties
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<IPmProperties> cb = () => ((IPmRegisteredDS1104Platform)this).Properties;
                    return m_STAInvoker.Call(cb);
                }
                using (new AutomationFlag(true))
                {
                    // Resolves to the public Properties property, so each read through the
                    // interface also returns a newly built collection.
                    return Properties;
                }
            }
        }

        string IPmRegisteredDS1104Platform.DisplayName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<string> cb = () => ((IPmRegisteredDS1104Platform)this).DisplayName;
                    return m_STAInvoker.Call(cb);
                }
                using (new AutomationFlag(true))
                {
                    // The display name comes from the base class, with no extra logic here.
                    return base.DisplayName;
                }
            }
        }

        bool IPmRegisteredDS1104Platform.IsAssignable
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<bool> cb = () => ((IPmRegisteredDS1104Platform)this).IsAssignable;
                    return m_STAInvoker.Call(cb);
                }
                using (new AutomationFlag(true))
                {
                    // Assignability is taken from the base class without an accessibility check.
                    return base.IsAssignable;
                }
            }
        }

        PlatformType IPmRegisteredDS1104Platform.Type
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<PlatformType> cb = () => ((IPmRegisteredDS1104Platform)this).Type;
                    return m_STAInvoker.Call(cb);
                }
                using (new AutomationFlag(true))
                {
                    // Returns the base class's platform type for this object.
                    return base.Type;
                }
            }
        }

        string IPmRegisteredDS1104Platform.UniqueName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<string> cb = () => ((IPmRegisteredDS1104Platform)this).UniqueName;
                    return m_STAInvoker.Call(cb);
                }
                using (new AutomationFlag(true))
                {
                    // The unique name is read from the base class inside the automation scope.
                    return base.UniqueName;
                }
            }
        }

        IPmRealTimeApplication IPmRegisteredDS1104Platform.RealTimeApplication
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<IPmRealTimeApplication> cb = () => ((IPmRegisteredDS1104Platform)this).RealTimeApplication;
                    return m_STAInvoker.Call(cb);
                }
                using (new AutomationFlag(true))
                {
                    // The real-time application object comes from the base class, unchanged.
                    return base.RealTimeApplication;
                }
            }
        }

        IPmInventoryInformation IPmRegisteredDS1104Platform.InventoryInformation
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<IPmInventoryInformation> cb = () => ((IPmRegisteredDS1104Platform)this).InventoryInformation;
                    return m_STAInvoker.Call(cb);
                }
                using (new AutomationFlag(true))
                {
                    // Uses the public property, so the check runs and the inventory object created
                    // in the constructor is returned.
                    return this.InventoryInformation;
                }
            }
        }
    }



}
