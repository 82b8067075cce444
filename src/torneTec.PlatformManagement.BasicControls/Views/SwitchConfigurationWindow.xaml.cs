/*
 * Window code-behind that only runs InitializeComponent to build its XAML-declared content.
 */
using System.Windows;
using torneTec.InterfaceDefinitions.PlatformManagement.PHS;

namespace torneTec.PlatformManagement.BasicControls.Views
{
  public partial class SwitchConfigurationWindow : Window
  {
    public SwitchConfigurationWindow()
    {
      this.InitializeComponent();
    }
  }
}
