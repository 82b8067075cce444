using System.Windows;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("torneTec.Tests")]

namespace torneTec.SessionManagerGUI
{
  /// <summary>
  /// The installation manager's start: the command line goes to ApplicationState; unless that ended the run, the main window opens.
  /// </summary>
  public partial class App : Application
  {
    protected override void OnStartup(StartupEventArgs e)
    {
      base.OnStartup(e);
      if (ApplicationState.Instance.StartUp(e.Args))
      {
        new MainWindow().Show();
      }
    }
  }
}
