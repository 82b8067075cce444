using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using torneTec.Common.Types.InterfaceGenerator;
using torneTec.InterfaceDefinition.Attributes;

namespace torneTec.PlatformManagement.Automation {

[GeneratedCode("DispatchInterfaceGenerator.exe", "3.0.0.17")]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
[Description("IPmVEOSApplicationInternal Interface")]
[Guid("e733375d-bac1-46fd-9065-46193cf5dd35")]
[ComVisible(true)]
public interface IPmVEOSApplication
{
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmVEOSApplicationInternal))]    [Description("Pauses the offline simulation application.")]
    void Pause();
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmVEOSApplicationInternal))]    [Description("Steps through the offline simulation application.")]
    void SingleStep();
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmVEOSApplicationInternal))]    [Description("Starts the offline simulation application.")]
    void Start();
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmVEOSApplicationInternal))]    [Description("Stops the offline simulation application")]
    void Stop();
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmVEOSApplicationInternal))]    [Description("Unloads the offline simulation application.")]
    void Unload();
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmVEOSApplicationInternal))]    IPmApplicationParts ApplicationParts { get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmVEOSApplicationInternal))]    ApplicationState State { [Description("Gets the state of the offline simulation application.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmRealTimeApplicationBase))]    string FullPath { get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmRealTimeApplicationBase))]    string Name { get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmRealTimeApplicationBase))]    DateTime BuildDateTime { get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmRealTimeApplicationBase))]    IPmProperties Properties { [Description("Gets the supported property collection of the realtimeapplication properties.")] get; }
}
}
