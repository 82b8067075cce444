/*
 * Hosts the list of MATLAB installations and forwards user actions to the shared
 * MatlabInstallationsViewModel taken from the application state, which is also the data context.
 * Buttons in each row act on the MatlabInstallationInfo in their own data context: the integration
 * button toggles the hook, and the remove button deletes the entry, as does the Delete key for the
 * selected item. The path combo box and the folder browser feed new paths to the view model.
 * Update selects the first item and reapplies the sort order, and IsClosing persists the recently
 * used paths.
 */
using System;
using System.ComponentModel;

using torneTec.Common.Matlab;
using torneTec.SessionManager;
using torneTec.SessionManager.EventArgs;
using torneTec.SessionManager.Services;
using torneTec.SessionManagerGUI.MatlabInstallationsVM;
using torneTec.SessionManagerGUI.Properties;
using torneTec.SessionManagerGUI.Validator;
using System.Windows.Forms;
using System.Windows;

namespace torneTec.SessionManagerGUI.MatlabInstallationsView
{
    /// <summary>
    /// Interaction logic for MatlabInstallationsView.xaml
    /// </summary>
    public partial class MatlabInstallationsView : System.Windows.Controls.UserControl, SessionManagerView.IUpdateView
    {
        private MatlabInstallationsViewModel viewModel;

        /// <remarks />
        public MatlabInstallationsView()
        {
            // The wait cursor covers fetching the view model and building the XAML; setting it
            // back to null returns cursor control to the elements.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            viewModel = ApplicationState.Instance.MainWindowViewModel.MatlabInstallationsVM;
            InitializeComponent();
            DataContext = viewModel;
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <remarks />
        internal void IsClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            viewModel.SaveMRUToSettings();
        }

        private void HandleUserRequestToDeleteMatlabIntegrationEntry()
        {
            // SelectedItem is null when nothing is selected, and that null is passed on to the
            // view model as is.
            MatlabInstallationInfo selectedEntry = listBoxMatlabInstallations.SelectedItem as MatlabInstallationInfo;
            viewModel.HandleUserRequestToDeleteMatlabIntegrationEntry(selectedEntry);
        }

        private void ButtonMatlabIntegrationClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var clickedElement = sender as System.Windows.FrameworkElement;
            var selectedEntry = clickedElement != null ? clickedElement.DataContext as MatlabInstallationInfo : null;

            // The button lives inside the item template, so its data context is the entry of the
            // clicked row, whether or not that row is selected in the list box.
            if (selectedEntry == null)
            {
                SessionManagerLogging.WriteErrorLogEntry("Error in method " +
                                                         "torneTec.SessionManagerGUI.MatlabInstallationsView.MatlabInstallationsView.ButtonMatlabIntegrationClick" +
                                                         ": Could not get a MatlabInstallationInfo item. Method does nothing.");
            }
            else
            {
                // The direction is decided by asking the integration manager at click time, not by
                // the ActionText shown on the button.
                if (selectedEntry.IsDsMatlabHookInstalled)
                {
                    selectedEntry.RemoveDsMatlabHook();
                }
                else
                {
                    selectedEntry.AddDsMatlabHook();
                }
            }
        }

        private void buttonRemoveIntegration_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The button lives inside the item template, so it removes the entry of its own row.
            var clickedElement = sender as System.Windows.FrameworkElement;
            // A null sender, or a data context of another type, passes null to the view model.
            viewModel.HandleUserRequestToDeleteMatlabIntegrationEntry(clickedElement != null ? clickedElement.DataContext as MatlabInstallationInfo : null);
        }

        private void listBoxMatlabInstallations_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (System.Windows.Input.Key.Delete == e.Key)
            {
                HandleUserRequestToDeleteMatlabIntegrationEntry();
            }
        }

        private void comboBox_MatlabPath_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (System.Windows.Input.Key.Return == e.Key)
            {
                // Return adds the path held in the view model's CurrentMatlabPath, not the combo
                // box's selected item.
                viewModel.AddMatlabInstallationByPath(viewModel.CurrentMatlabPath);
            }
        }

        private void buttonAddMatlabIntegration_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var browser = new FolderBrowserDialog();
            browser.ShowNewFolderButton = true;
            browser.Description = "Select the Matlab Installation root directory, to integrate " +
                           "torneTec Software in a Matlab Installation:";

            // With no current path, the dialog starts at the My Computer root; otherwise it opens
            // on the current path.
            if (string.IsNullOrEmpty(viewModel.CurrentMatlabPath))
            {
                browser.RootFolder = Environment.SpecialFolder.MyComputer;
            }
            else
            {                
                browser.SelectedPath = viewModel.CurrentMatlabPath;
            }

            // Only a confirmed dialog adds the chosen folder; cancelling changes nothing.
            if (browser.ShowDialog() == DialogResult.OK)
            {
                viewModel.AddCustomMatlabInstallationByPath(browser.SelectedPath); 
            }            
        }

        public void Update()
        {
            SelectFirstElement();
            SetSortingOrderOfListboxes();
        }

        private bool SelectFirstElement()
        {
            // Clearing first leaves the list with no selection when it is empty.
            listBoxMatlabInstallations.SelectedItem = null;
            
            if (listBoxMatlabInstallations.Items.Count > 0)
            {
                listBoxMatlabInstallations.SelectedItem = listBoxMatlabInstallations.Items[0];
                listBoxMatlabInstallations.ScrollIntoView(listBoxMatlabInstallations.Items[0]);
            }
            return true;
        }

        private void SetSortingOrderOfListboxes()
        {
            // Cleared first, so repeated Update calls do not stack duplicate sort keys. Items sort
            // ascending by Release, then MatlabVersion, BitVersion and MatlabRootDirectory, all
            // string properties. Unverified entries share the placeholder text in the first three
            // keys, so among themselves they sort by root directory.
            listBoxMatlabInstallations.Items.SortDescriptions.Clear();
            listBoxMatlabInstallations.Items.SortDescriptions.Add(new SortDescription("Release", ListSortDirection.Ascending));
            listBoxMatlabInstallations.Items.SortDescriptions.Add(new SortDescription("MatlabVersion", ListSortDirection.Ascending));
            listBoxMatlabInstallations.Items.SortDescriptions.Add(new SortDescription("BitVersion", ListSortDirection.Ascending));
            listBoxMatlabInstallations.Items.SortDescriptions.Add(new SortDescription("MatlabRootDirectory", ListSortDirection.Ascending));
        }

        private void comboBox_MatlabPath_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The validation message is cleared on every selection change, including one that only
            // removes the selection.
            viewModel.ClearCurrentMatlabPathValidationStatusMessage();

            // Only a single newly selected item is forwarded; an item that is not a string reaches
            // the view model as null.
            if (e.AddedItems.Count == 1)
            {
                string newSelectedPath = e.AddedItems[0] as string;
                viewModel.CustomMatlabPathChanged(newSelectedPath);
            }
        }

        private void listBoxMatlabInstallation_DoubleClick(object sender, RoutedEventArgs e)
        {
            // Expects the list box item container as sender, and silently ignores any other sender
            // or any content that is not a MatlabInstallationInfo.
            var listBoxItem = sender as System.Windows.Controls.ListBoxItem;
            if (listBoxItem == null)
            {
                return;
            }

            var matlabInstallationInfo = listBoxItem.Content as MatlabInstallationInfo;
            if (matlabInstallationInfo == null)
            {
                return;
            }
            viewModel.ExploreMlRoot(matlabInstallationInfo);
        }

        private void menuItemClearMlMru_Click(object sender, RoutedEventArgs e)
        {
            viewModel.ClearMlMru();
        }
    }
}
