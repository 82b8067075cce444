/*
 * Lets the user tick license configuration backups and delete them after a confirmation prompt.
 * Confirmed rows are removed from the collection handed to the constructor and appended to
 * ToBeDeleted. LicenseBackups is that same collection instance, so the removals also show in the
 * caller's collection. ShowingEditor stops the IsSelected checkbox from opening on rows whose
 * CanUserDelete is false, so those rows can never be ticked.
 */
using torneTec.SessionManagerGUI.Utils;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DevExpress.Xpf.Grid;
using torneTec.SessionManagerGUI.UserMessages;

namespace torneTec.SessionManagerGUI.LicenseInfoView
{
    /// <summary>
    /// Interaction logic for ManageLicenseBaseline.xaml
    /// </summary>
    public partial class ManageLicenseBaseline : Window
    {
        public List<LicenseBackupItem> ToBeDeleted { get; set; }
        public ObservableCollection<LicenseBackupItem> LicenseBackups { get; private set; }

        public ManageLicenseBaseline(ObservableCollection<LicenseBackupItem> licenseBackups)
        {
            ToBeDeleted = new List<LicenseBackupItem>();
            // Stores the reference, not a copy: removals take effect in the caller's collection at
            // once, however the dialog is closed afterwards.
            LicenseBackups = licenseBackups;

            InitializeComponent();
        }

        private void buttonManageLicOk_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void tableViewLicenseConfigBackup_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
           
        }

        private void buttonDeleteSelected_Click(object sender, RoutedEventArgs e)
        {
            // Selected rows are gathered into a separate list first, because removing from
            // LicenseBackups while enumerating it would throw.
            List<LicenseBackupItem> selectedForDeletionForVM = new List<LicenseBackupItem>();
            foreach (LicenseBackupItem lbi in LicenseBackups)
            {
                if (lbi.IsSelected)
                {
                    selectedForDeletionForVM.Add(lbi);
                }
            }
            MessageBoxResult result = MessageHandler.Instance.WriteToLogAndDisplay(
                "Deletion of license configuration backups cannot be undone. Confirm to proceed by pressing OK or Cancel to abort.",
                    Properties.Resources.IM_CaptionInstallationManager,
                    MessageBoxButton.OKCancel,
                    MessageBoxImage.Warning,
                    false);
            // Any answer other than OK leaves both LicenseBackups and ToBeDeleted unchanged.
            if (result == MessageBoxResult.OK)
            {
                foreach (LicenseBackupItem lbi in selectedForDeletionForVM)
                {
                    // An item moves only if it is still ticked, so each confirmed row is removed
                    // once and added to ToBeDeleted once.
                    if (lbi.IsSelected)
                    {
                        LicenseBackups.Remove(lbi);
                        ToBeDeleted.Add(lbi);
                    }
                }
            }
            
        }

        private void tableViewLicenseConfigBackup_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            TableView tableView = sender as TableView;
            if (null == tableView) { return; }
            ColumnBase colBase = tableView.DataControl.CurrentColumn;
            if (null == colBase) { return; }
            RowData rowData = tableView.FocusedRowData;
            LicenseBackupItem lbi = rowData.Row as LicenseBackupItem;
            if (null == lbi) { return; }
            tableView.HideEditor();
            // Only the IsSelected column is guarded; cancelling the editor keeps non-deletable
            // rows unticked and therefore out of any deletion.
            if (colBase.FieldName == "IsSelected")
            {
                if (lbi.CanUserDelete == false) { e.Cancel = true; }//no changes allowed
            }
        }

        private void buttonManageLicCancel_Click(object sender, RoutedEventArgs e)
        {
            
        }

    }
}
