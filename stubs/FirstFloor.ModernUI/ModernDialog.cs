// Stand-in for the FirstFloor.ModernUI dialog (not served here): shows a plain WPF message box.
using System.Windows;

namespace FirstFloor.ModernUI.Windows.Controls
{
    public class ModernDialog : Window
    {
        public static MessageBoxResult ShowMessage(string text, string title, MessageBoxButton button, Window owner = null)
        {
            return owner == null ? MessageBox.Show(text, title, button) : MessageBox.Show(owner, text, title, button);
        }
    }
}
namespace FirstFloor.ModernUI.Windows.Navigation
{
    // Only imported by the master setup; nothing of it is called.
    public static class NavigationHelper { }
}
