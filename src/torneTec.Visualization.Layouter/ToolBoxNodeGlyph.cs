/*
 * Square expand/collapse marker drawn at a node's indentation for categories that have child
 * nodes.
 */
using System.Drawing;

namespace torneTec.Visualization.Layouter
{
    internal class ToolBoxNodeGlyph : ToolBoxNodeItem
    {
        #region Constructors

        public ToolBoxNodeGlyph(ToolBoxNode owner)
            : base(owner)
        {
        }

        #endregion


        public override int X
        {
            get
            {
                // Placed at the parent's indentation, so level 3 puts it at three times
                // LevelOffset.
                return (m_Owner.Parent.IndentionLevel * ToolBox.LevelOffset);
            }
        }

        public override int Width
        {
            get
            {
                return ToolBox.ItemHeight;
            }
        }

        public override int Height
        {
            get
            {
                return ToolBox.ItemHeight;
            }
        }

        public override void Draw(Graphics gfx, bool local)
        {
            base.Draw(gfx, local);

            // Nodes that are not categories, and categories with no children, get no glyph;
            // IsExpanded picks which form is drawn.
            if (m_Owner.IsCategory && m_Owner.Nodes.Count > 0)
            {
                Point drawPoint = this.DrawPosition;

                Rectangle rect = new Rectangle(
                    (X + drawPoint.X),
                    (Y + drawPoint.Y),
                    this.Width,
                    this.Height);

                ToolBoxRenderer.DrawGlyph(gfx, rect, m_Owner.IsExpanded, false);
            }
        }
    }
}
