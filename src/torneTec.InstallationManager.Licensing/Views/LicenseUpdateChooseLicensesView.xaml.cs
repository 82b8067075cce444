/*
 * License update selection page exported by name; the base view supplies the DataContext and
 * size-relative height values.
 */
using System.ComponentModel.Composition;


namespace torneTec.InstallationManager.Licensing.Views
{
    [Export("LicenseUpdateChooseLicensesView")]
    public partial class LicenseUpdateChooseLicensesView :
        LicenseAdministrationBaseView
    {
        public LicenseUpdateChooseLicensesView()
        {
            InitializeComponent();
        }
    }
}
