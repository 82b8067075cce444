using torneTec.PlatformManagement.Automation.BaseInterfaces;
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
[Description("IPmSCALEXIORegistrationInfoInternal Interface")]
[Guid("2f2df4ee-7fad-40fa-a2c9-ec83d3e02f97")]
[ComVisible(true)]
public interface IPmSCALEXIORegistrationInfo
{
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmSCALEXIORegistrationInfoInternal))]    IPmProcessingUnitRegisterInfos RegistrationInfos { get; }
    [MethodOrigin(typeof(IPmRegisterInfoBase))]    PlatformType Type { [Description("Returns the type of the platform.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmRegisterInfoName))]    string Name { [Description("Gets the custom platform, processing unit or processor board name.")] get; [Description("Sets the custom platform, processing unit or processor board name.")] set; }
}
}
