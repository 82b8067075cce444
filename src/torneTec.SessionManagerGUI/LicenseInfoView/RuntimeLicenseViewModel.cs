/*
 * Turns each runtime license entry read from the installation sets' license files into a row for a
 * WPF view, with all rows kept in one static, shared Table. ReadToCache fills the Table from the
 * session manager. The static operations then select, activate, deactivate or remove rows, write
 * each change back through the row's file accessor, and finally refresh the RCP/HIL license file
 * clone. Availability works in two steps: ComputeAvailableDongles stores results in private
 * unbound properties, and RefreshAvailableDongles copies them to the bound properties and writes
 * an XML snapshot. Content updates and additions are queued in static lists and reach the Table
 * only when TriggerUIUpdates runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerGUI.FileAccessor;
using torneTec.SessionManagerGUI.LicenseLifeAccessor;
using torneTec.SessionManagerGUI.Utils;
using torneTec.SessionManagerGUI.OS;
using torneTec.SessionManagerGUI.UserMessages;
using torneTec.SessionManager;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;

namespace torneTec.SessionManagerGUI.LicenseInfoView
{
    public class RuntimeLicenseViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Three-state selection; rows whose value is null are skipped when the select-all state is
        /// computed.
        /// </summary>
        private bool? isSelected;
        /// <summary>
        /// Shown until RefreshAvailableDongles replaces it with "Yes", "No" or "n/a".
        /// </summary>
        private string isLicenseAvailable = "Press 'Refresh available licenses' button.";
        private string note = string.Empty;

        /// <summary>
        /// Taken from the static ID counter on construction, so each instance created in the
        /// process gets a distinct value; RefreshForRestore does not reset the counter.
        /// </summary>
        public int Id { get; private set; }
        public int ParentId { get; set; }

        #region ctors

        /// <summary>
        /// Every constructor path runs this one, so each row starts unselected with ParentId -1 and
        /// takes the next Id (post-increment, so the first row gets 0).
        /// </summary>
        public RuntimeLicenseViewModel()
        {
            ParentId = -1;
            IsSelected = false;
            Id = ID++;
        }

        /// <summary>
        /// Builds a pack URI for a PNG resource in the InstallationManager assembly, e.g. "ok"
        /// gives ".../Resources/ok.png"; the "as" cast yields null if the converter returns
        /// something other than an ImageSource.
        /// </summary>
        private static ImageSource CreateImageSource(string image)
        {
            string str = string.Format("pack://application:,,,/InstallationManager;component/Resources/{0}.png", image);
            return new ImageSourceConverter().ConvertFromString(str) as ImageSource;
        }

        /// <summary>
        /// ReadToCache passes one accessor to every item loaded from the same file, so saving
        /// through any row writes that whole file with all its items.
        /// </summary>
        internal RuntimeLicenseViewModel(IInstallationSet instSet, RuntimeLicenseFileAccessor accessor, RuntimeLicenseItem license)
            : this()
        {
            InstSet = instSet;
            Accessor = accessor;
            License = license;
        }

        /// <summary>
        /// Appends to Table without clearing it (RefreshForRestore clears it first). Returns false
        /// when any file fails to parse or an exception occurs. A parse failure only skips that
        /// file, but an exception stops all remaining sets and keeps the rows already added.
        /// </summary>
        internal static bool ReadToCache(SessionManagerInterfaces.ISessionManager sessionManager)
        {
            List<IInstallationSet> InstSetList = new List<IInstallationSet>(sessionManager.InstallationSets);
            bool retval = true;
            try
            {
                foreach (IInstallationSet instSet in InstSetList)
                {
                    List<string> licFiles = new List<string>(instSet.LicenseFilePaths);

                    // For RCP/HIL sets of version 7.2 or higher with exactly two license files, a
                    // true result from DemandClone drops the second path, so only the first file
                    // is loaded for that set.
                    if (instSet.IsRCPAndHILGreaterEqual72() && licFiles.Count == 2)
                    {
                        if (RcpHilLicenseFileCloner.Instance.DemandClone(licFiles[0], licFiles[1])) 
                        {
                            licFiles.RemoveAt(1);
                        }
                    }

                    foreach (String filePath in licFiles)
                    {
                        RuntimeLicenseFileAccessor accessor = new RuntimeLicenseFileAccessor();
                        // A failed load is logged and makes the result false, but the loop goes on
                        // with the next file.
                        if (accessor.TryLoad(filePath))
                        {
                            foreach (RuntimeLicenseItem license in accessor.RuntimeLicenseItems)
                            {
                                RuntimeLicenseViewModel vm = new RuntimeLicenseViewModel(instSet, accessor, license);
                                Table.Add(vm);
                            }
                        }
                        else
                        {
                            MessageHandler.Instance.WriteToLog(string.Format("Failed parsing runtime license: {0}", filePath), true);
                            retval = false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageHandler.Instance.WriteExceptionToLog("Failed runtime license view model to cache.", e, true);
                retval = false;
            }
            return retval;
        }

        #endregion

        #region data Members

        /// <summary>
        /// Single collection shared by every static operation and every row; being an
        /// ObservableCollection, it notifies bound views on each add and remove.
        /// </summary>
        public static ObservableCollection<RuntimeLicenseViewModel> Table
        {
            get { return table; }
        }

        /// <summary>
        /// Notifies only on a real change, so setting the same value again (as SetIsSelectedForAll
        /// may do) raises no event.
        /// </summary>
        public bool? IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        internal RuntimeLicenseItem License
        {
            get;
            private set;
        }

        internal IInstallationSet InstSet
        {
            get;
            private set;
        }

        public string InstSetCategory { get { return InstSet.Type.ToString(); } }

        /// <summary>
        /// Gives text such as "Name (C:\Root)"; SelectLicensesOfInstallation matches rows against
        /// this combined text, not the bare display name.
        /// </summary>
        public string InstSetDisplayName { get { return string.Format("{0} ({1})", InstSet.DisplayName, InstSet.RootDirectory); } }

        public string InstSetPath { get { return InstSet.RootDirectory; } }

        public string ExpirationDate
        {
            get { return License.ExpirationDate; }
        }
        /// <summary>
        /// Exposed as "Yes"/"No" text rather than bool, through BoolToString.
        /// </summary>
        public string IsExpired
        {
            get { return BoolToString(License.IsExpired); }
        }

        private static string BoolToString(bool value)
        {
            return value == true ? "Yes" : "No";
        }

        public string IsActive
        {
            get { return BoolToString(License.IsActive); }
        }

        public string LicenseID
        {
            get { return License.DongleNumber; }
        }

        /// <summary>
        /// Holds "Yes", "No", "n/a" or the initial prompt; the internal setter notifies only on a
        /// change.
        /// </summary>
        public string IsLicenseAvailable {

            get {

                return isLicenseAvailable;
            }
            internal set {
                if (isLicenseAvailable != value) {
                    isLicenseAvailable = value;
                    OnPropertyChanged("IsLicenseAvailable");
                }
            }
        }

        public string Info
        {
            get { return License.Info; }
        }

        public string LicenseName
        {
            get { return License.Name; }
        }

        public string Kind { get { return License.KindAsString; }}

        public string Type { get { return License.TypeAsString; } }

        public string Version { get { return License.TrimmedVersion; } }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Path of the file the row's shared accessor loaded.
        /// </summary>
        internal string Location { get { return Accessor.Path; } }

        internal RuntimeLicenseFileAccessor Accessor
        {
            get;
            private set;
        }

        #endregion 

        #region Methods

        /// <summary>
        /// Accepts null too, which puts every row into the undetermined state.
        /// </summary>
        internal static void SetIsSelectedForAll(bool? selectStatus)
        {
            foreach (RuntimeLicenseViewModel rlvm in Table)
            {
                rlvm.IsSelected = selectStatus;
            }
        }

        // selectStatus for selectAllCheckBox
        internal static bool? UpdateSelectAllRuntimeLic(RuntimeLicenseViewModel rtlvm, bool? oldValue, bool? newValue)
        {
            // Computes the select-all state as if rtlvm already had newValue, because the row's
            // own IsSelected may not be updated yet. A null newValue returns null at once.
            if (newValue == null)
                return null;
            // Both flags start true and each row can clear one. Once both are false the selection
            // is mixed, and the loop returns null early, e.g. one selected and one unselected row
            // give null.
            bool allAreSet = true;
            bool NoneIsSet = true;

            foreach (RuntimeLicenseViewModel rlvm in Table)
            {
                if (rlvm == rtlvm) 
                {
                    if (newValue.Value) 
                    {
                        NoneIsSet = false;
                    }
                    else 
                    {
                        allAreSet = false;
                    }

                    if (allAreSet == false && NoneIsSet == false) 
                    {
                        return null;
                    }

                    continue;
                }
                // Rows with null IsSelected affect neither flag.
                if (rlvm.IsSelected != null)
                {
                    if (rlvm.IsSelected.Value)
                    {
                        NoneIsSet = false;

                    }
                    else
                    {
                        allAreSet = false;
                    }

                    if (allAreSet == false && NoneIsSet == false) 
                    {
                        return null;
                    }
                }
            }

            // True when every counted row is selected, and also when no row was counted (empty
            // table); false when all counted rows are unselected.
            return allAreSet;
        }

        // selectStatus for selectAllCheckBox
        internal static bool? UpdateSelectAllRuntimeLic()
        {
            // Same rules as the overload above, but it reads each row's current IsSelected with no
            // override; an empty table gives true.
            bool allAreSet = true;
            bool NoneIsSet = true;

            foreach (RuntimeLicenseViewModel rlvm in Table)
            {
                if (rlvm.IsSelected == null)
                    continue;
                if (rlvm.IsSelected.Value)
                {
                    NoneIsSet = false;

                }
                else
                {
                    allAreSet = false;
                }
                if (allAreSet == false && NoneIsSet == false)
                {
                    return null;
                }
            }

            return allAreSet;
        }

        /// <summary>
        /// Collects first, because removing from Table while enumerating it would throw. Each
        /// removed row then drops its item from its accessor and saves at once, so a file holding
        /// several removed rows is saved once per row.
        /// </summary>
        internal static void RemoveSelectedLicenses()
        {
            // copy selected items from table to separate list
            List<RuntimeLicenseViewModel> RemoveList = new List<RuntimeLicenseViewModel>();
            foreach (RuntimeLicenseViewModel rlvm in Table)
            {
                if (rlvm.IsSelected == true)
                {
                    RemoveList.Add(rlvm);
                }
            }

            // remove them complete
            foreach (RuntimeLicenseViewModel rlvm in RemoveList)
            {
                Table.Remove(rlvm);

                rlvm.Accessor.RemoveItem(rlvm.License);
                rlvm.Accessor.Save();
            }

            // Runs after all saves, so the clone sees the final file contents.
            RcpHilLicenseFileCloner.Instance.UpdateRcpHilLicFileClone();
        }

        /// <summary>
        /// Same flow as RemoveSelectedLicenses, but it picks rows by License.IsExpired regardless
        /// of selection.
        /// </summary>
        internal static void RemoveExpiredLicenses()
        {
            // copy expired items from table to separate list
            List<RuntimeLicenseViewModel> RemoveList = new List<RuntimeLicenseViewModel>();
            foreach (RuntimeLicenseViewModel rlvm in Table)
            {
                if (rlvm.License.IsExpired)
                {
                    RemoveList.Add(rlvm);
                }
            }

            // remove them complete
            foreach (RuntimeLicenseViewModel rlvm in RemoveList)
            {
                Table.Remove(rlvm);

                rlvm.Accessor.RemoveItem(rlvm.License);
                rlvm.Accessor.Save();
            }

            RcpHilLicenseFileCloner.Instance.UpdateRcpHilLicFileClone();
        }

        /// <summary>
        /// Changes the flag on the item shared with the accessor and saves the whole file at once,
        /// then notifies IsActive, which reads that flag.
        /// </summary>
        internal void Activate()
        {
            License.IsActive = true;
            Accessor.Save();
            OnPropertyChanged("IsActive");
        }

        internal void DeActivate()
        {
            License.IsActive = false;
            Accessor.Save();
            OnPropertyChanged("IsActive");
        }

        /// <summary>
        /// Only rows that are selected and currently active are touched, so unchanged files are not
        /// saved; each changed row saves its file once.
        /// </summary>
        internal static void DeActivateSelectedLicenses()
        {
            // write back license file 
            foreach (RuntimeLicenseViewModel rlvm in Table)
            {
                if (rlvm.IsSelected == true && rlvm.License.IsActive)
                {
                    rlvm.DeActivate();
                }
            }

            RcpHilLicenseFileCloner.Instance.UpdateRcpHilLicFileClone();
        }

        /// <summary>
        /// Mirror of DeActivateSelectedLicenses: only selected rows that are inactive are activated
        /// and saved.
        /// </summary>
        internal static void ActivateSelectedLicenses()
        {
            // write back license file 
            foreach (RuntimeLicenseViewModel rlvm in Table)
            {
                if (rlvm.IsSelected == true && !rlvm.License.IsActive)
                {
                    rlvm.Activate();
                }
            }

            RcpHilLicenseFileCloner.Instance.UpdateRcpHilLicFileClone();
        }

        internal static bool RenewLicensesByKeyStore()
        {
            return RuntimeLicensePromoter.RenewLicensesByKeyStore(Table);
        }

        /// <summary>
        /// Merges IDs across files without duplicates, in first-seen order, e.g. files giving [1,2]
        /// and [2,3] yield [1,2,3]. The first file that fails stops the loop and returns false; the
        /// IDs gathered so far stay in licenseIDList.
        /// </summary>
        internal static bool GetContainedLicenseIDs(List<string> licenseFilePaths, out List<string> licenseIDList)
        {
            bool retval = true;
            licenseIDList = new List<string>();
            foreach (string path in licenseFilePaths)
            {
                List<string> subList;

                if (GetContainedLicenseIDs(path, out subList))
                {
                    foreach(string lic in subList)
                    {
                        if (licenseIDList.Contains(lic) == false)
                        {
                            licenseIDList.Add(lic);
                        }
                    }
                        
                }
                else
                {
                    retval = false;
                    break;
                }
            }
            

            return retval;
        }

        /// <summary>
        /// Reads from a working copy made by RuntimeLicFileCopyCreator (a .dsp, or a license.dsp
        /// unpacked from .zip/.piz), so the given file itself is not opened for loading. Only a
        /// failed TryLoad of that copy sets the result to false.
        /// </summary>
        internal static bool GetContainedLicenseIDs(string licenseFilePath, out List<string> licenseIDList)
        {
            bool retval = true;
            licenseIDList = new List<string>();

            string tempCopyPath;

            // prepare working copy
            if (RuntimeLicFileCopyCreator.PrepareWorkingCopy(licenseFilePath, out tempCopyPath))
            {
                RuntimeLicenseFileAccessor accessorNew = new RuntimeLicenseFileAccessor();

                if (accessorNew.TryLoad(tempCopyPath))
                {
                    foreach (RuntimeLicenseItem licRuntimeItem in accessorNew.RuntimeLicenseItems)
                    {
                        // IDs are the items' DongleNumber values, each kept once.
                        if (licenseIDList.Contains(licRuntimeItem.DongleNumber) == false)
                        {
                            licenseIDList.Add(licRuntimeItem.DongleNumber);
                        }
                    }
                }
                else
                {
                    retval = false;
                }
            }
            
            return retval;
        }

        internal static bool RenewLicensesByFile(string filePath)
        {
            return RuntimeLicensePromoter.RenewLicensesByFile(filePath, Table);
        }

        /// <summary>
        /// The accessor updates the file content. The row is only queued in RemoveAndAddItems;
        /// Table is not touched until TriggerUIUpdates.
        /// </summary>
        internal void UpdateContent(RuntimeLicenseItem item)
        {
            RuntimeLicenseItem itemNew = Accessor.UpdateContent(License, item);
            RemoveAndAddItems.Add(this);
        }

        /// <summary>
        /// Copies the results of the last ComputeAvailableDongles into the bound properties, then
        /// writes the snapshot. Without an earlier compute, availability shows "n/a" and Note
        /// becomes null.
        /// </summary>
        internal static void RefreshAvailableDongles()
        {
            foreach (RuntimeLicenseViewModel rlvm in Table) {
                rlvm.SyncAvailableDongles();
            }
            DumpToDisk();
        }

        /// <summary>
        /// Writes LicensingSnapshot.xml into the session manager temp folder, replacing any earlier
        /// file. The root LicenseInfos holds a Current element with a timestamp and one LicenseItem
        /// per row. Failures are logged, not thrown.
        /// </summary>
        internal static void DumpToDisk() {
            try {
                DirectoryInfo bugreportTempFolder = ApplicationState.Instance.DemandSessionManagerTempFolder();
                string tempPath = Path.Combine(bugreportTempFolder.FullName, "LicensingSnapshot.xml");
                var bugreportTempFolderFile = new FileInfo(tempPath);
                if (bugreportTempFolderFile.Exists)
                    bugreportTempFolderFile.Delete();

                XDocument xmlLicensingSnapshot = new XDocument(new XElement("LicenseInfos"));
                XElement currentElement = new XElement("Current");
                currentElement.SetAttributeValue("Timestamp", DateTime.Now);
                xmlLicensingSnapshot.Root.Add(currentElement);
                foreach (RuntimeLicenseViewModel item in Table) {
                    XElement projectElement = new XElement("LicenseItem");
                    projectElement.SetAttributeValue("LicLine", item.License.LicenseFileLine);
                    projectElement.SetAttributeValue("LicenseName", item.LicenseName);
                    projectElement.SetAttributeValue("Version", item.Version);
                    projectElement.SetAttributeValue("LicenseId", item.LicenseID);
                    projectElement.SetAttributeValue("Kind", item.Kind);
                    projectElement.SetAttributeValue("Type", item.Type);
                    projectElement.SetAttributeValue("ExpirationDate", item.ExpirationDate);
                    projectElement.SetAttributeValue("Info", item.Info);
                    projectElement.SetAttributeValue("InstSetRoot", item.InstSet.RootDirectory);
                    projectElement.SetAttributeValue("InstSetDisplayName", item.InstSet.DisplayName);
                    projectElement.SetAttributeValue("InstSetCategory", item.InstSetCategory);
                    projectElement.SetAttributeValue("IsActive", item.IsActive);
                    projectElement.SetAttributeValue("IsExpired", item.IsExpired);
                    // Reads the backing field, which holds the same text as IsLicenseAvailable.
                    projectElement.SetAttributeValue("IsAvailable", item.isLicenseAvailable);
                    projectElement.SetAttributeValue("Note", item.Note);
                    // Each item is inserted directly after Current as its sibling, so items end up
                    // in reverse Table order, e.g. rows A, B give Current, B, A.
                    currentElement.AddAfterSelf(projectElement);
                }
                var tempFullPath = Path.Combine(bugreportTempFolder.FullName, "LicensingSnapshot.xml");
                xmlLicensingSnapshot.Save(tempFullPath, SaveOptions.None);
                // Grants modify rights on the written file through SystemService.
                torneTec.SessionManagerGUI.OS.SystemService.AddModifyRightForEveryone(new FileInfo(tempFullPath));
            }
            catch (Exception e) {
                MessageHandler.Instance.WriteExceptionToLog("Failed writing licensing snapshot.", e, true);
            }
        }

        /// <summary>
        /// A null availability shows as "n/a"; the note is copied as is.
        /// </summary>
        private void SyncAvailableDongles()
        {
            if (UnboundIsLicenseAvailable.HasValue)
            {
                IsLicenseAvailable = BoolToString(UnboundIsLicenseAvailable.Value);
            }
            else
            {
                IsLicenseAvailable = "n/a";
            }
            Note = UnboundNote;
        }

        // compute availability of current model license, can later be synchronized
        // with real content model
        private bool? UnboundIsLicenseAvailable
        {
            get;
            set;
        }

        // extra note for CmActivity or error messages of FlexNet license state
        private string UnboundNote
        {
            get;
            set;
        }

        /// <summary>
        /// Resets each row's unbound result, then decides availability by license type. The Wibu
        /// accessor is initialized once for the whole pass. Results stay private until
        /// RefreshAvailableDongles copies them. The cache lives only for one call.
        /// </summary>
        internal static void ComputeAvailableDongles()
        {
            WibuLifeAccessor wibuAccessor = WibuLifeAccessor.Instance;
            wibuAccessor.Initialize(ApplicationState.Instance.SessionManager);

            // Maps a FlexNet server key "host#hostID#port", read from license.dat beside the
            // license file, to an error code. Once a server fails with cannot-connect or
            // server-down, later rows on that server are marked unavailable without a new query.
            // E.g. with three rows on one unreachable server, only the first is queried.
            Dictionary<string, int> booleanCache = new Dictionary<string,int>();

            foreach (RuntimeLicenseViewModel lic in Table)
            {
              
                lic.UnboundIsLicenseAvailable = null;
                lic.UnboundNote = string.Empty;
                switch (lic.License.Type)
                {
                    case RuntimeLicenseItem.LicenseType.FlexNet:
                        string licenseFolder = Path.GetDirectoryName(lic.Accessor.Path);
                        string flexNetLicenseFile = Path.Combine(licenseFolder, "license.dat");
                        bool omittedAttempt = false;
                        // check cached error messages
                        string host;
                        string hostID;
                        string port;
                        // Stays empty when license.dat can't be read; such rows skip the cache
                        // check and are always queried.
                        string key = "";
                        if (NetLicenseFileAccessor.Read(flexNetLicenseFile, out host, out hostID, out port)){
                            key = string.Format("{0}#{1}#{2}", host, hostID, port);

                            if (booleanCache.ContainsKey(key)) {
                                if (booleanCache[key] == FlexNetLifeAccessor.LM_CANNOT_CONNECT_LICENSE_SERVER) {
                                    lic.UnboundIsLicenseAvailable = false;
                                    lic.UnboundNote = "Omitted attempt: already detected 'Cannot connect to license server system.'" +
                                        string.Format(" Host: '{0}' HostID: '{1}' Port: '{2}'", host, hostID, port);

                                    omittedAttempt = true;
                                }
                                else if (booleanCache[key] == FlexNetLifeAccessor.LM_SERVER_DOWN) {
                                    lic.UnboundIsLicenseAvailable = false;
                                    lic.UnboundNote = "Omitted attempt: already detected 'License server machine is down or not responding.'" +
                                         string.Format(" Host: '{0}' HostID: '{1}' Port: '{2}'", host, hostID, port);

                                    omittedAttempt = true;
                                }
                            }
                        }

                        if (!omittedAttempt) {
                            FlexNetLifeAccessor flexNetLifeAccessor = new FlexNetLifeAccessor();
                            if (flexNetLifeAccessor.Initialize(lic)) {
                                lic.UnboundIsLicenseAvailable = flexNetLifeAccessor.IsAvailable();
                                // A null answer counts as unavailable, with the accessor's error
                                // text as the note.
                                if (lic.UnboundIsLicenseAvailable == null) {
                                    lic.UnboundIsLicenseAvailable = false;
                                    lic.UnboundNote = flexNetLifeAccessor.Error;
                                }

                                // cache for license server changes can avoid some exceptions
                                if (flexNetLifeAccessor.IsErrorCannotConnectLicenseServer) {
                                    // Only the first error seen for a key is kept.
                                    if (!booleanCache.ContainsKey(key)) {
                                        booleanCache[key] = FlexNetLifeAccessor.LM_CANNOT_CONNECT_LICENSE_SERVER;
                                    }
                                }
                                else if (flexNetLifeAccessor.IsErrorLicenseServerDown) {
                                    if (!booleanCache.ContainsKey(key)) {
                                        booleanCache[key] = FlexNetLifeAccessor.LM_SERVER_DOWN;
                                    }
                                }
                                // Reached only when Initialize succeeded.
                                flexNetLifeAccessor.Dispose();
                            }
                        }
                        break;
                    case RuntimeLicenseItem.LicenseType.Wibu:
                        string note;
                        // Uses the shared Wibu accessor, which returns both availability and a
                        // note.
                        lic.UnboundIsLicenseAvailable = wibuAccessor.IsAvailable(lic, out note);
                        lic.UnboundNote = note;
                        break;
                    case RuntimeLicenseItem.LicenseType.Free:
                        // Free licenses count as available without any query.
                        lic.UnboundIsLicenseAvailable = true;
                        break;
                    case RuntimeLicenseItem.LicenseType.Unknown:
                    default:
                        // Null here becomes "n/a" after SyncAvailableDongles.
                        lic.UnboundIsLicenseAvailable = null;
                        lic.UnboundNote = "Unknown license type.";
                        break;
                }
            }
        }

        /// <summary>
        /// Notifies only on a real change.
        /// </summary>
        public string Note
        {
            get { return note; }
            set
            {
                if (note != value)
                {
                    note = value;
                    OnPropertyChanged("Note");
                }
            }
        }

        /// <summary>
        /// Applies the queued changes: each updated row is removed and re-added (so it moves to the
        /// end), then new rows are appended. Both queues are cleared. Call after UpdateContent or
        /// AddContent for the changes to show.
        /// </summary>
        internal static void TriggerUIUpdates()
        {
            foreach (RuntimeLicenseViewModel rlvm in RemoveAndAddItems)
            {
                Table.Remove(rlvm);
                Table.Add(rlvm);
            }
            RemoveAndAddItems.Clear();

            foreach (RuntimeLicenseViewModel rlvm in AddItems)
            {
                Table.Add(rlvm);
            }
            AddItems.Clear();
        }

        internal static string CreateBaseline(string userAnnotation, string toolAnnotation)
        {
            LicenseBackupManager lbm = LicenseBackupManager.Instance;
            return lbm.CreateBaseline(userAnnotation, toolAnnotation);
        }

        /// <summary>
        /// name must be the combined "DisplayName (Root)" text of InstSetDisplayName.
        /// </summary>
        internal static void SelectLicensesOfInstallation(bool newValue, string name)
        {
            foreach (RuntimeLicenseViewModel rlvm in Table)
            {
                if (rlvm.InstSetDisplayName == name)
                {
                    rlvm.IsSelected = newValue;
                }
            }
        }

        #endregion

        #region Restore

        /// <summary>
        /// Clears the table, the clone state and both pending queues before reloading, so neither
        /// old rows nor queued items reach the new table.
        /// </summary>
        internal static void RefreshForRestore()
        {
            Table.Clear();
            RcpHilLicenseFileCloner.Instance.Clear();

            RemoveAndAddItems.Clear();
            AddItems.Clear();

            ReadToCache(ApplicationState.Instance.SessionManager);
        }

        public static ObservableCollection<LicenseBackupItem> LicenseBackups
        {
            // Each get asks LicenseBackupManager again.
            get { return LicenseBackupManager.Instance.GetLicenseBackupItems(); }
        }

        internal static void SyncLicenseBackupWithDisk(List<LicenseBackupItem> toBeSynchronized, List<LicenseBackupItem> toBeDeleted)
        {
            LicenseBackupManager.Instance.SyncLicenseBackupWithDisk(toBeSynchronized, toBeDeleted);
        }

        #endregion Restore

        #region renew And Add Licenses

        /// <summary>
        /// Only rows whose IsSelected is exactly true; null and false are left out.
        /// </summary>
        internal static List<RuntimeLicenseViewModel> ReportSelectedRuntimeLicenses()
        {
            List<RuntimeLicenseViewModel> list = new List<RuntimeLicenseViewModel>();
            foreach (RuntimeLicenseViewModel rlvm in Table)
            {
                if (rlvm.IsSelected == true)
                {
                    list.Add(rlvm);
                }
            }
            return list;
        }


        /// <summary>
        /// The accessor's returned item backs the new row, which is queued in AddItems and shows in
        /// Table only after TriggerUIUpdates.
        /// </summary>
        internal static RuntimeLicenseViewModel AddContent(IInstallationSet instSet, RuntimeLicenseFileAccessor accessor, RuntimeLicenseItem item)
        {
            RuntimeLicenseItem itemNew = accessor.AddContent(item);
            RuntimeLicenseViewModel rlvm = new RuntimeLicenseViewModel(instSet, accessor, itemNew);
            AddItems.Add(rlvm);
            return rlvm;
        }

        internal static bool PromoteAndAddLicenses(List<string> selectedLicenseIDs, List<IInstallationSet> selectedInstallationSets, List<string> licenseFiles, RenewAndAddStrategy strategy)
        {
            return RuntimeLicenseAdder.RenewAndAddLicenses(selectedLicenseIDs, selectedInstallationSets, licenseFiles, strategy, Table);
        }


        #endregion renew And Add Licenses

        #region Private

        internal enum RenewAndAddStrategy
        {
            Initial, 
            Unknown, 
            ForceAddAll,
            AddAccordingInstalledLicense
        }

        /// <summary>
        /// Source of each row's Id; never reset.
        /// </summary>
        private static int ID = 0;
        private static ObservableCollection<RuntimeLicenseViewModel> table = new ObservableCollection<RuntimeLicenseViewModel>();
        /// <summary>
        /// Rows updated by UpdateContent, waiting for TriggerUIUpdates to re-add them to Table.
        /// </summary>
        private static List<RuntimeLicenseViewModel> RemoveAndAddItems = new List<RuntimeLicenseViewModel>();
        /// <summary>
        /// New rows from AddContent, waiting for TriggerUIUpdates to append them to Table.
        /// </summary>
        private static List<RuntimeLicenseViewModel> AddItems = new List<RuntimeLicenseViewModel>();

        #endregion private
    }
}
