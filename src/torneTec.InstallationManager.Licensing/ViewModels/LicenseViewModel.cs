using torneTec.InstallationManager.Licensing.Models;
using torneTec.SessionManager;
using torneTec.SessionManager.Licensing;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    /// <summary>View model for a license.</summary>
    public class LicenseViewModel : INotifyPropertyChanged
    {
        #region Members

        /// <summary>
        /// Wrapped instance.
        /// </summary>
        private readonly CmLicenseEntry wrappedItem;

        /// <summary>
        /// A value indicating whether this instance is selected.
        /// </summary>
        private bool isSelected;

        /// <summary>
        /// A value indicating whether this instance is checked.
        /// </summary>
        private bool isChecked;

        /// <summary>
        /// Base for <see cref="Ticket"/>.
        /// </summary>
        private TicketViewModel? ticket;

        /// <summary>
        /// A list of <see cref="TargetContainerViewModel"/>.
        /// </summary>
        private List<TargetContainerViewModel>? supportedBorrowTargetContainers;

        /// <summary>
        /// Base for <see cref="TargetBorrowCmContainer"/>.
        /// </summary>
        private TargetContainerViewModel? targetBorrowCmContainer;

        /// <summary>
        /// Base for <see cref="BorrowServerAddress"/>.
        /// </summary>
        private string? borrowServerAddress;

        /// <summary>
        /// Base for <see cref="BorrowServerName"/>.
        /// </summary>
        private string? borrowServerName;

        /// <summary>
        /// Base for <see cref="IsBorrowSourceAvailable"/>.
        /// </summary>
        private bool isBorrowSourceAvailable;

        /// <summary>
        /// Base for <see cref="BorrowSourceCmContainerInstance"/>.
        /// </summary>
        private CmContainer? borrowSourceCmContainer;

        /// <summary>
        /// Base for <see cref="Name"/>.
        /// </summary>
        private readonly string name = "n/a";

        /// <summary>
        /// Base for <see cref="Type"/>.
        /// </summary>
        private readonly string type = "n/a";

        /// <summary>
        /// Base for <see cref="CmContainer"/>.
        /// </summary>
        private readonly string cmContainer = "n/a";

        /// <summary>
        /// Base for <see cref="Location"/>.
        /// </summary>
        private readonly string location = "n/a";

        /// <summary>
        /// Base for <see cref="CmContainerType"/>.
        /// </summary>
        private readonly string cmContainerType = "n/a";

        /// <summary>
        /// Base for <see cref="LicenseQuantity"/>.
        /// </summary>
        private readonly string licenseQuantity = "n/a";

        /// <summary>
        /// Base for <see cref="MaintenancePeriodStart"/>.
        /// </summary>
        private readonly string maintenancePeriodStart = "n/a";

        /// <summary>
        /// Base for <see cref="MaintenancePeriodEnd"/>.
        /// </summary>
        private readonly string maintenancePeriodEnd = "n/a";

        /// <summary>
        /// Base for <see cref="UsagePeriodStart"/>.
        /// </summary>
        private readonly string usagePeriodStart = "n/a";

        /// <summary>
        /// Base for <see cref="UsagePeriodEnd"/>.
        /// </summary>
        private readonly string usagePeriodEnd = "n/a";

        /// <summary>
        /// Base for <see cref="ExpirationTime"/>.
        /// </summary>
        private readonly string expirationTime = "n/a";

        /// <summary>
        /// Base for <see cref="UsagePeriod"/>.
        /// </summary>
        private readonly string usagePeriod = "n/a";

        /// <summary>
        /// Base for <see cref="BorrowedItems"/>.
        /// </summary>
        private readonly ObservableCollection<BorrowedLicenseViewModel> innerBorrowedItemsCollection = new();

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseViewModel"/> class.
        /// </summary>
        /// <param name="cmLicenseEntry">The CmLicenseEntry instance.</param>
        internal LicenseViewModel(CmLicenseEntry cmLicenseEntry)
        {
            // Every failure is logged and swallowed. Fields not yet assigned keep their "n/a" or
            // null defaults instead of the construction failing.
            try
            {
                this.wrappedItem = cmLicenseEntry;
                // These values are copied once here, so later changes on the entry or its
                // container are not reflected in these strings.
                this.name = cmLicenseEntry.Text ?? "n/a";
                this.type = cmLicenseEntry.Type.ToString();
                this.cmContainer = cmLicenseEntry.Container.SerialNumber;
                this.cmContainerType = cmLicenseEntry.Container.ContainerTypeName;
                this.location = cmLicenseEntry.Container.Location.ToString();
                this.licenseQuantity = cmLicenseEntry.LicenseQuantity.ToString();

                // Each date is formatted only when its Defined flag is set, otherwise it stays
                // "n/a". Dates use the current culture's short date pattern.
                if (cmLicenseEntry.MaintenancePeriodDefined)
                {
                    this.maintenancePeriodStart = cmLicenseEntry.MaintenancePeriodStart.ToShortDateString();
                    this.maintenancePeriodEnd = cmLicenseEntry.MaintenancePeriodEnd.ToShortDateString();
                }

                if (cmLicenseEntry.UsagePeriodStartTimeDefined)
                {
                    this.usagePeriodStart = cmLicenseEntry.UsagePeriodStartTime.ToShortDateString();
                }

                if (cmLicenseEntry.UsagePeriodEndTimeDefined)
                {
                    this.usagePeriodEnd = cmLicenseEntry.UsagePeriodEndTime.ToShortDateString();
                }

                if (cmLicenseEntry.UsagePeriodDefined)
                {
                    this.usagePeriod = cmLicenseEntry.UsagePeriod.ToString();
                }

                if (this.WrappedItem.ExpirationTimeDefined)
                {
                    this.expirationTime = this.WrappedItem.ExpirationTime.ToShortDateString();
                }

                // Each borrowed view model receives this instance as its parent while the
                // constructor is still running.
                foreach (CmBorrowedLicenseInfo borrowedLicense in cmLicenseEntry.BorrowedItemsInfo)
                {
                    this.innerBorrowedItemsCollection.Add(new BorrowedLicenseViewModel(this, borrowedLicense));
                }

                // A borrow target is preselected only for borrow servers with at least one
                // supported target. The first target is the default, replaced by any target whose
                // CmActId is "2201". There is no break, so if several targets match, the last one
                // wins. The field is set directly, so no notification is raised during
                // construction.
                if (this.WrappedItem.IsBorrowServer && this.SupportedBorrowTargetCmContainers.Count > 0)
                {
                    this.targetBorrowCmContainer = this.SupportedBorrowTargetCmContainers[0];
                    foreach (TargetContainerViewModel targetContainer in this.SupportedBorrowTargetCmContainers)
                    {
                        if (targetContainer.CmActId == "2201")
                        {
                            this.targetBorrowCmContainer = targetContainer;
                        }
                    }
                }

                // The borrow source lookup runs only here, so server name, address and
                // availability are a snapshot taken at construction.
                if (this.WrappedItem.IsBorrowClient)
                {
                    this.CollectBorrowSourceServerInfo();
                }

                // CmContainerName is the only container value read live, so it is the only
                // property re-announced. The other container values were copied above and do not
                // follow later changes. The handler captures this instance, so the container keeps
                // it reachable.
                cmLicenseEntry.Container.PropertyChanged += (object sender, PropertyChangedEventArgs args) =>
                {
                    this.OnPropertyChanged(nameof(CmContainerName));
                };
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, ".ctor");
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the name of the license.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get => this.name;
        }

        /// <summary>
        /// Gets the id of the license.
        /// </summary>
        /// <value>The id.</value>
        public string Id
        {
            get
            {
                // A null or empty identifier shows "n/a".
                string identifier = this.WrappedItem.ComponentIdentifier;
                if (!string.IsNullOrEmpty(identifier))
                {
                    return identifier;
                }

                return "n/a";
            }
        }

        /// <summary>
        /// Gets the type of the license.
        /// </summary>
        /// <value>The type.</value>
        public string Type
        {
            get => this.type;
        }

        /// <summary>
        /// Gets the serial of the CmContainer in which the license is placed in.
        /// </summary>
        /// <value>The cm container.</value>
        public string CmContainer
        {
            get => this.cmContainer;
        }

        /// <summary>
        /// Gets the related <see cref="CmContainer"/> instance.
        /// </summary>
        internal CmContainer CmContainerInstance
        {
            get => this.wrappedItem.Container;
        }

        /// <summary>
        /// Gets the location the license is stored in.
        /// </summary>
        /// <value>The location.</value>
        public string Location
        {
            get => this.location;
        }

        /// <summary>
        /// Gets the type of the CmContainer in which the license is placed in.
        /// </summary>
        /// <value>The type of the cm container.</value>
        public string CmContainerType
        {
            get => this.cmContainerType;
        }

        /// <summary>
        /// Gets the name of the <see cref="CmContainer"/> in which the license is placed in.
        /// Name only relevant for CmActStick.
        /// </summary>
        public string CmContainerName
        {
            get => this.WrappedItem.Container.Name;
        }

        /// <summary>
        /// Gets the license quantity.
        /// </summary>
        /// <value>The license quantity.</value>
        public string LicenseQuantity
        {
            get => this.licenseQuantity;
        }

        /// <summary>
        /// Gets the maintenance period start.
        /// </summary>
        /// <value>The maintenance period start.</value>
        public string MaintenancePeriodStart
        {
            get => this.maintenancePeriodStart;
        }

        /// <summary>
        /// Gets the maintenance period end.
        /// </summary>
        /// <value>The maintenance period end.</value>
        public string MaintenancePeriodEnd
        {
            get => this.maintenancePeriodEnd;
        }

        /// <summary>
        /// Gets a value indicating whether the maintenance period expired.
        /// </summary>
        /// <value>
        ///   <c>true</c> if maintenance period expired; otherwise, <c>false</c>.
        /// </value>
        public bool MaintenancePeriodExpired
        {
            get => this.WrappedItem.MaintenancePeriodExpired;
        }

        /// <summary>
        /// Gets the usage period start.
        /// </summary>
        /// <value>The usage period start.</value>
        public string UsagePeriodStart
        {
            get => this.usagePeriodStart;
        }

        /// <summary>
        /// Gets the usage period end.
        /// </summary>
        /// <value>The usage period end.</value>
        public string UsagePeriodEnd
        {
            get => this.usagePeriodEnd;
        }

        /// <summary>
        /// Gets a value indicating whether the usage period expired.
        /// </summary>
        /// <value>
        ///   <c>true</c> if usage period expired; otherwise, <c>false</c>.
        /// </value>
        public bool UsagePeriodExpired
        {
            get => this.WrappedItem.UsagePeriodExpired;
        }

        /// <summary>
        /// Gets the usage period.
        /// </summary>
        /// <value>The usage period.</value>
        public string UsagePeriod
        {
            get => this.usagePeriod;
        }

        /// <summary>
        /// Gets the expiration time.
        /// </summary>
        /// <value>The expiration time.</value>
        public string ExpirationTime
        {
            get => this.expirationTime;
        }

        /// <summary>
        /// Gets a value indicating whether the expiration time is reached.
        /// </summary>
        /// <value>
        ///   <c>true</c> if expiration time is reached; otherwise, <c>false</c>.
        /// </value>
        public bool ExpirationTimeReached
        {
            get => this.WrappedItem.ExpirationTimeReached;
        }

        /// <summary>
        /// Gets the address of the server managing the license's <see cref="CmContainer"/>.
        /// </summary>
        /// <value>The address of the server.</value>
        public string ServerAddress
        {
            get => this.wrappedItem.Container.ServerAddress;
        }

        /// <summary>
        /// Gets the name of the server managing the license's <see cref="CmContainer"/>.
        /// </summary>
        /// <value>The name of the server.</value>
        public string ServerName
        {
            get => this.wrappedItem.Container.ServerName;
        }

        /// <summary>
        /// Gets the borrow server's address.
        /// </summary>
        public string? BorrowServerAddress
        {
            get => this.borrowServerAddress;
        }

        /// <summary>
        /// Gets the borrow server's name.
        /// </summary>
        public string? BorrowServerName
        {
            get => this.borrowServerName;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is returnable borrowed.
        /// </summary>
        public bool IsReturnableBorrowed
        {
            get => this.WrappedItem.IsReturnableBorrowed;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is returned borrowed.
        /// </summary>
        public bool IsReturnedBorrowed
        {
            get => this.WrappedItem.IsReturnedBorrowed;
        }

        /// <summary>
        /// Gets the borrow service state.
        /// </summary>
        public string BorrowReturnState
        {
            get => this.IsReturnedBorrowed ? "Returned" : "Not returned";
        }

        /// <summary>
        /// Gets a value indicating whether the borrow source available.
        /// </summary>
        public bool IsBorrowSourceAvailable
        {
            get => this.isBorrowSourceAvailable;
        }

        /// <summary>
        /// Gets a value indicating whether the license can currently be returned.
        /// </summary>
        public bool CanCurrentlyBeReturned
        {
            // Same value as IsBorrowSourceAvailable, so it reflects the lookup made at
            // construction.
            get => this.IsBorrowSourceAvailable;
        }

        /// <summary>
        /// Gets the accessibility.
        /// </summary>
        /// <value>
        /// The accessibility.
        /// </value>
        public string Accessibility
        {
            get => this.wrappedItem.IsLocalLicense ? "Single-user" : "Floating network";
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            get => this.isSelected;
            set
            {
                // PropertyChanged is raised on every set, even when the value is unchanged.
                this.isSelected = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is checked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is checked; otherwise, <c>false</c>.
        /// </value>
        public bool IsChecked
        {
            get => this.isChecked;
            set
            {
                this.isChecked = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the ticket the license applies to.
        /// May be null if no ticket exist in database.
        /// </summary>
        public TicketViewModel? Ticket
        {
            get
            {
                // The wrapper is created on first read and cached. While the entry has no ticket,
                // each read checks again and returns null.
                if (this.ticket is null)
                {
                    if (this.wrappedItem.Ticket is not null)
                    {
                        this.ticket = new TicketViewModel(this.wrappedItem.Ticket);
                    }
                }

                return this.ticket;
            }
        }

        /// <summary>
        /// Gets the identification of the license's <see cref="TicketViewModel"/> as shown by ListView.
        /// </summary>
        public string TicketIdentification
        {
            get => (this.WrappedItem is not null) ? this.WrappedItem.TicketId : "n/a";
        }

        /// <summary>
        /// Gets the instance wrapped by this instance.
        /// </summary>
        internal CmLicenseEntry WrappedItem => this.wrappedItem;

        /// <summary>
        /// Gets the license's product code.
        /// </summary>
        public string ProductCode
        {
            get => this.WrappedItem is not null ? this.WrappedItem.ProductCode.ToString() : "n/a";
        }

        /// <summary>
        /// Gets the borrow linger time.
        /// </summary>
        public string LingerTime
        {
            get => this.WrappedItem is not null ? this.WrappedItem.LingerTime.ToString() : "n/a";
        }

        /// <summary>
        /// Gets the borrow type identifier.
        /// </summary>
        public string BorrowType
        {
            get => this.wrappedItem.BorrowType.ToDisplayString();
        }

        /// <summary>
        /// Gets the borrowing.
        /// </summary>
        public string Borrowing
        {
            get => this.BorrowType;
        }

        /// <summary>
        /// Gets the serial of the borrow source container if borrow client else a short identification string.
        /// </summary>
        public string BorrowSourceCmContainer
        {
            get => this.wrappedItem.IsBorrowClient ? this.wrappedItem.BorrowSourceCmContainer : "n/a";
        }

        /// <summary>
        /// Gets the borrow source's <see cref="CmContainer"/> instance.
        /// This value is <c>null</c> if license is not borrow client or source container not found.
        /// </summary>
        internal CmContainer? BorrowSourceCmContainerInstance
        {
            get => this.borrowSourceCmContainer;
        }

        /// <summary>
        /// Gets the borrow expiration time if borrowed else a short identification string.
        /// </summary>
        public string BorrowExpirationTime
        {
            // Shows both the date and the time of day in the current culture. Any license that is
            // not a borrow client shows "n/a".
            get => this.wrappedItem.IsBorrowClient
                ? this.wrappedItem.BorrowExpirationTime.ToShortDateString() + " " + this.wrappedItem.BorrowExpirationTime.ToLongTimeString()
                : "n/a";
        }

        /// <summary>
        /// Gets a value indicating whether borrow expired.
        /// </summary>
        public bool BorrowExpired
        {
            get => this.wrappedItem.BorrowExpired;
        }

        /// <summary>
        /// Gets a value indicating whether this instance can be borrowed.
        /// </summary>
        public bool CanBeBorrowed
        {
            get
            {
                // A license can be borrowed only when the entry is a borrow server and has at
                // least one borrowable item left.
                return this.wrappedItem.IsBorrowServer &&
                       this.WrappedItem.BorrowableItemsCount != 0;
            }
        }

        /// <summary>
        /// Gets a list with borrowed <see cref="BorrowedLicenseViewModel"/> of this instance.
        /// </summary>
        internal List<BorrowedLicenseViewModel> BorrowedItems
        {
            // Returns a new copy on each read, so changing the list does not change this instance.
            get => this.innerBorrowedItemsCollection.ToList();
        }

        /// <summary>
        /// Gets a count of borrowed items.
        /// </summary>
        public uint BorrowedItemsCount
        {
            get => this.WrappedItem.BorrowedItemsCount;
        }

        /// <summary>
        /// Gets a count of borrowable items.
        /// </summary>
        public uint BorrowableItemsCount
        {
            get => this.WrappedItem.BorrowableItemsCount;
        }

        /// <summary>
        /// Gets the maximum possible borrow period as string.
        /// </summary>
        public string MaxBorrowPeriod
        {
            get
            {
                // MaxBorrowPeriod is taken as seconds and shown as whole days, with the remainder
                // dropped: 172800 gives "2d " and 90000 gives "1d ".
                TimeSpan timeSpan = new TimeSpan(0, 0, 0, (int)this.WrappedItem.MaxBorrowPeriod);
                return timeSpan.ToString("d'd '");
            }
        }

        /// <summary>
        /// Gets the License Transfer ID.
        /// </summary>
        public string TransferId
        {
            get => this.WrappedItem.TransferId;
        }

        /// <summary>
        /// Gets or sets the target <see cref="CmContainer"/> to borrow license items into.
        /// </summary>
        public TargetContainerViewModel? TargetBorrowCmContainer
        {
            get => this.targetBorrowCmContainer;
            set
            {
                // TargetBorrowCmContainerTypeName is derived from this value, so both are
                // announced.
                this.targetBorrowCmContainer = value;
                this.OnPropertyChanged(nameof(TargetBorrowCmContainer));
                this.OnPropertyChanged(nameof(TargetBorrowCmContainerTypeName));
            }
        }

        /// <summary>
        /// Gets name of the selected <see cref="CmContainer"/> to borrow into.
        /// </summary>
        public string TargetBorrowCmContainerTypeName
        {
            // Returns an empty string, not "n/a", when no target is chosen.
            get => this.targetBorrowCmContainer is not null ? this.targetBorrowCmContainer.Name : string.Empty;
        }

        /// <summary>
        /// Gets a string with all names of supported types for the borrow <see cref="CmContainer"/> separated with a newline.
        /// </summary>
        public string SupportedBorrowTargetCmContainerTypeNames
        {
            get
            {
                // With no targets the result is empty. TrimEnd drops the newline after the last
                // name, e.g. "A\r\nB\r\n" becomes "A\r\nB"; it also strips any trailing whitespace
                // of the last name.
                string names = string.Empty;
                foreach (TargetContainerViewModel container in this.SupportedBorrowTargetCmContainers)
                {
                    names += container.Name;
                    names += Environment.NewLine;
                }

                names = names.TrimEnd();

                return names;
            }
        }

        /// <summary>
        /// Gets a list of supported target <see cref="CmContainer"/> to borrow into.
        /// </summary>
        public List<TargetContainerViewModel> SupportedBorrowTargetCmContainers
        {
            get
            {
                // Built once from the entry's BorrowTargetContainers and cached. The constructor's
                // preselection holds a reference into this same list.
                if (this.supportedBorrowTargetContainers is null)
                {
                    this.supportedBorrowTargetContainers = new List<TargetContainerViewModel>();
                    foreach (string containerName in this.WrappedItem.BorrowTargetContainers)
                    {
                        this.supportedBorrowTargetContainers.Add(new TargetContainerViewModel(containerName));
                    }
                }

                return this.supportedBorrowTargetContainers;
            }
        }

        /// <summary>
        /// Gets a value indication the license is useless.
        /// Valid only for CLVs with <see cref="CmLicenseEntry.IsBorrowClient"/> = <value>true</value>.
        /// Useless means the CLV can neither be borrowed further, nor it can be returned.
        /// </summary>
        public bool IsUseLess
        {
            get => this.WrappedItem.IsUseLess;
        }

        /// <summary>
        /// Gets or sets the result of a borrow request.
        /// </summary>
        internal CallResult? BorrowResult { get; set; }

        /// <summary>
        /// Gets the message of last borrow result.
        /// </summary>
        public string BorrowResultMessage
        {
            // Empty until a borrow result has been set.
            get => this.BorrowResult is not null ? this.BorrowResult.Message : string.Empty;
        }

        /// <summary>
        /// Gets the unit counter if defined, else "n/a".
        /// </summary>
        public string UnitCounter
        {
            get => this.wrappedItem.UnitCounterDefined ? this.wrappedItem.UnitCounter.ToString() : "n/a";
        }

        #endregion

        #region Event

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Collects the information for <see cref="BorrowServerAddress"/> and <see cref="BorrowServerName"/>.
        /// </summary>
        private void CollectBorrowSourceServerInfo()
        {
            try
            {
                // Defaults are written first, so a failed lookup or an exception below still
                // leaves "n/a" and not available.
                this.borrowServerAddress = "n/a";
                this.borrowServerName = "n/a";
                this.isBorrowSourceAvailable = false;

                if (this.WrappedItem.IsBorrowClient)
                {
                    string containerSerial = this.WrappedItem.BorrowSourceCmContainer;
                    CmContainer? sourceContainer = null;
                    // Local containers are searched first. Serials compare case-insensitively, and
                    // the first match wins.
                    foreach (CmContainer localContainer in LicenseContainers.Instance.AllLocalContainers)
                    {
                        if (localContainer.SerialNumber.Equals(containerSerial, StringComparison.InvariantCultureIgnoreCase))
                        {
                            sourceContainer = localContainer;
                            break;
                        }
                    }

                    // LAN containers are searched only if they were already collected. Otherwise a
                    // source reachable only over the network counts as unavailable.
                    if (sourceContainer is null &&
                        LicenseContainers.Instance.LanContainersCollected)
                    {
                        foreach (CmContainer floatContainer in LicenseContainers.Instance.AllLanContainers)
                        {
                            if (floatContainer.SerialNumber.Equals(containerSerial, StringComparison.InvariantCultureIgnoreCase))
                            {
                                sourceContainer = floatContainer;
                                break;
                            }
                        }
                    }

                    // BorrowSourceCmContainerInstance stays null when no container matched.
                    if (sourceContainer is not null)
                    {
                        this.borrowSourceCmContainer = sourceContainer;
                        this.isBorrowSourceAvailable = true;
                        this.borrowServerAddress = sourceContainer.ServerAddress;
                        this.borrowServerName = sourceContainer.ServerName;
                    }
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, e, nameof(this.CollectBorrowSourceServerInfo));
            }
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
