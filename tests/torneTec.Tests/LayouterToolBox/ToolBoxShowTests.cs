/*
 * Checks how the tool box lays out and moves through the host's file. Rows are ItemHeight apart in
 * display order, and the glyph at x = 5 collapses and expands a category. The Down key steps
 * through items and crosses category rows without selecting them. Keyboard moves scroll the box,
 * and a wide caption widens the scroll range.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using torneTec.Visualization.Layouter;
using Xunit;

namespace torneTec.Tests.LayouterToolBox
{
    /// <summary>
    /// Part 061, job 1: the file's categories and items show in rows; the glyph closes and opens a
    /// category; the arrow keys move through the rows and the box scrolls to them.
    /// </summary>
    public class ToolBoxShowTests
    {
        [Fact]
        public void RowsGlyphsKeysAndScrolling()
        {
            // At 120 px the rows do not fit, which the AutoScrollMinSize check relies on.
            using (ToolBoxHost host = new ToolBoxHost(120))
            {
                DrivenBox box = host.Box;
                Assert.Equal(new[] { "Alpha", "Beta", "Gamma" }, host.Texts(box.RootNode));
                Assert.Equal(new[] { "One", "Two", "Three" }, host.Texts(host.Node("Alpha")));
                ToolBoxNode beta = host.Node("Beta");
                // Alpha, One, Two and Three take the four rows above Beta.
                Assert.Equal(4 * ToolBox.ItemHeight, beta.Location.Y);
                // y = 2 * ItemHeight + 5 falls inside row index 2, which is Two.
                Assert.Same(host.Node("Two"), box.GetElementFromPosition(new Point(60, 2 * ToolBox.ItemHeight + 5)));
                Assert.True(box.AutoScrollMinSize.Height > box.ClientSize.Height);

                // x = 5 hits the glyph; with Alpha collapsed Beta moves up to row 1.
                box.Click(box.At(host.Node("Alpha"), 5));
                Assert.False(host.Node("Alpha").IsExpanded);
                Assert.Equal(ToolBox.ItemHeight, beta.Location.Y);
                box.Click(box.At(host.Node("Alpha"), 5));
                Assert.True(host.Node("Alpha").IsExpanded);
                Assert.Equal(4 * ToolBox.ItemHeight, beta.Location.Y);

                // From the hot category down to its first item, on through the next category,
                // which only turns hot, to the last rows.
                box.Key(Keys.Down);
                Assert.Same(host.Node("One"), box.Selection.Single());
                box.Key(Keys.Down);
                box.Key(Keys.Down);
                box.Key(Keys.Down);
                // The three Downs reach Two, Three, then Beta, which only turns hot, so nothing is
                // selected.
                Assert.Empty(box.Selection);
                Assert.Same(host.Node("Beta"), box.HotTrackElement);
                box.Key(Keys.Down);
                box.Key(Keys.Down);
                // Two more Downs reach Four, then Five.
                Assert.Same(host.Node("Five"), box.Selection.Single());
                Assert.True(box.VerticalScroll.Value > 0);
                Rectangle row = box.Selection.Cast<ToolBoxNode>().Single().DrawRectangle;
                // The row's bottom edge, in client coordinates, lies inside the visible area.
                Assert.True(row.Bottom + box.AutoScrollPosition.Y <= box.ClientSize.Height);
            }
        }

        [Fact]
        public void AWideItemAboveTheLastCategoryWidensTheScrollRange()
        {
            using (ToolBoxHost host = new ToolBoxHost())
            {
                DrivenBox box = host.Box;
                ToolBoxNode two = host.Node("Two");
                box.Click(box.At(two, 80));
                box.Key(Keys.F2);
                RichTextBox edit = box.Controls.OfType<RichTextBox>().Single(c => !c.IsDisposed);
                edit.Text = "Two, renamed to a caption far wider than the box";
                typeof(RichTextBox).GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(edit, new object[] { Keys.Enter });
                // The long caption makes the node wider than the client area, and the scroll range
                // must cover it.
                Assert.True(two.Width > box.ClientSize.Width);
                Assert.True(box.AutoScrollMinSize.Width >= two.Width);
            }
        }
    }
}
