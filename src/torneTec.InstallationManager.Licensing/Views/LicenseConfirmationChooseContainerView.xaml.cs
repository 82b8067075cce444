/*
 * Container-selection page exported by contract name; the base view sets its DataContext from the
 * "ViewModel" navigation parameter.
 */
using System.ComponentModel.Composition;


namespace torneTec.InstallationManager.Licensing.Views
{
    [Export("LicenseConfirmationChooseContainerView")]
    public partial class LicenseConfirmationChooseContainerView :
        LicenseAdministrationBaseView
    {
        public LicenseConfirmationChooseContainerView()
        {
            InitializeComponent();
        }
    }
}
