/*
 * Opening page exported by contract name; on navigation, its DataContext comes from the
 * "ViewModel" parameter.
 */
using System.ComponentModel.Composition;


namespace torneTec.InstallationManager.Licensing.Views
{
    [Export("LostUpdateFileStartView")]
    public partial class LostUpdateFileStartView :
        LicenseAdministrationBaseView
    {
        public LostUpdateFileStartView()
        {
            InitializeComponent();
        }
    }
}
