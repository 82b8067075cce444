using FirstFloor.ModernUI.Windows;

namespace torneTec.SetupGen.MasterSetup.Content
{
    /// <summary>
    /// Interaction logic for Error404.xaml
    /// </summary>
    public partial class Error404 : ContentBase, IContent
    {
        /// <summary>
        /// Not-found page whose navigation handling all comes from ContentBase.
        /// </summary>
        public Error404()
        {
            InitializeComponent();
        }
    }
}
