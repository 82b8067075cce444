/*
 * Exposes DS1007 registration information by adding a collection of per-processing-unit register
 * infos. The members of the two bases named in the attribute, IPmRegisterInfoBase and
 * IPmRegisterInfoName, come with it.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [torneTec.Common.Types.InterfaceGenerator.BaseInterfaces(new string[]
    {
        "IPmRegisterInfoBase",
        "IPmRegisterInfoName"
    })]
    [torneTec.Common.Types.InterfaceGenerator.InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmDS1007RegistrationInfo", System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComVisible(false), System.ComponentModel.Description("Interface to access the DS1007 registration information.")]
    public interface IPmDS1007RegistrationInfoInternal
    {
        IPmProcessingUnitRegisterInfos RegistrationInfos
        { get; }
    }
}
