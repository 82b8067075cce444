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
[InterfaceAccess(AccessMemberType.permConfigAllowed, "torneTec.PlatformManagement.Automation.ConfigurationAllowed")]
[Description("IPmSubstitutePlatformInternal interface")]
[Guid("799819df-e3bb-4039-bebf-e7d521f91348")]
[ComVisible(true)]
public interface IPmSubstitutePlatform
{
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBasePlatform))]    [Description("Connects the platform to the specified (virtual) hardware according to the current configuration settings.")]
    void Connect();
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBasePlatform))]    [Description("Disconnects the platform from the (virtual) hardware.")]
    void Disconnect();
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBasePlatform))]    string Name { [Description("Gets the name of the device used in an experiment.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBasePlatform))]    string DisplayName { [Description("Gets the name of the device, including type information, as shown in the navigator.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBasePlatform))]    string UniqueName { [Description("Gets the name of the platform used in the Platform Manager.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBasePlatform))]    bool IsAssignable { [Description("Gets a value indicating whether the platform is assignable.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBasePlatform))]    ConnectionState ConnectionState { [Description("Gets the current connection state to indicate whether the device is connected.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBasePlatform))]    Capabilities Capabilities { [Description("Gets the capabilities of the platform.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmBasePlatform))]    PlatformType Type { [Description("Gets the type of the platform.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmVariableDescriptionSupportingPlatform))]    object VariableDescriptions { [Description("Returns the list of variable descriptions available for the platform.")] get; }
    [MethodOrigin(typeof(torneTec.PlatformManagement.Automation.Internal.IPmVariableDescriptionSupportingPlatform))]    object ActiveVariableDescription { [Description("Returns the platform's active variable description.")] get; }
}
}
