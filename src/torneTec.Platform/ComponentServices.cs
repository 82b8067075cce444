using System.Windows;

namespace torneTec.Platform
{
    /// <summary>
    /// The services of the host component that its plug-ins find in the service provider.
    /// </summary>
    [System.Runtime.InteropServices.Guid("F18B7690-B729-4448-A2AB-53E043EDD784")]
    public interface IComponentServices
    {
    }

    /// <summary>
    /// The component services of a WPF host: its main window.
    /// </summary>
    public class ComponentServices : IComponentServices
    {
        public ComponentServices(Window mainWindow)
        {
            this.MainWindow = mainWindow;
        }

        public Window MainWindow { get; private set; }
    }
}
