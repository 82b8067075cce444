using System.Windows;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("torneTec.Tests")]

namespace torneTec.InstallationManager.Shell
{
    /// <summary>
    /// The installation manager's start: the bootstrapper builds the shell and its modules.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            new Bootstrapper().Run(this);
        }
    }
}
