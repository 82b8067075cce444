/*
 * Exposes DS1403 registration information by adding a collection of per-processing-unit register
 * infos. The members of the two bases named in the attribute come with it.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [torneTec.Common.Types.InterfaceGenerator.BaseInterfaces(new string[]
    {
        "IPmRegisterInfoBase",
        "IPmRegisterInfoName"
    })]
    [torneTec.Common.Types.InterfaceGenerator.InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmDS1403RegistrationInfo", System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComVisible(false), System.ComponentModel.Description("IPmDS1403RegistrationInfoInternal Interface")]
    public interface IPmDS1403RegistrationInfoInternal
    {
        IPmProcessingUnitRegisterInfos RegistrationInfos
        { get; }
    }
}
