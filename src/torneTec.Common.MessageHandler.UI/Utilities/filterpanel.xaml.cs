using System.Windows.Controls;

namespace torneTec.Common.MessageHandler.Utilities
{
    /// <summary>
    /// Interaction logic for FilterPanel.xaml
    /// </summary>
    internal partial class FilterPanel : UserControl
    {
        /// <summary>
        /// Code-behind for the XAML panel; InitializeComponent builds its elements.
        /// </summary>
        public FilterPanel()
        {
            InitializeComponent();
        }
    }
}
