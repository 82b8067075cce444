/*
 * Clickable strip at a node's indentation. On mouse up over a selected node it deselects the node,
 * turns off sticky selection and notifies the toolbox.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace torneTec.Visualization.Layouter
{
    internal class ToolBoxNodeDeselectItem : ToolBoxNodeItem
    {
        public ToolBoxNodeDeselectItem(ToolBoxNode owner)
            : base(owner)
        {
        }

        public override int Width
        {
            get
            {
                // Covers the parent's indentation plus 7 pixels; at level 2 that is twice
                // LevelOffset plus 7.
                return (m_Owner.Parent.IndentionLevel * ToolBox.LevelOffset) + 7;
            }
        }

        public override int Height
        {
            get { return m_Owner.Height; }
        }

        public override bool QueryHitPoint(Point p)
        {
            Point drawPoint = this.DrawPosition;

            Rectangle rect = new Rectangle(
                (X + drawPoint.X),
                (Y + drawPoint.Y),
                this.Width,
                this.Height);
            // AutoScrollPosition is negative when scrolled, so subtracting it turns the control
            // point into the content coordinates that the rectangle uses.
            p.Offset(-m_Owner.ToolBox.AutoScrollPosition.X, -m_Owner.ToolBox.AutoScrollPosition.Y);
            return rect.Contains(p);
        }

        protected internal override void OnMouseUp(MouseEventArgs e)
        {
            if (m_Owner.IsSelected)
            {
                m_Owner.Deselect();
                m_Owner.ToolBox.StickySelection = false;
                m_Owner.ToolBox.OnSelectionChanged();
            }
        }
    }
}
