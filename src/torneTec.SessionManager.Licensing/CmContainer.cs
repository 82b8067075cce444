/*
 * Wraps one CodeMeter container, a dongle or an activation container found locally or on a LAN
 * server, around a CmContainerInfo and loads its name, status, CmActId, blacklist flag and license
 * entries through the CodeMeter API. The constructor and Refresh both run Initialize, which
 * refills three observable collections that the license properties and the static
 * GetLicenseEntries read. Lazily cached product lookups are reset only by Refresh. All API calls
 * go through one shared CodeMeter.Api instance, and each method opens short-lived handles through
 * the GetHandle helpers and releases them itself. Most operations report a CallResult and log
 * instead of throwing.
 */
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using CodeMeter;
using CodeMeter.Managing;


namespace torneTec.SessionManager.Licensing
{
    /// <summary>
    /// Provides information regarding CodeMeter Containers.
    /// </summary>
    internal class CmContainer : INotifyPropertyChanged
    {
        /// <summary>
        /// The container descriptor that every lookup reads from. Refresh replaces it with a newly
        /// enumerated descriptor, which may carry a changed serial, before Initialize runs again.
        /// </summary>
        private CmContainerInfo wrappedItem;
        /// <summary>
        /// Backing field of the CodeMeterApi property. It is created on first use and, being
        /// static, is then shared by every CmContainer instance and by the static helpers.
        /// </summary>
        private static CodeMeter.Api codeMeterApi;
        /// <summary>
        /// Box status read in Initialize from the firm item handle, and tested by IsActive. It
        /// stays null when no firm item handle was obtained. Initialize does not clear it, so a
        /// later failed read keeps the previous status.
        /// </summary>
        private CodeMeter.CmBoxStatus boxStatus;
        /// <summary>
        /// Cache behind UfcWibuKeyIdItem. The paired flag, not a null check, decides whether to
        /// look again, so a null result also stays cached until Refresh clears the flag.
        /// </summary>
        private CmLicenseEntry ufcWibuKeyIdItem;
        private bool isUfcWibuKeyIdItemCollected = false;
        /// <summary>
        /// Cache behind PreUfcWibuKeyIdItem. Like the UFC item, a null result is cached until
        /// Refresh resets the flag that follows.
        /// </summary>
        private CmLicenseEntry preUfcWibuKeyIdItem;
        private bool isPreUfcWibuKeyIdItemCollected = false;

        /// <summary>
        /// Result cache for HasPreUfcTornetecIdItem. It is valid only while
        /// isPreUfcTornetecIdItemCollected is true.
        /// </summary>
        private bool hasPreUfcTornetecIdItem;
        private bool isPreUfcTornetecIdItemCollected = false;
        /// <summary>
        /// Result cache for IsTornetecContainer. It is computed from LicenseEntries on first access
        /// and recomputed only after Refresh resets the flag that follows.
        /// </summary>
        private bool hasUfcTornetecIdItem;
        private bool isUfcTornetecIdItemCollected = false;
        /// <summary>
        /// The licenses that were borrowed from a server.
        /// </summary>
        private readonly ObservableCollection<CmLicenseEntry> licenseEntries = new ObservableCollection<CmLicenseEntry>();
        /// <summary>
        /// The licenses that were returned by the client to the server regardless whether the time has expired or someone else has borrowed the license in the meantime.
        /// </summary>
        private readonly ObservableCollection<CmLicenseEntry> returnedLicenseEntries = new ObservableCollection<CmLicenseEntry>();
        /// <summary>
        /// The licenses for which this client has a valid handle i.e. these license items will be shown as its own local items or borrowed items.
        /// </summary>
        private readonly ObservableCollection<CmLicenseEntry> licenseEntriesAccessibleOnly = new ObservableCollection<CmLicenseEntry>();
        /// <summary>
        /// Container name filled by Initialize from firm item text. It stays empty when neither the
        /// firm code 0 lookup nor the pre UFC fallback yields an entry.
        /// </summary>
        private string name = string.Empty;
        /// <summary>
        /// Reset to false at the start of each Initialize. A container whose firm item handle
        /// cannot be opened is therefore never reported as blacklisted.
        /// </summary>
        private bool isBlacklisted = false;
        /// <summary>
        /// Starts as "n/a" and is replaced with the dongle constant for dongles, or with the
        /// CmActId read from the activation license info. Initialize never resets it, so a refresh
        /// that cannot read a new value keeps the former one. While it is "n/a", Description
        /// returns an empty string and ContainerTypeName returns the unknown text.
        /// </summary>
        private string actId = "n/a";

        /// <summary>
        /// Exceptions raised inside Initialize are logged there and not passed on. A new instance
        /// therefore exists even when loading failed, with empty or partly filled collections.
        /// </summary>
        internal CmContainer(CmContainerInfo containerInfo)
        {
            this.wrappedItem = containerInfo;
            Initialize();
        }

        /// <summary>
        /// Initializes this instance.
        /// Needed for constructor and after a refresh.
        /// Remember not to remove this but use it e.g. by the method Refresh.
        /// </summary>
        private void Initialize()
        {
            // The whole load sits in one try block. An exception part way through leaves the
            // collections filled only up to that point and keeps the fields set so far; the
            // exception is logged rather than rethrown.
            try
            {
                string containerId = $"Serial of wrapped CmContainer: {wrappedItem.BoxMask}-{wrappedItem.SerialNumber}";
                SessionManagerLogging.WriteInfoLogEntry($"Method tornetec.SessionManager.Licensing.CmContainer.Initialize: Start. {containerId}");
                // The three collections are cleared in place rather than replaced. The instances
                // handed out by LicenseEntries, ReturnedLicenseEntries and
                // LicenseEntriesAccessibleOnly therefore stay valid, and observers receive reset
                // notifications.
                this.licenseEntries.Clear();
                this.licenseEntriesAccessibleOnly.Clear();
                this.returnedLicenseEntries.Clear();
                this.name = string.Empty;
                this.isBlacklisted = false;

              // Dongles take their CmActId from a constant here. Activation containers read theirs
              // later in this method from the firm item handle.
              if (Type == CmContainerType.Dongle)
                {
                    this.actId = Constants.CmActIdDongle;
                }

                // Firm code 0 is requested first. When that access works, the text of the returned
                // box entry becomes the name, and the handle is released right after reading.
                HCMSysEntry hFirmIgnoreFilter = GetHandleFirmItem(0);
                if (hFirmIgnoreFilter != null)
                {
                    CmBoxEntry firmEntry = (CmBoxEntry)CodeMeterApi.CmGetInfo(hFirmIgnoreFilter, CmGetInfoOption.CmInfoGetBoxEntry);
                    this.name = firmEntry.FirmItemText;
                    CodeMeterApi.CmRelease(hFirmIgnoreFilter);
                }
                else // For pre UFC containers.
                {
                    // Fallback when firm code 0 cannot be opened. A handle on the container's
                    // regular firm code lists the contents with firm code 0, and the text of the
                    // first listed entry becomes the name; with no entries, the name stays empty.
                    HCMSysEntry hFirm = GetHandleFirmItem();
                    if (hFirm != null)
                    {
                        // Ensure Firm.CmDportalCustomerIDReference == 0 to get containers name.
                        CmGetBoxContentsOption option = CmGetBoxContentsOption.CmGetBoxContentsByBoxMaskAndSerial;
                        CmBoxEntry2[] boxContents = CodeMeterApi.CmGetBoxContents2(hFirm, option, 0, wrappedItem.WrappedItem);

                        if (boxContents != null && boxContents.Length > 0)
                        {
                            this.name = boxContents[0].FirmItemText;
                        }

                        CodeMeterApi.CmRelease(hFirm);
                    }
                }

                // A second handle on the regular firm code supplies the status, license entries,
                // CmActId and blacklist flag. All reads below use it, and it is released at the
                // end of this branch.
                HCMSysEntry hFirm2 = GetHandleFirmItem();
                if (hFirm2 != null)
                {
                    this.boxStatus = (CmBoxStatus)CodeMeterApi.CmGetInfo(hFirm2, CmGetInfoOption.CmInfoGetBoxStatus);

                    CmGetBoxContentsOption option = CmGetBoxContentsOption.CmGetBoxContentsByBoxMaskAndSerial;
                    // The contents are filtered by FirmCode, which switches to the pre UFC firm
                    // code for serials starting with "2-". Pre UFC and UFC containers therefore
                    // list different items.
                    CmBoxEntry2[] boxContents = CodeMeterApi.CmGetBoxContents2(hFirm2, option, FirmCode, wrappedItem.WrappedItem);
                    List<CmBoxEntry2> boxContentsListed = new List<CmBoxEntry2>();
                    boxContentsListed.AddRange(boxContents);

                    foreach (CmBoxEntry2 boxEntry in boxContentsListed)
                    {
                        // Entries whose SetPios is 0 are skipped, and only the others become
                        // CmLicenseEntry objects. GetLicenseEntry and
                        // DeleteExpiredBorrowedLicenses apply no such filter.
                        if (boxEntry.SetPios != 0)
                        {
                            CmLicenseEntry le = new CmLicenseEntry(this, boxEntry);

                            // Each entry lands in exactly one of ReturnedLicenseEntries or
                            // LicenseEntries. LicenseEntriesAccessibleOnly is a subset of
                            // LicenseEntries holding those whose license handle can be opened.
                            // Example: three entries, of which one is returned and one of the
                            // remaining two is accessible, give counts 1, 2 and 1.
                            if (le.IsReturnedBorrowed)
                            {
                                this.ReturnedLicenseEntries.Add(le);
                            }
                            else
                            {
                                this.licenseEntries.Add(le);

                                // Note: CmLicenseEntry.IsOwner requires handles opened by GetHandleLicense(). CmLicenseEntry.LicenseStateText needs active borrow location state.
                                if (le.IsLicenseHandleAccessible)
                                {
                                        this.licenseEntriesAccessibleOnly.Add(le);
                                }
                            }
                        }
                    }

              // Only activation containers read activation license info. When the API returns
              // null, the previous CmActId is kept; on a fresh instance that is "n/a".
              if (Type != CmContainerType.Dongle)
                    {
                    CmActLicenseInfo2 info2 = (CmActLicenseInfo2)CodeMeterApi.CmGetInfo(hFirm2, CmGetInfoOption.CmInfoGetActLicenseInfo);
                    if(info2 != null)
                    {
                        actId = info2.CmActId;
                    }
                    
                    }



                    // The blacklist flag depends only on this box entry's firm access counter,
                    // read through the same firm item handle.
                    CmBoxEntry boxEntry2 = (CmBoxEntry)CodeMeterApi.CmGetInfo(hFirm2, CmGetInfoOption.CmInfoGetBoxEntry);
                    // A FirmAccessCounter below 1 marks the container as blacklisted.
                    // IsTornetecContainer and IsTornetecBorrowContainer then return false.
                    isBlacklisted = boxEntry2.FirmAccessCounter < 1;
                    CodeMeterApi.CmRelease(hFirm2);
                }
                else
                {
                    // In this branch the collections stay empty, the blacklist flag stays false
                    // and boxStatus keeps its previous value. The CmActId is either the dongle
                    // constant or whatever was there before.
                    SessionManagerLogging.WriteInfoLogEntry($"Method tornetec.SessionManager.Licensing.CmContainer.Initialize: Could not get a valid firm item handle for the firm item '{FirmCode}'. (This is no error if the containe does not have such firm item.) The last error of the CodeMeter API: '{CodeMeterApi.CmGetLastErrorCode2()}'.");
                }

                SessionManagerLogging.WriteInfoLogEntry($"Method tornetec.SessionManager.Licensing.CmContainer.Initialize: End. {containerId}");
            }
            catch (Exception x)
            {
                // The true argument goes to the logger. The caller receives no signal, and the
                // instance keeps whatever was loaded before the exception.
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method tornetec.SessionManager.Licensing.CmContainer.Initialize.", x);
            }
        }

        /// <summary>
        /// Clears the entries and reloads them, because handles were released.
        /// </summary>
        internal void Refresh(uint newSerial = 0)
        {
            // Refresh reloads from a fresh enumeration rather than from the stored descriptor,
            // because an update can change the serial. Pass the new serial as newSerial in that
            // case, or 0 to look for the current serial again.
            try
            {
                SessionManagerLogging.WriteInfoLogEntry($"Method tornetec.SessionManager.Licensing.CmContainer.Refresh: Start. (SerialNumber={SerialNumber}).");
                if (newSerial != 0)
                {
                    SessionManagerLogging.WriteInfoLogEntry($"A CmContainer with this specified serial will be used for initialization: '{newSerial}'.");
                }
                // Reset all collected booleans so that after the re-initialization, the code that checks if these variables are already collected will re-collect the values.
                this.isPreUfcWibuKeyIdItemCollected = false;
                this.isUfcWibuKeyIdItemCollected = false;
                this.isUfcTornetecIdItemCollected = false;
                this.isPreUfcTornetecIdItemCollected = false;

                // After a serial number change for pre UFC containers (because of update), the long serial number will also change.

                CmGetBoxesOption option = Type == CmContainerType.Dongle ? CmGetBoxesOption.CmGetDongles : CmGetBoxesOption.CmGetActLicenses;
                // Only containers of the same type and location as this one are enumerated. For
                // LAN containers this contacts every known server, which can take seconds per
                // server, and boxes also visible locally are excluded from that result.
                List<CmContainerInfo> newList = Location == CmContainerLocation.Local ? GetLocalContainers(option) : GetLanContainers(option);
                CmContainerInfo correspondingCmContainerInfo = null;
                foreach (CmContainerInfo info in newList)
                {
                    // The condition groups as (newSerial == 0 and same serial) or serial equals
                    // newSerial. Example: with current serial 100 and newSerial 0, the entry with
                    // serial 100 matches; with newSerial 250, only the entry with serial 250 does.
                    // The first match wins, and only SerialNumber is compared, not BoxMask.
                    if(newSerial == 0 && info.SerialNumber == wrappedItem.SerialNumber || info.SerialNumber == newSerial)
                    {
                        correspondingCmContainerInfo = info;
                        break;
                    }
                }
                // When no descriptor matches, neither Initialize nor the events run. The cache
                // flags were already reset above, so the cached properties are recomputed from the
                // old collections on their next access.
                if (correspondingCmContainerInfo == null)
                {
                    // Should normally not happen. The serial number should only change due to an update and then the changed serial should be available.
                    SessionManagerLogging.WriteErrorLogEntry("An error occurred at method tornetec.SessionManager.Licensing.CmContainer.Refresh: Could not get a CmBoxInfo to update this CmContainer. CmContainer will keep its former information for the wrapped CmBoxInfo.");
                }
                else
                {
                    // The descriptor has to be swapped before Initialize, because every lookup
                    // there keys on wrappedItem's mask, serial, type and location.
                    this.wrappedItem = correspondingCmContainerInfo;
                    Initialize();

                    // An empty property name tells INotifyPropertyChanged listeners that all
                    // properties may have changed, which matches a full reload.
                    OnPropertyChanged(string.Empty);

                    // ContainerRefreshed is static, so subscribers hear about refreshes of every
                    // instance and must use the sender to tell which container changed.
                    if (ContainerRefreshed != null)
                    {
                        ContainerRefreshed(this, System.EventArgs.Empty);
                    }
                }
                SessionManagerLogging.WriteInfoLogEntry($"Method tornetec.SessionManager.Licensing.CmContainer.Refresh: End. (SerialNumber={SerialNumber}).");
            }
            catch (Exception x)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method tornetec.SessionManager.Licensing.CmContainer.Refresh.", x);
            }
        }


        /// <summary>
        /// A CmContainer is based on a CmBoxInfo comprising a BoxMask and a SerialNumber. The FirmCode corresponds to the formerly called "customer ID" and is equal for all pre UFC and post UFC torneTec CmContainers.
        /// </summary>
        internal uint FirmCode
        {
            get
            {
                // Example: a SerialNumber string starting with "2-" selects
                // Constants.PreUfcFirmCode, and any other start selects Constants.FirmCode. The
                // string comes from the current wrappedItem, so a Refresh with a new serial can
                // switch the firm code.
                return SerialNumber.StartsWith("2-") ? Constants.PreUfcFirmCode : Constants.FirmCode;
            }
        }

        /// <summary>
        /// The dongle examiner removes licenses from a CmDongle if the FirmAccessCounter is 0.
        /// </summary>
        internal bool IsBlacklisted
        {
            get 
            {
                return isBlacklisted;
            }
        }

        /// <summary>
        /// Retrieves the CmActId of the CmContainer if it is an activation container. If it is a CmDongle, this property simply returns "1000"
        /// </summary>
        internal string ActId
        {
            get
            {
                return actId;
            }
        }

        /// <summary>
        /// Maps the CmActId to a localized resource text. Unknown values give an empty string,
        /// including "n/a" on an activation container whose license info was never read.
        /// GetContainerTypeName uses the same cases but returns fixed English names.
        /// </summary>
        internal string Description
        {
            get
            {
                string description = string.Empty;
                if (ActId == Constants.CmActIdDongle)
                {
                    description = Properties.Resources.CmContainer_Description_CmActIdDongle;
                }
                else if (ActId == Constants.CmActIdActBorrowTarget)
                {
                    description = Properties.Resources.CmContainer_Description_CmActIdActBorrowTarget;
                }
                else if (ActId == Constants.CmActIdActDefault)
                {
                    description = Properties.Resources.CmContainer_Description_CmActIdActDefault;
                }
                else if (ActId == Constants.CmActIdActArchive)
                {
                    description = Properties.Resources.CmContainer_Description_CmActIdActArchive;
                }
                else if (ActId == Constants.CmActIdActCrypt)
                {
                    description = Properties.Resources.CmContainer_Description_CmActIdActCrypt;
                }
                return description;
            }
        }
                
        /// <summary>
        /// Retrieves the user visible name of the CmContainer.
        /// </summary>
        internal string ContainerTypeName
        {
            get
            {
                // Delegates to the static GetContainerTypeName, so the same mapping also works on
                // raw CmActId values without an instance.
                return GetContainerTypeName(ActId);
            }
        }

        /// <summary>
        /// The checks run in this order: blacklist, then the cached result, then a scan of
        /// LicenseEntries for product code 3. The scan only happens when FirmCode equals
        /// Constants.FirmCode. Because the blacklist check comes before the cache, it applies even
        /// when a cached true exists.
        /// </summary>
        internal bool IsTornetecContainer
        {
            get
            {
                if(IsBlacklisted)
                {
                    return false;
                }
                // The scan runs once. Later calls reuse hasUfcTornetecIdItem until Refresh resets
                // the flag, so a reload through Initialize alone does not recompute it.
                if (!this.isUfcTornetecIdItemCollected)
                {
                    this.hasUfcTornetecIdItem = false;
                    if (FirmCode == Constants.FirmCode)
                    {
                        foreach (CmLicenseEntry licenseItem in LicenseEntries)
                        {
                            // Product code 3 is the one CreateCmActContainer activates through
                            // GetTicketForIdTornetec.
                            if (3 == licenseItem.ProductCode)
                            {
                                this.hasUfcTornetecIdItem = true;
                            }
                        }
                    }
                    this.isUfcTornetecIdItemCollected = true;
                }
                return hasUfcTornetecIdItem;
            }
        }

        /// <summary>
        /// Needs no license scan. It combines the blacklist flag, the UFC firm code and the borrow
        /// target CmActId, all taken from the last Initialize.
        /// </summary>
        internal bool IsTornetecBorrowContainer
        {
            get
            {
                return !IsBlacklisted && FirmCode == Constants.FirmCode && ActId == Constants.CmActIdActBorrowTarget;
            }
        }

        /// <summary>
        /// Every static and instance method in this class reaches the API through this property.
        /// The instance is therefore created by whichever call comes first, and that may be a
        /// static enumeration.
        /// </summary>
        private static CodeMeter.Api CodeMeterApi
        {
            get
            {
                if(codeMeterApi == null)
                {
                    // We only create one CodeMeter API instance for all CmContainer objects.
                    codeMeterApi = new CodeMeter.Api();
                    SessionManagerLogging.WriteInfoLogEntry("Property tornetec.SessionManager.Licensing.CmContainer.CodeMeterApi: Created CodeMeter.Api instance.");
                }
                return codeMeterApi;
            }
        }

        /// <summary>
        /// Returns the CmBoxInfo.SerialNumber as string.
        /// </summary>
        internal string SerialNumber
        {
            get
            {
                // Formatting is done by ExtensionMethods.SerialNumber. FirmCode,
                // MigrationRequired, GetBorrowInfo and ToString all rely on this string, so its
                // format decides their results.
                return ExtensionMethods.SerialNumber(wrappedItem);
            }
        }

        /// <summary>
        /// The first access runs the cached pre UFC lookup, which opens a firm item handle and
        /// lists its contents.
        /// </summary>
        internal bool HasWibuKeyId
        {
            get
            {
                // We only consider the PreUfc item so that we can offer migration, too.
                return PreUfcWibuKeyIdItem != null;
            }
        }

        /// <summary>
        /// Takes the first four bytes of the pre UFC item's protected data and reads them with
        /// BitConverter, which uses the platform byte order. On a little-endian machine, bytes 01
        /// 02 00 00 give 513. The result is 0 when there is no item, no protected data, or any
        /// exception.
        /// </summary>
        public uint WibuKeyId
        {
            get
            {
                uint id = 0;
                try
                {
                    // We still use PreUfcWibuKeyIdItem so that we can offer migration.
                    CmLicenseEntry item = PreUfcWibuKeyIdItem;
                    if (item != null)
                    {
                        if (item.ProtectedData != null)
                        {
                            byte[] arr = new byte[4];
                            item.ProtectedData.CopyTo(arr, 0);
                            id = BitConverter.ToUInt32(arr, 0);
                        }
                    }
                }
                catch (Exception x)
                {
                    SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, "Property will return an empty string.", x, "WibuKeyId");
                }
                return id;
            }
        }

        /// <summary>
        /// Returns the CmBoxInfo.BoxMask and CmBoxInfo.SerialNumber as version string.
        /// </summary>
        internal string Version
        {
            get
            {
                return this.WrappedItem.Version();
            }
        }

        /// <summary>
        /// Retrieves the user visible name of the dongle. Only at a pre UFC dongle the Firm item #10 can be read.
        /// </summary>
        internal string Name
        {
            get
            {
                return name;
            }
        }

        /// <summary>
        /// The type of CmContainer: CmDongle or CmActLicense
        /// </summary>
        internal CmContainerType Type
        {
            get
            {
                return wrappedItem.Type;
            }
        }

        /// <summary>
        /// The location of CmContainer: Local or LAN.
        /// </summary>
        internal CmContainerLocation Location
        {
            get
            {
                return wrappedItem.Location;
            }
        }

        internal string ServerAddress
        {
            get
            {
                return wrappedItem.ServerAddress;
            }
        }

        /// <summary>
        /// ServerName, not ServerAddress, is what GetHandleContainer and the firm item helpers pass
        /// as the server when they open containers.
        /// </summary>
        internal string ServerName
        {
            get
            {
                return wrappedItem.ServerName;
            }
        }

        internal CmContainerInfo WrappedItem
        {
            get
            {
                return this.wrappedItem;
            }
        }

        /// <summary>
        /// The same collection instance is returned for the object's whole lifetime. Initialize
        /// clears and refills it, so code holding the reference sees each reload.
        /// </summary>
        internal ObservableCollection<CmLicenseEntry> LicenseEntries
        {
            get
            {
                return this.licenseEntries;
            }
        }


        internal ObservableCollection<CmLicenseEntry> ReturnedLicenseEntries
        {
            get
            {
                return this.returnedLicenseEntries;
            }
        }

        /// <summary>
        /// A subset of LicenseEntries whose license handle was accessible at load time.
        /// GetLicenseEntries and ReturnBorrowedLicense read from this list, not from
        /// LicenseEntries.
        /// </summary>
        internal ObservableCollection<CmLicenseEntry> LicenseEntriesAccessibleOnly
        {
            get
            {
                return this.licenseEntriesAccessibleOnly;
            }
        }

        /// <summary>
        /// Indicates whether the firmware of this container might require update to fully support UFC.
        /// </summary>
        internal bool FirmwareUpdateRequired
        {
            get
            {
                bool update = false;
                // Activation containers and dongles with box mask 2 take this branch and never
                // report that an update is needed.
                if (Type != CmContainerType.Dongle || WrappedItem.BoxMask == 2)
                {
                    // It will not be checked whether this feature is activated. So for CmActLicenses and Software Keys the returned value will always be false.
                    update = false;
                }
                else
                {
                    // For other dongles the firmware version decides. Examples: 3.x gives true,
                    // 4.9 gives true, 4.10 and 4.12 give false, and 5.0 gives false.
                    if (WrappedItem.MajorVersion < 4)
                    {
                        update = true;
                    }
                    else if (WrappedItem.MajorVersion > 4)
                    {
                        update = false;
                    }
                    else
                    {
                        update = WrappedItem.MinorVersion < 10 ? true : false;
                    }
                }
                return update;
            }
        }



        internal bool IsActive
        {
            get
            {
                // A null status, meaning no firm item handle was obtained in Initialize, reads as
                // inactive. Otherwise only the attached-to-subsystem bit is tested, and other bits
                // in Status are ignored.
                return boxStatus != null && (boxStatus.Status & (uint)CmBoxStatus.Option.CmBoxStatusAttachedToSubsystem) == (uint)CmBoxStatus.Option.CmBoxStatusAttachedToSubsystem;
            }
        }

        /// <summary>
        /// Indicates whether this CmContainer can be used to flash the leds.
        /// </summary>
        internal bool SupportsFlashLed
        {
            get
            {
                return Type == CmContainerType.Dongle && Location == CmContainerLocation.Local;
            }
        }

        // Indicates whether this CmContainer can be used to set a name.
        public bool SupportsRename
        {
            get
            {
                // Same rule as SupportsFlashLed. SetName does not test this property itself.
                return Type == CmContainerType.Dongle && Location == CmContainerLocation.Local;
            }
        }

        /// <summary>
        /// Looks up product code 1 on the UFC firm item chosen by GetLicenseEntry. The flag keeps
        /// even a null result until Refresh resets it.
        /// </summary>
        internal CmLicenseEntry UfcWibuKeyIdItem
        {
            get
            {
                if (!this.isUfcWibuKeyIdItemCollected)
                {
                    this.ufcWibuKeyIdItem = GetLicenseEntry(1);
                    this.isUfcWibuKeyIdItemCollected = true;
                }
                return this.ufcWibuKeyIdItem;
            }
        }

        /// <summary>
        /// Looks up product code 1 on the pre UFC firm item chosen by GetLicenseEntry. This item
        /// drives HasWibuKeyId, WibuKeyId and MigrationRequired.
        /// </summary>
        internal CmLicenseEntry PreUfcWibuKeyIdItem
        {
            get
            {
                if (!this.isPreUfcWibuKeyIdItemCollected)
                {
                    this.preUfcWibuKeyIdItem = GetLicenseEntry(1, true);
                    this.isPreUfcWibuKeyIdItemCollected = true;
                }
                return this.preUfcWibuKeyIdItem;
            }
        }

        /// <summary>
        /// Checks for product code 3 on the pre UFC firm item. It is the pre UFC counterpart of the
        /// product code 3 scan in IsTornetecContainer.
        /// </summary>
        internal bool HasPreUfcTornetecIdItem
        {
            get
            {
                if (!this.isPreUfcTornetecIdItemCollected)
                {
                    this.hasPreUfcTornetecIdItem = GetLicenseEntry(3, true) != null;
                    this.isPreUfcTornetecIdItemCollected = true;
                }
                return this.hasPreUfcTornetecIdItem;
            }
        }

        /// <summary>
        /// Decision path: activation containers never need migration. Pre UFC dongles (serial
        /// prefix "2-") need it when they carry the pre UFC product 3 or product 1 item. Dongles
        /// with box mask below 3 do not. Otherwise, with a pre UFC product 1 item, migration is
        /// needed when the UFC product 1 item is missing or IsTornetecContainer is false; without
        /// that item, only when IsTornetecContainer is false. Example: box mask 3, both product 1
        /// items present and IsTornetecContainer true gives false.
        /// </summary>
        internal bool MigrationRequired
        {
            get
            {
                if (Type != CmContainerType.Dongle)
                {
                    return false;
                }
                if(SerialNumber.StartsWith("2-"))
                {
                    return HasPreUfcTornetecIdItem || PreUfcWibuKeyIdItem != null;
                }
                if(WrappedItem.BoxMask < 3)
                {
                    return false;
                }
                if(PreUfcWibuKeyIdItem != null)
                {
                    return UfcWibuKeyIdItem == null || !IsTornetecContainer;
                }
                return !IsTornetecContainer;
            }
        }
        /// <summary>
        /// Indicates whether this CmContainer can be deleted. Currently only an local empty activation container with regular firm code (and not blacklisted) can be deleted.
        /// </summary>
        internal bool CanBeDeleted
        {
            // Example: a local activation container on Constants.FirmCode whose single license has
            // product code 3 can be deleted. With a single license of product code 5 it cannot,
            // because IsTornetecContainer is then false.
            get
            {
                // Only local activation containers on Constants.FirmCode qualify. A single entry
                // is accepted only when IsTornetecContainer holds, meaning that entry carries
                // product code 3; a second license always blocks deletion.
                return Location == CmContainerLocation.Local && Type == CmContainerType.Act && FirmCode == Constants.FirmCode && (LicenseEntries.Count == 0 || (IsTornetecContainer && LicenseEntries.Count == 1));
            }
        }

        /// <summary>
        /// Raised only from Refresh, with an empty property name after a successful reload. No
        /// property setter raises it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Event which indicates that this CmContainer has been refreshed.
        /// </summary>
        internal static event EventHandler ContainerRefreshed;

        /// <summary>
        /// Opens a read-only worksheet handle on the whole container by box mask and serial,
        /// without a firm code. LAN containers use CmAccessLocalLan and the stored server name;
        /// local ones pass option 0. The caller owns the handle and releases it with CmRelease. A
        /// null result is logged as an error and returned.
        /// </summary>
        private HCMSysEntry GetHandleContainer()
        {
            CmAccess2 access = new CmAccess2()
            {
                BoxMask = WrappedItem.BoxMask, SerialNumber = WrappedItem.SerialNumber
            };
            access.Ctrl |= CmAccess.Option.CmAccessAsWorksheet | CmAccess.Option.CmAccessReadOnly;

            CmAccessOption option = 0;
            if (Location == CmContainerLocation.LAN)
            {
                option = CmAccessOption.CmAccessLocalLan;
                access.Servername = ServerName;
            }

            HCMSysEntry handle = CodeMeterApi.CmAccess2(option, access);

            if(handle == null)
            {
                SessionManagerLogging.WriteErrorLogEntry($"An error occurred at method tornetec.SessionManager.Licensing.CmContainer.GetHandleContainer. Could not get a valid handle. Method will return null. The CodeMeter API returned this error: '{CodeMeterApi.CmGetLastErrorCode2()}'.");
            }

            return handle;
        }

        /// <summary>
        /// Unlike GetHandleContainer, this names a firm code. It therefore fails, logged only as
        /// info, when the container has no firm item for that code, and callers such as HasFirmItem
        /// use the null result as a test for the item. The server name is set whenever one is
        /// given, whatever the location; only the LAN location switches the access option.
        /// </summary>
        private static HCMSysEntry GetHandleFirmItem(ushort boxMask, uint serialNumber, uint firmCode, CmContainerLocation containerLocation, string serverName = null)
        {
            CmAccess2 access = new CmAccess2()
            {
                BoxMask = boxMask,
                SerialNumber = serialNumber,
                FirmCode = firmCode
            };
            if(!string.IsNullOrEmpty(serverName))
            {
                access.Servername = serverName;
            }
            access.Ctrl |= CmAccess.Option.CmAccessAsWorksheet | CmAccess.Option.CmAccessReadOnly;

            CmAccessOption option = 0;
            if (containerLocation == CmContainerLocation.LAN)
            {
                option = CmAccessOption.CmAccessLocalLan;
            }

            HCMSysEntry handle = CodeMeterApi.CmAccess2(option, access);

            if(handle == null)
            {
                SessionManagerLogging.WriteInfoLogEntry(typeof(CmContainer), $"Could not get a valid firm item handle (firm code '{firmCode}') for CmContainer '{boxMask}-{serialNumber}'. (This does not have to be an error e.g. if the container does not have a corresponding firm item.) Method will return null. The last error of the CodeMeter API: '{CodeMeterApi.CmGetLastErrorCode2()}'.", "GetHandleFirmItem");
            }

            return handle;
        }

        /// <summary>
        /// Shortcut that uses the container's own FirmCode, location and server name.
        /// </summary>
        private HCMSysEntry GetHandleFirmItem()
        {
            return GetHandleFirmItem(WrappedItem.BoxMask, WrappedItem.SerialNumber, this.FirmCode, this.Location, this.ServerName);

        }

        /// <summary>
        /// Same as the shortcut above, but with an explicit firm code. It is used for firm code 0
        /// and for probing pre UFC items.
        /// </summary>
        private HCMSysEntry GetHandleFirmItem(uint firmCode)
        {
            return GetHandleFirmItem(WrappedItem.BoxMask, WrappedItem.SerialNumber, firmCode, this.Location, this.ServerName);
        }

        /// <summary>
        /// Opens a subsystem-only handle on the local CodeMeter runtime. CreateCmActContainer uses
        /// it to apply a creation update, and the caller releases it.
        /// </summary>
        private static HCMSysEntry GetHandleSubsystem()
        {
            CmAccess2 access = new CmAccess2();
            access.Ctrl |= CmAccess.Option.CmAccessAsWorksheet | CmAccess.Option.CmAccessReadOnly | CmAccess.Option.CmAccessModeSubsysOnly;

            CmAccessOption option = 0;

            HCMSysEntry handle = CodeMeterApi.CmAccess2(option, access);

            if (handle == null)
            {
                SessionManagerLogging.WriteInfoLogEntry($"Method tornetec.SessionManager.Licensing.CmContainer.GetHandleSubsystem: Could not get a valid handle. Method will return null. The last error of the CodeMeter API: '{CodeMeterApi.CmGetLastErrorCode2()}'.");
            }

            return handle;
        }

        /// <summary>
        /// Same as the local version, but for a named server, reached with CmAccessGlobal.
        /// </summary>
        private static HCMSysEntry GetHandleSubsystem(string serverName)
        {
            CmAccess2 access = new CmAccess2();
            access.Ctrl |= CmAccess.Option.CmAccessAsWorksheet | CmAccess.Option.CmAccessReadOnly | CmAccess.Option.CmAccessModeSubsysOnly;
            access.Servername = serverName;

            CmAccessOption option = CmAccessOption.CmAccessGlobal;

            HCMSysEntry handle = CodeMeterApi.CmAccess2(option, access);

            if (handle == null)
            {
                SessionManagerLogging.WriteInfoLogEntry($"Method tornetec.SessionManager.Licensing.CmContainer.GetHandleSubsystem: Could not get a valid handle. Method will return null. The last error of the CodeMeter API: '{CodeMeterApi.CmGetLastErrorCode2()}'.");
            }

            return handle;
        }

        /// <summary>
        ///  Retrieves a list of locally attached CmContainers corresponding to the passed CmGetBoxesOption. Only CmDongles and CmActLicense-Container are returned.
        /// </summary>
        private static List<CmContainerInfo> GetLocalContainers(CmGetBoxesOption option)
        {
            // Entries collected so far are returned even on an exception, so a failure mid-loop
            // yields a partial list. Any option other than dongles or activation licenses gives an
            // empty list.
            List <CmContainerInfo> containers = new List<CmContainerInfo>();

            try
            {
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.CmContainer.GetLocalContainers: Start.");
                SessionManagerLogging.WriteInfoLogEntry($"Specified parameter: 'option'={option}");
                if(option != CmGetBoxesOption.CmGetActLicenses && option != CmGetBoxesOption.CmGetDongles)
                {
                    return containers;
                }

                CmAccess2 access = new CmAccess2();
                // A single subsystem handle lists every box of the requested kind. Each box
                // becomes a CmContainerInfo whose type follows the option, marked local, with an
                // empty server address.
                access.Ctrl |= CmAccess.Option.CmAccessModeSubsysOnly | CmAccess.Option.CmAccessAsWorksheet;
                CmAccessOption accessOption = 0;
                CmContainerType containerType = option == CmGetBoxesOption.CmGetDongles ? CmContainerType.Dongle : CmContainerType.Act; 
                HCMSysEntry handle = CodeMeterApi.CmAccess2(accessOption, access);
                if (handle != null)
                {
                    CmBoxInfo[] boxes = CodeMeterApi.CmGetBoxes(handle, option);
                    foreach (CmBoxInfo info in boxes)
                    {
                        CmContainerInfo c = new CmContainerInfo(info, containerType, CmContainerLocation.Local, "");
                        containers.Add(c);
                    }
                    CodeMeterApi.CmRelease(handle);
                }
                else
                {
                    SessionManagerLogging.WriteErrorLogEntry($"Could not get any valid HCMSysEntry handle for local access. The CodeMeter API returned this error: '{CodeMeterApi.CmGetLastErrorCode2()}'.");
                }
                SessionManagerLogging.WriteInfoLogEntry($"Found CmContainers: {containers.GetCommaSeperatedSerialNumbers()}");
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.CmContainer.GetLocalContainers: End.");
                return containers;
            }
            catch (Exception x)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method tornetec.SessionManager.Licensing.CmContainer.GetLocalContainers. Method will return the list of containers as it currently is.", x);
                return containers;
            }
        }

        /// <summary>
        /// Retrieves a list of CmContainers available over the LAN relative to the local PC corresponding to the passed CmGetBoxesOption. Only CmDongles and CmActLicense-Container are handles as CmContainers.
        /// Note: This method is very time consuming. It will take up to 5 seconds for each LAN server, where an instance of CodeMeter RunTime is running (if the network is busy).
        /// </summary>
        private static List<CmContainerInfo> GetLanContainers(CmGetBoxesOption option, string filter = null)
        {
            // Returns LAN containers that are not already visible locally. Any box found in the
            // local list is skipped, and so is a box already taken from an earlier server;
            // List.Contains relies on CmContainerInfo equality for that. The filter is a plain
            // substring test on each server address, and null or empty means every server.
            List<CmContainerInfo> containers = new List<CmContainerInfo>();

            try
            {
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.CmContainer.GetLanContainers: Start.");
                SessionManagerLogging.WriteInfoLogEntry($"Specified parameter: 'option'={option}");
                // This runs before the option check, so an unsupported option still triggers one
                // local enumeration before the empty list is returned.
                List<CmContainerInfo> localContainers = GetLocalContainers(option);
                if (option != CmGetBoxesOption.CmGetActLicenses && option != CmGetBoxesOption.CmGetDongles)
                {
                    return containers;
                }

                CmAccess2 access = new CmAccess2();
                access.Ctrl |= CmAccess.Option.CmAccessModeSubsysOnly | CmAccess.Option.CmAccessAsWorksheet;
                CmAccessOption accessOption = CmAccessOption.CmAccessGlobal;
                CmContainerType containerType = option == CmGetBoxesOption.CmGetDongles ? CmContainerType.Dongle : CmContainerType.Act;

                string[] serverList = CmServer.GetServerAddresses();
                SessionManagerLogging.WriteInfoLogEntry($"Received the following servers: {serverList.GetCommaSeparatedStrings()}");
                foreach (string serverAddress in serverList)
                {
                    if (string.IsNullOrEmpty(filter) || serverAddress.Contains(filter))
                    {
                        // One CmAccess2 object is reused for every server, with only Servername
                        // changed. Servers that refuse access are skipped without a log entry.
                        access.Servername = serverAddress;

                        HCMSysEntry handle = CodeMeterApi.CmAccess2(accessOption, access);
                        if (handle != null)
                        {
                            CmBoxInfo[] boxes = CodeMeterApi.CmGetBoxes(handle, option);
                            foreach (CmBoxInfo info in boxes)
                            {
                                CmContainerInfo c = new CmContainerInfo(info, containerType, CmContainerLocation.LAN, serverAddress);
                                // Example: with local box 3-100, and servers A and B both
                                // reporting 3-100 and 3-200, the result holds only 3-200, taken
                                // from A as the first server that listed it.
                                if (!containers.Contains(c) && !localContainers.IsContained(c))
                                {
                                    containers.Add(c);
                                }
                            }
                            CodeMeterApi.CmRelease(handle);
                        }
                    }
                }
                SessionManagerLogging.WriteInfoLogEntry($"Found CmContainers: {containers.GetCommaSeperatedSerialNumbers()}");
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.CmContainer.GetLanContainers: End.");
                return containers;
            }
            catch (Exception x)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method tornetec.SessionManager.Licensing.CmContainer.GetContainers. Method will return the list of containers as it currently is.", x);
                return containers;
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            if(this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Picks one of four firm codes. When Constants.FirmCode equals 6000107, it uses 6000107,
        /// or 102372 for the pre UFC item; otherwise it uses 6000010, or 10 for the pre UFC item.
        /// It ignores this.FirmCode and, unlike Initialize, does not skip entries by SetPios. It
        /// returns the first entry with the requested product code, or null when none matches, the
        /// handle fails or an exception occurs.
        /// </summary>
        private CmLicenseEntry GetLicenseEntry(uint productCode, bool usePreUfcFirmItem = false)
        {
            CmLicenseEntry result = null;
            try
            {
                bool testUfc = Constants.FirmCode == 6000107u;
                uint firmCode = testUfc ? 6000107u : 6000010u;
                if (usePreUfcFirmItem) 
                {
                    firmCode = testUfc ? 102372u : 10u;
                }
                HCMSysEntry hFirm = GetHandleFirmItem(firmCode);
                if (hFirm != null)
                {
                    CmGetBoxContentsOption option = CmGetBoxContentsOption.CmGetBoxContentsByBoxMaskAndSerial;
                    CmBoxEntry2[] entries = CodeMeterApi.CmGetBoxContents2(hFirm, option, firmCode, wrappedItem.WrappedItem);
                    List<CmBoxEntry2> entriesList = new List<CmBoxEntry2>();
                    entriesList.AddRange(entries);
                    foreach (CmBoxEntry2 entry in entriesList)
                    {
                        CmLicenseEntry licenseEntry = new CmLicenseEntry(this, entry);
                        if (licenseEntry.ProductCode == productCode)
                        {
                            result = licenseEntry;
                            break;
                        }
                    }
                    CodeMeterApi.CmRelease(hFirm);
                }
            }
            catch(Exception x)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, x, "GetLicenseEntry" );
            }
            return result;
        }

        /// <summary>
        /// CreateCmActContainer calls this to decide whether to activate product code 3 on a new
        /// container. Every CmActId other than the borrow target returns true.
        /// </summary>
        private static bool RequiresIdTornetec(string actId)
        {

            // CmAct-License with ActId 2201 are consumer licenses. These licenses do not need an ID_TORNETEC.

            if(actId == Constants.CmActIdActBorrowTarget)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Finds the newest borrow record of the source license that points at this container and
        /// at one of its current items. The history comes from the source license handle and is
        /// walked from the last element backward. A record qualifies when its mask and serial form
        /// this container's SerialNumber and its TransferId, compared as hex strings, equals the
        /// TransferId of an item here. The result is null when either handle fails, either list is
        /// empty, or nothing matches.
        /// </summary>
        private CmBorrowedLicenseInfo GetBorrowInfo(CmLicenseEntry sourceLicense)
        {
            CmBorrowedLicenseInfo borrowInfo = null;
            try
            {
                HCMSysEntry hLicense = sourceLicense.GetHandleLicense(false);
                HCMSysEntry hFirm = GetHandleFirmItem();
                if (hLicense != null && hFirm != null)
                {
                    CmGetBoxContentsOption option = CmGetBoxContentsOption.CmGetBoxContentsByBoxMaskAndSerial;
                    CmBoxEntry2[] targetContainerLicenses = CodeMeterApi.CmGetBoxContents2(hFirm, option, FirmCode, wrappedItem.WrappedItem);

                    CmLtHistory[] borrowHistory = (CmLtHistory[])CodeMeterApi.CmGetInfo(hLicense, CmGetInfoOption.CmInfoLtHistory);
                    if (borrowHistory != null && borrowHistory.Length > 0 && targetContainerLicenses.Length > 0)
                    {
                        // The loop condition stops at the first match. Example: with records 0 to
                        // 4, where records 1 and 3 both match, record 3 is used.
                        for (int i = borrowHistory.Length - 1; borrowInfo == null && i >= 0; i--)
                        {
                            CmLtHistory historyEntry = borrowHistory[i];
                            string containerId = historyEntry.BoxMask.ToSerialNumber(historyEntry.SerialNumber);
                            if (containerId == SerialNumber)
                            {
                                foreach (CmBoxEntry2 firmItem in targetContainerLicenses)
                                {
                                    if (firmItem.TransferId.ToHexString() == historyEntry.TransferId.ToHexString())
                                    {
                                        borrowInfo = new CmBorrowedLicenseInfo(historyEntry);
                                        break;
                                    }
                                }
                            }
                        }

                    }

                    CodeMeterApi.CmRelease(hLicense);
                    CodeMeterApi.CmRelease(hFirm);
                }
            }
            catch (Exception x)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, x, "GetBorrowInfo");
            }
            return borrowInfo;
        }
      
        /// <summary>
        /// Returns fixed English names, not resources. Any other value, including "n/a", yields the
        /// unknown text.
        /// </summary>
        internal static string GetContainerTypeName(string actId)
        {
            string typeName = "Unknown CmContainer Type";
            if (actId == Constants.CmActIdDongle)
            {
                typeName = "CmDongle";
            }
            else if (actId == Constants.CmActIdActDefault)
            {
                typeName = "torneTec Activation Container";
            }
            else if (actId == Constants.CmActIdActBorrowTarget)
            {
                typeName = "torneTec Borrow Container";
            }
            else if (actId == Constants.CmActIdActArchive)
            {
                typeName = "torneTec Archive Container";
            }
            else if (actId == Constants.CmActIdActCrypt)
            {
                typeName = "torneTec Crypt Container";
            }
            return typeName;
        }

        internal static bool ContainerTypeIsDongle(string actId)
        {
            return actId == Constants.CmActIdDongle;
        }

        /// <summary>
        /// Retrieves local CmDongles.
        /// </summary>
        internal static List<CmContainerInfo> GetLocalDongles()
        {
            SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.CmContainer.GetLocalDongles called.");
            return GetLocalContainers(CmGetBoxesOption.CmGetDongles);
        }

        /// <summary>
        /// Retrieves local CmActLicense-Containers.
        /// </summary>
        internal static List<CmContainerInfo> GetLocalActContainers()
        {
            SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.CmContainer.GetLocalActContainers called.");
            return GetLocalContainers(CmGetBoxesOption.CmGetActLicenses);
        }

        /// <summary>
        /// Retrieves LAN CmDongles.
        /// </summary>
        internal static List<CmContainerInfo> GetLanDongles(string filter = null)
        {
            SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.CmContainer.GetLanDongles called.");
            return GetLanContainers(CmGetBoxesOption.CmGetDongles, filter);
        }

        /// <summary>
        /// Retrieves LAN CmActLicense-Containers.
        /// </summary>
        internal static List<CmContainerInfo> GetLanActContainers(string filter = null)
        {
            SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.CmContainer.GetLanActContainers called.");
            return GetLanContainers(CmGetBoxesOption.CmGetActLicenses, filter);
        }

        /// <summary>
        /// Combines the accessible entries of every container that passes IsTornetecContainer, so
        /// blacklisted and non-UFC containers contribute nothing. An exception returns whatever was
        /// gathered up to that point.
        /// </summary>
        internal static List<CmLicenseEntry> GetLicenseEntries(List<CmContainer> containers)
        {
            List<CmLicenseEntry> licenses = new List<CmLicenseEntry>();
            try
            {
                foreach (CmContainer c in containers)
                {
                    if (c.IsTornetecContainer)
                    {
                        foreach (CmLicenseEntry e in c.LicenseEntriesAccessibleOnly)
                        {
                            licenses.Add(e);
                        }
                    }
                }
            }
            catch (Exception x)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(CmContainer), true, x, "GetLicenseEntries");    
            }
            return licenses;
        }


        /// <summary>
        /// Retrieves the remote context buffer of the container based on its firm item excluding the usual FirmCode value but the firm codes of the pre UFC firm items
        /// corresponding to 10 and to 102372.
        /// </summary>
        /// <returns>'Ok' if everything went well. 'CodeMeterError' if generating the context buffer failed.</returns>
        internal CallResult GetRemoteContextBufferOverAllPreUfcItems(out string remoteContext)
        {
            // remoteContext stays an empty string on every path except a successful buffer
            // generation.
            remoteContext = string.Empty;
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), $"Start. (CmContainer '{SerialNumber}'", "GetRemoteContextBufferOverAllPreUfcItems");
                if (Location != CmContainerLocation.Local)
                {
                    SessionManagerLogging.WriteErrorLogEntry(GetType(), $"This method only supports local CmContainer. Method will return 'CallResultType.ClientError'.", "GetRemoteContextBufferOverAllPreUfcItems");
                    return new CallResult(CallResultType.ClientError);
                }
                List<uint> firmCodes = new List<uint>();
                // Each pre UFC firm code is probed by opening and then releasing a firm item
                // handle. Only codes that open go into the context, so a container that has one of
                // the two items gets a context over that one item.
                foreach(uint preUfcFirmCode in Constants.PreUfcFirmCodes)
                {
                    HCMSysEntry hFirmItem = GetHandleFirmItem(preUfcFirmCode);
                    if (hFirmItem != null)
                    {
                        SessionManagerLogging.WriteInfoLogEntry(GetType(), $"FirmItem '{preUfcFirmCode}' will be included in the context.", "GetRemoteContextBufferOverAllPreUfcItems");
                        firmCodes.Add(preUfcFirmCode);
                        CodeMeterApi.CmRelease(hFirmItem);
                    }
                }

                // An empty list is not treated as an error here. The caller gets Ok together with
                // an empty context.
                if(firmCodes.Count == 0)
                {
                    SessionManagerLogging.WriteInfoLogEntry(GetType(), $"CmContainer '{SerialNumber}' has no supported pre UFC FirmItem. Returned remoteContext will be an empty string. Method will return 'JsonReturnType.Ok'.", "GetRemoteContextBufferOverAllPreUfcItems");
                    return new CallResult(CallResultType.Ok);
                }
                // The buffer is built on a whole-container handle, so one context can span several
                // firm codes at once.
                HCMSysEntry hContainer = GetHandleContainer();

                if (hContainer != null)
                {
                    bool success = CodeMeterApi.CmGetRemoteContextBuffer(hContainer, CmGetContextFileOption.BufferUpdateWibuCmRaC, firmCodes.ToArray(), out remoteContext);
                    CodeMeterApi.CmRelease(hContainer);

                    if (!success)
                    {
                        SessionManagerLogging.WriteErrorLogEntry(GetType(), $"The method call Api.CmGetRemoteContextBuffer returned an error. Method will return 'JsonReturnType.CodeMeterError' The CodeMeter API returned this error: '{CodeMeterApi.CmGetLastErrorCode2()}'.", "GetRemoteContextBufferOverAllPreUfcItems");
                        return new CallResult(CallResultType.CodeMeterError, $"Failed to generate a remote context buffer for the Code Meter container '{SerialNumber}'.");
                    }

                    SessionManagerLogging.WriteInfoLogEntry(GetType(), $"End. (CmContainer '{SerialNumber}'", "GetRemoteContextBufferOverAllPreUfcItems");
                    return new CallResult(CallResultType.Ok);
                }
                else
                {
                    SessionManagerLogging.WriteErrorLogEntry(GetType(), $"Failed to get a valid handle for the Code Meter container. Method will return 'JsonReturnType.CodeMeterError'. The CodeMeter API returned this error: '{CodeMeterApi.CmGetLastErrorCode2()}'.", "GetRemoteContextBufferOverAllPreUfcItems");
                    return new CallResult(CallResultType.CodeMeterError, $"Failed to generate a remote context buffer for the Code Meter container '{SerialNumber}'.");
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, e, "GetRemoteContextBufferOverAllPreUfcItems");
                return new CallResult(CallResultType.ClientError, $"Failed to generate a remote context buffer for the Code Meter container '{SerialNumber}'.", e);
            }
        }

        /// <summary>
        /// Retrieves the remote context buffer of the container based on its firm item. Returns 'Ok' if everything went well. 'CodeMeterError' if generating the context buffer failed. 'CommunicationError' if generating the context buffer succeeded but the so received context could not be evaluated by the licensing server. 'ClientError' if any exception occurred.
        /// </summary>
        internal CallResult GetRemoteContextBuffer(out string remoteContext)
        {
            // Uses FirmCode, so pre UFC containers get a context over their pre UFC firm code.
            return GetRemoteContextBuffer(FirmCode, out remoteContext);
        }

        /// <summary>
        /// Retrieves the remote context buffer of the container based on the passed firm code.Returns 'Ok' if everything went well. 'CodeMeterError' if generating the context buffer failed. 'CommunicationError' if generating the context buffer succeeded but the so received context could not be evaluated by the licensing server. 'ClientError' if any exception occurred.
        /// </summary>
        internal CallResult GetRemoteContextBuffer(uint firmCode, out string remoteContext)
        {
            // The requested firm code still goes into the buffer call when the fallback container
            // handle is used instead of a firm item handle.
            remoteContext = string.Empty;
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), $"Start. (CmContainer '{SerialNumber}'", "GetRemoteContextBuffer");
                HCMSysEntry handle = GetHandleFirmItem(firmCode);
                if (handle == null) // Might not have worked because container does not have a firm item with the right firm code. Might be a container with USB dongle firmware.
                {
                    SessionManagerLogging.WriteInfoLogEntry($"Could not get a firm item valid handle. So we try to get a container handle.");
                    handle = GetHandleContainer();
                }
                if (handle != null)
                {
                    // The firm code is passed as a one-element array, so the buffer covers only
                    // that firm code.
                    bool success = CodeMeterApi.CmGetRemoteContextBuffer(handle, CmGetContextFileOption.BufferUpdateWibuCmRaC, new uint[] {firmCode}, out remoteContext);
                    CodeMeterApi.CmRelease(handle);

                    if (!success)
                    {
                        SessionManagerLogging.WriteErrorLogEntry("Method tornetec.SessionManager.Licensing.CmContainer.GetRemoteContextBuffer: The method call Api.CmGetRemoteContextBuffer returned an error. Method will return 'JsonReturnType.CodeMeterError'.");
                        return new CallResult(CallResultType.CodeMeterError, $"Failed to generate a remote context buffer for the Code Meter container '{SerialNumber}'.");
                    }

                    SessionManagerLogging.WriteInfoLogEntry(GetType(), $"End. (CmContainer '{SerialNumber}'", "GetRemoteContextBuffer");
                    return new CallResult(CallResultType.Ok);
                }
                else
                {
                    SessionManagerLogging.WriteErrorLogEntry($"Method tornetec.SessionManager.Licensing.CmContainer.GetRemoteContextBuffer: Failed to get a valid handle for the Code Meter container. Method will return 'JsonReturnType.CodeMeterError'. The CodeMeter API returned this error: '{CodeMeterApi.CmGetLastErrorCode2()}'.");
                    return new CallResult(CallResultType.CodeMeterError, $"Failed to generate a remote context buffer for the Code Meter container '{SerialNumber}'.");
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method tornetec.SessionManager.Licensing.CmContainer.GetRemoteContextBuffer. Method will return 'JsonReturnType.ClientError'.", e);
                return new CallResult(CallResultType.ClientError, $"Failed to generate a remote context buffer for the Code Meter container '{SerialNumber}'.", e);
            }
        }

        /// <summary>
        /// Executes a remote update to this container by the specified buffer. Method will return 'Ok' if everything went well.'CodeMeterError' if receiving the remote update from the buffer failed. 'ClientError' if any exception occurred.
        /// </summary>
        internal CallResult SetRemoteUpdateBuffer(string remoteUpdate)
        {
            // Applies the update through the firm item handle, or through a container handle when
            // that fails. Once a handle was obtained, it reloads this instance before checking the
            // success flag, so the object reflects the container even after a failed update.
            try
            {
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.CmContainer.SetRemoteUpdateBuffer: Start.");
                HCMSysEntry handle = GetHandleFirmItem();
                if (handle == null) // Might not have worked because container does not have a firm item with the right firm code. Might be a container with USB dongle firmware.
                {
                    SessionManagerLogging.WriteInfoLogEntry($"Could not get a valid firm item handle. So we try to get a container handle.");
                    handle = GetHandleContainer();
                }
                if (handle != null)
                {
                    bool success = CodeMeterApi.CmExecuteRemoteUpdate(handle, CmExecuteRemoteUpdateOption.CmExecuteUpdateOptionWibuCmRaU, remoteUpdate, null, out CmFas[] cmFasArray);
                    CodeMeterApi.CmRelease(handle);
                    // Routing devices do not result in a changed serial number but their container can get invalid, Because of the USB connectivity.
                    if (cmFasArray.Length == 1 && this.wrappedItem.SerialNumber != cmFasArray[0].Serial)
                    {
                        // When exactly one result entry reports a serial that differs from the
                        // current one, the instance is refreshed by that new serial. Example:
                        // current serial 500 and result serial 501 lead to Refresh(501), so the
                        // enumeration looks for 501 instead of 500.
                        string serial = $"{cmFasArray[0].Mask}-{cmFasArray[0].Serial}";
                        SessionManagerLogging.WriteInfoLogEntry($"Method tornetec.SessionManager.Licensing.CmContainer.SetRemoteUpdateBuffer: The serial number has changed. The new serial is '{serial}'. This class instance will now be updated corresponding to this new serial.");
                        this.Refresh(cmFasArray[0].Serial);
                    }
                    else
                    {
                        // With no serial change, or with zero or several result entries, the
                        // current serial is looked up again.
                        this.Refresh();
                    }

                    if (!success)
                    {
                        SessionManagerLogging.WriteErrorLogEntry("Method tornetec.SessionManager.Licensing.CmContainer.SetRemoteUpdateBuffer: The method call Api.CmExecuteRemoteUpdateOption returned an error. Method will return 'JsonReturnType.CodeMeterError'.");
                        return new CallResult(CallResultType.CodeMeterError, $"Failed to update the Code Meter container '{SerialNumber}'.");
                    }

                    SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.CmContainer.SetRemoteUpdateBuffer: End.");

                    return new CallResult(CallResultType.Ok);
                }
                else
                {
                    SessionManagerLogging.WriteErrorLogEntry($"Method tornetec.SessionManager.Licensing.CmContainer.SetRemoteUpdateBuffer: Failed to get a valid handle for the Code Meter container. Method will return 'JsonReturnType.CodeMeterError'. The CodeMeter API returned this error: '{CodeMeterApi.CmGetLastErrorCode2()}'.");
                    return new CallResult(CallResultType.CodeMeterError, $"Failed to update the Code Meter container '{SerialNumber}'.");
                }
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method tornetec.SessionManager.Licensing.CmContainer.SetRemoteUpdateBuffer. Method will return 'JsonReturnType.ClientError'.", e);
                return new CallResult(CallResultType.ClientError, $"Failed to update the Code Meter container '{SerialNumber}'.", e);
            }
        }

        /// <summary>
        /// Sets the name of a CmDongle.
        /// </summary>
        internal CallResult SetName(string newName)
        {
            // Renames the container by reprogramming its first internal entry. That entry's firm
            // item reference, type and update counter are copied into a programming sequence with
            // firm code 0 and the new text. The sequence is created and applied offline on a
            // container handle, and a successful program is followed by Refresh so that Name shows
            // the new text.
            try
            {
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.CmContainer.SetName: Start.");
                SessionManagerLogging.WriteInfoLogEntry($"Specified parameter: newName='{newName}'.");
                SessionManagerLogging.WriteInfoLogEntry($"Serial number of the container: '{SerialNumber}'.");
                HCMSysEntry hContainer = GetHandleContainer();

                if (hContainer == null)
                {
                    SessionManagerLogging.WriteErrorLogEntry($"Method tornetec.SessionManager.Licensing.CmContainer.SetName: Could not get a valid HCMSysEntry handle. The CodeMeter API returned this error: '{CodeMeterApi.CmGetLastErrorCode2()}'.");
                    return new CallResult(CallResultType.ClientError, "An error occurred while trying to set the name of the container. The name will remain unchanged.");
                }
                CmInternalEntryInfo[] entryInfo = (CmInternalEntryInfo[])CodeMeterApi.CmGetInfo(hContainer, CmGetInfoOption.CmInfoGetBoxInternalEntryInfo);
                // With no internal entries there is nothing to rename, so the call ends with
                // ClientError before any sequence is built.
                if (entryInfo == null || entryInfo.Length < 1)
                {
                    SessionManagerLogging.WriteErrorLogEntry($"Method tornetec.SessionManager.Licensing.CmContainer.SetName: Could not get a valid CmInternalEntryInfo array. The CodeMeter API returned this error: '{CodeMeterApi.CmGetLastErrorCode2()}'.");
                    return new CallResult(CallResultType.ClientError, "An error occurred while trying to set the name of the container. The name will remain unchanged.");
                }

                CmProgramUpdateFirmItem item = new CmProgramUpdateFirmItem()
                {
                    FirmItemReference = entryInfo[0].FirmItemReference,
                    Ctrl = CmProgramUpdateFirmItem.Option.CodeMeterApiProg,
                    Text = newName
                };
                CmCreateItem createItem = new CmCreateItem()
                {
                    FirmCode = 0,
                    FirmItemType = entryInfo[0].FirmItemType,
                    FirmUpdateCounter = entryInfo[0].FirmUpdateCounter
                };

                byte[] updateSequence = CodeMeterApi.CmCreateSequence(hContainer, GlobalProgrammingOption.ApplyOffline, ref createItem, item);
                if (CodeMeterApi.CmProgram(hContainer, GlobalProgrammingOption.ApplyOffline, updateSequence))
                {
                    SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.CmContainer.SetName: Successfully applied the programming sequence to modify the name of the container.");
                    this.Refresh();
                }
                else
                {
                    SessionManagerLogging.WriteErrorLogEntry($"Method tornetec.SessionManager.Licensing.CmContainer.SetName: An error occurred while trying to apply the programming sequence to modify the name of the container. The CodeMeter API returned this error: '{CodeMeterApi.CmGetLastErrorCode2()}'.");
                    return new CallResult(CallResultType.ClientError, "An error occurred while trying to set the name of the container.");
                }

                CodeMeterApi.CmRelease(hContainer);

                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.CmContainer.SetName: End.");
                return new CallResult(CallResultType.Ok);
            }
            catch (Exception e)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method tornetec.SessionManager.Licensing.CmContainer.SetName. Method will return 'JsonReturnType.ClientError'.", e);
                return new CallResult(CallResultType.ClientError, $"Failed to modify the name of the container '{SerialNumber}'.", e);
            }
        }

        /// <summary>
        /// Generates a WibuCmRaC file based on the license items contained in this CmContainer e.g. torneTec.Product.3. This file is sent to the licensing server in order to get licence tickets.
        /// </summary>
        /// <returns>'Ok' if everything went well. 'CodeMeterError' if generating the context file failed. 'CommunicationError' if generating the context file succeeded but the so received context could not be evaluated by the licensing server. 'ClientError' if any exception occurred.</returns>
        internal CallResult FindRelevantTickets(out List<CmTicket> tickets, out string context)
        {
            // For containers that fail IsTornetecContainer it returns Ok with an empty ticket list
            // and an empty context, without contacting the server. Otherwise the context buffer is
            // generated and passed to the static overload, whose serial output is discarded.
            tickets = new List<CmTicket>();
            context = string.Empty;
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(GetType(), "Start.", "FindRelevantTickets");
                if (IsTornetecContainer)
                {
                    CallResult result = GetRemoteContextBuffer(out context);
                    if (result.Type != CallResultType.Ok)
                    {
                        SessionManagerLogging.WriteErrorLogEntry($"An error occurred while trying to get a remote context buffer of the container '{SerialNumber}'.");
                        return result;
                    }
                    result = FindRelevantTickets(context, out tickets, out _);
                    if (result.Type != CallResultType.Ok)
                    {
                        SessionManagerLogging.WriteErrorLogEntry("An error occurred while trying to get the relevant tickets for the WibuCmRaC file.");
                        return result;
                    }
                }

                SessionManagerLogging.WriteInfoLogEntry(GetType(), "End.", "FindRelevantTickets");
                return new CallResult(CallResultType.Ok);

            }
            catch (Exception x)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method tornetec.SessionManager.Licensing.CmContainer.FindRelevantTickets. Method will return 'JsonReturnType.ClientError'.", x);
                return new CallResult(CallResultType.ClientError, $"Failed to get the relevant tickets for the Code Meter container '{SerialNumber}'.", x);
            }
        }

        /// <summary>
        /// Convenience overload that discards the generated context.
        /// </summary>
        internal CallResult FindRelevantTickets(out List<CmTicket> tickets)
        {
            return FindRelevantTickets(out tickets, out _);
        }

        /// <summary>
        /// Finds the relevant tickets for the specified context file (WibuCmRaC), sends them to the licensing server and retrieves information about the so received tickets.
        /// </summary>
        /// <returns>'Ok' if everything went well. 'CodeMeterError' if generating the context file failed. 'CommunicationError' if generating the context file succeeded but the so received context could not be evaluated by the licensing server. 'ClientError' if any exception occurred.</returns>
        internal static CallResult FindRelevantTickets(string contextFileContent, out List<CmTicket> tickets, out string serial)
        {
            // Makes two gateway calls: the context yields a serial and ticket numbers, and the
            // ticket numbers then yield information for each ticket. Only tickets with return code
            // 0 become CmTicket objects; the others are logged. A failure of the first call is
            // passed back. A failure of the second call, or an exception while reading its result,
            // still ends in Ok with the tickets added so far.
            tickets = new List<CmTicket>();
            serial = string.Empty;
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(typeof(CmContainer), "Start.", "FindRelevantTickets");
                Gateway.JsonCall call = new Gateway.JsonCall();
                CallResult result = call.GetRelevantTickets(contextFileContent, out Gateway.JsonGetTicketsByContext json);
                if (result.Type != CallResultType.Ok)
                {
                    SessionManagerLogging.WriteErrorLogEntry($"An error occurred while trying to get the relevant tickets for the specified WibuCmRaC file.");
                    return result;
                }
                // The serial from the first call is passed out even when the ticket information
                // request fails afterwards.
                serial = json.Result.SerialNo;

                result = call.GetTicketInformation(json.Result.TicketNos, out Gateway.JsonGetTicketsInformation json2);
                if (result.Type == CallResultType.Ok)
                {
                    try
                    {
                        foreach (Gateway.JsonGetTicketInformation info in json2.Result)
                        {
                            if (info.ReturnMessage.ReturnCode == 0)
                            {
                                tickets.Add(new CmTicket(info));
                            }
                            else
                            {
                                SessionManagerLogging.WriteErrorLogEntry(typeof(CmContainer), $"An error occurred while trying to get ticket information. Received error: " + info.ReturnMessage.GenerateMessageString(), "FindRelevantTickets");
                            }
                        }
                    }
                    catch (Exception x)
                    {
                        SessionManagerLogging.WriteExceptionLogEntry(typeof(CmContainer), true, x, "FindRelevantTickets" );
                    }
                }

                SessionManagerLogging.WriteInfoLogEntry(typeof(CmContainer), "End.", "FindRelevantTickets");
                return new CallResult(CallResultType.Ok);
            }
            catch (Exception x)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(CmContainer), true, x, "FindRelevantTickets");
                return new CallResult(CallResultType.ClientError, $"Failed to get the relevant tickets for the specified WibuCmRaC file.", x);
            }
        }

        /// <summary>
        /// Returns the gateway's CallResult unchanged. The out values stay 0 and empty unless that
        /// result is Ok.
        /// </summary>
        internal static CallResult GetContextInformation(string contextFileContent, out uint firmCode, out uint actId, out string serial)
        {
            firmCode = 0;
            actId = 0;
            serial = string.Empty;

            try
            {
                SessionManagerLogging.WriteInfoLogEntry(typeof(CmContainer), "Start.", "GetContextInformation");
                Gateway.JsonCall call = new Gateway.JsonCall();
                CallResult result = call.GetContextInformation(contextFileContent, out Gateway.JsonGetContextInformation jsonResult);
                if (result.Type == CallResultType.Ok)
                {
                    serial = jsonResult.Result.Serial;
                    firmCode = jsonResult.Result.FirmCode;
                    actId = jsonResult.Result.CmActId;
                    SessionManagerLogging.WriteInfoLogEntry(typeof(CmContainer), $"The context is based on a CmContainer with the following data: Serial='{serial}', FirmCode='{firmCode}', CmActId='{actId}'", "GetContextInformation");
                }
                else
                {
                    SessionManagerLogging.WriteErrorLogEntry(typeof(CmContainer), "Could not determine any information for the specified context file.", "GetContextInformation");
                }
                SessionManagerLogging.WriteInfoLogEntry(typeof(CmContainer), "End.", "GetContextInformation");
                return result;
            }
            catch (Exception x)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(CmContainer), true, x, "GetContextInformation");
                return new CallResult(CallResultType.ClientError, "Could not determine any information for the specified context file.", x);
            }
        }


        /// <summary>
        /// Returns if passed actId is supported by this version.
        /// </summary>
        internal static bool IsCreatableCmActContainer(string actId)
        {
            // CreateCmActContainer refuses every other CmActId before selecting any buffer.
            return actId == Constants.CmActIdActDefault || actId == Constants.CmActIdActBorrowTarget;  
        }

        internal static bool IsSupportedBoxMask(ushort boxMask)
        {
            // Example: box mask 2 gives false, and 3 or higher gives true.
            return 3 <= boxMask;
        }

        /// <summary>
        /// If calling was successful, it returns the serial number of the created container. Otherwise, an empty string.
        /// </summary>
        internal static string CreateCmActContainer(string actId, string server = null, bool preferWeakBindingMode = false)
        {
            // Creation runs in two stages. First, a stored license file buffer chosen by CmActId,
            // FirmCodeSupport and the weak binding flag is applied as a remote update on a
            // subsystem handle. Second, for CmActIds that require it, product code 3 is activated
            // through a ticket fetched from the gateway. The serial is set right after the first
            // stage, but a failure in the second stage returns an empty string even though the
            // container exists.
            string serial = string.Empty;
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(typeof(CmContainer), "Start.", "CreateCmActContainer");
                SessionManagerLogging.WriteInfoLogEntry($"Received parameters: 'actId'='{actId}', 'server'='{server}'.");
                if (IsCreatableCmActContainer(actId))
                {
                    byte[] buffer = null;
                    switch (actId)
                    {
                        case Constants.CmActIdActDefault:

                            // Only the TestUfc and RealUfc settings select a buffer. Any other
                            // setting leaves it null, so nothing is created and an empty string is
                            // returned.
                            if(ApplicationSettings.FirmCodeSupport == FirmCodeSupport.TestUfc)
                            {
                                if (preferWeakBindingMode)
                                {
                                    buffer = Properties.Resources.torneTec_Activation_Container__HA__TestUfc;
                                }
                                else
                                {
                                    buffer = Properties.Resources.torneTec_Activation_Container_TestUfc;
                                }
                            }
                            else if (ApplicationSettings.FirmCodeSupport == FirmCodeSupport.RealUfc)
                            {
                                if (preferWeakBindingMode)
                                {
                                    buffer = Properties.Resources.torneTec_Activation_Container__HA;
                                }
                                else
                                {
                                    buffer = Properties.Resources.torneTec_Activation_Container;
                                }
                            }

                            break;

                        case Constants.CmActIdActBorrowTarget:

                            if (ApplicationSettings.FirmCodeSupport == FirmCodeSupport.TestUfc)
                            {
                                buffer = Properties.Resources.torneTec_Borrow_Container_TestUfc;
                            }
                            else if(ApplicationSettings.FirmCodeSupport == FirmCodeSupport.RealUfc)
                            {
                                buffer = Properties.Resources.torneTec_Borrow_Container;
                            }
                                break;
                    }

                    if (buffer != null)
                    {
                        // A null or empty server targets the local runtime. Otherwise the named
                        // server is addressed globally.
                        HCMSysEntry handle = string.IsNullOrEmpty(server) ? GetHandleSubsystem() : GetHandleSubsystem(server);
                        if (handle != null)
                        {
                            bool success = CodeMeterApi.CmExecuteRemoteUpdate(handle, CmExecuteRemoteUpdateOption.CmExecuteUpdateOptionWibuCmRaU, buffer, null, out CmFas[] arr);
                            if (!success)
                            {
                                SessionManagerLogging.WriteErrorLogEntry(typeof(CmContainer), $"The CodeMeter API returned this error: '{CodeMeterApi.CmGetLastErrorCode2()}'.", "CreateCmActContainer");
                                return string.Empty;
                            }
                            else
                            {
                                // Exactly one result entry is expected, naming the new container's
                                // mask and serial. Zero or several entries count as a failure.
                                if (arr.Length != 1)
                                {
                                    SessionManagerLogging.WriteErrorLogEntry(typeof(CmContainer), "An error occurred while trying to create a new CmActLicense.", "CreateCmActContainer");
                                    return string.Empty;
                                }
                                else
                                {
                                    CodeMeterApi.CmRelease(handle);

                                    ushort boxMask = arr[0].Mask;
                                    uint serialNumber = arr[0].Serial;
                                    // Example: result mask 3 and serial 1234567 give "3-1234567",
                                    // which is returned on success.
                                    serial = $"{boxMask}-{serialNumber}";
                                    SessionManagerLogging.WriteInfoLogEntry(typeof(CmContainer), $"Successfully created new CmContainer '{serial}'.", "CreateCmActContainer");

                                        if (RequiresIdTornetec(actId))
                                        {
                                            CmContainerLocation location = string.IsNullOrEmpty(server) ? CmContainerLocation.Local : CmContainerLocation.LAN;

                                            HCMSysEntry firmItemHandle = GetHandleFirmItem(boxMask, serialNumber, Constants.FirmCode, location);
                                            if (firmItemHandle == null)
                                            {
                                                SessionManagerLogging.WriteErrorLogEntry(typeof(CmContainer), "Could not get a valid handle for the just created CmActLicense.", "CreateCmActContainer");
                                                return string.Empty;
                                            }

                                            // The activation licenses are listed through the new
                                            // firm item handle, and the new container is picked
                                            // from them by mask and serial. It then becomes a
                                            // CmContainerInfo with an empty server address.
                                            CmBoxInfo[] array = CodeMeterApi.CmGetBoxes(firmItemHandle, CmGetBoxesOption.CmGetActLicenses);
                                            if (array == null)
                                            {
                                                SessionManagerLogging.WriteErrorLogEntry(typeof(CmContainer), "Could not get a CmBoxInfo for the just created CmActLicense.", "CreateCmActContainer");
                                                return string.Empty;
                                            }

                                            CmBoxInfo info = null;
                                            foreach (CmBoxInfo bi in array)
                                            {
                                                if (bi.SerialNumber == serialNumber && bi.BoxMask == boxMask)
                                                {
                                                    info = bi;
                                                    break;
                                                }
                                            }

                                            if (info == null)
                                            {
                                                SessionManagerLogging.WriteErrorLogEntry(typeof(CmContainer), $"Could not a find a BoxInfo item for the just created CmContainer '{serial}'.", "CreateCmActContainer");
                                                return string.Empty;
                                            }

                                            CmContainerInfo actContainer = new CmContainerInfo(info, CmContainerType.Act, location, "");
                                            // Constructing the CmContainer runs Initialize, so the
                                            // new container's firm code and contents are loaded
                                            // before its context buffer is generated.
                                            CmContainer container = new CmContainer(actContainer);
                                            CallResult result = container.GetRemoteContextBuffer(out string context);
                                            if (result.Type != CallResultType.Ok)
                                            {
                                                SessionManagerLogging.WriteErrorLogEntry(typeof(CmContainer), $"An error occurred while trying to create a context for CmContainer '{container.SerialNumber}'.", "CreateCmActContainer");
                                                return string.Empty;
                                            }

                                            Gateway.JsonCall call = new Gateway.JsonCall();
                                            // The context goes to the gateway, which returns one
                                            // ticket number. That ticket's information becomes a
                                            // CmTicket, which LicenseTransfer.ActivateLicenses
                                            // applies to the new container.
                                            result = call.GetTicketForIdTornetec(context, out Gateway.JsonGetTicketForIdTornetec json1);
                                            if (result.Type != CallResultType.Ok || json1 == null || json1.Result == null)
                                            {
                                                SessionManagerLogging.WriteErrorLogEntry(typeof(CmContainer), "An error occurred while trying to get a ticket id to activate product code 3.", "CreateCmActContainer");
                                                return string.Empty;
                                            }

                                            result = call.GetTicketInformation(json1.Result.TicketNo, out Gateway.JsonGetTicketInformation json2);
                                            if (result.Type != CallResultType.Ok || json2 == null || json2.Result == null)
                                            {
                                                SessionManagerLogging.WriteErrorLogEntry(typeof(CmContainer), $"An error occurred while trying to get ticket information for a ticket '{json1.Result.TicketNo}'.", "CreateCmActContainer");
                                                return string.Empty;
                                            }

                                            CmTicket ticket = new CmTicket(json2);

                                            result = LicenseTransfer.ActivateLicenses(container, new List<CmTicket>() { ticket }, true);
                                            if (result.Type != CallResultType.Ok)
                                            {
                                                SessionManagerLogging.WriteErrorLogEntry(typeof(CmContainer), $"An error occurred while trying to activate product code 3 on CmContainer '{container.SerialNumber}'.", "CreateCmActContainer");
                                                return string.Empty;
                                            }
                                        }

                                }
                            }
                        }
                    }
                    else
                    {
                        SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.CmContainer.CreateCmActContainer: No lif data. No CmContainer will be created.");
                    }
                }
                else
                {
                    SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.CmContainer.CreateCmActContainer: It is not supported to create a CmContainer for the specified actId.");
                }
                SessionManagerLogging.WriteInfoLogEntry("Method tornetec.SessionManager.Licensing.CmContainer.CreateCmActContainer: End.");
            }
            catch (Exception x)
            {
                SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred at method tornetec.SessionManager.Licensing.CmContainer.CreateCmActContainer.", x);
            }
            return serial;
        }

        /// <summary>
        /// Probes by opening and then releasing a firm item handle. Any failure to open, not only a
        /// missing item, reads as false.
        /// </summary>
        internal bool HasFirmItem(uint firmCode)
        {
            bool hasItem = false;
            HCMSysEntry handleFirm = GetHandleFirmItem(firmCode);
            if (handleFirm != null)
            {
                hasItem = true;
                CodeMeterApi.CmRelease(handleFirm);
            }
            return hasItem;
        }

        /// <summary>
        /// Uses the same firm code selection as the pre UFC branch of GetLicenseEntry. The name is
        /// the text of the first entry listed with firm code 0, or empty when the handle fails,
        /// nothing is listed or an exception occurs.
        /// </summary>
        internal string GetNamePreUfc()
        {
            string name = string.Empty;
            try
            {
                bool testUfc = Constants.FirmCode == 6000107u;
                uint preUfcFirmCode = testUfc ? 102372u : 10u;
                HCMSysEntry hFirm = GetHandleFirmItem(preUfcFirmCode);
                if (hFirm != null)
                {
                    CmGetBoxContentsOption option = CmGetBoxContentsOption.CmGetBoxContentsByBoxMaskAndSerial;
                    CmBoxEntry2[] boxContents = CodeMeterApi.CmGetBoxContents2(hFirm, option, 0, wrappedItem.WrappedItem);

                    if (boxContents != null && boxContents.Length > 0)
                    {
                        name = boxContents[0].FirmItemText;
                    }

                    CodeMeterApi.CmRelease(hFirm);
                }
            }
            catch (Exception x)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, x, "GetNamePreUfc");
            }
            return name;
        }

        /// <summary>
        /// Runs the blink sequence on a thread-pool task, so the sleeps do not block the caller's
        /// thread. Exceptions from the task surface at the await and are logged, not rethrown.
        /// </summary>
        internal async Task FlashLeds()
        {
            try
            {
                await Task.Run(() =>
                {
                    // Three rounds, each programming the box control three times with 300 ms
                    // pauses after the first two steps, take about 1.8 seconds plus API time.
                    int delayInMs = 300; 
                    uint iterationsBlink = 3;
                    HCMSysEntry handle = GetHandleContainer();
                    if (handle == null)
                    {
                        SessionManagerLogging.WriteErrorLogEntry(GetType(), $"Could not get a valid HCMSysEntry handle. The CodeMeter API returned this error: '{CodeMeterApi.CmGetLastErrorCode2()}'. Method will do nothing.", "FlashLeds");
                        return;
                    }
                    for (int i = 0; i < iterationsBlink; i++)
                    {
                        // Each round sends IndicatorFlags 2 with no control option, then 3 with
                        // the inverse option, then 0 with no control option. Every round therefore
                        // ends on flags 0, and failed steps are logged and skipped.
                        CmProgramBoxControl allMode3 = new CmProgramBoxControl()
                        {
                            Ctrl = 0,
                            IndicatorFlags = 2
                        };

                        if (!CodeMeterApi.CmProgram(handle, GlobalProgrammingOption.BoxControl, Serializer.ToByteArray(allMode3)))
                        {
                            SessionManagerLogging.WriteErrorLogEntry(GetType(), $"The CodeMeter API returned this error: '{CodeMeterApi.CmGetLastErrorCode2()}'. The error will be ignored", "FlashLeds");
                        }
                        System.Threading.Thread.Sleep(delayInMs);
                        allMode3.Ctrl = CmProgramBoxControl.Option.InverseFlags;
                        allMode3.IndicatorFlags = 3; 
                        if(!CodeMeterApi.CmProgram(handle, GlobalProgrammingOption.BoxControl, Serializer.ToByteArray(allMode3)))
                        {
                            SessionManagerLogging.WriteErrorLogEntry(GetType(), $"The CodeMeter API returned this error: '{CodeMeterApi.CmGetLastErrorCode2()}'. The error will be ignored", "FlashLeds");
                        }
                        System.Threading.Thread.Sleep(delayInMs);
                        allMode3.Ctrl = 0;
                        allMode3.IndicatorFlags = 0;

                        if(!CodeMeterApi.CmProgram(handle, GlobalProgrammingOption.BoxControl, Serializer.ToByteArray(allMode3)))
                        {
                            SessionManagerLogging.WriteErrorLogEntry(GetType(), $"The CodeMeter API returned this error: '{CodeMeterApi.CmGetLastErrorCode2()}'. The error will be ignored", "FlashLeds");
                        }

                    }
                    CodeMeterApi.CmRelease(handle);

                });
            }
            catch(Exception x)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, x, "FlashLeds");
            }

        }

        /// <summary>
        /// Borrows a license that lives on another container into this container, in five API
        /// steps. A transfer context is created on this container, the source license performs the
        /// transfer, this container imports the update, a receipt is created from this container's
        /// firm item, and the source license confirms it. Failures in the first three steps return
        /// ClientError; failures in the last two are only logged, and the method still returns Ok.
        /// </summary>
        internal CallResult BorrowLicense(CmLicenseEntry license, uint borrowSeconds)
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(typeof(CmContainer), "Start.", "BorrowLicense");
                SessionManagerLogging.WriteInfoLogEntry($"License to be borrowed: 'Name'='{license.Text}', 'LicenseIdentifier'='{license.LicenseIdentifier}'.");
                HCMSysEntry hContainer = GetHandleContainer();
                CmLtRequest cmLtRequest = new CmLtRequest()
                {
                    FirmCode = Constants.FirmCode
                };
                CmLtFlags ctrl = CmLtFlags.CheckUsable;
                bool success = CodeMeterApi.CmLtCreateContext(hContainer, ctrl, cmLtRequest, null, out byte[] arrContext);
                CodeMeterApi.CmRelease(hContainer);
                if (!success)
                {
                    ErrorCodes2 error = CodeMeterApi.CmGetLastErrorCode2();
                    string message1 = $"Method CodeMeterApi.CmLtCreateContext returned an error. Additional info from method CodeMeterApi.CmGetLastErrorCode2: '{error.ToString()}'.";
                    SessionManagerLogging.WriteErrorLogEntry(GetType(), message1, "BorrowLicense");
                    string message2 = $"Failed to borrow license '{license.Text}'.";
                    return new CallResult(CallResultType.ClientError, message2);
                }

                // borrowSeconds is unsigned, so this branch runs only for 0, which requests the
                // longest allowed period minus ApplicationSettings.AutomaticBorrowTimeReduction.
                // Example: MaxBorrowPeriod 86400 and a reduction of 600 give 85800.
                if(borrowSeconds <= 0)
                {
                    // Keeping a little saftety block at the end, e.g. in case of network lags (Bug 12123).
                    borrowSeconds = Math.Max(license.MaxBorrowPeriod - ApplicationSettings.AutomaticBorrowTimeReduction, 0u);
                  }

                // Ensure that the maximally possible time is not exceeded.
                borrowSeconds = Math.Min(borrowSeconds, license.MaxBorrowPeriod);

                // Example: a request of 100000 with MaxBorrowPeriod 86400 is cut to 86400. The
                // expiration is the current time converted to UTC plus those seconds, and it is
                // handed to the API as a CodeMeter time.
                DateTime expirationUtcTime = DateTime.Now;
                expirationUtcTime = expirationUtcTime.ToUniversalTime();
                expirationUtcTime = expirationUtcTime.AddSeconds(borrowSeconds);
                SessionManagerLogging.WriteInfoLogEntry($"Requested expiration time for borrowed license: {expirationUtcTime.ToString("s")} (UTC).");

                HCMSysEntry hLicense = license.GetHandleLicense(false);
                CmLtTransfer cmLtTransfer = new CmLtTransfer()
                {
                    BorrowExpirationTime = expirationUtcTime.ToCmTime(),
                    Ctrl = CmLtTransfer.Option.DoTransfer
                };
                success = CodeMeterApi.CmLtDoTransfer(hLicense, CmLtFlags.CheckUsable, cmLtTransfer, arrContext, out byte[] arrUpdate);
                CodeMeterApi.CmRelease(hLicense);
                // LatestNewBorrowInfo is cleared before the transfer result is checked, so a
                // failed transfer leaves it null. It is set again after a failed import, or after
                // the confirm step, where it is read before the license handle is released.
                license.LatestNewBorrowInfo = null;

                if (!success)
                {
                    ErrorCodes2 error = CodeMeterApi.CmGetLastErrorCode2();
                    string message1 = $"Method CodeMeterApi.CmLtDoTransfer returned an error. Additional info from method CodeMeterApi.CmGetLastErrorCode2: '{error.ToString()}'.";
                    SessionManagerLogging.WriteErrorLogEntry(GetType(), message1, "BorrowLicense");
                    string message2 = $"Failed to borrow license '{license.Text}'.";
                    return new CallResult(CallResultType.ClientError, message2);
                }

                // The import uses a new container handle, because the first one was released after
                // the context was created.
                hContainer = GetHandleContainer();
                success = CodeMeterApi.CmLtImportUpdate(hContainer, CmLtFlags.CheckUsable, arrUpdate);
                CodeMeterApi.CmRelease(hContainer);

                if (!success)
                {
                    ErrorCodes2 error = CodeMeterApi.CmGetLastErrorCode2();
                    string message1 = $"Method CodeMeterApi.CmLtImportUpdate returned an error. Additional info from method CodeMeterApi.CmGetLastErrorCode2: '{error.ToString()}'.";
                    SessionManagerLogging.WriteErrorLogEntry(GetType(), message1, "BorrowLicense");
                    string message2 = $"Failed to borrow license '{license.Text}'.";
                    license.LatestNewBorrowInfo = GetBorrowInfo(license);
                    return new CallResult(CallResultType.ClientError, message2);
                }

                // The update process is not finished here 
                // because the license server stores the history
                // as state in the vendor container and not in the
                // source container. So we need to complete the 
                // update process by calling the following two functions.

                HCMSysEntry hFirmItem = GetHandleFirmItem();
                // The receipt request uses Constants.FirmCode, not this.FirmCode. When receipt
                // creation fails, the resulting arrReceipt is still passed on to
                // CmLtConfirmTransfer.
                cmLtRequest = new CmLtRequest()
                {
                    FirmCode = Constants.FirmCode
                };
                ctrl = CmLtFlags.CheckUsable;
                success = CodeMeterApi.CmLtCreateReceipt(hFirmItem, ctrl, cmLtRequest, out byte[] arrReceipt);
                CodeMeterApi.CmRelease(hFirmItem);
                if (!success)
                {
                    ErrorCodes2 error = CodeMeterApi.CmGetLastErrorCode2();
                    string message1 = $"Method CodeMeterApi.CmLtCreateReceipt returned an error. Additional info from method CodeMeterApi.CmGetLastErrorCode2: '{error.ToString()}'.";
                    SessionManagerLogging.WriteErrorLogEntry(GetType(), message1, "BorrowLicense");
                    // We currently do not return here to ensure that the license can be used anyway.
                }

                hLicense = license.GetHandleLicense(false);
                ctrl = CmLtFlags.CheckUsable;
                success = CodeMeterApi.CmLtConfirmTransfer(hLicense, ctrl, arrReceipt);
                license.LatestNewBorrowInfo = GetBorrowInfo(license);  // Before the release.
                CodeMeterApi.CmRelease(hLicense);
                if (!success)
                {
                    ErrorCodes2 error = CodeMeterApi.CmGetLastErrorCode2();
                    string message1 = $"Method CodeMeterApi.CmLtConfirmTransfer returned an error. Additional info from method CodeMeterApi.CmGetLastErrorCode2: '{error.ToString()}'.";
                    SessionManagerLogging.WriteErrorLogEntry(GetType(), message1, "BorrowLicense");
                    // We currently do not return here to ensure that the license can be used anyway.
                }


                SessionManagerLogging.WriteInfoLogEntry(typeof(CmContainer), "End.", "BorrowLicense");
            }
            catch (Exception x)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, x, "BorrowLicense");
                return new CallResult(CallResultType.ClientError, $"Failed to borrow license '{license.Text}' (LicenseId={license.LicenseIdentifier} on container '{SerialNumber}'.", x);
            }

            return CallResult.Ok;
        }

        /// <summary>
        /// Frees the license so that someone else can borrow it again. This makes sense e.g. when the license is not used any longer.
        /// </summary>
        internal CallResult ReturnBorrowedLicense(CmLicenseEntry license, CmContainer borrowSourceServer)
        {
            // Sends a borrowed license back. Its source is searched among borrowSourceServer's
            // accessible entries for a borrow record with the same TransferId. The steps mirror
            // BorrowLicense with the roles swapped: the context is created on the borrowed license
            // with the Once flag, the source license performs the transfer, and this container
            // imports the update. Receipt and confirmation follow, and their failures are only
            // logged, as in BorrowLicense.
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(typeof(CmContainer), "Start.", "ReturnBorrowedLicense");
                SessionManagerLogging.WriteInfoLogEntry($"License to be returned: 'Name'='{license.Text}', 'LicenseIdentifier'='{license.LicenseIdentifier}'.");
                CmLicenseEntry source = null;
                foreach (CmLicenseEntry locLicense in borrowSourceServer.LicenseEntriesAccessibleOnly)
                {
                    foreach (CmBorrowedLicenseInfo borrowInfo in locLicense.BorrowedItemsInfo)
                    {
                        if (borrowInfo.TransferId == license.TransferId)
                        {
                            source = locLicense;
                            break;
                        }
                    }
                    if (source != null)
                    {
                        break;
                    }
                }
                // Without a matching source, no transfer starts: the borrowed license stays in
                // place and ClientError is returned.
                if(source == null)
                {
                    return new CallResult(CallResultType.ClientError, $"Could not find a borrow source license for license '{license.Text}' on CmContainer '{borrowSourceServer.SerialNumber}'.");
                }

                CmLtRequest cmLtRequest = new CmLtRequest()
                {
                    FirmCode = Constants.FirmCode
                };
                CmLtFlags ctrl = CmLtFlags.CheckUsable | CmLtFlags.Once;
                HCMSysEntry hLicense = license.GetHandleLicense(false);
                bool success = CodeMeterApi.CmLtCreateContext(hLicense, ctrl, cmLtRequest, null, out byte[] arrContext);
                CodeMeterApi.CmRelease(hLicense);
                if (!success)
                {
                    ErrorCodes2 error = CodeMeterApi.CmGetLastErrorCode2();
                    string message1 = $"Method CodeMeterApi.CmLtCreateContext returned an error. Additional info from method CodeMeterApi.CmGetLastErrorCode2: '{error.ToString()}'.";
                    SessionManagerLogging.WriteErrorLogEntry(GetType(), message1, "ReturnBorrowedLicense");
                    string message2 = $"Failed to return license '{license.Text}'.";
                    return new CallResult(CallResultType.ClientError, message2);
                }
                HCMSysEntry hSourceLicense = source.GetHandleLicense(false); // this is needed to obtain the correct TransferId based on CmGetInfoOption.CmInfoLtHistory.
                // The history is read before and after the transfer on the same source handle, so
                // the record added by this transfer can be isolated.
                CmLtHistory[] borrowHistoryBefore = (CmLtHistory[])CodeMeterApi.CmGetInfo(hSourceLicense, CmGetInfoOption.CmInfoLtHistory);
                CmLtTransfer cmLtTransfer = new CmLtTransfer()
                {
                    Ctrl = CmLtTransfer.Option.DoTransfer
                };
                success = CodeMeterApi.CmLtDoTransfer(hSourceLicense, CmLtFlags.Once | CmLtFlags.CheckUsable, cmLtTransfer, arrContext, out byte[] arrUpdate);
                CmLtHistory[] borrowHistoryAfter = (CmLtHistory[])CodeMeterApi.CmGetInfo(hSourceLicense, CmGetInfoOption.CmInfoLtHistory);
                // Exactly one new record is taken as the result of this transfer. Example: 4
                // records before and 5 after give the record at index 4. Any other difference,
                // including a failed transfer that adds nothing, sets LatestNewBorrowInfo to null.
                license.LatestNewBorrowInfo = borrowHistoryBefore.Length + 1 == borrowHistoryAfter.Length ? new CmBorrowedLicenseInfo(borrowHistoryAfter[borrowHistoryBefore.Length]) : null;
                CodeMeterApi.CmRelease(hSourceLicense);

                if (!success)
                {
                    ErrorCodes2 error = CodeMeterApi.CmGetLastErrorCode2();
                    string message1 = $"Method CodeMeterApi.CmLtDoTransfer returned an error. Additional info from method CodeMeterApi.CmGetLastErrorCode2: '{error.ToString()}'.";
                    SessionManagerLogging.WriteErrorLogEntry(GetType(), message1, "ReturnBorrowedLicense");
                    string message2 = $"Failed to return license '{license.Text}'.";
                    return new CallResult(CallResultType.ClientError, message2);
                }

                // The update is imported into this container, not into borrowSourceServer.
                HCMSysEntry hContainer = GetHandleContainer();
                ctrl = CmLtFlags.CheckUsable;
                success = CodeMeterApi.CmLtImportUpdate(hContainer, ctrl, arrUpdate);
                CodeMeterApi.CmRelease(hContainer);
                if (!success)
                {
                    ErrorCodes2 error = CodeMeterApi.CmGetLastErrorCode2();
                    string message1 = $"Method CodeMeterApi.CmLtImportUpdate returned an error. Additional info from method CodeMeterApi.CmGetLastErrorCode2: '{error.ToString()}'.";
                    SessionManagerLogging.WriteErrorLogEntry(GetType(), message1, "ReturnBorrowedLicense");
                    string message2 = $"Failed to return license '{license.Text}'.";
                    return new CallResult(CallResultType.ClientError, message2);
                }

                // The update process is not finished here 
                // because the license server stores the history
                // as state in the vendor container and not in the
                // source container. So we need to complete the 
                // update process by calling the following two functions.

                HCMSysEntry hFirmItem = GetHandleFirmItem();
                cmLtRequest = new CmLtRequest()
                {
                    FirmCode = Constants.FirmCode
                };
                ctrl = CmLtFlags.CheckUsable;
                success = CodeMeterApi.CmLtCreateReceipt(hFirmItem, ctrl, cmLtRequest, out byte[] arrReceipt);
                CodeMeterApi.CmRelease(hFirmItem);

                if (!success)
                {
                    ErrorCodes2 error = CodeMeterApi.CmGetLastErrorCode2();
                    string message1 = $"Method CodeMeterApi.CmLtCreateReceipt returned an error. Additional info from method CodeMeterApi.CmGetLastErrorCode2: '{error.ToString()}'.";
                    SessionManagerLogging.WriteErrorLogEntry(GetType(), message1, "ReturnBorrowedLicense");
                    // We currently do not return here to ensure that the license can be used anyway.
                }
                ctrl = CmLtFlags.CheckUsable;
                // Confirmation goes to the source license, the same one that performed the
                // transfer.
                hLicense = source.GetHandleLicense(false);
                success = CodeMeterApi.CmLtConfirmTransfer(hLicense, ctrl, arrReceipt);
                CodeMeterApi.CmRelease(hLicense);

                if (!success)
                {
                    ErrorCodes2 error = CodeMeterApi.CmGetLastErrorCode2();
                    string message1 = $"Method CodeMeterApi.CmLtConfirmTransfer returned an error. Additional info from method CodeMeterApi.CmGetLastErrorCode2: '{error.ToString()}'.";
                    SessionManagerLogging.WriteErrorLogEntry(GetType(), message1, "ReturnBorrowedLicense");
                    // We currently do not return here to ensure that the license can be used anyway.
                }
                SessionManagerLogging.WriteInfoLogEntry(typeof(CmContainer), "End.", "ReturnBorrowedLicense");
            }
            catch (Exception x)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, x, "ReturnBorrowedLicense");
                return new CallResult(CallResultType.ClientError, $"An error occurred while trying to return borrowed license '{license.Text}' from container '{SerialNumber}' to container '{borrowSourceServer.SerialNumber}'." + x.Message, x);
            }

            return CallResult.Ok;
        }

        /// <summary>
        /// Walks this container's items on Constants.FirmCode from last to first. It cleans up the
        /// borrow information of every item whose borrow has expired, and of returned items too
        /// when alsoDeleteReturnedBorrowed is true. Items without a handle are logged and skipped
        /// without counting as an error; a failed cleanup sets the error result, but the loop
        /// continues.
        /// </summary>
        internal CallResult DeleteExpiredBorrowedLicenses(bool alsoDeleteReturnedBorrowed)
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(typeof(CmContainer), $"Start ({SerialNumber}).", "DeleteExpiredBorrowedLicenses");
                string specified = alsoDeleteReturnedBorrowed ? "Expired and returned borrowed license entries will be deleted." : "Only expired borrowed license entries will be deleted. Returned entries which have not yet expired will not be deleted.";
                SessionManagerLogging.WriteInfoLogEntry(specified);
                SessionManagerLogging.WriteInfoLogEntry("Note: While this method is executing for a CmDongle, error entries may occur when calling the method GetHandleLicense(). These entries can be ignored.");
                bool errorOccured = false;
                bool firmItemUpdated = false;
                // The box info and contents are read through one firm item handle that is released
                // before the loop. Each cleanup then opens its own license handle.
                HCMSysEntry hFirm = GetHandleFirmItem();
                CmBoxInfo boxInfo = (CmBoxInfo)CodeMeterApi.CmGetInfo(hFirm, CmGetInfoOption.CmInfoGetBoxInfo);
                CmBoxEntry2[] boxEntries = CodeMeterApi.CmGetBoxContents2(hFirm, CmGetBoxContentsOption.CmGetBoxContentsByBoxMaskAndSerial, Constants.FirmCode, boxInfo);
                CodeMeterApi.CmRelease(hFirm);
                for (int i = boxEntries.Length - 1; i >= 0; i--)
                {
                    CmBoxEntry2 boxEntry = boxEntries[i];
                    CmLicenseEntry licenseItem = new CmLicenseEntry(this, boxEntry);
                    // Example: with alsoDeleteReturnedBorrowed false, an expired item is cleaned
                    // up and a returned, unexpired item is kept; with true, both are cleaned up.
                    if (licenseItem.BorrowExpired || (alsoDeleteReturnedBorrowed && licenseItem.IsReturnedBorrowed))
                    {
                        firmItemUpdated = true;
                        string licenseItemString = licenseItem.Text;

                        // To cleanup a specific borrow license, request with the corresponding borrowed license's handle.
                        HCMSysEntry hSourceLicense = licenseItem.GetHandleLicense(true);
                        if (hSourceLicense != null)
                        {
                            bool success = CodeMeterApi.CmLtCleanup(hSourceLicense, CmLtCleanupOption.CleanupBorrowInformationOnly);
                            if (!success)
                            {
                                SessionManagerLogging.WriteErrorLogEntry(GetType(), $"An error occurred while trying to delete the expired/returned borrowed license '{licenseItemString}' (BorrowID='{licenseItem.TransferId})'. The CodeMeter API returned this error: '{CodeMeterApi.CmGetLastErrorCode2()}'. The error will be ignored.", "DeleteExpiredBorrowedLicenses");
                                errorOccured = true;
                            }
                            SessionManagerLogging.WriteInfoLogEntry(GetType(), $"Deleted expired/returned borrowed license '{licenseItemString}' (BorrowID='{licenseItem.TransferId}').", "DeleteExpiredBorrowedLicenses");
                            CodeMeterApi.CmRelease(hSourceLicense);
                        }
                        else
                        {
                            SessionManagerLogging.WriteInfoLogEntry(GetType(), $"Could not get a valid handle to delete the expired/returned borrowed license '{licenseItemString}' (BorrowID='{licenseItem.TransferId})'. This does not have to be an error e.g. if a previous call of CmLtCleanup has already deleted the item.", "DeleteExpiredBorrowedLicenses");
                        }
                    }
                }

                // Refresh runs whenever at least one item qualified, even when every cleanup
                // failed or no handle could be opened. The collections then reflect the container
                // as it now stands.
                if (firmItemUpdated)
                {
                    this.Refresh();
                }
                SessionManagerLogging.WriteInfoLogEntry(typeof(CmContainer), $"End ({SerialNumber}).", "DeleteExpiredBorrowedLicenses");
                
                // The CodeMeterError result is returned after the refresh, so the instance is
                // already reloaded when the caller sees it.
                if(errorOccured)
                {
                    return new CallResult(CallResultType.CodeMeterError, $"Not all expired/returned borrowed licenses could be deleted.");
                }

                return CallResult.Ok;
            }
            catch (Exception x)
            {
                SessionManagerLogging.WriteExceptionLogEntry(GetType(), true, x, "DeleteExpiredBorrowedLicenses");
                return new CallResult(CallResultType.ClientError, $"Failed to delete all expired borrowed licenses  container '{SerialNumber}'.", x);
            }
        }

        /// <summary>
        /// Returns the serial string, so lists and logs show containers by serial.
        /// </summary>
        public override string ToString()
        {
            return SerialNumber;
        }
    }
}
