using torneTec.SessionManagerGUI.LicenseBorrowing;
using torneTec.SessionManagerInterfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;


#pragma warning disable 0436
#pragma warning disable CS3001 // Argument type is not CLS-compliant
#pragma warning disable CS3003 // Type is not CLS-compliant

namespace torneTec.SessionManagerGUI.LicenseInfoView.LicenseBorrowing
{
    /// <summary>
    ///  Common logical class to update borrowable tables view with description strings and colors.
    /// </summary>
    ///
    public class BorrowableLicenseViewModel : INotifyPropertyChanged
    {

        private static torneTec.SessionManagerGUI.LicenseBorrowing.LicenseBorrowingServer licBServer =
            torneTec.SessionManagerGUI.LicenseBorrowing.LicenseBorrowingServer.Instance;
        private static ObservableCollection<BorrowableLicenseViewModel> table = new ObservableCollection<BorrowableLicenseViewModel>();

        private static List<BorrowableLicenseViewModel> UpdateTable = new List<BorrowableLicenseViewModel>();

        /// <summary>
        /// Licenses borrowing already processed
        /// </summary>
        private const int ALREADYPROCESSED = -3;




        public BorrowableLicenseViewModel()
        {
            isSelected = false;
            this.currentError = "";
        }

        /// <summary>
        /// static collection of BorrowableLicenseViewModel object relevant for each license configurations
        /// </summary>
        public static ObservableCollection<BorrowableLicenseViewModel> Table
        {
            get { return table; }
        }

        private Brush backgroundColor;

        /// <summary>
        /// Store the entire BackgroundColor structure for this licenses configuration.
        /// </summary>
        public Brush BackgroundColor
        {
            set
            {
                if (value != backgroundColor)
                {
                    backgroundColor = value;
                    this.OnPropertyChanged("BackgroundColor");
                }
            }

            get
            {
                return backgroundColor;
            }
        }

        private Brush foregroundColor;

        /// <summary>
        /// Store the entire ForegroundColor structure for this licenses configuration.
        /// </summary>
        public Brush ForegroundColor
        {
            set
            {
                if (value != foregroundColor)
                {
                    foregroundColor = value;
                    this.OnPropertyChanged("ForegroundColor");
                }
            }

            get
            {
                return foregroundColor;
            }
        }

        private bool? isSelected;
        /// <summary>
        /// IsSelected value for each borrowable licenses cofiguration.
        /// </summary>
        public bool? IsSelected
        {
            get { return isSelected; }
            set
            {
                if (value != isSelected)
                {
                    isSelected = value;
                    this.OnPropertyChanged("IsSelected");
                }
            }
        }

        private bool isSelectable;

        /// <summary>
        /// IsSelectable value for each borrowable licenses cofiguration.
        /// </summary>
        public bool IsSelectable
        {
            get { return isSelectable; }
            set
            {
                if (value != isSelectable)
                {
                    isSelectable = value;
                    this.OnPropertyChanged("IsSelectable");
                }
            }
        }

        private bool isBorrowed;

        /// <summary>
        /// IsBorrowed value for each borrowable licenses cofiguration.
        /// </summary>
        public bool IsBorrowed
        {
            get { return isBorrowed; }
            set
            {
                if (value != isBorrowed)
                {
                    isBorrowed = value;
                    this.OnPropertyChanged("IsBorrowed");
                }
            }
        }


        private bool isBorrowable;

        /// <summary>
        /// IsBorrowable value for each borrowable licenses cofiguration.
        /// </summary>
        public bool IsBorrowable
        {
            get { return isBorrowable; }
            set
            {
                if (value != isBorrowable)
                {
                    isBorrowable = value;
                    this.OnPropertyChanged("IsBorrowable");
                }
            }
        }

        private bool isRenewable;

        /// <summary>
        /// IsRenewable value for each borrowable licenses cofiguration.
        /// </summary>
        public bool IsRenewable
        {
            get { return isRenewable; }
            set
            {
                if (value != isRenewable)
                {
                    isRenewable = value;
                    this.OnPropertyChanged("IsRenewable");
                }
            }
        }

        private bool isEditable;

        /// <summary>
        /// IsEditable value for each borrowable licenses cofiguration.
        /// </summary>
        public bool IsEditable
        {
            get { return isEditable; }
            set
            {
                if (value != isEditable)
                {
                    isEditable = value;

                    // set properties for non-editable table rows accordingly
                    this.BackgroundColor = ColorToBrush(LicBorDefaultColorProvider.GetDefaultBorrowableLicNotEditable());

                    OnPropertyChanged("IsEditable");
                }
            }
        }

        private bool IsUpdated;

        /// <summary>
        /// Borrow Period Expired value for each borrowable licenses cofiguration.
        /// </summary>
        public bool IsBorrowPeriodExpired { get; private set; }

        private bool HasReachedWarningPeriod;

        private string licenseName;
        /// <summary>
        /// License Name info for each borrowable licenses cofiguration.
        /// </summary>
        public string Name
        {
            get { return licenseName; }
            set
            {
                if (value != licenseName)
                {
                    licenseName = value;
                    this.OnPropertyChanged("LicenseName");
                }
            }
        }

        /// <summary>
        /// License version.
        /// </summary>
        public string Version { get; private set; }

        private int count;
        /// <summary>
        /// Total Number of Licenses eligible for Borrowing.
        /// </summary>
        public int Count
        {
            get { return count; }
            set
            {
                if (value != count)
                {
                    count = value;
                    this.OnPropertyChanged("Count");
                }
            }
        }

        /// <summary>
        /// Starting date of Borrowing
        /// </summary>
        public DateTime? StartDate { get; set; }

        private DateTime? expirationDate;

        /// <summary>
        /// Ending date of Borrowing.
        /// </summary>
        public DateTime? ExpirationDate
        {
            get { return expirationDate; }
            set
            {
                if (value != expirationDate)
                {
                    expirationDate = value;
                    this.OnPropertyChanged("ExpirationDate");
                }
            }
        }

        private DateTime? renewUntilDate;

        /// <summary>
        /// Ending date till which you can renew the borrowed licenses.
        /// </summary>
        public DateTime? RenewUntilDate
        {
            get { return renewUntilDate; }
            set
            {
                if (value != renewUntilDate)
                {
                    renewUntilDate = value;
                    this.OnPropertyChanged("RenewUntilDate");
                }
            }
        }

        /// <summary>
        /// InstallationSetName info for each borrowable licenses cofiguration
        /// </summary>
        public string InstallationSetName { get; private set; }

        /// <summary>
        /// License server address info for each borrowable licenses cofiguration
        /// </summary>
        public string LicenseServer { get; private set; }

        internal IInstallationSet InstSet { get; set; }

        /// <summary>
        ///  Holds error string for each of the borrow/return/renew attempt.
        /// </summary>
        public string currentError { get; internal set; }

        // Declare the PropertyChanged event.
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// Updates the view when a BorrowableLicenseViewModel view candidate is already found.
        /// </summary>
        internal static void UpdateView()
        {
            Table.Clear();

            foreach (BorrowableLicenseViewModel item in UpdateTable)
            {
                // Only the Add is marshalled to the UI thread, while the Clear above runs on the
                // calling thread, so a call from a worker thread clears the bound collection off
                // the dispatcher. Adds are queued one at a time, and each Invoke blocks until the
                // UI thread has run it.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => Table.Add(item)));
            }
        }

        /// <summary>
        /// If BorrowableLicenseViewModel list is empty, the first time refreshing the table is called before filling it up.
        /// </summary>
        /// <returns> true, if any data retrieved for the candidate.</returns>
        internal static bool PrepareForUpdate(bool adminMode)
        {
            Dictionary<string, LocalLicBInfo> localBorrowingInfo = null;
            bool goodCandidatesFound = false;
            // Local borrowing info is read before ReInitialize, so it reflects what this client
            // held before the server connection was refreshed.
            localBorrowingInfo = licBServer.GetLocalBorrowingInfoAsDictionary();

            //Re-initialize the service to query the new server info.
            licBServer.ReInitialize();

            // When the server is not connected, UpdateTable is left untouched and false is
            // returned, so a later UpdateView would show the previous candidate list again.
            if (licBServer.IsConnected)
            {
                // this is a copy of each structure, belonging to a registered server
                // The newest Version of license is retrieved and queried for the server info.
                Dictionary<string, RuntimeLicenseViewModel> RuntimeLicenses = new Dictionary<string, RuntimeLicenseViewModel>();
                Dictionary<string, Version> Versions = new Dictionary<string, Version>();

                // look for the newest version of a license
                foreach (var item in RuntimeLicenseViewModel.Table)
                {
                    // Only network licenses can be borrowed, so local licenses never reach the
                    // server query.
                    if (!item.License.IsNetworkLicense)
                    {
                        continue;
                    }

                    Version version = null;

                    try
                    {
                        // Version parsing throws for strings that are not dotted numbers; such a
                        // row is logged and skipped, and the other versions of the same name still
                        // compete.
                        version = new Version(item.Version);
                        if (Versions.ContainsKey(item.LicenseName))
                        {
                            Version v = Versions[item.LicenseName];
                            // Versions compare numerically, so "10.0" beats "9.5"; an equal
                            // version keeps the row seen first.
                            if (version > v)
                            {
                                Versions[item.LicenseName] = version;
                                RuntimeLicenses[item.LicenseName] = item;
                            }
                        }
                        else
                        {
                            Versions[item.LicenseName] = version;
                            RuntimeLicenses[item.LicenseName] = item;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The log message uses the License object's name and version, which may
                        // differ from the LicenseName and Version properties used as the
                        // dictionary key.
                        var msg = String.Format("Failed parsing license Version: '{0}' :: '{1}' :: '{2}' :: '{3}'", item.License.Name,
                                        item.License.Version, item.InstSetDisplayName, item.InstSetPath);

                        torneTec.SessionManagerGUI.UserMessages.MessageHandler.Instance.WriteExceptionToLog(msg, ex, true);
                    }
                }

                // UpdateTable is rebuilt from scratch on every connected call, so rows from an
                // earlier run never survive into the new view.
                UpdateTable.Clear();

                int count = 0;
                foreach (var item in RuntimeLicenses.Values)
                {
                    try
                    {
                        // query the server for the licenses info.
                        var configInfo = licBServer.GetLicenseInfo(item.LicenseName, item.Version);
                        // The count is incremented before the error check, so it counts every
                        // server query attempted, including failed ones.
                        count++;
                        // A non-zero error code drops only this license; the table is still filled
                        // with the others.
                        if (configInfo.ErrorCode != 0)
                        {
                            torneTec.SessionManagerGUI.UserMessages.MessageHandler.Instance.WriteToLog("Could not retrieve data from server for license " + item.LicenseName + " during filling up of the table view.", true);
                            continue;
                        }
                        else
                        {
                            var newLic = new BorrowableLicenseViewModel();
                            // The name and version come from the runtime row, not from configInfo,
                            // and the final true sets the attributes that RefreshTable later
                            // leaves alone.
                            SetItemViewProperties(newLic, configInfo, localBorrowingInfo, adminMode, item.LicenseName, item.Version, true);

                            UpdateTable.Add(newLic);
                            goodCandidatesFound = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        torneTec.SessionManagerGUI.UserMessages.MessageHandler.Instance.WriteExceptionToLog("First time filling of the BorrowableLicensesViewModel table failed.", ex, true);
                        // An exception stops the whole fill; rows already added stay in
                        // UpdateTable and the method still reports success if any were found.
                        break;
                    }
                }
            }
            return goodCandidatesFound;
        }

        /// <summary>
        /// Update the SelectAllBorrowableLic box state based on the CheckedChanged state of each Licbornse.
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        internal static bool? UpdateSelectAllBorrowableLic(BorrowableLicenseViewModel model, bool? oldValue, bool? newValue)
        {
            // An indeterminate new value makes the select-all box indeterminate at once without
            // looking at other rows.
            if (!newValue.HasValue)
                return null;

            bool allValuesAreTrue = true;
            bool allValuesAreFalse = true;
            foreach (BorrowableLicenseViewModel btem in Table)
            {
                // The row being changed is judged by newValue, because its IsSelected may not hold
                // the new value yet when this is called.
                if (btem == model)
                {
                    if (newValue.Value)
                        allValuesAreFalse = false;
                    else
                        allValuesAreTrue = false;
                }
                else
                {
                    // Rows that are not selectable and rows with no value are ignored, so a table
                    // with none of either returns true.
                    if (!btem.IsSelectable)
                        continue; /* skip that one */

                    /* normal processing for all other items */
                    if (!btem.IsSelected.HasValue)
                        continue; /* skip that one */
                    else if (btem.IsSelected.Value)
                        allValuesAreFalse = false;
                    else
                        allValuesAreTrue = false;
                }

                // Returns as soon as both checked and unchecked rows have been seen; the answer
                // cannot change after that.
                if (!allValuesAreTrue && !allValuesAreFalse)
                    return null;
            }

            return allValuesAreTrue;
        }

        /// <summary>
        /// Update the SelectAllBorrowableLic box state based on the CheckedChanged state of each all Licbornses.
        /// </summary>
        internal static bool? UpdateSelectAllBorrowableLic()
        {
            bool allValuesAreTrue = true;
            bool allValuesAreFalse = true;
            foreach (BorrowableLicenseViewModel item in Table)
            {
                if (!item.IsSelectable)
                    continue; /* skip that one */

                /* normal processing for all other items */
                if (!item.IsSelected.HasValue)
                    continue; /* skip that one */
                else if (item.IsSelected.Value)
                    allValuesAreFalse = false;
                else
                    allValuesAreTrue = false;

                if (!allValuesAreTrue && !allValuesAreFalse)
                    return null;
            }

            // An empty table, or one with nothing selectable, gives true, which shows the
            // select-all box as checked.
            return allValuesAreTrue;
        }

        /// <summary>
        /// Set the IsSelected attribute of all selectable Borrowable Licenses objects appropriately.
        /// </summary>
        /// <param name="selectStatus"></param>
        internal static void SetIsSelectedForAllSelectable(bool? selectStatus)
        {
            foreach (BorrowableLicenseViewModel item in Table)
            {
                if (item.IsSelectable)
                {
                    // Rows that are not selectable keep their value, so a row locked after
                    // processing keeps its last state.
                    item.IsSelected = selectStatus;
                }
            }
        }


        /// <summary>
        /// Tells the server to borrow the license based on Borrow Button that has been cliked.
        /// </summary>
        /// <returns>
        /// From Rest API, 0 if operation successfull, from GUI: error code of the current error.
        /// </returns>
        internal int Borrow()
        {
            int errorCode = 0;

            // Each row can be changed once per session: a successful borrow, renew or return
            // clears IsEditable, and only a new session sets it again.
            if (!this.IsEditable)
            {
                currentError = "License is already processed in this session. Please start a new Installation Manager session to be able to manipulate the license status again.";

                return ALREADYPROCESSED;
            }

            /* operation not allowed and GUI didn't prevent user from pushing button */
            if (this.IsBorrowed && !this.IsRenewable)
            {
                // Returns 0 for a borrowed row that cannot be renewed, so the caller sees success
                // although nothing was sent to the server.
                return errorCode;
            }
            else
            {
                if (this.IsBorrowed)
                {
                    // A renew is done as a return followed by a fresh borrow. If RenewUntilDate is
                    // null, no return is made and the borrow below is tried on top of the existing
                    // one.
                    if (this.RenewUntilDate != null)
                    {
                        errorCode = licBServer.ReturnLicense(this.Name);
                        if (errorCode == 0)
                        {
                            this.IsBorrowPeriodExpired = false;
                            this.IsBorrowed = false;
                        }
                    }
                }
                else
                {
                    if (this.ExpirationDate == null)
                    {
                        // A new borrow needs an end date; -1 skips the server call and counts as a
                        // failure below.
                        errorCode = -1;
                    }
                }

                if (errorCode == 0)
                {
                    string LicServerResponse;
                    int licResponseCode;

                    // When the call fails, both the response code and the message come back
                    // through the out parameters; the message is kept in currentError for the
                    // caller to show.
                    if (!licBServer.BorrowLicense(this.Name, this.Version, this.IsRenewable, this.RenewUntilDate, this.ExpirationDate,
                                            out LicServerResponse, out licResponseCode))
                    {
                        errorCode = licResponseCode;
                        currentError = LicServerResponse;
                    }
                }

                if (errorCode == 0)
                {
                    this.IsBorrowPeriodExpired = false;
                    this.IsBorrowed = true;
                    this.IsRenewable = true;
                    this.IsSelected = false;
                    // Clearing IsEditable also repaints the row background with the not-editable
                    // colour through the IsEditable setter.
                    this.IsEditable = false;
                }
                else
                {
                    // On failure, renew is turned off here, but the mode switch below sets it
                    // again from the row state, so this value does not last.
                    this.IsRenewable = false;
                }

                // The mode is always switched with adminMode true, because borrow and renew are
                // only reachable in admin mode; this recomputes the row's flags from its new
                // state.
                SwitchLicBorItemModeAccordingAdminMode(this, true);

                return errorCode;
            }
        }

        /// <summary>
        /// Returns the borrowed licenses based on the Return button that has been clicked.
        /// </summary>
        /// <returns>0 if operation successfull. Non-zero if some error has been encountered. The error message can be acquired by getter method of 'currentError' in each BorrowableLicenseView item.</returns>
        internal int Return()
        {
            if (!this.IsEditable)
            {
                currentError = "License is already processed in this session. Please start a new Installation Manager session to be able to manipulate the license status again.";

                return ALREADYPROCESSED;
            }

            // Unlike Borrow, Return does not check IsBorrowed first, so the server decides what a
            // return of a row that is not borrowed means.
            int licResponseCode = licBServer.ReturnLicense(this.Name);

            if (licResponseCode == 0)
            {
                this.IsBorrowPeriodExpired = false;
                this.IsBorrowed = false;
                this.IsRenewable = false;
                // Only a successful return locks the row; after a failure it stays editable and
                // can be tried again.
                this.IsEditable = false;
            }

            SwitchLicBorItemModeAccordingAdminMode(this, true);

            return licResponseCode;
        }

        /// <summary>
        /// Update all items in the table with drawings and behavior depending on adminMode.
        /// </summary>
        /// <param name="adminMode"></param>
        internal static void SwitchLicBorItemModeAccordingAdminModeAllItems(bool adminMode)
        {
            foreach (var item in table)
            {
                SwitchLicBorItemModeAccordingAdminMode(item, adminMode);
            }
        }

        /// <summary>
        /// To update the show mode as indicated by adminMode for one specific BorrowableLicenseViewModel item
        /// </summary>
        /// <param name="item"></param>
        /// <param name="adminMode"></param>
        private static void SwitchLicBorItemModeAccordingAdminMode(BorrowableLicenseViewModel item, bool adminMode)
        {
            if (!adminMode)
            {
                // Outside admin mode, dates are cleared only on editable rows, so processed rows
                // keep showing what was done this session.
                if (item.IsEditable)
                {
                    if (item.IsRenewable)
                    {
                        // if the AdminMode button state is False and the some license is borrowed(event if the data and time is expired) till date, the renewUntil data
                        // will be set to picker value as null, while the expirationData will be holding the info about until what date license was borrowed.
                        item.RenewUntilDate = (DateTime?)null;
                    }
                    else
                    {
                        // if the AdminMode button state is False and no license is borrowed, both  the renewUntil date and the expiration data
                        // will be set to picker value as null.
                        item.ExpirationDate = (DateTime?)null;
                    }
                }
            }

            item.IsBorrowable = adminMode && !item.isBorrowed && item.IsEditable;
            // IsRenewable is read above before it is recomputed here, so the date cleared outside
            // admin mode depends on the previous mode's flag.
            item.IsRenewable = adminMode && (item.IsBorrowed || item.IsBorrowPeriodExpired) && item.IsEditable;
            item.IsSelectable = adminMode && item.IsEditable;
            // Leaving admin mode unchecks every row, so no selection carries over into view mode.
            item.IsSelected = adminMode ? item.IsSelected : false;
        }


        /// <summary>
        /// Adds an additional copy of a new view object for each row. Need for invariant culture requirements.
        /// </summary>
        /// <returns>True if successfully updated.</returns>
        internal static bool RefreshTable(bool adminMode)
        {
            bool goodRefresh = true;

            try
            {
                //Get a list of all the currently borrowed licenses from the server.
                Dictionary<string, LocalLicBInfo> localBorrowingInfo = licBServer.GetLocalBorrowingInfoAsDictionary();

                foreach (var item in BorrowableLicenseViewModel.Table)
                {
                    // Only processed rows, those with IsEditable false, are refreshed so their new
                    // server state is shown. The IsUpdated check below is meant to skip rows
                    // already refreshed, but it is only ever set to false here.
                    if (item.IsEditable)
                    {
                        // only licenses already processed in this session are refreshed, and
                        // none whose information has already been refreshed
                        continue;
                    }
                    else if (item.IsUpdated)
                    {
                        continue;
                    }

                    try
                    {
                        var configInfo = licBServer.GetLicenseInfo(item.Name, item.Version);

                        // No license could be retrieved for any reason. so log the error message, no need for an update.
                        if (configInfo.ErrorCode != 0)
                        {
                            torneTec.SessionManagerGUI.UserMessages.MessageHandler.Instance.WriteToLog("Could not retrieve data from server for updating license " + item.Name, true);
                            goodRefresh = false;
                            continue;
                        }
                        else
                        {
                            // With setInvariantAttributes false, name, version, editability and
                            // background stay as set at first fill; only count, dates, borrowed
                            // state and text colour change.
                            SetItemViewProperties(item, configInfo, localBorrowingInfo, adminMode, null, null, false);
                        }

                    }
                    catch (Exception ex)
                    {
                        torneTec.SessionManagerGUI.UserMessages.MessageHandler.Instance.WriteExceptionToLog("Refreshing the BorrowableLicensesViewModel table failed.", ex, true);
                        goodRefresh = false;
                        // After one exception the rest of the table is not refreshed, and false is
                        // returned.
                        break;
                    }
                }


            }
            catch (Exception ex)
            {
                torneTec.SessionManagerGUI.UserMessages.MessageHandler.Instance.WriteExceptionToLog("Refreshing borrowowable licenses table failed after server registration.", ex, true);
                goodRefresh = false;
            }


            return goodRefresh;
        }

        private static void SetItemViewProperties(BorrowableLicenseViewModel item,
                                                    LicenseConfig configInfo,
                                                    Dictionary<string, LocalLicBInfo> borrowInfo,
                                                    bool adminMode,
                                                    string licenseName,
                                                    string licenseVersion,
                                                    bool setInvariantAttributes)
        {
            // The expiration date is cleared first so a license no longer borrowed locally shows
            // no end date. StartDate is not cleared and keeps any earlier value.
            item.ExpirationDate = null;
            item.Count = configInfo.Count;

            LocalLicBInfo localInfo;

            var colorPrefs = ApplicationState.Instance.LicenseBorrowingConfig;

            // Local borrowing info is keyed by the server's license name, so a row only counts as
            // borrowed when configInfo.Name matches that key exactly.
            if (borrowInfo.ContainsKey(configInfo.Name))
            {
                // This license has been borrowed from the server by this app.
                localInfo = borrowInfo[configInfo.Name];

                item.StartDate = localInfo.StartDate;
                item.ExpirationDate = localInfo.EndDate;
                item.IsBorrowed = true;
                // A borrowed row gets IsRenewable from adminMode here; on first fill the same
                // value is set again below.
                item.IsRenewable = adminMode;

                if (DateTime.Now > localInfo.EndDate)
                {
                    item.IsBorrowPeriodExpired = true;
                    item.ForegroundColor = ColorToBrush(colorPrefs.GetExpiredFgColor());
                }
                else
                {
                    item.IsBorrowPeriodExpired = false;

                    int warningDays = colorPrefs.GetWarningDaysAsInt();

                    // For example, with 7 warning days, an end date 6.5 days away shows the
                    // warning colour and one 7.5 days away shows the normal colour. A period that
                    // has already passed is handled by the expired branch above.
                    if ((localInfo.EndDate.Subtract(DateTime.Now).TotalDays <= warningDays))
                    {
                        item.HasReachedWarningPeriod = true;
                        item.ForegroundColor = ColorToBrush(colorPrefs.GetWarningFgColor());
                    }
                    else
                    {
                        item.HasReachedWarningPeriod = false;
                        item.ForegroundColor = ColorToBrush(colorPrefs.GetDisplayFgColor());
                    }
                }
            }
            else
            {
                // This license is not borrowed from this app but may be borrowed from
                // another client.
                item.IsBorrowed = false;
                // HasReachedWarningPeriod is not reset here, so a row that was once in the warning
                // period keeps that flag for UpdateColorPrefs after it is no longer borrowed.
                item.IsBorrowPeriodExpired = false;
                item.ForegroundColor = ColorToBrush(colorPrefs.GetDisplayFgColor());
            }

            // Set invariant attributes only first time filling table view.
            if (setInvariantAttributes)
            {
                // A license with a count of zero can still be edited if this client holds it, so
                // it can be returned or renewed. A negative count is never editable.
                item.IsEditable = item.Count > 0 || (item.Count == 0 && item.IsBorrowed);
                item.IsBorrowable = adminMode && !item.IsBorrowed;
                item.IsRenewable = adminMode && (item.IsBorrowed || item.IsBorrowPeriodExpired);
                item.IsSelectable = adminMode;
                item.IsUpdated = false;
                item.Name = licenseName;
                item.Version = licenseVersion;

                item.BackgroundColor = ColorToBrush(LicBorDefaultColorProvider.GetDefaultStandardGridCellBackground());
            }
        }

        /// <summary>
        /// Converts a specified Color structure into a SolidColorBrush
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        internal static Brush ColorToBrush(Color color)
        {
            SolidColorBrush scb = new SolidColorBrush(color);
            // Freezing makes the brush read-only and usable from any thread, which matters because
            // rows are built off the UI thread.
            scb.Freeze();
            return scb;
        }


        /// <summary>
        ///  Update color properties for each object(Licences property) when one option from preferences ColorPicker
        ///  changes.
        /// </summary>
        internal static void UpdateColorPrefs()
        {
            var colorPrefs = ApplicationState.Instance.LicenseBorrowingConfig;

            foreach (var item in Table)
            {
                try
                {
                    // The colour chosen follows the same order as SetItemViewProperties: expired
                    // first, then warning, then normal.
                    if (item.IsBorrowPeriodExpired)
                    {
                        item.ForegroundColor = ColorToBrush(colorPrefs.GetExpiredFgColor());
                    }
                    else if (item.HasReachedWarningPeriod)
                    {
                        item.ForegroundColor = ColorToBrush(colorPrefs.GetWarningFgColor());
                    }
                    else
                    {
                        item.ForegroundColor = ColorToBrush(colorPrefs.GetDisplayFgColor());
                    }
                }
                catch (Exception ex)
                {
                    torneTec.SessionManagerGUI.UserMessages.MessageHandler.Instance.WriteExceptionToLog("Updating the color preferences failed.", ex, true);
                    // The first failure stops the loop, so the remaining rows keep their old
                    // colours.
                    break;
                }
            }
        }

    }
}
