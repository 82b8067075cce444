/*
 * Code-behind for a user control; its constructor only loads the XAML-defined content through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace torneTec.Common.GUI.VirtualTreeListControl.GUI.ToolTips
{
    /// <summary>
    /// Interaction logic for ToolTipControl.xaml
    /// </summary>
    public partial class ToolTipControl : UserControl
    {
        public ToolTipControl()
        {
            InitializeComponent();
        }
    }
}
