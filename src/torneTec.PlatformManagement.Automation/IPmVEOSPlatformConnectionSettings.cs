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
[Description("IPmVEOSPlatformConnectionSettings interface.")]
[Guid("ad5ca0e7-ccc3-4a56-b7bf-bc9574adea45")]
[ComVisible(true)]
public interface IPmVEOSPlatformConnectionSettings
{
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmVEOSPlatformConnectionSettingsInternal))]    string BoardName { [Description("Gets or sets the board name as the filter criterion for a scan.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmVEOSPlatformConnectionSettingsInternal))]    string IPAddress { [Description("Gets or sets the IP address as the filter criterion for a scan.")] get; }
}
}
