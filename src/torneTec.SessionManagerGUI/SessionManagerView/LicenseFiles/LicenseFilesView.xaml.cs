using System.ComponentModel;
using System.Windows.Controls;

namespace torneTec.SessionManagerGUI.SessionManagerView.LicenseFiles
{
    /// <summary>
    /// The installation set's list of this tab, bound to the installations view model; sorted by Path.
    /// </summary>
    public partial class LicenseFilesView : UserControl
    {
        public LicenseFilesView()
        {
            InitializeComponent();
        }

        internal void SetSortDescriptions()
        {
            this.listBox.Items.SortDescriptions.Clear();
            this.listBox.Items.SortDescriptions.Add(new SortDescription("Path", ListSortDirection.Ascending));
        }
    }
}
