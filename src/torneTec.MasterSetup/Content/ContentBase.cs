/*
 * Base class for the setup's wizard pages. On arrival at a page it logs the page type, passes true
 * to CanExecute on the view model's next, back and close commands, and attaches a key handler that
 * clears the clipboard on Ctrl+C and swallows F5. Derived pages attach OnInstallationFinished to
 * an installation-finished event. That handler records the finish state, moves navigation on and
 * re-enables the first tray menu item, always on the UI thread.
 */
using System;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Input;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Base.Events;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.Pages;
using torneTec.SetupGen.MasterSetup.ViewModels;
using FirstFloor.ModernUI.Windows;
using FirstFloor.ModernUI.Windows.Navigation;
using Tornetec.SetupGen.Logging;
using torneTec.SetupGen.MasterSetup.Properties;
using Clipboard = System.Windows.Clipboard;

namespace torneTec.SetupGen.MasterSetup.Content
{
    public abstract class ContentBase : UserControl
    {
        /// <summary>
        /// Static, so it is shared by every page instance and finish events are handled one at a
        /// time across all pages.
        /// </summary>
        public static readonly object LockHandle = new object();
        /// <summary>
        /// Empty hooks. Derived pages that declare IContent without their own versions get these as
        /// the interface members.
        /// </summary>
        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }

        /// <summary>
        /// Commands are only touched when DataContext is a BaseViewModel; other data contexts skip
        /// straight to the key handler.
        /// </summary>
        public void OnNavigatedTo(NavigationEventArgs e)
        {
            Logger.Instance.LogTraceMessage(Properties.Resources.Navigate_to_UI_element, GetType().Name);
            var vm = DataContext as BaseViewModel;
            if (vm != null)
            {
                vm.__NextCommand?.CanExecute(true);
                vm.__BackCommand?.CanExecute(true);
                vm.__CloseCommand?.CanExecute(true);
            }
            // The handler is removed before it is added, so repeated visits to the same page leave
            // one handler attached, not one per visit.
            RemoveHandler(Keyboard.KeyDownEvent, new KeyEventHandler(OnKeyPressed));
            AddHandler(Keyboard.KeyDownEvent, new KeyEventHandler(OnKeyPressed));
        }

        //overwrite copy event
        private void OnKeyPressed(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.C)
            {
                // A bit test rather than equality, so Ctrl+Shift+C and other combinations that
                // include Control are also blocked.
                if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    // Copy disabled
                    Clipboard.Clear();
                    e.Handled = true;
                }
            }

            if (e.Key == Key.F5)
            {
                // Update gui disabled
                e.Handled = true;
            }

        }

        /// <summary>
        /// The whole body runs under LockHandle, including the synchronous Dispatcher.Invoke, so a
        /// second finish event waits until the first has completed on the UI thread.
        /// </summary>
        protected void OnInstallationFinished(object sender, ValueEventArgs e)
        {
            lock (LockHandle)
            {
                Logger.Instance.LogTraceMessage(Properties.Resources.De_Installation_finished_event_raised,
                    (FinishStateEnum)e.Value);
                if (Dispatcher.Thread.Equals(Thread.CurrentThread))
                {
                    // The finish state is stored before GotoNextUri is called, so it is already
                    // set when navigation moves on.
                    DialogConnector.Obj.FinishState = (FinishStateEnum)e.Value;
                    PageBase.GotoNextUri(false);
                    // This is the same tray menu item that Uninstall's DisableAbort handler turns
                    // off.
                    App.NotifyIcon.ContextMenu.MenuItems[0].Enabled = true;
                }
                else
                {
                    Dispatcher.Invoke(() =>
                    {
                        DialogConnector.Obj.FinishState = (FinishStateEnum)e.Value;
                        PageBase.GotoNextUri(false);
                        App.NotifyIcon.ContextMenu.MenuItems[0].Enabled = true;
                    });
                }
            }
        }

    }
}
