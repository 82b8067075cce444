/*
 * Draws seven 16-by-16 dim-gray menu icons on first access and keeps them in one shared image
 * collection, where each icon's index is the kind number it was drawn for.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using DevExpress.Utils;

namespace torneTec.Common.Foundation.GUIDataStructures
{
    /// <summary>
    /// The images of the column menu, drawn here: 0 column, 1 sort ascending, 2 sort descending,
    /// 3 group, 4 ungroup, 5 column chooser, 6 best fit.
    /// </summary>
    public static class TreeListMenuImages
    {
        static ImageCollection column;

        public static ImageCollection Column
        {
            get
            {
                // Built once, lazily; the field is set only after all seven images have been
                // added.
                if (column == null)
                {
                    var c = new ImageCollection();
                    // Index i in the collection holds the image drawn for kind i, so callers pick
                    // an icon by its kind number.
                    for (int i = 0; i < 7; i++)
                    {
                        c.Images.Add(Draw(i));
                    }
                    column = c;
                }
                return column;
            }
        }

        static Image Draw(int kind)
        {
            // The bitmap is handed to the collection and not disposed here; only the graphics and
            // the pen are.
            var b = new Bitmap(16, 16);
            using (var g = Graphics.FromImage(b))
            using (var pen = new Pen(Color.DimGray, 1.5f))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                switch (kind)
                {
                    case 1:
                        g.FillPolygon(Brushes.DimGray, new[] { new Point(3, 12), new Point(13, 12), new Point(8, 4) });
                        break;
                    case 2:
                        g.FillPolygon(Brushes.DimGray, new[] { new Point(3, 4), new Point(13, 4), new Point(8, 12) });
                        break;
                    case 5:
                        g.DrawRectangle(pen, 2, 2, 11, 11);
                        g.DrawLine(pen, 2, 6, 13, 6);
                        break;
                    case 6:
                        g.DrawLine(pen, 1, 8, 15, 8);
                        g.DrawLine(pen, 1, 4, 1, 12);
                        g.DrawLine(pen, 15, 4, 15, 12);
                        break;
                    // Kinds 0, 3 and 4, and any number not listed above, all get the same plain
                    // square.
                    default:
                        g.DrawRectangle(pen, 3, 3, 9, 9);
                        break;
                }
            }
            return b;
        }
    }
}
