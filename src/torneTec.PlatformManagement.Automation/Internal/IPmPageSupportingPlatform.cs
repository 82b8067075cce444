/*
 * Contract for a platform with memory pages that exposes the active, reference and working pages
 * as IPmPlatformPage objects. All three are getters, so switching pages is not part of this
 * contract.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.ComponentModel.Description("IPmPageSupportingPlatform Interface")]
    public interface IPmPageSupportingPlatform
    {
        IPmPlatformPage ActivePage
        { [System.ComponentModel.Description("Returns the active page.")] get; }

        IPmPlatformPage ReferencePage
        { [System.ComponentModel.Description("Returns the Reference page.")] get; }

        IPmPlatformPage WorkingPage
        { [System.ComponentModel.Description("Returns the Reference page.")] get; }
    }
}
