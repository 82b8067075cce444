/*
 * Builds the main window from ApplicationState.Instance. The licence tab's view is made with the
 * session manager, the develop and licence tabs are shown or collapsed by their flags, the main
 * view model becomes the DataContext, and AppStartupView chooses the first tab. The session
 * manager and view models must be set on the state before this constructor runs, as App does.
 */
using System.Windows;

namespace torneTec.SessionManagerGUI
{
  /// <summary>
  /// The main window: the tabs of the installation manager, opened on ApplicationState.AppStartupView; the licence
  /// tab's view is made with the session manager.
  /// </summary>
  public partial class MainWindow : Window
  {
    public MainWindow()
    {
      InitializeComponent();
      this.licenseTab.Content = new LicenseInfoView.LicenseInfoView(ApplicationState.Instance.SessionManager);
      this.developTab.Visibility = ApplicationState.Instance.ShowDevelopTab ? Visibility.Visible : Visibility.Collapsed;
      this.licenseTab.Visibility = ApplicationState.Instance.ShowLicenseTab ? Visibility.Visible : Visibility.Collapsed;
      this.DataContext = ApplicationState.Instance.MainWindowViewModel;
      switch (ApplicationState.Instance.AppStartupView)
      {
        case ApplicationState.ManagerViews.MatlabView: this.mainTabControl.SelectedItem = this.matlabTab; break;
        case ApplicationState.ManagerViews.LicenseView: this.mainTabControl.SelectedItem = this.licenseTab; break;
        case ApplicationState.ManagerViews.DiagnosticsView: this.mainTabControl.SelectedItem = this.diagnosticsTab; break;
        // The program fault tab is made visible only when it is the start view. A start view with
        // no case here leaves the tab control's selection unchanged.
        case ApplicationState.ManagerViews.ProgramFaultView:
          this.programFaultTab.Visibility = Visibility.Visible;
          this.mainTabControl.SelectedItem = this.programFaultTab;
          break;
        case ApplicationState.ManagerViews.HelpView: this.mainTabControl.SelectedItem = this.helpTab; break;
        case ApplicationState.ManagerViews.AppExtensionView: this.mainTabControl.SelectedItem = this.extensionsTab; break;
      }
    }
  }
}
