using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using torneTec.SessionManagerGUI.InstallationsVM;

namespace torneTec.SessionManagerGUI.SessionManagerView.InstallationSets
{
    /// <summary>
    /// The installation set's list of this tab, bound to the installations view model; sorted by DisplayName. Each
    /// row offers the set's actions of the view model (activate, deactivate, restore factory settings, remove),
    /// shown where the set supports them and enabled where their preconditions hold.
    /// </summary>
    public partial class InstallationSetsView : UserControl
    {
        public InstallationSetsView()
        {
            InitializeComponent();
        }

        internal void SetSortDescriptions()
        {
            this.listBox.Items.SortDescriptions.Clear();
            this.listBox.Items.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));
        }

        private InstallationsViewModel ViewModel => (InstallationsViewModel)this.DataContext;

        private static InstallationSetInfo SetOf(object sender) => (InstallationSetInfo)((FrameworkElement)sender).DataContext;

        private void Activate_Click(object sender, RoutedEventArgs e) => this.ViewModel.ActivateInstallationSet(SetOf(sender));

        private void Deactivate_Click(object sender, RoutedEventArgs e) => this.ViewModel.DeActivateInstallationSet(SetOf(sender));

        private void RestoreFactorySettings_Click(object sender, RoutedEventArgs e) => this.ViewModel.ResetToFactoryDefaults(SetOf(sender));

        private void Remove_Click(object sender, RoutedEventArgs e) => this.ViewModel.RemoveInstallationSet(SetOf(sender));
    }
}
