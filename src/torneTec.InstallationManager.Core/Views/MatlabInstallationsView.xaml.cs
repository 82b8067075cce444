/*
 * Code-behind for the Matlab installations view. MEF creates it through the export and injects a
 * MatlabInstallationsViewModel into the imported ViewModel property.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using torneTec.InstallationManager.Core.ViewModels;

namespace torneTec.InstallationManager.Views
{
    /// <summary>
    /// Interaction logic for MatlabInstallationsView.xaml
    /// </summary>
    [Export(typeof(MatlabInstallationsView))]
    public partial class MatlabInstallationsView
    {
        public MatlabInstallationsView()
        {
            this.InitializeComponent();
        }

        [Import]
        public MatlabInstallationsViewModel ViewModel
        {
            get
            {
                return this.DataContext as MatlabInstallationsViewModel;
            }

            private set
            {
                // The injected view model becomes the DataContext the markup binds to, and the
                // getter reads it back through an as-cast.
                this.DataContext = value;
            }
        }
    }
}
