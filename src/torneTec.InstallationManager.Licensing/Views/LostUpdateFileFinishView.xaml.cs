/*
 * Closing page exported by name; the base view assigns its DataContext from the "ViewModel"
 * navigation parameter.
 */
using System.ComponentModel.Composition;


namespace torneTec.InstallationManager.Licensing.Views
{
    [Export("LostUpdateFileFinishView")]
    public partial class LostUpdateFileFinishView :
        LicenseAdministrationBaseView
    {
        public LostUpdateFileFinishView()
        {
            InitializeComponent();
        }
    }
}
