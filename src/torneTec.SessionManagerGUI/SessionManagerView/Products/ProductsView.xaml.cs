using System.ComponentModel;
using System.Windows.Controls;

namespace torneTec.SessionManagerGUI.SessionManagerView.Products
{
    /// <summary>
    /// The installation set's list of this tab, bound to the installations view model; sorted by DisplayName.
    /// </summary>
    public partial class ProductsView : UserControl
    {
        public ProductsView()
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
