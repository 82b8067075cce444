using System.Windows;

namespace torneTec.PlatformManagement.BasicControls.Views
{
    /// <summary>
    /// The modal progress of a background task; its model is <see cref="ProgressWindowModel"/>.
    /// </summary>
    public partial class ProgressWindow : Window
    {
        public ProgressWindow()
        {
            InitializeComponent();
        }
    }
}
