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
[Description("IPmUnit Interface")]
[Guid("274784cc-f94b-41bf-92a3-3c301d0f98e2")]
[ComVisible(true)]
public interface IPmUnit
{
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmUnitInternal))]    void SetName(string Name);
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmUnitInternal))]    string Name { [Description("Gets the name of the unit.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmUnitInternal))]    IPmProperties Properties { [Description("Gets the supported property collection of the platform properties.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmUnitInternal))]    string Type { [Description("Gets the type of the unit.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmRackNameOwningHardwareElement))]    void SetRackName(string Name);
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.BaseInterfaces.IPmRackNameOwningHardwareElement))]    string RackName { [Description("Gets the name of the rack the hardware element belongs to.")] get; }
}
}
