/*
 * Code-behind for the extensions view: MEF creates it through the export and injects an
 * AppExtensionsViewModel into the imported ViewModel property.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using torneTec.InstallationManager.Core.ViewModels;

namespace torneTec.InstallationManager.Core.Views
{
    /// <summary>
    /// Interaction logic for AppExtensionsView.xaml
    /// </summary>
    [Export(typeof(AppExtensionsView))]
    public partial class AppExtensionsView
    {
        public AppExtensionsView()
        {
            this.InitializeComponent();
        }

        [Import]
        public AppExtensionsViewModel ViewModel
        {
            get
            {
                return this.DataContext as AppExtensionsViewModel;
            }

            // The setter stores the injected view model as DataContext, so the getter's cast
            // returns null until composition has run.
            private set
            {
                this.DataContext = value;
            }
        }
    }
}
