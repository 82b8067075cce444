/*
 * Final confirmation page exported by name; on navigation, the base view binds it to the passed
 * "ViewModel" parameter.
 */
using System.ComponentModel.Composition;


namespace torneTec.InstallationManager.Licensing.Views
{
    [Export("LicenseConfirmationFinishView")]
    public partial class LicenseConfirmationFinishView :
        LicenseAdministrationBaseView
    {
        public LicenseConfirmationFinishView()
        {
            InitializeComponent();
        }
    }
}
