using System.ComponentModel.Composition;
using System.Windows;

namespace torneTec.InstallationManager.Licensing.Views
{
    /// <summary>
    /// Interaction logic for CreateContainerChooseContextFile.xaml
    /// </summary>
    [Export("CreateContainerChooseContextFile")]
    public partial class CreateContainerChooseContextFile : LicenseAdministrationBaseView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateContainerChooseContextFile"/> class.
        /// </summary>
        public CreateContainerChooseContextFile()
        {
            // Builds the controls from XAML. MEF exposes this view only under the contract string
            // "CreateContainerChooseContextFile", which callers must match.
            InitializeComponent();
        }
    }
}
