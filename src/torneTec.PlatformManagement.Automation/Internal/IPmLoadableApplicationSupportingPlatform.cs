/*
 * Contract for a platform with loadable applications. The available list and the active one are
 * both typed as object, so callers must cast them to whatever type the implementation returns.
 */
namespace torneTec.PlatformManagement.Automation.Internal
{
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.ComponentModel.Description("IPmLoadableApplicationSupportingPlatform Interface")]
    public interface IPmLoadableApplicationSupportingPlatform
    {
        object LoadableApplications
        { [System.ComponentModel.Description("Returns the list of loadable applications available for the platform.")] get; }

        object ActiveLoadableApplication
        { [System.ComponentModel.Description("Returns the platform's active loadable application.")] get; }
    }
}
