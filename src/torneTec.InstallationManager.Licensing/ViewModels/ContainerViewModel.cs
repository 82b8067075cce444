namespace torneTec.InstallationManager.Licensing.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading.Tasks;
    using System.Windows;

    using torneTec.InstallationManager.Licensing.Misc;
    using torneTec.InstallationManager.Licensing.Properties;

    using torneTec.SessionManager;
    using torneTec.SessionManager.Licensing;
    using Constants = torneTec.SessionManager.Licensing.Constants;

    /// <summary>
    /// Represents a local or a network license containers
    /// </summary>
    public class ContainerViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The license container we will wrap
        /// </summary>
        private readonly CmContainer wrappedItem;

        private bool isSelected;

        private bool isChecked;

        private List<CmTicket> associatedTickets = new List<CmTicket>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ContainerViewModel"/> class.
        /// </summary>
        /// <param name="wrappedItem">license container</param>
        internal ContainerViewModel(CmContainer wrappedItem)
        {
            this.wrappedItem = wrappedItem;
            // Derived properties such as Info, FirmwareUpdate and the migration hints read the
            // wrapped container on every get, so any change there is forwarded as an
            // all-properties notification. The lambda is never removed, so the wrapped container
            // keeps this wrapper reachable.
            this.wrappedItem.PropertyChanged += (sender, args) => { this.OnPropertyChanged(string.Empty); };
        }

        /// <summary>
        /// Gets the name for this container
        /// </summary>
        public string Name => this.wrappedItem.Name;

        /// <summary>
        /// Gets the name for this container without serial number prefix
        /// </summary>
        public string NamePreUfc => this.wrappedItem.GetNamePreUfc();

        /// <summary>
        /// Gets the serial number for this container
        /// </summary>
        public string Serial => this.wrappedItem.SerialNumber;

        /// <summary>
        /// Gets the wibu key id as a string
        /// </summary>
        public string WibuKeyId
        {
            get
            {
                string result = this.WrappedItem.GetWibuKeyIdAsString();
                // Null and empty ids both display as "n/a".
                if (string.IsNullOrEmpty(result))
                {
                    result = "n/a";
                }

                return result;
            }
        } 

        /// <summary>
        /// Gets the location of this container
        /// </summary>
        public string Location => this.wrappedItem.Location.ToString();

        /// <summary>
        /// Gets the server name where this container is available
        /// </summary>
        public string ServerName => this.wrappedItem.ServerName;

        /// <summary>
        /// Gets the server address (currently always IPv4 address)
        /// </summary>
        public string ServerAddress => this.wrappedItem.ServerAddress;

        /// <summary>
        /// Gets the container type as string
        /// </summary>
        public string Type => this.wrappedItem.ContainerTypeName;

        /// <summary>
        /// Gets the version of this container (as a string, multi field syntax)
        /// </summary>
        public string Version => this.wrappedItem.Version;

        /// <summary>
        /// Gets a string to display if a firmware update is required or not
        /// </summary>
        public string FirmwareUpdate => this.wrappedItem.FirmwareUpdateRequired ? "required" : "not required";

        public bool FirmwareUpdateRequired => this.wrappedItem.FirmwareUpdateRequired;

        /// <summary>
        /// Gets the description of the container, for example if missing, licenses...
        /// </summary>
        public string Info
        {
            get
            {
                // Migration hints take precedence over the activation-container check, which takes
                // precedence over the dongle check. Only a container with none of these shows its
                // own Description. SerialNumber must not be null when MigrationRequired is true.
                if (this.MigrationRequired)
                {
                    // The serial prefix chooses between the external migration utility and the
                    // in-app migration page.
                    if (this.wrappedItem.SerialNumber.StartsWith("2-"))
                    {
                        if (this.wrappedItem.HasWibuKeyId)
                        {
                            return "Migration required via 'torneTec Dongle Migration' utility.";
                        }
                        else
                        {
                            return "Unsupported CmDongle. No WibuKeyID found.";
                        }
                    }
                    else
                    {
                        return "Migration required. Go to 'License Administration - Dongle Migration'.";
                    }
                }
                else if (this.IsIrregularLicenseActivationContainer)
                {
                    return "CmContainer not prepared for license activation. Go to 'License Administration - Manual CmContainer Creation'.";
                }
                else if (this.IsIrregularDongle)
                {
                    return "Unsupported CmDongle. No ID_TORNETEC entry found.";
                }

                return this.wrappedItem.Description;
            }
        }

        /// <summary>
        /// Gets additional migration hints regarding CmDongle containers with pre ufc tornetec WibuKeyIDs (wibu box dongles) 
        /// </summary>
        public string InfoWibuBoxToUfcMigration
        {
            get
            {
                if (!this.MigrationRequired)
                {
                    return Resources.ContainerViewModel_CmDongle_does_not_need_to_be_migrated;
                }
                
                if (!this.SupportsWibuBoxToUfcMigration)
                {
                    string result = Resources.ContainerViewModel_CmDongle_does_not_support_this_migration_scenario;
                    if (this.SupportsNonUfcToUfcMigration)
                    {
                        result += " " + Resources.ContainerViewModel_InfoWibuBoxToUfcMigration_SupportsMigrateFromOldCmDongle;
                    }

                    return result;
                }

                // A supported scenario with a usage-period id gets a hint containing the raw
                // WibuKeyId. Otherwise the empty string means there is nothing to add.
                if (this.wrappedItem.HasPreUfcWibuKeyIdWithUsagePeriod())
                {
                    return string.Format(Resources.ContainerViewModel_HasPreUfcWibuKeyIdWithUsagePeriod, this.wrappedItem.WibuKeyId);
                }

                return string.Empty;
            }
        }
        
        /// <summary>
        /// Gets additional migration hints regarding CmDongle containers 
        /// </summary>
        public string InfoNonUfcToUfcMigration
        {
            get
            {
                if (!this.MigrationRequired)
                {
                    return Resources.ContainerViewModel_CmDongle_does_not_need_to_be_migrated;
                }
                
                // The two scenarios exclude each other, because one requires a pre-UFC WibuKeyId
                // without usage period and the other requires its absence. The appended hint
                // therefore appears only when the other scenario is the supported one. Both also
                // require a local container, so network containers always get the "does not
                // support" text.
                if (!this.SupportsNonUfcToUfcMigration)
                {
                    string result = Resources.ContainerViewModel_CmDongle_does_not_support_this_migration_scenario;
                    if (this.SupportsWibuBoxToUfcMigration)
                    {
                        result += " " + Resources.ContainerViewModel_InfoNonUfcToUfcMigration_SupportsMigrateFromWibuKeyDongle;
                    }

                    return result;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Gets a flag if the item is ok or any alert shown is needed
        /// </summary>
        public bool HasAlertInfo => this.IsIrregularLicenseActivationContainer || this.MigrationRequired || this.IsIrregularDongle;

        /// <summary>
        /// Gets a flag if the container is a non supported ActivationContainer containing license (or other) data, but not marked as torneTec ActivationContainer
        /// </summary>
        public bool IsIrregularLicenseActivationContainer => this.WrappedItem.ActId == "2100" && !this.wrappedItem.IsTornetecContainer;

        /// <summary>
        /// Gets a flag if the container is a non supported dongle (maybe it was an ActivationContainer manually edited to be a dongle...) not marked as torneTec container
        /// </summary>
        public bool IsIrregularDongle => this.WrappedItem.ActId == "1000" && !this.wrappedItem.IsTornetecContainer;

        /// <summary>
        /// Gets a flag if the container is blacklisted
        /// </summary>
        public bool IsBlacklisted => this.wrappedItem.IsBlacklisted;

        /// <summary>
        /// Gets a flag if the container needs a migration
        /// </summary>
        public bool MigrationRequired => this.wrappedItem.MigrationRequired;

        /// <summary>
        /// Gets a flag if container supports wibu box to ufc migration.
        /// Can be local only. Serial number must be that of a dongle. Migration required flag must be true.
        /// Container must NOT contain a pre ufc wibu key id without usage period.
        /// </summary>
        public bool SupportsWibuBoxToUfcMigration => this.IsLocal && this.MigrationRequired && this.Serial.StartsWith("3-") && !this.WrappedItem.HasPreUfcWibuKeyIdWithoutUsagePeriod();

        /// <summary>
        /// Gets a flag if container supports migration from non ufc to ufc dongles.
        /// Can be local only. Serial number must be that of a dongle. Migration required flag must be true.
        /// Container must have a pre ufc WibuKeyId WITHOUT usage period.
        /// CmContainer must NOT contain an actual WibuKeyID> So pre ufc legacy dongles do support migration to ufc while pre ufc 'usb boxed CmDongles' DON'T!
        /// </summary>
        public bool SupportsNonUfcToUfcMigration => this.IsLocal && this.MigrationRequired && this.Serial.StartsWith("3-") && this.WrappedItem.HasPreUfcWibuKeyIdWithoutUsagePeriod() && (!this.WrappedItem.IsTornetecContainer || !this.WrappedItem.HasUfcWibuKeyId());

        /// <summary>
        /// Gets a flag if this container is a local container
        /// </summary>
        public bool IsLocal => this.wrappedItem.Location == CmContainerLocation.Local;

        /// <summary>
        /// Gets a flag if this container supports renaming
        /// </summary>
        public bool SupportsRename => this.wrappedItem.SupportsRename;

        /// <summary>
        /// Gets the wrapped item (license container)
        /// </summary>
        internal CmContainer WrappedItem => this.wrappedItem;

        /// <summary>
        /// Gets or sets a flag if this view model has focus
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                // Raises the notification on every set, even when the value is unchanged.
                this.isSelected = value;
                this.OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Gets or sets a flag if this container is checked to perform transfer actions
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }

            set
            {
                this.isChecked = value;
                this.OnPropertyChanged("IsChecked");
            }
        }

        public bool HasUnconfirmedLicenseTransfers
        {
            get
            {
                // An empty ticket list gives false. A null list assigned through the setter throws
                // here.
                foreach (var ticket in this.AssociatedTickets)
                {
                    if (ticket.GetConfirmationState() == ConfirmationState.Required)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        internal List<CmTicket> AssociatedTickets
        {
            get
            {
                return this.associatedTickets;
            }

            set
            {
                this.associatedTickets = value;
                this.OnPropertyChanged("AssociatedTickets");
                // HasUnconfirmedLicenseTransfers has no setter, so it must be notified whenever
                // the list is replaced. Changes inside the same list raise nothing.
                this.OnPropertyChanged("HasUnconfirmedLicenseTransfers");
            }
        }

        internal bool SupportsFlashLed => this.wrappedItem.SupportsFlashLed;

        internal bool CanBeDeleted => this.WrappedItem.CanBeDeleted;

        /// <summary>
        /// Raised when PropertyChanged changed
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #region Methods, ICommand members

        /// <summary>
        /// Raises the PropertyChanged event
        /// </summary>
        /// <param name="propertyName">Name of the changed property</param>
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        
        internal void PerformFirmwareUpdate()
        {
            // The && short-circuits, so no dialog appears when no update is required. Yes is the
            // default button.
            bool userFirmwareUpdate = this.FirmwareUpdateRequired
                                      &&
                                      MessageBoxResult.Yes
                                      == UserInteraction.ShowMessageBox(
                                          "This will start the CodeMeter Control Center. There you can choose the CmContainer and update the firmware. Do you really want to start CodeMeter Control Center?",
                                          "Update firmware",
                                          MessageBoxButton.YesNo,
                                          MessageBoxImage.Question,
                                          MessageBoxResult.Yes);
            if (userFirmwareUpdate)
            {
                Boolean showCheckBoxResult = UserInteraction.ShowMessageBox(
                                   "After the firmware update please press the Rescan button to let the InstallationManager update its displayed data.",
                                   "Press Rescan Button when finished",
                                   MessageBoxButton.OK,
                                   MessageBoxImage.Asterisk,
                                   MessageBoxResult.OK) == MessageBoxResult.OK;
                // The Control Center starts only after the rescan reminder was acknowledged with
                // OK. Nothing here rescans afterwards.
                if (showCheckBoxResult)
                {
                    Process.Start(Constants.CodeMeterControlCenterExecutablePath);
                }
            }
        }

        internal async Task FlashLeds()
        {
            // Exceptions from the wrapped call reach the awaiting caller, which logs them for the
            // LED command.
            await this.WrappedItem.FlashLeds();
        }

        public void Delete()
        {
            try
            {
                // CanBeDeleted is evaluated before the question, so a container that cannot be
                // deleted never shows the dialog. Exceptions from the dialog or the background
                // call are only logged.
                if (this.CanBeDeleted && MessageBoxResult.Yes == UserInteraction.ShowMessageBox($"Do you really want to delete the empty CmContainer '{this.WrappedItem.SerialNumber}'?", "Delete empty CmContainer", MessageBoxButton.YesNo))
                {
                    BackgroundOperations.DeleteContainer(this.WrappedItem, null);
                }    
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, "Delete");
            }
        }

        public void Rename(string newName)
        {
            try
            {
                // newName is passed on as entered, without checks here. A non-Ok result is shown
                // to the user, while an exception is only logged.
                CallResult result = this.WrappedItem.SetName(newName);
                if (result.Type != CallResultType.Ok)
                {
                    UserInteraction.ShowMessageToUser(true, result, MessageBoxButton.OK, $"Failed to renam CmDongle '{this.Serial}'.", false);
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, "Rename");
            }
        }
        #endregion
    }
}
