using System;
using System.Windows;
using System.Windows.Controls;
using torneTec.SetupGen.MasterSetup.Base.Enums;
using torneTec.SetupGen.MasterSetup.Commands.Base;
using torneTec.SetupGen.MasterSetup.Content.Release;
using torneTec.SetupGen.MasterSetup.DialogConfiguration;
using torneTec.SetupGen.MasterSetup.Helper.Dialog;
using torneTec.SetupGen.MasterSetup.Pages;
using torneTec.SetupGen.MasterSetup.Properties;
using torneTec.SetupGen.MasterSetup.ViewModels;
using Tornetec.SetupGen.Logging;
using Tornetec.SetupGen.Logging.Interfaces;

namespace torneTec.SetupGen.MasterSetup.Commands
{
    /// <summary>
    /// Command to close the main window
    /// </summary>
    /// <seealso cref="torneTec.SetupGen.MasterSetup.Commands.Base.BaseCommand" />
    /// <seealso cref="System.Windows.Input.ICommand" />
    public class CloseButtonCommand : BaseCommand, System.Windows.Input.ICommand
    {
        /// <summary>
        /// When true, Execute takes the abort path, which stops a running installation instead of
        /// shutting down at once.
        /// </summary>
        private readonly bool _wait;
        /// <summary>
        /// True when requested or when the session is not exclusive; in that case no confirmation
        /// dialog is shown and the answer is taken as Yes.
        /// </summary>
        private readonly bool _unattended;

        #region ICommand Members

        /// <summary>
        /// lock for opening dialog boxes. Double clicking or double pressing key will make trouble.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">Data used by the command.  If the command does not require data to be passed, this object can be set to null.</param>
        public void Execute(object parameter)
        {
          
            // The lock only serialises calls that arrive on other threads. WPF raises commands on
            // the UI thread, and a modal dialog pumps messages, so a second click can re-enter
            // here on the same thread. The open-dialog search below is what stops a second dialog.
            lock (_lock)
            {
                // Executeable comes from BaseCommand. When it is false, the click is ignored and
                // nothing is logged.
                if (!Executeable) return;
                Logger.Instance.LogTraceMessage("User pressed 'Close' button.");

                // If a quit dialog with this title is already open, it is brought forward instead
                // of opening a second one.
                var openDialog = DsModernDialog.SearchDialog(Resources.Quit_setup);
                if (openDialog != null)
                {
                    openDialog.BringIntoView();
                    openDialog.Focus();
                    return;
                }

                // Yes is the default, so unattended runs act without asking.
                MessageBoxResult msgBoxResult = MessageBoxResult.Yes;

                if (!_wait)
                {
                    if (!_unattended)
                    {
                        msgBoxResult = DsModernDialog.ShowMessage(Resources.Are_you_sure_to_quit_the_setup, Resources.Quit_setup, MessageBoxButton.YesNo);
                    }

                    if (msgBoxResult == MessageBoxResult.Yes)
                    {
                        ILogger log = Logger.Instance;
                        log.LogInfoMessage(Resources.User_has_decided_to_quit_the_setup);

                        // Application.Current can be null when no WPF application is running. In
                        // that case nothing happens here and execution falls through to the final
                        // return.
                        if (Application.Current != null)
                        {
                            Application.Current.Shutdown(0);
                            return;
                        }
                    }
                    else
                    {
                        Logger.Instance.LogInfoMessage("Discarded to quit the setup.");
                        return;
                    }
                }
                else
                {
                    if (!_unattended)
                    {
                        // The abort dialog's text depends on the current run mode; see
                        // createStackPanel.
                        msgBoxResult = DsModernDialog.ShowMessage(createStackPanel(), Resources.Quit_setup, MessageBoxButton.YesNo);

                        // ExecuteResult is checked here, not msgBoxResult, so that a dialog closed
                        // with Cancel leaves the install untouched.
                        if (DsModernDialog.ExecuteResult == MessageBoxResult.Cancel)
                        {
                            return;
                        }
                    }

                    if (msgBoxResult == MessageBoxResult.Yes)
                    {
                        // The abort is requested first. Every control change that follows only
                        // reflects that request in the UI.
                        DialogConnector.Obj.InstallationAbort();

                        // Disables the first tray-menu entry so the abort cannot be triggered
                        // again from the notify icon.
                        App.NotifyIcon.ContextMenu.MenuItems[0].Enabled = false;
                        if (MainWindow.CloseButton != null)
                        {
                            MainWindow.CloseButton.IsEnabled = false;
                        }

                        // The install and uninstall pages expose static abort buttons. Each may be
                        // null if its page was never created, so each is checked separately.
                        if (torneTec.SetupGen.MasterSetup.Content.Release.Install.BtnAbort != null)
                        {
                            torneTec.SetupGen.MasterSetup.Content.Release.Install.BtnAbort.IsEnabled = false;
                        }

                        if (torneTec.SetupGen.MasterSetup.Content.Release.Uninstall.BtnAbort != null)
                        {
                            torneTec.SetupGen.MasterSetup.Content.Release.Uninstall.BtnAbort.IsEnabled = false;
                        }

                        if (Release.Obj != null)
                        {
                            if (Release.Obj.ReleaseCbxShutdown != null)
                            {
                                Release.Obj.ReleaseCbxShutdown.IsChecked = false;
                                Release.Obj.ReleaseCbxShutdown.IsEnabled = false;
                                // Reads the checkbox after it was set to false, so this always
                                // stores false. The connector stays in step with the UI.
                                DialogConnector.Obj.ShutdownAfterInstallation = (bool)Release.Obj.ReleaseCbxShutdown.IsChecked;
                            }
                            if (Release.Obj.ReleaseCbxStartIM != null)
                            {
                                Release.Obj.ReleaseCbxStartIM.IsChecked = false;
                                Release.Obj.ReleaseCbxStartIM.IsEnabled = false;
                                // Also always false, so the installation manager is not started
                                // after an aborted run.
                                DialogConnector.Obj.StartInstallationManager = (bool)Release.Obj.ReleaseCbxStartIM.IsChecked;
                            }
                        }

                        // The install and help view models show the same abort notice. Each is
                        // updated only if it exists.
                        if (ViewModels.InstallViewModel.Obj != null)
                        {
                            ViewModels.InstallViewModel.Obj.__InstallTextVisible = Visibility.Collapsed;
                            ViewModels.InstallViewModel.Obj.__InstallAbortedMessage = Resources.The_setup_will_shutdown_after_the_next_installation_step_was_finished;
                            ViewModels.InstallViewModel.Obj.__InstallAbortedMessageVisible = Visibility.Visible;
                        }

                        if (ViewModels.HelpViewModel.Obj != null)
                        {
                            ViewModels.HelpViewModel.Obj.__InstallTextVisible = Visibility.Collapsed;
                            ViewModels.HelpViewModel.Obj.__InstallAbortedMessage = Resources.The_setup_will_shutdown_after_the_next_installation_step_was_finished;
                            ViewModels.HelpViewModel.Obj.__InstallAbortedMessageVisible = Visibility.Visible;
                        }
                       
                        Logger.Instance.LogInfoMessage(Resources.The_setup_will_shutdown_after_the_next_installation_step_was_finished);

                        // Shutdown is deferred until the connector reports that the current step
                        // has finished. Each confirmed abort adds another handler.
                        DialogConnector.Obj.InstallationWaitForShutdown += (sender, args) =>
                        {
                            Application.Current.Shutdown(0);
                        };
                    }
                }
                return;

            }
        }

        /// <summary>
        /// Creates the stack panel.
        /// </summary>
        /// <returns>StackPanel</returns>
        private StackPanel createStackPanel()
        {
            // Fixed width of 500 keeps the wrapped explanation lines at a steady width inside the
            // dialog.
            StackPanel spMessage = new StackPanel
            {
                Width = 500,
                MaxWidth = 500
            };

            // The run mode chooses which heading and follow-up advice are shown. Any unknown mode
            // gets a placeholder line.
            switch (DialogConnector.Obj.RunMode)
            {
                case InstallStateEnum.Install:
                    spMessage.Children.Add(new TextBlock
                    {
                        Text = Resources.You_are_about_to_abort_a_running_installation,
                        Padding = new Thickness(10, 10, 10, 0)
                    });

                    // The plural item name is lower-cased before it is inserted into the resource
                    // format string.
                    spMessage.Children.Add(new TextBlock
                    {
                        Text = string.Format(Resources.To_complete_a_aborded_installation_start_the_setup_again, DialogConnector.Obj.ItemNamePlural.ToLower()),
                        Padding = new Thickness(10, 0, 10, 0),
                        TextWrapping = TextWrapping.Wrap
                    });

                    break;

                case InstallStateEnum.Modify:
                    spMessage.Children.Add(new TextBlock
                    {
                        Text = Resources.You_are_about_to_abort_a_running_modification_of_your_installation,
                        Padding = new Thickness(10, 10, 10, 0)
                    });

                    spMessage.Children.Add(new TextBlock
                    {
                        Text = string.Format(Resources.To_complete_a_aborded_modification_start_the_setup_again_and_select_repair_all, DialogConnector.Obj.ItemNamePlural.ToLower()),
                        Padding = new Thickness(10, 0, 10, 0),
                        TextWrapping = TextWrapping.Wrap
                    });

                    break;

                case InstallStateEnum.Repair:
                    spMessage.Children.Add(new TextBlock
                    {
                        Text = Resources.You_are_about_to_abort_the_repair_of_your_installation,
                        Padding = new Thickness(10, 10, 10, 0)
                    });

                    spMessage.Children.Add(new TextBlock
                    {
                        Text = string.Format(Resources.To_complete_a_aborded_repair_start_the_setup_again_and_select_repair_all, DialogConnector.Obj.ItemNamePlural.ToLower()),
                        Padding = new Thickness(10, 0, 10, 0),
                        TextWrapping = TextWrapping.Wrap
                    });

                    break;

                case InstallStateEnum.UnInstall:
                    spMessage.Children.Add(new TextBlock
                    {
                        Text = Resources.You_are_about_to_abort_the_deinstallation_of_your_setup,
                        Padding = new Thickness(10, 10, 10, 0)
                    });

                    spMessage.Children.Add(new TextBlock
                    {
                        Text = string.Format(Resources.To_complete_a_aborded_deinstallation_start_the_setup_again_and_select_deinstall_all, DialogConnector.Obj.ItemNamePlural.ToLower()),
                        Padding = new Thickness(10, 0, 10, 0),
                        TextWrapping = TextWrapping.Wrap
                    });

                    break;

                default:
                    spMessage.Children.Add(new TextBlock
                    {
                        Text = "- undefined run mode -",
                        Padding = new Thickness(10, 10, 10, 0)
                    });
                    break;
            }

            // The closing question is shown in bold under the mode-specific text for every run
            // mode.
            spMessage.Children.Add(new TextBlock
            {
                Text = Resources.Are_you_sure_to_quit_the_setup,
                Padding = new Thickness(10, 10, 10, 10),
                FontWeight = FontWeights.Bold
            });

            return spMessage;
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CloseButtonCommand"/> class.
        /// </summary>
        /// <param name="wait">if set to <c>true</c> [wait] for the current process.</param>
        /// <param name="unattended">if set to <c>true</c> [unattended] mode.</param>
        public CloseButtonCommand(bool wait = false, bool unattended = false)
        {
            _wait = wait;
            // A non-exclusive session always counts as unattended, whatever the caller passed.
            _unattended = unattended || !Main.Session.MasterSetupSession.Instance.IsExclusive;
        }
    }
}
