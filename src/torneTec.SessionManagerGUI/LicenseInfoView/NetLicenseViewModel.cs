/*
 * Builds one row of network license server settings per installation set and keeps all rows in the
 * static Table. ReadToCache creates each row and calls Init. Init asks UsesNetworkLicenses, whose
 * answer is cached after the first call, whether any of the set's runtime license files holds
 * network licenses. If so, it makes sure a license.dat sits beside each license file and reads
 * server name and port from the first one. Rows without network licenses, or with an unreadable
 * license.dat, become read-only and show placeholder text. The static helpers keep a tri-state
 * select-all value in step with the rows, and SetLicServerAndPortForSelected writes new values
 * into every license.dat of each ticked row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using torneTec.SessionManagerGUI.FileAccessor;
using torneTec.SessionManagerGUI.UserMessages;
using torneTec.SessionManagerInterfaces;

namespace torneTec.SessionManagerGUI.LicenseInfoView
{
    public class NetLicenseViewModel : INotifyPropertyChanged
    {
        private IInstallationSet installationset = null;
        /// <summary>
        /// null marks a row that cannot be ticked; UpdateSelectAllNetLic skips such rows when it
        /// works out the select-all value.
        /// </summary>
        private bool? isSelected = false;
        private string licenseServerName = string.Empty;
        private string licenseServerPort = string.Empty;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Full paths of the license.dat files collected by Init. SaveChangesToDisk writes to all
        /// of them, but Init reads only the first.
        /// </summary>
        private List<string> licPaths = new List<string>();

        /// <summary>
        /// null until UsesNetworkLicenses first runs; after that it holds that method's answer, and
        /// the files are not scanned again.
        /// </summary>
        private bool? usesNetworkLicenses;

        /// <summary>
        /// Private, so rows are created only through ReadToCache, which calls Init on each new row.
        /// </summary>
        private NetLicenseViewModel(IInstallationSet installationset)
        {
            this.installationset = installationset;
            IsReadOnly = false;
            IsNetworkLicense = false;
            usesNetworkLicenses = null;
        }

        public bool Init()
        {
            // This local shadows the licPaths field: it lists the runtime license files, while
            // this.licPaths collects the derived license.dat paths.
            IEnumerable<string> licPaths = installationset.LicenseFilePaths;
            if (UsesNetworkLicenses())
            {
                try
                {
                    foreach (string licPath in licPaths)
                    {
                        // Keeps the folder and swaps the file name, e.g. "C:\Inst\lic\rt.lic"
                        // becomes "C:\Inst\lic\license.dat".
                        string licPathAdapted = Path.GetDirectoryName(licPath);//convert paths to directory
                        licPathAdapted = Path.Combine(licPathAdapted, "license.dat");// add licensefilename
                        if (File.Exists(licPathAdapted))
                        {
                            string dummy = string.Empty;
                            string dongleMachine;
                            string dongleUsbPort;
                            // A license.dat that fails to parse is overwritten with an empty
                            // server name and port.
                            if (!NetLicenseFileAccessor.Read(licPathAdapted, out dongleMachine, out dummy, out dongleUsbPort))
                            {//erase the existing file
                                MessageHandler.Instance.WriteToLog(string.Format("License.dat syntax error - erasing old - creating empty new: {0}", licPathAdapted), true);
                                NetLicenseFileAccessor.Write(licPathAdapted, string.Empty, string.Empty);
                            }
                        }
                        else
                        {
                            MessageHandler.Instance.WriteToLog(string.Format("Create empty license.dat: {0}", licPathAdapted), false);
                            NetLicenseFileAccessor.Write(licPathAdapted, string.Empty, string.Empty);//create an empty file
                        }
                        // The path is recorded whether the file was valid, rewritten or newly
                        // created. If a Write throws, the loop ends there and later paths are not
                        // recorded.
                        this.licPaths.Add(licPathAdapted);//the option license.dat should now be existing
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are only logged; Init carries on and still returns true.
                    MessageHandler.Instance.WriteExceptionToLog(string.Format("Failed to read network licenses for installation set: {0},{1}",
                        installationset.DisplayName, installationset.RootDirectory), ex, true);
                }
            }

            // Served from the cached answer, so the license files are not loaded a second time.
            if (!UsesNetworkLicenses())
            {//set view model to read only with multi selection
                IsSelected = null;
                IsNetworkLicense = false;
                IsReadOnly = true;
                LicenseServerName = "#####";//Symbols that indicate no netowrk licenses
                LicenseServerPort = "#####";//Symbols that indicate no netowrk licenses
            }
            else
            {//set view model to editable with multi seletion
                string dummy = string.Empty;
                string dongleMachine;
                string dongleUsbPort;
                // Only the first license.dat decides what the row shows, even when the set has
                // several.
                if (!NetLicenseFileAccessor.Read(this.licPaths[0], out dongleMachine, out dummy, out dongleUsbPort))
                {//set view model to read only with multi selection
                    IsSelected = null;
                    IsNetworkLicense = true;
                    IsReadOnly = true;
                    LicenseServerName = "-----";//Symbols that indicate file not found or syntae error.
                    LicenseServerPort = "-----";//Symbols that indicate file not found or syntae error
                }
                else
                {
                    // Editable row: it starts unticked and shows the server and port read from the
                    // file.
                    IsSelected = false;
                    IsNetworkLicense = true;
                    IsReadOnly = false;
                    LicenseServerName = dongleMachine;
                    LicenseServerPort = dongleUsbPort;
                }
            }

            // Always true, so the success value from ReadToCache does not reflect logged read
            // errors.
            return true;
        }

        private bool UsesNetworkLicenses()
        {
            if (!usesNetworkLicenses.HasValue)
            {
                // Stays false if no file loads or none of the loaded files contains network
                // licenses.
                usesNetworkLicenses = false;
                IEnumerable<string> licPaths = installationset.LicenseFilePaths;
                bool abortTheGathering = false;
                foreach (string licensePath in licPaths)
                {
                    RuntimeLicenseFileAccessor rlfa = new RuntimeLicenseFileAccessor();
                    // Files that fail to load are skipped, and the search moves on to the next
                    // path.
                    if (rlfa.TryLoad(licensePath))
                    {
                        if (rlfa.ContainsNetworkLicenses())
                        {
                            usesNetworkLicenses = true;
                            // Stops at the first file with network licenses; later files are not
                            // loaded.
                            break;
                        }
                    }
                    if (abortTheGathering)
                    {
                        break;
                    }
                }
            }

            return usesNetworkLicenses.Value;
        }

        #region static data handling
        /// <summary>
        /// Static and shared by all callers. ReadToCache only appends, so Clear must run before a
        /// reload or every row appears twice.
        /// </summary>
        static ObservableCollection<NetLicenseViewModel> table = new ObservableCollection<NetLicenseViewModel>();

        public static ObservableCollection<NetLicenseViewModel> Table { get { return table; } }

        public static void Clear()
        {
            table.Clear();
        }

        internal static bool ReadToCache(ISessionManager sessionManager)
        {
            List<IInstallationSet> installationSets = new List<IInstallationSet>(sessionManager.InstallationSets);
            bool success = true;
            foreach (IInstallationSet installationSet in installationSets)
            {
                NetLicenseViewModel nlvm = new NetLicenseViewModel(installationSet);
                // Combined with &=, so every set gets a row even after an earlier Init fails.
                success &= nlvm.Init();
                table.Add(nlvm);
            }
            return success;
        }

        public static void UpdateNetLicViewModel(bool? selectAll)
        {
            // An indeterminate (null) select-all leaves the rows alone. Otherwise every row with
            // IsNetworkLicense true is ticked or unticked, including read-only rows.
            if (!selectAll.HasValue) { return; }
            foreach (var model in table)
            {
                if (model.IsNetworkLicense)
                {
                    model.IsSelected = selectAll;
                }
            }
        }

        /// <summary>
        /// Works out the select-all value for when model switches to newVal, using newVal for model
        /// instead of its current IsSelected: true if all counted rows are ticked, false if none
        /// are, null if mixed. Example: two other rows are true and newVal is false, so both flags
        /// clear and the result is null.
        /// </summary>
        public static bool? UpdateSelectAllNetLic(NetLicenseViewModel model, bool? oldVal, bool? newVal)
        {
            // oldVal is not read; a null newVal always gives an indeterminate result.
            if (!newVal.HasValue) return null;
            bool flagAllnewValTrue = true;
            bool flagAllnewValFalse = true;
            foreach (var item in table)
            {
                if (item.IsNetworkLicense)
                {
                    if (item == model)
                    {
                        if (newVal.Value == true)
                        {
                            flagAllnewValFalse = false;//at least one true guaranteed
                        }
                        else
                        {
                            flagAllnewValTrue = false;//at least one false guaranteed
                        }
                    }
                    else 
                    {
                        if (!item.IsSelected.HasValue)
                        {
                            //for dongle models cannot be selected.
                            continue;
                        }
                        if (item.IsSelected.Value == true)
                        {
                            flagAllnewValFalse = false;//at least one true guaranteed
                        }
                        else
                        {
                            flagAllnewValTrue = false;//at least one false guaranteed
                        }
                    }
                    // Returns as soon as the rows are known to be mixed, since no later row can
                    // change that.
                    if (!flagAllnewValTrue && !flagAllnewValFalse)
                    {
                        return null; 
                    }
                }
            }
            // With no network-license rows at all, both flags stay true and the result is true.
            return new bool?(flagAllnewValTrue) ;
        }
        #endregion

        public string InstallationName
        {
            get { return installationset.DisplayName; }
        }


        public bool? IsSelected
        {
            get { return isSelected; }
            set
            {
                // PropertyChanged is raised only on a real change, so setting the same value again
                // does not fire bindings.
                if (value != isSelected)
                {
                    isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        public string InstallationRoot
        {
            get { return installationset.RootDirectory; }
        }


        public string LicenseServerName
        {
            get { return licenseServerName; }
            set
            {
                if (value != licenseServerName)
                {
                    licenseServerName = value;
                    OnPropertyChanged("LicenseServerName");
                }
            }
        }
        public string LicenseServerPort
        {
            set
            {
                if (value != licenseServerPort)
                {
                    licenseServerPort = value;
                    OnPropertyChanged("LicenseServerPort");
                }
            }
            get { return licenseServerPort; }
        }

        /// <summary>
        /// Plain auto-properties without change notification: they are set in Init before the row
        /// is added to Table, and later changes are not signalled.
        /// </summary>
        public bool IsReadOnly { get; set; }
        public bool IsNetworkLicense { get; set; }

        public string ToolTip
        {
            get
            {
                // Follows the cached UsesNetworkLicenses answer, so the tooltip matches the
                // read-only state that Init chose.
                if (UsesNetworkLicenses())
                {
                    return "Enter the license servers name and port here. To edit multiple installations "
                        +"at one time select the installations first.";
                }
                else
                {
                    return
                        "License server settings cannot be edited for this installation. "
                        +"Possible reasons are e.g. that network licenses are not available "
                        +"(have not been installed) for this installation set or (network) licenses are not required at all.";
                }
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this,
                                new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Writes the same name and port into every license.dat recorded for the row. A failed
        /// write is logged, and the loop still tries the remaining paths.
        /// </summary>
        internal static void SaveChangesToDisk(NetLicenseViewModel nlvm)
        {
            string serverName = nlvm.LicenseServerName;
            string serverPort = nlvm.LicenseServerPort;
            foreach (var path in nlvm.licPaths)
            {
                if (!NetLicenseFileAccessor.Write(path, serverName, serverPort))
                {
                    MessageHandler.Instance.WriteToLog(string.Format("Failed writing license.dat: {0}, {1}, {2}",
                        path, serverName, serverPort),
                        true);
                }
            }
        }

        internal static void SetLicServerAndPortForSelected(string serverName, string serverPort)
        {
            foreach (var item in table)
            {
                // Compares with true, so unticked rows and rows with null are skipped. Each ticked
                // row is written to disk right away.
                if (item.IsSelected == true)
                {
                    item.LicenseServerName = serverName;
                    item.LicenseServerPort = serverPort;
                    SaveChangesToDisk(item);
                }
            }
        }
    }
}
