/*
 * Contract for an I/O board that reports its PHS-bus address as a read-only string. The DS230x and
 * DS4505 boards list it as a base.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.ComponentModel.Description("IPmPHSSupportingIOPlatform Interface")]
    public interface IPmPHSSupportingIOPlatform
    {
        string PHSBusAddress
        { [System.ComponentModel.Description("Gets the PHS-bus address of the I/O board.")] get; }
    }
}
