using System.Windows.Controls;

namespace torneTec.PlatformManagement.BasicControls.Controls
{
    /// <summary>
    /// The wizard pane that chooses the firmware archive.
    /// </summary>
    public partial class FirmwareWizardArchiveSelectionPane : UserControl
    {
        public FirmwareWizardArchiveSelectionPane()
        {
            InitializeComponent();
        }
    }
}
