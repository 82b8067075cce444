namespace torneTec.PlatformManagement.Automation
{
  using torneTec.Common.Types.InterfaceGenerator;
  using torneTec.PlatformManagement.Automation.BaseInterfaces;
  using System.Collections;
  using System.CodeDom.Compiler;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  #region IPmRecentPlatformConfigurationInternal Interface

  /// <summary>
  /// IPmRecentPlatformConfigurationInternal Interface
  /// </summary>
  [ComVisible(true), Guid("794f5742-19af-40fc-85fd-030d375dcdc1"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17"), Description("IPmRecentPlatformConfigurationInternal Interface")]
  public interface IPmRecentPlatformConfiguration
  {
    /// <summary>
    /// Activates the specified entry in the recent platform configuration collection.
    /// </summary>
    [Description("Activates the specified entry in the recent platform configuration collection.")]
    [MethodOrigin(typeof(IPmRecentPlatformConfigurationInternal))]
    void Activate(object Item);

    /// <summary>
    /// Checks whether register information exists in the register information collection.
    /// </summary>
    [Description("Checks whether register information exists in the register information collection.")]
    [MethodOrigin(typeof(IPmRecentPlatformConfigurationInternal))]
    bool Contains(object Index);

    /// <summary>
    /// Deactivates the specified entry in the recent platform configuration collection.
    /// </summary>
    [Description("Deactivates the specified entry in the recent platform configuration collection.")]
    [MethodOrigin(typeof(IPmRecentPlatformConfigurationInternal))]
    void Deactivate(object Item);

    /// <summary>
    /// Exports the recent hardware configuration to the passed file.
    /// </summary>
    [Description("Exports the recent hardware configuration to the passed file.")]
    [MethodOrigin(typeof(IPmRecentPlatformConfigurationInternal))]
    void Export(string FileFullPath, bool OverwriteExistingFile);

    /// <summary>
    /// Returns an enumerator for the register infos collection.
    /// </summary>
    [Description("Returns an enumerator for the register infos collection.")]
    [MethodOrigin(typeof(IPmRecentPlatformConfigurationInternal))]
    IEnumerator GetEnumerator();

    /// <summary>
    /// Imports the comprised platform entries from the passed file to the recent platform configuration and registers them.
    /// </summary>
    [Description("Imports the comprised platform entries from the passed file to the recent platform configuration and registers them.")]
    [MethodOrigin(typeof(IPmRecentPlatformConfigurationInternal))]
    void Import(string FileFullPath);

    /// <summary>
    /// Returns the register information from the collection specified by the index.
    /// </summary>
    [Description("Returns the register information from the collection specified by the index.")]
    [MethodOrigin(typeof(IPmRecentPlatformConfigurationInternal))]
    [return: MarshalAs(UnmanagedType.IDispatch)]
    object Item(object Index);

    /// <summary>
    /// Removes the specified entry from the recent platform configuration collection.
    /// </summary>
    [Description("Removes the specified entry from the recent platform configuration collection.")]
    [MethodOrigin(typeof(IPmRecentPlatformConfigurationInternal))]
    void Remove(object Item);

    /// <summary>
    /// Removes all entries from the recent platform configuration collection.
    /// </summary>
    [Description("Removes all entries from the recent platform configuration collection.")]
    [MethodOrigin(typeof(IPmRecentPlatformConfigurationInternal))]
    void RemoveAll();

    /// <summary>
    /// Returns the number of members in the collection.
    /// </summary>
    [MethodOrigin(typeof(IPmRecentPlatformConfigurationInternal))]
    int Count { [Description("Returns the number of members in the collection.")] get; }
  }

  #endregion IPmRecentPlatformConfigurationInternal Interface
}
