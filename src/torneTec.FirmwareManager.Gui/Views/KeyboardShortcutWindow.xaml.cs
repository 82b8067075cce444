/*
 * Code-behind for the keyboard shortcut window; it only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using torneTec.FirmwareManager.Gui.Models;

namespace torneTec.FirmwareManager.Gui.Views
{
    /// <summary>
    /// Interaction logic for KeyboardShortcutWindow.xaml
    /// </summary>
    public partial class KeyboardShortcutWindow : Window
	{
		public KeyboardShortcutWindow()
		{
			InitializeComponent();
		}
	}
}
