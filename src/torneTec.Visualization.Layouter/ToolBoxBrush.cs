/*
 * Builds the path gradient brushes that paint hot, selected and hot-selected toolbox cells. Each
 * call returns a new brush, which the caller must dispose.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace torneTec.Visualization.Layouter
{
    public static class ToolBoxBrush
    {
        /// <summary>
        /// The surround colour is the control-dark system colour lightened three times; the hot
        /// variants lighten it twice more.
        /// </summary>
        private static Color SurroundColor = ControlPaint.Light(ControlPaint.Light(ControlPaint.Light(SystemColors.ControlDark)));
        internal static PathGradientBrush GetHotBrush(GraphicsPath path, Rectangle cellRect)
        {
            PathGradientBrush brush = new PathGradientBrush(path);
            // Half-transparent (alpha 127) caption colour at the cell centre; for a cell of (0,
            // 20, 100, 24) the centre is (50, 32).
            brush.CenterColor = Color.FromArgb(127, SystemColors.ActiveCaption);
            brush.InterpolationColors.Colors = new Color[] { Color.LightGray };
            brush.SurroundColors = new Color[] { ControlPaint.Light(ControlPaint.Light(SurroundColor)) };
            brush.CenterPoint = new PointF(cellRect.X + cellRect.Width / 2, cellRect.Y + cellRect.Height / 2);
            return brush;

        }

        internal static PathGradientBrush GetHotSelectionBrush(GraphicsPath path, Rectangle cellRect, int height)
        {
            PathGradientBrush brush = new PathGradientBrush(path.PathPoints);
            brush.CenterColor = Color.White;
            brush.InterpolationColors.Colors = new Color[] { Color.Silver };
            brush.SurroundColors = new Color[] { ControlPaint.Light(ControlPaint.Light(SurroundColor)) };
            // The centre sits on the bottom edge of the cell, so for (0, 20, 100, 24) it is (50,
            // 44), and white fades upward into the surround.
            brush.CenterPoint = new PointF(cellRect.X + cellRect.Width / 2, cellRect.Y + cellRect.Height);
            return brush;
        }

        internal static PathGradientBrush GetSelectionBrush(GraphicsPath path, Rectangle cellRect)
        {
            PathGradientBrush brush = new PathGradientBrush(path.PathPoints);
            brush.CenterColor = Color.White;
            brush.InterpolationColors.Colors = new Color[] { Color.Silver };
            brush.SurroundColors = new Color[] { SurroundColor };
            brush.CenterPoint = new PointF(cellRect.X + cellRect.Width / 2, cellRect.Y + cellRect.Height);
            return brush;
        }
    }
}
