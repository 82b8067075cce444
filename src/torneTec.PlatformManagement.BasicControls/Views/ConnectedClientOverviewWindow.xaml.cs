using System.Windows;

namespace torneTec.PlatformManagement.BasicControls.Views
{
  /// <summary>
  /// The clients connected to a platform's processing units, grouped by processing unit; its
  /// model is <see cref="ViewModels.ConnectedClientOverviewViewModel"/>.
  /// </summary>
  public partial class ConnectedClientOverviewWindow : Window
  {
    public ConnectedClientOverviewWindow()
    {
      this.InitializeComponent();
    }
  }
}
