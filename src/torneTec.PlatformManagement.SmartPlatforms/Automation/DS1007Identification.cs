/*
 * Exposes a board's IP address, serial number and MAC address to COM automation clients by reading
 * named properties off a hardware node, which is fetched from a getter on each read. The public
 * override getters call ThrowIfNotAccessible and then do the lookup. They return an empty string
 * or zero when the node or the property is missing. The explicit interface getters are the COM
 * entry points: when the invoker reports InvokeRequired they marshal through it, otherwise they
 * open an AutomationFlag scope and delegate to the matching override.
 */
using System.Runtime.InteropServices;

using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.PlatformObjects.Automation;
using torneTec.PlatformManagement.PlatformObjects.Properties;

using IHardwareNode = torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.IHardwareNode;
using IHardwareProperties = torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.IHardwareProperties;
using IHardwareProperty = torneTec.InterfaceDefinitions.PlatformManagement.PlatformInterfaces.IHardwareProperty;

namespace torneTec.PlatformManagement.Platforms.Automation
{
  /// <summary>
  /// Implementation of the automation interface IPmDS1007IdentificationInformation.
  /// </summary>
  [ComVisible(true), 
    ComDefaultInterface(typeof(torneTec.PlatformManagement.Automation.IPmDS1007IdentificationInformation)),
    ClassInterface(ClassInterfaceType.AutoDispatch)]
  public sealed class DS1007Identification : HybridProcessorBoardIdentificationInformation, torneTec.PlatformManagement.Automation.IPmDS1007IdentificationInformation
  {
    /// <summary>
    /// Each instance has its own invoker, and its InvokeRequired check decides which branch every
    /// explicit interface getter takes.
    /// </summary>
    private torneTec.Common.Automation.STAInvoker m_STAInvoker = new torneTec.Common.Automation.STAInvoker();

    #region private fields

    private IPlatformObject ownerPlatform;

    #endregion
    #region public constructors
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="hwNodeGetter">Returns the actual hardware node.</param>
    public DS1007Identification(System.Func<IHardwareNode> hwNodeGetter)
      : base(hwNodeGetter)
    {
      // The getter runs once here to capture the node's hardware tree; the as cast leaves
      // ownerPlatform null when the tree does not implement IPlatformObject.
      ownerPlatform = hwNodeGetter().HardwareTree as IPlatformObject;
    }
    #endregion
    #region IDS1007IdentificationInformation Member

    /// <summary>
    /// Type of the control unit.<br/>
    /// Not supported any more.
    /// </summary>
    public override string BoardType
    {
      // Every read throws, and the explicit interface BoardType getter delegates here, so
      // automation callers reach this exception too.
      get { throw new System.Runtime.InteropServices.COMException(string.Format(Resources.COMExceptionNoLongerSupported));}
    }

    /// <summary>
    /// IP address of the control unit.
    /// </summary>
    public override string IPAddress
    {
      get
      {
        ThrowIfNotAccessible();
        string result = string.Empty;
        // The node is requested again on each read, so the value comes from whatever node the
        // getter returns now rather than one held from construction.
        IHardwareNode hardwareNode = hwNodeGetter();
        if (hardwareNode != null)
        {
          // The cast assumes the node also implements IHardwareProperties; the address is taken
          // from the property named "NetClient".
          IHardwareProperty hardwareProperty = ((IHardwareProperties)hardwareNode).GetProperty("NetClient");
          if (hardwareProperty != null)
          {
            // The as cast yields null when the stored value is not a string, so the result can be
            // null even though it starts as empty.
            result = hardwareProperty.Value as string;
          }
        }
        return result;
      }
    }

    /// <summary>
    /// Serial number of the control unit.
    /// </summary>
    public override int SerialNumber
    {
      get
      {
        ThrowIfNotAccessible();
        int result = 0;
        IHardwareNode hardwareNode = hwNodeGetter();
        if (hardwareNode != null)
        {
          IHardwareProperty hardwareProperty = ((IHardwareProperties)hardwareNode).GetProperty("SerialNumber");
          if (hardwareProperty != null)
          {
            // Convert.ToInt32 accepts boxed numbers or numeric strings, for example "1234" gives
            // 1234, and a null value gives 0. A non-numeric string throws FormatException.
            result = System.Convert.ToInt32(hardwareProperty.Value);
          }
        }
        return result;
      }
    }

    /// <summary>
    /// MAC address of the control unit.
    /// </summary>
    public override string MACAddress
    {
      get
      {
        ThrowIfNotAccessible();
        string result = string.Empty;
        IHardwareNode hardwareNode = hwNodeGetter();
        if (hardwareNode != null)
        {
          IHardwareProperty hardwareProperty = ((IHardwareProperties)hardwareNode).GetProperty("MACAddress");
          if (hardwareProperty != null)
          {
            // As with the IP address, a non-string value makes this null rather than empty.
            result = hardwareProperty.Value as string;
          }
        }
        return result;
      }
    }



    #region Wrapped Automation methods

    /// <summary>
    /// Type of the control unit.<br/>
    /// </summary>
    string torneTec.PlatformManagement.Automation.IPmDS1007IdentificationInformation.BoardType
    { get {
      // When marshalling is needed, the lambda casts this to the interface so the same explicit
      // getter runs again through the invoker.
      if (m_STAInvoker.InvokeRequired)
      {
        var dlgt = new torneTec.Common.Automation.STAInvoker.STACallWrapper<string>(() => ((torneTec.PlatformManagement.Automation.IPmDS1007IdentificationInformation)this).BoardType);
        return m_STAInvoker.Call(dlgt);
      }
      else
      {
        // The flag scope is disposed when the override returns or throws, so the flag covers only
        // this one read.
        using (new torneTec.Common.Automation.AutomationFlag(true))
        {
          return BoardType;
        }
      }
    } }

    /// <summary>
    /// IP address of the control unit.
    /// </summary>
    string torneTec.PlatformManagement.Automation.IPmDS1007IdentificationInformation.IPAddress
    { get {
      // Same dispatch pattern as BoardType, ending in the IPAddress override.
      if (m_STAInvoker.InvokeRequired)
      {
        var dlgt = new torneTec.Common.Automation.STAInvoker.STACallWrapper<string>(() => ((torneTec.PlatformManagement.Automation.IPmDS1007IdentificationInformation)this).IPAddress);
        return m_STAInvoker.Call(dlgt);
      }
      else
      {
        using (new torneTec.Common.Automation.AutomationFlag(true))
        {
          return IPAddress;
        }
      }
    } }

    /// <summary>
    /// MAC address of the control unit.
    /// </summary>
    string torneTec.PlatformManagement.Automation.IPmDS1007IdentificationInformation.MACAddress
    { get {
      // Same dispatch pattern, ending in the MACAddress override.
      if (m_STAInvoker.InvokeRequired)
      {
        var dlgt = new torneTec.Common.Automation.STAInvoker.STACallWrapper<string>(() => ((torneTec.PlatformManagement.Automation.IPmDS1007IdentificationInformation)this).MACAddress);
        return m_STAInvoker.Call(dlgt);
      }
      else
      {
        using (new torneTec.Common.Automation.AutomationFlag(true))
        {
          return MACAddress;
        }
      }
    } }

    /// <summary>
    /// Serial number of the control unit.
    /// </summary>
    int torneTec.PlatformManagement.Automation.IPmDS1007IdentificationInformation.SerialNumber
    { get {
      // Same dispatch pattern with an int result, ending in the SerialNumber override, which may
      // yield 0.
      if (m_STAInvoker.InvokeRequired)
      {
        var dlgt = new torneTec.Common.Automation.STAInvoker.STACallWrapper<int>(() => ((torneTec.PlatformManagement.Automation.IPmDS1007IdentificationInformation)this).SerialNumber);
        return m_STAInvoker.Call(dlgt);
      }
      else
      {
        using (new torneTec.Common.Automation.AutomationFlag(true))
        {
          return SerialNumber;
        }
      }
    } }

    #endregion

    #endregion
  }
}
