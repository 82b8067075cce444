/*
 * Draws a node's 16 by 16 icon, centred vertically in the node row. Hit tests use a box as wide as
 * the icon and as tall as the row.
 */
using System;
using System.Linq;
using System.Drawing;

namespace torneTec.Visualization.Layouter
{
    public class ToolBoxNodeIcon : ToolBoxNodeItem, IDisposable
    {
        #region Constructors

        internal protected ToolBoxNodeIcon(Icon icon, ToolBoxNode owner)
            : base(owner)
        {
            m_Icon = icon;
            // Width comes from this fixed size, not from the icon, while Height follows the owning
            // node.
            m_Size = new Size(16, 16);
        }

        #endregion


        #region Properties

        public virtual Icon Icon
        {
            get
            {
                return m_Icon;
            }

            internal set
            {
                m_Icon = value;
                // Setting a new icon repaints the item's area.
                this.Invalidate();
            }
        }

        #endregion


        #region Methods

        public override int Width
        {
            get { return m_Size.Width; }
        }

        public override int Height
        {
            get { return m_Owner.Height; }
        }

        public override bool QueryHitPoint(Point p)
        {
            bool bInHit = false;

            Point drawPoint = this.DrawPosition;

            Rectangle rect = new Rectangle(
                (X + drawPoint.X),
                (Y + drawPoint.Y),
                this.Width,
                m_Owner.Height);
            // Shifts the point from control to scrolled content coordinates, since
            // AutoScrollPosition is negative when scrolled.
            p.Offset(-m_Owner.ToolBox.AutoScrollPosition.X, -m_Owner.ToolBox.AutoScrollPosition.Y);

            if (rect.Contains(p))
            {
                bInHit = true;
            }

            return bInHit;
        }

        public override void Draw(Graphics gfx, bool local)
        {
            base.Draw(gfx, local);

            // With local set, drawing starts at the origin of the target graphics instead of at
            // the node's position in the toolbox.
            Point drawPoint = local ? Point.Empty : this.DrawPosition;

            Rectangle rect = new Rectangle((X + drawPoint.X), (Y + drawPoint.Y), m_Size.Width, m_Size.Height);
            // Centres the icon in the row: a 24-pixel row with a 16-pixel icon moves it down by 4.
            rect.Y += ((int)m_Owner.Height - this.Icon.Height) / 2;

            // icon
            gfx.DrawIconUnstretched(this.Icon, rect);
        }

        #endregion

        #region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Disposing only drops the reference to the icon and does not call Dispose on
                    // the Icon; disposedValue stops this work from repeating.
                    m_Icon = null;
                }
            }
            this.disposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion

        private Icon m_Icon;
        private Size m_Size;
        private bool disposedValue;
    }
}
