using System.Windows.Forms;
using torneTec.Common.Foundation.GUIDataStructures.ViewController;
using Xunit;

namespace torneTec.Tests.ControlExamples
{
    /// <summary>
    /// 098's view controller: a right button released on a value or in the context menu area
    /// shows the row menu; on a column header (which has its own menu) it shows none.
    /// </summary>
    public class ViewControllerContextMenuTests
    {
        [Fact]
        public void RightMouseUp_ShowsTheRowMenuOnAValue_NotOnAColumnHeader()
        {
            var asked = new System.Collections.Generic.List<string>();
            var controller = new BasicViewController
            {
                CalcHitInfoFunctor = (sender, p) => p.Y < 20 ? "header" : p.Y < 200 ? "row" : "empty",
                IsHitValueFunctor = (sender, hit) => (string)hit == "row",
                IsHitContextMenuAreaFunctor = (sender, hit) => (string)hit == "empty",
                ContextMenuFunctor = (sender, eA) => { asked.Add((string)((SimpleViewControllerEventArgs)eA).GetInfo("at")); return null; },
            };
            foreach (var y in new[] { 5, 50, 300 })
            {
                var eA = new SimpleViewControllerEventArgs();
                eA.SetOriginalEventArgs(new MouseEventArgs(MouseButtons.Right, 1, 10, y, 0));
                var steerer = new torneTec.Common.Foundation.GUIDataStructures.SimpleSteerer();
                steerer.AddQueryFunctor((what, args) => "y" + y);
                eA.SetInfo(steerer);
                controller.MouseUp(new object(), eA);
            }
            Assert.Equal(new[] { "y50", "y300" }, asked);
        }
    }
}
