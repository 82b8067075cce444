namespace torneTec.PlatformManagement.Automation
{
  using torneTec.Common.Types.InterfaceGenerator;
  using System;
  using System.Collections;
  using System.CodeDom.Compiler;
  using System.ComponentModel;
  using System.Runtime.InteropServices;

  #region IPmRealTimeApplicationPartsInternal Interface

  /// <summary>
  /// IPmRealTimeApplicationPartsInternal Interface
  /// </summary>
  [ComVisible(false), InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmApplicationParts", ComInterfaceType.InterfaceIsIDispatch), Description("IPmRealTimeApplicationPartsInternal Interface")]
  public interface IPmRealTimeApplicationPartsInternal
  {
    #region IPmApplications Members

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
    IPmApplicationPart Item(object Index);

    /// <summary>
    /// Returns True if an element that is accessible by the specified string is in the collection.
    /// </summary>
    [Description("Returns True if an element that is accessible by the specified string is in the collection.")]
    bool Contains(string RTAppName);
    #endregion IPmApplications Members
  }
  #endregion IPmRealTimeApplicationPartsInternal Interface
}
