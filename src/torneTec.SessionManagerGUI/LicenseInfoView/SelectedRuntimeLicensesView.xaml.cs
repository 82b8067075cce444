/*
 * Window that shows the runtime license rows passed in by the caller. The list is assigned before
 * InitializeComponent, so XAML bindings can already read it when the window loads. The OK button
 * ends the window with a true DialogResult.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using torneTec.SessionManagerGUI.FileAccessor;

namespace torneTec.SessionManagerGUI.LicenseInfoView
{
    /// <summary>
    /// Interaction logic for Runtime licenses on SelectedRuntimeLicensesView.xaml 
    /// </summary>
    public partial class SelectedRuntimeLicensesView : Window
    {
        public List<RuntimeLicenseViewModel> SelectedRuntimeLicenses { get; private set; }

        public SelectedRuntimeLicensesView(List<RuntimeLicenseViewModel> selectedRuntimeLicenses)
        {
            // select runtime licenses
            SelectedRuntimeLicenses = selectedRuntimeLicenses;
            InitializeComponent();
        }

        private void buttonOk_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
