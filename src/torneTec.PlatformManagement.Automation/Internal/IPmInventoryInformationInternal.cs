/*
 * Carries inventory data as two read-only strings, one with XML-formatted inventory and one with a
 * module version, under the public name IPmInventoryInformation.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [torneTec.Common.Types.InterfaceGenerator.InterfaceDeclaration("torneTec.PlatformManagement.Automation", "IPmInventoryInformation", System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComVisible(false), System.ComponentModel.Description("IPmInventoryInformationInternal Interface")]
    public interface IPmInventoryInformationInternal
    {
        string XMLInventoryInformation
        { get; }

        string ModuleVersion
        { get; }
    }
}
