/*
 * Drives renaming in the tool box. A click selects the node and F2 opens a RichTextBox over the
 * caption. Press then sets that box's text and invokes its protected ProcessDialogKey through
 * reflection, standing in for a key press. The checks read the example's stdout lines and the
 * node's IsRenaming state.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using torneTec.Visualization.Layouter;
using Xunit;

namespace torneTec.Tests.LayouterToolBox
{
    /// <summary>
    /// Part 061, job 3: F2 lays the edit box over the caption; Enter takes a name that
    /// IsNameValid accepts and keeps the box open for an empty or existing one; Esc keeps the old
    /// name.
    /// </summary>
    public class ToolBoxRenameTests
    {
        private static RichTextBox EditBox(ToolBox box)
        {
            // Skips disposed boxes; returns null when no edit box is open and throws if two live
            // ones exist.
            return box.Controls.OfType<RichTextBox>().SingleOrDefault(c => !c.IsDisposed);
        }

        private static void Press(RichTextBox edit, string text, Keys key)
        {
            edit.Text = text;
            typeof(RichTextBox).GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(edit, new object[] { key });
        }

        [Fact]
        public void RenameAcceptedRefusedAndCancelled()
        {
            using (ToolBoxHost host = new ToolBoxHost())
            {
                DrivenBox box = host.Box;
                ToolBoxNode two = host.Node("Two");
                box.Click(box.At(two, 80));
                box.Key(Keys.F2);
                RichTextBox edit = EditBox(box);
                Assert.True(two.IsRenaming);
                Assert.Equal("Two", edit.Text);

                // "One" is refused because a node with that name already exists.
                Press(edit, "One", Keys.Enter);
                Assert.Equal("rename refused: 'One' exists already", host.Lines.Last());
                // A single space is refused as empty.
                Press(edit, " ", Keys.Enter);
                Assert.Equal("rename refused: the name is empty", host.Lines.Last());
                Assert.True(two.IsRenaming);
                // After both refusals the same edit box instance stays open.
                Assert.Same(edit, EditBox(box));

                Press(edit, "Deux", Keys.Enter);
                Assert.Equal("rename accepted: Deux", host.Lines.Last());
                Assert.Equal("Deux", two.Text);
                Assert.False(two.IsRenaming);
                Assert.Null(EditBox(box));

                // Two is still selected, so F2 opens a fresh edit box on it.
                box.Key(Keys.F2);
                Press(EditBox(box), "Other", Keys.Escape);
                Assert.Equal("Deux", two.Text);
                Assert.False(two.IsRenaming);
                // Escape prints nothing, so the last line is still the earlier acceptance.
                Assert.Equal("rename accepted: Deux", host.Lines.Last());
            }
        }
    }
}
