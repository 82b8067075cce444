using System;
using System.Collections.Generic;
#pragma warning disable 1591
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Data;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using torneTec.SessionManager;
using torneTec.SessionManagerGUI.LicenseInfoView.LicenseBorrowing;
using torneTec.SessionManagerGUI.LicenseKeyStore;
using torneTec.SessionManagerGUI.Mail;
using torneTec.SessionManagerGUI.OS;
using torneTec.SessionManagerGUI.LicenseBorrowing;
using torneTec.SessionManagerGUI.UserMessages;
using torneTec.SessionManagerGUI.Validator;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerGUI.Utils;
using Microsoft.Win32;
using ValidationEventArgs = System.Windows.Controls.Validation;

namespace torneTec.SessionManagerGUI.LicenseInfoView
{
    /// <summary>
    /// Interaction logic for LicenseInfoView.xaml
    /// </summary>
    public partial class LicenseInfoView : UserControl, IUpdateView, INotifyPropertyChanged
    {
        /// <summary>
        /// Kept only so it can be handed to the renew-and-add configuration dialogs; no other code
        /// in this class reads it. It is set once in the constructor and never replaced.
        /// </summary>
        private ISessionManager sessionManager;

        /// <summary>
        /// Backing field for LicenseBorrowingAdminMode. Its value is passed to
        /// BorrowableLicenseViewModel whenever borrowable data is prepared, refreshed or switched
        /// between modes, so those rows are built for whichever mode is active at that moment. It
        /// starts false, so the control opens in user mode.
        /// </summary>
        private bool licenseBorrowingAdminMode;

        /// <summary>
        /// Backing fields for the header check boxes of the runtime, network, borrowable and
        /// keystore grids. Each one has three states: true, false, or null for a mixed selection.
        /// They start false and are changed only through their properties, so each change raises
        /// PropertyChanged for the bound header box.
        /// </summary>
        Nullable<bool> selectAllRuntimeLic = false;
        Nullable<bool> selectAllNetLic = false;
        Nullable<bool> selectAllBorrowableLic = false;
        Nullable<bool> selectAllKeyDisk = false;

        /// <summary>
        /// One-shot flags for the automatic first load of the borrowing tabs. Each is set to true
        /// after its first focus and never reset, so within one instance of this control each
        /// automatic load is offered at most once. Later loads come from the refresh buttons.
        /// </summary>
        private bool licBorStartupRetrieveDataDone = false;
        private bool localBorrowStateRefreshDataDone = false;
        private bool serverStateRefreshDataDone = false;
        /// <summary>
        /// Dirty flags for the two cached borrowing tables. They start true so the first refresh
        /// really reads data. Borrow, return, reinitialization, saved admin settings and the
        /// refresh buttons set them. Only a successful reload clears them, so a failed or cancelled
        /// load leaves them dirty.
        /// </summary>
        private bool isDataLocalBorrowStateDirty = true;
        private bool isDataServerStateDirty = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseInfoView"/> class.
        /// </summary>
        /// <param name="sessionManager">The session manager.</param>
        public LicenseInfoView(ISessionManager sessionManager)
        {
            this.sessionManager = sessionManager;
            // Each table property is assigned before InitializeComponent runs, so bindings that
            // XAML creates during that call find their sources already set and not null. The
            // tables are owned as statics by the view model classes; this control only refers to
            // them.
            KeyTable = InstallationKeyInfo.Table;
            RuntimeTable = RuntimeLicenseInfo.Table;
            KeyDiskTable = KeyDiskViewModel.Table;
            RuntimeLicenseTable = RuntimeLicenseViewModel.Table;
            NetworkLicenseTable = NetLicenseViewModel.Table;
            BorrowableLicenseTable = BorrowableLicenseViewModel.Table;
            FNLServerUsageTable = FNLServerUsageInfoViewModel.Table;
            LocalBorrowUsageTable = LocalBorrowInfoViewModel.Table;
            MacAddressTable = MacAddressViewModel.Table;
            DongleTable = DongleViewModel.Table;
            // Admin mode and the header states start off. SelectAllNetLic and
            // LicenseBorrowingAdminMode already hold false here, so their setters raise no
            // PropertyChanged. The runtime and borrowable tables are shared statics, and their row
            // selection is cleared here so the control opens with nothing checked.
            LicenseBorrowingAdminMode = false;
            SelectAllNetLic = false;
            RuntimeLicenseViewModel.SetIsSelectedForAll(false);
            BorrowableLicenseViewModel.SetIsSelectedForAllSelectable(false);
            // BorrowConfig is created once and has a private setter, so every borrowing handler
            // below reads and saves configuration through this one instance.
            BorrowConfig = new BorrowConfigurationInfoViewModel();
            
            // The named controls used by the handlers are created by this call, so none of them
            // can be used earlier in the constructor.
            this.InitializeComponent();
        }
        #region IUpdateView Members

        /// <summary>
        /// The table properties below give XAML bindings access to the static view model tables.
        /// They raise no PropertyChanged, so a binding reads each value once; a different
        /// collection assigned later would not reach bindings that already read the old one.
        /// </summary>
        public ObservableCollection<DongleViewModel> DongleTable { get; set; }
        public ObservableCollection<InstallationKeyInfo> KeyTable { get; set; }
        public ObservableCollection<RuntimeLicenseInfo> RuntimeTable { get; set; }
        public ObservableCollection<ConfigurationInfo> ConfigurationInfos { get; set; }
        public BorrowConfigurationInfoViewModel BorrowConfig { get; private set; }
        public ObservableCollection<KeyDiskViewModel> KeyDiskTable{ get; set; }

        public ObservableCollection<RuntimeLicenseViewModel> RuntimeLicenseTable { get; set; }

        public ObservableCollection<NetLicenseViewModel> NetworkLicenseTable { get; set; }
        public ObservableCollection<BorrowableLicenseViewModel> BorrowableLicenseTable { get; set; }

        public ObservableCollection<FNLServerUsageInfoViewModel> FNLServerUsageTable { get; private set; }
        public ObservableCollection<LocalBorrowInfoViewModel> LocalBorrowUsageTable { get; private set; }

        public ObservableCollection<MacAddressViewModel> MacAddressTable { get; set; }

        public void Update()
        {
        }
        #endregion
        /// <summary>
        /// When force is false, the user must confirm first because the server query may take a
        /// while. Nothing happens unless the host is configured for license borrowing.
        /// </summary>
        private void RetrieveDataFromLicenseBorrowingServer(bool force)
        {
            bool proceed = false;
            // The same text appears in the progress overlay while the worker runs, so the user can
            // see what the wait is for.
            string description = "Reading licenses from the license borrowing server ...";
            if (force)
            {
                proceed = true;
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Retrieving information from the license borrowing server may be time consuming.");
                sb.AppendLine();
                sb.AppendLine();
                sb.AppendLine("Press Ok to proceed or Cancel to abort.");
                MessageBoxResult confirmationResult = MessageHandler.Instance.WriteToLogAndDisplay(sb.ToString(), Properties.Resources.IM_CaptionInstallationManager,
                    MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, false);
                // Only an explicit OK goes ahead. Cancel, or closing the box, leaves proceed false
                // and the server is not contacted.
                proceed = (confirmationResult == MessageBoxResult.OK);
            }

            if (proceed)
            {
                if (ApplicationState.Instance.IsConfiguredForLicenseBorrowing())
                {

                    // This try covers only starting the work on the UI thread: locking the tabs,
                    // showing the overlay and launching the worker. Code in the DoWork delegate
                    // runs later on another thread, which is why that delegate has its own try
                    // block.
                    try
                    {
                        bool success = false;
                        // PrepareForUpdate runs on the worker thread. success is read only in the
                        // completion handler, which runs after the work has finished, so reading
                        // it there is ordered.
                        DoWorkAsyncronously(delegate (object senderL, DoWorkEventArgs args)
                        {
                            try
                            {
                                success = BorrowableLicenseViewModel.PrepareForUpdate(LicenseBorrowingAdminMode);
                                MessageHandler.Instance.WriteToLog("License Borrowing successfully initialized.");
                            }
                            catch (Exception ex)
                            {
                                // The exception is logged and swallowed, so success stays false
                                // and the completion handler marks the server unavailable.
                                MessageHandler.Instance.WriteExceptionToLog("The initialization of license borrowing failed.", ex, true);
                            }
                        }, description, delegate (object senderL, RunWorkerCompletedEventArgs args)
                        {
                            // The overlay is stopped before the message box below appears. The
                            // wait cursor override is therefore already cleared, and the control
                            // enabled again, while the modal box is open. The tabs are unlocked in
                            // the same step.
                            StopProgressBar();
                            ApplicationState.Instance.MainWindowViewModel.SetTabAccessibilityForAsyncLicenseActions(true);

                            // The availability indicator follows the result of this query only. It
                            // stays "unknown" until the first query runs.
                            if (success)
                            {
                                SetLicBServerAvailable();
                            }
                            else
                            {
                                SetLicBServerUnAvailable();
                            }
                            // UpdateView runs on the UI thread in the completion handler because
                            // it touches bound collections.
                            BorrowableLicenseViewModel.UpdateView();

                            string msg = "Reading licenses from the license borrowing server completed.";
                            NotifyUserActionCompleted(msg);
                            treeListControlKeyDisk.RefreshData();
                        });
                    }
                    catch (Exception ex)
                    {
                        string m = "Reading licenses from the license borrowing server failed.";
                        MessageHandler.Instance.WriteExceptionToLog(m, ex, false);
                        NotifyUserActionCompleted(m);
                    }
                }
            }
        }

        #region UI Events

        /// <summary>
        /// After construction, only LicBorAdminLogin and the logout handler change this. The
        /// equality check keeps a repeated login or logout from raising PropertyChanged a second
        /// time.
        /// </summary>
        public bool LicenseBorrowingAdminMode
        {
            get { return licenseBorrowingAdminMode; }
            private set
            {
                if (value != licenseBorrowingAdminMode)
                {
                    licenseBorrowingAdminMode = value;
                    OnPropertyChanged("LicenseBorrowingAdminMode");
                }
            }
        }

        /// <summary>
        /// Adds license or key files chosen by the user to the keystore. The dialog runs on the UI
        /// thread and the files are added on a worker. Each new item is pushed to the tree on the
        /// UI thread, and the completion handler ends the overlay and redraws the tree.
        /// </summary>
        private void buttonAddFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Filter = Properties.Resources.Lic_LicenseFilesFilter;
            fileDialog.Multiselect = true;
            // The dialog opens in the folder remembered for this action. Each file dialog in this
            // class keeps its own setting, and that setting is saved right after the dialog
            // closes, whether the user confirmed or not.
            fileDialog.InitialDirectory = MruPathAccessor.GetLastDirectory(Properties.Settings.Default.LastKeyStoreAddFile);
            Nullable<bool> isCanceled = fileDialog.ShowDialog();
            // The last directory is stored before the result is checked. StoreLastDirectory
            // receives the dialog result and decides what to keep.
            Properties.Settings.Default.LastKeyStoreAddFile = MruPathAccessor.StoreLastDirectory(isCanceled, Properties.Settings.Default.LastKeyStoreAddFile, fileDialog.FileName);
            Properties.Settings.Default.Save();

            // ShowDialog returns true only when the user confirmed the dialog. False or null means
            // it was dismissed, and nothing is done.
            if (isCanceled == true)
            {
                try
                {
                    DoWorkAsyncronously(delegate (object senderL, DoWorkEventArgs args)
                    {
                        // Files are added in the order the dialog returns them. An exception from
                        // one file ends the DoWork delegate, so the files after it are not added.
                        foreach (string fname in fileDialog.FileNames)
                        {
                            MessageHandler.Instance.WriteToLog(string.Format("Adding file '{0}'", fname));
                            AddToKeyStoreAndDisplay(fname);
                        }
                    }, "Adding file(s) to Keystore...", delegate (object senderL, RunWorkerCompletedEventArgs args)
                    {
                        StopProgressBar();
                        ApplicationState.Instance.MainWindowViewModel.SetTabAccessibilityForAsyncLicenseActions(true);
                        var msg = "Adding file(s) to Keystore completed.";
                        NotifyUserActionCompleted(msg);
                        treeListControlKeyDisk.RefreshData();
                    });
                }
                catch (Exception ex)
                {
                    string m = "Adding file(s) to Keystore failed.";
                    MessageHandler.Instance.WriteExceptionToLog(m, ex, false);
                    NotifyUserActionCompleted(m);
                }

            }
        }

        /// <summary>
        /// Adds one file to the keystore and shows it in the tree if the store did not already hold
        /// it. It is called on the worker thread from buttonAddFile_Click, once for each file
        /// picked.
        /// </summary>
        private void AddToKeyStoreAndDisplay(string fileName)
        {
            bool alreadyExists;
            string id = KeyStore.Instance.Add(fileName, out alreadyExists);
            // A file already in the keystore is not shown a second time. The store reports
            // duplicates through alreadyExists.
            if (!alreadyExists)
            {

                // The store returns the id of the entry it just added, and the entry is fetched by
                // that id on the worker. Only the tree change below is sent to the UI thread.
                KeyStoreItem item = KeyStore.Instance.GetById(id);
                // AddToKeyStoreAndDisplay runs on the worker thread, but KeyDiskViewModel.Add
                // changes a bound collection. The change is therefore sent to the UI thread
                // through the dispatcher, and Invoke waits until it is done.
                treeListControlKeyDisk.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                () =>
                {
                    KeyDiskViewModel.Add(item);
                }));
            }
        }

        /// <summary>
        /// Shows a result message with the common caption, an OK button and an information icon,
        /// and writes it to the log in the same call. All finish and failure reports of the
        /// asynchronous actions use it.
        /// </summary>
        private void NotifyUserActionCompleted(string msg)
        {
            MessageHandler.Instance.WriteToLogAndDisplay(msg, Properties.Resources.IM_CaptionInstallationManager,
               MessageBoxButton.OK, MessageBoxImage.Asterisk, false);
        }

        /// <summary>
        /// Every asynchronous action goes through this method. Tabs are locked and the progress
        /// overlay is shown before the worker starts. Each completion handler must call
        /// StopProgressBar and re-enable tab access, or the UI stays disabled.
        /// </summary>
        private void DoWorkAsyncronously(DoWorkEventHandler doWork, string workDescription,
            RunWorkerCompletedEventHandler runWorkerCompleted)
        {
            ApplicationState.Instance.MainWindowViewModel.SetTabAccessibilityForAsyncLicenseActions(false);
            StartProgressBar(workDescription);

            // A BackgroundWorker started from the UI thread raises RunWorkerCompleted back on the
            // UI thread. That is why completion handlers can touch controls directly.
            BackgroundWorker backgroundProcess = new BackgroundWorker();
            backgroundProcess.WorkerReportsProgress = true;
            backgroundProcess.DoWork += doWork;
            backgroundProcess.RunWorkerCompleted += runWorkerCompleted;
            // RunWorkerAsync returns at once, so the calling handler finishes and the UI thread
            // keeps processing while DoWork runs. A new worker is created for each action, so
            // handlers from one action are never attached to another.
            backgroundProcess.RunWorkerAsync();
        }

        /// <summary>
        /// Disabling the whole control, together with the half-transparent overlay at ZIndex 10,
        /// blocks input while work runs. The wait cursor is set globally through
        /// Mouse.OverrideCursor and must be reset to null afterwards.
        /// </summary>
        private void StartProgressBar(string actionDescription)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            this.IsEnabled = false;

#pragma warning disable CA1065, CA1416 // not relevant, usercontrol never used without window
            textBlockActionDescription.Text = actionDescription;

            // gridShowProgress is the overlay that shows the description set just above. Its
            // visibility is switched rather than the element removed, so StopProgressBar can hide
            // it again.
            gridShowProgress.Visibility = Visibility.Visible;
#pragma warning restore CA1416, CA1065
        }

        /// <summary>
        /// Undoes StartProgressBar step by step in reverse order. Every caller in this class is a
        /// RunWorkerCompleted handler, which runs on the UI thread, so the controls can be touched
        /// directly here.
        /// </summary>
        private void StopProgressBar()
        {
#pragma warning disable CA1065, CA1416 // not relevant, usercontrol never used without window
            textBlockActionDescription.Text = "";

            gridShowProgress.Visibility = Visibility.Collapsed;
#pragma warning restore CA1416, CA1065

            // The control is enabled again before the cursor is released, so a click cannot land
            // on a still-disabled control.
            this.IsEnabled = true;

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Writes the whole keystore to one file the user chooses. The export runs on the worker,
        /// and the completion handler shows the result without rebuilding or refreshing the tree.
        /// </summary>
        private void buttonExportKeystore_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog fileDialog = new SaveFileDialog();
            fileDialog.Filter = Properties.Resources.Lic_KeystoreFilesFilter;
            fileDialog.InitialDirectory = MruPathAccessor.GetLastDirectory(Properties.Settings.Default.LastKeyStoreExportPath);
            fileDialog.CheckPathExists = true;
            Nullable<bool> isCanceled = fileDialog.ShowDialog();
            Properties.Settings.Default.LastKeyStoreExportPath = MruPathAccessor.StoreLastDirectory(isCanceled, Properties.Settings.Default.LastKeyStoreExportPath, fileDialog.FileName);
            Properties.Settings.Default.Save();

            if (isCanceled == true)
            {
                try
                {
                    DoWorkAsyncronously(delegate (object senderL, DoWorkEventArgs args)
                    {
                        MessageHandler.Instance.WriteToLog(string.Format("Exporting keystore to '{0}'", fileDialog.FileName));
                        KeyStore.Instance.Export(fileDialog.FileName);
                    }, "Exporting Keystore...", delegate (object senderL, RunWorkerCompletedEventArgs args)
                    {
                        StopProgressBar();
                        ApplicationState.Instance.MainWindowViewModel.SetTabAccessibilityForAsyncLicenseActions(true);
                        var msg = "Exporting Keystore completed.";
                        NotifyUserActionCompleted(msg);
                    });
                }
                catch (Exception ex)
                {
                    string m = "Exporting Keystore failed.";
                    MessageHandler.Instance.WriteExceptionToLog(m, ex, true);
                    NotifyUserActionCompleted(m);
                }
            }
        }

        /// <summary>
        /// Replaces the whole keystore with the content of one chosen file. The steps follow a
        /// fixed order: the tree is emptied on the UI thread, the store is replaced on the worker,
        /// and the cache is read back and the tree rebuilt in the completion handler.
        /// </summary>
        private void buttonImportKeystore_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.InitialDirectory = MruPathAccessor.GetLastDirectory(Properties.Settings.Default.LastKeyStoreImportPath);
            fileDialog.Filter = Properties.Resources.Lic_KeystoreFilesFilter;
            fileDialog.Multiselect = false;
            fileDialog.CheckFileExists = true;
            fileDialog.CheckPathExists = true;
            Nullable<bool> isCanceled = fileDialog.ShowDialog();
            Properties.Settings.Default.LastKeyStoreImportPath = MruPathAccessor.StoreLastDirectory(isCanceled, Properties.Settings.Default.LastKeyStoreImportPath, fileDialog.FileName);
            Properties.Settings.Default.Save();

            if (isCanceled == true)
            {
                try
                {
                    // success starts true and is combined with each replace result on the worker.
                    // It can be set to false again later if reading the cache fails.
                    bool success = true;
                    // The tree view is emptied on the UI thread before the worker starts, because
                    // the import replaces the whole keystore.
                    RemoveAllKeyDiskItems();

                    DoWorkAsyncronously(delegate (object senderL, DoWorkEventArgs args)
                    {
                        // Multiselect is off, so FileNames holds a single entry once the dialog is
                        // confirmed and this loop runs once. FileName is that same entry.
                        foreach (string fileName in fileDialog.FileNames)
                        {
                            MessageHandler.Instance.WriteToLog(string.Format("Importing keystore to '{0}'", fileDialog.FileName));
                            // success is combined with &= so a single failed replace makes the
                            // whole import fail.
                            success &= KeyStore.Instance.ImportReplaceKeyStore(fileDialog.FileName);
                        }
                    }, "Importing Keystore...", delegate (object senderL, RunWorkerCompletedEventArgs args)
                    {
                        // The cache is read back and the view rebuilt in the completion handler,
                        // on the UI thread. If reading the cache fails, the import is reported as
                        // failed even if every replace step succeeded.
                        if (KeyStore.Instance.ReadKeystoreToCache())
                        {
                            // The tree is filled from the cache just read, and each item is added
                            // through KeyDiskViewModel.Add on the UI thread.
                            IList<KeyStoreItem> items = KeyStore.Instance.Items;
                            foreach (KeyStoreItem item in items)
                            {
                                KeyDiskViewModel.Add(item);
                            }
                        }
                        else
                        {
                            success = false;
                        }

                        // The default sort and collapsed nodes are restored after the tree is
                        // rebuilt so the fresh tree starts in a known layout.
                        ResetKeyDiskViewToDefault();
                        treeListViewKeyDisk.CollapseAllNodes();
                        treeListControlKeyDisk.RefreshData();
                        StopProgressBar();

                        ApplicationState.Instance.MainWindowViewModel.SetTabAccessibilityForAsyncLicenseActions(true);
                        if (success)
                        {
                            var msg = "Importing Keystore completed.";
                            NotifyUserActionCompleted(msg);
                        }
                        else
                        {
                            var msg = "Importing Keystore failed.";
                            NotifyUserActionCompleted(msg);
                        }
                    });
                }
                catch (Exception ex)
                {
                    string m = "Importing Keystore failed.";
                    MessageHandler.Instance.WriteExceptionToLog(m, ex, true);
                    NotifyUserActionCompleted(m);
                }
            }
        }

        /// <summary>
        /// Builds one packed key disk file from the keystore tree. Up to two confirmations come
        /// first, one for files found to be standalone and one for the collected autogeneration
        /// names. Declining either ends the handler before the save dialog appears.
        /// </summary>
        private void buttonMerge_Click(object sender, RoutedEventArgs e)
        {
            int sameFileNames;
            List<string> packedstandaloneLicenseFiles;
            List<string> packedStandaloneKeyFiles;
            List<string> autogenerationNames;

            // The lists describe the tree at the moment of the click, before any dialog is shown.
            // Their counts decide which of the two confirmations below appear.
            KeyDiskViewModel.CollectInformationAboutMergedKeyDisk(out sameFileNames, out autogenerationNames, out packedstandaloneLicenseFiles, out packedStandaloneKeyFiles);

            // Both lists are sorted so the confirmation text is stable and easy to scan.
            if (packedstandaloneLicenseFiles.Count > 0 || packedStandaloneKeyFiles.Count > 0)
            {
                packedstandaloneLicenseFiles.Sort();
                packedStandaloneKeyFiles.Sort();

                var sb = new StringBuilder();
                

                if (packedstandaloneLicenseFiles.Count > 0)
                {
                    sb.AppendLine("");
                    sb.AppendLine("The following runtime license files have been identified as standalone:");
                    sb.AppendLine("");
                    foreach (var fname in packedstandaloneLicenseFiles)
                    {
                        sb.AppendLine(fname);
                    }
                    sb.AppendLine("");
                }
                if (packedStandaloneKeyFiles.Count > 0)
                {
                    sb.AppendLine("");
                    sb.AppendLine("The following installation key files have been identified as standalone:");
                    sb.AppendLine("");
                    foreach (var fname in packedStandaloneKeyFiles)
                    {
                        sb.AppendLine(fname);
                    }
                    sb.AppendLine("");
                }
                sb.AppendLine();
                sb.AppendLine(Properties.Resources.LicView_Merge_4);
                // The collected text is passed as the single format argument to the
                // LicView_Merge_3 resource, and the result is shown with a warning icon.
                MessageBoxResult result = MessageHandler.Instance.WriteToLogAndDisplay(string.Format(Properties.Resources.LicView_Merge_3, sb.ToString()),
                            Properties.Resources.IM_CaptionInstallationManager, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation, false);
                // Any result other than OK, including closing the box, ends the merge before a
                // target file is chosen.
                if (result != MessageBoxResult.OK)
                {
                    return;
                }
            }
        
            // This check does not depend on the one above. It runs when the standalone lists were
            // empty, and also after the user confirmed them.
            if (autogenerationNames.Count > 0)
            {
                autogenerationNames.Sort();

                var sb = new StringBuilder();
                sb.AppendLine();
                foreach (var name in autogenerationNames)
                {
                    sb.AppendLine(name);
                }
                sb.AppendLine();
                sb.AppendLine(Properties.Resources.LicView_Merge_2);

                var msgbr = MessageHandler.Instance.WriteToLogAndDisplay(string.Format(Properties.Resources.LicView_Merge_1, sb.ToString()),
                    Properties.Resources.IM_CaptionInstallationManager, MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, false);
                if (msgbr != MessageBoxResult.OK)
                {
                    return;
                }
            }

            // The target file is chosen last, after both confirmations, and its folder is
            // remembered under LastMergePath.
            SaveFileDialog fileDialog = new SaveFileDialog();
            fileDialog.Filter = Properties.Resources.Lic_PackedKeyDiskFilesFilter;
            fileDialog.InitialDirectory = MruPathAccessor.GetLastDirectory(Properties.Settings.Default.LastMergePath);
            fileDialog.CheckPathExists = true;
            Nullable<bool> isCanceled = fileDialog.ShowDialog();
            Properties.Settings.Default.LastMergePath = MruPathAccessor.StoreLastDirectory(isCanceled, Properties.Settings.Default.LastMergePath, fileDialog.FileName);
            Properties.Settings.Default.Save();

            if (isCanceled == true)
            {
                try
                {
                    // MergeKeyDisk runs on the worker thread. Its result is read in the completion
                    // handler.
                    bool success = true;
                    DoWorkAsyncronously(delegate (object senderL, DoWorkEventArgs args)
                    {
                        MessageHandler.Instance.WriteToLog(string.Format("Merging license files to '{0}'", fileDialog.FileName));
                        success = KeyDiskViewModel.MergeKeyDisk(fileDialog.FileName);
                    }, "Merging license files...", delegate (object senderL, RunWorkerCompletedEventArgs args)
                    {
                        StopProgressBar();
                        ApplicationState.Instance.MainWindowViewModel.SetTabAccessibilityForAsyncLicenseActions(true);
                        if (success)
                        {
                            var msg = "Merging license files completed.";
                            NotifyUserActionCompleted(msg);
                        }
                        else
                        {
                            var msg = "Merging license files failed.";
                            NotifyUserActionCompleted(msg);
                        }
                    });
                }
                catch (Exception ex)
                {
                    string m = "Merging license files failed.";
                    MessageHandler.Instance.WriteExceptionToLog(m, ex, true);
                    NotifyUserActionCompleted(m);
                }
            }
        }

        private void menuItemExpandAll_Click(object sender, RoutedEventArgs e)
        {
            treeListViewKeyDisk.ExpandAllNodes();
        }

        private void menuItemCollapseAll_Click(object sender, RoutedEventArgs e)
        {
            treeListViewKeyDisk.CollapseAllNodes();
        }

        private void menuItemInvertSelection_Click(object sender, RoutedEventArgs e)
        {
            // Only root nodes are inverted, and children follow their root. The last root visited
            // is then used to recompute the header checkbox state.
            KeyDiskViewModel lastRoot = null;
            foreach (KeyDiskViewModel kdvm in KeyDiskTable)
            {
                if (kdvm.IsRoot)
                {
                    KeyDiskViewModel.InvertSelected(kdvm);
                    // A null, mixed state has no single value to apply to the installation key and
                    // runtime tables, so those tables are left alone.
                    if (kdvm.IsSelected != null)
                    {
                        HandleAccordingFileType(kdvm, (bool)kdvm.IsSelected);
                    }
                    lastRoot = kdvm;
                }
            }
            // With no root in the table, the header state stays as it was.
            if (lastRoot != null)
            {
                // The old value passed in is the opposite of the new one, or null. This matches
                // what a cell edit on that root would report.
                SelectAllKeyDisk = KeyDiskViewModel.UpdateSelectAllKeyDisks(lastRoot, lastRoot.IsSelected == null ? (bool?)null : !(bool)lastRoot.IsSelected, lastRoot.IsSelected);
            }
        }

        private void menuItemMergeRemoveCurrent_Click(object sender, RoutedEventArgs e)
        {
            // FocusedNode is the row with keyboard focus, which need not be a checked row. Only
            // that node's tree is removed.
            TreeListNode currentNode = treeListViewKeyDisk.FocusedNode;

            if (currentNode != null)
            {
                KeyDiskViewModel kdvm = currentNode.Content as KeyDiskViewModel;
                // A child cannot be removed on its own. Removing it removes its container file, so
                // the user must confirm before the whole tree is cleared.
                if (kdvm.Parent != null)
                {
                    MessageBoxResult result = MessageHandler.Instance.WriteToLogAndDisplay("Deleting the selected item implies deletion of the container file and therefore all of its content. Do you want to continue?",
                          Properties.Resources.IM_CaptionInstallationManager, MessageBoxButton.OKCancel, MessageBoxImage.Question, false);
                    if (result == MessageBoxResult.OK)
                    {
                        UpdateSelectionStateForSelected(KeyDiskViewModel.CollectTreeNodes(kdvm));
                    }
                }
                else
                {
                    // For a root no confirmation is asked. The nodes collected from it are
                    // deselected through the normal path and cleared.
                    var selected = KeyDiskViewModel.CollectTreeNodes(kdvm);
                    UpdateSelectionStateForSelected(selected);
                }
            }
            // The tree is redrawn in every case, also when no node had focus or the user
            // cancelled.
            treeListControlKeyDisk.RefreshData();
        }

        /// <summary>
        /// Items that are still selected are first deselected through the normal selection path.
        /// This removes their keys and licenses from the merged tables before the node is cleared.
        /// If the order is reversed, orphaned rows stay in the merged tables.
        /// </summary>
        private void UpdateSelectionStateForSelected(List<KeyDiskViewModel> items)
        {
            // Items are handled in list order. The call with false, true, false mirrors a cell
            // edit from checked to unchecked, so keys and licenses leave the merged tables and the
            // keystore header box is recomputed. Items already unchecked or mixed are cleared
            // without that step.
            foreach (var item in items)
            {
                if (item.IsSelected == true)
                {
                    UpdateSelectionState(item, false, true, false);
                }
                KeyDiskViewModel.Clear(item);
            }
        }

        /// <summary>
        /// Removes every tree from the keystore view, then redraws the tree once.
        /// </summary>
        private void menuItemMergeRemoveAll_Click(object sender, RoutedEventArgs e)
        {
            RemoveAllKeyDiskItems();

            treeListControlKeyDisk.RefreshData();
        }

        /// <summary>
        /// The keystore import also uses this to empty the tree before the store is replaced. Only
        /// roots are visited, and each root clears its whole tree, so children are handled through
        /// their root.
        /// </summary>
        private void RemoveAllKeyDiskItems()
        {
            // The table is copied because clearing nodes changes KeyDiskViewModel.Table during the
            // loop.
            List<KeyDiskViewModel> items = new List<KeyDiskViewModel>(KeyDiskViewModel.Table);
            foreach (var item in items)
            {
                if (item.IsRoot)
                {
                    UpdateSelectionStateForSelected(KeyDiskViewModel.CollectTreeNodes(item));
                }
            }
        }

        /// <summary>
        /// Recomputes which dongles are available for the runtime license rows. The computation
        /// runs on the worker, and its result is applied to the bound rows in the completion
        /// handler.
        /// </summary>
        private void buttonRefreshConnectedDongles_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // success is never changed in this handler, so the completion handler always
                // reports the refresh as completed.
                bool success = true;
                this.DoWorkAsyncronously(delegate (object senderL, DoWorkEventArgs args)
                {
                    MessageHandler.Instance.WriteToLog("Start refreshing available licenses");
                    RuntimeLicenseViewModel.ComputeAvailableDongles();
                },
                   "Refreshing available licenses...", delegate (object senderL, RunWorkerCompletedEventArgs args)
                   {
                       // ComputeAvailableDongles runs on the worker. RefreshAvailableDongles
                       // applies the result to the bound rows on the UI thread.
                       RuntimeLicenseViewModel.RefreshAvailableDongles();
                       StopProgressBar();
                       ApplicationState.Instance.MainWindowViewModel.SetTabAccessibilityForAsyncLicenseActions(true);
                       if (success)
                       {
                           var msg = "Refreshing available licenses completed.";
                           NotifyUserActionCompleted(msg);
                       }
                       else
                       {
                           var msg = "Refreshing available licenses failed.";
                           NotifyUserActionCompleted(msg);
                       }
                   });
            }
            catch (Exception ex)
            {
                string m = "Refreshing available licenses failed.";
                MessageHandler.Instance.WriteExceptionToLog(m, ex, true);
                NotifyUserActionCompleted(m);
            }

        }

        /// <summary>
        /// Runs after an edit in the keystore tree is committed. The guards drop events that have
        /// no view, no current column or no KeyDiskViewModel row.
        /// </summary>
        private void treeListViewKeyDisk_CellValueChanged(object sender, TreeListCellValueChangedEventArgs e)
        {
            TreeListView tlv = sender as TreeListView;
            if (tlv == null)
            {
                return;
            }
            ColumnBase column = tlv.DataControl.CurrentColumn;
            if (column == null)
            {
                return;
            }
            RowData rd = tlv.FocusedRowData;
            KeyDiskViewModel kdvm = rd.Row as KeyDiskViewModel;
            if (kdvm == null)
            {
                return;
            }

            // Only annotation edits are written to disk. Selection changes are handled in
            // CellValueChanging.
            if (column.FieldName == "Annotation")
            {
                kdvm.SaveChangesToDisk();
            }
        }

        private void treeListViewKeyDisk_ShowingEditor(object sender, TreeListShowingEditorEventArgs e)
        {
            TreeListView tlv = sender as TreeListView;
            if (tlv == null)
            {
                return;
            }
            ColumnBase column = tlv.DataControl.CurrentColumn;
            if (column == null)
            {
                return;
            }
            RowData rd = tlv.FocusedRowData;
            KeyDiskViewModel kdvm = rd.Row as KeyDiskViewModel;
            if (kdvm == null)
            {
                return;
            }
        }

        /// <summary>
        /// Decides, before an editor opens in the network license grid, whether that cell may be
        /// edited.
        /// </summary>
        private void tableViewNetworkLicenseView_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {

            TableView tv = sender as TableView;
            if (tv == null)
            {
                return;
            }

            ColumnBase column = tv.DataControl.CurrentColumn;
            if (column == null)
            {
                return;
            }

            RowData rd = tv.FocusedRowData;
            NetLicenseViewModel nlvm = rd.Row as NetLicenseViewModel;
            if (nlvm == null)
            {
                return;
            }

            // Server name and port cannot be edited on read-only rows. The selection box can be
            // used only on rows that are network licenses.
            if ((column.FieldName == "LicenseServerName") || (column.FieldName == "LicenseServerPort"))
            {
                if (nlvm.IsReadOnly)
                {
                    // Setting Cancel keeps the editor closed for this cell only; the row's other
                    // cells open as usual.
                    e.Cancel = true;
                }
            }
            else if (column.FieldName == "IsSelected")
            {
                if (!nlvm.IsNetworkLicense)
                {
                    e.Cancel = true;
                }
            }

        }


        /// <summary>
        /// Runs after a committed edit in the network license grid. Each server name or port change
        /// is written to disk right away, for that row only. The bulk apply button takes a separate
        /// path.
        /// </summary>
        private void tableViewNetworkLicenseView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            TableView tv = sender as TableView;
            if (tv == null)
            {
                return;
            }
            ColumnBase column = tv.DataControl.CurrentColumn;
            if (column == null)
            {
                return;
            }
            RowData rd = tv.FocusedRowData;
            NetLicenseViewModel kdvm = rd.Row as NetLicenseViewModel;
            if (kdvm == null)
            {
                return;
            }

            if ((column.FieldName == "LicenseServerName") || (column.FieldName == "LicenseServerPort"))
            {
                // Read-only rows are not saved even if an edit reaches this point.
                if (!kdvm.IsReadOnly)
                {
                    NetLicenseViewModel.SaveChangesToDisk(kdvm);
                }
            }

        }

        private void checkBoxNetLicSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb == null)
            {
                return;
            }

            // The server/port editor is visible exactly when the header box is checked. Unchecking
            // the header hides it again.
            NetLicenseViewModel.UpdateNetLicViewModel(cb.IsChecked);
            this.gridServerEditor.Visibility = Visibility.Visible;
        }

        private void checkBoxNetLicSelectAll_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb == null)
            {
                return;
            }
            // Both header events use the same model call. It receives true from Checked and false
            // from Unchecked.
            NetLicenseViewModel.UpdateNetLicViewModel(cb.IsChecked);
            this.gridServerEditor.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Runs while a cell value is changing, so the header box and the server editor follow each
        /// click on a row's selection box.
        /// </summary>
        private void tableViewNetworkLicenseView_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            TableView tv = sender as TableView;
            if (tv == null)
            {
                return;
            }
            ColumnBase column = tv.DataControl.CurrentColumn;
            if (column == null)
            {
                return;
            }
            RowData rd = tv.FocusedRowData;
            NetLicenseViewModel nlvm = rd.Row as NetLicenseViewModel;
            if (nlvm == null)
            {
                return;
            }

            if (column.FieldName == "IsSelected")
            {
                // The header state is recomputed from this one change, using the old and new
                // values. The editor stays visible for checked and for mixed, null states. It is
                // hidden only when the result is false.
                SelectAllNetLic = NetLicenseViewModel.UpdateSelectAllNetLic(nlvm, e.OldValue as bool?, e.Value as bool?);
                if (false == SelectAllNetLic)
                {
                    this.gridServerEditor.Visibility = Visibility.Collapsed;
                }
                else
                {
                    this.gridServerEditor.Visibility = Visibility.Visible;
                }
            }
        }

        public Nullable<bool> SelectAllRuntimeLic
        {
            get { return selectAllRuntimeLic; }
            set
            {
                // Setting the same value again does nothing. This stops the TwoWay header binding
                // and the Checked/Unchecked handlers from looping.
                if (value != selectAllRuntimeLic)
                {
                    selectAllRuntimeLic = value;
                    OnPropertyChanged("SelectAllRuntimeLic");
                }
            }
        }

        /// <summary>
        /// Same guarded setter as SelectAllRuntimeLic. The network grid handlers write it after
        /// each row change.
        /// </summary>
        public Nullable<bool> SelectAllNetLic
        {
            get { return selectAllNetLic; }
            set
            {
                if (value != selectAllNetLic)
                {
                    selectAllNetLic = value;
                    OnPropertyChanged("SelectAllNetLic");
                }
            }
        }

        /// <summary>
        /// Same guarded setter. It follows each change in the borrowable grid and is reset to false
        /// on admin logout.
        /// </summary>
        public Nullable<bool> SelectAllBorrowableLic
        {
            get { return selectAllBorrowableLic; }
            set
            {
                if (value != selectAllBorrowableLic)
                {
                    selectAllBorrowableLic = value;
                    OnPropertyChanged("SelectAllBorrowableLic");
                }
            }
        }
        /// <summary>
        /// Example: a change from false to null raises both names, and ShowAnnotationMultiEdit
        /// turns from Collapsed to Visible. A change from null to true also raises both, but the
        /// visibility stays Visible.
        /// </summary>
        public Nullable<bool> SelectAllKeyDisk
        {
            get { return selectAllKeyDisk; }
            set
            {
                if (value != selectAllKeyDisk)
                {
                    selectAllKeyDisk = value;
                    OnPropertyChanged("SelectAllKeyDisk");
                    OnPropertyChanged("ShowAnnotationMultiEdit");
                }
            }
        }

        /// <summary>
        /// The annotation editor is hidden only when nothing is selected. A null, mixed selection
        /// keeps it visible. The SelectAllKeyDisk setter raises the change for this property.
        /// </summary>
        public Visibility ShowAnnotationMultiEdit
        {
            get
            {
                if (SelectAllKeyDisk == false)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// The raw text of both boxes is passed on as typed; this handler does not parse or check
        /// the port.
        /// </summary>
        private void buttonApplyToSelected_Click(object sender, RoutedEventArgs e)
        {
            NetLicenseViewModel.SetLicServerAndPortForSelected(this.textBoxLicenseServerName.Text, this.textBoxLicenseServerPort.Text);
        }

        /// <summary>
        /// Builds a message with a fixed recipient, a fixed subject and the same body used by the
        /// clipboard and file actions, then calls ShowDialog on it.
        /// </summary>
        private void buttonSendMacAddressByMail_Click(object sender, RoutedEventArgs e)
        {
            string macAddress = GetMacAddressIfSelected();
            MapiMailMessage mail = new MapiMailMessage();
            mail.Recipients.Add("fnl@licensing.example");
            mail.Subject = "MAC address for Floating Network License";
            mail.Body = PrepareMailBody(macAddress);
            mail.ShowDialog();
        }

        private void buttonSendMacAddressToClipboard_Click(object sender, RoutedEventArgs e)
        {
            string macAddress = GetMacAddressIfSelected();
            // The clipboard receives the full report text, which replaces its previous content.
            Clipboard.SetText(PrepareMailBody(macAddress));
        }

        private void buttonSendMacAddressToFile_Click(object sender, RoutedEventArgs e)
        {
            string macAddress = GetMacAddressIfSelected();
            SaveFileDialog fileDialog = new SaveFileDialog();
            fileDialog.Filter = Properties.Resources.Lic_TextFilesFilter;
            fileDialog.InitialDirectory = MruPathAccessor.GetLastDirectory(Properties.Settings.Default.LastMACAddressPath);
            fileDialog.CheckPathExists = true;
            Nullable<bool> isCanceled = fileDialog.ShowDialog();
            Properties.Settings.Default.LastMACAddressPath = MruPathAccessor.StoreLastDirectory(isCanceled, Properties.Settings.Default.LastMACAddressPath, fileDialog.FileName);
            Properties.Settings.Default.Save();

            if (isCanceled == true)
            {
                try
                {
                    // A StreamWriter opened with only a path overwrites any existing file and
                    // writes UTF-8. The using block disposes it even if Write throws.
                    using (StreamWriter writer = new StreamWriter(fileDialog.FileName))
                    {
                        writer.Write(PrepareMailBody(macAddress));
                        writer.Close();
                    }
                }
                catch (Exception ex)
                {
                    // A failure here is written to the log only. Unlike the asynchronous actions,
                    // no message box follows.
                    string m = "Saving MAC Address to disk failed.";
                    MessageHandler.Instance.WriteExceptionToLog(m, ex, true);
                }
            }
        }

        private string GetMacAddressIfSelected()
        {
            // When no MAC row is current this returns an empty string, and the message body then
            // gets a placeholder. LayoutRoot_Loaded clears the current item, so the user has to
            // pick a row first.
            MacAddressViewModel mavm = this.gridControlMACAdresses.View.DataControl.CurrentItem as MacAddressViewModel;

            string macAddress = string.Empty;
            if (mavm != null)
            {
                macAddress = mavm.PhysicalAddress;
            }

            return macAddress;
        }

        /// <summary>
        /// The same text is used for e-mail, clipboard and file. It lists the chosen MAC address
        /// and each distinct license ID of active network licenses, grouped by installation set
        /// name.
        /// </summary>
        private string PrepareMailBody(string macAddress)
        {
            // Null is turned into an empty string first. The whitespace check below then gives
            // both null and empty input the placeholder.
            if (string.IsNullOrEmpty(macAddress))
            {
                macAddress = string.Empty;
            }

            StringBuilder body = new StringBuilder();
            body.AppendLine("Dear Sir or Madam,");
            body.AppendLine("Please find enclosed the required information about our torneTec License Server.");
            body.AppendLine("");

            // A value made only of whitespace also counts as empty. For example, both "" and "   "
            // are replaced by the placeholder, while 00-11-22-33-44-55 is kept.
            if (string.IsNullOrWhiteSpace(macAddress))
            {
                macAddress = "<enter your MAC address here>";
            }

            body.AppendLine("");
            body.AppendLine("");
            // {0} receives the address unchanged, which gives for example "MAC address     :
            // 00-11-22-33-44-55".
            body.AppendLine(string.Format("MAC address     : {0}", macAddress));
            // The listing sits inside a try, so the body is still produced if reading the table
            // fails. Lines added before the failure stay in the body, followed by the placeholder
            // line.
            try
            {
                body.AppendLine("torneTec license ID  numbers: ");

                // The dictionary removes duplicates per installation set. The same license ID
                // under two installation sets is listed twice, once for each.
                Dictionary<string, List<string>> ids = new Dictionary<string, List<string>>();
                foreach (RuntimeLicenseViewModel rlvm in RuntimeLicenseViewModel.Table)
                {
                    // requesting only active network licenses.
                    if (rlvm.License.IsNetworkLicense == true && rlvm.License.IsActive == true)
                    {
                        // Trace: rows (SetA, 111), (SetA, 111), (SetB, 111) first add key SetA
                        // with 111 and print it, then skip the second row, then add SetB with 111
                        // and print it again. The result is two lines.
                        string instName = rlvm.InstSetDisplayName;
                        string serial = rlvm.License.DongleNumber;
                        if (ids.ContainsKey(instName) == false)
                        {
                            ids.Add(instName, new List<string>());
                            ids[instName].Add(serial);
                            // {0,10} right-aligns the ID in ten characters. For example "12345"
                            // becomes five spaces followed by 12345.
                            body.AppendLine(string.Format(" [ ] License ID: {0,10}    Installation Set Name: {1}", serial, instName));
                        }
                        else
                        {
                            // avoid duplicates
                            if (ids[instName].Contains(serial) == false)
                            {
                                ids[instName].Add(serial);
                                body.AppendLine(string.Format(" [ ] License ID: {0,10}    Installation Set Name: {1}", serial, instName));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageHandler.Instance.WriteExceptionToLog("Failed to collect torneTec System ID's.", ex, true);
                body.AppendLine("torneTec license ID: <enter your license ID here>");
            }
            body.AppendLine("");
            body.AppendLine("");

            body.AppendLine("Please send me the new license files to the following e-mail address: <enter your e-mail address here>");
            body.AppendLine("");
            body.AppendLine("Kind regards,");
            body.AppendLine("");
            body.AppendLine("    <enter your name here>");

            return body.ToString();
        }

        /// <summary>
        /// The header box passes its new state to SetIsSelectedForAll: false here, and true in the
        /// Checked handler below.
        /// </summary>
        private void checkBoxRuntimeLicSelectAll_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb == null)
            {
                return;
            }
            RuntimeLicenseViewModel.SetIsSelectedForAll(cb.IsChecked);
        }

        private void checkBoxRuntimeLicSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb == null)
            {
                return;
            }
            RuntimeLicenseViewModel.SetIsSelectedForAll(cb.IsChecked);
        }

        /// <summary>
        /// Passes the keystore header state to the model. Unlike a cell edit in the tree, this
        /// handler does not call HandleAccordingFileType and does not touch the installation key or
        /// runtime license tables itself.
        /// </summary>
        private void checkBoxKeyDiskSelectAll_Unchecked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb == null)
            {
                return;
            }
            KeyDiskViewModel.UpdateKeyDiskViewModel(cb.IsChecked);
        }

        private void checkBoxKeyDiskSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb == null)
            {
                return;
            }
            KeyDiskViewModel.UpdateKeyDiskViewModel(cb.IsChecked);
        }

        /// <summary>
        /// Applies keystore selection while the cell is changing, so the merged installation key
        /// and runtime license tables follow each click.
        /// </summary>
        private void treeListViewKeyDisk_CellValueChanging(object sender, TreeListCellValueChangedEventArgs e)
        {
            TreeListView tlv = sender as TreeListView;
            if (tlv == null)
            {
                return;
            }
            ColumnBase column = tlv.DataControl.CurrentColumn;
            if (column == null)
            {
                return;
            }
            RowData rd = tlv.FocusedRowData;
            KeyDiskViewModel kdvm = rd.Row as KeyDiskViewModel;
            if (kdvm == null)
            {
                return;
            }

            if (column.FieldName == "IsSelected")
            {
                // isChecked and newValue both come from e.Value. A value that is not a bool gives
                // null, which UpdateSelectionState treats as the mixed state.
                var isChecked = e.Value as bool?;
                bool? oldValue = e.OldValue as bool?;
                bool? newValue = e.Value as bool?;
                UpdateSelectionState(kdvm, isChecked, oldValue, newValue);
            }
        }

        /// <summary>
        /// isChecked null stands for the mixed state, and then the merged tables are not touched. A
        /// child delegates to its parent, so the whole container file is added or removed together.
        /// </summary>
        private void UpdateSelectionState(KeyDiskViewModel kdvm, bool? isChecked, bool? oldValue, bool? newValue)
        {
            if (isChecked.HasValue)
            {
                bool selected = isChecked.Value;
                if (kdvm.IsRoot)
                {
                    HandleAccordingFileType(kdvm, selected);
                }
                else
                {
                    // Example: checking a key file inside a zip passes the zip here.
                    // UpdateChildren then marks the zip and each of its direct children and adds
                    // their keys and licenses. A child whose parent is of another kind follows
                    // that parent's case in the switch.
                    HandleAccordingFileType(kdvm.Parent, selected);
                }
            }

            // The header is recomputed on every call, including when isChecked is null and the
            // merged tables were left alone.
            SelectAllKeyDisk = KeyDiskViewModel.UpdateSelectAllKeyDisks(kdvm, oldValue, newValue);
        }

        /// <summary>
        /// Key files feed the installation key table. Runtime files feed the runtime license table.
        /// Zip and piz containers pass the selection on to their direct children. Other kinds need
        /// no handling.
        /// </summary>
        private void HandleAccordingFileType(KeyDiskViewModel kdvm, bool isSelected)
        {
            // The switch uses the file kind stored in the item, not the row's position in the
            // tree.
            switch (kdvm.Item.Kind)
            {
                case FileKind.KeyFile:
                    HandleKeysForKeyfile(kdvm, isSelected);
                    break;
                case FileKind.RuntimeFile:
                    HandleLicensesForRuntimeFile(isSelected, kdvm);
                    break;
                case FileKind.ZipFile:
                case FileKind.PizFile:
                    UpdateChildren(kdvm, isSelected);
                    break;
                default: // device level no handling required
                    break;
            }
        }

        /// <summary>
        /// Adds or removes the installation keys of one key file in the merged installation key
        /// table.
        /// </summary>
        private static void HandleKeysForKeyfile(KeyDiskViewModel kdvm, bool isSelected)
        {
            if (isSelected)
            {
                InstallationKeyInfo.Add(kdvm);
            }
            else
            {
                InstallationKeyInfo.Remove(kdvm);
            }
        }

        /// <summary>
        /// Only direct children are visited. A grandchild under a container inside a container is
        /// not reached here.
        /// </summary>
        private static void UpdateChildren(KeyDiskViewModel kdvm, bool isSelected)
        {
            // A null container is ignored. The container is marked first. Then each direct child
            // is marked and, if it is a key or runtime file, fed into the merged tables.
            if (kdvm != null)
            {
                kdvm.IsSelected = isSelected;
                foreach (KeyDiskViewModel kdvmChild in kdvm.Children)
                {
                    kdvmChild.IsSelected = isSelected;
                    if (kdvmChild.Item.Kind == FileKind.KeyFile)
                    {
                        HandleKeysForKeyfile(kdvmChild, isSelected);
                    }
                    else if (kdvmChild.Item.Kind == FileKind.RuntimeFile)
                    {
                        HandleLicensesForRuntimeFile(isSelected, kdvmChild);
                    }
                }
            }
        }

        /// <summary>
        /// Adds or removes the runtime licenses of one runtime file in the merged runtime license
        /// table. Its parameters come in the order (isSelected, kdvm), the reverse of
        /// HandleKeysForKeyfile.
        /// </summary>
        private static void HandleLicensesForRuntimeFile(bool isSelected, KeyDiskViewModel kdvm)
        {
            if (isSelected)
            {
                RuntimeLicenseInfo.Add(kdvm);
            }
            else
            {
                RuntimeLicenseInfo.Remove(kdvm);
            }
        }

        /// <summary>
        /// Writes the text of the annotation box to the selected keystore items through the model.
        /// The text is passed as typed, without trimming.
        /// </summary>
        private void buttonApplyToSelectedKeyDisk_Click(object sender, RoutedEventArgs e)
        {
            KeyDiskViewModel.SetAnnotationForSelected(this.textBoxAnnotation.Text);
        }

        /// <summary>
        /// Resets only the runtime license grid; the keystore grid and the other grids keep their
        /// layout.
        /// </summary>
        private void buttonResetViewToDefault_Click(object sender, RoutedEventArgs e)
        {
            ResetRuntimeLicenseViewToDefault();
        }

        /// <summary>
        /// The runtime grid is grouped by installation set and the columns are put back in a fixed
        /// order and width. This also runs on load, so the first view matches the reset view.
        /// </summary>
        private void ResetRuntimeLicenseViewToDefault()
        {
            // Filters are cleared column by column, then grouping and sorting, so the GroupBy
            // below starts from an empty state.
            foreach (GridColumn column in this.gridControlRuntimeLicenses.Columns)
            {
                this.gridControlRuntimeLicenses.ClearColumnFilter(column);
            }

            this.gridControlRuntimeLicenses.ClearGrouping();
            this.gridControlRuntimeLicenses.ClearSorting();


            // The sort index is set before grouping, so group rows are ordered by installation set
            // name in ascending order.
            gridColumnRtIsName.SortIndex = 0;
            this.gridControlRuntimeLicenses.GroupBy(gridColumnRtIsName, ColumnSortOrder.Ascending);
            checkBoxShowGroupPanel.IsChecked = false;
            checkBoxShowColumnSelector.IsChecked = false;
            checkBoxShowAutofilter.IsChecked = false;

            // Visible indexes 0 to 10 fix the order from left to right, with the selection box
            // first.
            gridColumnRtIsSelected.VisibleIndex = 0;
            gridColumnRtName.VisibleIndex = 1;
            gridColumnRtVersion.VisibleIndex = 2;
            gridColumnRtVersion.AllowBestFit = DevExpress.Utils.DefaultBoolean.True;
            gridColumnRtVersion.BestFitArea = BestFitArea.Header;
            gridColumnRtVersion.BestFitMode = BestFitMode.Smart;
            gridColumnRtIdentificationNumber.VisibleIndex = 3;
            gridColumnRtDongleAvailable.VisibleIndex = 4;
            gridColumnRtIsActive.VisibleIndex = 5;
            gridColumnRtIsExpired.VisibleIndex = 6;
            gridColumnRtExpirationDate.VisibleIndex = 7;
            gridColumnRtKind.VisibleIndex = 8;
            gridColumnRtType.VisibleIndex = 9;
            gridColumnRtNote.VisibleIndex = 10;

            // These four columns are hidden, not removed, so they stay part of the grid.
            gridColumnRtProduct.Visible = false;
            gridColumnRtInfo.Visible = false;
            gridColumnRtIsCategory.Visible = false;
            gridColumnRtIsPath.Visible = false;

            // Widths are in WPF device-independent units, where 96 units make one inch. A width of
            // 70.0 is about 0.73 inch at any screen scale.
            gridColumnRtDongleAvailable.Width = 70.0;
            gridColumnRtVersion.Width = 70.0;
            gridColumnRtIsSelected.Width = 60.0;
            gridColumnRtIsExpired.Width = 70.0;
            gridColumnRtIsActive.Width = 70.0;
            gridColumnRtKind.Width = 60.0;
            gridColumnRtType.Width = 60.0;
            gridColumnRtIdentificationNumber.Width = 75.0;

            // IsActive is made read-only on each reset. Changes to it go through the include and
            // exclude buttons.
            gridColumnRtIsActive.ReadOnly = true;

        }

        private void menuItemRtlExpandAll_Click(object sender, RoutedEventArgs e)
        {
            gridControlRuntimeLicenses.ExpandAllGroups();
        }

        private void menuItemRtlCollapseAll_Click(object sender, RoutedEventArgs e)
        {
            gridControlRuntimeLicenses.CollapseAllGroups();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The views are set to their defaults before permissions are applied. Disabling
            // controls afterwards does not undo the layout.
            ResetRuntimeLicenseViewToDefault();
            ResetKeyDiskViewToDefault();
            ResetMergedKeyDiskRuntimeLicenses();
            ResetMergedKeyDiskInstallationKeys();
            ResetFnlServerConfiguration();

            // The runtime license state is written out each time the control loads.
            RuntimeLicenseViewModel.DumpToDisk();

            // The network license grid follows its own permission, separate from the runtime
            // license permission checked below.
            this.tableViewNetworkLicenseView.IsEnabled = PreconditionValidator.Instance.CanModifyNetworkLicenseConfigFiles;
            // Without permission to change runtime license files, the grid, its actions and its
            // context menu are disabled. The context menu is also collapsed so it cannot open.
            bool canModifyLicFiles = PreconditionValidator.Instance.CanModifyRuntimeLicenseFiles;
            this.buttonResetViewToDefault.IsEnabled = canModifyLicFiles;
            this.tableViewRtLicenses.IsEnabled = canModifyLicFiles;

            this.checkBoxShowAutofilter.IsEnabled = canModifyLicFiles;
            this.checkBoxShowColumnSelector.IsEnabled = canModifyLicFiles;
            this.checkBoxShowGroupPanel.IsEnabled = canModifyLicFiles;

            this.contextMenuRtLicenses.IsEnabled = canModifyLicFiles;
            this.contextMenuRtLicenses.Visibility = canModifyLicFiles ? Visibility.Visible : Visibility.Collapsed;

            this.listBoxRuntimeLicenseActions.IsEnabled = canModifyLicFiles;

            // The borrowing tab is hidden, not removed, when borrowing is not configured. Its
            // handlers stay wired but are never reached through the UI.
            if (!ApplicationState.Instance.IsConfiguredForLicenseBorrowing())
            {
                this.tabItemLicenseBorrowing.Visibility = Visibility.Collapsed;
            }
            else
            {
                // On a host configured for borrowing, the file format radio button is set, the
                // Borrowing topic is selected with its text, and the configuration is loaded.
                ResetLicenseBorrowing();
                SetInitialLicBorTopic();
                BorrowConfig.InitalizeFromConfig();
            }

        }

        /// <summary>
        /// Does on load what tabItemBorrowing_GotFocus does when the user opens that topic, so the
        /// text is in place before any focus change.
        /// </summary>
        private void SetInitialLicBorTopic()
        {
            this.tabControlLicBorTopics.SelectedItem = this.tabItemBorrowing;
            BorrowConfig.SetBorrowingText();
        }

        private void ResetLicenseBorrowing()
        {
            // An unknown stored format falls back to INI and is logged. Checking a radio button
            // raises its Checked handler, which stores the choice back.
            switch (BorrowConfig.GetDefaultConfigFileFormat())
            {
                case "xml":
                    radioButtonXmlFileFormat.IsChecked = true;
                    break;
                case "ini":
                    radioButtonIniFileFormat.IsChecked = true;
                    break;
                default:
                    MessageHandler.Instance.WriteToLog("Fallback: Resetting to ini-file format.", true);
                    radioButtonIniFileFormat.IsChecked = true;
                    break;
            }
        }

        /// <summary>
        /// force is true, so this reload skips the confirmation dialog. Both cached tabs are then
        /// marked dirty so they reload when next refreshed.
        /// </summary>
        private void ReInitializeLicenseBorrowing()
        {
            // reset license borrowing updates
            RetrieveDataFromLicenseBorrowingServer(true);
            // update tables
            BorrowableLicenseViewModel.RefreshTable(LicenseBorrowingAdminMode);
                
            SetDataLocalBorrowStateDirty();
            SetDataServerStateDirty();
        }

        /// <summary>
        /// After construction, these four helpers are the only code that writes the two dirty
        /// flags.
        /// </summary>
        private void SetDataServerStateDirty()
        {
            this.isDataServerStateDirty = true;
        }

        private void SetDataLocalBorrowStateDirty()
        {
            this.isDataLocalBorrowStateDirty = true;
        }

        private void ClearDataServerStateDirty()
        {
            this.isDataServerStateDirty = false;
        }

        private void ClearDataLocalBorrowStateDirty()
        {
            this.isDataLocalBorrowStateDirty = false;
        }

        /// <summary>
        /// Restores the column order of the network license grid. The installation root column
        /// keeps index 4 but is hidden.
        /// </summary>
        private void ResetFnlServerConfiguration()
        {
            this.gridColumnFnlName.VisibleIndex = 0;
            this.gridColumnFnlSelected.VisibleIndex = 1;
            this.gridColumnFnlServerName.VisibleIndex = 2;
            this.gridColumnFnlServerPort.VisibleIndex = 3;
            this.gridColumnFnlInstallationRoot.VisibleIndex = 4;

            this.gridColumnFnlInstallationRoot.Visible = false;
        }


        /// <summary>
        /// Six columns are ordered 0 to 5 and the last three hidden, which leaves key name, version
        /// and product shown.
        /// </summary>
        private void ResetMergedKeyDiskInstallationKeys()
        {
            gridColumnInstKeyKeyName.VisibleIndex = 0;
            gridColumnInstKeyVersion.VisibleIndex = 1;
            gridColumnInstKeyProduct.VisibleIndex = 2;
            gridColumnInstKeyCDBuildNo.VisibleIndex = 3;
            gridColumnInstKeyCDVersion.VisibleIndex = 4;
            gridColumnInstKeyFileName.VisibleIndex = 5;

            gridColumnInstKeyCDBuildNo.Visible = false;
            gridColumnInstKeyCDVersion.Visible = false;
            gridColumnInstKeyFileName.Visible= false;            
        }

        /// <summary>
        /// After this reset the shown columns are name, version, dongle, expiration date and type.
        /// Select, product, file name and remarks are hidden.
        /// </summary>
        private void ResetMergedKeyDiskRuntimeLicenses()
        {
            gridColumnRtLicVersion.VisibleIndex = 1;
            gridColumnRtLicName.VisibleIndex = 0;
            gridColumnRtLicDongle.VisibleIndex = 3;
            gridColumnRtLicProduct.VisibleIndex = 4;
            gridColumnRtLicExpDate.VisibleIndex = 5;
            gridColumnRtLicType.VisibleIndex = 6;
            gridColumnRtLicFilename.VisibleIndex = 7;
            gridColumnRtLicRemarks.VisibleIndex = 8;

            gridColumnRtLicSelect.Visible = false;
            gridColumnRtLicProduct.Visible = false;
            gridColumnRtLicFilename.Visible = false;
            gridColumnRtLicRemarks.Visible = false;
        }

        /// <summary>
        /// The tree is sorted by the Releases field, and the release name column gets sort index 0,
        /// ascending. The selection column is fixed to the left edge so it stays in view when the
        /// tree scrolls sideways.
        /// </summary>
        private void ResetKeyDiskViewToDefault()
        {
            treeListControlKeyDisk.SortBy("Releases");
            treeListColumnReleaseName.SortIndex = 0;
            treeListColumnReleaseName.SortOrder = ColumnSortOrder.Ascending;

            this.treeListColumnSelected.VisibleIndex = 0;
            this.treeListColumnReleaseName.VisibleIndex = 1;
            this.treeListColumnDongles.VisibleIndex = 2;
            this.treeListColumnAnnotation.VisibleIndex = 3;
            this.treeListColumnPath.VisibleIndex = 4;
            this.treeListColumnSelected.Fixed = FixedStyle.Left;

            this.treeListColumnFileName.Visible = false;
            this.treeListColumnDate.Visible = false;
            this.treeListColumnKind.Visible = false;

            this.treeListColumnReleaseName.Width = 200.0;
            this.treeListColumnSelected.Width = 50.0;
        }


        /// <summary>
        /// Focusing a key file shows its installation keys, and focusing a runtime file shows its
        /// licenses. Other kinds leave the lower tab unchanged.
        /// </summary>
        private void treeListViewKeyDisk_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            TreeListView tlv = sender as TreeListView;
            if (tlv == null)
            {
                return;
            }
            // Without a current column the handler ends, so such focus changes leave the lower tab
            // as it is.
            ColumnBase column = tlv.DataControl.CurrentColumn;
            if (column == null)
            {
                return;
            }
            RowData rd = tlv.FocusedRowData;
            KeyDiskViewModel kdvm = rd.Row as KeyDiskViewModel;
            if (kdvm == null)
            {
                return;
            }
            if (kdvm.Item.Kind == FileKind.KeyFile)
            {
                this.tabControlKeydiskItems.SelectedItem = tabItemInstallationKeys;
            }
            else if (kdvm.Item.Kind == FileKind.RuntimeFile)
            {
                this.tabControlKeydiskItems.SelectedItem = tabItemRuntimeLicenses;
            }
        }


        #endregion

        private void LayoutRoot_Loaded(object sender, RoutedEventArgs e)
        {
            // No MAC address is preselected. The mail, clipboard and file text uses a placeholder
            // until a row is picked.
            gridControlMACAdresses.View.DataControl.CurrentItem = null;

            // Each row in the table when the layout root loads is passed to AddDisplayInfo. Rows
            // added later do not go through this handler.
            foreach (KeyDiskViewModel kdvm in KeyDiskTable)
            {
                KeyDiskViewModel.AddDisplayInfo(kdvm);
            }
        }

        /// <summary>
        /// Selects every runtime license of the current row's installation set, then recomputes the
        /// header box from the whole table with the parameterless overload.
        /// </summary>
        private void menuItemSelectLicensesOfInstallation_Click(object sender, RoutedEventArgs e)
        {
            SelectLicensesOfInstallation(true);
            SelectAllRuntimeLic = RuntimeLicenseViewModel.UpdateSelectAllRuntimeLic();
        }

        /// <summary>
        /// Without a current runtime row nothing changes. The installation set is identified by its
        /// display name.
        /// </summary>
        private void SelectLicensesOfInstallation(bool newValue)
        {
            RuntimeLicenseViewModel rlvm = this.gridControlRuntimeLicenses.View.DataControl.CurrentItem as RuntimeLicenseViewModel;
            if (rlvm == null)
            {
                return;
            }
            string instSetDisplayName = rlvm.InstSetDisplayName;
            RuntimeLicenseViewModel.SelectLicensesOfInstallation(newValue, instSetDisplayName);
        }

        private void menuItemDeSelectLicensesOfInstallation_Click(object sender, RoutedEventArgs e)
        {
            SelectLicensesOfInstallation(false);
            SelectAllRuntimeLic = RuntimeLicenseViewModel.UpdateSelectAllRuntimeLic();
        }

        private void menuItemDeSelectFilteredLicenses_Click(object sender, RoutedEventArgs e)
        {
            SelectFilteredLicenses(false);
            SelectAllRuntimeLic = RuntimeLicenseViewModel.UpdateSelectAllRuntimeLic();
        }

        private void menuItemOpenLicenseFilesFolder_Click(object sender, RoutedEventArgs e)
        {
            // Any exception is logged and not shown to the user.
            try
            {
                RuntimeLicenseViewModel rlvm;
                if ((rlvm = this.gridControlRuntimeLicenses.View.DataControl.CurrentItem as RuntimeLicenseViewModel) != null)
                {
                    var guid = rlvm.InstSet.GUID;
                    // Path.Combine joins the program data folder and the GUID with a separator.
                    // For example, folder C:\Data and GUID abc give C:\Data\abc.
                    string path = Path.Combine(SessionManager.Constants.ProgramDataTornetecFolder, guid);

                    // The /root switch opens Explorer rooted at the installation set's folder
                    // under the program data folder, named by its GUID.
                    SystemService.StartExternalProcess("explorer.exe", "/root," + path, null);

                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, ex, "menuItemOpenLicenseFilesFolder_Click");
            }
        }

        /// <summary>
        /// Sets IsSelected directly on the visible data rows. The calling menu handlers recompute
        /// the header afterwards.
        /// </summary>
        private void SelectFilteredLicenses(bool newValue)
        {
            List<int> filteredHandles = GetFilteredDataRowHandles(gridControlRuntimeLicenses);
            foreach (int handle in filteredHandles)
            {
                Object row = gridControlRuntimeLicenses.GetRow(handle);
                RuntimeLicenseViewModel rlvm = row as RuntimeLicenseViewModel;
                rlvm.IsSelected = newValue;
            }
        }



        private void menuItemSelectFilteredLicenses_Click(object sender, RoutedEventArgs e)
        {
            SelectFilteredLicenses(true);
            SelectAllRuntimeLic = RuntimeLicenseViewModel.UpdateSelectAllRuntimeLic();
        }

        /// <summary>
        /// Only rows that are visible now are returned. Group rows are skipped, and rows inside
        /// collapsed groups are not counted. Select/Deselect Filtered therefore acts only on what
        /// is shown.
        /// </summary>
        private static List<int> GetFilteredDataRowHandles(GridControl grid)
        {
            // Trace: visible rows [group A, row 1, row 2, collapsed group B] give handles for row
            // 1 and row 2 only. The rows under B are not visible and are not counted.
            List<int> datarowHandles = new List<int>();
            for (int i = 0; i < grid.VisibleRowCount; i++)
            {
                int handle = grid.GetRowHandleByVisibleIndex(i);
                if (grid.IsGroupRowHandle(handle))
                {
                    continue;
                }
                datarowHandles.Add(handle);
            }
            return datarowHandles;
        }

        /// <summary>
        /// Unlike the filtered version, this method also collects the data rows of collapsed
        /// groups, going down into nested groups.
        /// </summary>
        private static List<int> GetDataRowHandles(GridControl grid)
        {
            List<int> datarowHandles = new List<int>();
            for (int i = 0; i < grid.VisibleRowCount; i++)
            {
                int handle = grid.GetRowHandleByVisibleIndex(i);
                if (grid.IsGroupRowHandle(handle))
                {
                    if (!grid.IsGroupRowExpanded(handle))
                    {
                        datarowHandles.AddRange(GetDataRowHandlesInGroup(grid, handle));
                    }
                }
                else
                {
                    datarowHandles.Add(handle);
                }
            }
            return datarowHandles;
        }

        private static List<int> GetDataRowHandlesInGroup(GridControl grid, int groupRowHandle)
        {
            List<int> datarowHandles = new List<int>();
            for (int i = 0; i < grid.GetChildRowCount(groupRowHandle); i++)
            {
                int handle = grid.GetChildRowHandle(groupRowHandle, i);
                if (grid.IsGroupRowHandle(handle))
                {
                    datarowHandles.AddRange(GetDataRowHandlesInGroup(grid, handle));
                }
                else
                {
                    datarowHandles.Add(handle);
                }
            }
            return datarowHandles;
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null-conditional call does nothing when no binding has subscribed. Every property
        /// setter in this class passes its name as a string literal, so renaming a property means
        /// changing that string too.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// Adjusts the installation menu items just before the context menu of the runtime grid
        /// opens.
        /// </summary>
        private void gridControlRuntimeLicenses_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            GridControl gc = sender as GridControl;
            if (gc == null)
            {
                return;
            }

            // The installation select/deselect items are enabled only on a group row at the level
            // of the installation set grouping. On data rows they keep their last state.
            if (gc.IsGroupRowHandle(gc.View.FocusedRowHandle))
            {
                // Example: when grouped by installation set only, GroupIndex is 0, so a focused
                // top-level group row at level 0 enables both items. A group row at level 1 under
                // another grouping disables them.
                bool isGroupByInstName = gridColumnRtIsName.IsGrouped && (gridColumnRtIsName.GroupIndex == gc.GetRowLevelByRowHandle(gc.View.FocusedRowHandle));
                menuItemSelectLicensesOfInstallation.IsEnabled = isGroupByInstName;
                menuItemDeSelectLicensesOfInstallation.IsEnabled = isGroupByInstName;
            }
        }

        /// <summary>
        /// Only IsSelected edits update the header, using the old and new value of this one cell.
        /// Other columns pass through unchanged.
        /// </summary>
        private void tableViewRtLicenses_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            TableView tv = sender as TableView;
            if (tv == null)
            {
                return;
            }
            ColumnBase column = tv.DataControl.CurrentColumn;
            if (column == null)
            {
                return;
            }
            RowData rd = tv.FocusedRowData;
            RuntimeLicenseViewModel rlvm = rd.Row as RuntimeLicenseViewModel;
            if (rlvm == null)
            {
                return;
            }

            if (column.FieldName == "IsSelected")
            {
                SelectAllRuntimeLic = RuntimeLicenseViewModel.UpdateSelectAllRuntimeLic(rlvm, e.OldValue as bool?, e.Value as bool?);
            }
        }

        private void buttonRefreshAvailableDongles_Click(object sender, RoutedEventArgs e)
        {
            RefreshConnectedDongles();
        }

        private void tabItemConnectedDongles_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Refresh runs on the UI thread. The hint text is shown exactly when no dongle is
        /// connected after the refresh.
        /// </summary>
        private void RefreshConnectedDongles()
        {
            DongleViewModel.Refresh();
            if (!DongleViewModel.IsAnyDongleConnected)
            {
                this.richTextBoxNoDonglesAvailable.Visibility = Visibility.Visible;
            }
            else
            {
                this.richTextBoxNoDonglesAvailable.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Refreshes the dongle list whenever the user switches to the connected dongles tab, in
        /// addition to the refresh button.
        /// </summary>
        private void tabControlLicensingUseCases_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabControl tc = sender as TabControl;
            if (tc == null)
            {
                return;
            }

            // SelectionChanged bubbles up from nested tab controls and lists. Only changes to the
            // top-level tab control are handled here.
            if(!Object.Equals(this.tabControlLicensingUseCases, e.Source as TabControl))
            {
                return;
            }

            if (tc.SelectedItem == tabItemConnectedDongles)
            {
                RefreshConnectedDongles();
            }
        }

        /// <summary>
        /// Copies the local file of the focused keystore item to a place the user picks, proposing
        /// the same file name.
        /// </summary>
        private void menuItemLocalCopy_Click(object sender, RoutedEventArgs e)
        {
            TreeListNode currentNode = treeListViewKeyDisk.FocusedNode;
            if (currentNode == null)
            {
                return;
            }
            KeyDiskViewModel kdvm = currentNode.Content as KeyDiskViewModel;
            if (kdvm != null)
            {
                FileInfo fi = kdvm.Item.LocalFullPath;
                SaveFileDialog fileDialog = new SaveFileDialog();
                // No extension is added to the name the user types; this dialog has no filter set.
                fileDialog.AddExtension = false;
                fileDialog.InitialDirectory = MruPathAccessor.GetLastDirectory(Properties.Settings.Default.LastLocalCopyPath);
                fileDialog.CheckPathExists = true;
                fileDialog.FileName = fi.Name;
                Nullable<bool> isCanceled = fileDialog.ShowDialog();
                Properties.Settings.Default.LastLocalCopyPath = MruPathAccessor.StoreLastDirectory(isCanceled, Properties.Settings.Default.LastLocalCopyPath, fileDialog.FileName);
                Properties.Settings.Default.Save();

                if (isCanceled == true)
                {
                    string destFilename = fileDialog.FileName;
                    try
                    {
                        // An existing file at the destination is overwritten. The user has already
                        // confirmed the name in the save dialog.
                        FileInfo fiDest = fi.CopyTo(destFilename, true);
                    }
                    catch (Exception ex)
                    {
                        // A failed copy is logged with its exception and also shown to the user as
                        // a warning.
                        MessageHandler.Instance.WriteExceptionToLog(string.Format("Failed copying '{0}' to local destination '{1}'.", fi.FullName, destFilename), ex, false);
                        MessageHandler.Instance.WriteToLogAndDisplay(string.Format(Properties.Resources.LicView_CreateLocalCopy, fi.Name, destFilename), Properties.Resources.IM_CaptionInstallationManager,
                        MessageBoxButton.OK, MessageBoxImage.Warning, false);
                    }
                }
            }
        }

        private void menuItemMergeRemoveSelected_Click(object sender, RoutedEventArgs e)
        {
            RemoveSelectedKeyDiskItems();

            treeListControlKeyDisk.RefreshData();
        }

        private void RemoveSelectedKeyDiskItems()
        {
            // The table is copied here for the same reason as in RemoveAllKeyDiskItems. Each
            // selected node is reduced to one tree to clear, so a container is not processed once
            // per selected child.
            List<KeyDiskViewModel> items = new List<KeyDiskViewModel>(KeyDiskViewModel.Table);
            List<KeyDiskViewModel> parentToBeRemoved = new List<KeyDiskViewModel>();

            foreach (var item in items)
            {
                // IsSelected == true skips both unchecked and mixed rows.
                if (item.IsSelected == true)
                {
                    if (item.IsRoot)
                    {
                        if (!parentToBeRemoved.Contains(item))
                        {
                            parentToBeRemoved.Add(item);
                        }
                    }
                    else
                    {
                        KeyDiskViewModel parentKeyDiskViewModel = item.Parent;
                        if (!parentToBeRemoved.Contains(parentKeyDiskViewModel))
                        {
                            parentToBeRemoved.Add(item);
                        }
                    }
                }
            }
            // Each collected entry is passed to CollectTreeNodes, and the nodes it returns are
            // deselected and cleared.
            foreach (var parent in parentToBeRemoved)
            {
                UpdateSelectionStateForSelected(KeyDiskViewModel.CollectTreeNodes(parent));
            }
        }

        /// <summary>
        /// Renews runtime licenses from one chosen file. The renewal runs on the worker, and
        /// TriggerUIUpdates in the completion handler brings the bound rows up to date.
        /// </summary>
        private void buttonPromoteByFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.InitialDirectory = MruPathAccessor.GetLastDirectory(Properties.Settings.Default.LastUpdateLicensesByfile);
            fileDialog.Filter = Properties.Resources.Lic_RuntimeLicenseFilesFilter;
            fileDialog.Multiselect = false;
            fileDialog.CheckFileExists = true;
            fileDialog.CheckPathExists = true;
            Nullable<bool> isCanceled = fileDialog.ShowDialog();
            Properties.Settings.Default.LastUpdateLicensesByfile = MruPathAccessor.StoreLastDirectory(isCanceled, Properties.Settings.Default.LastUpdateLicensesByfile, fileDialog.FileName);
            Properties.Settings.Default.Save();

            if (isCanceled == true)
            {
                try
                {
                    bool success = true;
                    DoWorkAsyncronously(delegate (object senderL, DoWorkEventArgs args)
                    {
                        MessageHandler.Instance.WriteToLog(string.Format("Renew licenses by file '{0}'", fileDialog.FileName));
                        // success starts true, and &= makes it false once a call returns false.
                        // With the single call here it ends up equal to that call's result.
                        success &= RuntimeLicenseViewModel.RenewLicensesByFile(fileDialog.FileName);
                    }, "Renewing licenses...", delegate (object senderL, RunWorkerCompletedEventArgs args)
                    {
                        RuntimeLicenseViewModel.TriggerUIUpdates();
                        StopProgressBar();
                        ApplicationState.Instance.MainWindowViewModel.SetTabAccessibilityForAsyncLicenseActions(true);
                        
                        if (success)
                        {
                            var msg = "Renewing licenses completed.";
                            NotifyUserActionCompleted(msg);
                        }
                        else
                        {
                            var msg = "Renewing licenses failed.";
                            NotifyUserActionCompleted(msg);
                        }
                    });
                }
                catch (Exception ex)
                {
                    // The rows are updated here too when starting the work fails, so the grid
                    // shows the license files in their current state.
                    RuntimeLicenseViewModel.TriggerUIUpdates();
                    string m = "Renewing licenses by file failed.";
                    MessageHandler.Instance.WriteExceptionToLog(m, ex, true);
                    NotifyUserActionCompleted(m);
                }
            }
        }

        /// <summary>
        /// Same flow as renewing by file, with the keystore as the source and no file dialog.
        /// </summary>
        private void buttonPromoteByKeystore_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bool success = true;
                DoWorkAsyncronously(delegate (object senderL, DoWorkEventArgs args)
                {
                    MessageHandler.Instance.WriteToLog(string.Format("Renew licenses by Keystore"));
                    success &= RuntimeLicenseViewModel.RenewLicensesByKeyStore();
                }, "Renewing licenses...", delegate (object senderL, RunWorkerCompletedEventArgs args)
                {
                    RuntimeLicenseViewModel.TriggerUIUpdates();
                    StopProgressBar();
                    ApplicationState.Instance.MainWindowViewModel.SetTabAccessibilityForAsyncLicenseActions(true);

                    if (success)
                    {
                        var msg = "Renewing licenses completed.";
                        NotifyUserActionCompleted(msg);
                    }
                    else
                    {
                        var msg = "Renewing licenses failed.";
                        NotifyUserActionCompleted(msg);
                    }
                });
            }
            catch (Exception ex)
            {
                RuntimeLicenseViewModel.TriggerUIUpdates();
                string m = "Renewing licenses by keystore failed.";
                MessageHandler.Instance.WriteExceptionToLog(m, ex, true);
                NotifyUserActionCompleted(m);
            }
        }

        /// <summary>
        /// Shows a configuration dialog. After confirmation a backup is taken, and the selected
        /// licenses, installation sets, files and strategy flags go to
        /// PromoteAndAddLicensesAsynchronously.
        /// </summary>
        private void buttonPromoteAndAddByKeystore_Click(object sender, RoutedEventArgs e)
        {
            var v = new ConfigurePromoteAndAddLicenses(this.sessionManager, true);
            v.Owner = App.Current.MainWindow;
            v.Title = Properties.Resources.IM_CaptionInstallationManager;
            var result = v.ShowDialog();
            // result.Value is used directly, so the dialog must return true or false. A backup is
            // taken before any license is renewed or added.
            if (result.Value)
            {
                RuntimeLicenseViewModel.CreateBaseline(string.Empty, "Automatic license configuration backup created before 'renew and add by keystore'.");

                if (result == true)
                {
                    PromoteAndAddLicensesAsynchronously(v.GetSelectedLicenses(), v.GetSelectedInstallationSets(), v.GetLicenseFiles(), v.IsStrategyForceAddAll, v.IsStrategyAddAccordingInstalledLicenses);
                }
            }
        }

        private void PromoteAndAddLicensesAsynchronously( List<string> selectedLicenses, List<IInstallationSet> selectedInstallationSets, List<string> licenseFiles, bool IsStrategyForceAddAll, bool IsStrategyAddAccordingInstalledLicenses)
        {
            // Exactly one strategy flag must be set. Both set, or neither set, gives Unknown,
            // which is passed on to PromoteAndAddLicenses.
            RuntimeLicenseViewModel.RenewAndAddStrategy strategy = RuntimeLicenseViewModel.RenewAndAddStrategy.Initial;

            // Example: ForceAddAll true with AddAccordingInstalledLicenses false gives
            // ForceAddAll; false with true gives AddAccordingInstalledLicense.
            if(IsStrategyForceAddAll && !IsStrategyAddAccordingInstalledLicenses)
            {
                strategy = RuntimeLicenseViewModel.RenewAndAddStrategy.ForceAddAll;
            }
            else if (!IsStrategyForceAddAll && IsStrategyAddAccordingInstalledLicenses)
            {
                strategy = RuntimeLicenseViewModel.RenewAndAddStrategy.AddAccordingInstalledLicense;
            }
            else
            {
                strategy = RuntimeLicenseViewModel.RenewAndAddStrategy.Unknown;
            }

            try
            {
                bool success = true;
                DoWorkAsyncronously(delegate (object senderL, DoWorkEventArgs args)
                {
                    MessageHandler.Instance.WriteToLog(string.Format("Renew and add licenses."));
                    success &= RuntimeLicenseViewModel.PromoteAndAddLicenses(selectedLicenses, selectedInstallationSets, licenseFiles, strategy);
                }, "Renewing/Adding licenses...", delegate (object senderL, RunWorkerCompletedEventArgs args)
                {
                    RuntimeLicenseViewModel.TriggerUIUpdates();
                    StopProgressBar();
                    ApplicationState.Instance.MainWindowViewModel.SetTabAccessibilityForAsyncLicenseActions(true);

                    if (success)
                    {
                        var msg = "Renewing/Adding licenses completed.";
                        NotifyUserActionCompleted(msg);
                    }
                    else
                    {
                        var msg = "Renewing/Adding licenses failed.";
                        NotifyUserActionCompleted(msg);
                    }
                });
            }
            catch (Exception ex)
            {
                RuntimeLicenseViewModel.TriggerUIUpdates();
                string m = "Renewing/Adding licenses by file failed.";
                MessageHandler.Instance.WriteExceptionToLog(m, ex, true);
                NotifyUserActionCompleted(m);
            }

        }
        /// <summary>
        /// Same flow as the keystore variant. The dialog is created with false as its second
        /// argument, and the backup note names the file variant.
        /// </summary>
        private void buttonPromoteAndAddByFile_Click(object sender, RoutedEventArgs e)
        {

            var v = new ConfigurePromoteAndAddLicenses(this.sessionManager, false);
            v.Owner = App.Current.MainWindow;
            v.Title = Properties.Resources.IM_CaptionInstallationManager;
            var result = v.ShowDialog();
            if (result.Value)
            {
                RuntimeLicenseViewModel.CreateBaseline(string.Empty, "Automatic license configuration backup created before 'renew and add by file'.");

                if (result == true)
                {
                    PromoteAndAddLicensesAsynchronously( v.GetSelectedLicenses(), v.GetSelectedInstallationSets(), v.GetLicenseFiles(), v.IsStrategyForceAddAll, v.IsStrategyAddAccordingInstalledLicenses);
                }
            }
        }

        private void buttonRemoveSelectedLicenses_Click(object sender, RoutedEventArgs e)
        {
            // The user reviews the selected licenses in a dialog. A backup is taken only after
            // confirming and before removing.
            var vvm = new SelectedRuntimeLicensesView(RuntimeLicenseViewModel.ReportSelectedRuntimeLicenses());
            vvm.Owner = App.Current.MainWindow;
            vvm.Title = Properties.Resources.IM_CaptionInstallationManager;
            var result = vvm.ShowDialog();
            if (result.Value != true)
            {
                return;
            }
            RuntimeLicenseViewModel.CreateBaseline(string.Empty, "Automatic license configuration backup created before removing selected licenses.");
            RuntimeLicenseViewModel.RemoveSelectedLicenses();
            // The header is recomputed from the remaining rows after removal.
            SelectAllRuntimeLic = RuntimeLicenseViewModel.UpdateSelectAllRuntimeLic();
        }

        /// <summary>
        /// Asks for confirmation with a warning icon. On OK it takes a backup, removes expired
        /// licenses and recomputes the header box.
        /// </summary>
        private void buttonRemoveExpiredLicenses_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageHandler.Instance.WriteToLogAndDisplay(Properties.Resources.LicView_RemoveExpired, Properties.Resources.IM_CaptionInstallationManager,
                MessageBoxButton.OKCancel, MessageBoxImage.Exclamation, false);
            if (result == MessageBoxResult.OK)
            {
                RuntimeLicenseViewModel.CreateBaseline(string.Empty, "Automatic license configuration backup created before removing expired licenses.");
                RuntimeLicenseViewModel.RemoveExpiredLicenses();
                SelectAllRuntimeLic = RuntimeLicenseViewModel.UpdateSelectAllRuntimeLic();
            }
        }

        /// <summary>
        /// Includes the selected licenses in the license check at once, with no backup and no
        /// confirmation.
        /// </summary>
        private void buttonIncludeSelectedLicensesInLicenseCheck_Click(object sender, RoutedEventArgs e)
        {
            RuntimeLicenseViewModel.ActivateSelectedLicenses();
        }

        /// <summary>
        /// Excludes the selected licenses from the license check at once, with no backup and no
        /// confirmation.
        /// </summary>
        private void buttonRemoveSelectedLicensesFromLicenseCheck_Click(object sender, RoutedEventArgs e)
        {
            RuntimeLicenseViewModel.DeActivateSelectedLicenses();
        }

        private void buttonCreateBackup_Click(object sender, RoutedEventArgs e)
        {
            var d = new CreateLicBaseline();
            d.Owner = App.Current.MainWindow;
            d.Title = Properties.Resources.IM_CaptionInstallationManager;
            var result = d.ShowDialog();
            // HasValue and Value are both checked, so a dialog closed without a result creates
            // nothing. Spaces around the annotation are trimmed before it is stored.
            if (result.HasValue && result.Value)
            {
                // An empty name returned means no backup was created, and the user is told.
                string backupName = RuntimeLicenseViewModel.CreateBaseline(d.Annotation.Trim(), "User triggered license configuration backup.");
                if (string.IsNullOrWhiteSpace(backupName))
                {
                    MessageHandler.Instance.WriteToLogAndDisplay(Properties.Resources.LicView_Baseline_EmptyString, Properties.Resources.IM_CaptionInstallationManager, 
                        MessageBoxButton.OK, MessageBoxImage.Asterisk, true);
                }
                else
                {
                    MessageHandler.Instance.WriteToLogAndDisplay(string.Format(Properties.Resources.LicView_Baseline_Created,backupName), Properties.Resources.IM_CaptionInstallationManager, 
                        MessageBoxButton.OK, MessageBoxImage.Asterisk, false);
                }
            }
        }

        /// <summary>
        /// Restores the backup chosen in the dialog, identified by its timestamp. A confirmed
        /// dialog with no backup chosen shows an error.
        /// </summary>
        private void buttonRestoreBackup_Click(object sender, RoutedEventArgs e)
        {
            var d = new RestoreLicBaseline(RuntimeLicenseViewModel.LicenseBackups);
            d.Owner = App.Current.MainWindow;
            d.Title = Properties.Resources.IM_CaptionInstallationManager;
            var result = d.ShowDialog();

            if (result.HasValue && result.Value)
            {
                if(d.SelectedBackup != null)
                {
                    if (LicenseBackupManager.Instance.Restore(d.SelectedBackup.TimeStamp))
                    {
                        MessageHandler.Instance.WriteToLogAndDisplay(string.Format("Restored license configuration backup to baseline {0}", d.SelectedBackup.TimeStamp), Properties.Resources.IM_CaptionInstallationManager,
                           MessageBoxButton.OK, MessageBoxImage.Asterisk, false);
                    }
                    else
                    {
                        MessageHandler.Instance.WriteToLogAndDisplay(string.Format("Failed to restore license configuration backup to baseline {0}. Please contact torneTec support.", d.SelectedBackup.TimeStamp), Properties.Resources.IM_CaptionInstallationManager,
                           MessageBoxButton.OK, MessageBoxImage.Error, false);
                    }
                }
                else
                {
                    MessageHandler.Instance.WriteToLogAndDisplay("Failed to restore license configuration backup. Please contact torneTec support.", Properties.Resources.IM_CaptionInstallationManager,
                       MessageBoxButton.OK, MessageBoxImage.Error, false);
                }
                // The view is reloaded after any confirmed restore attempt, successful or not, so
                // it matches what is on disk.
                RuntimeLicenseViewModel.RefreshForRestore();
            }
        }

        /// <summary>
        /// On OK, the backup list from the dialog and its list of backups to delete are applied to
        /// disk, and the view is reloaded.
        /// </summary>
        private void buttonManageBackups_Click(object sender, RoutedEventArgs e)
        {
            var d = new ManageLicenseBaseline(RuntimeLicenseViewModel.LicenseBackups);
            d.Owner = App.Current.MainWindow;
            d.Title = Properties.Resources.IM_CaptionInstallationManager;
            var result = d.ShowDialog();
            if (result.HasValue && result.Value)
            {
                RuntimeLicenseViewModel.SyncLicenseBackupWithDisk(new List<LicenseBackupItem>(d.LicenseBackups), d.ToBeDeleted);
                RuntimeLicenseViewModel.RefreshForRestore();
            }
        }

        private void tabItemLicenseBorrowing_Loaded(object sender, RoutedEventArgs e)
        {
        }


        private void buttonLicBorAdminLogin_Click(object sender, RoutedEventArgs e)
        {
            LicBorAdminLogin();
        }

        private void LicBorAdminLogin()
        {
            // On success the password box is cleared and every borrowable row is switched to admin
            // mode. The Administration tab is enabled through its binding to
            // LicenseBorrowingAdminMode.
            if (this.BorrowConfig.IsAdminPassword(passwordBoxLogin.Text))
            {
                this.LicenseBorrowingAdminMode = true;
                passwordBoxLogin.Clear();
                BorrowableLicenseViewModel.SwitchLicBorItemModeAccordingAdminModeAllItems(this.LicenseBorrowingAdminMode);

                torneTec.SessionManagerGUI.UserMessages.MessageHandler.Instance.WriteToLog("License Borrowing Administrator logged in.");
            }
            else
            {
                torneTec.SessionManagerGUI.UserMessages.MessageHandler.Instance.WriteToLogAndDisplay("The password entered is incorrect.", Properties.Resources.IM_CaptionInstallationManager, 
                    MessageBoxButton.OK, MessageBoxImage.Asterisk, false);
            }
        }

        private void buttonLicBReturnSelected_Click(object sender, RoutedEventArgs e)
        {
            // found records at least one successful return, foundNotReturnable any line added to
            // the failure message, and foundSelected any checked row at all.
            bool found = false;
            bool foundNotReturnable = false;
            bool foundSelected = false;
            int retCode;
            bool earlyReturnCandidateFound = false;
            List<BorrowableLicenseViewModel> selectedLicenses = new List<BorrowableLicenseViewModel>();
            StringBuilder returnedList = new StringBuilder();
            StringBuilder msgBox = new StringBuilder();
            msgBox.AppendLine("The licenses shown below were not returned:");
            msgBox.AppendLine();
            // Only borrowed, selected licenses go into a separate list. Return() runs in a second
            // loop so nothing changes the table while it is being enumerated. Selected licenses
            // that are not borrowed are reported and skipped.
            foreach (BorrowableLicenseViewModel blvm in BorrowableLicenseTable)
            {
                // Only borrowed licenses are saved to a temporal list 
                // because the license configurations need to be recreated anew in each
                // loop for return. (Only relevant for Flex Networks, 
                // e.g. toke-based-license borrowing)
			    if(blvm.IsSelected != null)
                {
                    // The null check above keeps rows in the mixed state out of this cast.
                    if( (bool)blvm.IsSelected == true)
                    {
                        foundSelected = true;
                        if (blvm.IsBorrowed)
                        {
                            selectedLicenses.Add(blvm);
                        }
                        else
                        {
                            foundNotReturnable = true;
                            msgBox.AppendLine(blvm.Name + " is not borrowed and therfore cannot be returned.");
                        }
                    }
                }
            }

            // Licenses are returned one after another. A failure for one license does not stop the
            // others.
            foreach (BorrowableLicenseViewModel blvm in selectedLicenses)
            {
                try
                {
                    // A return code of zero means success. Any other value is treated as a
                    // failure, and the model's currentError text is shown to the user.
                    retCode = blvm.Return();
                    if (retCode != 0)
                    {                        
                        MessageHandler.Instance.WriteToLog("Could not return license " + blvm.Name +" due to a FlexAPI error. " + blvm.currentError, true);
                        msgBox.AppendLine(blvm.Name + " is not returned as the server API returned: " + blvm.currentError);
                        foundNotReturnable = true;
                    }
                    else
                    {
                        // A comma goes in front of every early-return name except the first. With
                        // A and B returned early, returnedList holds "A,\r\nB".
                        if (earlyReturnCandidateFound)
                        {
                            returnedList.AppendLine(",");
                        }

                        // Clearing the selection here keeps a second pass, for example a later
                        // return click while borrowing is still active, from returning the same
                        // license again.
                        blvm.IsSelected = false; // avoid duplicate return in case of active borrowing

                        // Do Early return configuration setup:
                        // Basis for the first usage: each selected license is allowed to be returned first.
                        if (this.BorrowConfig.IsEarlyReturn(blvm.StartDate, blvm.IsBorrowPeriodExpired))
                        {
                            earlyReturnCandidateFound = true;
                            returnedList.Append(blvm.Name);
                        }

                        found = true;

                        MessageHandler.Instance.WriteToLog("LicB return succes for: " + blvm.Name);
                    }
                }
                catch (Exception ex)
                {
                    // An exception is only logged. That license then appears neither in the
                    // returned list nor in the failure message.
                    MessageHandler.Instance.WriteExceptionToLog("Return of license "+blvm.Name+" failed.", ex, true);
                }
            }

            // The early-return e-mail is prepared once, after all returns, so it lists every
            // qualifying license together.
            if (earlyReturnCandidateFound)
            {
                // after return of all selected ones, determine all selected ones that come within the early return criteria
                this.BorrowConfig.PrepareEarlyReturnEmail(returnedList.ToString());
            }

            // After at least one successful return, the borrowable table is reloaded. Both cached
            // tabs are then marked dirty, so their next refresh reads the new state.
            if (found)
            {
                MessageHandler.Instance.WriteToLog("The following licenses were returned: " + returnedList.ToString());
                this.BorrowConfig.EnableShowNotification();
                // Refresh data.

                if (!BorrowableLicenseViewModel.RefreshTable(LicenseBorrowingAdminMode))
                {
                    MessageHandler.Instance.WriteToLog("Failed refreshing borrowable licenses table after return.", true);
                }
                
                SetDataLocalBorrowStateDirty();
                SetDataServerStateDirty();
            }
            if (foundNotReturnable)
            {
                MessageHandler.Instance.WriteToLogAndDisplay(msgBox.ToString(), Properties.Resources.IM_CaptionInstallationManager,
                          MessageBoxButton.OK, MessageBoxImage.Asterisk, false);
            }
            // This message shows only when nothing was selected at all. A selection that contains
            // only unreturnable licenses is covered by the message above.
            if (!foundSelected)
            {
                MessageHandler.Instance.WriteToLogAndDisplay("No license selected for return.", Properties.Resources.IM_CaptionInstallationManager, 
                    MessageBoxButton.OK, MessageBoxImage.Asterisk, false);
            }

        }

        private void buttonLicBBorrowSelected_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same three flags as the return handler: a success, a failure line, and any
            // checked row.
            bool found = false;
            bool foundNotBorrowable = false;
            bool foundSelected = false;
            int retCode;
            StringBuilder borrowList = new StringBuilder();
            StringBuilder msgBox = new StringBuilder();
            msgBox.AppendLine("The licenses shown below were not borrowed:");
            msgBox.AppendLine();

            // Rows are borrowed one by one during the enumeration. Each checked row gets one
            // attempt, and a failure does not stop the others.
            foreach (BorrowableLicenseViewModel blvm in BorrowableLicenseTable)
            {
                // IsSelected == true skips unchecked and mixed rows.
                if (blvm.IsSelected == true)
                {
                    foundSelected = true;
                    // A license is attempted when it can be borrowed and has a borrow-until date,
                    // or when it can be renewed and has a renew-until date. Without the matching
                    // date there is nothing to send, so it goes to the not-borrowed list instead.
                    if ((blvm.IsBorrowable &&  blvm.ExpirationDate.HasValue) ||
                        (blvm.IsRenewable && blvm.RenewUntilDate.HasValue))
                    {
                        try
                        {
                            // Borrow() reports success as zero. A positive value is an API error
                            // and a negative value is a local failure, and the two get different
                            // messages.
                            retCode = blvm.Borrow();

                            // Failed. 
                            if (retCode > 0)
                            {
                                foundNotBorrowable = true;
                                string strErrorReason = "Could not borrow license due to a FlexAPI error. " + blvm.currentError;
                                msgBox.AppendLine(blvm.Name +": "+ strErrorReason);
                                MessageHandler.Instance.WriteToLog(strErrorReason, true);
                            }
                            else if (retCode < 0)
                            {
                                foundNotBorrowable = true;
                                string strErrorReason = "Could not borrow license: " + blvm.currentError;
                                msgBox.AppendLine(blvm.Name + ": " + strErrorReason);
                                MessageHandler.Instance.WriteToLog(strErrorReason, true);

                            }
                            else // borrow successful
                            {
                                // found is still false for the first success, so entries are
                                // joined with a comma. Each entry already ends with a line break
                                // from AppendLine.
                                if (found)
                                {
                                    borrowList.Append(",");
                                }
                                // Example: A 1.0 followed by B 2.0 gives a first line "A with
                                // Version: 1.0" and a second line ",B with Version: 2.0".
                                borrowList.Append(blvm.Name);
                                borrowList.Append(" with Version: ");
                                borrowList.AppendLine(blvm.Version);
                                found = true;
                                
                                MessageHandler.Instance.WriteToLog("LicB borrow succes for: " + blvm.Name);
                            }
                        }
                        catch (Exception ex)
                        {
                            // An exception is only logged. That license then appears neither in
                            // the borrowed list nor in the failure message.
                            MessageHandler.Instance.WriteExceptionToLog("Borrowing of license failed.", ex, true);
                        }
                    }
                    else
                    {
                        // The branches below pick the first condition that explains the skip. One
                        // reason line is added per license.
                        foundNotBorrowable = true;

                        // A row reaches this point when neither test above held. Example: a row
                        // that is not borrowable gets the first line, even if it is renewable and
                        // has no renew date.
                        if (!blvm.IsBorrowable)
                        {
                            msgBox.AppendLine(blvm.Name + " is not borrowable.");
                        }
                        else if (blvm.IsBorrowable && !blvm.ExpirationDate.HasValue)
                        {
                            msgBox.AppendLine(blvm.Name + " is borrowable but the expiration date is not set.");
                        }
                        else if (!blvm.IsRenewable)
                        {
                            msgBox.AppendLine(blvm.Name + " is not renewable.");
                        }
                        else if (blvm.IsRenewable && !blvm.RenewUntilDate.HasValue)
                        {
                            msgBox.AppendLine(blvm.Name + " is renewable but the renew until date is not set.");
                        }
                    }
                }
            }

            // The refresh and dirty flags follow the same rule as after a return: they run only
            // when at least one borrow succeeded.
            if (found)
            {
                MessageHandler.Instance.WriteToLog("The following licenses were borrowed: " + borrowList.ToString());
                this.BorrowConfig.EnableShowNotification();
                if (!BorrowableLicenseViewModel.RefreshTable(LicenseBorrowingAdminMode))
                {
                    MessageHandler.Instance.WriteToLog("Failed refreshing borrowable licenses table after borrow.", true);
                }

                SetDataLocalBorrowStateDirty();
                SetDataServerStateDirty();
            }
            if (foundNotBorrowable)
            {
                MessageHandler.Instance.WriteToLogAndDisplay(msgBox.ToString(), Properties.Resources.IM_CaptionInstallationManager,
                           MessageBoxButton.OK, MessageBoxImage.Asterisk, false);
            }
            if (!foundSelected)
            {
                MessageHandler.Instance.WriteToLogAndDisplay("No license selected for borrowing.", Properties.Resources.IM_CaptionInstallationManager, 
                    MessageBoxButton.OK, MessageBoxImage.Asterisk, false);
            }
        }

        // remove selected / deselect all if header checkbox is used.
        private void checkBoxLicBorrowingSelectAll_SetState(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb == null)
            {
                return;
            }

            // Only rows the user can select are changed. The same rule is kept by
            // SelectFilteredBorrowableLicenses.
            BorrowableLicenseViewModel.SetIsSelectedForAllSelectable(cb.IsChecked); 
        }

        private void DatePicker_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {

        }


        private void gridControlLicenses_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {

        }

        private void gridControlLicenseBorrowing_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {

        }

        private void gridControlLicenseBorrowing_CustomUnboundColumnData(object sender, GridColumnDataEventArgs e)
        {

        }

        /// <summary>
        /// Only IsSelected edits recompute the header, using the old and new values of this one
        /// cell.
        /// </summary>
        private void tableViewLicenseBorrowing_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            TableView tv = sender as TableView;
            if (tv == null)
            {
                return;
            }
            ColumnBase column = tv.DataControl.CurrentColumn;
            if (column == null)
            {
                return;
            }
            RowData rd = tv.FocusedRowData;
            BorrowableLicenseViewModel blvm = rd.Row as BorrowableLicenseViewModel;
            if (blvm == null)
            {
                return;
            }

            if (column.FieldName == "IsSelected")
            {
                SelectAllBorrowableLic = BorrowableLicenseViewModel.UpdateSelectAllBorrowableLic(blvm, e.OldValue as bool?, e.Value as bool?);
            }
        }
                
        private void tabItemLicenseBorrowing_GotFocus(object sender, RoutedEventArgs e)
        {
            if (this.tabItemLicenseBorrowing == sender)
            {
                // The first time the tab gets focus, one load is offered, and the user still
                // confirms it. The flag is set even if the user cancels, so later loads happen
                // only through the refresh button.
                if (!licBorStartupRetrieveDataDone)
                {
                    this.RetrieveDataFromLicenseBorrowingServer(false);
                    this.licBorStartupRetrieveDataDone = true;
                }
            }
        }

        private void LicBorColorPrefsDefaultButton_Click(object sender, RoutedEventArgs e)
        {
            this.BorrowConfig.ResetColorsToDefault();
        }

        /// <summary>
        /// The warning text is replaced only when the editor returns true; cancelling keeps the old
        /// text.
        /// </summary>
        private void EditWarningTextButton_Click(object sender, RoutedEventArgs e)
        {
            NotificationMessageEditor wv = new NotificationMessageEditor(this.BorrowConfig.WarningText);
            wv.Owner = App.Current.MainWindow;
            wv.Title = Properties.Resources.IM_CaptionInstallationManager;
            var result = wv.ShowDialog();
            if (result == true)
            {
                this.BorrowConfig.WarningText = wv.LicenseBorrowingGuardMessage;
            }
        }

        /// <summary>
        /// Deselects the visible borrowable rows, then recomputes the header from the whole table.
        /// </summary>
        private void menuItemDeSelectFilteredBorrowableLicenses_Click(object sender, RoutedEventArgs e)
        {
            SelectFilteredBorrowableLicenses(false);
            SelectAllBorrowableLic = BorrowableLicenseViewModel.UpdateSelectAllBorrowableLic();
        }

        private void menuItemSelectFilteredBorrowableLicenses_Click(object sender, RoutedEventArgs e)
        {
            SelectFilteredBorrowableLicenses(true);
            SelectAllBorrowableLic = BorrowableLicenseViewModel.UpdateSelectAllBorrowableLic();
        }

        private void SelectFilteredBorrowableLicenses(bool newValue)
        {
            // Uses the same visible-rows rule as the runtime grid: filtered rows and rows in
            // collapsed groups keep their state.
            List<int> filteredHandles = GetFilteredDataRowHandles(this.gridControlBorrowableLicenses);
            foreach (int handle in filteredHandles)
            {
                Object row = this.gridControlBorrowableLicenses.GetRow(handle);
                BorrowableLicenseViewModel blvm = row as BorrowableLicenseViewModel;
                // avoid selecting not selectable items in grid
                if (blvm.IsSelectable == true)
                {
                    blvm.IsSelected = newValue;
                }
            }
        }

        private void LicBorMultiEditApply_Click(object sender, RoutedEventArgs e)
        {
            // Borrowed rows get only the renew date, and only if it is later than now and the row
            // can be renewed. Other rows get the borrow-until date with no check.
            foreach (BorrowableLicenseViewModel blvm in BorrowableLicenseViewModel.Table)
            {
                if (blvm.IsSelected == true)
                {
                    if (blvm.IsBorrowed)
                    {
                        // toggle renew
                        if (blvm.IsRenewable)
                        {
                            if (this.MultibandRenewDateEdit.DateTime.CompareTo(DateTime.Now) > 0)
                            {
                                // Example: a renew date of tomorrow is applied. A time earlier
                                // today, or any past date, leaves the previous renew date in
                                // place.
                                blvm.RenewUntilDate = this.MultibandRenewDateEdit.DateTime;
                            }
                        }
                    }
                    else
                    {
                        // toggle borrow
                        blvm.ExpirationDate = MultibandExpirationDateEdit.DateTime;
                    }
                }
            }
        }

        /// <summary>
        /// Saving is logged only on success. The grid colors are then updated from the preferences
        /// whether saving worked or not.
        /// </summary>
        private void LicBorPrefsApplyButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.BorrowConfig.SaveSettings())
            {
                    MessageHandler.Instance.WriteToLog("Saved LicB settings successfully.");
            }

            BorrowableLicenseViewModel.UpdateColorPrefs();
        }

        private void LicBorAdminSaveChangesButton_Click(object sender, RoutedEventArgs e)
        {
            // If validation fails, the text boxes are reloaded from the stored values. The OneWay
            // bindings never write back, so the input is simply dropped.
            if(!this.BorrowConfig.VerifyBeforeSaving(this.textBoxLicBorServerAddr.Text, this.textBoxLicBorFlexLMPort.Text, this.textBoxLicBorMail.Text, this.textBoxLicBorWarnDays.Text))
            {
                this.ResetToStoredValues();
                return;
            }

            // Settings are saved only while the server answers. A reload is offered only when
            // every value was stored remotely.
            if (LicenseBorrowingServer.Instance.Connected(BorrowConfig.ServerAddress, BorrowConfig.ServerPort))
            {
                bool allRemotlyStored;
                if (this.BorrowConfig.SaveSecureSettings(out allRemotlyStored))
                {
                    if (allRemotlyStored)
                    {
                        // The reload offered here passes false, so the user is asked before the
                        // server is read again.
                        RetrieveDataFromLicenseBorrowingServer(false);
                        SetDataLocalBorrowStateDirty();
                        SetDataServerStateDirty();
                    }
                }
            }
            else
            {
                MessageHandler.Instance.WriteToLogAndDisplay("The license borrowing server with name " + this.BorrowConfig.ServerAddress + " and port " +
                    this.BorrowConfig.ServerPort + " is not reachable. Changes made to the configuration have not been saved.", Properties.Resources.IM_CaptionInstallationManager, 
                    MessageBoxButton.OK, MessageBoxImage.Error, false);
            }
        }

        /// <summary>
        /// The three password boxes are cleared only after a successful change, so a failed attempt
        /// keeps what was typed. Both outcomes are only logged here.
        /// </summary>
        private void LicBorPwdChangeApplyButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.BorrowConfig.SavePassword(OldPasswordBoxEdit.Text, NewPasswordBoxEdit.Text, RepeatNewPasswordBoxEdit.Text))
            {
                OldPasswordBoxEdit.Clear();
                NewPasswordBoxEdit.Clear();
                RepeatNewPasswordBoxEdit.Clear();
                MessageHandler.Instance.WriteToLog("Password successfully changed.");
            }
            else
            {
                MessageHandler.Instance.WriteToLog("Failed to change password.");
            }
        }

        /// <summary>
        /// Pressing Return in the login box logs in the same way as the button.
        /// </summary>
        private void passwordBoxLogin_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                LicBorAdminLogin();
            }
        }

        private void buttonLicBorAdminLogout_Click(object sender, RoutedEventArgs e)
        {
            // Leaving admin mode also clears the bulk date editors and all selection. Rows are
            // switched back to user mode, and a failure there is logged but does not keep the user
            // logged in.
            this.LicenseBorrowingAdminMode = false;

            this.MultibandExpirationDateEdit.Clear();
            this.MultibandRenewDateEdit.Clear();


            this.SelectAllBorrowableLic = false;
            try
            {
                BorrowableLicenseViewModel.SwitchLicBorItemModeAccordingAdminModeAllItems(this.LicenseBorrowingAdminMode);
            }
            catch(Exception ex)
            {
                MessageHandler.Instance.WriteExceptionToLog("Updating borrowable license view models failed after admin logout.", ex, true);
            }
            MessageHandler.Instance.WriteToLog("License Borrowing Administrator logged out.");

        }
        
        /// <summary>
        /// Clears the filters, sorting and grouping of the borrowable grid and restores its column
        /// order. Widths are set for four columns.
        /// </summary>
        private void buttonResetViewToDefaultLicBorrowing_Click(object sender, RoutedEventArgs e)
        {
            foreach (GridColumn column in this.gridControlBorrowableLicenses.Columns)
            {
                this.gridControlBorrowableLicenses.ClearColumnFilter(column);
            }

            this.gridControlBorrowableLicenses.ClearSorting();
            this.gridControlBorrowableLicenses.ClearGrouping();

            checkBoxShowGroupPanelLicBorrowing.IsChecked = false;
            checkBoxShowColumnSelectorLicBorrowing.IsChecked = false;
            checkBoxShowAutofilterLicBorrowing.IsChecked = false;

            gridColumnBorrowableLicIsSelected.VisibleIndex = 0;
            gridColumnBorrowableLicName.VisibleIndex = 1;
            gridColumnBorrowableLicVersion.VisibleIndex = 2;
            gridColumnBorrowableLicVersion.Width = 62;
            gridColumnBorrowableLicCount.VisibleIndex = 3;
            gridColumnBorrowableLicCount.Width = 52;
            gridColumnBorrowableLicExpirationDate.VisibleIndex = 4;
            gridColumnIsBorrowed.VisibleIndex = 5;
            gridColumnIsBorrowed.Width = 62;
            gridColumnBorrowableLicIsExpired.VisibleIndex = 6;
            gridColumnBorrowableLicIsExpired.Width = 62;
            gridColumnRenewUntil.VisibleIndex = 7;

        }

        /// <summary>
        /// Runs for both checked and unchecked row boxes and recomputes the header from the whole
        /// table.
        /// </summary>
        private void tableViewLicenseBorrowing_SelectCheckedUnchecked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb == null)
            {
                return;
            }

            SelectAllBorrowableLic = BorrowableLicenseViewModel.UpdateSelectAllBorrowableLic();
        }

 

        /// <summary>
        /// Each borrowing topic tab sets its own explanatory text when it gets focus.
        /// </summary>
        private void tabItemBorrowing_GotFocus(object sender, RoutedEventArgs e)
        {
            BorrowConfig.SetBorrowingText();
        }

        /// <summary>
        /// The text is set on every focus; the data load below is limited by the flags.
        /// </summary>
        private void tabItemLocalBorrowState_GotFocus(object sender, RoutedEventArgs e)
        {
            BorrowConfig.SetBorrowStateText();
            if(this.tabItemlocalBorrowState == sender)
            {
                // The local borrow state loads once automatically on first focus. After that it
                // reloads only through Refresh, which marks the data dirty first.
                if (!this.localBorrowStateRefreshDataDone)
                {
                    this.RefreshDataLocalBorrowState(true);
                    this.localBorrowStateRefreshDataDone = true;
                }
            }
        }

        private void RefreshDataLocalBorrowState(bool force)
        {
            // Nothing is reloaded while the data is clean. The dirty flag is cleared only after a
            // successful table refresh, so a failed refresh is retried next time.
            if (this.isDataLocalBorrowStateDirty)
            {
                // A failed refresh shows nothing to the user here and leaves the data dirty.
                if (LocalBorrowInfoViewModel.RefreshTable())
                {
                    ClearDataLocalBorrowStateDirty();
                    MessageHandler.Instance.WriteToLogAndDisplay("Finished retrieving license data from the host.", Properties.Resources.IM_CaptionInstallationManager, 
                        MessageBoxButton.OK, MessageBoxImage.Asterisk, false);
                }
            }
        }

        /// <summary>
        /// Unlike the local state, the first automatic server load passes false, so the user is
        /// asked before the query.
        /// </summary>
        private void tabItemServerState_GotFocus(object sender, RoutedEventArgs e)
        {
            BorrowConfig.SetServerStateText();
            if (this.tabItemServerState == sender)
            {
                if (!this.serverStateRefreshDataDone)
                {
                    this.RefreshDataServerState(false);
                    this.serverStateRefreshDataDone = true;
                }
            }
        }

        private void RefreshDataServerState(bool force)
        {
            // The server state reload asks for confirmation unless forced. Cancelling clears the
            // table rather than showing old data.
            if (this.isDataServerStateDirty)
            {
                bool proceed = false;
                if (force)
                {
                    proceed = true;
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("Retrieving information about the overall amount of borrowed licenses may be time consuming.");
                    sb.AppendLine();
                    sb.AppendLine();
                    sb.AppendLine("Press Ok to proceed or Cancel to abort.");
                    MessageBoxResult confirmationResult = MessageHandler.Instance.WriteToLogAndDisplay(sb.ToString(), Properties.Resources.IM_CaptionInstallationManager,
                        MessageBoxButton.OKCancel, MessageBoxImage.Asterisk, false);
                    proceed = (confirmationResult == MessageBoxResult.OK);
                }

                if (proceed)
                {
                    try
                    {
                        bool success = true;
                        DoWorkAsyncronously(delegate (object senderL, DoWorkEventArgs args)
                        {
                            MessageHandler.Instance.WriteToLog(string.Format("."));
                            // separate GUI / non-GUI thread avoids GUI freeze
                            success = FNLServerUsageInfoViewModel.PrepareRefreshTable();
                        }, "Retrieving license data from the server...", delegate (object senderL, RunWorkerCompletedEventArgs args)
                        {
                            // PrepareRefreshTable fetches data on the worker thread. RefreshTable
                            // fills the bound table on the UI thread, and its result decides
                            // success.
                            success = FNLServerUsageInfoViewModel.RefreshTable();
                            StopProgressBar();
                            ApplicationState.Instance.MainWindowViewModel.SetTabAccessibilityForAsyncLicenseActions(true);

                            if (success)
                            {
                                ClearDataServerStateDirty();
                                var msg = "Finished retrieving license data from the server successfully.";
                                NotifyUserActionCompleted(msg);
                            }
                            else
                            {
                                var msg = "Failed retrieving license data from the server.";
                                NotifyUserActionCompleted(msg);
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        string m = "Failed retrieving license data from the server.";
                        MessageHandler.Instance.WriteExceptionToLog(m, ex, true);
                        NotifyUserActionCompleted(m);
                    }
                }
                else
                {
                    FNLServerUsageInfoViewModel.ClearTable();
                }
            }
        }

        private void tabItemAdministration_GotFocus(object sender, RoutedEventArgs e)
        {
            BorrowConfig.SetAdministrationText();
        }

        private void buttonLicBorImport_Click(object sender, RoutedEventArgs e)
        {
            // The radio buttons share a group, so at most one of the two branches runs.
            if (radioButtonIniFileFormat.IsChecked == true)
            {
                ImportLicbConfigFromIni();
            }
            if (radioButtonXmlFileFormat.IsChecked == true)
            {
                ImportLicbConfigFromXml();
            }
        }

        /// <summary>
        /// Imports the borrowing configuration from an INI file. On failure the reasons returned in
        /// details are shown with an error icon.
        /// </summary>
        private void ImportLicbConfigFromIni()
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.InitialDirectory = MruPathAccessor.GetLastDirectory(Properties.Settings.Default.LicBLastIniImportPath);
            fileDialog.Filter = Properties.Resources.LicB_IniFilesFilter;
            fileDialog.Multiselect = false;
            fileDialog.CheckFileExists = true;
            fileDialog.CheckPathExists = true;
            Nullable<bool> isCanceled = fileDialog.ShowDialog();
            Properties.Settings.Default.LicBLastIniImportPath = MruPathAccessor.StoreLastDirectory(isCanceled, Properties.Settings.Default.LicBLastIniImportPath, fileDialog.FileName);
            Properties.Settings.Default.Save();

            if (isCanceled == true)
            {
                string details;
                if (this.BorrowConfig.ImportConfigFromIni(fileDialog.FileName,  out details))
                {
                    MessageHandler.Instance.WriteToLogAndDisplay("Import of license borrowing configuration succeeded. File: "+fileDialog.FileName, Properties.Resources.IM_CaptionInstallationManager, 
                        MessageBoxButton.OK, MessageBoxImage.Asterisk, false);
                }
                else
                {
                    StringBuilder dlgMessage = new StringBuilder();
                    dlgMessage.Append("Import of license borrowing configuration to file: ");
                    dlgMessage.Append(fileDialog.FileName);
                    dlgMessage.AppendLine("failed for the following reasons: ");
                    dlgMessage.AppendLine();
                    dlgMessage.AppendLine(details);

                    MessageHandler.Instance.WriteToLogAndDisplay(dlgMessage.ToString(), Properties.Resources.IM_CaptionInstallationManager, 
                        MessageBoxButton.OK, MessageBoxImage.Error, false);
                }
            }
        }

        /// <summary>
        /// Same as the INI import, but with the XML filter, its own remembered folder and
        /// ImportConfigFromXml.
        /// </summary>
        private void ImportLicbConfigFromXml()
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.InitialDirectory = MruPathAccessor.GetLastDirectory(Properties.Settings.Default.LicBLastXmlImportPath);
            fileDialog.Filter = Properties.Resources.LicB_XmlFilesFilter;
            fileDialog.Multiselect = false;
            fileDialog.CheckFileExists = true;
            fileDialog.CheckPathExists = true;
            Nullable<bool> isCanceled = fileDialog.ShowDialog();
            Properties.Settings.Default.LicBLastXmlImportPath = MruPathAccessor.StoreLastDirectory(isCanceled, Properties.Settings.Default.LicBLastXmlImportPath, fileDialog.FileName);
            Properties.Settings.Default.Save();

            if (isCanceled == true)
            {
                string details;
                if (this.BorrowConfig.ImportConfigFromXml(fileDialog.FileName,  out details))
                {
                    MessageHandler.Instance.WriteToLogAndDisplay("Import of license borrowing configuration succeeded. File: " + fileDialog.FileName, Properties.Resources.IM_CaptionInstallationManager,
                        MessageBoxButton.OK, MessageBoxImage.Asterisk, false);
                }
                else
                {
                    StringBuilder dlgMessage = new StringBuilder();
                    dlgMessage.Append("Import of license borrowing configuration to file: ");
                    dlgMessage.Append(fileDialog.FileName);
                    dlgMessage.AppendLine("failed for the following reasons: ");
                    dlgMessage.AppendLine();
                    dlgMessage.AppendLine(details);

                    MessageHandler.Instance.WriteToLogAndDisplay(dlgMessage.ToString(), Properties.Resources.IM_CaptionInstallationManager, 
                        MessageBoxButton.OK, MessageBoxImage.Error, false);
                }
            }

        }

        /// <summary>
        /// The export follows the checked format radio button, like the import above.
        /// </summary>
        private void buttonLicBorExport_Click(object sender, RoutedEventArgs e)
        {
            if (radioButtonIniFileFormat.IsChecked == true)
            {
                ExportLicbConfigAsIni();
            }
            if (radioButtonXmlFileFormat.IsChecked == true)
            {
                ExportLicbConfigAsXml();
            }
            
        }

        /// <summary>
        /// Writes the borrowing configuration as XML to a chosen file. On failure the reasons
        /// returned in details are shown with an error icon.
        /// </summary>
        private void ExportLicbConfigAsXml()
        {
            SaveFileDialog fileDialog = new SaveFileDialog();
            fileDialog.Filter = Properties.Resources.LicB_XmlFilesFilter;
            fileDialog.InitialDirectory = MruPathAccessor.GetLastDirectory(Properties.Settings.Default.LicBLastXmlExportPath);
            fileDialog.CheckPathExists = true;
            Nullable<bool> isCanceled = fileDialog.ShowDialog();
            Properties.Settings.Default.LicBLastXmlExportPath = MruPathAccessor.StoreLastDirectory(isCanceled, Properties.Settings.Default.LicBLastXmlExportPath, fileDialog.FileName);
            Properties.Settings.Default.Save();

            if (isCanceled == true)
            {
                string details;
                if (BorrowConfig.ExportConfigAsXml(fileDialog.FileName,  out details))
                {
                    MessageHandler.Instance.WriteToLogAndDisplay("Export of license borrowing configuration succeeded. File: " + fileDialog.FileName, Properties.Resources.IM_CaptionInstallationManager, 
                        MessageBoxButton.OK, MessageBoxImage.Asterisk, false);
                }
                else
                {
                    StringBuilder dlgMessage = new StringBuilder();
                    dlgMessage.Append("Export of license borrowing configuration to file: ");
                    dlgMessage.Append(fileDialog.FileName);
                    dlgMessage.AppendLine("failed for the following reasons: ");
                    dlgMessage.AppendLine();
                    dlgMessage.AppendLine(details);

                    MessageHandler.Instance.WriteToLogAndDisplay(dlgMessage.ToString(), Properties.Resources.IM_CaptionInstallationManager, 
                        MessageBoxButton.OK, MessageBoxImage.Error, false);
                }
            }
        }

        /// <summary>
        /// Same as the XML export, but with the INI filter, its own remembered folder and
        /// ExportConfigAsIni.
        /// </summary>
        private void ExportLicbConfigAsIni()
        {
            SaveFileDialog fileDialog = new SaveFileDialog();
            fileDialog.Filter = Properties.Resources.LicB_IniFilesFilter;
            fileDialog.InitialDirectory = MruPathAccessor.GetLastDirectory(Properties.Settings.Default.LicBLastIniExportPath);
            fileDialog.CheckPathExists = true;
            Nullable<bool> isCanceled = fileDialog.ShowDialog();
            Properties.Settings.Default.LicBLastIniExportPath = MruPathAccessor.StoreLastDirectory(isCanceled, Properties.Settings.Default.LicBLastIniExportPath, fileDialog.FileName);
            Properties.Settings.Default.Save();

            if (isCanceled == true)
            {
                string details;
                if (this.BorrowConfig.ExportConfigAsIni(fileDialog.FileName, out details))
                {
                    MessageHandler.Instance.WriteToLogAndDisplay("Export of license borrowing configuration succeeded. File: " + fileDialog.FileName, Properties.Resources.IM_CaptionInstallationManager,
                        MessageBoxButton.OK, MessageBoxImage.Asterisk, false);
                }
                else
                {
                    StringBuilder dlgMessage = new StringBuilder();
                    dlgMessage.Append("Export of license borrowing configuration to file: ");
                    dlgMessage.Append(fileDialog.FileName);
                    dlgMessage.AppendLine("failed for the following reasons: ");
                    dlgMessage.AppendLine();
                    dlgMessage.AppendLine(details);

                    MessageHandler.Instance.WriteToLogAndDisplay(dlgMessage.ToString(), Properties.Resources.IM_CaptionInstallationManager, 
                        MessageBoxButton.OK, MessageBoxImage.Error, false);
                }
            }
        }
        /// <summary>
        /// Checking a format button records it as the default through BorrowConfig.
        /// ResetLicenseBorrowing reads that default back when the control loads.
        /// </summary>
        private void radioButtonXmlFileFormat_Checked(object sender, RoutedEventArgs e)
        {
            this.BorrowConfig.SetDefaultConfigFileFormatToXml();
        }

        private void radioButtonIniFileFormat_Checked(object sender, RoutedEventArgs e)
        {
            this.BorrowConfig.SetDefaultConfigFileFormatToIni();
        }

        /// <summary>
        /// The refresh button reloads without the confirmation dialog and marks both cached tabs
        /// dirty.
        /// </summary>
        private void buttonLicBorRefreshDatFromServer_Click(object sender, RoutedEventArgs e)
        {
            ReInitializeLicenseBorrowing();
        }

        /// <summary>
        /// The indicator starts black with the text "unknown". In this class only the completion
        /// handler of the server load changes it, to green or to red.
        /// </summary>
        private Brush serverAvailabilityColor = Brushes.Black;
        public Brush ServerAvailabilityColor
        {
            get { return serverAvailabilityColor; }
            set
            {
                if (value != serverAvailabilityColor)
                {
                    serverAvailabilityColor = value;
                    OnPropertyChanged("ServerAvailabilityColor");
                }
            }
        }

        /// <summary>
        /// Sets the indicator to green with the connected text. Both property setters raise
        /// PropertyChanged only when the value actually changes.
        /// </summary>
        public void SetLicBServerAvailable()
        {
            this.ServerAvailabilityColor = Brushes.ForestGreen;
            this.ServerAvailabilityText = "Server state: connected.";
        }

        public void SetLicBServerUnAvailable()
        {
            this.ServerAvailabilityColor = Brushes.Red;
            this.ServerAvailabilityText = "Server state: unconnected.";
        }

        private string serverAvailabilityText = "Server state: unknown.";

        public string ServerAvailabilityText
        {
            get
            {
                return this.serverAvailabilityText;
            }

            set
            {
                if (value != this.serverAvailabilityText)
                {
                    this.serverAvailabilityText = value;
                    OnPropertyChanged("ServerAvailabilityText");
                }
            }
        }

        /// <summary>
        /// Marking the data dirty first makes the refresh run even after an earlier successful
        /// load. The user is still asked first.
        /// </summary>
        private void buttonRefreshFnlServerUsage_Click(object sender, RoutedEventArgs e)
        {
            SetDataServerStateDirty();
            this.RefreshDataServerState(false);

        }

        /// <summary>
        /// Marking the data dirty first makes the local state reload each time the button is
        /// pressed.
        /// </summary>
        private void buttonRefreshLocalBorrowUsage_Click(object sender, RoutedEventArgs e)
        {
            SetDataLocalBorrowStateDirty();
            this.RefreshDataLocalBorrowState(true);
        }

        private void tabItemAdministration_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void ResetToStoredValues()
        {
            // UpdateTarget reloads each text box from BorrowConfig through its OneWay binding,
            // which drops anything typed but not saved.
            this.textBoxLicBorFlexLMPort.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            this.textBoxLicBorServerAddr.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            this.textBoxLicBorMail.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
            this.textBoxLicBorWarnDays.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
        }

        private void tabControlLicBorTopics_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabControl lbtc = sender as TabControl;
            if (lbtc != null)
            {
                // Each time the Administration tab is selected, its fields are reloaded from the
                // stored values, so abandoned edits do not come back.
                if (e.AddedItems.Count == 1)
                {
                    // AddedItems holds the newly selected tab; a normal switch between topics adds
                    // a single item.
                    if (this.tabItemAdministration == e.AddedItems[0])
                    {
                        ResetToStoredValues();
                    }
                }
            }
        }
    }

}
