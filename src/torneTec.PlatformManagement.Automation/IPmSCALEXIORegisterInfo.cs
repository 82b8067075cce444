using torneTec.PlatformManagement.Automation.BaseInterfaces;
using torneTec.Common.Types.Automation;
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
[Description("IPmSCALEXIOPlatformInternal Interface")]
[Guid("cb74f475-41af-403a-ba45-e45f62a34a65")]
[ComVisible(true)]
public interface IPmSCALEXIORegisterInfo
{
    [MethodOrigin(typeof(IPmRegisterInfoAlias))]    string AliasName { get; set; }
    [MethodOrigin(typeof(IPmRegisterInfoBase))]    PlatformType Type { [Description("Returns the type of the platform.")] get; }
    [MethodOrigin(typeof(IPmRegisterInfoBoardName))]    string BoardName { get; set; }
    [MethodOrigin(typeof(IPmRegisterInfoMACAddress))]    string MACAddress { [Description("Gets or sets the MAC address.")] get; set; }
    [MethodOrigin(typeof(IPmRegisterInfoNetClient))]    string NetClient { get; set; }
}
}
