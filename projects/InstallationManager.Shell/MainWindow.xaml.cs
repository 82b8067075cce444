using System.Windows;

namespace torneTec.InstallationManager.Shell
{
    /// <summary>
    /// The shell's window: the main tab control and the installations tab control as regions,
    /// and the status bar.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            this.InitializeComponent();
        }
    }
}
