using System.Windows;
using System.Windows.Controls;

namespace torneTec.FirmwareManager.Gui.Views
{
    /// <summary>
    /// Interaction logic for LogFileViewer.xaml
    /// </summary>
    public partial class LogFileViewer : Window
    {
        /// <summary>
        /// Only loads the XAML; no code-behind logic.
        /// </summary>
        public LogFileViewer()
        {
            InitializeComponent();
        }
	}
}
