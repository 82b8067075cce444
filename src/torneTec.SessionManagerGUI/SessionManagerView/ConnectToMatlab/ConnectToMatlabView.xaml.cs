using System.ComponentModel;
using System.Windows.Controls;

namespace torneTec.SessionManagerGUI.SessionManagerView.ConnectToMatlab
{
    /// <summary>
    /// The installation set's list of this tab, bound to the installations view model; sorted by MatlabRootDirectory.
    /// </summary>
    public partial class ConnectToMatlabView : UserControl
    {
        public ConnectToMatlabView()
        {
            InitializeComponent();
        }

        internal void SetSortDescriptions()
        {
            this.listBox.Items.SortDescriptions.Clear();
            this.listBox.Items.SortDescriptions.Add(new SortDescription("MatlabRootDirectory", ListSortDirection.Ascending));
        }
    }
}
