/*
 * Holds an observable list of caption and description tool tip entries. The list is created empty
 * so that bound views see entries as they are added.
 */
using System.Collections.ObjectModel;


namespace torneTec.Common.GUI.VirtualTreeListControl.GUI.ToolTips
{
    public class ToolTipsViewModel
    {
        public ToolTipsViewModel()
        {
            ToolTips = new ObservableCollection<ToolTipInfo>();
        }

        /// <summary>
        /// Gets the current tool tips
        /// </summary>
        public ObservableCollection<ToolTipInfo> ToolTips { get; set; }
    }
}
