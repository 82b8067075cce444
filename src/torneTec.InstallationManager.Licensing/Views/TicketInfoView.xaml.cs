/*
 * Ticket display page exported by contract name; its view model arrives through the "ViewModel"
 * navigation parameter.
 */
using System.ComponentModel.Composition;


namespace torneTec.InstallationManager.Licensing.Views
{
    [Export("TicketInfoView")]
    public partial class TicketInfoView :
        LicenseAdministrationBaseView
    {
        public TicketInfoView()
        {
            InitializeComponent();
        }
    }
}
