/*
 * Builds a tree view in a shown form, wraps it in a DSContextMenu and asks that menu three times
 * for its strip. Each strip is shown and closed in turn, as right-clicks would do. After each show
 * the visible, undisposed items must be exactly the two fixed entries, in order. So a later
 * request must not hide or dispose the items an earlier show used.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.GUIDataStructures.ViewController;
using torneTec.Common.PlatformNavigator;
using torneTec.Common.TreeView;
using Xunit;

namespace torneTec.Tests.ControlExamples
{
    /// <summary>Part 027: each context menu, shown in turn as right-clicks show it, holds its fixed entries alive and shown.</summary>
    public class PlatformNavigatorContextMenuTests
    {
        [Fact]
        public void ContextMenuShownAgain_FixedEntriesStayShownAndUndisposed()
        {
            using (var form = new Form())
            {
                var tree = new TreeView<object>(new DSEqualityComparer()) { SelectionReadSet = new Set<object>() };
                // The tree sits in a shown form so it has a window handle and the strip can be
                // shown over it.
                form.Controls.Add(tree);
                form.Show();
                var menu = new DSContextMenu(tree, null, form.Handle) { ShowAllEntries = true };
                for (int i = 0; i < 3; i++)
                {
                    ContextMenuStrip strip = menu.ContextMenuFunctor(tree, new SimpleViewControllerEventArgs());
                    strip.Show(tree, new Point(5, 5));
                    // DoEvents lets the strip's show messages run before its items are read, and
                    // the close messages run before the next strip is built.
                    Application.DoEvents();
                    Assert.Equal(new[] { "Filter....", "Customize columns..." }, strip.Items.Cast<ToolStripItem>().Where(item => item.Visible && !item.IsDisposed).Select(item => item.Text));
                    strip.Close();
                    Application.DoEvents();
                }
            }
        }
    }
}
