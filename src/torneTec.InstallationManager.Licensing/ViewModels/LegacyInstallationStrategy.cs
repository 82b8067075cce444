/*
 * Holds the shared state and commands for the legacy installation steps and leaves license listing
 * and selection to subclasses. The constructor wires Prism commands to abstract members, enabling
 * check, uncheck and toggle through the observed IsAnyLicenseAvailable and IsAnyLicenseSelected
 * properties, and fills a fixed release list. Subclasses set the two file paths and start
 * generation. GenerateLegacyInstallationFilesCompleted then writes the returned files, records the
 * outcome and runs the supplied navigation command.
 */
namespace torneTec.InstallationManager.Licensing.ViewModels
{
    using static torneTec.InstallationManager.Core.Utils.ExtensionMethods;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using Prism.Commands;
    using Prism.Regions;
    using torneTec.SessionManager;
    using SessionManager.Licensing;
    using Misc;
    using Properties;

    /// <summary>
    /// Every setter here raises its own name unconditionally, even when the value does not change.
    /// </summary>
    public abstract class LegacyInstallationStrategy : INotifyPropertyChanged
    {
        private readonly ObservableCollection<string> innerReleasesCollection = new ObservableCollection<string>();

        private string installationFilePath = string.Empty;

        private string licenseFilePath = string.Empty;

        private string targetRelease;

        private List<uint> hiddenProductCodes;

        private bool succeeded;

        private bool finished;

        private string result;

        protected LegacyInstallationStrategy()
        {
            this.UpdateLicenseSelectionCommand = new DelegateCommand<SelectionChangedEventArgs>(this.UpdateLicensesSelection);
            this.RescanCommand = new DelegateCommand(this.Rescan);
            // ObservesCanExecute re-queries CanExecute whenever the named property is raised, so
            // subclasses must raise IsAnyLicenseSelected and IsAnyLicenseAvailable when these
            // values change.
            this.ToggleSelectedLicensesCommand = new DelegateCommand(this.ToggleSelectedLicenses).ObservesCanExecute(o => this.IsAnyLicenseSelected);
            this.CheckAllLicensesCommand = new DelegateCommand(this.CheckAllLicenses).ObservesCanExecute(o => this.IsAnyLicenseAvailable);
            this.UncheckAllLicensesCommand = new DelegateCommand(this.UncheckAllLicenses).ObservesCanExecute(o => this.IsAnyLicenseAvailable);

            // Fixed release names offered for TargetRelease, listed from 2017-A down to 2012-B.
            var releases = new List<string>
            {
                "2017-A",
                "2016-B",
                "2016-A",
                "2015-B",
                "2015-A",
                "2014-B",
                "2014-A",
                "2013-B",
                "2013-A",
                "2012-B"
            };
            this.innerReleasesCollection.AddRange(releases);
        }

        public abstract ICollectionView Licenses { get; }

        /// <summary>
        /// Depends on Succeeded, whose setter raises only its own name; the completion handler's
        /// empty-name notification refreshes this text.
        /// </summary>
        public string DisplayNameFinish => this.Succeeded ? Resources.LegacyInstallationViewModel_Finished_DisplayName : Resources.LegacyInstallationViewModel_Failed_DisplayName;

        protected internal bool Succeeded
        {
            get => this.succeeded;
            set
            {
                this.succeeded = value;
                this.OnPropertyChanged(nameof(this.Succeeded));
            }
        }

        protected internal bool Finished
        {
            get => this.finished;
            set
            {
                this.finished = value;
                this.OnPropertyChanged(nameof(this.Finished));
            }
        }

        protected internal string Result
        {
            get => this.result;
            set
            {
                this.result = value;
                this.OnPropertyChanged(nameof(this.Result));
            }
        }

        public string DisplayNameChooseLicenses => Resources.LegacyInstallationViewModel_ChooseLicenses_DisplayName;

        public string LongDescriptionChooseLicenses => Resources.LegacyInstallationViewModel_ChooseLicenses_Description;

        /// <summary>
        /// Created on first read, and the same list instance is returned afterwards; AddLicenses
        /// skips any entry whose product code it contains.
        /// </summary>
        protected List<uint> HiddenProductCodes => this.hiddenProductCodes ?? (this.hiddenProductCodes = new List<uint> { 3, 1, 2 });

        public ICommand ToggleSelectedLicensesCommand { get; }

        public ICommand CheckAllLicensesCommand { get; }

        public ICommand UncheckAllLicensesCommand { get; }

        public ICommand RescanCommand { get; }

        public ICommand UpdateLicenseSelectionCommand { get; }

        public string InstallationFilePath
        {
            get => this.installationFilePath;
            protected set
            {
                this.installationFilePath = value;
                this.OnPropertyChanged(nameof(this.InstallationFilePath));
            }
        }

        public string LicenseFilePath
        {
            get => this.licenseFilePath;
            protected set
            {
                this.licenseFilePath = value;
                this.OnPropertyChanged(nameof(this.LicenseFilePath));
            }
        }

        private ListCollectionView releases;

        public ICollectionView Releases
        {
            get
            {
                if (this.releases == null)
                {
                    this.releases = new ListCollectionView(this.innerReleasesCollection);
                    // No release is current at first, so no release is preselected.
                    this.releases.MoveCurrentTo(null);
                }

                return this.releases;
            }
        }

        /// <summary>
        /// Null until set; the subclass's navigation check treats null and empty alike as no
        /// release chosen.
        /// </summary>
        public string TargetRelease
        {
            get => this.targetRelease;
            set
            {
                this.targetRelease = value;
                this.OnPropertyChanged(nameof(this.TargetRelease));
            }
        }

        public abstract bool IsAnyLicenseSelected { get; }

        public abstract bool IsAnyLicenseAvailable { get; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Expects args.Result to be an object array with the call result at index 3, the key and
        /// license file bytes at 4 and 5, and the command to run at 6. Files are written, license
        /// first, only when the call returned Ok and both byte arrays exist; otherwise both paths
        /// are cleared. The message is the success text, a no-valid-files text when Ok came with
        /// missing bytes, or text built from the call result. An exception is logged and skips the
        /// remaining steps, including running the command.
        /// </summary>
        protected void GenerateLegacyInstallationFilesCompleted(object sender, RunWorkerCompletedEventArgs args)
        {
            try
            {
                var results = (object[])args.Result;
                var callResult = results[3] as CallResult;
                var keyFileContent = results[4] as byte[];
                var licenseFileContent = results[5] as byte[];
                var executeCommandWhenFinished = (ICommand)results[6];

                var isOkResult = callResult != null && callResult.Type == CallResultType.Ok;
                var areResultFilesGenerated = keyFileContent != null && licenseFileContent != null;

                if (areResultFilesGenerated && isOkResult)
                {
                    File.WriteAllBytes(this.LicenseFilePath, licenseFileContent);
                    File.WriteAllBytes(this.InstallationFilePath, keyFileContent);
                }
                else
                {
                    this.LicenseFilePath = string.Empty;
                    this.InstallationFilePath = string.Empty;
                }

                string msg;

                if (isOkResult)
                {
                    msg = areResultFilesGenerated ? Resources.GenerateLegacyInstallationFilesCompleted_Successfully : Resources.GenerateLegacyInstallationFilesCompleted_Could_not_download_valid_license_files;
                }
                else
                {
                    msg = CallResult.GenerateMessageString(callResult, Resources.GenerateLegacyInstallationFilesCompleted_An_error_occurred, false);
                }

                // Example: an Ok result with a null license array gives Succeeded false, but
                // Finished still becomes true.
                this.Succeeded = isOkResult && areResultFilesGenerated;
                this.Finished = true;
                this.Result = msg;
                // An empty name refreshes every binding, including DisplayNameFinish and the
                // cleared paths.
                this.OnPropertyChanged(string.Empty);

                // Runs last, so the next view sees the final state.
                executeCommandWhenFinished.Execute(null);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e);
            }
        }

        protected abstract void UpdateLicensesSelection(SelectionChangedEventArgs selectionChangedEventArgs);

        protected abstract void Rescan();

        protected abstract void ToggleSelectedLicenses();

        protected abstract void CheckAllLicenses();

        protected abstract void UncheckAllLicenses();

        protected internal abstract bool ConfirmNavigationRequest(NavigationContext navigationContext, ICommand navigateToNextView);

        /// <summary>
        /// Writes the backing fields directly, so no PropertyChanged is raised; the release view's
        /// current item and the license list are left untouched.
        /// </summary>
        protected internal virtual void Reset()
        {
            this.targetRelease = string.Empty;
            this.installationFilePath = string.Empty;
            this.licenseFilePath = string.Empty;
            this.finished = false;
            this.succeeded = false;
            this.result = string.Empty;
        }

    }
}
