using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using torneTec.Visualization.Layouter.Properties;

namespace torneTec.Visualization.Layouter
{
    /// <summary>
    /// One row of the ToolBox, a category or an item, and the tree below it. The row is made of
    /// its items: the deselect strip over the indentation, the expand glyph, the icon slot (items
    /// only) and the caption. Positions are in content coordinates: row Position * ItemHeight.
    /// </summary>
    public class ToolBoxNode : IToolBoxNode
    {
        #region Constructors

        /// <summary>
        /// The invisible root that holds the categories; it is always expanded.
        /// </summary>
        public ToolBoxNode(bool root)
        {
            m_IsCategory = root;
            m_Expanded = root;
            m_Position = -1;
            CreateItems();
        }

        /// <summary>
        /// An item named <paramref name="name"/>, appended to <paramref name="parent"/>.
        /// </summary>
        public ToolBoxNode(string name, string text, ToolBoxNode parent)
            : this(text, parent, false, false, false, -1)
        {
            m_Name = name;
        }

        /// <summary>
        /// A node inserted into <paramref name="parent"/> at <paramref name="index"/>; -1 appends.
        /// </summary>
        public ToolBoxNode(string text, ToolBoxNode parent, bool expanded, bool isDefault, bool isCategory, int index)
        {
            m_Name = text;
            m_Text = text;
            m_Expanded = expanded;
            m_Default = isDefault;
            m_IsCategory = isCategory;
            CreateItems();
            if (parent != null)
            {
                this.Parent = parent;
                this.ToolBox = parent.ToolBox;
                if (index < 0)
                {
                    parent.Nodes.Add(this);
                }
                else
                {
                    parent.Nodes.Insert(index, this);
                }
            }
        }

        private void CreateItems()
        {
            m_DeselectItem = new ToolBoxNodeDeselectItem(this);
            m_Glyph = new ToolBoxNodeGlyph(this);
            m_TextItem = new ToolBoxNodeText(this);
            if (!m_IsCategory)
            {
                m_IconItem = new ToolBoxNodeIcon(null, this);
            }
        }

        #endregion


        #region Tree

        public ToolBoxNodeCollection Nodes
        {
            get { return m_Nodes; }
        }

        public ToolBoxNode Parent { get; set; }

        /// <summary>
        /// The sibling before this node, or the node itself when it is the first one.
        /// </summary>
        public ToolBoxNode PrevSibling
        {
            get
            {
                ToolBoxNode result = this;
                if (Parent != null)
                {
                    int index = Parent.Nodes.IndexOf(this);
                    if (index > 0)
                    {
                        result = (ToolBoxNode)Parent.Nodes[index - 1];
                    }
                }
                return result;
            }
        }

        public ToolBox ToolBox
        {
            get
            {
                return m_ToolBox;
            }
            internal set
            {
                if (m_ToolBox != null)
                {
                    PinnedStateChanged -= m_ToolBox.ChildNodePinnedStateChanged;
                }
                m_ToolBox = value;
                if (m_ToolBox != null)
                {
                    PinnedStateChanged += m_ToolBox.ChildNodePinnedStateChanged;
                }
            }
        }

        /// <summary>
        /// Depth in the tree: the root is 0, a category 1, its items 2.
        /// </summary>
        public int IndentionLevel
        {
            get { return (Parent == null) ? 0 : Parent.IndentionLevel + 1; }
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public string Text
        {
            get
            {
                return m_Text;
            }
            set
            {
                m_Text = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The font of the caption: the box's font, bold for a category, unless one is set.
        /// </summary>
        public Font NodeFont
        {
            get
            {
                if (m_Font != null)
                {
                    return m_Font;
                }
                Font font = (ToolBox != null) ? ToolBox.Font : SystemFonts.DefaultFont;
                if (!IsCategory)
                {
                    return font;
                }
                if (m_BoldFont == null || m_BoldFont.FontFamily.Name != font.FontFamily.Name || m_BoldFont.Size != font.Size)
                {
                    m_BoldFont = new Font(font, FontStyle.Bold);
                }
                return m_BoldFont;
            }
            set
            {
                m_Font = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The icon of an item; a category has no icon slot.
        /// </summary>
        public Icon Icon
        {
            get { return (m_IconItem != null) ? m_IconItem.Icon : null; }
            set
            {
                if (m_IconItem != null)
                {
                    m_IconItem.Icon = value;
                }
            }
        }

        #endregion


        #region State

        public bool IsCategory
        {
            get { return m_IsCategory; }
        }

        public bool IsExpanded
        {
            get { return m_Expanded; }
        }

        public void Expand()
        {
            SetExpanded(true);
        }

        public void Collapse()
        {
            SetExpanded(false);
        }

        private void SetExpanded(bool expanded)
        {
            if (m_Expanded != expanded)
            {
                m_Expanded = expanded;
                if (ToolBox != null)
                {
                    ToolBox.ResizeContent(false);
                }
            }
        }

        public bool IsSelected
        {
            get { return m_Selected; }
        }

        public void Select()
        {
            if (!m_Selected && ToolBox != null)
            {
                m_Selected = true;
                ToolBox.Selection.Add(this);
                Invalidate();
            }
        }

        public void Deselect()
        {
            if (m_Selected)
            {
                m_Selected = false;
                if (ToolBox != null)
                {
                    ToolBox.Selection.Remove(this);
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Only items are selected, and only when the item under the mouse allows it.
        /// </summary>
        public bool AllowSelection(MouseEventArgs e)
        {
            ToolBoxNodeItem item = GetItemAt(e.Location);
            return !IsCategory && (item == null || item.AllowNodeSelection);
        }

        public bool IsHot { get; set; }

        /// <summary>
        /// True while a drag would insert at this row, the row the insert line is drawn under.
        /// </summary>
        public bool IsHighlighted
        {
            get { return ToolBox != null && ToolBox.Dragging && ToolBox.InsertElement == this; }
        }

        public bool Pinned
        {
            get
            {
                return m_Pinned;
            }
            set
            {
                m_Pinned = value;
                Invalidate();
                if (PinnedStateChanged != null)
                {
                    PinnedStateChanged(value);
                }
            }
        }

        internal event PinnedStateChangedEventHandler PinnedStateChanged;

        /// <summary>
        /// The default node's caption is drawn underlined.
        /// </summary>
        public bool Default
        {
            get { return m_Default; }
            set
            {
                m_Default = value;
                Invalidate();
            }
        }

        public bool IsRenaming { get; internal set; }

        /// <summary>
        /// Lays the edit box over the caption.
        /// </summary>
        public void StartRename()
        {
            m_TextItem.StartRename();
        }

        /// <summary>
        /// Takes the new name when the box accepts it.
        /// </summary>
        public bool Rename(string newName)
        {
            bool accepted = (ToolBox != null) && ToolBox.IsNameValid(newName);
            if (accepted)
            {
                m_Name = newName;
                this.Text = newName;
                ToolBox.ResizeContent(false);
            }
            return accepted;
        }

        /// <summary>
        /// Takes the node and its subtree out of its parent, with their selection and hot state.
        /// </summary>
        public void Remove()
        {
            ReleaseState(this);
            if (Parent != null)
            {
                Parent.Nodes.Remove(this);
            }
        }

        private static void ReleaseState(ToolBoxNode node)
        {
            node.Deselect();
            if (node.ToolBox != null && node.ToolBox.HotTrackElement == node)
            {
                node.ToolBox.HotTrackElement = null;
            }
            foreach (ToolBoxNode child in node.Nodes)
            {
                ReleaseState(child);
            }
        }

        #endregion


        #region Geometry

        /// <summary>
        /// Running row index among the visible rows; the root is -1.
        /// </summary>
        public int Position
        {
            get { return m_Position; }
            set { m_Position = value; }
        }

        /// <summary>
        /// Top left of the row at its indentation.
        /// </summary>
        public Point Location
        {
            get
            {
                int x = (Parent == null) ? 0 : Parent.IndentionLevel * ToolBox.LevelOffset;
                int top = (ToolBox == null) ? 0 : ToolBox.TopSpace;
                return new Point(x, top + m_Position * ToolBox.ItemHeight);
            }
        }

        /// <summary>
        /// Start of the row at the left edge.
        /// </summary>
        public Point DrawPosition
        {
            get { return new Point(0, Location.Y); }
        }

        public Size Size
        {
            get { return new Size(Width, Height); }
        }

        /// <summary>
        /// From the left edge to the end of the caption.
        /// </summary>
        public int Width
        {
            get { return GetDrawPosition(m_TextItem).X + m_TextItem.Width; }
        }

        public int Height
        {
            get { return ToolBox.ItemHeight; }
        }

        /// <summary>
        /// The whole row, at least as wide as the box.
        /// </summary>
        public Rectangle DrawRectangle
        {
            get
            {
                int width = Width;
                if (ToolBox != null)
                {
                    width = Math.Max(width, ToolBox.DisplayRectangle.Width);
                }
                return new Rectangle(DrawPosition, new Size(width, Height));
            }
        }

        /// <summary>
        /// The point the item's own position is offset from: the glyph and the deselect strip
        /// carry their X themselves, the icon follows the glyph and the caption the icon slot.
        /// </summary>
        public Point GetDrawPosition(ToolBoxNodeItem item)
        {
            Point point = DrawPosition;
            if (item == m_IconItem || item == m_TextItem)
            {
                point.X = Location.X + ToolBox.ItemHeight;
                if (item == m_TextItem && m_IconItem != null)
                {
                    point.X += m_IconItem.Width;
                }
            }
            return point;
        }

        /// <summary>
        /// Square at the right end of the row for the category glyph or the pin, in content
        /// coordinates.
        /// </summary>
        private Rectangle RightImageRectangle
        {
            get
            {
                Rectangle row = DrawRectangle;
                return new Rectangle(row.Right - ToolBox.ItemHeight, row.Y, ToolBox.ItemHeight, ToolBox.ItemHeight);
            }
        }

        public virtual void Initialize()
        {
            if (ToolBox == null && Parent != null)
            {
                ToolBox = Parent.ToolBox;
            }
        }

        #endregion


        #region Drawing

        public virtual void Draw(Graphics gfx)
        {
            Rectangle rect = DrawRectangle;
            if (IsSelected || IsHot)
            {
                using (GraphicsPath path = new GraphicsPath())
                {
                    path.AddRectangle(rect);
                    PathGradientBrush brush;
                    if (IsSelected)
                    {
                        brush = IsHot ? ToolBoxBrush.GetHotSelectionBrush(path, rect, Height) : ToolBoxBrush.GetSelectionBrush(path, rect);
                    }
                    else
                    {
                        brush = ToolBoxBrush.GetHotBrush(path, rect);
                    }
                    using (brush)
                    {
                        gfx.FillPath(brush, path);
                    }
                }
            }
            else if (IsCategory)
            {
                using (Brush brush = new SolidBrush(ControlPaint.Light(SystemColors.ControlDark)))
                {
                    gfx.FillRectangle(brush, rect);
                }
            }

            m_Glyph.Draw(gfx, false);
            if (Icon != null)
            {
                m_IconItem.Draw(gfx, false);
            }
            m_TextItem.Draw(gfx, false);

            Bitmap image = null;
            if (IsCategory && Nodes.Count > 0)
            {
                image = IsExpanded ? Resource.GlyphOpen : Resource.GlyphClosed;
            }
            else if (Pinned)
            {
                image = IsSelected ? Resource.HeaderPin_SelectedNormal : Resource.HeaderPin_Normal;
            }
            if (image != null)
            {
                Rectangle place = RightImageRectangle;
                gfx.DrawImage(image, place.X + (place.Width - image.Width) / 2, place.Y + (place.Height - image.Height) / 2, image.Width, image.Height);
            }
        }

        public void Invalidate()
        {
            if (ToolBox != null && Parent != null)
            {
                Invalidate(DrawRectangle);
            }
        }

        public void Invalidate(Rectangle rect)
        {
            if (ToolBox != null)
            {
                ToolBox.InvalidateTransform(rect);
            }
        }

        /// <summary>
        /// The icon and caption of the row, as the drag shows them.
        /// </summary>
        public Image DragImage
        {
            get
            {
                int width = ((m_IconItem != null) ? m_IconItem.Width : 0) + m_TextItem.Width;
                Bitmap bmp = new Bitmap(Math.Max(width, 1), Height);
                using (Graphics gfx = Graphics.FromImage(bmp))
                {
                    gfx.Clear(SystemColors.Highlight);
                    if (Icon != null)
                    {
                        m_IconItem.Draw(gfx, true);
                    }
                    m_TextItem.Draw(gfx, true);
                }
                return bmp;
            }
        }

        #endregion


        #region Input

        /// <summary>
        /// Point in content coordinates.
        /// </summary>
        public bool QueryHitPoint(Point p)
        {
            return DrawRectangle.Contains(p);
        }

        /// <summary>
        /// The item under a point in client coordinates.
        /// </summary>
        private ToolBoxNodeItem GetItemAt(Point p)
        {
            ToolBoxNodeItem[] items = { m_TextItem, m_IconItem, m_DeselectItem };
            foreach (ToolBoxNodeItem item in items)
            {
                if (item != null && item.QueryHitPoint(p))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// True if a point in client coordinates is on the expand glyph or the category glyph.
        /// </summary>
        private bool IsOnGlyph(Point p)
        {
            p.Offset(-ToolBox.AutoScrollPosition.X, -ToolBox.AutoScrollPosition.Y);
            Rectangle glyph = new Rectangle(m_Glyph.X, Location.Y, m_Glyph.Width, m_Glyph.Height);
            return glyph.Contains(p) || RightImageRectangle.Contains(p);
        }

        public virtual void OnMouseDown(MouseEventArgs e)
        {
            ToolBoxNodeItem item = GetItemAt(e.Location);
            if (item != null)
            {
                item.OnMouseDown(e);
            }
        }

        public virtual void OnMouseUp(MouseEventArgs e)
        {
            ToolBoxNodeItem item = GetItemAt(e.Location);
            if (item != null)
            {
                item.OnMouseUp(e);
            }
        }

        public virtual void OnMouseClick(MouseEventArgs e)
        {
            if (IsCategory && IsOnGlyph(e.Location))
            {
                SetExpanded(!IsExpanded);
            }
            else
            {
                ToolBoxNodeItem item = GetItemAt(e.Location);
                if (item != null)
                {
                    item.OnMouseClick(e);
                }
            }
        }

        /// <summary>
        /// Enter on a category opens or closes it.
        /// </summary>
        public virtual void OnKeyDown(KeyEventArgs e)
        {
            if (IsCategory && e.KeyCode == Keys.Return)
            {
                SetExpanded(!IsExpanded);
                e.Handled = true;
            }
        }

        #endregion


        private ToolBoxNodeCollection m_Nodes = new ToolBoxNodeCollection();
        private ToolBox m_ToolBox;
        private string m_Name;
        private string m_Text;
        private Font m_Font;
        private Font m_BoldFont;
        private bool m_IsCategory;
        private bool m_Expanded;
        private bool m_Selected;
        private bool m_Pinned;
        private bool m_Default;
        private int m_Position;

        private ToolBoxNodeDeselectItem m_DeselectItem;
        private ToolBoxNodeGlyph m_Glyph;
        private ToolBoxNodeIcon m_IconItem;
        private ToolBoxNodeText m_TextItem;
    }
}
