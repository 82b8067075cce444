/*
 * Makes the protected BringIndexIntoView public, so an item can be scrolled into view by index.
 */
using System.Windows.Controls;

namespace torneTec.Common.GUI.VirtualTreeListControl.GUI
{
    public class MyVirtualizingStackPanel : VirtualizingStackPanel
    {
        public void BringIntoView(int index)
        {
            this.BringIndexIntoView(index);
        }
    }
}
