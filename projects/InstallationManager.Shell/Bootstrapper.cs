/*
 * Composes the shell with MEF. Run builds the container, creates the main window with the status
 * bar as its DataContext and the container's region manager attached, initialises the exported
 * modules, and only then shows the window. CreateContainer also creates and initialises the
 * session manager, puts it and the other shared services into the container, and points the
 * service locator at it. CreateContainer and InitializeModules are static, so they can be called
 * without Run.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Xml.Linq;
using CommonServiceLocator;
using Prism.Events;
using Prism.Modularity;
using Prism.Regions;
using torneTec.Common.Matlab;
using torneTec.InstallationManager.Views;
using torneTec.SessionManager;

namespace torneTec.InstallationManager.Shell
{
    /// <summary>
    /// Builds the shell: a MEF container over the library and the shell, the service locator on
    /// it, the session manager, MATLAB integration manager, region manager and event aggregator
    /// exported, the main window with its regions, then every exported module initialized.
    /// </summary>
    internal class Bootstrapper
    {
        internal CompositionContainer Container { get; private set; }

        internal void Run(System.Windows.Application application)
        {
            SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "Start.", nameof(this.Run));
            this.Container = CreateContainer();
            // This is the same RegionManager instance that CreateContainer composed into the
            // container.
            var regionManager = this.Container.GetExportedValue<IRegionManager>();

            var mainWindow = new MainWindow { DataContext = this.Container.GetExportedValue<Interfaces.IStatusBar>() };
            // Attaching the container's region manager to the window ties the window's regions to
            // the instance that modules import.
            RegionManager.SetRegionManager(mainWindow, regionManager);
            application.MainWindow = mainWindow;

            // Modules are initialised before Show, so their work is done before the window
            // appears.
            InitializeModules(this.Container);
            mainWindow.Show();
            SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "End.", nameof(this.Run));
        }

        internal static CompositionContainer CreateContainer()
        {
            // Only exported parts from the assembly that defines ShellRegions and from this
            // assembly are found.
            var catalog = new AggregateCatalog(new AssemblyCatalog(typeof(ShellRegions).Assembly), new AssemblyCatalog(typeof(Bootstrapper).Assembly));
            var container = new CompositionContainer(catalog);
            var sessionManager = new InstallationSetServer();
            // The session manager is initialised before it is composed. The integration manager is
            // created from that initialised instance.
            sessionManager.Initialize();
            container.ComposeExportedValue(sessionManager);
            container.ComposeExportedValue(MatlabIntegrationManager.CreateInstance(sessionManager));
            container.ComposeExportedValue<IRegionManager>(new RegionManager());
            container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
            // The provider lambda creates a new MefServiceLocator over this container on each
            // call.
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocator(container));

            // The executable white list is optional and is loaded only when the file exists in the
            // application's base directory.
            string whiteList = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExecutableWhiteList.xml");
            if (File.Exists(whiteList))
            {
                RunningProgramsManager.Instance.SetWhiteList(XDocument.Load(whiteList));
            }

            return container;
        }

        internal static void InitializeModules(CompositionContainer container)
        {
            // Each IModule export is logged and then initialised in the order the container
            // returns them. An exception from Initialize stops the loop and propagates to Run.
            foreach (IModule module in container.GetExportedValues<IModule>())
            {
                SessionManagerLogging.WriteInfoLogEntry(typeof(Bootstrapper), "Initializing module " + module.GetType().FullName + ".", nameof(InitializeModules));
                module.Initialize();
            }
        }
    }
}
