using System.Windows;

namespace torneTec.FirmwareManager.Gui.Views
{
	/// <summary>
	/// Interaction logic for SplashWindow.xaml; its model (<see cref="Models.SplashWindowModel"/>)
	/// runs the start-up.
	/// </summary>
	public partial class SplashWindow : Window
	{
		public SplashWindow()
		{
			InitializeComponent();
		}
	}
}
