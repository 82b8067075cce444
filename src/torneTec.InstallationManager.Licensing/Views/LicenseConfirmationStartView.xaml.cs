/*
 * First confirmation page, exported by contract name; it gets its view model from the "ViewModel"
 * navigation parameter.
 */
using System.ComponentModel.Composition;


namespace torneTec.InstallationManager.Licensing.Views
{
    [Export("LicenseConfirmationStartView")]
    public partial class LicenseConfirmationStartView :
        LicenseAdministrationBaseView
    {
        public LicenseConfirmationStartView()
        {
            InitializeComponent();
        }
    }
}
