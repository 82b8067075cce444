/*
 * Tests dragging within the layouter tool box and out of it. Each test opens a ToolBoxHost and
 * drives DrivenBox's drag handlers directly. The checks look at the box's insert line, highlight
 * and drag state, and at the stdout lines the example prints. A drop's report is read from the
 * next-to-last line, because another line follows it. ItemReachesTheDropTarget builds an
 * ExampleForm from the host's file and raises the label's protected drag handlers through
 * reflection.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using torneTec.Visualization.Layouter;
using torneTec.Visualization.Layouter.Example;
using Xunit;

namespace torneTec.Tests.LayouterToolBox
{
    /// <summary>
    /// Part 061, job 5: the insert line follows the drag and the item lands under it; a dragged
    /// item reaches the example's drop target; a text dropped in becomes an item; a closed
    /// category under the insert line opens on hover; the box scrolls at its bottom edge; a drop
    /// below all rows is refused.
    /// </summary>
    public class ToolBoxDragDropTests
    {
        [Fact]
        public void MoveAnItemUnderTheInsertLine()
        {
            using (ToolBoxHost host = new ToolBoxHost())
            {
                DrivenBox box = host.Box;
                ToolBoxNode one = host.Node("One");
                // A point in the lower half of One's row, ItemHeight - 4 below the row's top.
                Point target = box.At(one, 60);
                box.DragOver(target, host.Node("Three"));
                Assert.True(box.Dragging);
                // One sits at Y = ItemHeight, so the 2 px line lies at 2 * ItemHeight, across the
                // full client width, just under One's row.
                Assert.Equal(new Rectangle(one.Location.X, one.Location.Y + ToolBox.ItemHeight, box.ClientSize.Width, 2), box.InsertLine.Position);
                Assert.True(one.IsHighlighted);

                // The data is empty; the moved node comes from DragItems, which the DragOver call
                // above filled.
                box.Drop(target, new DataObject());
                // Three lands at index 1 of Alpha, directly under One.
                Assert.Equal("dropped in: Three -> Alpha[1]", host.Lines[host.Lines.Length - 2]);
                Assert.Equal(new[] { "One", "Three", "Two" }, host.Texts(host.Node("Alpha")));
                // After the drop the insert line, DragItems and Dragging are all reset.
                Assert.Null(box.InsertLine);
                Assert.Empty(box.DragItems);
                Assert.False(box.Dragging);
            }
        }

        [Fact]
        public void DropOutsideAnyInsertPositionIsRefused()
        {
            using (ToolBoxHost host = new ToolBoxHost())
            {
                DrivenBox box = host.Box;
                // 5 px above the bottom of the 300 px client area, below the last row.
                Point below = new Point(60, box.ClientSize.Height - 5);
                box.DragOver(below, host.Node("Two"));
                Assert.Null(box.InsertLine);
                box.Drop(below, new DataObject());
                Assert.Equal("drop refused: no insert position", host.Lines[host.Lines.Length - 2]);
                Assert.Equal(new[] { "One", "Two", "Three" }, host.Texts(host.Node("Alpha")));
            }
        }

        [Fact]
        public void TextDroppedInBecomesAnItem()
        {
            using (ToolBoxHost host = new ToolBoxHost())
            {
                DrivenBox box = host.Box;
                Point target = box.At(host.Node("Four"), 60);
                // No dragged nodes, so DragItems stays empty and only the drop's text data carries
                // the item.
                box.DragOver(target);
                box.Drop(target, new DataObject(DataFormats.Text, "Seven"));
                // The new item goes to index 1 of Beta, after Four.
                Assert.Equal("dropped in: text 'Seven' -> Beta[1]", host.Lines[host.Lines.Length - 2]);
                Assert.Equal(new[] { "Four", "Seven", "Five" }, host.Texts(host.Node("Beta")));
            }
        }

        [Fact]
        public void HoverOpensAClosedCategory()
        {
            using (ToolBoxHost host = new ToolBoxHost())
            {
                DrivenBox box = host.Box;
                ToolBoxNode beta = host.Node("Beta");
                // The category is collapsed first, so the hover has something to open.
                beta.Collapse();
                box.DragOver(box.At(beta, 60), host.Node("One"));
                Assert.True(beta.IsHighlighted);
                // Calls the hover timer's handler at once instead of waiting for the timer.
                box.Hover();
                Assert.True(beta.IsExpanded);
                // Ends the drag through OnDragLeave.
                box.Leave();
            }
        }

        [Fact]
        public void BottomEdgeScrolls()
        {
            // A 120 px client area is too short for the rows, so the box has room to scroll.
            using (ToolBoxHost host = new ToolBoxHost(120))
            {
                DrivenBox box = host.Box;
                // 3 px above the bottom edge.
                box.DragOver(new Point(60, box.ClientSize.Height - 3), host.Node("One"));
                // Pumps messages for 600 ms so the timer-driven scrolling can run.
                ToolBoxHost.Pump(600);
                Assert.True(box.VerticalScroll.Value > 0);
                // Maximum - LargeChange + 1 is the highest value a WinForms scroll bar reaches
                // through user scrolling.
                Assert.True(box.VerticalScroll.Value <= box.VerticalScroll.Maximum - box.VerticalScroll.LargeChange + 1);
                box.Leave();
            }
        }

        [Fact]
        public void ItemReachesTheDropTarget()
        {
            using (ToolBoxHost host = new ToolBoxHost())
            using (ExampleForm form = new ExampleForm(ToolBoxFile.Read(host.FilePath)))
            {
                form.Show();
                Label target = form.Controls.OfType<Label>().Single();
                // The second node of the first category, Two.
                ToolBoxNode two = (ToolBoxNode)((ToolBoxNode)form.Box.RootNode.Nodes[0]).Nodes[1];
                DataObject data = new DataObject(ExampleToolBox.NodeFormat, new[] { two });
                // All effects are allowed and Effect starts at None; the label's enter handler is
                // expected to set Move.
                DragEventArgs e = new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
                Raise(target, "OnDragEnter", e);
                Assert.Equal(DragDropEffects.Move, e.Effect);
                Raise(target, "OnDragDrop", e);
                Assert.Equal("dropped outside: Two", host.Lines.Last());
            }
        }

        private static void Raise(Control control, string handler, DragEventArgs e)
        {
            // Looks up the non-public instance method on Control. Invoke still dispatches
            // virtually, so an override on the label's class runs, and the base method raises the
            // matching event.
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }
    }
}
