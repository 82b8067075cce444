using System.ComponentModel.Composition;

namespace torneTec.InstallationManager.Licensing.Views
{
    /// <summary>
    /// Interaction logic for CreateContainerFinishView.xaml
    /// </summary>
    [Export("CreateContainerFinishView")]
    public partial class CreateContainerFinishView : LicenseAdministrationBaseView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateContainerFinishView"/> class.
        /// </summary>
        public CreateContainerFinishView()
        {
            // Creates the XAML controls. The view is exported as "CreateContainerFinishView", and
            // lookups must use exactly that contract name.
            InitializeComponent();
        }

    }

}
