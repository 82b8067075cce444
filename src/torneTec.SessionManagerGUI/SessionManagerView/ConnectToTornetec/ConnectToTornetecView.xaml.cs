using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace torneTec.SessionManagerGUI.SessionManagerView.ConnectToTornetec
{
    /// <summary>
    /// The installation set's list of this tab, bound to the installations view model; sorted by DisplayName. A
    /// row's check box integrates the selected set into that classic set or takes it out again, and then shows
    /// what the files say.
    /// </summary>
    public partial class ConnectToTornetecView : UserControl
    {
        public ConnectToTornetecView()
        {
            InitializeComponent();
        }

        internal void SetSortDescriptions()
        {
            this.listBox.Items.SortDescriptions.Clear();
            this.listBox.Items.SortDescriptions.Add(new SortDescription("DisplayName", ListSortDirection.Ascending));
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            TornetecClassicInfo info = (TornetecClassicInfo)((FrameworkElement)sender).DataContext;
            if (info.IsChecked)
            {
                info.Integrate();
            }
            else
            {
                info.Disintegrate();
            }

            info.Initialize();
        }
    }
}
