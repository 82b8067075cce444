/*
 * Constant keys naming the main view's regions. Each value extends a shorter key with a dotted
 * suffix, so the wizard and scenarios panes share the license administration tab prefix, which in
 * turn extends the main tab control key.
 */
namespace torneTec.InstallationManager.Views
{
    public static class ShellRegions
    {
        public const string MainViewTabControl = "InstallationManager.MainView.TabControl";
        public const string InstallationsTabControl = "InstallationManager.MainView.TabControl.Installations";
        public const string InstallationDetailsTabControl = "InstallationManager.MainView.TabControl.InstallationDetails";
        public const string LicenseAdministrationTabControl = "InstallationManager.MainView.TabControl.LicenseAdministration";
        public const string LicenseAdministrationWizardPane = "InstallationManager.MainView.TabControl.LicenseAdministration.WizardPane";
        public const string LicenseAdministrationScenariosPane = "InstallationManager.MainView.TabControl.LicenseAdministration.LicenseAdministrationScenariosPane";
    }
}
