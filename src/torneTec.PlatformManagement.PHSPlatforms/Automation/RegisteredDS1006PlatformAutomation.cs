/*
 * Exposes a DS1006 platform to COM automation clients through the explicitly implemented
 * IPmRegisteredDS1006Platform interface. Every interface member follows the same route: when
 * m_STAInvoker reports InvokeRequired, the call is wrapped in a delegate that re-enters the same
 * interface member and is handed to the invoker; otherwise the matching public or inherited member
 * runs inside an AutomationFlag(true) scope. The constructor builds board-details, memory-info and
 * inventory wrappers from the platform object and picks the first ProcessorBoard hardware node,
 * which backs the Properties collection. Dispose releases the three wrappers before calling the
 * base class.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using torneTec.Common.Automation;
using static torneTec.Common.Automation.STAInvoker;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformManagement.Platforms.Automation
{
    /// <summary>
    /// Class representing a DS1006 platform.
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmRegisteredDS1006Platform))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public sealed class RegisteredDS1006PlatformAutomation : BasePlatformNGAutomation, IPmRegisteredDS1006Platform
    {
        /// <summary>
        /// One invoker per instance, shared by every interface member below to decide whether a
        /// call must be marshalled and to perform that marshalling.
        /// </summary>
        STAInvoker m_STAInvoker = new STAInvoker();

        #region IPmRegisteredDS1006Platform Members
        /// <summary>
        /// The lambda casts this to the interface so that it reaches this explicit implementation
        /// again rather than the public BoardDetails property. When the invoker runs it, the else
        /// branch does the actual read.
        /// </summary>
        IPmDS1006BoardDetails IPmRegisteredDS1006Platform.BoardDetails
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<IPmDS1006BoardDetails> callFunction = new STACallWrapper<IPmDS1006BoardDetails>(() => ((IPmRegisteredDS1006Platform)this).BoardDetails);
                    return m_STAInvoker.Call<IPmDS1006BoardDetails>(callFunction);
                }
                else
                {
                    // The using block keeps the AutomationFlag alive for the whole read. Its
                    // Dispose runs even though the return statement sits inside the block, so the
                    // flag's scope ends as soon as the value is produced.
                    using (new AutomationFlag(true))
                    {
                        // Binds to the public BoardDetails property of this class, so
                        // ThrowIfNotAccessible is checked before the cached wrapper is returned.
                        return BoardDetails;
                    }
                }
            }
        }

        ConnectionState IPmRegisteredDS1006Platform.ConnectionState
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<ConnectionState> callFunction = new STACallWrapper<ConnectionState>(() => ((IPmRegisteredDS1006Platform)this).ConnectionState);
                    return m_STAInvoker.Call<ConnectionState>(callFunction);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // The base qualifier reads the inherited value directly; this class adds
                        // nothing of its own to connection state.
                        return base.ConnectionState;
                    }
                }
            }
        }

        InterfaceConnectionType IPmRegisteredDS1006Platform.ConnectionType
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    // Same marshalling pattern as above: the delegate targets the interface
                    // member, and the result travels back as the typed return value of Call.
                    STACallWrapper<InterfaceConnectionType> callFunction = new STACallWrapper<InterfaceConnectionType>(() => ((IPmRegisteredDS1006Platform)this).ConnectionType);
                    return m_STAInvoker.Call<InterfaceConnectionType>(callFunction);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        return base.ConnectionType;
                    }
                }
            }
        }

        IPmDS1006MemoryInfo IPmRegisteredDS1006Platform.MemoryInfo
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<IPmDS1006MemoryInfo> callFunction = new STACallWrapper<IPmDS1006MemoryInfo>(() => ((IPmRegisteredDS1006Platform)this).MemoryInfo);
                    return m_STAInvoker.Call<IPmDS1006MemoryInfo>(callFunction);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // Resolves to the public MemoryInfo property below, which throws through
                        // ThrowIfNotAccessible before returning the wrapper built in the
                        // constructor.
                        return MemoryInfo;
                    }
                }
            }
        }

        string IPmRegisteredDS1006Platform.NetClient
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<string> callFunction = new STACallWrapper<string>(() => ((IPmRegisteredDS1006Platform)this).NetClient);
                    return m_STAInvoker.Call<string>(callFunction);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // Read straight from the base class. The name is only exposed here, not
                        // computed.
                        return base.NetClient;
                    }
                }
            }
        }

        IPmProperties IPmRegisteredDS1006Platform.Properties
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<IPmProperties> callFunction = new STACallWrapper<IPmProperties>(() => ((IPmRegisteredDS1006Platform)this).Properties);
                    return m_STAInvoker.Call<IPmProperties>(callFunction);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // Binds to the new Properties member of this class, not the hidden base
                        // member. Each read therefore yields a fresh collection over the
                        // processor-board node.
                        return Properties;
                    }
                }
            }
        }

        string IPmRegisteredDS1006Platform.DisplayName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<string> callFunction = new STACallWrapper<string>(() => ((IPmRegisteredDS1006Platform)this).DisplayName);
                    return m_STAInvoker.Call<string>(callFunction);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // Inherited value returned unchanged under the automation flag.
                        return base.DisplayName;
                    }
                }
            }
        }

        IPmInventoryInformation IPmRegisteredDS1006Platform.InventoryInformation
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<IPmInventoryInformation> callFunction = new STACallWrapper<IPmInventoryInformation>(() => ((IPmRegisteredDS1006Platform)this).InventoryInformation);
                    return m_STAInvoker.Call<IPmInventoryInformation>(callFunction);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // this.InventoryInformation is the member declared with new in this class,
                        // so callers get the wrapper created in the constructor instead of
                        // whatever the base class would supply.
                        return this.InventoryInformation;
                    }
                }
            }
        }

        IPmIOPlatforms IPmRegisteredDS1006Platform.IOPlatforms
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<IPmIOPlatforms> callFunction = new STACallWrapper<IPmIOPlatforms>(() => ((IPmRegisteredDS1006Platform)this).IOPlatforms);
                    return m_STAInvoker.Call<IPmIOPlatforms>(callFunction);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // Inherited I/O platform collection, passed through without access checks
                        // of its own in this class.
                        return base.IOPlatforms;
                    }
                }
            }
        }

        bool IPmRegisteredDS1006Platform.IsAssignable
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<bool> callFunction = new STACallWrapper<bool>(() => ((IPmRegisteredDS1006Platform)this).IsAssignable);
                    return m_STAInvoker.Call<bool>(callFunction);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // Returned as computed by the base class. Marshalling only changes which
                        // thread evaluates it.
                        return base.IsAssignable;
                    }
                }
            }
        }

        PlatformType IPmRegisteredDS1006Platform.Type
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<PlatformType> callFunction = new STACallWrapper<PlatformType>(() => ((IPmRegisteredDS1006Platform)this).Type);
                    return m_STAInvoker.Call<PlatformType>(callFunction);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // Platform type comes from the base class unchanged.
                        return base.Type;
                    }
                }
            }
        }

        string IPmRegisteredDS1006Platform.UniqueName
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<string> callFunction = new STACallWrapper<string>(() => ((IPmRegisteredDS1006Platform)this).UniqueName);
                    return m_STAInvoker.Call<string>(callFunction);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // Inherited unique name, returned under the automation flag.
                        return base.UniqueName;
                    }
                }
            }
        }

        IPmRealTimeApplication IPmRegisteredDS1006Platform.RealTimeApplication
        {
            get
            {
                if (m_STAInvoker.InvokeRequired)
                {
                    STACallWrapper<IPmRealTimeApplication> callFunction = new STACallWrapper<IPmRealTimeApplication>(() => ((IPmRegisteredDS1006Platform)this).RealTimeApplication);
                    return m_STAInvoker.Call<IPmRealTimeApplication>(callFunction);
                }
                else
                {
                    using (new AutomationFlag(true))
                    {
                        // Inherited real-time application object, passed through under the
                        // automation flag.
                        return base.RealTimeApplication;
                    }
                }
            }
        }

        void IPmRegisteredDS1006Platform.ClearCompleteFlash()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // Void members use STACallWrapperVoid built from a method group of the explicit
                // interface method. The marshalled call therefore re-enters this same method and
                // then takes the else branch.
                STACallWrapperVoid callFunction = new STACallWrapperVoid(((IPmRegisteredDS1006Platform)this).ClearCompleteFlash);
                m_STAInvoker.Call(callFunction);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    // The unqualified call binds to an inherited ClearCompleteFlash, because this
                    // class declares the method only as an explicit interface member, which cannot
                    // be called this way.
                    ClearCompleteFlash();
                }
            }
        }

        void IPmRegisteredDS1006Platform.LoadRealTimeApplicationToFlash(string ApplicationFullPath)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // The path is not captured in a closure. It is passed to Call as a separate
                // argument and forwarded to the wrapped interface method.
                STACallWrapperVoid<string> callFunction = new STACallWrapperVoid<string>(((IPmRegisteredDS1006Platform)this).LoadRealTimeApplicationToFlash);
                m_STAInvoker.Call<string>(callFunction, ApplicationFullPath);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    // Resolves to the inherited LoadRealTimeApplicationToFlash with the same path
                    // string, inside the automation flag scope.
                    LoadRealTimeApplicationToFlash(ApplicationFullPath);
                }
            }
        }

        void IPmRegisteredDS1006Platform.LoadRealtimeApplication(string ApplicationFullPath)
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // Note the different casing, LoadRealtimeApplication, from the flash variant. Both
                // the delegate and the inner call use this exact interface member name.
                STACallWrapperVoid<string> callFunction = new STACallWrapperVoid<string>(((IPmRegisteredDS1006Platform)this).LoadRealtimeApplication);
                m_STAInvoker.Call<string>(callFunction, ApplicationFullPath);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    LoadRealtimeApplication(ApplicationFullPath);
                }
            }
        }

        void IPmRegisteredDS1006Platform.StopRTP()
        {
            if (m_STAInvoker.InvokeRequired)
            {
                // Same void marshalling pattern as ClearCompleteFlash, with no arguments.
                STACallWrapperVoid callFunction = new STACallWrapperVoid(((IPmRegisteredDS1006Platform)this).StopRTP);
                m_STAInvoker.Call(callFunction);
            }
            else
            {
                using (new AutomationFlag(true))
                {
                    // Binds to the inherited StopRTP, since the explicit member cannot be called
                    // unqualified.
                    StopRTP();
                }
            }
        }
        #endregion

        /// <summary>
        /// These three wrappers are created once per instance in the constructor and released and
        /// set to null in Dispose.
        /// </summary>
        DS1006BoardDetails boardDetails;
        DS1006MemoryInfo memoryInfo;
        InventoryInformation inventoryInformation;

        /// <summary>
        /// The first hardware node of type ProcessorBoard. It stays null when the search returns
        /// null or finds no match, and the Properties collection is built over it either way.
        /// </summary>
        IHardwareNode node;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ds1006Platform"></param>
        public RegisteredDS1006PlatformAutomation(IPlatformObject ds1006Platform)
            : base(ds1006Platform)
        {
            // All three wrappers receive the same platform object, so each reads its data from the
            // platform this automation object represents.
            this.boardDetails = new DS1006BoardDetails(ds1006Platform);
            this.memoryInfo = new DS1006MemoryInfo(ds1006Platform);
            this.inventoryInformation = new InventoryInformation(ds1006Platform);

            // ds1006Platform is expected to implement IHardwareTree. The as cast gives null
            // otherwise, and the FindNodes call would then throw. The filter is an ordinal,
            // case-sensitive string comparison against "ProcessorBoard".
            IEnumerable<IHardwareNode> hwNodes = (ds1006Platform as IHardwareTree).FindNodes(x => x.HardwareType == "ProcessorBoard");
            if (hwNodes != null)
            {
                // Only the first element is taken: the loop assigns it and breaks immediately. An
                // empty sequence leaves node at null.
                foreach (var hwNode in hwNodes)
                {
                    this.node = hwNode;
                    break;
                }
            }
        }

        /// <summary>
        /// Property collection for this platform.
        /// </summary>
        public new IPmProperties Properties
        {
            get
            {
                // A new HardwareNodeBasedPropertiesCollection is built on every get. Unlike the
                // getters below, this one does not call ThrowIfNotAccessible before building it.
                return new HardwareNodeBasedPropertiesCollection(node);
            }
        }

        /// <summary>
        /// Board details
        /// </summary>
        public IPmDS1006BoardDetails BoardDetails
        {
            get
            {
                // The accessibility check runs on every read, before the cached wrapper is
                // returned. The wrapper object itself is not recreated.
                ThrowIfNotAccessible();
                return this.boardDetails;
            }
        }

        /// <summary>
        /// Gets inventory information about the platform
        /// </summary>
        public new IPmInventoryInformation InventoryInformation
        {
            get
            {
                // Same guard as BoardDetails, so inventory data is only handed out while the
                // platform is accessible.
                ThrowIfNotAccessible();
                return this.inventoryInformation;
            }
        }

        /// <summary>
        /// Memory details
        /// </summary>
        public IPmDS1006MemoryInfo MemoryInfo
        {
            get
            {
                // Guarded like the other cached wrappers. Both the interface getter and direct
                // callers pass through this check.
                ThrowIfNotAccessible();
                return this.memoryInfo;
            }
        }

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        /// <param name="disposing">true if managed objects should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed wrappers are released only when disposing is true. A finalizer-style call
            // with false goes straight to the base implementation.
            if (disposing == true)
            {
                // The Disposed guard keeps a second Dispose call from disposing the wrappers
                // again, even though the fields are also set to null afterwards.
                if (!Disposed)
                {
                    // Each wrapper is disposed through the IDisposable interface. The null check
                    // covers the case where the field has already been cleared.
                    if (this.boardDetails != null)
                    {
                        ((IDisposable)this.boardDetails).Dispose();
                    }
                    // Clearing the reference drops this object's hold on the wrapper once it has
                    // been disposed.
                    this.boardDetails = null;

                    if (this.memoryInfo != null)
                    {
                        ((IDisposable)this.memoryInfo).Dispose();
                    }
                    // Memory-info wrapper released and cleared in the same way as the board
                    // details.
                    this.memoryInfo = null;

                    if (this.inventoryInformation != null)
                    {
                        ((IDisposable)this.inventoryInformation).Dispose();
                    }
                    // Last of the three wrappers. Once all are cleared, control falls through to
                    // base.Dispose whatever the value of disposing.
                    this.inventoryInformation = null;
                }
            }

            // Call base class implementation.
            base.Dispose(disposing);
        }
    } // RegisteredDS1006PlatformAutomation
} // torneTec.PlatformManagement.Platforms.Automation
