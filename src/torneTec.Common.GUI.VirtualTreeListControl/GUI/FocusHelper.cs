/*
 * Sets keyboard focus on an element and selects all of its text. The work is queued on the
 * element's dispatcher at Input priority, so already queued work of higher priority, such as
 * layout and rendering, runs first.
 */
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace torneTec.Common.GUI.VirtualTreeListControl.GUI
{
    /// <summary>
    /// Helper to set Focus to a WPF component
    /// </summary>
    public static class FocusHelper
    {
        public static void Focus(UIElement element)
        {
            element.Dispatcher.BeginInvoke(
                DispatcherPriority.Input,
                new ThreadStart(
                    delegate
                    {
                        element.Focus();
                        ((TextBox)element).SelectAll();
                    }));
        }
    }
}
