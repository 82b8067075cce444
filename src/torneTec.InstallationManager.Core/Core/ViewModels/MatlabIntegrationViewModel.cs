using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using torneTec.Common.Matlab;
using torneTec.InstallationManager.Core.Utils;
using torneTec.InstallationManager.Interfaces;
using torneTec.InstallationManager.Types;
using torneTec.SessionManager;
using torneTec.SessionManager.Services;
using torneTec.SessionManagerInterfaces.Enums;
using CommonServiceLocator;
using Prism.Commands;

namespace torneTec.InstallationManager.Core.ViewModels
{
    /// <summary>
    /// View model for matlab integrations.
    /// </summary>
    public class MatlabIntegrationViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Stays empty when CreateInstallService returns null for the given path, so Release then
        /// shows an empty string.
        /// </summary>
        private readonly string release = string.Empty;
        private bool isMatlabInstallationConnectable;
        private bool isMatlabInstallationCurrentlyConnectable;
        private MatlabIntegrationManager matlabIntegrationManager;
        private readonly InstallationViewModel installation;
        private readonly string matlabRootPath;

        /// <summary>
        /// Initializes a new instance of the <see cref="MatlabIntegrationViewModel"/> class.
        /// </summary>
        /// <param name="installation">The installation of this matlab.</param>
        /// <param name="matlabPath">The loaction.</param>
        public MatlabIntegrationViewModel(InstallationViewModel installation, string matlabPath)
        {
            this.installation = installation;
            this.matlabRootPath = matlabPath;
            IInstallService installService = MatlabIntegrationManager.CreateInstallService(matlabPath);
            if (installService != null)
            {
                // The release name is combined with the bitness. For example, a release "X" on a
                // native 64-bit install gives "X (64 Bit)".
                this.release = $"{installService.MatlabRelease} ({(installService.IsNative64Bit ? "64 Bit" : "32 Bit")})";
            }

            // Computes both connectability flags once, before any Active change can arrive through
            // the subscription below.
            this.UpdateMatlabConnectability();
            this.installation.PropertyChanged += this.InstallationOnPropertyChanged;
            // IsPreferred and IsIntegrated have no backing fields, so this handler is the only
            // source of their change notifications.
            this.MatlabIntegrationManager.PropertyChanged += this.MatlabIntegrationManagerOnPropertyChanged;

            this.OpenMatlabCommand = new DelegateCommand(this.OpenMatlab);
            this.OpenMatlabRootFolderCommand = new DelegateCommand(this.OpenMatlabRootFolder);
        }

        /// <summary>
        /// Gets a value indicating whether the configuration of matlab integrations is possible.
        /// </summary>
        public static bool ConfigurationPossible
        {
            // Read from PreconditionRequest on every access; nothing is cached here.
            get { return PreconditionRequest.Instance.HasCurrentMatlabIntegrationWriteAccess; }
        }

        /// <summary>
        /// Gets a value indicating whether this integrated matlab installation can be connected to the installation.
        /// </summary>
        public bool IsMatlabInstallationConnectable
        {
            get { return this.isMatlabInstallationConnectable; }
            // Raises PropertyChanged on every assignment, even when the value does not change.
            private set
            {
                this.isMatlabInstallationConnectable = value;
                this.OnPropertyChanged();
            }
        }


        /// <summary>
        /// Gets a value indicating whether this integrated matlab installation is currently can be connected to the installation.
        /// </summary>
        public bool IsMatlabInstallationCurrentlyConnectable
        {
            get { return this.isMatlabInstallationCurrentlyConnectable; }
            private set
            {
                this.isMatlabInstallationCurrentlyConnectable = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets a value indicating whether the product depends on MATLAB.
        /// </summary>
        public bool HasMatlabIntegration
        {
            get { return this.installation.WrappedItem.DependsOnMatlab(); }
        }

        /// <summary>
        /// Gets a value indicating whether the product supports a preferred MATLAB.
        /// </summary>
        public bool HasPreferredMatlab
        {
            get { return this.installation.WrappedItem.SupportsPreferredMatlab(); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this is the preferred MATLAB.
        /// </summary>
        public bool IsPreferred
        {
            get
            {
                // Queried from the manager on each read, so the value always reflects what the
                // manager currently holds.
                return MatlabIntegrationManager.IsPreferredMatlabInstallation(this.installation.WrappedItem.RootDirectory, this.matlabRootPath);
            }

            set
            {
                // Only assigning true does anything; assigning false is ignored, so the preferred
                // MATLAB cannot be cleared through this property. An already integrated MATLAB
                // skips the version check, and any other MATLAB must pass
                // ConfirmSwitchingToMatlab.
                if (value && !IsPreferred)
                {
                    if (IsIntegrated || this.ConfirmSwitchingToMatlab())
                    {
                        // The save is wrapped in the status bar's long running task calls so the
                        // UI shows work in progress while it runs.
                        var statusBar = (IStatusBar)ServiceLocator.Current.GetInstance(typeof(IStatusBar));
                        statusBar.OnStartLongRunningTask(false);
                        MatlabIntegrationManager.SetPreferredMatlabInstallationAndSave(this.installation.WrappedItem.RootDirectory, this.matlabRootPath);
                        statusBar.OnFinishedLongRunningTask();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this matlab installation is part of the installation.
        /// </summary>
        public bool IsIntegrated
        {
            get
            {
                return MatlabIntegrationManager.IsIntegrated(this.installation.WrappedItem.RootDirectory, this.matlabRootPath);
            }

            set
            {
                // Assigning the current value does nothing. Removing an integration needs no
                // confirmation, but adding one must pass ConfirmSwitchingToMatlab.
                if (IsIntegrated != value)
                {
                    if (!value || this.ConfirmSwitchingToMatlab())
                    {
                        var statusBar = (IStatusBar)ServiceLocator.Current.GetInstance(typeof(IStatusBar));
                        statusBar.OnStartLongRunningTask(false);
                        if (value)
                        {
                            MatlabIntegrationManager.AddIntegratedAndSave(this.installation.WrappedItem.RootDirectory, this.matlabRootPath);
                        }
                        else
                        {
                            MatlabIntegrationManager.ClearIntegratedAndSave(this.installation.WrappedItem.RootDirectory, this.matlabRootPath, true);
                        }

                        statusBar.OnFinishedLongRunningTask();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the absolute path to the matlab root folder.
        /// </summary>
        public string MatlabRootDirectory
        {
            get { return this.matlabRootPath; }
        }

        /// <summary>
        /// Gets the release of the Matlab installation.
        /// </summary>
        public string Release
        {
            get { return this.release; }
        }

        /// <summary>
        /// Gets the matlab integration manager.
        /// </summary>
        private MatlabIntegrationManager MatlabIntegrationManager
        {
            get
            {
                // The manager is resolved on first use and then cached. If the locator yields
                // null, the error is logged and null is returned. The field stays null, so the
                // next access tries again.
                if (this.matlabIntegrationManager == null)
                {
                    this.matlabIntegrationManager = ServiceLocator.Current.GetInstance<MatlabIntegrationManager>();
                    if (this.matlabIntegrationManager == null)
                    {
                        SessionManagerLogging.WriteErrorLogEntry(GetType(), "Could not get MatlabIntegrationManager.", nameof(MatlabIntegrationManager));
                    }
                }

                return this.matlabIntegrationManager;
            }
        }

        /// <summary>
        /// Gets a command to open the MatlabRootFolder.
        /// </summary>
        public ICommand OpenMatlabRootFolderCommand { get; }

        /// <summary>
        /// Gets the command to open Matlab.exe
        /// </summary>
        public ICommand OpenMatlabCommand { get; }

        /// <summary>
        /// Opens the matlab root folder.
        /// </summary>
        private void OpenMatlabRootFolder()
        {
            try
            {
                // Checking the folder first gives the user a specific message instead of a failed
                // launch.
                var directory = new DirectoryInfo(this.MatlabRootDirectory);
                if (!directory.Exists)
                {
                    UserInteraction.ShowMessageBox($"Failded to open directory '{this.MatlabRootDirectory}'. Directory does not exist.", "Directory does not exist", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // The /root switch opens Explorer with this folder as the root of its tree.
                if (!SystemService.StartExternalProcess("explorer.exe", $"/root,{directory.FullName}"))
                {
                    UserInteraction.ShowMessageBox("Failed to start Explorer", "Open Explorer failed", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown, so a failure never propagates out of the
                // command.
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(OpenMatlabRootFolder));
            }
        }

        /// <summary>
        /// Opens MATLAB.exe
        /// </summary>
        private void OpenMatlab()
        {
            try
            {
                var directory = new DirectoryInfo(this.MatlabRootDirectory);
                if (!directory.Exists)
                {
                    UserInteraction.ShowMessageBox($"Failded to open directory '{this.MatlabRootDirectory}'. Directory does not exist.", "Directory does not exist", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // The executable is expected at bin\matlab.exe below the root, for example
                // "<root>\bin\matlab.exe".
                var matlabExe = Path.Combine(this.MatlabRootDirectory, "bin", "matlab.exe");
                if (!File.Exists(matlabExe))
                {
                    UserInteraction.ShowMessageBox($"Could not start MATLAB. Expected file '{matlabExe}' does not exist.", "Failed to start MATLAB", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                // MATLAB is started without command line arguments.
                if (!SystemService.StartExternalProcess(matlabExe, string.Empty))
                {
                    UserInteraction.ShowMessageBox("Failed to start Explorer", "Open Explorer failed", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, ex, nameof(OpenMatlab));
            }
        }

        /// <summary>
        /// Shows a warning after changing a integrated MATLAB version.
        /// </summary>
        /// <returns>
        /// <c>true</c> if the change should be applied; <c>false</c> otherwise.
        /// </returns>
        private bool ConfirmSwitchingToMatlab()
        {
            var matlabVersionSupport = MatlabIntegrationManager.GetMatlabVersionSupport(
                this.installation.WrappedItem.RootDirectory,
                this.matlabRootPath);

            // Only NotOfficiallySupported asks the user. NotSupported and any unlisted value
            // reject the change without a message.
            switch (matlabVersionSupport)
            {
                case MatlabVersionSupport.NotSupported:
                    return false;
                case MatlabVersionSupport.NotOfficiallySupported:
                    // OK applies the change; Cancel or closing the box rejects it.
                    var messageBoxResult = UserInteraction.ShowMessageBox(
                        "The selected MATLAB version is not officially supported by this torneTec installation.",
                        "MATLAB not officially supported",
                        MessageBoxButton.OKCancel,
                        MessageBoxImage.Warning);
                    return messageBoxResult == MessageBoxResult.OK;
                case MatlabVersionSupport.Supported:
                    return true;
                default:
                    return false;
            }
        }

        #region INotifyPropertyChanged

        /// <summary>
        /// Adds a <see cref="PropertyChangedEventHandler"/> which is informed when a property of InstallationsViewModel changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when a or the property changes.
        /// </summary>
        /// <param name="propertyName">the name of the property which has been changed.</param>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Update Connectability

        /// <summary>
        /// Called when a property of the belonging installation changed.
        /// </summary>
        /// <param name="sender">the sender.</param>
        /// <param name="propertyChangedEventArgs">the property changed event object which identifies the property which changed.</param>
        private void InstallationOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // A null or empty property name signals that all properties changed, so it also
            // triggers a refresh.
            if (string.IsNullOrEmpty(propertyChangedEventArgs.PropertyName) || propertyChangedEventArgs.PropertyName == nameof(InstallationViewModel.Active))
            {
                this.UpdateMatlabConnectability();
            }
        }

        /// <summary>
        /// Updates the matlab connectability
        /// </summary>
        private void UpdateMatlabConnectability()
        {
            // Both flags are recomputed together, and each assignment raises its own notification.
            this.IsMatlabInstallationConnectable = MatlabIntegrationManager.MatlabCanBeIntegrated(this.installation.WrappedItem.RootDirectory, this.matlabRootPath);
            this.IsMatlabInstallationCurrentlyConnectable = MatlabIntegrationManager.MatlabCanCurrentlyBeIntegrated(this.installation.WrappedItem.RootDirectory, this.matlabRootPath);
        }
        /// <summary>
        /// Any change on the manager, whatever its property name, re-raises both computed
        /// properties, because either may have changed.
        /// </summary>
        private void MatlabIntegrationManagerOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            this.OnPropertyChanged(nameof(this.IsPreferred));
            this.OnPropertyChanged(nameof(this.IsIntegrated));
        }


        #endregion
    }
}
