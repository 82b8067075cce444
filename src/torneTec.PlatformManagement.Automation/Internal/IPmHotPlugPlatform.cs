/*
 * Gives a single read-only PlugState value for a hot-plug platform. This contract offers no way to
 * change it.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.ComponentModel.Description("IPmHotPlugPlatform Interface")]
    public interface IPmHotPlugPlatform
    {
        PlugState PlugState
        { [System.ComponentModel.Description("Returns the platform's plug state.")] get; }
    }
}
