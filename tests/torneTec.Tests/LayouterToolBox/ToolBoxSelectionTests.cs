using System.Linq;
using System.Windows.Forms;
using torneTec.Visualization.Layouter;
using Xunit;

namespace torneTec.Tests.LayouterToolBox
{
    /// <summary>
    /// Part 061, job 2: a click selects and is reported; P pins the item and makes the selection
    /// sticky; Enter reaches OnEnterPressed, which keeps only a sticky selection.
    /// </summary>
    public class ToolBoxSelectionTests
    {
        [Fact]
        public void ClickPinAndEnter()
        {
            using (ToolBoxHost host = new ToolBoxHost())
            {
                DrivenBox box = host.Box;
                ToolBoxNode two = host.Node("Two");
                box.Click(box.At(two, 80));
                Assert.Same(two, box.Selection.Single());
                Assert.Equal("selection changed: Two", host.Lines.Last());

                box.Key(Keys.Return);
                Assert.Equal(new[] { "enter: Two", "selection changed: (none)" }, host.Lines.Skip(host.Lines.Length - 2));
                Assert.Empty(box.Selection);

                box.Click(box.At(two, 80));
                box.Key(Keys.P);
                Assert.True(two.Pinned);
                Assert.True(box.StickySelection);
                box.Key(Keys.Return);
                Assert.Equal("enter: Two (sticky selection)", host.Lines.Last());
                Assert.Same(two, box.Selection.Single());

                box.Key(Keys.P);
                Assert.False(two.Pinned);
                Assert.False(box.StickySelection);
            }
        }
    }
}
