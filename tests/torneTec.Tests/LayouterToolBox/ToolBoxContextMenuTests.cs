using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using torneTec.Visualization.Layouter;
using Xunit;

namespace torneTec.Tests.LayouterToolBox
{
    /// <summary>
    /// Part 061, job 4: a right click on a node offers Remove, which takes the node out and raises
    /// Removed with it; on an empty spot the menu has no Remove item and is not shown.
    /// </summary>
    public class ToolBoxContextMenuTests
    {
        [Fact]
        public void RemoveFromTheContextMenu()
        {
            using (ToolBoxHost host = new ToolBoxHost())
            {
                DrivenBox box = host.Box;
                ToolBoxNode four = host.Node("Four");
                box.Click(box.At(four, 80), MouseButtons.Right);
                ContextMenuStrip menu = box.LastMenu;
                Assert.Equal("context menu: Four", host.Lines.Last());
                ToolStripItem remove = menu.Items.OfType<ToolStripMenuItem>().Single();
                Assert.Equal("Remove", remove.Text);
                Assert.True(menu.Visible);

                remove.PerformClick();
                menu.Close();
                Assert.Equal("removed: Four", host.Lines.Last());
                Assert.Equal(new[] { "Five" }, host.Texts(host.Node("Beta")));
                Assert.Equal(5 * ToolBox.ItemHeight, host.Node("Five").Location.Y);
            }
        }

        [Fact]
        public void NoRemoveOnAnEmptySpot()
        {
            using (ToolBoxHost host = new ToolBoxHost())
            {
                DrivenBox box = host.Box;
                box.Click(new Point(80, box.ClientSize.Height - 5), MouseButtons.Right);
                Assert.Equal("context menu: empty spot, no Remove", host.Lines.Last());
                Assert.Empty(box.LastMenu.Items);
                Assert.False(box.LastMenu.Visible);
                Assert.Equal(3, box.RootNode.Nodes.Count);
            }
        }
    }
}
