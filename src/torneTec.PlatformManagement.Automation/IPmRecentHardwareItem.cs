namespace torneTec.PlatformManagement.Automation
{
  using torneTec.Common.Types.InterfaceGenerator;
  using torneTec.PlatformManagement.Automation.BaseInterfaces;
  using System.CodeDom.Compiler;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  #region IPmRecentHardwareItem Interface

  /// <summary>
  /// IPmRecentHardwareItem Interface
  /// </summary>
  [ComVisible(true), Guid("472f7572-4567-4371-8ccc-2bcc7ae84a57"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17"), Description("IPmRecentHardwareItem Interface")]
  public interface IPmRecentHardwareItem
  {
    /// <summary>
    /// Returns the active flag.
    /// </summary>
    [MethodOrigin(typeof(IPmRecentHardwareItemInternal))]
    bool Active { [Description("Returns the active flag.")] get; }

    /// <summary>
    /// Returns the children collection.
    /// </summary>
    [MethodOrigin(typeof(IPmRecentHardwareItemInternal))]
    IPmRecentHardwareItemCollection Children { [Description("Returns the children collection.")] get; }

    /// <summary>
    /// Returns the connection type.
    /// </summary>
    [MethodOrigin(typeof(IPmRecentHardwareItemInternal))]
    InterfaceConnectionType ConnectionType { [Description("Returns the connection type.")] get; }

    /// <summary>
    /// Returns the IPAddress.
    /// </summary>
    [MethodOrigin(typeof(IPmRecentHardwareItemInternal))]
    string IPAddress { [Description("Returns the IPAddress.")] get; }

    /// <summary>
    /// Returns the MACAddress.
    /// </summary>
    [MethodOrigin(typeof(IPmRecentHardwareItemInternal))]
    string MACAddress { [Description("Returns the MACAddress.")] get; }

    /// <summary>
    /// Returns the type of the platform.
    /// </summary>
    [MethodOrigin(typeof(IPmRecentHardwareItemInternal))]
    string PlatformType { [Description("Returns the type of the platform.")] get; }

    /// <summary>
    /// Returns the serial number.
    /// </summary>
    [MethodOrigin(typeof(IPmRecentHardwareItemInternal))]
    string SerialNumber { [Description("Returns the serial number.")] get; }

    /// <summary>
    /// Returns the platform's unique name.
    /// </summary>
    [MethodOrigin(typeof(IPmRecentHardwareItemInternal))]
    string UniqueName { [Description("Returns the platform's unique name.")] get; }
  }

  #endregion IPmRecentHardwareItem Interface
}
