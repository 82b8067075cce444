using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;

namespace torneTec.Visualization.Layouter
{
    /// <summary>
    /// represents a overlay item. 
    /// </summary>
    public abstract class ToolBoxOverlayItem
    {
        /// <summary>
        /// Gets or sets the position.
        /// </summary>
        /// <value>The position.</value>
        public virtual Rectangle Position { get; set; }

        /// <summary>
        /// Draws the specified ControlEventArgs.
        /// </summary>
        /// <param name="e">The <see cref="PaintEventArgs"/> that contains the event data.</param>
        public abstract void Draw(PaintEventArgs e);
    }

    /// <summary>
    /// Represents a line that shows where an item will be insered.
    /// </summary>
    internal class InsertLine : ToolBoxOverlayItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InsertLine"/> class.
        /// </summary>
        /// <param name="toolBox">The tool box.</param>
        public InsertLine(ToolBox toolBox)
        {
            this.ToolBox = toolBox;
        }

        /// <summary>
        /// Draws the specified ControlEventArgs.
        /// </summary>
        /// <param name="e">The <see cref="PaintEventArgs"/> that contains the event data.</param>
        public override void Draw(PaintEventArgs e)
        {
            // AutoScrollPosition is zero or negative when scrolled. For example, Position.Y 100
            // with AutoScrollPosition.Y -40 draws at Y 140.
            Point position = new Point(this.Position.X - this.ToolBox.AutoScrollPosition.X,
                this.Position.Y - this.ToolBox.AutoScrollPosition.Y);
            // The line starts one pixel right of the left edge and ends at X + Width.
            e.Graphics.DrawLine(Pens.Black, new Point(position.X + 1, position.Y), 
                new Point(position.X + this.Position.Width, position.Y));
        }

        /// <summary>
        /// The tool box
        /// </summary>
        private ToolBox ToolBox;
    }

    /// <summary>
    /// Renderer class used to paint the expand/Collapse nodes.
    /// </summary>
    internal static class ToolBoxRenderer
    {

        //get the VisualStyleRenderers for the Expand/Collapse nodes
        static ToolBoxRenderer()
        {
            // VisualStyleRenderer throws when the TreeView glyph element is unavailable. Those
            // exceptions are swallowed so the renderers stay null and DrawGlyph falls back to
            // drawing lines.
            if (VisualStyleRenderer.IsSupported)
            {
                try
                {
                    openedRenderer = new VisualStyleRenderer("Explorer::TreeView", 2, 2);
                    closedRenderer = new VisualStyleRenderer("Explorer::TreeView", 2, 1);
                }
                catch (ArgumentException)
                {
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        /// <summary>
        /// Draws a Expand/Collapse node.
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="bounds">The bounds.</param>
        /// <param name="expand">if set to <c>true</c> draws the node expanded.</param>
        /// <param name="selected">if set to <c>true</c> [selected].</param>
        public static void DrawGlyph(Graphics g, Rectangle bounds, bool expand, bool selected)
        {
            // A zero-sized area draws nothing. This also keeps the renderers from being called
            // with empty bounds.
            if ((bounds.Width == 0) || (bounds.Height == 0))
            {
                return;
            }
            // Visual styles can be switched off after the static constructor has run, so this is
            // checked on every draw, not only at startup.
            if (Application.RenderWithVisualStyles && VisualStyleRenderer.IsSupported && 
                (openedRenderer != null) && (closedRenderer != null))
            {
                if (expand)
                {
                    openedRenderer.DrawBackground(g, bounds);
                    return;
                }
                closedRenderer.DrawBackground(g, bounds);
                return;
            }
            // The centre is taken before Inflate, so shrinking the bounds does not move it. For
            // bounds 0,0,9,9 the centre is 4,4 and the bar spans X 2 to 6.
            Point point = new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
            bounds.Inflate(-2, -2);
            if (selected)
            {
                g.DrawLine(SystemPens.HighlightText, point.X - 2, point.Y, point.X + 2, point.Y);
            }
            else
            {
                g.DrawLine(SystemPens.ControlText, point.X - 2, point.Y, point.X + 2, point.Y);
            }
            // Only the collapsed state adds the vertical stroke, turning the minus into a plus.
            if (!expand)
            {
                if (selected)
                {
                    g.DrawLine(SystemPens.HighlightText, point.X, point.Y - 2, point.X, point.Y + 2);
                    return;
                }
                g.DrawLine(SystemPens.ControlText, point.X, point.Y - 2, point.X, point.Y + 2);
            }
        }

        private static VisualStyleRenderer openedRenderer;
        private static VisualStyleRenderer closedRenderer;
    }

}
