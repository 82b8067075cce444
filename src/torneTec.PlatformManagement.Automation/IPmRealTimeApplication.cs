/*
 * Exposes a loaded real-time application to COM automation clients as a dispatch interface. Every
 * member is read-only and carries a MethodOrigin attribute naming IPmRealTimeApplicationBase as
 * the interface that declares it.
 */
namespace torneTec.PlatformManagement.Automation
{
    using torneTec.Common.Types.InterfaceGenerator;
    using torneTec.PlatformManagement.Automation.Internal;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    #region IPmRealTimeApplication Interface

    /// <summary>
    /// IPmRealTimeApplicationInternal Interface
    /// </summary>
    [ComVisible(true), Guid("cc02af0f-7cbe-4cb6-8215-c9b8d276b215"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17"), Description("IPmRealTimeApplicationInternal Interface")]
    public interface IPmRealTimeApplication
    {
      #region Properties

      /// <summary>
      /// Has only a getter, so automation clients can query the path but not change it.
      /// </summary>
      [MethodOrigin(typeof(IPmRealTimeApplicationBase))]
      string FullPath { get; }

      /// <summary>
      /// Read-only name of the application, taken from the same base interface.
      /// </summary>
      [MethodOrigin(typeof(IPmRealTimeApplicationBase))]
      string Name { get; }

      /// <summary>
      /// Reaches COM clients as an automation date value, because that is how DateTime crosses
      /// IDispatch.
      /// </summary>
      [MethodOrigin(typeof(IPmRealTimeApplicationBase))]
      DateTime BuildDateTime { get; }

      /// <summary>
      /// Gets the supported property collection of the realtimeapplication properties.
      /// </summary>
      [MethodOrigin(typeof(IPmRealTimeApplicationBase))]
      IPmProperties Properties { [Description("Gets the supported property collection of the realtimeapplication properties.")] get; }
      #endregion Properties
    }

    #endregion IPmRealTimeApplication Interface
}
