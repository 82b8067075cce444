namespace torneTec.PlatformManagement.Automation
{
  using torneTec.Common.Types.InterfaceGenerator;
  using torneTec.PlatformManagement.Automation.BaseInterfaces;
  using System;
  using System.Collections;
  using System.CodeDom.Compiler;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  #region IPmRegisterInfosInternal Interface

  /// <summary>
  /// IPmRegisterInfosInternal Interface
  /// </summary>
  [ComVisible(true), Guid("8ea326d5-ec06-4f1c-a195-0ad9e5d76573"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17"), Description("IPmRegisterInfosInternal Interface")]
  public interface IPmRegisterInfos
  {
    /// <summary>
    /// Checks whether register information exists in the register information collection.
    /// </summary>
    [Description("Checks whether register information exists in the register information collection.")]
    [MethodOrigin(typeof(IPmRegisterInfosInternal))]
    bool Contains(object Index);

    /// <summary>
    /// Returns an enumerator for the register infos collection.
    /// </summary>
    [Description("Returns an enumerator for the register infos collection.")]
    [MethodOrigin(typeof(IPmRegisterInfosInternal))]
    IEnumerator GetEnumerator();

    /// <summary>
    /// Returns the register information from the collection specified by the index.
    /// </summary>
    [Description("Returns the register information from the collection specified by the index.")]
    [MethodOrigin(typeof(IPmRegisterInfosInternal))]
    [return: MarshalAs(UnmanagedType.IDispatch)]
    object Item(object Index);

    /// <summary>
    /// Removes register information from the collection.
    /// </summary>
    [Description("Removes register information from the collection.")]
    [MethodOrigin(typeof(IPmRegisterInfosInternal))]
    void Remove(object Index);

    /// <summary>
    /// Removes all register information from the collection.
    /// </summary>
    [Description("Removes all register information from the collection.")]
    [MethodOrigin(typeof(IPmRegisterInfosInternal))]
    bool RemoveAll();

    /// <summary>
    /// Returns the number of members in the collection.
    /// </summary>
    [MethodOrigin(typeof(IPmRegisterInfosInternal))]
    int Count { [Description("Returns the number of members in the collection.")] get; }
  }

  #endregion IPmRegisterInfosInternal Interface
}
