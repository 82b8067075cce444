/*
 * Exposes DS1202 registration information by adding a collection of per-processing-unit register
 * infos. The members of IPmRegisterInfoBase and IPmRegisterInfoName, named in the attribute, come
 * with it.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [torneTec.Common.Types.InterfaceGenerator.BaseInterfaces(new string[]
    {
        "IPmRegisterInfoBase",
        "IPmRegisterInfoName"
    })]
    [torneTec.Common.Types.InterfaceGenerator.InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmDS1202RegistrationInfo", System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComVisible(false), System.ComponentModel.Description("Interface to access the DS1202 registration information.")]
    public interface IPmDS1202RegistrationInfoInternal
    {
        IPmProcessingUnitRegisterInfos RegistrationInfos
        { get; }
    }
}
