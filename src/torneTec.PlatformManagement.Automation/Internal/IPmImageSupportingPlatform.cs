/*
 * Contract for a platform that reports the full path of its ECU image file as a read-only string.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.ComponentModel.Description("IPmImageSupportingPlatform Interface")]
    public interface IPmImageSupportingPlatform
    {
        string ECUImageFullPath
        { [System.ComponentModel.Description("Gets the path to the ECU image file.")] get; }
    }
}
