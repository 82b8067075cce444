using System.Windows;

namespace torneTec.Platform
{
    /// <summary>
    /// The services of the host component that its plug-ins find in the service provider.
    /// </summary>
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
