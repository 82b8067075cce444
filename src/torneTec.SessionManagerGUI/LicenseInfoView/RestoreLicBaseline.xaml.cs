/*
 * Lets the user choose one license configuration backup to restore. The dialog works on a private
 * list of the items it is given, sorted and then reversed so they run in descending order of the
 * items' own comparison. Only the first 25 are shown unless show-all is ticked. The list is
 * rebuilt on load and on each show-all toggle, keeping the current choice when it is still listed.
 * OK closes the dialog only once a backup is chosen, which is then available as SelectedBackup.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using torneTec.SessionManagerGUI.UserMessages;
using torneTec.SessionManagerGUI.Utils;

namespace torneTec.SessionManagerGUI.LicenseInfoView
{
    /// <summary>
    /// Interaction logic for RestoreLicBaseline.xaml
    /// </summary>
    public partial class RestoreLicBaseline : Window
    {
        private List<LicenseBackupItem> source;
        public ObservableCollection<LicenseBackupItem> LicenseBackups { get; private set; }
        internal LicenseBackupItem SelectedBackup { get; private set; }

        public RestoreLicBaseline(ObservableCollection<LicenseBackupItem> licenseBackups)
        {
            // A copy, so sorting here does not reorder the caller's collection.
            source = new List<LicenseBackupItem>(licenseBackups);
            // Stays empty until the Loaded event fills it through FilterNewestBaselines.
            LicenseBackups = new ObservableCollection<LicenseBackupItem>();
            
            InitializeComponent();
        }

        private void buttonRestoreLicOk_Click(object sender, RoutedEventArgs e)
        {
            SelectedBackup = comboBoxLicenseBaselineItems.SelectedItem as LicenseBackupItem;
            if (SelectedBackup != null)
            {
                // Setting DialogResult closes the window. Without a selection the dialog stays
                // open and shows a hint instead.
                DialogResult = true;
            }
            else
            {
                MessageHandler.Instance.WriteToLogAndDisplay(
                    "Select a license configuration backup first or press Cancel to abort.",
                    Properties.Resources.IM_CaptionInstallationManager,
                    MessageBoxButton.OK,
                    MessageBoxImage.Information,
                    false);
            }
        }

        private void windowRestoreLicenseBaseline_Loaded(object sender, RoutedEventArgs e)
        {
            FilterNewestBaselines();
        }

        private void FilterNewestBaselines()
        {
            // Saved first, because clearing the bound items drops the combo box selection.
            object prevItem = comboBoxLicenseBaselineItems.SelectedItem;
            LicenseBackups.Clear();
            // List.Sort needs LicenseBackupItem to be comparable, otherwise it throws
            // InvalidOperationException. Sorting afresh each time makes repeated toggles give the
            // same order.
            source.Sort();
            source.Reverse();
            if (checkBoxRestoreLicShowAll.IsChecked == true)
            {
                foreach (LicenseBackupItem lbi in source)
                {
                    LicenseBackups.Add(lbi);
                }
            }
            else
            {
                int i = 0;
                foreach (LicenseBackupItem lbi in source)
                {
                    // Example: with 40 backups and show-all unticked, the first 25 after the
                    // reversal are shown and the other 15 are hidden.
                    if (i< 25)
                    {
                        LicenseBackups.Add(lbi);
                        i++;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            LicenseBackupItem lbiNow = prevItem as LicenseBackupItem;
            // The old selection comes back only if it is still listed; an entry cut off by
            // unticking show-all is left unselected.
            if (null != lbiNow && LicenseBackups.Contains(lbiNow))
            {
                comboBoxLicenseBaselineItems.SelectedItem = prevItem;
            }
        }

        private void checkBoxRestoreLicShowAll_Checked(object sender, RoutedEventArgs e)
        {
            FilterNewestBaselines();
        }

        private void checkBoxRestoreLicShowAll_Unchecked(object sender, RoutedEventArgs e)
        {
            FilterNewestBaselines();
        }
    }
}
