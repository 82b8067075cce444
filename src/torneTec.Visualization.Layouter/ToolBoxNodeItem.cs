/*
 * Abstract base for the parts of a toolbox node. It holds the owning node and asks it for the
 * point to draw at. It supplies default drawing, hit testing and mouse hooks, which subclasses
 * override.
 */
using System.Drawing;
using System.Windows.Forms;
using torneTec.Visualization.Layouter._internal;

namespace torneTec.Visualization.Layouter
{
    public abstract class ToolBoxNodeItem
    {
        #region Constructors

        public ToolBoxNodeItem(ToolBoxNode owner)
        {
            m_Owner = owner;
            m_Position = new Point(0, 0);
        }

        #endregion


        #region Properties

        protected Point DrawPosition
        {
            get
            {
                // The owning node computes the base point for this item; X and Y are offsets added
                // to it.
                return m_Owner.GetDrawPosition(this);
            }
        }

        public virtual int X
        {
            get
            {
                // m_Position is set to (0, 0) in the constructor and assigned nowhere else, so the
                // base X and Y are always 0. Subclasses override them to shift within the node.
                return m_Position.X;
            }
        }

        public virtual int Y
        {
            get
            {
                return m_Position.Y;
            }
        }

        public abstract int Width
        {
            get;
        }

        public abstract int Height
        {
            get;
        }

        #endregion


        #region Methods

        public virtual void Invalidate()
        {
            // Repaints a square with sides equal to Height at the item's offset, grown by one
            // pixel on each side; for example, a Height of 20 gives a 22 by 22 area.
            Point drawPoint = this.DrawPosition;

            // die einzelenen Grafiken und zugehoerigen Textfeld
            Rectangle rect = new Rectangle(
                m_Position.X + drawPoint.X,
                m_Position.Y + drawPoint.Y,
                this.Height,
                this.Height);

            rect.Inflate(new Size(1, 1));
            m_Owner.Invalidate(rect);
        }

        public virtual bool QueryHitPoint(Point p)
        {
            return false;
        }

        public virtual void Draw(Graphics gfx, bool local = false)
        {
        }

        protected internal virtual void OnMouseDown(MouseEventArgs e)
        {
        }

        protected internal virtual void OnMouseUp(MouseEventArgs e)
        {
        }

        protected internal virtual bool AllowNodeSelection
        {
            get
            {
                // By default a click on this item may select the node; subclasses can return
                // false.
                return true;
            }
        }

        protected internal virtual void OnMouseClick(MouseEventArgs e)
        {
        }

        #endregion

        protected internal ToolBoxNode m_Owner;
        private Point m_Position;
    }
}
