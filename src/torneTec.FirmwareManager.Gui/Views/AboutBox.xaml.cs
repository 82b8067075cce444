/*
 * Code-behind for the About window; it only loads the layout defined in XAML.
 */
using torneTec.Common;
using torneTec.Common.Help;
using torneTec.FirmwareManager.Gui.ViewModels;
using torneTec.FirmwareManager.Gui.Views;
using torneTec.Platform;
using System.Windows;
namespace torneTec.FirmwareManager.Gui.Views
{
	/// <summary>
	/// Interaction logic for AboutBox.xaml
	/// </summary>
	public partial class AboutBox : Window
	{

		public AboutBox()
		{
			InitializeComponent();
		}

	}
}
