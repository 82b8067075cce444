using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using torneTec.Common.HelpAccess;
using torneTec.Visualization.PropertyGrid;
using Xunit;

namespace torneTec.Tests.FirmwareManager
{
    /// <summary>
    /// 038's F1 in its properties panel: the property grid asks for the help ID of the selected
    /// object, which the workspace hands to the help manager (020's help desk).
    /// </summary>
    public class FirmwareManagerGuiHelpTests
    {
        private sealed class HelpedObject : IHelpIDSupporter
        {
            public int HelpID => 56013;
        }

        [Fact]
        public void F1InThePropertyGridAsksForTheSelectedObjectsHelpID()
        {
            using (var grid = new XGrid())
            {
                var asked = new List<int>();
                grid.HelpRequest += (sender, e) => asked.Add(e.HelpID);
                MethodInfo f1 = typeof(Control).GetMethod("OnHelpRequested", BindingFlags.Instance | BindingFlags.NonPublic);

                grid.SelectedObject = new HelpedObject();
                var help = new HelpEventArgs(Point.Empty);
                f1.Invoke(grid, new object[] { help });
                Assert.Equal(new[] { 56013 }, asked);
                Assert.True(help.Handled);

                // An object without a help ID asks for none.
                grid.SelectedObject = new Button();
                f1.Invoke(grid, new object[] { new HelpEventArgs(Point.Empty) });
                Assert.Single(asked);
            }
        }
    }
}
