namespace torneTec.PlatformManagement.Automation
{
  using torneTec.Common.Types.InterfaceGenerator;
  using System;
  using System.Collections;
  using System.CodeDom.Compiler;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  #region IPmRealTimeApplicationsInternal Interface

  /// <summary>
  /// IPmRealTimeApplications Interface
  /// </summary>
  [ComVisible(true), Guid("1d546e5b-ca34-4464-ae20-55c6847d0b71"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17"), Description("IPmRealTimeApplicationsInternal Interface")]
  public interface IPmRealTimeApplications
  {
    /// <summary>
    /// Returns True if an element that is accessible by the specified string is in the collection.
    /// </summary>
    [Description("Returns True if an element that is accessible by the specified string is in the collection.")]
    [MethodOrigin(typeof(IPmRealTimeApplicationsInternal))]
    bool Contains(string RTAppName);

    /// <summary>
    /// Returns an enumerator for the realtime applications.
    /// </summary>
    [Description("Returns an enumerator for the realtime applications.")]
    [MethodOrigin(typeof(IPmRealTimeApplicationsInternal))]
    IEnumerator GetEnumerator();

    /// <summary>
    /// Returns a real-time application from the collection.
    /// </summary>
    [Description("Returns a real-time application from the collection.")]
    [MethodOrigin(typeof(IPmRealTimeApplicationsInternal))]
    IPmControllableRealTimeApplication Item(object Index);

    /// <summary>
    /// Returns the number of real-time applications in the collection.
    /// </summary>
    [MethodOrigin(typeof(IPmRealTimeApplicationsInternal))]
    int Count { [Description("Returns the number of real-time applications in the collection.")] get; }
  }

  /// <summary>
  /// IPmRealTimeApplicationsInternal Interface
  /// </summary>
  [ComVisible(false), InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmRealTimeApplications", ComInterfaceType.InterfaceIsIDispatch), Description("IPmRealTimeApplicationsInternal Interface")]
  public interface IPmRealTimeApplicationsInternal
  {
    /// <summary>
    /// Returns the number of real-time applications in the collection.
    /// </summary>
    int Count { [Description("Returns the number of real-time applications in the collection.")] get; }

    /// <summary>
    /// Returns an enumerator for the realtime applications.
    /// </summary>
    [Description("Returns an enumerator for the realtime applications.")]
    IEnumerator GetEnumerator();

    /// <summary>
    /// Returns a real-time application from the collection.
    /// </summary>
    [Description("Returns a real-time application from the collection.")]
    IPmControllableRealTimeApplication Item(object Index);

    /// <summary>
    /// Returns True if an element that is accessible by the specified string is in the collection.
    /// </summary>
    [Description("Returns True if an element that is accessible by the specified string is in the collection.")]
    bool Contains(string RTAppName);
  }
  #endregion IPmRealTimeApplicationsInternal Interface
}
