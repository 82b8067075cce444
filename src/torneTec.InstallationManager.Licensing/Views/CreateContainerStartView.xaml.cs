using System.ComponentModel.Composition;

namespace torneTec.InstallationManager.Licensing.Views
{
    /// <summary>
    /// Interaction logic for CreateContainerStartView.xaml
    /// </summary>
    [Export("CreateContainerStartView")]
    public partial class CreateContainerStartView : LicenseAdministrationBaseView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateContainerStartView"/> class.
        /// </summary>
        public CreateContainerStartView()
        {
            // Loads the XAML. Callers resolve this view by the MEF contract name
            // "CreateContainerStartView", so that string must stay unchanged.
            InitializeComponent();
        }

    }

}
