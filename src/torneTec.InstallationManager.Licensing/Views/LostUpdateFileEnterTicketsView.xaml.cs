/*
 * Ticket entry page exported by contract name; it inherits navigation handling that binds the
 * "ViewModel" parameter.
 */
using System.ComponentModel.Composition;


namespace torneTec.InstallationManager.Licensing.Views
{
    [Export("LostUpdateFileEnterTicketsView")]
    public partial class LostUpdateFileEnterTicketsView :
        LicenseAdministrationBaseView
    {
        public LostUpdateFileEnterTicketsView()
        {
            InitializeComponent();
        }
    }
}
