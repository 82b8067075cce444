/*
 * Wraps one CodeMeter license entry of a container and exposes its static fields, dynamic data,
 * borrow state and an online ticket. The constructor stores the raw CmBoxEntry2 and calls
 * CollectDynamicData. That method opens a handle through GetHandleLicense, reads the transfer
 * options, transfer history and matching network info cluster, reads the text, protected, COLI,
 * extended protected and user data items, and then releases the handle. Most properties are
 * computed on each read from the wrapped entry or from these cached fields. The ticket is fetched
 * lazily by CollectTicket, using the ticket ID stored in extended protected data under key 0, and
 * setting UserData reprograms the item and then collects the data again. All entries share one
 * lazily created CodeMeter.Api instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using torneTec.SessionManager.Licensing.Gateway;

namespace torneTec.SessionManager.Licensing
{
    /// <summary>
    /// Represents a license entry of a CmContainer.
    /// </summary>
    internal class CmLicenseEntry : INotifyPropertyChanged
    {
        #region Private variables

        /// <summary>
        /// Shared by every entry and created on the first read of CodeMeterApi, not here.
        /// </summary>
        private static CodeMeter.Api codeMeterApi;
        private readonly CmContainer container;
        private readonly bool isLocalLicense;
        /// <summary>
        /// Raw COLI bytes copied from the dynamic data item whose Ctrl upper 16 bits equal 250;
        /// coliDefined tells whether such an item was found during the last collection.
        /// </summary>
        private byte[] coli;
        private bool coliDefined;
        private byte[] protectedData;
        private bool protectedDataDefined;
        private string text;
        private bool textDefined;
        private byte[] userData;
        private bool userDataDefined;
        /// <summary>
        /// Extended protected data keyed by the upper 16 bits of each item's Ctrl; key 0 holds the
        /// ticket ID read by TicketId. Replaced by a new dictionary at each collection.
        /// </summary>
        private Dictionary<uint, byte[]> extendedProtectedData = new Dictionary<uint, byte[]>();
        private CmTicket ticket;
        private CallResult ticketDeterminationInfo;
        /// <summary>
        /// Set by CollectTicket before its lookup, so the Ticket getter starts at most one
        /// automatic lookup per entry, even when that lookup fails.
        /// </summary>
        private bool ticketCollected;
        private CodeMeter.CmBoxEntry2 wrappedEntry;
        /// <summary>
        /// Starts empty so BorrowedItemsInfo can iterate before any collection, or when none
        /// succeeds.
        /// </summary>
        private CodeMeter.CmLtHistory[] transferHistory = new CodeMeter.CmLtHistory[0];
        private CodeMeter.CmLtTransferOptions transferOptions;
        private CodeMeter.CmNetInfoCluster infoCluster;
        /// <summary>
        /// Built on the first read of BorrowTargetContainers and kept afterwards; later collections
        /// do not rebuild it.
        /// </summary>
        private List<string> borrowTargetContainers;

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Constructors

        internal CmLicenseEntry(CmContainer container, CodeMeter.CmBoxEntry2 entry)
        {
            // The container must be set before CollectDynamicData runs, because GetHandleLicense
            // reads the container's serial number, box mask, location and server address.
            this.container = container;
            this.wrappedEntry = entry;

            // Computed once from the quantity flags; GetHandleLicense repeats the same test on the
            // wrapped entry to skip local licenses on LAN containers.
            this.isLocalLicense = (entry.LicenseQuantityFlags & CodeMeter.CmBoxEntry2.LQFlags.LocalLicense) == CodeMeter.CmBoxEntry2.LQFlags.LocalLicense;

            this.CollectDynamicData();
        }

        #endregion

        #region Internal properties

        internal DateTime ActivationTime => this.wrappedEntry.ActivationTime.GetDateTime().ToLocalTime();

        /// <summary>
        /// Zero seconds since 2000 marks an unset time; the same test is used for the expiration,
        /// maintenance end, usage start and borrow expiration times.
        /// </summary>
        internal bool ActivationTimeDefined => this.wrappedEntry.ActivationTime.SecondsSince01_01_2000 != 0;

        /// <summary>
        /// Gets the CodeMeter API.
        /// </summary>
        private static CodeMeter.Api CodeMeterApi
        {
            get
            {
                if (codeMeterApi == null)
                {
                    // Created lazily on first use; every later call returns this same instance.
                    codeMeterApi = new CodeMeter.Api();
                    SessionManagerLogging.WriteInfoLogEntry("Property " +
                        "tornetec.SessionManager.Licensing.CmLicenseEntry.CodeMeterApi: " +
                        "Created CodeMeter.Api instance.");
                }

                return codeMeterApi;
            }
        }

        internal byte[] Coli { get { return this.coli; } }

        internal bool ColiDefined { get { return this.coliDefined; } }

        internal string ComponentIdentifier
        {
            get
            {
                string componentIdentifier = null;
                // Example: a COLI of "ABC|XYZ" splits into two parts and yields "ABC". "ABC" or
                // "A|B|C" give a part count other than two and yield an empty string, as does an
                // entry without COLI.
                if (this.ColiDefined)
                {
                    //// Extract the component identifier from COLI entry since otherwise the Code Meter API
                    //// will not be able to check-in a local license connected to a USB CmContainer in the LAN
                    string coliDataString = Encoding.ASCII.GetString(this.coli).Substring(0, this.coli.Length);
                    string[] splittedColi = coliDataString.Split('|');
                    if (splittedColi.Length == 2)
                    {
                        componentIdentifier = splittedColi[0];
                    }
                }

                return componentIdentifier ?? string.Empty;
            }
        }

        internal CmContainer Container => this.container;

        internal bool ExpirationTimeDefined => this.wrappedEntry.ExpirationTime.SecondsSince01_01_2000 != 0;

        internal DateTime ExpirationTime => this.wrappedEntry.ExpirationTime.GetDateTime().ToLocalTime();

        /// <summary>
        /// Compares local times, since ExpirationTime is converted with ToLocalTime; an unset
        /// expiration never counts as reached.
        /// </summary>
        internal bool ExpirationTimeReached => this.ExpirationTimeDefined && this.ExpirationTime < DateTime.Now;

        /// <summary>
        /// Only borrow clients can be expired in this sense; the transfer status of any other entry
        /// is ignored.
        /// </summary>
        internal bool BorrowExpired => this.IsBorrowClient && (this.wrappedEntry.TransferStatus == CodeMeter.CmBoxEntry2.Status.Expired);

        internal bool IsReturnedBorrowed => this.IsBorrowClient && (this.wrappedEntry.TransferStatus == CodeMeter.CmBoxEntry2.Status.ReturnTime);

        /// <summary>
        /// A borrowed entry stays returnable for any status other than Expired, including the
        /// ReturnTime status.
        /// </summary>
        internal bool IsReturnableBorrowed => (this.IsBorrowClient && !this.BorrowExpired);

        /// <summary>
        /// When the feature map option is not set, every bit reads as 1 because uint.MaxValue is
        /// returned; Type only consults the map when FeatureMapDefined is true.
        /// </summary>
        internal uint FeatureMap => this.FeatureMapDefined ? this.wrappedEntry.FeatureMap : uint.MaxValue;

        /// <summary>
        /// Tests whether the FeatureMap option bit is present in SetPios, the mask of options set
        /// on the item.
        /// </summary>
        internal bool FeatureMapDefined => (this.wrappedEntry.SetPios & Convert.ToUInt32(CodeMeter.GlobalEntryOption.FeatureMap)) == Convert.ToUInt32(CodeMeter.GlobalEntryOption.FeatureMap);

        internal uint FirmCode => this.wrappedEntry.FirmCode;

        internal string FirmItemText => this.wrappedEntry.FirmItemText;

        /// <summary>
        /// Gets a value indicating whether the license entry is local.
        /// </summary>
        internal bool IsLocalLicense { get { return this.isLocalLicense; } }

        /// <summary>
        /// Returns whether a license handle for the item is acccessible
        /// </summary>
        internal bool IsLicenseHandleAccessible { get; private set; }

        /// <summary>
        /// A nonzero borrow expiration time marks an entry received by borrowing; module items are
        /// excluded even when the time is set.
        /// </summary>
        internal bool IsBorrowClient => this.wrappedEntry.TransferBorrowExpirationTime.SecondsSince01_01_2000 != 0 && !this.IsModuleItem;

        /// <summary>
        /// Requires transfer options of type borrow with a depth above zero and no borrow
        /// expiration time, so no entry can be both a borrow client and a borrow server.
        /// transferOptions is only filled when a handle could be opened.
        /// </summary>
        internal bool IsBorrowServer => (!this.IsModuleItem && (this.transferOptions != null) && (this.transferOptions.TransferType == CodeMeter.CmLtTransferOptions.eTransferType.borrow) && (this.transferOptions.TransferDepth > 0) && (this.wrappedEntry.TransferBorrowExpirationTime.SecondsSince01_01_2000 == 0));

        internal DateTime BorrowExpirationTime => this.wrappedEntry.TransferBorrowExpirationTime.GetDateTime().ToLocalTime();

        /// <summary>
        /// Gets the ID of the CmContainer this licence has been borrowed from. If the license has not been borrowed the result will be <see cref="string.Empty"/>.
        /// </summary>
        internal string BorrowSourceCmContainer => !this.IsBorrowClient ? string.Empty : ExtensionMethods.ToSerialNumber(this.wrappedEntry.TransferBoxMask, this.wrappedEntry.TransferSerialNumber);

        /// <summary>
        /// Gets if this item can be borrowed, is borrowed or can 'only' be returned
        /// </summary>
        internal BorrowType BorrowType
        {
            get
            {
                // Borrowed is checked before Borrowable; the two conditions exclude each other
                // through the borrow expiration time, so at most one of them applies.
                if (this.IsBorrowClient)
                {
                    return BorrowType.Borrowed;
                }

                if (this.IsBorrowServer)
                {
                    return BorrowType.Borrowable;
                }

                return BorrowType.None;
            }
        }

        /// <summary>
        /// Gets the maximum borrow period.
        /// </summary>
        internal uint MaxBorrowPeriod => this.transferOptions?.MaxBorrowPeriod ?? 0;

        internal string LicenseIdentifier => this.ComponentIdentifier;

        internal uint LicenseQuantity => this.wrappedEntry.LicenseQuantity;

        /// <summary>
        /// LingerTime is taken as seconds and cast to int; for example, 300 becomes a span of five
        /// minutes.
        /// </summary>
        internal TimeSpan LingerTime => new TimeSpan(0, 0, 0, (int)this.wrappedEntry.LingerTime);

        internal bool MaintenancePeriodDefined => this.wrappedEntry.MaintenancePeriodEnd.SecondsSince01_01_2000 != 0;

        internal DateTime MaintenancePeriodStart => this.wrappedEntry.MaintenancePeriodStart.GetDateTime().ToLocalTime();

        internal DateTime MaintenancePeriodEnd => this.wrappedEntry.MaintenancePeriodEnd.GetDateTime().ToLocalTime();

        /// <summary>
        /// Same pattern as ExpirationTimeReached: an undefined maintenance end never counts as
        /// expired.
        /// </summary>
        internal bool MaintenancePeriodExpired => this.MaintenancePeriodDefined && this.MaintenancePeriodEnd < DateTime.Now;

        internal uint ProductCode => this.wrappedEntry.ProductCode;

        internal byte[] ProtectedData { get { return this.protectedData; } }

        internal bool ProtectedDataDefined { get { return this.protectedDataDefined; } }

        /// <summary>
        /// Gets a value indicating whether a ticket of this license can be returned.
        /// </summary>
        internal bool ReturnAllowed => this.Ticket != null && this.Ticket.ReturnAllowed();

        internal string Text { get { return this.text; } }

        internal bool TextDefined { get { return this.textDefined; } }

        internal CmTicket Ticket
        {
            get
            {
                try
                {
                    // The lookup runs only on the first read. To refresh the ticket, call
                    // CollectTicket directly, because CollectDynamicData does not reset
                    // ticketCollected.
                    if (!this.ticketCollected)
                    {
                        this.CollectTicket();
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged, and the cached ticket, possibly null, is returned instead
                    // of the getter throwing.
                    SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, ex, "Ticket");
                }

                return this.ticket;
            }
        }

        /// <summary>
        /// Get internal information about the ticket collection process
        /// </summary>
        internal CallResult TicketDeterminationInfo => this.ticketDeterminationInfo;

        internal string TicketId
        {
            get
            {
                string ticketId = string.Empty;
                try
                {
                    // The modules item needs to filtered because they have the GE 12 Data included
                    // which is not from torneTec but from the module developer
                    // The data is formated so that TrimEnd can corrupt the information
                    // Items of module items are never borrowed and the TicketId can therefore be ignored
                    if (!this.IsModuleItem && this.BorrowType != BorrowType.Borrowed)
                    {
                        // Only the extended protected data under key 0 is used; without it the ID
                        // stays empty and CollectTicket skips the online lookup.
                        if (this.extendedProtectedData.ContainsKey(0))
                        {
                            byte[] ticketData = this.extendedProtectedData[0];
                            // All bytes are decoded as UTF-8 without trimming, so any padding
                            // bytes stay part of the ID.
                            ticketId = Encoding.UTF8.GetString(ticketData, 0, ticketData.Length);
                        }
                    }
                }
                catch (Exception ex)
                {
                    SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, ex, "TicketId");
                }

                return ticketId;
            }
        }

        internal LicenseType Type
        {
            get
            {
                if (this.FeatureMapDefined)
                {
                    if ((this.FeatureMap & 0) == 0)
                    {
                        // Product codes 1, 2 and 3 map to fixed types here, before any feature-map
                        // bit is examined; other product codes fall through to the bit tests.
                        switch (this.ProductCode)
                        {
                            case 3:
                                return LicenseType.TornetecId;
                            case 1:
                                return LicenseType.WibuKeyId;
                            case 2:
                                return LicenseType.ProtectionOnly;
                        }
                    }

                    // Bits are tested in priority order: standard, then platform-bound, then
                    // named. Example: FeatureMap 0x06 sets 0x02 and 0x04, so the result is
                    // PlatformBound; a map with none of these bits gives Unknown.
                    bool standard = (this.FeatureMap & 0x01) == 0x01;
                    bool platformBound = (this.FeatureMap & 0x02) == 0x02;
                    bool named = (this.FeatureMap & 0x04) == 0x04;

                    if (standard)
                    {
                        return LicenseType.Standard;
                    }

                    if (platformBound)
                    {
                        return LicenseType.PlatformBound;
                    }

                    if (named)
                    {
                        return LicenseType.Named;
                    }
                }

                return LicenseType.Unknown;
            }
        }

        internal uint UnitCounter => this.wrappedEntry.UnitCounter;

        /// <summary>
        /// Same SetPios test as FeatureMapDefined, applied to the unit counter option.
        /// </summary>
        internal bool UnitCounterDefined => (this.wrappedEntry.SetPios & Convert.ToUInt32(CodeMeter.GlobalEntryOption.UnitCounter)) == Convert.ToUInt32(CodeMeter.GlobalEntryOption.UnitCounter);

        internal bool UsagePeriodDefined => this.wrappedEntry.UsagePeriodLifeTime != 0;

        internal TimeSpan UsagePeriod
        {
            get
            {
                // A zero lifetime yields an empty span rather than a negative or undefined one.
                if (this.wrappedEntry.UsagePeriodLifeTime > 0)
                {
                    TimeSpan ts = new TimeSpan(0, 0, 0, (int)this.wrappedEntry.UsagePeriodLifeTime);
                    return ts;
                }
                else
                {
                    return new TimeSpan(0, 0, 0, 0);
                }
            }
        }

        internal bool UsagePeriodExpired => this.UsagePeriodEndTimeDefined && this.UsagePeriodEndTime < DateTime.Now;

        internal DateTime UsagePeriodEndTime
        {
            get
            {
                // The end is the start plus the lifetime in seconds. Example: a start of 10:00 and
                // a lifetime of 3600 give 11:00; a zero lifetime leaves the end equal to the
                // start. The value is only meaningful when UsagePeriodEndTimeDefined is true.
                DateTime endtime = this.UsagePeriodStartTime;
                if (this.wrappedEntry.UsagePeriodLifeTime > 0)
                {
                    TimeSpan ts = new TimeSpan(0, 0, 0, (int)this.wrappedEntry.UsagePeriodLifeTime);
                    endtime = endtime.Add(ts);
                }

                return endtime;
            }
        }

        /// <summary>
        /// Both the lifetime and the start time must be set; UsagePeriodExpired relies on this to
        /// ignore unset periods.
        /// </summary>
        internal bool UsagePeriodEndTimeDefined => this.UsagePeriodDefined && this.UsagePeriodStartTimeDefined;

        internal DateTime UsagePeriodStartTime => this.wrappedEntry.UsagePeriodStartTime.GetDateTime().ToLocalTime();

        internal bool UsagePeriodStartTimeDefined => this.wrappedEntry.UsagePeriodStartTime.SecondsSince01_01_2000 != 0;

        internal byte[] UserData
        {
            get
            {
                return this.userData;
            }

            set
            {
                // This will update the Activation Time as well
                SessionManagerLogging.WriteInfoLogEntry("Setting property torneTec.SessionManager.Licensing.CmLicenseEntry.UserData: Start");
                try
                {
                    // A null value is ignored, apart from the start and end log entries.
                    if (value != null)
                    {
                        // The handle is null for LAN containers with a foreign firm code and for
                        // local licenses on LAN containers, as decided in GetHandleLicense.
                        CodeMeter.HCMSysEntry entry = this.GetHandleLicense();
                        if (entry != null)
                        {
                            //// Get the ProductItemReference of the license (can't set the ProductItemReference)
                            CodeMeter.CmInternalEntryInfo[] infos = CodeMeterApi.CmGetInfo(entry, CodeMeter.CmGetInfoOption.CM_GEI_PROPERTIES_ALL) as CodeMeter.CmInternalEntryInfo[];
                            // A null result, which includes a result of another type because of
                            // the as cast, is logged, and the handle is still released below.
                            if (infos == null)
                            {
                                SessionManagerLogging.WriteErrorLogEntry("An error occurred while setting property " +
                                    "torneTec.SessionManager.Licensing.CmLicenseEntry.UserData: " +
                                    "Could not get any InternalEntryInfo. The last error of the CodeMeter API: " +
                                    $"'{CodeMeterApi.CmGetLastErrorCode2()}'.");
                            }
                            else
                            {
                                // The item references cannot be set, so they are read from the
                                // first internal entry info and reused for both the product code
                                // option and the programming sequence.
                                CodeMeter.CmProgramUpdateProductItem refs = new CodeMeter.CmProgramUpdateProductItem();
                                refs.FirmItemReference = infos[0].FirmItemReference;
                                refs.ProductItemReference = infos[0].ProductItemReference;

                                // Describes the item to program; BoxInfoUser is the raw box info
                                // of the container the handle was opened on.
                                CodeMeter.CmCreateItem createData = new CodeMeter.CmCreateItem();
                                createData.FirmCode = this.FirmCode;
                                createData.FirmItemType = infos[0].FirmItemType;
                                createData.FirmUpdateCounter = infos[0].FirmUpdateCounter;
                                createData.BoxInfoUser = this.container.WrappedItem.WrappedItem;
                                createData.ProductCode = this.ProductCode;

                                // Setting PIO Product Code
                                CodeMeter.CmCreatePioProductCode productCode = new CodeMeter.CmCreatePioProductCode();
                                productCode.TvbCtrl = CodeMeter.CmCreatePioProductCode.Option.None;
                                productCode.FirmItemReference = refs.FirmItemReference;
                                productCode.ProductItemReference = refs.ProductItemReference;
                                productCode.ProductCode = this.ProductCode;

                                // Step one of four: replace the product code option with its
                                // existing value. Each later step runs only if the one before it
                                // succeeded; a failure is logged and the remaining steps are
                                // skipped.
                                bool success = CodeMeterApi.CmCreateProductItemOption(entry, CodeMeter.CmCreateProductItemOptionOption.ReplaceOnly, productCode);
                                if (success == false)
                                {
                                    SessionManagerLogging.WriteErrorLogEntry("An error occurred while setting property " +
                                        "torneTec.SessionManager.Licensing.CmLicenseEntry.UserData: " +
                                        "The last error of the CodeMeter API: " +
                                        $"'{CodeMeterApi.CmGetLastErrorCode2()}'.");
                                }
                                else
                                {
                                    // Setting PIO UserData
                                    CodeMeter.CmCreatePioUserData userDataPio = new CodeMeter.CmCreatePioUserData();
                                    userDataPio.Data = value;
                                    // TimeFromLocalClock is the option by which the activation
                                    // time is updated together with the user data.
                                    CodeMeter.CmCreateProductItemOptionOption ctrl = CodeMeter.CmCreateProductItemOptionOption.UserData | CodeMeter.CmCreateProductItemOptionOption.TimeFromLocalClock;
                                    // ReplaceOnly is used when user data existed at the last
                                    // collection, and InsertOnly otherwise.
                                    if (this.userDataDefined)
                                    {
                                        ctrl |= CodeMeter.CmCreateProductItemOptionOption.ReplaceOnly;
                                    }
                                    else
                                    {
                                        ctrl |= CodeMeter.CmCreateProductItemOptionOption.InsertOnly;
                                    }
                                    success = CodeMeterApi.CmCreateProductItemOption(entry, ctrl, userDataPio);
                                    if (success == false)
                                    {
                                        SessionManagerLogging.WriteErrorLogEntry(
                                            "An error occurred while setting property " +
                                            "torneTec.SessionManager.Licensing.CmLicenseEntry.UserData: " +
                                            "The last error of the CodeMeter API: " +
                                            $"'{CodeMeterApi.CmGetLastErrorCode2()}'.");
                                    }
                                    else
                                    {
                                        //// Build a CmSequence
                                        byte[] sequence = CodeMeterApi.CmCreateSequence(entry, CodeMeter.GlobalProgrammingOption.RuntimeTimeDep, ref createData, refs);
                                        // An empty sequence signals that CmCreateSequence failed,
                                        // so nothing is programmed.
                                        if (sequence.Length == 0)
                                        {
                                            SessionManagerLogging.WriteErrorLogEntry("An error occurred while setting " +
                                                "property torneTec.SessionManager.Licensing.CmLicenseEntry.UserData: " +
                                                "The last error of the CodeMeter API: " +
                                                $"'{CodeMeterApi.CmGetLastErrorCode2()}'.");
                                        }
                                        else
                                        {
                                            //// Program a license
                                            success = CodeMeterApi.CmProgram(entry, CodeMeter.GlobalProgrammingOption.RuntimeTimeDep, sequence);
                                            // CmProgram applies the sequence to the container,
                                            // using the same runtime time-dependent option that
                                            // was used to build it.
                                            if (success == false)
                                            {
                                                SessionManagerLogging.WriteErrorLogEntry(
                                                    "An error occurred while setting property " +
                                                    "torneTec.SessionManager.Licensing.CmLicenseEntry.UserData: " +
                                                    "The last error of the CodeMeter API: " +
                                                    $"'{CodeMeterApi.CmGetLastErrorCode2()}'.");
                                            }
                                        }
                                    }
                                }
                            }

                            // Reached on every path once a handle was obtained, whichever step
                            // failed: the handle is released, the cached dynamic data is read
                            // again and PropertyChanged is raised with the name UserData.
                            CodeMeterApi.CmRelease(entry);
                            this.CollectDynamicData();
                            this.OnPropertyChanged();
                        }
                        else
                        {
                            SessionManagerLogging.WriteInfoLogEntry("Property " +
                                "torneTec.SessionManager.Licensing.CmLicenseEntry.UserData: " +
                                "Could not get a valid handle. " +
                                "(This does not have to be an error e.g. if trying to get a " +
                                "handle for a local license on a CmContainer in the LAN.) " +
                                "Method will return null. The last error of the CodeMeter API: " +
                                $"'{CodeMeterApi.CmGetLastErrorCode2()}'.");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are logged together with the last CodeMeter error and then
                    // swallowed, so the setter does not throw.
                    SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at property " +
                        "torneTec.SessionManager.Licensing.CmLicenseEntry.UserData. " +
                        "The last error of the CodeMeter API: " +
                        $"'{CodeMeterApi.CmGetLastErrorCode2()}'.", ex);
                }

                SessionManagerLogging.WriteInfoLogEntry("Setting property torneTec.SessionManager.Licensing.CmLicenseEntry.UserData: End");
            }
        }

        internal bool UserDataDefined { get { return this.userDataDefined; } }

        internal List<CmBorrowedLicenseInfo> BorrowedItemsInfo
        {
            get
            {
                List<CmBorrowedLicenseInfo> borrowed = new List<CmBorrowedLicenseInfo>();
                // Only active and expired history records count, and any other status is skipped;
                // the list is rebuilt on every read.
                foreach (var entry in this.transferHistory)
                {
                    if (entry.Status == CodeMeter.CmLtHistory.HistoryStatus.CmLtHistoryActive ||
                        entry.Status == CodeMeter.CmLtHistory.HistoryStatus.CmLtHistoryExpired)
                    {
                        borrowed.Add(new CmBorrowedLicenseInfo(entry));
                    }
                }

                return borrowed;
            }
        }

        /// <summary>
        /// Reads the cluster chosen by ExtractInfoCluster. That cluster stays null when no handle,
        /// no transfer options or no matching cluster were found.
        /// </summary>
        internal uint BorrowedItemsCount => this.infoCluster.UsedLicenses;

        internal uint BorrowableItemsCount => this.infoCluster.FreeLicenses;

        internal string TransferId => ExtensionMethods.ToHexString(this.wrappedEntry.TransferId);

        public List<string> BorrowTargetContainers
        {
            get
            {
                // The list is built only once; entries that are not borrow servers get an empty
                // list.
                if (this.borrowTargetContainers == null)
                {
                    this.borrowTargetContainers = new List<string>();
                    if (this.IsBorrowServer)
                    {
                        foreach (string serialString in this.transferOptions.TargetIds)
                        {
                            // Target IDs are padded with NUL characters; for example, "abc\0\0"
                            // becomes "abc", and a slot made only of NULs is dropped.
                            string serialNumber = serialString.Trim('\0');
                            if (!string.IsNullOrEmpty(serialNumber))
                            {
                                this.borrowTargetContainers.Add(serialNumber);
                            }
                        }
                    }
                }

                return this.borrowTargetContainers;
            }
        }

        internal CmBorrowedLicenseInfo LatestNewBorrowInfo { get; set; }

        internal static bool IsLicAdminLicenseAvailable
        {
            get
            {
                // Probes every container, including network ones, for an item with
                // Constants.FirmCode and product code 1333; the handle is released at once, so
                // only its existence is reported.
                CodeMeter.CmAccess2 access2 = new CodeMeter.CmAccess2();
                access2.Ctrl |= CodeMeter.CmAccess.Option.IncludeNetwork;
                access2.FirmCode = Constants.FirmCode;
                access2.ProductCode = 1333;
                CodeMeter.CmAccessOption option = 0;
                CodeMeter.HCMSysEntry entry = CodeMeterApi.CmAccess2(option, access2);

                if (entry != null)
                {
                    CodeMeterApi.CmRelease(entry);
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Returns whether the license is under terms of useless. This means
        /// either: Time expired, borrow expired, or usage period expired.
        /// </summary>
        public bool IsUseLess => this.BorrowExpired || this.ExpirationTimeReached || this.UsagePeriodExpired;

        /// <summary>
        /// Returns whether the sub entry of a license is a module item.
        /// </summary>
        internal bool IsModuleItem => this.wrappedEntry.ProductItemRef != this.wrappedEntry.ModuleRef;

        internal ushort ProductItemRef => this.wrappedEntry.ProductItemRef;

        #endregion

        #region Private methods

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Raised after UserData is written and after each ticket collection.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        internal CallResult CollectTicket()
        {
            try
            {
                // The old ticket is discarded and ticketCollected is set before the lookup. A
                // failed lookup is then not repeated by the Ticket getter, and handlers that read
                // Ticket during the notifications below start no new lookup.
                this.ticket = null;
                this.ticketDeterminationInfo = new CallResult();
                this.ticketCollected = true;

                // TicketId needs the extended protected data from CollectDynamicData; an entry
                // whose handle could not be opened has none and so never gets a ticket.
                string ticketId = this.TicketId;
                if (!string.IsNullOrEmpty(ticketId))
                {
                    JsonCall jsonCall = new JsonCall();
                    JsonGetTicketInformation ticketInfo;

                    // The online lookup fills ticketInfo; the CallResult is kept as
                    // TicketDeterminationInfo whether or not it succeeded.
                    this.ticketDeterminationInfo = jsonCall.GetTicketInformation(ticketId, out ticketInfo);

                    if (this.ticketDeterminationInfo.Type == CallResultType.Success)
                    {
                        this.ticket = new CmTicket(ticketInfo);
                    }
                    else
                    {
                        SessionManagerLogging.WriteErrorLogEntry(this.GetType(), "Could not retrieve ticket information for TicketId '" +
                            ticketId +
                            "'. Ticket property will remain null.", "CollectTicket");
                    }
                }
                else
                {
                    SessionManagerLogging.WriteInfoLogEntry(this.GetType(), "No TicketId available. Ticket property will remain null.", "CollectTicket");
                }

                // Both notifications are sent on success, on failure and when no ID exists.
                this.OnPropertyChanged(nameof(this.Ticket));
                this.OnPropertyChanged(nameof(this.TicketDeterminationInfo));
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, ex, "CollectTicket");
            }

            // Without a ticket ID this is a fresh CallResult; after an exception it is whatever
            // value was set before the exception.
            return this.ticketDeterminationInfo;
        }

        /// <summary>
        /// Gets a valid system entry handle for the license entry.
        /// </summary>
        /// <param name="avoidErrorLogs">Avoids any Error logs as the license may not belongs to torneTec. Logs will be recorded as 'Info'</param>
        internal CodeMeter.HCMSysEntry GetHandleLicense(bool avoidErrorLogs = false)
        {
            // The caller owns a returned handle and must pass it to CmRelease; null is returned
            // when access is skipped, fails or throws.
            CodeMeter.HCMSysEntry entry = null;
            try
            {
                //// Get a valid system entry handle for the Code Meter access
                CodeMeter.CmAccess2 cmAccess2 = new CodeMeter.CmAccess2();
                // Network containers and blacklisted containers are included in the search; the
                // item is pinned by product item reference, container serial and mask, firm code
                // and product code.
                cmAccess2.Ctrl |= CodeMeter.CmAccess.Option.IncludeNetwork;
                cmAccess2.Ctrl |= CodeMeter.CmAccess.Option.IncludeBlackListBox;
                cmAccess2.ProductItemReference = this.wrappedEntry.ProductItemRef;
                cmAccess2.SerialNumber = this.container.WrappedItem.SerialNumber;
                cmAccess2.BoxMask = this.container.WrappedItem.BoxMask;
                cmAccess2.FirmCode = this.wrappedEntry.FirmCode;
                cmAccess2.ProductCode = this.wrappedEntry.ProductCode;

                bool makeAccess = true;
                CodeMeter.CmAccessOption option = 0;
                // On LAN containers, access is only made for items with Constants.FirmCode,
                // through the network slot of the container's server address; local containers use
                // the default option 0.
                if (this.container.Location == CmContainerLocation.LAN)
                {
                    if (cmAccess2.FirmCode == Constants.FirmCode)
                    {
                        option = CodeMeter.CmAccessOption.CmAccessNetworkSlotOnly;
                        cmAccess2.Servername = this.container.WrappedItem.ServerAddress;
                        // A local license cannot be checked out over the network, so access is
                        // skipped and null is returned with only an info log.
                        bool issetLocalLicense = (this.wrappedEntry.LicenseQuantityFlags & CodeMeter.CmBoxEntry2.LQFlags.LocalLicense) == CodeMeter.CmBoxEntry2.LQFlags.LocalLicense;
                        if (issetLocalLicense)
                        {
                            // Check-Out won't work for the local license! Skip
                            SessionManagerLogging.WriteInfoLogEntry(this.GetType(), $"License entry with product code '{cmAccess2.ProductCode}' " +
                                $"on CmContainer '{this.container.SerialNumber}' is a local license on a LAN CmContainer. Method will return null.", "GetHandleLicense");
                            makeAccess = false;
                        }
                    }
                    else
                    {
                        SessionManagerLogging.WriteInfoLogEntry(
                            this.GetType(),
                            $"No license handle will be tried to get for the requested FirmCode '{cmAccess2.FirmCode}' on LAN CmContainer '{this.container.SerialNumber}'. " +
                            $"For LAN CmContainers license handles will only be tried to get for UFC firm items. " +
                            $"Method will return null.",
                            "GetHandleLicense");
                        makeAccess = false;
                    }
                }

                if (makeAccess)
                {
                    entry = CodeMeterApi.CmAccess2(option, cmAccess2);
                    if (entry == null)
                    {
                        string message =
                            $"Could not get a valid handle for product code '{cmAccess2.ProductCode}' " +
                            $"on CmContainer '{this.container.SerialNumber}'. " +
                            $"Method will return null. The last error of the CodeMeter API: " +
                            $"'{CodeMeterApi.CmGetLastErrorCode2()}'.";
                        // Callers that may meet foreign items pass true, so a failure is logged as
                        // info instead of as an error.
                        if (avoidErrorLogs)
                        {
                            SessionManagerLogging.WriteInfoLogEntry(this.GetType(), message, "GetHandleLicense");
                        }
                        else
                        {
                            SessionManagerLogging.WriteErrorLogEntry(this.GetType(), message, "GetHandleLicense");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, ex, "GetHandleLicense");
            }

            return entry;
        }

        public bool Equals(CmLicenseEntry x, CmLicenseEntry y)
        {
            // Two entries are equal when both are non-null and share the product item reference;
            // the container and the firm code are not compared.
            return x != null && y != null && x.wrappedEntry.ProductItemRef == y.wrappedEntry.ProductItemRef;
        }

        public int GetHashCode(CmLicenseEntry obj)
        {
            return obj.GetHashCode();
        }

        private void CollectDynamicData()
        {
            // Get the current handle for the license
            try
            {
                // Every cached data item is cleared first, so an item removed from the container
                // disappears on recollection. transferOptions, transferHistory and infoCluster are
                // only replaced when a handle and transfer options are returned.
                this.text = null;
                this.textDefined = false;

                this.protectedData = null;
                this.protectedDataDefined = false;

                this.coli = null;
                this.coliDefined = false;

                this.extendedProtectedData = new Dictionary<uint, byte[]>();

                this.userData = null;
                this.userDataDefined = false;

                // A handle failure is logged as an error here, and the dynamic data then stays
                // cleared.
                CodeMeter.HCMSysEntry entry = this.GetHandleLicense(false);

                // If the license handle could not be retrieved, dynamic data cannot be collected
                this.IsLicenseHandleAccessible = entry != null;
                if (entry != null)
                {
                    this.transferOptions = CodeMeterApi.CmGetInfo(entry, CodeMeter.CmGetInfoOption.CM_GEI_TRANSFERINFO) as CodeMeter.CmLtTransferOptions;
                    // Transfer history and network clusters are only read for items that return
                    // transfer options.
                    if (this.transferOptions != null)
                    {
                        // A null result is replaced by an empty array, so BorrowedItemsInfo can
                        // always iterate.
                        this.transferHistory = CodeMeterApi.CmGetInfo(entry, CodeMeter.CmGetInfoOption.CM_GEI_LT_HISTORY) as CodeMeter.CmLtHistory[] ?? new CodeMeter.CmLtHistory[0];

                        this.ExtractInfoCluster(CodeMeterApi.CmGetInfo(entry, CodeMeter.CmGetInfoOption.CM_GEI_NETINFO_CLUSTER) as CodeMeter.CmNetInfoCluster[]);
                    }

                    if (CodeMeterApi.CmGetInfo(entry, CodeMeter.CmGetInfoOption.CM_GEI_DYNAMIC_DATA) is IEnumerable<CodeMeter.CmEntryData> dynamicData)
                    {
                        foreach (CodeMeter.CmEntryData dataEntry in dynamicData)
                        {
                            // Items are dispatched by their global entry option, and an item that
                            // matches no branch is ignored. When several items of one kind appear,
                            // the last one overwrites the earlier ones, except for extended
                            // protected data.
                            if (CodeMeter.CmConvert.ToGlobalEntryOption(dataEntry.Ctrl) == CodeMeter.GlobalEntryOption.Text)
                            {
                                UnicodeEncoding uniEncoding = new UnicodeEncoding();
                                // The byte count read is DataLen times two, decoded as UTF-16; for
                                // example, a DataLen of 5 decodes 10 bytes into five characters.
                                this.text = uniEncoding.GetString(dataEntry.Data, 0, (int)dataEntry.DataLen * 2);
                                this.textDefined = true;
                            }
                            else if (CodeMeter.CmConvert.ToGlobalEntryOption(dataEntry.Ctrl) == CodeMeter.GlobalEntryOption.ProtectedData)
                            {
                                uint len = dataEntry.DataLen;
                                this.protectedData = new byte[len];
                                for (uint i = 0; i < len; i++)
                                {
                                    // The bytes are stored in reverse order: with a DataLen of 3
                                    // and data a, b, c, the cached array becomes c, b, a.
                                    this.protectedData[i] = dataEntry.Data[(len - 1) - i];
                                }

                                this.protectedDataDefined = true;
                            }
                            else if ((dataEntry.Ctrl >> 16) == 250)
                            {
                                // This branch is tested before ExtProtected, so an item whose
                                // upper 16 bits equal 250 is stored as COLI and not in the
                                // extended dictionary.
                                this.coli = new byte[dataEntry.DataLen];
                                Array.Copy(dataEntry.Data, this.coli, dataEntry.DataLen);
                                this.coliDefined = true;
                            }
                            else if (CodeMeter.CmConvert.ToGlobalEntryOption(dataEntry.Ctrl) == CodeMeter.GlobalEntryOption.ExtProtected)
                            {
                                // The upper 16 bits of Ctrl become the dictionary key. A second
                                // item with the same key makes Add throw, which ends the loop
                                // through the catch below and leaves the later items uncollected.
                                uint type = dataEntry.Ctrl >> 16;
                                byte[] data = new byte[dataEntry.DataLen];
                                Array.Copy(dataEntry.Data, data, dataEntry.DataLen);
                                this.extendedProtectedData.Add(type, data);
                            }
                            else if (CodeMeter.CmConvert.ToGlobalEntryOption(dataEntry.Ctrl) == CodeMeter.GlobalEntryOption.UserData)
                            {
                                this.userData = new byte[dataEntry.DataLen];
                                Array.Copy(dataEntry.Data, this.userData, dataEntry.DataLen);
                                this.userDataDefined = true;
                            }
                        }
                    }
                }

                CodeMeterApi.CmRelease(entry);
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(
                    true,
                    $"An error occurred at method " +
                    $"tornetec.SessionManager.Licensing.CmLicenseEntry.CollectDynamicData.",
                    ex);
            }
        }

        private void ExtractInfoCluster(CodeMeter.CmNetInfoCluster[] clusters)
        {
            // Reset first, so an item with no matching cluster does not keep one from an earlier
            // call. A null array throws inside the loop, is logged, and leaves this field null.
            this.infoCluster = null;

            try
            {
                foreach (var cluster in clusters)
                {
                    // A cluster matches only when the product item reference, container serial,
                    // box mask and firm code all agree; if several match, the last one is kept.
                    if ((this.wrappedEntry.ProductItemRef == cluster.ProductItemRef) &&
                        (this.Container.WrappedItem.SerialNumber == cluster.Serial) &&
                        (this.Container.WrappedItem.BoxMask == cluster.Mask) &&
                        (this.wrappedEntry.FirmCode == cluster.FirmCode))
                    {
                        this.infoCluster = cluster;
                    }
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, ex, "ExtractInfoCluster");
            }
        }
        #endregion
    }
}
