namespace torneTec.SetupGen.MasterSetup.Content.Release
{
    using Base.Enums;
    using Commands;
    using DialogConfiguration;
    using FirstFloor.ModernUI.Windows;
    using FirstFloor.ModernUI.Windows.Controls;
    using FirstFloor.ModernUI.Windows.Navigation;
    using Pages;
    using Main.Session;
    using ViewModels;
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Tornetec.SetupGen.Logging;
    using torneTec.SetupGen.MasterSetup.Core.Entities;
    using torneTec.SetupGen.MasterSetup.Base.CmdLine;
    using torneTec.SetupGen.MasterSetup.Helper.Dialog;
    using System.IO;

    /// <summary>
    /// Functionality of Welcome.xaml
    /// </summary>
    public partial class Welcome : ContentBase, IContent
    {
        /// <summary>
        /// Represents the message box result for the prerelease disclaimer.
        /// </summary>
        private static MessageBoxResult _preReleaseDisclaimerMessageBosResult;

        #region Private Fields

        /// <summary>
        /// Set if navigation checks were done once before<br/>
        /// The welcome page OnLoaded method accesses the start page view model singleton GetInstall... functions to disable buttons.<br/>
        /// The OnNavigatingFrom checks for preconditions which are only relaunch if we are re-entering the welcome page.<br/>
        /// Here if the welcome page is second time shown we do not re-check
        /// </summary>
        private bool _checkedOnce;
        #endregion

        /// <summary>
        /// The gr version check done.
        /// </summary>
        private bool _grVersionCheckDone;

        /// <summary>
        /// Set if the navigation buttons were already set.
        /// </summary>
        private bool _setNavDone;

        /// <summary>
        /// Initializes a new instance of the <see cref="Welcome"/> class.
        /// </summary>
        public Welcome()
        {
            // Reset before InitializeComponent so the first OnNavigatingFrom always runs the
            // startup and maintenance precondition checks.
            _checkedOnce = false;
            InitializeComponent();
            DataContext = new WelcomeViewModel();

            // Loaded can fire again each time the page is re-entered; the flags below keep the
            // button setup and the newer-version check to the first load only.
            Loaded += (sender, args) =>
            {
                var mainViewModel = (MainWindowViewModel)MainWindow.Obj.DataContext;
                mainViewModel.__ReleaseLabel = DialogConnector.Obj.ReleaseLabel;
                mainViewModel.__ReleaseUrl = DialogConnector.Obj.ReleaseUrl;
                mainViewModel.__BaseUrl = Properties.Resources.InstallNewsUrl;

                // The icons are declared Hidden in the XAML and become visible only once the page
                // has loaded.
                WelcomeInstallIcon.Visibility = Visibility.Visible;
                WelcomeModifyIcon.Visibility = Visibility.Visible;
                WelcomeRepairIcon.Visibility = Visibility.Visible;
                WelcomeRemoveIcon.Visibility = Visibility.Visible;

                SetNavigationButtons();

                // The newer-version check is queued through the dispatcher so its dialog appears
                // after the page has rendered, and it runs once per page instance.
                if (!_grVersionCheckDone)
                {
                    Dispatcher.BeginInvoke(new Action(ShowNewerVersionBlockMessage));
                    _grVersionCheckDone = true;
                }

                // This is queued on every load, but ShowPrereleaseDisclaimer returns at once after
                // the first answer because that result is kept in a static field.
                Dispatcher.BeginInvoke(new Action(ShowPrereleaseDisclaimer));
            };
        }

        #region IContent Interface

        /// <summary>
        /// Called when [navigated to].
        /// </summary>
        /// <param name="e">The <see cref="NavigationEventArgs"/> instance containing the event data.</param>
        public void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            // Subscribed here and removed in OnNavigatedFrom, so product-set UI states reset on
            // run-mode changes only while this page is shown.
            DialogConnector.Obj.ContentChanged += OnRunModeChanged;
            // Outside exclusive mode (the engine's ordinary session is exclusive) this overrides any
            // run mode detected earlier, which also suppresses the prerelease disclaimer.
            if (!MasterSetupSession.Instance.IsExclusive)
            {
                // If setup runs outside exclusive mode only uninstall is allowed
                DialogConnector.Obj.RunMode = InstallStateEnum.ExclusiveUninstall;
            }

            DialogConnector.Obj.WelcomeDialogLeft = true;

            Pages.PageBase.SetNavigation(null);
            MainWindow.SetNavigationMode();

            ((ICommand)new NextButtonCommand()).CanExecute(null);
            ((ICommand)new BackButtonCommand()).CanExecute(null);
        }

        /// <summary>
        /// Called when [navigating from].
        /// </summary>
        /// <param name="e">The <see cref="NavigatingCancelEventArgs"/> instance containing the event data.</param>
        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            base.OnNavigatingFrom(e);

            if (!_checkedOnce)
            {

                // A failed startup check cancels navigation and leaves _checkedOnce false, so the
                // check runs again on the next attempt.
                if (!DialogConnector.Obj.CheckStartupPreconditions())
                {
                    e.Cancel = true;
                    return;
                }

                // Check for maintenance data
                var runMode = DialogConnector.Obj.RunMode;
                // Maintenance checks apply only to these run modes; for any other mode
                // _checkedOnce stays false and the startup check is repeated on every navigation
                // away.
                if ((runMode == InstallStateEnum.Unknown && MsCmdLineStates.Configonly)
                    || runMode == InstallStateEnum.GoodInstall
                    || runMode == InstallStateEnum.AdditionalUpdate
                    || (runMode == InstallStateEnum.AdditionalUninstall && !string.IsNullOrEmpty(MsCmdLineStates.Dvdroot)))
                {
                    // Check for maintenance state
                    if (!DialogConnector.Obj.CheckMaintenancePreconditions())
                    {
                        // A failed maintenance check cancels navigation and leaves _checkedOnce
                        // false, so both checks run again on the next attempt.
                        e.Cancel = true;
                        return;
                    }

                    _checkedOnce = true;
                }
            }
        }

        /// <summary>
        /// Called when [navigated from].
        /// </summary>
        /// <param name="e">The <see cref="NavigationEventArgs"/> instance containing the event data.</param>
        public void OnNavigatedFrom(NavigationEventArgs e)
        {
            // Unsubscribe first so the reset calls that follow cannot trigger OnRunModeChanged.
            DialogConnector.Obj.ContentChanged -= OnRunModeChanged;

            // Select ID in cmd line to user selection
            DialogConnector.Obj.SelectProductsByUnattendedData();

            // Make sure for update / repair nothing is preset
            DialogConnector.Obj.UnselectAll();

            // Set wizard left
            DialogConnector.Obj.WelcomeDialogLeft = true;

            // For unattended
            if (!string.IsNullOrEmpty(MsCmdLineStates.LoadFileName))
            {
                // A load file is given for unattended runs, so the recorded choices take priority
                // over the defaults reset below.
                DialogConnector.Obj.UseRecordedDataRunIm = true;
                DialogConnector.Obj.UseRecordedDataProductSetSelection = true;
            }

            // Reset the run IM checkbox
            Release.ResetRunImCheckBox();

            // Reset the checkbox about shutdown in the summary view
            Release.ResetCheckboxShutdown();

            // Set checkbox about RunIM in postinstall to true by default
            Release.SetPostInstallCheckboxRunIm();

            // Reset eula agreement checkbox
            // Be careful on consecutive calls !
            ((MainWindowViewModel)MainWindow.Obj.DataContext).ResetCustomEulaCheckBoxStatus();
        }

        /// <summary>
        /// Called when [run mode changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnRunModeChanged(object sender, EventArgs e)
        {
            // Feature start/end activation depends on InstallMode, so reset it
            foreach (var productSet in DialogConnector.Obj.ProductSets)
            {
                // Each instance goes back to its default UI action, because feature activation
                // depends on the install mode that has just changed.
                foreach (var dsProductSetInstance in productSet.DsProductSetInstances)
                {
                    dsProductSetInstance.UiActionState = dsProductSetInstance.UiActionDefaultState;
                }
            }
            // Reset the search box
            MainWindow.Obj.SearchComboBox.Items.Clear();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Sets buttons and text properties in the WelcomeViewModel depending on the welcome page mode (aNewInstall, aRepair, etc.)
        /// </summary>
        private void SetNavigationButtons()
        {
            // Set next buttons which we are allowed to click
            if (_setNavDone)
            {
                // The buttons are configured once per page instance; later loads keep the state
                // set the first time.
                return;
            }

            _setNavDone = true;
            MainWindow.SetNavigationMode();
            var viewModel = (WelcomeViewModel)DataContext;

            // The config-only switch takes precedence over the detected run mode; uninstall is
            // always disabled in this case.
            if (MsCmdLineStates.Configonly)
            {
                // Cmd-line switch
                viewModel.__InstallButtonEnabled = true;
                viewModel.__InstallButtonTooltip = Properties.Resources.Click_to_proceed;
                viewModel.__ModifyButtonEnabled = true;
                viewModel.__ModifyButtonTooltip = Properties.Resources.Click_to_proceed;
                viewModel.__RepairButtonEnabled = true;
                viewModel.__RepairButtonTooltip = Properties.Resources.Click_to_proceed;
                viewModel.__UninstallButtonEnabled = false;
                viewModel.__UninstallButtonTooltip = Properties.Resources.No_additional_configurations_required;
                return;
            }
            else
            {
                switch (DialogConnector.Obj.RunMode)
                {
                    // a fresh medium: the engine's first install (the connector waits while Unknown)
                    case InstallStateEnum.GoodInstall:
                    case InstallStateEnum.Unknown:
                        viewModel.__InstallButtonEnabled = true;
                        viewModel.__InstallButtonTooltip = Properties.Resources.Click_to_proceed;
                        viewModel.__ModifyButtonEnabled = false;
                        // ItemNameSingular is lower-cased for use inside the sentence; the
                        // uninstall-all tooltips below use it unchanged.
                        viewModel.__ModifyButtonTooltip = string.Format(Properties.Resources.No_product_to_modify_installed, DialogConnector.Obj.ItemNameSingular.ToLower());
                        viewModel.__RepairButtonEnabled = false;
                        viewModel.__RepairButtonTooltip = string.Format(Properties.Resources.No_product_to_repeair_installed, DialogConnector.Obj.ItemNameSingular.ToLower());
                        viewModel.__UninstallButtonEnabled = false;
                        viewModel.__UninstallButtonTooltip = string.Format(Properties.Resources.No_product_to_uninstall_installed, DialogConnector.Obj.ItemNameSingular.ToLower());
                        break;

                    case InstallStateEnum.AdditionalUpdate:
                        viewModel.__InstallButtonEnabled = false;
                        viewModel.__InstallButtonTooltip = Properties.Resources.No_installation_within_maintenance_mode_allowed;
                        viewModel.__ModifyButtonEnabled = false;
                        viewModel.__ModifyButtonTooltip = Properties.Resources.No_configuration_within_maintenance_mode_allowed;
                        viewModel.__RepairButtonEnabled = true;
                        viewModel.__RepairButtonTooltip = Properties.Resources.Click_to_proceed;
                        viewModel.__UninstallButtonEnabled = true;
                        viewModel.__UninstallButtonTooltip = Properties.Resources.Click_to_proceed;

                        // An inactive instance anywhere blocks uninstall, so Repair stays the only
                        // enabled choice until every instance is active.
                        if (DialogConnector.Obj.ProductSets.Any(e => e.DsProductSetInstances.Any(i => i.Inaktiv)))
                        {
                            viewModel.__UninstallButtonEnabled = false;
                            viewModel.__UninstallButtonTooltip = string.Format(Properties.Resources.Activate_all_product_instances_to_uninstall_all, DialogConnector.Obj.ItemNameSingular);
                        }

                        break;
                    case InstallStateEnum.AdditionalUninstall:
                        viewModel.__InstallButtonEnabled = false;
                        viewModel.__InstallButtonTooltip = Properties.Resources.No_installation_within_uninstall_mode_allowed;
                        viewModel.__ModifyButtonEnabled = false;
                        viewModel.__ModifyButtonTooltip = Properties.Resources.No_configuration_within_uninstall_mode_allowed;
                        viewModel.__RepairButtonEnabled = false;
                        viewModel.__RepairButtonTooltip = Properties.Resources.No_repair_within_uninstall_mode_allowed;
                        viewModel.__UninstallButtonEnabled = true;
                        viewModel.__UninstallButtonTooltip = Properties.Resources.Click_to_proceed;

                        if (DialogConnector.Obj.ProductSets.Any(e => e.DsProductSetInstances.Any(i => i.Inaktiv)))
                        {
                            viewModel.__UninstallButtonEnabled = false;
                            viewModel.__UninstallButtonTooltip = string.Format(Properties.Resources.Activate_all_product_instances_to_uninstall_all, DialogConnector.Obj.ItemNameSingular);
                        }

                        break;

                    // Modify after an aborted setup; a plain maintenance start (Modify) takes the default
                    case InstallStateEnum.AdditionalInstall when MasterSetupSession.Instance.StartupAbortedState:
                        viewModel.__InstallButtonEnabled = false;
                        viewModel.__InstallButtonTooltip = Properties.Resources.To_complete_installation_execute_a_repair;
                        viewModel.__ModifyButtonEnabled = false;
                        viewModel.__ModifyButtonTooltip = Properties.Resources.To_complete_installation_execute_a_repair;
                        viewModel.__RepairButtonEnabled = true;
                        viewModel.__RepairButtonTooltip = Properties.Resources.Click_to_proceed;
                        viewModel.__UninstallButtonEnabled = true;
                        viewModel.__UninstallButtonTooltip = Properties.Resources.Click_to_proceed;

                        if (DialogConnector.Obj.ProductSets.Any(e => e.DsProductSetInstances.Any(i => i.Inaktiv)))
                        {
                            viewModel.__UninstallButtonEnabled = false;
                            viewModel.__UninstallButtonTooltip = string.Format(Properties.Resources.Activate_all_product_instances_to_uninstall_all, DialogConnector.Obj.ItemNameSingular);
                        }

                        // After an aborted or broken setup, every product set is preselected so a
                        // repair covers the whole earlier selection.
                        Product.ProductSetsSelectAllByDefault = true;
                        viewModel.__HintVisibility = Visibility.Visible;
                        // Line breaks in the release label are replaced by spaces so the hint
                        // reads as one line of text.
                        viewModel.__WelcomeHint =
                            string.Format(
                                Properties.Resources.Welcome_Setup_was_aborted_by_user_, DialogConnector.Obj.ReleaseLabel.Replace('\n', ' '));
                        break;

                    case InstallStateEnum.BrokenSetup:
                        viewModel.__InstallButtonEnabled = false;
                        viewModel.__InstallButtonTooltip = Properties.Resources.To_complete_installation_execute_a_repair;
                        viewModel.__ModifyButtonEnabled = false;
                        viewModel.__ModifyButtonTooltip = Properties.Resources.To_complete_installation_execute_a_repair;
                        viewModel.__RepairButtonEnabled = true;
                        viewModel.__RepairButtonTooltip = Properties.Resources.Click_to_proceed;
                        viewModel.__UninstallButtonEnabled = true;
                        viewModel.__UninstallButtonTooltip = Properties.Resources.Click_to_proceed;

                        if (DialogConnector.Obj.ProductSets.Any(e => e.DsProductSetInstances.Any(i => i.Inaktiv)))
                        {
                            viewModel.__UninstallButtonEnabled = false;
                            viewModel.__UninstallButtonTooltip = string.Format(Properties.Resources.Activate_all_product_instances_to_uninstall_all, DialogConnector.Obj.ItemNameSingular);
                        }

                        Product.ProductSetsSelectAllByDefault = true;
                        viewModel.__HintVisibility = Visibility.Visible;
                        viewModel.__WelcomeHint = string.Format(Properties.Resources.Welcome_Setup_is_in_undefined_state, DialogConnector.Obj.ReleaseLabel.Replace('\n', ' '));
                        break;

                    case InstallStateEnum.UpdateProductSets:
                        viewModel.__InstallButtonEnabled = false;
                        // A null tooltip shows nothing, even with ShowOnDisabled set.
                        viewModel.__InstallButtonTooltip = null;
                        viewModel.__ModifyButtonEnabled = false;
                        viewModel.__ModifyButtonTooltip = null;
                        viewModel.__RepairButtonEnabled = false;
                        viewModel.__RepairButtonTooltip = null;
                        viewModel.__UninstallButtonEnabled = false;
                        viewModel.__UninstallButtonTooltip = null;
                        break;

                    // Any run mode not listed above enables everything except Install.
                    default:
                        viewModel.__InstallButtonEnabled = false;
                        viewModel.__InstallButtonTooltip = null;
                        viewModel.__ModifyButtonEnabled = true;
                        viewModel.__ModifyButtonTooltip = Properties.Resources.Click_to_proceed;
                        viewModel.__RepairButtonEnabled = true;
                        viewModel.__RepairButtonTooltip = Properties.Resources.Click_to_proceed;
                        viewModel.__UninstallButtonEnabled = true;
                        viewModel.__UninstallButtonTooltip = Properties.Resources.Click_to_proceed;
                        break;
                }
            }

            // This runs after the switch and overrides it: with fewer than two product sets there
            // is nothing to modify, so Modify is disabled whatever the run mode, but the
            // config-only branch returns before reaching it.
            if (DialogConnector.Obj.ProductSets.Count() < 2)
            {
                viewModel.__ModifyButtonEnabled = false;
                viewModel.__ModifyButtonTooltip = Properties.Resources.ModifyButtonSubtitleNotAvailable;
            }
        }

        /// <summary>
        /// Blocks a new installation if a newer version is already installed.
        /// </summary>
        private static void ShowNewerVersionBlockMessage()
        {
            // Only a fresh install (GoodInstall mode) with UpdateSetup set is blocked; an empty result
            // means no newer version was found.
            if (DialogConnector.Obj.RunMode == InstallStateEnum.GoodInstall && DialogConnector.Obj.UpdateSetup)
            {
                var newerVersion = DialogConnector.Obj.FindNewerGrVersion();
                if (!string.IsNullOrEmpty(newerVersion))
                {
                    var message = string.Format(Properties.Resources.ShowNewerVersionBlockMessage_, newerVersion, newerVersion);
                    Logger.Instance.LogErrorMessage(message);
                    DsModernDialog.ShowMessage(message, Properties.Resources.torneTec_Master_Setup, MessageBoxButton.OK, false);
                    // The exit result is set before Shutdown so the application reports it on
                    // exit.
                    App.MsResult = 4;
                    Application.Current?.Shutdown(114);
                }
            }
        }

        /// <summary>
        /// Shows the prerelease disclaimer and shuts down the application if it is not accepted.
        /// </summary>
        private static void ShowPrereleaseDisclaimer()
        {
            // A None result means the disclaimer has not been answered yet; the static field makes
            // it show at most once per process, across page instances.
            if (DialogConnector.Obj.RunMode != InstallStateEnum.ExclusiveUninstall
                && DialogConnector.Obj.PreRelease
                && _preReleaseDisclaimerMessageBosResult == MessageBoxResult.None)
            {
                // A missing file is raised as FileNotFoundException so it reaches the
                // file-specific handler below.
                var disclaimerFile = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "\\Resources\\PreReleaseDisclaimer.rtf");
                try
                {
                    if (!disclaimerFile.Exists)
                    {
                        throw new FileNotFoundException(disclaimerFile.FullName);
                    }

                    _preReleaseDisclaimerMessageBosResult = DsModernDialog.ShowMessage(disclaimerFile, Properties.Resources.Prerelease_Disclaimer, MessageBoxButton.OKCancel, true);
                    if (_preReleaseDisclaimerMessageBosResult == MessageBoxResult.OK)
                    {
                        // Accepting clears PreRelease, which also keeps the disclaimer from
                        // showing again.
                        DialogConnector.Obj.PreRelease = false;
                        return;
                    }

                    // Cancel or closing the dialog ends setup with exit code 0.
                    Application.Current?.Shutdown(0);
                }
                catch (FileNotFoundException)
                {
                    Logger.Instance.LogErrorMessage(Properties.Resources.File_not_found, disclaimerFile.FullName);
                    // Shutdown runs only if the error dialog returns OK; any other result leaves
                    // setup running.
                    if (DsModernDialog.ShowMessage(Properties.Resources.File_not_found_See_log_file_for_details, DsBasicInformation.CurrentLogPath, Properties.Resources.Error, MessageBoxButton.OK) == MessageBoxResult.OK)
                    {
                        App.MsResult = 4;
                        Application.Current?.Shutdown(111);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogErrorMessage(ex.Message);
                    if (DsModernDialog.ShowMessage(ex.Message, Properties.Resources.Error, MessageBoxButton.OK, false) == MessageBoxResult.OK)
                    {
                        App.MsResult = 4;
                        Application.Current?.Shutdown(112);
                    }
                }
            }
        }

        /// <summary>
        /// Executes the next command with the parameter of the pressed button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MouseButtonEventArgs"/> instance containing the event data.</param>
        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The button's own parameter is passed to the next command on mouse down, so Install
            // responds before a normal Click would fire.
            var button = (System.Windows.Controls.Button)sender;
            ((WelcomeViewModel)DataContext).__NextCommand.Execute(button.CommandParameter);
        }
        #endregion
    }
}
