/*
 * Loads the sample platforms file into the navigator host form, finds its TreeList and renders it
 * to a bitmap. The test then scans the first node's Overlay cell pixel by pixel. Pixels that
 * differ from the cell's background count as icon pixels inside a square as wide as the cell is
 * high at its left edge. All other differing pixels count as drawn beside it. The test needs some
 * of the first and none of the second.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using torneTec.Common.PlatformNavigatorHost;
using Xunit;

namespace torneTec.Tests.ControlExamples
{
    /// <summary>027's Overlay column, whose value is the node's state icon: its cell shows the icon and no text.</summary>
    public class PlatformNavigatorOverlayTests
    {
        /// <summary>
        /// Climbs five folders up from the test's output folder; the path resolves only if the
        /// build output sits that deep under the repository.
        /// </summary>
        static readonly string platforms = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../projects/PlatformNavigatorHost/sample/platforms.xml"));

        static Control Find(Control c, Func<Control, bool> match)
        {
            // Depth first: returns the control itself if it matches, else the first match among
            // its children in order, or null.
            return match(c) ? c : c.Controls.Cast<Control>().Select(x => Find(x, match)).FirstOrDefault(x => x != null);
        }

        [Fact]
        public void OverlayCell_ShowsTheIconOnly()
        {
            using (var host = new HostForm())
            {
                host.Add(platforms);
                host.Show();
                // Thirty rounds of message pumping with 10 ms sleeps, at least 0.3 s, let the host
                // load and lay out the tree before its view info is read.
                for (int i = 0; i < 30; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
                var tl = (TreeList)Find(host, c => c is TreeList);
                var column = tl.Columns.First(c => c.Caption == "Overlay");
                var cell = tl.ViewInfo.RowsInfo[tl.Nodes[0]][column].Bounds;
                using (var bmp = new Bitmap(tl.Width, tl.Height))
                {
                    tl.DrawToBitmap(bmp, new Rectangle(0, 0, tl.Width, tl.Height));
                    // The background is sampled 3 pixels inside the cell's right edge at
                    // mid-height, a point the scan below never reaches.
                    var background = bmp.GetPixel(cell.Right - 3, cell.Top + cell.Height / 2);
                    int image = 0, beside = 0;
                    for (int x = cell.Left + 1; x < cell.Right - 2; x++)
                        for (int y = cell.Top + 1; y < cell.Bottom - 1; y++)
                            if (bmp.GetPixel(x, y) != background)
                            {
                                // Example: a cell 18 high starting at x = 100 counts x 101 to 117
                                // as icon and 118 onward as beside it.
                                if (x < cell.Left + cell.Height) image++; else beside++;
                            }
                    Assert.True(image > 0, "no icon drawn");
                    Assert.Equal(0, beside);
                }
            }
        }
    }
}
