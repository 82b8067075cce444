/*
 * Builds the list of licenses a user can pick from when generating legacy installation files, and
 * handles the license-choice step of that process. Licenses come from the shared LicenseContainers
 * singleton. Local containers are always included, and LAN activation and dongle containers are
 * added when ShowLocalLicensesOnly is false. Any property change on the singleton rebuilds the
 * list. The inner collection backs a ListCollectionView for the view, while selection and check
 * state live on each LicenseViewModel. When navigation from the choose-licenses view to the finish
 * view is requested, the inputs are validated, a folder is picked and generation is started, and
 * the base class's completion handler later runs the navigation command.
 */
namespace torneTec.InstallationManager.Licensing.ViewModels
{
    using static torneTec.InstallationManager.Core.Utils.ExtensionMethods;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Forms;
    using System.Windows.Input;
    using Prism.Regions;
    using SessionManager;
    using SessionManager.Licensing;
    using Misc;
    using Models;
    using Properties;

    public sealed class LegacyInstallationContainerBasedStrategy : LegacyInstallationStrategy
    {
        /// <summary>
        /// Holds at most one license per product code, as built by CollectLicenses, and is the only
        /// source for Licenses, IsAnyLicenseAvailable and the checked and selected lists.
        /// </summary>
        private readonly ObservableCollection<LicenseViewModel> innerLicenseCollection = new ObservableCollection<LicenseViewModel>();

        /// <summary>
        /// Starts true, so a new instance lists only local containers until the setter is given
        /// false.
        /// </summary>
        private bool showLocalLicensesOnly = true;

        public LegacyInstallationContainerBasedStrategy()
        {
            // Every add, remove or clear re-raises IsAnyLicenseAvailable, which also makes the
            // check-all and uncheck-all commands that observe it re-evaluate CanExecute.
            this.innerLicenseCollection.CollectionChanged += (sender, args) => this.OnPropertyChanged(nameof(this.IsAnyLicenseAvailable));
            // Subscribing before the first fill means any later property change on the singleton
            // rebuilds the list through UpdateInnerCollection.
            LicenseContainers.Instance.PropertyChanged += this.LicenseContainersOnPropertyChanged;
            // Same decision as the ShowLocalLicensesOnly setter: if LAN containers are wanted but
            // not yet collected, a subnet refresh is started and filling is left to the change
            // handler; otherwise the list is filled now.
            if (!this.ShowLocalLicensesOnly && !LicenseContainers.Instance.LanContainersCollected)
            {
                LicenseContainers.Instance.Refresh(CmContainerLocation.LocalSubnet, false);
            }
            else
            {
                this.UpdateInnerCollection();
            }
        }

        private ListCollectionView licenses;

        public override ICollectionView Licenses
        {
            get
            {
                if (this.licenses == null)
                {
                    this.licenses = new ListCollectionView(this.innerLicenseCollection);
                    // No item is current at first, so the view starts with nothing marked as
                    // current.
                    this.licenses.MoveCurrentTo(null);
                }

                return this.licenses;
            }
        }

        /// <summary>
        /// Selected means highlighted in the list control, mirrored by UpdateLicensesSelection;
        /// each read builds a new snapshot list.
        /// </summary>
        internal List<LicenseViewModel> SelectedLicenses => this.innerLicenseCollection.Where(license => license.IsSelected).ToList();

        /// <summary>
        /// Checked licenses are the ones whose product codes PerformFileCreation sends for
        /// generation.
        /// </summary>
        internal List<LicenseViewModel> CheckedLicenses => this.innerLicenseCollection.Where(license => license.IsChecked).ToList();

        public override bool IsAnyLicenseAvailable => this.innerLicenseCollection.Count > 0;

        /// <summary>
        /// Scans the whole collection on every read.
        /// </summary>
        public override bool IsAnyLicenseSelected => this.SelectedLicenses.Count > 0;

        public bool ShowLocalLicensesOnly
        {
            get => this.showLocalLicensesOnly;
            set
            {
                // Only a real change reloads and notifies; assigning the current value does
                // nothing.
                if (this.showLocalLicensesOnly != value)
                {
                    this.showLocalLicensesOnly = value;
                    // A LAN refresh is started only the first time LAN containers are needed;
                    // after they are collected, toggling just rebuilds from the cached containers.
                    if (!this.showLocalLicensesOnly && !LicenseContainers.Instance.LanContainersCollected)
                    {
                        LicenseContainers.Instance.Refresh(CmContainerLocation.LocalSubnet, false);
                    }
                    else
                    {
                        this.UpdateInnerCollection();
                    }

                    this.OnPropertyChanged(nameof(this.ShowLocalLicensesOnly));
                }
            }
        }

        /// <summary>
        /// Replaces the list contents with a fresh CollectLicenses result. Raising PropertyChanged
        /// with an empty name tells WPF bindings that every property may have changed. A failure is
        /// logged and may leave the list empty.
        /// </summary>
        private void UpdateInnerCollection()
        {
            try
            {
                this.innerLicenseCollection.Clear();
                this.innerLicenseCollection.AddRange(this.CollectLicenses());
                this.OnPropertyChanged(string.Empty);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e);
            }
        }

        /// <summary>
        /// Gathers entries in a fixed order: local activations, local dongles and local borrow
        /// containers, then LAN activations and dongles unless local-only is set. It keeps only the
        /// first entry for each product code and marks it checked. Example: if a local dongle and a
        /// LAN activation both offer product code 7, one entry remains, the local dongle's, because
        /// local sources are added first and GroupBy keeps source order. On an exception it logs
        /// and returns what was kept so far.
        /// </summary>
        private ObservableCollection<LicenseViewModel> CollectLicenses()
        {
            var tempCollection = new ObservableCollection<LicenseViewModel>();

            try
            {
                SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "Start.");

                var unifiedLicenses = new ObservableCollection<LicenseViewModel>();

                // Add license entries from local container
                this.AddLicenses(unifiedLicenses, LicenseContainers.Instance.LocalTornetecAct);
                this.AddLicenses(unifiedLicenses, LicenseContainers.Instance.LocalTornetecDongles);
                this.AddLicenses(unifiedLicenses, LicenseContainers.Instance.LocalBorrowContainers);

                if (!this.ShowLocalLicensesOnly)
                {
                    this.AddLicenses(unifiedLicenses, LicenseContainers.Instance.LanTornetecAct);
                    this.AddLicenses(unifiedLicenses, LicenseContainers.Instance.LanTornetecDongles);
                }

                var newGroups = unifiedLicenses.GroupBy(license => license.ProductCode).Select(newGroup => newGroup);

                foreach (var newGroup in newGroups)
                {
                    foreach (var license in newGroup)
                    {
                        // Kept entries start checked, so by default every distinct product is
                        // included in generation.
                        license.IsChecked = true;
                        tempCollection.Add(license);
                        // Only the first license of each group is taken; the rest of the group is
                        // skipped.
                        break;
                    }
                }

                SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "End.");
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e);
            }

            return tempCollection;
        }

        /// <summary>
        /// Wraps each accessible license entry of each container in a new LicenseViewModel,
        /// skipping product codes in HiddenProductCodes. New view models are created on every
        /// rebuild, so check and selection state is not carried over from an earlier list. A
        /// failure stops this source but keeps entries already added, and CollectLicenses goes on
        /// with the next source.
        /// </summary>
        private void AddLicenses(ObservableCollection<LicenseViewModel> target, ObservableCollection<CmContainer> source)
        {
            try
            {
                // Add license entries
                foreach (var container in source)
                {
                    foreach (var item in container.LicenseEntriesAccessibleOnly)
                    {
                        if (!this.HiddenProductCodes.Contains(item.ProductCode))
                        {
                            target.Add(new LicenseViewModel(item));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e);
            }
        }

        /// <summary>
        /// Ignores which property changed, so every notification from the singleton triggers a full
        /// rebuild.
        /// </summary>
        private void LicenseContainersOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            this.UpdateInnerCollection();
        }

        /// <summary>
        /// Collects the product codes of checked licenses in list order and passes them with
        /// TargetRelease to GatewayAccess, registering GenerateLegacyInstallationFilesCompleted as
        /// the completion callback along with the navigation command. If starting fails, Succeeded
        /// is set false and the error is logged.
        /// </summary>
        private void PerformFileCreation(ICommand executeCommandWhenFinished)
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "Start.");

                var licenses = new List<uint>();

                foreach (var newLicense in this.CheckedLicenses)
                {
                    licenses.Add(newLicense.WrappedItem.ProductCode);
                }

                GatewayAccess.GenerateLegacyInstallationFiles(licenses, this.TargetRelease, executeCommandWhenFinished, this.GenerateLegacyInstallationFilesCompleted);

                SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "End.");
            }
            catch (Exception e)
            {
                this.Succeeded = false;
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e);
            }
        }

        /// <summary>
        /// Mirrors the list control's selection change into IsSelected on each added and removed
        /// view model, then raises IsAnyLicenseSelected so the toggle command re-evaluates
        /// CanExecute. Items that are not LicenseViewModel are ignored, and a null argument does
        /// nothing.
        /// </summary>
        protected override void UpdateLicensesSelection(SelectionChangedEventArgs selectionChangedEventArgs)
        {
            try
            {
                if (selectionChangedEventArgs != null)
                {
                    foreach (var item in selectionChangedEventArgs.AddedItems)
                    {
                        if (item is LicenseViewModel license)
                        {
                            license.IsSelected = true;
                        }
                    }

                    foreach (var unselectedItem in selectionChangedEventArgs.RemovedItems)
                    {
                        if (unselectedItem is LicenseViewModel unselectedLicense)
                        {
                            unselectedLicense.IsSelected = false;
                        }
                    }

                    this.OnPropertyChanged(nameof(this.IsAnyLicenseSelected));
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e);
            }
        }

        /// <summary>
        /// Empties the list at once, then refreshes only local containers or all of them, according
        /// to ShowLocalLicensesOnly; refilling happens through LicenseContainersOnPropertyChanged
        /// when the singleton reports a change.
        /// </summary>
        protected override void Rescan()
        {
            this.innerLicenseCollection.Clear();
            if (this.ShowLocalLicensesOnly)
            {
                LicenseContainers.Instance.Refresh(CmContainerLocation.Local, false);
            }
            else
            {
                LicenseContainers.Instance.RefreshAll(false);
            }
        }

        /// <summary>
        /// Checks every listed license regardless of selection; errors are logged.
        /// </summary>
        protected override void CheckAllLicenses()
        {
            try
            {
                foreach (var license in this.innerLicenseCollection)
                {
                    license.IsChecked = true;
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e);
            }
        }

        /// <summary>
        /// Unchecks every listed license regardless of selection; errors are logged.
        /// </summary>
        protected override void UncheckAllLicenses()
        {
            try
            {
                foreach (var license in this.innerLicenseCollection)
                {
                    license.IsChecked = false;
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e);
            }
        }

        /// <summary>
        /// Checks all selected licenses if any of them is unchecked, and otherwise unchecks them
        /// all. Example: with three selected and one unchecked, all three become checked; with all
        /// three checked, all three become unchecked. With no selection both flags give false and
        /// the loop does nothing.
        /// </summary>
        protected override void ToggleSelectedLicenses()
        {
            try
            {
                var isSelectedLicenseUnchecked = this.SelectedLicenses.Any(licenseViewModel => licenseViewModel.IsSelected && !licenseViewModel.IsChecked);
                var areAllSelectedLicensesChecked = this.SelectedLicenses.All(licenseViewModel => licenseViewModel.IsSelected && licenseViewModel.IsChecked);
                var wantToCheckAll = isSelectedLicenseUnchecked && !areAllSelectedLicensesChecked;

                foreach (var license in this.SelectedLicenses)
                {
                    license.IsChecked = wantToCheckAll;
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e);
            }
        }

        /// <summary>
        /// Intercepts only navigation to the finish view from the choose-licenses view while
        /// generation has not finished; any other navigation is allowed. The checks run in order: a
        /// release is chosen, at least one license is checked, a folder is picked, neither keys.dsp
        /// nor license.dsp exists there, the folder is writable, and the user confirms. Any failed
        /// step returns false and keeps the current view.
        /// </summary>
        protected internal override bool ConfirmNavigationRequest(NavigationContext navigationContext, ICommand navigateToNextView)
        {
            if ((navigationContext.Uri.OriginalString == "LegacyInstallationFinishView")
                && (navigationContext.NavigationService.Journal.CurrentEntry.Uri.OriginalString == "LegacyInstallationChooseLicensesView")
                && !this.Finished)
            {
                if (string.IsNullOrEmpty(this.TargetRelease))
                {
                    UserInteraction.ShowMessageBox(Resources.LegacyInstallationViewModel_ConfirmNavigationRequest_SpecifydSPACERelease, Resources.LegacyInstallationViewModel_ConfirmNavigationRequest_NodSPACEReleaseSelected, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }

                if (this.CheckedLicenses.Count < 1)
                {
                    UserInteraction.ShowMessageBox(Resources.LegacyInstallationViewModel_ConfirmNavigationRequest_SpecifyAtLeastOneLicense, Resources.LegacyInstallationViewModel_ConfirmNavigationRequest_NoLicenseSelected, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return false;
                }

                var folderBrowserDialog = new FolderBrowserDialog { Description = Resources.LegacyInstallationViewModel_ConfirmNavigationRequest_SelectTargetFolder };
                if (DialogResult.OK != folderBrowserDialog.ShowDialog())
                {
                    return false;
                }

                var newInstallationFilePath = System.IO.Path.Combine(folderBrowserDialog.SelectedPath, "keys.dsp");
                var newLicenseFilePath = System.IO.Path.Combine(folderBrowserDialog.SelectedPath, "license.dsp");

                var keyFileAlreadyExists = System.IO.File.Exists(newInstallationFilePath);
                var licenseFileAlreadyExists = System.IO.File.Exists(newLicenseFilePath);

                if (keyFileAlreadyExists || licenseFileAlreadyExists)
                {
                    UserInteraction.ShowMessageBox(string.Format(Resources.LegacyInstallationViewModel_ConfirmNavigationRequest_FolderAlreadyContainsFiles, folderBrowserDialog.SelectedPath), Resources.LegacyInstallationViewModel_ConfirmNavigationRequest_FilesAlreadyExist, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
                    return false;
                }

                try
                {
                    // Writing and deleting an empty keys.dsp shows that the folder is writable
                    // before the service is called.
                    System.IO.File.WriteAllText(newInstallationFilePath, string.Empty);
                    System.IO.File.Delete(newInstallationFilePath);
                }
                catch (Exception e)
                {
                    SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e);
                    UserInteraction.ShowMessageBox(string.Format(Resources.LegacyInstallationViewModel_ConfirmNavigationRequest_CanNotCreateFileInFolder, folderBrowserDialog.SelectedPath), Resources.LegacyInstallationViewModel_ConfirmNavigationRequest_ErrorCreatingFile, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }

                if (MessageBoxResult.Yes != UserInteraction.ShowMessageBox(Resources.LegacyInstallationViewModel_ConfirmNavigationRequest_DoYouReallyWantToGenerateFiles, Resources.LegacyInstallationViewModel_ConfirmNavigationRequest_GenerateFiles, MessageBoxButton.YesNo, MessageBoxImage.Question))
                {
                    return false;
                }

                // The paths are stored before generation starts because the completion handler
                // writes the returned files to them.
                this.InstallationFilePath = newInstallationFilePath;
                this.LicenseFilePath = newLicenseFilePath;

                this.PerformFileCreation(navigateToNextView);
                // Navigation is refused here even when generation starts; the completion handler
                // moves on later by executing the command, and by then Finished is true, so this
                // guard lets it pass.
                return false;
            }

            return true;
        }
    }
}
