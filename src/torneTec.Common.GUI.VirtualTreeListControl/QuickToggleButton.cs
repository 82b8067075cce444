/*
 * Toggles on mouse press instead of on release. The empty OnClick keeps the click that follows
 * from toggling the button back or raising Click.
 */
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace torneTec.Common.GUI.VirtualTreeListControl
{
    public class QuickToggleButton : ToggleButton
    {
        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // A null IsChecked stays null, because negating a null bool? gives null.
            IsChecked = !IsChecked;
        }

        protected override void OnClick()
        {
        }
    }
}
