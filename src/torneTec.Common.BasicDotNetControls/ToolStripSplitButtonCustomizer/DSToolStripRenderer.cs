/*
 * Paints tool strip buttons and split buttons according to their checked and hovered state,
 * filling the item and drawing a one-pixel border in colors from the professional color table.
 * Both overrides choose their colors through CalculateColors; the split-button version also draws
 * a divider before the drop-down arrow.
 */
using System.Drawing;
using System.Windows.Forms;

namespace torneTec.Common.BasicDotNetControls.ToolStripSplitButtonCustomizer
{
    /// <summary>
    /// This renderer changes the coloring of a <see cref="ToolStripButton"/> or <see cref="ToolStripSplitButton"/>.
    /// </summary>
    public class DSToolStripRenderer : ToolStripProfessionalRenderer
    {
        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            // The base split-button background is painted first, and the fill and border below are
            // drawn over it.
            base.OnRenderSplitButtonBackground(e);

            if (!(e.Item is ToolStripButton btn))
            {
                return;
            }

            CalculateColors(btn.Checked, btn.Selected, out Color fillColor, out Color borderColor);

            using (SolidBrush brush = new SolidBrush(fillColor))
            {
                Rectangle fillRectangle = new Rectangle(Point.Empty, e.Item.Size);
                e.Graphics.FillRectangle(brush, fillRectangle);
            }

            using (Pen pen = new Pen(borderColor))
            {
                // Width and height minus one keep the right and bottom border edges inside the
                // item bounds.
                e.Graphics.DrawRectangle(pen, 0, 0, e.Item.Size.Width - 1, e.Item.Size.Height - 1);
            }
        }

        protected override void OnRenderSplitButtonBackground(ToolStripItemRenderEventArgs e)
        {
            // Items that are not split buttons get only the default background.
            if (!(e.Item is ToolStripSplitButton splitButton))
            {
                base.OnRenderSplitButtonBackground(e);
                return;
            }

            CalculateColors(splitButton.Checked(), splitButton.Selected, out Color fillColor, out Color borderColor);

            using (SolidBrush brush = new SolidBrush(fillColor))
            {
                Rectangle fillRectangle = new Rectangle(Point.Empty, e.Item.Size);
                e.Graphics.FillRectangle(brush, fillRectangle);
            }

            using (Pen pen = new Pen(borderColor))
            {
                // The divider sits one pixel left of the drop-down area: for an item 60 pixels
                // wide with DropDownButtonWidth 11, it is at x = 48.
                int vDivideLineCoordinate = e.Item.Size.Width - splitButton.DropDownButtonWidth - 1;
                e.Graphics.DrawLine(pen, vDivideLineCoordinate, 0, vDivideLineCoordinate, e.Item.Size.Height);
                e.Graphics.DrawRectangle(pen, 0, 0, e.Item.Size.Width - 1, e.Item.Size.Height - 1);
            }

            base.OnRenderSplitButtonBackground(e);
        }

        /// <summary>
        /// Checked items use the pressed highlight when hovered and the checked highlight
        /// otherwise, always with the pressed border. Unchecked items get a fill and border only
        /// while hovered; otherwise both are Color.Empty, which is fully transparent, so nothing
        /// visible is painted.
        /// </summary>
        private void CalculateColors(bool @checked, bool hover, out Color background, out Color border)
        {
            if (@checked)
            {
                background = hover ? ColorTable.ButtonPressedHighlight : ColorTable.ButtonCheckedHighlight;
                border = ColorTable.ButtonPressedBorder;
            }
            else
            {
                background = hover ? ColorTable.ButtonCheckedHighlight : Color.Empty;
                border = hover ? ColorTable.ButtonPressedBorder : Color.Empty;
            }
        }
    }
}
