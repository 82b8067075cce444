using System.Windows.Controls;

namespace torneTec.PlatformManagement.BasicControls.Controls
{
    /// <summary>
    /// The wizard pane that chooses the firmware components to update.
    /// </summary>
    public partial class FirmwareWizardComponentSelectionPane : UserControl
    {
        public FirmwareWizardComponentSelectionPane()
        {
            InitializeComponent();
        }
    }
}
