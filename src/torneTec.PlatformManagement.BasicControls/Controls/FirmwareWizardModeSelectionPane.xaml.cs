using System.Windows.Controls;

namespace torneTec.PlatformManagement.BasicControls.Controls
{
    /// <summary>
    /// The wizard pane that chooses between updating and repairing the firmware.
    /// </summary>
    public partial class FirmwareWizardModeSelectionPane : UserControl
    {
        public FirmwareWizardModeSelectionPane()
        {
            InitializeComponent();
        }
    }
}
