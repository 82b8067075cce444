namespace torneTec.PlatformManagement.Automation
{
  using torneTec.Common.Types.InterfaceGenerator;
  using torneTec.PlatformManagement.Automation.BaseInterfaces;
  using System;
  using System.Collections;
  using System.CodeDom.Compiler;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  #region IPmRecentHardwareItemCollection Interface

  /// <summary>
  /// IPmRecentHardwareItemCollection Interface
  /// </summary>
  [ComVisible(true), Guid("dd70884d-8794-4abb-8af9-a40c8a5f8997"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17"), Description("IPmRecentHardwareItemCollection Interface")]
  public interface IPmRecentHardwareItemCollection
  {
    /// <summary>
    /// Checks whether register information exists in the register information collection.
    /// </summary>
    [Description("Checks whether register information exists in the register information collection.")]
    [MethodOrigin(typeof(IPmRecentHardwareItemCollectionInternal))]
    bool Contains(object Index);

    /// <summary>
    /// Returns an enumerator for the register infos collection.
    /// </summary>
    [Description("Returns an enumerator for the register infos collection.")]
    [MethodOrigin(typeof(IPmRecentHardwareItemCollectionInternal))]
    IEnumerator GetEnumerator();

    /// <summary>
    /// Returns the register information from the collection specified by the index.
    /// </summary>
    [Description("Returns the register information from the collection specified by the index.")]
    [MethodOrigin(typeof(IPmRecentHardwareItemCollectionInternal))]
    [return: MarshalAs(UnmanagedType.IDispatch)]
    IPmRecentHardwareItem Item(object Index);

    /// <summary>
    /// Returns the number of members in the collection.
    /// </summary>
    [MethodOrigin(typeof(IPmRecentHardwareItemCollectionInternal))]
    int Count { [Description("Returns the number of members in the collection.")] get; }
  }

  #endregion IPmRecentHardwareItemCollection Interface
}
