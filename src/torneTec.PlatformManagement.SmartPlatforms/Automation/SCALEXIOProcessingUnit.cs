/*
 * Exposes one processing unit of a smart platform to COM automation clients. Every explicit
 * IPmSCALEXIOProcessingUnit member first asks the STAInvoker whether the call must be marshalled;
 * if so it re-enters itself through the invoker, otherwise it runs the matching public member
 * while an AutomationFlag is held. The public members read hardware either fresh through
 * hwNodeGetter or from the owner platform and node captured in the constructor, and several of
 * them call ThrowIfNotAccessible before touching the hardware. Renaming goes through
 * AutomationHelper for the board and through a hardware property write, read back to confirm it,
 * for the rack.
 */
namespace torneTec.PlatformManagement.Platforms.Automation
{
    using System;
    using System.Linq;
    using System.Runtime.InteropServices;
    using torneTec.Common.Automation;
    using torneTec.Common.MessageHandler.MessageWrapper;
    using torneTec.InterfaceDefinitions.PlatformManagement;
    using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
    using torneTec.PlatformManagement.Automation;
    using torneTec.PlatformManagement.Foundation.Utils;
    using torneTec.PlatformManagement.SmartPlatforms.Properties;
    using torneTec.PlatformManagement.PlatformObjects;
    using torneTec.PlatformManagement.PlatformObjects.Automation;
    using torneTec.PlatformManagement.PlatformObjects.IOPlatforms;
    using torneTec.PlatformManagement.PlatformObjects.Messages;

    /// <summary>
    /// Class represents the Automation Interface of the Processing unit in the smart plaform
    /// </summary>
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IPmSCALEXIOProcessingUnit))]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public sealed class SCALEXIOProcessingUnit : AccessibleHwNodeAutomationBase, IPmSCALEXIOProcessingUnit
    {
        /// <summary>
        /// Sub-objects created once in the constructor from the same node getter; the explicit
        /// interface getters hand these stored instances out as their interface types.
        /// </summary>
        SCALEXIOSoftware software;
        SCALEXIOBoardHardware boardHardware;
        SCALEXIOIdentification identification;
        /// <summary>
        /// Owner platform taken from the node's hardware tree at construction. If that tree is not
        /// an IPlatformObject the field is null, and Type, UniqueName and SetRackName then throw
        /// NullReferenceException when they dereference it.
        /// </summary>
        IPlatformObject OwnerPlatform;
        /// <summary>
        /// Node snapshot from construction, used by EthernetAdapters, EthernetSwitches and
        /// Properties instead of a fresh hwNodeGetter call.
        /// </summary>
        IHardwareNode node;
        /// <summary>
        /// Consulted at the start of every explicit interface member to decide whether the current
        /// thread needs the call marshalled.
        /// </summary>
        private STAInvoker m_STAInvoker = new STAInvoker();

        public SCALEXIOSoftware Software
        {
            get { return software; }
            // A public setter can replace the sub-object after construction; the explicit
            // interface getter then returns the replacement.
            set { software = value; }
        }
        public SCALEXIOBoardHardware BoardHardware
        {
            get { return boardHardware; }
            set { boardHardware = value; }
        }
        public SCALEXIOIdentification Identification
        {
            get { return identification; }
            set { identification = value; }
        }

        IPmIOPlatforms IPmSCALEXIOProcessingUnit.IOPlatforms
        {
            get
            {
                if(this.m_STAInvoker.InvokeRequired)
                {
                    // The delegate is bound by the explicit member's full name, so the call
                    // re-enters this same getter on the STA thread. The name string must match the
                    // interface member exactly.
                    var STAMethod = (STAInvoker.STACallWrapper<IPmIOPlatforms>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmIOPlatforms>), this,
                     typeof(IPmSCALEXIOProcessingUnit).FullName + ".get_IOPlatforms");
                    // The invoker runs the bound delegate and passes its result back as this
                    // getter's return value.
                    return m_STAInvoker.Call<IPmIOPlatforms>(STAMethod);
                }
                // The flag is held only while the public member runs; the using block disposes it
                // on return and also when the member throws.
                using(new AutomationFlag(true))
                {
                    return IOPlatforms;
                }
            }
        }

        IPmSCALEXIOHardwareInformation IPmSCALEXIOProcessingUnit.BoardHardware
        {
            get
            {
                if(this.m_STAInvoker.InvokeRequired)
                {
                    var STAMethod = (STAInvoker.STACallWrapper<IPmSCALEXIOHardwareInformation>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmSCALEXIOHardwareInformation>), this,
                     typeof(IPmSCALEXIOProcessingUnit).FullName + ".get_BoardHardware");
                    return m_STAInvoker.Call<IPmSCALEXIOHardwareInformation>(STAMethod);
                }
                using(new AutomationFlag(true))
                {
                    // Returns the stored SCALEXIOBoardHardware object, implicitly converted to the
                    // hardware information interface the COM contract declares.
                    return BoardHardware;
                }
            }
        }

        string IPmSCALEXIOProcessingUnit.BoardName
        {
            get
            {
                if(this.m_STAInvoker.InvokeRequired)
                {
                    var STAMethod = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this,
                     typeof(IPmSCALEXIOProcessingUnit).FullName + ".get_BoardName");
                    return m_STAInvoker.Call<string>(STAMethod);
                }
                using(new AutomationFlag(true))
                {
                    return BoardName;
                }
            }
        }


        ConnectionState IPmSCALEXIOProcessingUnit.ConnectionState
        {
            get
            {
                if(this.m_STAInvoker.InvokeRequired)
                {
                    var STAMethod = (STAInvoker.STACallWrapper<ConnectionState>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<ConnectionState>), this,
                     typeof(IPmSCALEXIOProcessingUnit).FullName + ".get_ConnectionState");
                    return m_STAInvoker.Call<ConnectionState>(STAMethod);
                }
                using(new AutomationFlag(true))
                {
                    // Needs no accessible platform, so a client can read this first and avoid
                    // members that throw when the platform is inaccessible.
                    return ConnectionState;
                }
            }
        }

        string IPmSCALEXIOProcessingUnit.DisplayName
        {
            get
            {
                if(this.m_STAInvoker.InvokeRequired)
                {
                    var STAMethod = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this,
                     typeof(IPmSCALEXIOProcessingUnit).FullName + ".get_DisplayName");
                    return m_STAInvoker.Call<string>(STAMethod);
                }
                using(new AutomationFlag(true))
                {
                    return DisplayName;
                }
            }
        }

        IPmEthernetAdapters IPmSCALEXIOProcessingUnit.EthernetAdapters
        {
            get
            {
                if(this.m_STAInvoker.InvokeRequired)
                {
                    var STAMethod = (STAInvoker.STACallWrapper<IPmEthernetAdapters>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmEthernetAdapters>), this,
                     typeof(IPmSCALEXIOProcessingUnit).FullName + ".get_EthernetAdapters");
                    return m_STAInvoker.Call<IPmEthernetAdapters>(STAMethod);
                }
                using(new AutomationFlag(true))
                {
                    // The public getter throws through ThrowIfNotAccessible when the platform is
                    // not accessible, and that exception reaches the COM caller here.
                    return EthernetAdapters;
                }
            }
        }

        IPmEthernetSwitches IPmSCALEXIOProcessingUnit.EthernetSwitches
        {
            get
            {
                if(this.m_STAInvoker.InvokeRequired)
                {
                    var STAMethod = (STAInvoker.STACallWrapper<IPmEthernetSwitches>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmEthernetSwitches>), this,
                     typeof(IPmSCALEXIOProcessingUnit).FullName + ".get_EthernetSwitches");
                    return m_STAInvoker.Call<IPmEthernetSwitches>(STAMethod);
                }
                using(new AutomationFlag(true))
                {
                    // Reaches the private EthernetSwitches property, which is otherwise not
                    // callable from outside the class.
                    return EthernetSwitches;
                }
            }
        }

        IPmSCALEXIOIdentificationInformation IPmSCALEXIOProcessingUnit.Identification
        {
            get
            {
                if(this.m_STAInvoker.InvokeRequired)
                {
                    var STAMethod = (STAInvoker.STACallWrapper<IPmSCALEXIOIdentificationInformation>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmSCALEXIOIdentificationInformation>), this,
                     typeof(IPmSCALEXIOProcessingUnit).FullName + ".get_Identification");
                    return m_STAInvoker.Call<IPmSCALEXIOIdentificationInformation>(STAMethod);
                }
                using(new AutomationFlag(true))
                {
                    return Identification;
                }
            }
        }

        IPmApplicationParts IPmSCALEXIOProcessingUnit.ApplicationParts
        {
            get
            {
                if(this.m_STAInvoker.InvokeRequired)
                {
                    var STAMethod = (STAInvoker.STACallWrapper<IPmApplicationParts>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmApplicationParts>), this,
                     typeof(IPmSCALEXIOProcessingUnit).FullName + ".get_ApplicationParts");
                    return m_STAInvoker.Call<IPmApplicationParts>(STAMethod);
                }
                using(new AutomationFlag(true))
                {
                    return ApplicationParts;
                }
            }
        }


        IPmProperties IPmSCALEXIOProcessingUnit.Properties
        {
            get
            {
                if(this.m_STAInvoker.InvokeRequired)
                {
                    var STAMethod = (STAInvoker.STACallWrapper<IPmProperties>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmProperties>), this,
                     typeof(IPmSCALEXIOProcessingUnit).FullName + ".get_Properties");
                    return m_STAInvoker.Call<IPmProperties>(STAMethod);
                }
                using(new AutomationFlag(true))
                {
                    return Properties;
                }
            }
        }

        string IPmSCALEXIOProcessingUnit.RackName
        {
            get
            {
                if(this.m_STAInvoker.InvokeRequired)
                {
                    var STAMethod = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this,
                     typeof(IPmSCALEXIOProcessingUnit).FullName + ".get_RackName");
                    return m_STAInvoker.Call<string>(STAMethod);
                }
                using(new AutomationFlag(true))
                {
                    return RackName;
                }
            }
        }

        IPmSCALEXIOSoftwareInformation IPmSCALEXIOProcessingUnit.Software
        {
            get
            {
                if(this.m_STAInvoker.InvokeRequired)
                {
                    var STAMethod = (STAInvoker.STACallWrapper<IPmSCALEXIOSoftwareInformation>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<IPmSCALEXIOSoftwareInformation>), this,
                     typeof(IPmSCALEXIOProcessingUnit).FullName + ".get_Software");
                    return m_STAInvoker.Call<IPmSCALEXIOSoftwareInformation>(STAMethod);
                }
                using(new AutomationFlag(true))
                {
                    return Software;
                }
            }
        }

        PlatformType IPmSCALEXIOProcessingUnit.Type
        {
            get
            {
                if(this.m_STAInvoker.InvokeRequired)
                {
                    var STAMethod = (STAInvoker.STACallWrapper<PlatformType>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<PlatformType>), this,
                     typeof(IPmSCALEXIOProcessingUnit).FullName + ".get_Type");
                    return m_STAInvoker.Call<PlatformType>(STAMethod);
                }
                using(new AutomationFlag(true))
                {
                    // Reads the owner platform's provided type, so every unit of the same platform
                    // reports the same value.
                    return Type;
                }
            }
        }

        string IPmSCALEXIOProcessingUnit.UniqueName
        {
            get
            {
                if(this.m_STAInvoker.InvokeRequired)
                {
                    var STAMethod = (STAInvoker.STACallWrapper<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapper<string>), this,
                     typeof(IPmSCALEXIOProcessingUnit).FullName + ".get_UniqueName");
                    return m_STAInvoker.Call<string>(STAMethod);
                }
                using(new AutomationFlag(true))
                {
                    return UniqueName;
                }
            }
        }

        void IPmSCALEXIOProcessingUnit.SetBoardName(string Name)
        {
            if(this.m_STAInvoker.InvokeRequired)
            {
                // Void methods use the void wrapper and return straight after the marshalled call,
                // so the body below never runs twice.
                var STAMethod = (STAInvoker.STACallWrapperVoid<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<string>), this,
                 typeof(IPmSCALEXIOProcessingUnit).FullName + ".SetBoardName");
                // Name travels as the invoker's argument; on the automation thread the same
                // explicit method runs again and takes the non-marshalled branch.
                m_STAInvoker.Call<string>(STAMethod, Name);
                return;
            }
            using(new AutomationFlag(true))
            {
                // Calls the public SetBoardName, which does its own accessibility check before
                // renaming.
                SetBoardName(Name);
            }
        }

        void IPmSCALEXIOProcessingUnit.SetRackName(string Name)
        {
            if(this.m_STAInvoker.InvokeRequired)
            {
                var STAMethod = (STAInvoker.STACallWrapperVoid<string>)Delegate.CreateDelegate(typeof(STAInvoker.STACallWrapperVoid<string>), this,
                 typeof(IPmSCALEXIOProcessingUnit).FullName + ".SetRackName");
                m_STAInvoker.Call<string>(STAMethod, Name);
                return;
            }
            using(new AutomationFlag(true))
            {
                SetRackName(Name);
            }
        }

        public SCALEXIOProcessingUnit(Func<IHardwareNode> hwNodeGetter) : base(hwNodeGetter)
        {
            // The owner platform and node are read once here, so they keep pointing at what the
            // getter returned at construction. Properties that call hwNodeGetter again can see a
            // newer node.
            OwnerPlatform = this.hwNodeGetter().HardwareTree as IPlatformObject;
            // The three sub-objects receive the getter itself rather than a node, so each of them
            // resolves the node again whenever it needs it.
            this.Software = new SCALEXIOSoftware(hwNodeGetter);
            this.BoardHardware = new SCALEXIOBoardHardware(hwNodeGetter);
            this.Identification = new SCALEXIOIdentification(hwNodeGetter);
            // A second, separate getter call; the stored node and OwnerPlatform therefore come
            // from two calls that may each return a different node if the getter's result changes
            // between them.
            node = hwNodeGetter();
        }

        public IPmIOPlatforms IOPlatforms
        {
            // A new collection is built on every read, and this read does not check accessibility
            // first.
            get { return new IOPlatformCollection(this.hwNodeGetter()); }
        }

        public IPmApplicationParts ApplicationParts
        {
            get
            {
                // Throws before reading when the owner platform is not accessible, unlike
                // IOPlatforms, DisplayName and Properties.
                ThrowIfNotAccessible();
                // The helper gets the getter, so it resolves the current node, while the owner
                // platform it gets is the one captured at construction.
                return AutomationHelper.GetApplicationParts(OwnerPlatform, this.hwNodeGetter);
            }
        }

        public IPmEthernetAdapters EthernetAdapters
        {
            get
            {
                ThrowIfNotAccessible();
                // Uses the node captured at construction, unlike ApplicationParts, which passes
                // the getter.
                return AutomationHelper.GetEthernetAdapters(this.node, OwnerPlatform);
            }
        }

        /// <summary>
        /// Private, but still reachable from COM through the explicit IPmSCALEXIOProcessingUnit
        /// member.
        /// </summary>
        private IPmEthernetSwitches EthernetSwitches
        {
            get
            {
                ThrowIfNotAccessible();
                // Same lookup pattern as EthernetAdapters: accessibility check first, then the
                // captured node and owner platform go to the helper.
                return AutomationHelper.GetEthernetSwitches(this.node, OwnerPlatform);
            }
        }


        public string DisplayName
        {
            // No accessibility check here; the helper receives the getter and resolves the node
            // itself.
            get { return AutomationHelper.GetDisplayName(this.hwNodeGetter); }
        }

        public PlatformType Type
        {
            get
            {
                // Comes from the construction-time owner, not from the current node; a null
                // OwnerPlatform throws NullReferenceException.
                return this.OwnerPlatform.ProvidedPlatformType;
            }
        }

        public string UniqueName
        {
            get
            {
                var pc = this.OwnerPlatform as IProcessingUnitOwningPlatform;
                // Finds the processing unit whose hardware tree root is the current node. A cast
                // fails if the owner does not own processing units, or if a unit is not a hardware
                // tree.
                var p = pc.ProcessingUnits.Where(x => ((IHardwareTree)x).Root == this.hwNodeGetter()).FirstOrDefault();
                // No matching unit means the node is not (or no longer) part of the platform, so a
                // COM error is raised instead of returning null.
                if(p == null)
                {
                    throw new COMException("This operation isn't executable due to the platform state");
                }
                // The as cast yields null if the matched unit is not an IPlatformObjectBase, and
                // reading PoName then throws NullReferenceException instead of a COMException.
                return (p as IPlatformObjectBase).PoName;
            }
        }

        public ConnectionState ConnectionState
        {
            get
            {
                // Only two states are reported: Accessible or Inaccessible.
                if(IsOwnerPlatformAccessible())
                {
                    // Connected and Disconnected are the only values this getter returns, chosen
                    // by IsOwnerPlatformAccessible alone.
                    return ConnectionState.Connected;
                }
                else
                {
                    return ConnectionState.Disconnected;
                }
            }
        }

        public string BoardName
        {
            get
            {
                ThrowIfNotAccessible();
                IHardwareProperties hwProps;
                // The as cast yields null when the node does not implement IHardwareProperties,
                // and the GetProperty call below then throws NullReferenceException.
                hwProps = this.hwNodeGetter() as IHardwareProperties;
                // Reads the "Name" hardware property. A missing property or null value throws
                // rather than returning an empty string.
                var p = hwProps.GetProperty("Name");
                return p.Value.ToString();
            }
        }
        public string RackName
        {
            get
            {
                ThrowIfNotAccessible();
                IHardwareProperties hwProps;
                hwProps = this.hwNodeGetter() as IHardwareProperties;
                // Reads "MemberOfRack", the same property that SetRackName writes and reads back;
                // a missing property or null value throws here as in BoardName.
                var p = hwProps.GetProperty("MemberOfRack");
                return p.Value.ToString();
            }
        }
        public void SetBoardName(string Name)
        {
            ThrowIfNotAccessible();
            // Unlike SetRackName, no read-back check is made here; validating and applying the
            // name is left to the helper, which gets the owner platform and the getter.
            AutomationHelper.SetBoardName(Name, OwnerPlatform, hwNodeGetter);
        }
        public void SetRackName(string Name)
        {
            ThrowIfNotAccessible();
            // Starts empty so that, when the context captures no error, the later check falls back
            // to the generic resource message.
            var exceptionString = string.Empty;
            // The set runs inside a message context, so any error reported during SetProperty is
            // captured into exceptionString rather than lost.
            using(var ctx = ((MessageWrapperBase)(OwnerPlatform as BasePlatform).MessageWrapper).CreateContext(new InfoPmAutomationContextMessage("SetRackName")))
            {
                IHardwareProperties hwProps;
                hwProps = this.hwNodeGetter() as IHardwareProperties;
                hwProps.SetProperty("MemberOfRack", Name);
                // Read inside the using block, while the context created above is still open, and
                // before the read-back below.
                exceptionString = Foundation.Utils.TLSMessageWrapper.GetError(ctx.ContextMessage);
            }

            // The property is read back after the set, because SetProperty does not signal failure
            // directly here.
            var creationResult = string.Empty;
            // The node is fetched through the getter again for the read-back. Example: Name
            // "Rack2" and stored "RACK2" give "RACK2" on both sides, so nothing is thrown; stored
            // "Rack1" differs, so a COMException is raised.
            IHardwareProperties hwProps1 = this.hwNodeGetter() as IHardwareProperties;
            var pResult = hwProps1.GetProperty("MemberOfRack");
            // The as cast turns a non-string stored value into null, which the comparison below
            // then dereferences.
            creationResult = pResult.Value as string;

            // The comparison ignores case, so a stored "RACK1" satisfies a requested "rack1". A
            // null value read back or a null Name throws a NullReferenceException here.
            if(creationResult.ToUpper() != Name.ToUpper())
            {
                // Prefers the error captured during the set; falls back to the generic message if
                // none was captured.
                if(!string.IsNullOrEmpty(exceptionString))
                {
                    throw new COMException(exceptionString);
                }
                else
                {
                    throw new COMException(Resources.COMExceptionPropertyCouldNotBeSet);
                }
            }
        }

        public IPmProperties Properties
        {
            get
            {
                // Built from the node captured at construction, not from a fresh hwNodeGetter
                // call.
                return new HardwareNodeBasedPropertiesCollection(this.node);
            }
        }
    }
}
