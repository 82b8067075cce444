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
[Description("IPmVEOSIdentificationInformation interface.")]
[Guid("6911ee01-72fd-40ac-acd1-1bfab3ddb052")]
[ComVisible(true)]
public interface IPmVEOSIdentificationInformation
{
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmVEOSIdentificationInformationInternal))]    string BoardName { [Description("Gets the board name of VEOS.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmVEOSIdentificationInformationInternal))]    string BoardType { [Description("Gets the board type of VEOS.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmVEOSIdentificationInformationInternal))]    string IPAddress { [Description("Gets the IP address of VEOS.")] get; }
}
}
