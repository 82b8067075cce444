/*
 * Exposes one DS1403 processing unit to COM automation clients through IPmDS1403ProcessingUnit.
 * Each explicit interface member first checks m_STAInvoker.InvokeRequired and, if it is set,
 * re-issues the same interface call through the invoker. Otherwise the member reads the matching
 * public member inside an AutomationFlag(true) scope. Most public members ask AutomationHelper or
 * the hardware node for fresh data, while the software, board hardware, identification and host
 * interface objects are built once in the constructor and held in fields. The node comes from the
 * hwNodeGetter passed in, and its HardwareTree, taken once as IPlatformObject into OwnerPlatform,
 * is what the platform-level lookups use.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using torneTec.Common.Automation;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces;
using torneTec.PlatformManagement.Automation;
using torneTec.PlatformManagement.PlatformObjects.Automation;
using torneTec.PlatformManagement.PlatformObjects.IOPlatforms;

namespace torneTec.PlatformManagement.Platforms.Automation
{
  [ComVisible(true)]
  [ComDefaultInterface(typeof (IPmDS1403ProcessingUnit))]
  [ClassInterface(ClassInterfaceType.AutoDispatch)]
  public sealed class DS1403ProcessingUnit : AccessibleHwNodeAutomationBase, IPmDS1403ProcessingUnit
  {
    /// <summary>
    /// These four fields hold the concrete objects the constructor creates. Their public setters
    /// convert with as, so assigning an object of another class that only implements the interface
    /// stores null here.
    /// </summary>
    private DS1403Software software;
    private DS1403BoardHardware boardHardware;
    private DS1403Identification identification;
    private HostInterfaceInformation hostInterface;
    /// <summary>
    /// Captured once in the constructor from the node's HardwareTree. It is null if that tree is
    /// not an IPlatformObject.
    /// </summary>
    private IPlatformObject OwnerPlatform;
    /// <summary>
    /// Node reference captured once at construction. EthernetAdapters, EthernetSwitches and
    /// Properties use this reference, whereas BoardName, IOPlatforms and UniqueName call
    /// hwNodeGetter again on each read.
    /// </summary>
    private IHardwareNode node;
    private STAInvoker m_STAInvoker = new STAInvoker();

    IPmApplicationParts IPmDS1403ProcessingUnit.ApplicationParts
    {
      get
      {
        // All explicit members below follow this pattern: when InvokeRequired is set, the lambda
        // calls this same interface getter again through Call, and its result is returned
        // unchanged.
        if (this.m_STAInvoker.InvokeRequired)
          return this.m_STAInvoker.Call<IPmApplicationParts>(new STAInvoker.STACallWrapper<IPmApplicationParts>(() => ((IPmDS1403ProcessingUnit) this).ApplicationParts));
        IPmApplicationParts applicationParts;
        // The using block disposes the AutomationFlag as soon as the public getter returns or
        // throws, so the flag covers only this one read.
        using (new AutomationFlag(true))
          applicationParts = this.ApplicationParts;
        return applicationParts;
      }
    }

    IPmDS1403HardwareInformation IPmDS1403ProcessingUnit.BoardHardware
    {
      get
      {
        if (this.m_STAInvoker.InvokeRequired)
          return this.m_STAInvoker.Call<IPmDS1403HardwareInformation>(new STAInvoker.STACallWrapper<IPmDS1403HardwareInformation>(() => ((IPmDS1403ProcessingUnit) this).BoardHardware));
        IPmDS1403HardwareInformation boardHardware;
        using (new AutomationFlag(true))
          boardHardware = this.BoardHardware;
        return boardHardware;
      }
    }

    string IPmDS1403ProcessingUnit.BoardName
    {
      get
      {
        if (this.m_STAInvoker.InvokeRequired)
          return this.m_STAInvoker.Call<string>(new STAInvoker.STACallWrapper<string>(() => ((IPmDS1403ProcessingUnit) this).BoardName));
        string boardName;
        using (new AutomationFlag(true))
          boardName = this.BoardName;
        return boardName;
      }
    }

    ConnectionState IPmDS1403ProcessingUnit.ConnectionState
    {
      get
      {
        if (this.m_STAInvoker.InvokeRequired)
          return this.m_STAInvoker.Call<ConnectionState>(new STAInvoker.STACallWrapper<ConnectionState>(() => ((IPmDS1403ProcessingUnit) this).ConnectionState));
        ConnectionState connectionState;
        using (new AutomationFlag(true))
          connectionState = this.ConnectionState;
        return connectionState;
      }
    }

    string IPmDS1403ProcessingUnit.DisplayName
    {
      get
      {
        if (this.m_STAInvoker.InvokeRequired)
          return this.m_STAInvoker.Call<string>(new STAInvoker.STACallWrapper<string>(() => ((IPmDS1403ProcessingUnit) this).DisplayName));
        string displayName;
        using (new AutomationFlag(true))
          displayName = this.DisplayName;
        return displayName;
      }
    }

    IPmEthernetAdapters IPmDS1403ProcessingUnit.EthernetAdapters
    {
      get
      {
        if (this.m_STAInvoker.InvokeRequired)
          return this.m_STAInvoker.Call<IPmEthernetAdapters>(new STAInvoker.STACallWrapper<IPmEthernetAdapters>(() => ((IPmDS1403ProcessingUnit) this).EthernetAdapters));
        IPmEthernetAdapters ethernetAdapters;
        using (new AutomationFlag(true))
          ethernetAdapters = this.EthernetAdapters;
        return ethernetAdapters;
      }
    }

    IPmEthernetSwitches IPmDS1403ProcessingUnit.EthernetSwitches
    {
      get
      {
        if (this.m_STAInvoker.InvokeRequired)
          return this.m_STAInvoker.Call<IPmEthernetSwitches>(new STAInvoker.STACallWrapper<IPmEthernetSwitches>(() => ((IPmDS1403ProcessingUnit) this).EthernetSwitches));
        IPmEthernetSwitches ethernetSwitches;
        using (new AutomationFlag(true))
          ethernetSwitches = this.EthernetSwitches;
        return ethernetSwitches;
      }
    }

    IPmHostInterfaceInformation IPmDS1403ProcessingUnit.HostInterface
    {
      get
      {
        if (this.m_STAInvoker.InvokeRequired)
          return this.m_STAInvoker.Call<IPmHostInterfaceInformation>(new STAInvoker.STACallWrapper<IPmHostInterfaceInformation>(() => ((IPmDS1403ProcessingUnit) this).HostInterface));
        IPmHostInterfaceInformation hostInterface;
        using (new AutomationFlag(true))
          hostInterface = this.HostInterface;
        return hostInterface;
      }
    }

    IPmIOPlatforms IPmDS1403ProcessingUnit.IOPlatforms
    {
      get
      {
        if (this.m_STAInvoker.InvokeRequired)
          return this.m_STAInvoker.Call<IPmIOPlatforms>(new STAInvoker.STACallWrapper<IPmIOPlatforms>(() => ((IPmDS1403ProcessingUnit) this).IOPlatforms));
        IPmIOPlatforms iOplatforms;
        using (new AutomationFlag(true))
          iOplatforms = this.IOPlatforms;
        return iOplatforms;
      }
    }

    IPmDS1403IdentificationInformation IPmDS1403ProcessingUnit.Identification
    {
      get
      {
        if (this.m_STAInvoker.InvokeRequired)
          return this.m_STAInvoker.Call<IPmDS1403IdentificationInformation>(new STAInvoker.STACallWrapper<IPmDS1403IdentificationInformation>(() => ((IPmDS1403ProcessingUnit) this).Identification));
        IPmDS1403IdentificationInformation identification;
        using (new AutomationFlag(true))
          identification = this.Identification;
        return identification;
      }
    }

    IPmProperties IPmDS1403ProcessingUnit.Properties
    {
      get
      {
        if (this.m_STAInvoker.InvokeRequired)
          return this.m_STAInvoker.Call<IPmProperties>(new STAInvoker.STACallWrapper<IPmProperties>(() => ((IPmDS1403ProcessingUnit) this).Properties));
        IPmProperties properties;
        using (new AutomationFlag(true))
          properties = this.Properties;
        return properties;
      }
    }

    IPmDS1403SoftwareInformation IPmDS1403ProcessingUnit.Software
    {
      get
      {
        if (this.m_STAInvoker.InvokeRequired)
          return this.m_STAInvoker.Call<IPmDS1403SoftwareInformation>(new STAInvoker.STACallWrapper<IPmDS1403SoftwareInformation>(() => ((IPmDS1403ProcessingUnit) this).Software));
        IPmDS1403SoftwareInformation software;
        using (new AutomationFlag(true))
          software = this.Software;
        return software;
      }
    }

    PlatformType IPmDS1403ProcessingUnit.Type
    {
      get
      {
        if (this.m_STAInvoker.InvokeRequired)
          return this.m_STAInvoker.Call<PlatformType>(new STAInvoker.STACallWrapper<PlatformType>(() => ((IPmDS1403ProcessingUnit) this).Type));
        PlatformType type;
        using (new AutomationFlag(true))
          type = this.Type;
        return type;
      }
    }

    string IPmDS1403ProcessingUnit.UniqueName
    {
      get
      {
        if (this.m_STAInvoker.InvokeRequired)
          return this.m_STAInvoker.Call<string>(new STAInvoker.STACallWrapper<string>(() => ((IPmDS1403ProcessingUnit) this).UniqueName));
        string uniqueName;
        using (new AutomationFlag(true))
          uniqueName = this.UniqueName;
        return uniqueName;
      }
    }

    void IPmDS1403ProcessingUnit.SetBoardName(string Name)
    {
      // Same dispatch as the getters but with the void wrapper; Name is handed to Call as an
      // argument rather than captured in a lambda.
      if (this.m_STAInvoker.InvokeRequired)
        this.m_STAInvoker.Call<string>(new STAInvoker.STACallWrapperVoid<string>(((IPmDS1403ProcessingUnit) this).SetBoardName), Name);
      else
      {
        using (new AutomationFlag(true))
          this.SetBoardName(Name);
      }
    }

    /// <summary>
    /// Calls hwNodeGetter once for OwnerPlatform and once for node. The four information objects
    /// receive the getter itself, so they resolve the node on their own.
    /// </summary>
    public DS1403ProcessingUnit(Func<IHardwareNode> hwNodeGetter) : base(hwNodeGetter)
    {
      this.OwnerPlatform = this.hwNodeGetter().HardwareTree as IPlatformObject;
      // Each object is assigned through its public setter, which keeps it only because it is of
      // the field's concrete type.
      this.Software = (IPmDS1403SoftwareInformation) new DS1403Software(hwNodeGetter);
      this.BoardHardware = (IPmDS1403HardwareInformation) new DS1403BoardHardware(hwNodeGetter);
      this.Identification = (IPmDS1403IdentificationInformation) new DS1403Identification(hwNodeGetter);
      this.HostInterface = (IPmHostInterfaceInformation) new HostInterfaceInformation(hwNodeGetter);
      this.node = hwNodeGetter();
    }

    /// <summary>
    /// Checks accessibility first, then lets AutomationHelper gather the parts from OwnerPlatform
    /// and the node getter; the helper is called on every read.
    /// </summary>
    public IPmApplicationParts ApplicationParts
    {
      get
      {
        this.ThrowIfNotAccessible();
        return AutomationHelper.GetApplicationParts(this.OwnerPlatform, this.hwNodeGetter);
      }
    }

    public IPmDS1403HardwareInformation BoardHardware
    {
      get
      {
        // Returns whatever the setter last stored, which is null if a value that is not a
        // DS1403BoardHardware was assigned.
        return (IPmDS1403HardwareInformation) this.boardHardware;
      }
      set
      {
        this.boardHardware = value as DS1403BoardHardware;
      }
    }

    public IPmEthernetAdapters EthernetAdapters
    {
      get
      {
        this.ThrowIfNotAccessible();
        return AutomationHelper.GetEthernetAdapters(this.node, this.OwnerPlatform);
      }
    }

    /// <summary>
    /// Private, so outside this class it is reachable only through the explicit
    /// IPmDS1403ProcessingUnit.EthernetSwitches getter.
    /// </summary>
    private IPmEthernetSwitches EthernetSwitches
    {
      get
      {
        this.ThrowIfNotAccessible();
        return AutomationHelper.GetEthernetSwitches(this.node, this.OwnerPlatform);
      }
    }

    public IPmHostInterfaceInformation HostInterface
    {
      get
      {
        return (IPmHostInterfaceInformation) this.hostInterface;
      }
      set
      {
        this.hostInterface = value as HostInterfaceInformation;
      }
    }

    public IPmDS1403IdentificationInformation Identification
    {
      get
      {
        return (IPmDS1403IdentificationInformation) this.identification;
      }
      set
      {
        this.identification = value as DS1403Identification;
      }
    }

    public IPmProperties Properties
    {
      get
      {
        // A new properties collection over the cached node is built on each read, so two reads
        // give two different collection objects.
        return (IPmProperties) new HardwareNodeBasedPropertiesCollection(this.node);
      }
    }

    public IPmDS1403SoftwareInformation Software
    {
      get
      {
        return (IPmDS1403SoftwareInformation) this.software;
      }
      set
      {
        this.software = value as DS1403Software;
      }
    }

    public string BoardName
    {
      get
      {
        this.ThrowIfNotAccessible();
        // Reads the "Name" hardware property from the node that hwNodeGetter returns now, and
        // gives back its value as text.
        return ((IHardwareProperties) this.hwNodeGetter()).GetProperty("Name").Value.ToString();
      }
    }

    public IPmIOPlatforms IOPlatforms
    {
      get
      {
        // Like Properties, this wraps a new collection around the node on every read, and it makes
        // no accessibility check.
        return (IPmIOPlatforms) new IOPlatformCollection(this.hwNodeGetter());
      }
    }

    public ConnectionState ConnectionState
    {
      get
      {
        // No ThrowIfNotAccessible call here. The state comes only from IsOwnerPlatformAccessible:
        // true gives Connected and false gives Disconnected.
        return this.IsOwnerPlatformAccessible() ? ConnectionState.Connected : ConnectionState.Disconnected;
      }
    }

    public string DisplayName
    {
      get
      {
        return AutomationHelper.GetDisplayName(this.hwNodeGetter);
      }
    }

    public PlatformType Type
    {
      get
      {
        // The type is read from OwnerPlatform's ProvidedPlatformType, not from the node.
        return ((IPlatformObject) this.OwnerPlatform).ProvidedPlatformType;
      }
    }

    public string UniqueName
    {
      get
      {
        // Searches OwnerPlatform's processing units for the first one whose tree Root is the very
        // object the getter returns now. Because both sides are interfaces, this is a reference
        // comparison. For example, with units A and B and the current node being B's Root, B is
        // chosen.
        IProcessingUnit processingUnit = (this.OwnerPlatform as IProcessingUnitOwningPlatform).ProcessingUnits.Where<IProcessingUnit>((Func<IProcessingUnit, bool>) (x => ((IHardwareTree) x).Root == this.hwNodeGetter())).FirstOrDefault<IProcessingUnit>();
        // If no unit has this node as its root, COM callers receive a COMException instead of a
        // name.
        if (processingUnit == null)
          throw new COMException("This operation isn't executable due to the platform state");
        return (processingUnit as IPlatformObjectBase).PoName;
      }
    }

    /// <summary>
    /// Guarded like BoardName, but the rename is done by AutomationHelper against OwnerPlatform and
    /// the node getter rather than by writing the Name property here.
    /// </summary>
    public void SetBoardName(string Name)
    {
      this.ThrowIfNotAccessible();
      AutomationHelper.SetBoardName(Name, this.OwnerPlatform, this.hwNodeGetter);
    }
  }
}
