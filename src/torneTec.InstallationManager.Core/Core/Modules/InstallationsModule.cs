/*
 * Registers four view types with the installations tab control region when the module is
 * initialized, and logs the start and end of that step. The region manager comes from the global
 * service locator, so the locator must be set up before Initialize runs.
 */
using System;
using CommonServiceLocator;
using Prism.Mef.Modularity;
using Prism.Modularity;
using Prism.Regions;
using torneTec.InstallationManager.Core.Views;
using torneTec.InstallationManager.Views;
using torneTec.SessionManager;

namespace torneTec.InstallationManager.Core.Modules
{
    /// <summary>
    /// The module of the installations: its views become tabs of the installations tab control.
    /// </summary>
    [ModuleExport(typeof(InstallationsModule))]
    public class InstallationsModule : IModule
    {
        public void Initialize()
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", "Initialize");

                IRegionManager regionManager = ServiceLocator.Current.GetInstance<IRegionManager>();
                // Prism adds each registered view when the region appears, or at once if it
                // already exists, so the order of these calls sets the order of the tabs.
                regionManager.RegisterViewWithRegion(ShellRegions.InstallationsTabControl, typeof(InstallationsView));
                regionManager.RegisterViewWithRegion(ShellRegions.InstallationsTabControl, typeof(EncryptedInstallationsView));
                regionManager.RegisterViewWithRegion(ShellRegions.InstallationsTabControl, typeof(MatlabInstallationsView));
                regionManager.RegisterViewWithRegion(ShellRegions.InstallationsTabControl, typeof(AppExtensionsView));

                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", "Initialize");
            }
            catch (Exception exc)
            {
                // The exception is logged and not rethrown, so module loading goes on; views
                // registered before the failure stay registered.
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, exc, "Initialize");
            }
        }
    }
}
