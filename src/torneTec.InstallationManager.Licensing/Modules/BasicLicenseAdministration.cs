/*
 * Prism module that, on initialization, logs the CodeMeter runtime version, starts a silent
 * collection of local containers, and registers the licensing views with the main tab region and
 * its license administration sub-region. Any exception in these steps is logged and not rethrown.
 */
using CommonServiceLocator;
using Prism.Modularity;
using Prism.Mef.Modularity;
using Prism.Regions;
using System;

using torneTec.InstallationManager.Licensing.Views;

using torneTec.SessionManager;
using torneTec.SessionManager.Licensing;
using Constants = torneTec.SessionManager.Licensing.Constants;

namespace torneTec.InstallationManager.Licensing.Modules
{
    /// <summary>
    /// Exported through MEF so Prism's module catalog can find and create this module.
    /// </summary>
    [ModuleExport(typeof(BasicLicenseAdministration))]
    public class BasicLicenseAdministration : IModule
    {
        /// <summary>
        /// Initialize module BasicLicenseAdministration.
        /// </summary>
        public void Initialize()
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", "Initialize");
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Current CodeMeter runtime version: '" + Constants.CodeMeterRuntimeVersion + "'.", "Initialize");

                // Starts the collection in the background without a wait dialog and returns at
                // once, so views may first see empty collections that fill in later.
                Models.LicenseContainers.Instance.RefreshLocalSilent();

                IRegionManager regionManager = ServiceLocator.Current.GetInstance<IRegionManager>();
                regionManager.RegisterViewWithRegion("InstallationManager.MainView.TabControl", typeof(LicensingView));
                regionManager.RegisterViewWithRegion("InstallationManager.MainView.TabControl.LicenseAdministration", typeof(LicenseOverviewView));
                regionManager.RegisterViewWithRegion("InstallationManager.MainView.TabControl.LicenseAdministration", typeof(ContainersView));
                regionManager.RegisterViewWithRegion("InstallationManager.MainView.TabControl.LicenseAdministration", typeof(LicenseAdministrationView));

                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", "Initialize");
            }
            catch (Exception exc)
            {
                // An exception is logged instead of thrown, so module loading goes on, but any
                // views after the failing step stay unregistered.
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exc, "Initialize");
            }
        }
    }
}
