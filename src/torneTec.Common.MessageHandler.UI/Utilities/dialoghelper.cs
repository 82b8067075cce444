/*
 * Positions dialogs relative to an owner, trims their title bar, controls closing, routes F1 to
 * help, and walks the visual and logical trees; also provides a disposable wait cursor. Closing is
 * governed by a shared static set. A window set up with disableClose cancels every close unless it
 * is in the set, and SetCloseOnDestroyHandler adds it only while closing it after its owner
 * closes. That handler needs Window.Owner to be set, which happens in SetOwner only through the
 * main-window fallback, not through a native owner handle.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using torneTec.Common.MessageHandler.Tracing;

namespace torneTec.Common.MessageHandler.Utilities
{
    /// <summary>
    /// Window helpers of the dialogs: owner, title bar, closing and help (F1) handling.
    /// </summary>
    internal static class DialogHelper
    {
        internal static void SetOwner(Window window, IntPtr owner, TraceWriterAdapter trace)
        {
            try
            {
                // A native handle sets only the Win32 owner through WindowInteropHelper;
                // Window.Owner stays null.
                if (owner != IntPtr.Zero)
                {
                    new WindowInteropHelper(window).Owner = owner;
                    window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }
                else if (Application.Current?.MainWindow != null && Application.Current.MainWindow != window && Application.Current.MainWindow.IsVisible)
                {
                    // The main window is used only if it is visible and is not the dialog itself,
                    // since a window cannot own itself.
                    window.Owner = Application.Current.MainWindow;
                    window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }
                else
                {
                    window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                }
            }
            catch (Exception e)
            {
                // An ownership failure is traced and ignored, so the dialog still opens, possibly
                // at its default position.
                trace?.ExceptionIgnored(e);
            }
        }

        /// <summary>
        /// Hides the minimize and maximize boxes; without a cancel command the close button closes
        /// nothing.
        /// </summary>
        internal static void FixDialogTitleBar(Window window, bool canResize, bool disableClose)
        {
            window.ResizeMode = canResize ? ResizeMode.CanResizeWithGrip : ResizeMode.NoResize;
            window.ShowInTaskbar = false;
            if (disableClose)
            {
                // Cancels every close of this window, including the close button and Close()
                // calls, unless the window is in closingAllowed.
                window.Closing += (sender, args) => args.Cancel = !closingAllowed.Contains(window);
            }
        }

        /// <summary>
        /// Static and shared by all dialogs; it holds a window only while its owner's Closed
        /// handler is running.
        /// </summary>
        private static readonly HashSet<Window> closingAllowed = new HashSet<Window>();

        /// <summary>
        /// Lets the window close when its owner is destroyed.
        /// </summary>
        internal static void SetCloseOnDestroyHandler(Window window)
        {
            var owner = window.Owner;
            if (owner != null)
            {
                // Attaches nothing if the owner is not yet set, so this must run after the owner
                // is assigned.
                owner.Closed += (sender, args) =>
                {
                    closingAllowed.Add(window);
                    window.Close();
                    // Close raises Closing synchronously, so membership during the call lets the
                    // cancel handler pass; removing it afterwards keeps the set empty.
                    closingAllowed.Remove(window);
                };
            }
        }

        /// <summary>
        /// F1 in the window calls the help action.
        /// </summary>
        internal static void SetContextHelpHandler(Window window, Action openHelp)
        {
            // ApplicationCommands.Help is bound to F1 by default; setting Handled stops further
            // routing.
            window.CommandBindings.Add(new CommandBinding(ApplicationCommands.Help, (sender, args) =>
            {
                openHelp();
                args.Handled = true;
            }));
        }

        /// <summary>
        /// F1 while the context menu is open calls the help function.
        /// </summary>
        internal static void SetContextMenuMfcHelpHandler(ContextMenu contextMenu, Func<bool> openHelp)
        {
            // Removing before adding keeps repeated calls from subscribing twice. The handler is
            // static, so the help function travels in Tag, which each call overwrites.
            contextMenu.PreviewKeyDown -= OnContextMenuPreviewKeyDown;
            contextMenu.PreviewKeyDown += OnContextMenuPreviewKeyDown;
            contextMenu.Tag = openHelp;
        }

        private static void OnContextMenuPreviewKeyDown(object sender, KeyEventArgs args)
        {
            if (args.Key == Key.F1 && (sender as ContextMenu)?.Tag is Func<bool> openHelp)
            {
                // A false result leaves the key unhandled, so it keeps routing.
                args.Handled = openHelp();
            }
        }

        /// <summary>
        /// Yields descendants depth-first in pre-order through nested iterators; a null parent
        /// yields nothing.
        /// </summary>
        internal static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null)
            {
                yield break;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T typed)
                {
                    yield return typed;
                }
                foreach (var descendant in FindVisualChildren<T>(child))
                {
                    yield return descendant;
                }
            }
        }
    }

    /// <summary>
    /// Visual tree helpers.
    /// </summary>
    internal static class WpfHelper
    {
        internal static IEnumerable<DependencyObject> GetVisualDescendants(this DependencyObject parent)
        {
            return DialogHelper.FindVisualChildren<DependencyObject>(parent);
        }

        internal static T FindAncestor<T>(DependencyObject current) where T : DependencyObject
        {
            while (current != null)
            {
                // Steps to the visual parent for a Visual and to the logical parent otherwise. The
                // starting element itself is never returned.
                current = current is Visual ? VisualTreeHelper.GetParent(current) : LogicalTreeHelper.GetParent(current);
                if (current is T found)
                {
                    return found;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Shows the wait cursor until disposed.
    /// </summary>
    internal sealed class WaitCursor : IDisposable
    {
        private readonly Cursor previous;

        internal WaitCursor()
        {
            // Saving the previous override lets nested wait cursors restore correctly when
            // disposed in reverse order.
            previous = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = previous;
        }
    }
}
