/*
 * Contract for a platform that exposes its connected I/O platforms as one read-only collection.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.ComponentModel.Description("IPmIOPlatformSupportingPlatform Interface")]
    public interface IPmIOPlatformSupportingPlatform
    {
        IPmIOPlatforms IOPlatforms
        { [System.ComponentModel.Description("Gets the connected I/O platforms.")] get; }
    }
}
