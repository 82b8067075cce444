/*
 * Window code-behind whose constructor only builds the content declared in its paired XAML through
 * InitializeComponent.
 */
using System.Windows;


namespace torneTec.PlatformManagement.BasicControls.Views
{
  /// <summary>
  /// Interaction logic for ManageRecentPlatformConfigurationWindow.xaml
  /// </summary>
  public partial class ManageRecentPlatformConfigurationWindow : Window
  {
    public ManageRecentPlatformConfigurationWindow()
    {
      this.InitializeComponent();
    }
  }
}
