/*
 * Dialog view that loads its markup and then creates its own DiskSpaceDetailViewModel as the data
 * context.
 */
using System.Windows.Controls;
using torneTec.SetupGen.MasterSetup.ViewModels;

namespace torneTec.SetupGen.MasterSetup.Dialogs
{
    /// <summary>
    /// Interaction logic for DiskSpaceDetail.xaml
    /// </summary>
    public partial class DiskSpaceDetail : UserControl
    {
        public DiskSpaceDetail()
        {
            InitializeComponent();
            DataContext = new DiskSpaceDetailViewModel();
        }
    }
}
