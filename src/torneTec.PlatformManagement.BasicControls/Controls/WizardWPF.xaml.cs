/*
 * Declares callback delegates returning a bool or string, and an interface exposing a WPF element.
 */
namespace torneTec.PlatformManagement.BasicControls.Controls
{
    public delegate bool BoolProvider();
    public delegate string StringProvider();
    public delegate string SingleParamStringProvider(object Parameter);

    public interface IWizardControlProvider
    {
        System.Windows.UIElement Control { get; }
    }
}
