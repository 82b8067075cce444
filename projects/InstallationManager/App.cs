using System.Windows;
using torneTec.SessionManager;
using torneTec.SessionManagerGUI.Validator;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("torneTec.Tests")]

namespace torneTec.SessionManagerGUI
{
  /// <summary>
  /// The installation manager's start: the command line goes to ApplicationState; unless that ended the run, the
  /// session manager reads the machine's installation sets, the preconditions and view models are set up on it and
  /// the main window opens.
  /// </summary>
  public partial class App : Application
  {
    protected override void OnStartup(StartupEventArgs e)
    {
      base.OnStartup(e);
      ApplicationState state = ApplicationState.Instance;
      if (state.StartUp(e.Args))
      {
        state.EvalIMConfig();
        InstallationSetServer server = new InstallationSetServer();
        server.Initialize();
        state.SessionManager = server;
        PreconditionValidator.Initialize(server);
        state.InitializeModels();
        new MainWindow().Show();
      }
    }
  }
}
