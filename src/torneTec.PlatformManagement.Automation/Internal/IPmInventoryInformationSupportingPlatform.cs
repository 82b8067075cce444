/*
 * Contract for a platform that returns an IPmInventoryInformation object, which holds the XML
 * string and module version.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.ComponentModel.Description("IPmInventoryInformationSupportingPlatform Interface")]
    public interface IPmInventoryInformationSupportingPlatform
    {
        IPmInventoryInformation InventoryInformation
        { [System.ComponentModel.Description("Gets the inventory information as an XML-formatted string. This might be only the DLL version if no more details are available.")] get; }
    }
}
