using System.ComponentModel;
using System.Windows.Controls;

namespace torneTec.SessionManagerGUI.SessionManagerView.Extensions
{
    /// <summary>
    /// The installation set's list of this tab, bound to the installations view model; sorted by DisplayName.
    /// </summary>
    public partial class ExtensionsView : UserControl
    {
        public ExtensionsView()
        {
            InitializeComponent();
        }

        internal void SetSortDescriptions()
        {
            this.listBox.Items.SortDescriptions.Clear();
            this.listBox.Items.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));
        }
    }
}
