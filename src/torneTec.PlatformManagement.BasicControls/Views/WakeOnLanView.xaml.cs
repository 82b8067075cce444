/*
 * Despite the View in its name this is a Window, and its constructor only runs InitializeComponent
 * to build the layout declared in its paired XAML.
 */
using System.Windows;
using System.Windows.Controls;
using torneTec.InterfaceDefinitions.PlatformManagement.PHS;
using torneTec.PlatformManagement.Foundation.PHS;

namespace torneTec.PlatformManagement.BasicControls.Views
{
  /// <summary>
  /// Interaction logic for WakeOnLanView.xaml
  /// </summary>
  public partial class WakeOnLanView : Window
  {
    public WakeOnLanView()
    {
      this.InitializeComponent();
    }
  }
}
