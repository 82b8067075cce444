/*
 * Holds a single read-write flag on a platform. As a bool it has only on and off, and this
 * contract fixes no default.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.ComponentModel.Description("IPmDisplayStatusInformationSupportingPlatform Interface.")]
    public interface IPmDisplayStatusInformationSupportingPlatform
    {
        [System.ComponentModel.Description("Gets or sets whether dialogs are displayed when the interface connection is lost or reestablished.")]
        bool DisplayStatusInformation
        { get; set; }
    }
}
