/*
 * A scrollable Windows Forms control that shows a tree of ToolBoxNode rows under a hidden root
 * node, whose children are the categories. It handles expanding and collapsing, hot tracking,
 * selection, keyboard navigation, a right-click context menu and drag and drop. RecalcPositions
 * numbers the visible rows depth-first, and ResizeContent calls it and then turns the count of
 * visible rows into AutoScrollMinSize. Mouse and drag handlers subtract AutoScrollPosition from
 * client points to get content coordinates, then hit-test them with GetElementFromPosition. During
 * a drag, OnDragOver picks an insert element and insert line, and starts either an edge-scrolling
 * timer or a hover timer; the hover timer expands a collapsed category under the cursor, and
 * EndDrag and OnDragDrop clear that state. The Dragging, Scrolling and HoverItem flags share one
 * lock object.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using torneTec.Visualization.Layouter._internal;

namespace torneTec.Visualization.Layouter
{
    /// <summary>
    /// Node rows live in content coordinates. AutoScrollPosition is zero or negative, so adding it
    /// turns a content point into a client point and subtracting it does the reverse; every hit
    /// test and invalidation below relies on this.
    /// </summary>
    public class ToolBox : ScrollableControl, IDropTarget
    {
        #region definitions
        
        /// <summary>
        /// The node a drop would insert after. It is recomputed on drag enter and on each real drag
        /// move, and set back to null on drag leave, drop and EndDrag.
        /// </summary>
        private ToolBoxNode m_InsertElement = null;
        internal ToolBoxNode InsertElement { get { return m_InsertElement; } }

        protected delegate void NodeEventHandler(object sender, ToolBoxNode tbn);
        /// <summary>
        /// Raised in OnMouseUp on a right click, before the menu is filled and shown. The sender is
        /// the new menu and the node argument is the node under the cursor, which can be null, so
        /// handlers can add items first.
        /// </summary>
        protected ToolBox.NodeEventHandler BeforeShowContextMenu;
        /// <summary>
        /// Raised by Remove after a node has been removed, with the removed node as sender.
        /// </summary>
        protected EventHandler Removed;
        /// <summary>
        /// Width half of CellSize. ItemHeight supplies the height. It stays 0 until something
        /// assigns it.
        /// </summary>
        protected internal int ItemWidth = 0;

        /// <summary>
        /// Non-null only while an edge scroll is running. OnHoverTimer does nothing while it is
        /// set, so categories don't expand under a scrolling list.
        /// </summary>
        private Timer m_ScrollingTimer;
        private Timer m_HoverTimer;
        private bool m_Scrolling = false;
        /// <summary>
        /// -1 means scroll up and 1 means scroll down. OnDragOver sets it before it starts the
        /// scrolling timer, and any other value makes a tick change nothing.
        /// </summary>
        private int m_ScrollDirection;

        /// <summary>
        /// One lock guards the scrolling, dragging and hover flags, because timer ticks and input
        /// handlers all read and write them.
        /// </summary>
        private object _HoverItemLock = new object();
        private ToolBoxNode m_HoverItem = null;
        #endregion

        #region imports
        [DllImport("user32.dll")]
        private static extern System.IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);
        #endregion

        #region newly introduced members
        /// <summary>
        /// The new node is neither stored nor returned here. The two flags and -1 are passed to the
        /// constructor as they are.
        /// </summary>
        public virtual void CreateNode(string text, ToolBoxNode parentNode, bool expanded)
        {
            new ToolBoxNode(text, parentNode, expanded, false, true, -1);
        }

        public virtual ToolBoxNode CreateNode(string name, string text, ToolBoxNode parentNode)
        {
            return new ToolBoxNode(name,text,parentNode);
        }

        /// <summary>
        /// Set true when StartScrollingTimer creates its timer. It is cleared in KillHoverTimer,
        /// and only when a hover timer exists, not in KillScrollingTimer.
        /// </summary>
        internal protected bool Scrolling
        {
            get
            {
                lock (_HoverItemLock)
                {
                    return m_Scrolling;
                }
            }
            internal set
            {
                lock (_HoverItemLock)
                {
                    m_Scrolling = value;
                }
            }

        }
        protected ToolBoxNode HoverItem
        {
            get
            {
                lock (_HoverItemLock)
                {
                    return m_HoverItem;
                }
            }
            set
            {
                lock (_HoverItemLock)
                {
                    m_HoverItem = value;
                }
            }
        }
        #endregion

        #region constructor,initializers,hoveritemhandling
        public ToolBox()
        {
            Initialize(true);
            this.Text = "ToolBox";
        }

        /// <summary>
        /// allowDrop goes straight to AllowDrop; the parameterless constructor passes true.
        /// </summary>
        public ToolBox(bool allowDrop)
        {
            Initialize(allowDrop);
            this.Text = "ToolBox";
        }

        /// <summary>
        /// Creates the hover timer at most once, and not after disposal. The timer is never stopped
        /// in its own tick, so OnHoverTimer runs every MouseHoverTime milliseconds until
        /// StopHoverTimer or KillHoverTimer removes it.
        /// </summary>
        private void StartHoverTimer()
        {
            if (m_HoverTimer == null && !this.IsDisposed)
            {
                m_HoverTimer = new Timer();
                m_HoverTimer.Interval = SystemInformation.MouseHoverTime;
                m_HoverTimer.Tick += new EventHandler(this.OnMouseHover);
                m_HoverTimer.Start();
            }
        }

        /// <summary>
        /// Unlike KillHoverTimer, this also unhooks the tick handler and leaves the Scrolling flag
        /// as it is. OnMouseMove calls it and StartHoverTimer in a row to restart the hover delay.
        /// </summary>
        private void StopHoverTimer()
        {
            if (m_HoverTimer != null)
            {
                m_HoverTimer.Stop();
                m_HoverTimer.Tick -= new EventHandler(this.OnMouseHover);
                m_HoverTimer.Dispose();
                m_HoverTimer = null;
            }
        }

        private void OnMouseHover(object sender, EventArgs e)
        {
            OnHoverTimer(sender, e);
        }

        /// <summary>
        /// Hit-tests the current cursor in content coordinates and stores the result in HoverItem.
        /// While dragging, a collapsed category that is highlighted under the cursor expands, so a
        /// drag can be dropped among its children without a click.
        /// </summary>
        protected virtual void OnHoverTimer(object sender, EventArgs e)
        {
            if (m_ScrollingTimer == null && !this.IsDisposed)
            {
                Point p = this.PointToClient(System.Windows.Forms.Cursor.Position);
                p.Y -= this.AutoScrollPosition.Y;
                this.HoverItem = GetElementFromPosition(p);
                if (this.Dragging && (m_HoverItem != null))
                {
                    if (m_HoverItem.IsCategory && !m_HoverItem.IsExpanded && m_HoverItem.IsHighlighted)
                    {
                        m_HoverItem.Expand();
                    }
                }
            }
        }

        /// <summary>
        /// Counts the rows shown under an expanded node: its direct children plus, recursively, the
        /// visible rows under each of them. A collapsed node gives 0. Example: an expanded category
        /// with 3 items, one of which is expanded with 2 children, gives 3 + 2 = 5.
        /// </summary>
        protected internal int GetVisibleSubItemsCount(ToolBoxNode node)
        {
            int count = 0;
            if (node.IsExpanded)
            {
                count = node.Nodes.Count;
                foreach (ToolBoxNode subnode in node.Nodes)
                {
                    count += GetVisibleSubItemsCount(subnode);
                }
            }
            return count;
        }

        /// <summary>
        /// Stops and disposes the hover timer without unhooking OnMouseHover, and clears Scrolling.
        /// If there is no hover timer, Scrolling keeps its value.
        /// </summary>
        internal void KillHoverTimer()
        {
            if (m_HoverTimer != null)
            {
                m_HoverTimer.Stop();
                m_HoverTimer.Dispose();
                m_HoverTimer = null;
                Scrolling = false;
            }
        }

        /// <summary>
        /// Starts at most one scrolling timer. It hides the drag image while the list moves and
        /// ticks every 80 ms; KillScrollingTimer shows the image again.
        /// </summary>
        private void StartScrollingTimer()
        {
            if (m_ScrollingTimer == null)
            {
                Scrolling = true;
                DragHelper.ShowDragImage = false;
                m_ScrollingTimer = new Timer();
                m_ScrollingTimer.Interval = 80;
                m_ScrollingTimer.Tick += new EventHandler(this.OnScrollingTimer);
                m_ScrollingTimer.Start();
            }
        }

        private void OnScrollingTimer(object obj, EventArgs e)
        {
            // Scrolls up one row per tick, clamped at 0. With Value 10 and ItemHeight 22 the
            // result is 0 instead of -12.
            if (m_ScrollDirection == -1)
            {
                VerticalScroll.Value = VerticalScroll.Value - ItemHeight < 0 ? 0 : VerticalScroll.Value - ItemHeight;
            }
            else if (m_ScrollDirection == 1)
            {
                // Scrolls down one row per tick and stops at the last page.
                VerticalScroll.Value = Math.Min(VerticalScroll.Value + ItemHeight, VerticalScroll.Maximum - VerticalScroll.LargeChange + 1);
            }
            this.PerformLayout();
            // The insert line stays where it is on the screen, so the whole box is repainted.
            this.Invalidate();
        }

        /// <summary>
        /// Stops edge scrolling and shows the drag image again. Scrolling itself is reset only
        /// through KillHoverTimer.
        /// </summary>
        internal void KillScrollingTimer()
        {
            if (m_ScrollingTimer != null)
            {
                m_ScrollingTimer.Stop();
                m_ScrollingTimer.Dispose();
                m_ScrollingTimer = null;
                DragHelper.ShowDragImage = true;
            }
        }

        /// <summary>
        /// Row positions and scroll size are recomputed whenever visibility changes, without
        /// calling Initialize on the categories.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            this.ResizeContent(false);
        }

        /// <summary>
        /// Double buffering and painting only in WM_PAINT keep the row repaints from flickering.
        /// ResizeRedraw repaints the whole control on every resize.
        /// </summary>
        private void Initialize(bool allowDrop)
        {
            this.DoubleBuffered = true;
            this.ResizeRedraw = true;
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.AllowDrop = allowDrop;
            AutoScroll = true;
            // The hidden root holds the top-level categories and gets a back reference to this
            // toolbox.
            m_RootNode = new ToolBoxNode(true);
            m_RootNode.ToolBox = this;
            m_ImageListDrag = new ImageList();
            // Pixels of the control color are treated as transparent in drag images.
            m_ImageListDrag.TransparentColor = SystemColors.Control;
        }

        /// <summary>
        /// A node's pinned state turns sticky selection on or off for the whole toolbox.
        /// </summary>
        internal void ChildNodePinnedStateChanged(bool bState)
        {
            StickySelection = bState;
        }

        /// <summary>
        /// With no argument, renumbers every row. With a node, it climbs to that node's top-level
        /// category and renumbers from that category's index onward, so categories before it keep
        /// their positions.
        /// </summary>
        internal void RecalcPositions(ToolBoxNode tbnStart = null)
        {
            int nStartIndex = 0;
            if (tbnStart == null)
            {
                tbnStart = RootNode;
            }
            else
            {
                while (tbnStart.Parent != RootNode)
                {
                    tbnStart = tbnStart.Parent;
                }
                nStartIndex = RootNode.Nodes.IndexOf(tbnStart);
            }
            // prevPos is startIndex - 1 so that the first renumbered child gets startIndex.
            InitializePosition(RootNode, nStartIndex - 1, nStartIndex);
        }

        /// <summary>
        /// Numbers the visible rows depth-first and returns the last number assigned, so the
        /// caller's next sibling continues after the whole subtree. Children of collapsed nodes
        /// keep their old Position. Example from the root: category A (expanded, 2 items) gets 0,
        /// its items get 1 and 2, and category B gets 3.
        /// </summary>
        internal int InitializePosition(ToolBoxNode node, int prevPos, int startIndex=0)
        {
            if (node.IsExpanded)
            {
                for (int i=startIndex;i<node.Nodes.Count;i++)
                {
                    ToolBoxNode child = node.Nodes[i] as ToolBoxNode;
                    if (child != null)
                    {
                        child.Position = prevPos + 1;
                        // Each child is initialized right after it gets its position, before its
                        // own children are numbered.
                        child.Initialize();
                        prevPos = InitializePosition(child, child.Position);
                    }
                }
            }
            return prevPos;
        }
        #endregion

        #region drag handling members
        /// <summary>
        /// The drop ends the drag in this order: timers off, Dragging cleared, image moved to the
        /// drop point, positions and scroll size recomputed, selection cleared and reported, then
        /// EndDrag. The sticky selection, insert element and drag list are reset, and the drag
        /// image is hidden before the base raises DragDrop.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs e)
        {
            KillHoverTimer();
            this.Dragging = false;
            Point p = this.PointToClient(System.Windows.Forms.Cursor.Position);
            DragHelper.ImageList_DragMove(p.X, p.Y);
            this.RecalcPositions();          
            this.ResizeContent(false);
            this.DeselectAll();
            OnSelectionChanged();
            this.EndDrag();
            KillScrollingTimer();
            StickySelection = false;
            m_InsertElement = null;
            DragItems.Clear();
            DragHelper.ShowDragImage = false;
            base.OnDragDrop(e);
        }

        /// <summary>
        /// Every incoming drag gets the Move effect, so the block below always runs.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs e)
        {
            this.Dragging = true;
            e.Effect = DragDropEffects.Move;
            foreach (string fmt in e.Data.GetFormats())
            {
                if (fmt == typeof(ToolBoxNode).ToString())
                {
                    e.Effect = DragDropEffects.Move;
                    break;
                }
            }
            if (e.Effect != DragDropEffects.None)
            {
                Point p = this.PointToClient(System.Windows.Forms.Cursor.Position);
                // A drag that started outside this control has not begun a drag image yet, so
                // image 0 of the drag image list is begun here with a zero hotspot.
                if (!m_DragStartedHere && m_ImageListDrag != null)
                {
                    DragHelper.ImageList_BeginDrag(m_ImageListDrag.Handle, 0, 0, 0);
                }
                DragHelper.ImageList_DragEnter(this.Handle, p.X, p.Y);
                DragHelper.showDragImage = 1;
                // Client point becomes content point before the insert element is looked up.
                p.Y -= this.AutoScrollPosition.Y;
                m_InsertElement = this.GetInsertElement(p);
            }
        }

        /// <summary>
        /// Clears the insert element, insert line and hot tracking and stops both timers, so
        /// nothing from the drag stays on screen once the cursor leaves.
        /// </summary>
        protected override void OnDragLeave(EventArgs e)
        {
            DragHelper.ImageList_DragLeave(this.Handle);
            DragHelper.ShowDragImage = false;
            m_InsertElement = null;
            InsertLine = null;
            HotTrackElement = null;
            KillScrollingTimer();
            KillHoverTimer();
            base.OnDragLeave(e);
        }

        /// <summary>
        /// Holds the last cursor position in screen coordinates. OnDragOver compares against it so
        /// its work runs only when the cursor actually moved, not on every repeated drag-over
        /// message.
        /// </summary>
        private Point m_CurrentMousePos = System.Drawing.Point.Empty; // stores last mouse position to check for mouse events

        /// <summary>
        /// On each real move, the hover timer restarts and the insert element and insert line are
        /// recomputed. Then the cursor's client y picks a scroll zone: within one row of the bottom
        /// scrolls down, within one row of the top scrolls up if not already at the top, and
        /// anywhere else stops scrolling and waits for a hover.
        /// </summary>
        protected override void OnDragOver(DragEventArgs e)
        {
            if (!Cursor.Position.Equals(m_CurrentMousePos))
            {
                KillHoverTimer();
                m_CurrentMousePos = System.Windows.Forms.Cursor.Position;

                Point p = this.PointToClient(m_CurrentMousePos);
                p.Y -= this.AutoScrollPosition.Y;
                this.m_InsertElement = this.GetInsertElement(p);
                // The marker rectangle is in content coordinates; adding AutoScrollPosition moves
                // it into client coordinates for the insert line. A null insert element removes
                // the line.
                this.InsertLine = (m_InsertElement == null) ? null : new InsertLine(this) { Position = new Rectangle(GetInsertMarkerRectangle(m_InsertElement).Location + new Size(this.AutoScrollPosition), GetInsertMarkerRectangle(m_InsertElement).Size) };
                if (VerticalScroll.Visible)
                {
                    // p.Y + AutoScrollPosition.Y gives the client y back. Example: with a client
                    // height of 300 and a cursor at client y 285, 285 + 22 = 307 > 300, so the
                    // list scrolls down.
                    if (p.Y + this.AutoScrollPosition.Y + ItemHeight > this.ClientRectangle.Height)
                    {
                        m_ScrollDirection = 1;
                        StartScrollingTimer();
                    }
                    else if (p.Y + this.AutoScrollPosition.Y < ItemHeight)
                    {
                        // At the top the up zone does nothing, so the hover timer is neither
                        // started nor restarted there.
                        if (VerticalScroll.Value > 0)
                        {
                            m_ScrollDirection = -1;
                            KillHoverTimer();
                            StartScrollingTimer();
                        }
                    }
                    else
                    {
                        KillScrollingTimer();
                        StartHoverTimer();
                    }
                }
                else
                {
                    StartHoverTimer();
                }
            }
            base.OnDragOver(e);

        }

        protected override void OnGiveFeedback(GiveFeedbackEventArgs gfbevent)
        {
            base.OnGiveFeedback(gfbevent);
        }
        #endregion

        #region properties
        private ToolBoxNode m_RootNode;
        private ToolBoxNode m_ButtonDownNode;

        #region dragging
        /// <summary>
        /// Reads and writes go through the shared lock, like Scrolling and HoverItem.
        /// </summary>
        public bool Dragging
        {
            get
            {
                lock (_HoverItemLock)
                {
                    return m_Dragging;
                }
            }
            internal set
            {
                lock (_HoverItemLock)
                {
                    m_Dragging = value;
                }
            }
        }
        /// <summary>
        /// True when the last left button press selected a node. OnMouseUp then skips forwarding
        /// the release to that node.
        /// </summary>
        public bool SelectionChangedOnLBDown
        {
            get { return m_SelectionChangedByLBDown; }
            protected internal set { m_SelectionChangedByLBDown = value; }
        }
        #endregion


        #region Stickyselection,ShowInsertMarker
        /// <summary>
        /// Sticky selection keeps the selection when Enter is pressed. Escape, a double click and a
        /// drop turn it off, and P toggles it.
        /// </summary>
        public bool StickySelection
        {
            get { return StickySelectionEnabled; }

            set
            {
                StickySelectionEnabled = value;
            }
        }

        /// <summary>
        /// Only when true does OnPaintOverlayItems draw the insert line.
        /// </summary>
        public bool ShowInsertLine
        {
            get;
            set;
        }
        #endregion

        public ToolBoxNodeCollection Categories
        {
            get
            {
                return m_RootNode.Nodes;
            }
        }

        /// <summary>
        /// Width comes from ItemWidth and height from the shared static ItemHeight.
        /// </summary>
        public System.Drawing.Size CellSize
        {
            get
            {
                return new System.Drawing.Size(ItemWidth, ItemHeight);
            }
        }

        public System.Collections.Generic.List<IToolBoxNode> Selection
        {
            get
            {
                return m_SelectionList;
            }
        }

        /// <summary>
        /// The list is created on first access, so callers never get null.
        /// </summary>
        protected internal List<ToolBoxNode> DragItems
        {
            get
            {
                if (DragItemsList == null)
                {
                    DragItemsList = new List<ToolBoxNode>();
                }
                return DragItemsList;
            }
        }

        /// <summary>
        /// Every name is accepted here; a derived toolbox can override this to reject names.
        /// </summary>
        protected internal virtual bool IsNameValid(string name)
        {
            return true;
        }

        /// <summary>
        /// Clears IsHot on the old element and sets it on the new one, invalidating both so only
        /// those rows repaint. Assigning the current element again still repaints it. Assigning
        /// null clears hot tracking.
        /// </summary>
        public ToolBoxNode HotTrackElement
        {
            get
            {
                return HotElement;
            }
            set
            {
                if(HotElement == null & value != null )
                {
                    HotElement = value;
                    HotElement.IsHot = true;
                    HotElement.Invalidate();
                }
                if (HotElement != null)
                {
                    HotElement.IsHot = false;
                    HotElement.Invalidate();

                    if (value != null)
                    {
                        HotElement = value;
                        HotElement.IsHot = true;
                        HotElement.Invalidate();
                    }

                    if (value == null)
                    {
                        HotElement = null;
                    }

                }
            }
            
        }

        public ToolBoxNode RootNode
        {
            get
            {
                return m_RootNode;
            }
        }
        #endregion

        #region public members
        /// <summary>
        /// Picks a slot in the element's parent: a point in the upper half of the row inserts
        /// before the element, and one in the lower half inserts after it. Example: an element at y
        /// 44 with height 22 has its middle at 55, so y 50 gives its own index and y 60 gives index
        /// + 1.
        /// </summary>
        public int GetInsertIndex(ToolBoxNode element, Point pos)
        {
            int index = -1;

            ToolBoxNode parentNode = element.Parent;

            if (pos.Y < element.Location.Y + element.Size.Height / 2)
            {
                index = parentNode.Nodes.IndexOf(element);
            }
            else
            {
                index = parentNode.Nodes.IndexOf(element);
                index++;
            }

            return index;
        }

        /// <summary>
        /// Searches the top-level categories from last to first and descends into the first one
        /// whose top lies above the point. A later category that starts below the point can't
        /// contain it. Returns null when nothing is hit.
        /// </summary>
        public ToolBoxNode GetElementFromPosition(Point point)
        {
            ToolBoxNode returnValue = null;

            for(int i=RootNode.Nodes.Count-1;i>=0 && returnValue == null;i--)
            {
                ToolBoxNode node = RootNode.Nodes[i] as ToolBoxNode;
                if (node.DrawPosition.Y < point.Y)
                {
                    returnValue = GetElementFromPositionRecursive(node, point);
                }
            }
            return returnValue;
        }
        
        #region base members
        /// <summary>
        /// The hover timer is stopped before the base disposes the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            StopHoverTimer();
            base.Dispose(disposing);
        }


        #region painting
        protected override void OnPaint(PaintEventArgs e)
        {
            // After this translation, nodes can draw in content coordinates.
            e.Graphics.TranslateTransform(this.AutoScrollPosition.X, this.AutoScrollPosition.Y);

            foreach (ToolBoxNode node in Categories)
            {
                DrawNode(node, e);
                
            }
            OnPaintOverlayItems(e);

        }

        /// <summary>
        /// Setting a different line invalidates the old and the new rectangle and calls Update, so
        /// the move paints at once during a drag. A null value is assigned only when a line already
        /// exists, because it must differ from the current value.
        /// </summary>
        internal InsertLine InsertLine
        { 
            get
            {
                return m_InsertLine;
            }
            set
            {             
                    if (value != m_InsertLine)
                    {
                        if (value == null)
                        {
                            Invalidate(m_InsertLine.Position);
                            m_InsertLine = value;
                        }
                        else
                        {
                            if (m_InsertLine != null)
                            {
                                Invalidate(m_InsertLine.Position);
                            }
                            m_InsertLine = value;
                            Invalidate(m_InsertLine.Position);
                        }
                        Update();
                    }
                }
        }
        /// <summary>
        /// Paints above the nodes, after all rows; derived toolboxes can add more overlay here.
        /// </summary>
        protected virtual void OnPaintOverlayItems(PaintEventArgs e)
        {
            if (ShowInsertLine)
            {
                InsertLine line = InsertLine;
                if (line != null)
                {
                    line.Draw(e);
                }
            }

        }

        /// <summary>
        /// Fills only the clip area with the control color and does not call the base.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            using (Brush brush = new SolidBrush(SystemColors.Control))
            {
                e.Graphics.FillRectangle(brush, e.ClipRectangle);
            }
        }
        #endregion

        #region mouse,key handling members
        /// <summary>
        /// A click reaches a node only if the button also went down on that same node. Pressing on
        /// one row and releasing on another does nothing.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            this.Focus();
            if (e.Button == MouseButtons.Left)
            {
                Point p = new Point(e.X - this.AutoScrollPosition.X, e.Y - this.AutoScrollPosition.Y);
                ToolBoxNode node = GetElementFromPosition(p);
                if (node != null)
                {
                    if (m_ButtonDownNode == node)
                    {
                        node.OnMouseClick(e);
                    }
                }
            }
        }

        /// <summary>
        /// A left double click clears the selection and sticky mode and repaints everything.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                DeselectAll();
                StickySelection = false;
                OnSelectionChanged();
                Invalidate();
            }
        }

        /// <summary>
        /// The first selected node, or else the hot element, sees the key first. Only if it leaves
        /// the key unhandled does the toolbox navigate, expand or collapse, confirm, pin, or drop
        /// sticky mode.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (Selection.Count > 0 || HotTrackElement != null)
            {
                ToolBoxNode node = null;
                if (Selection.Count > 0)
                {
                    node = Selection[0] as ToolBoxNode;
                }
                else
                {
                    node = HotTrackElement;
                }
                node.OnKeyDown(e);
            }

            if (!e.Handled)
            {
                switch (e.KeyCode)
                {
                    case Keys.Right:
                    case Keys.Down:
                        SelectNextItem();
                        if (Selection.Count > 0 || HotTrackElement != null)
                        {
                            ToolBoxNode node = null;
                            if (Selection.Count > 0)
                            {
                                node = (ToolBoxNode)Selection[0];
                            }
                            else
                            {
                                node = HotTrackElement;
                            }
                            // Scrolls the new row into view. Example: with AutoScrollPosition.Y 0,
                            // a client height of 200 and a row at y 198, the bottom 220 is past
                            // 200, so delta = 0 + 198 - 200 + 22 + 1 = 21, and the row's bottom
                            // lands at 199.
                            if (node.DrawRectangle.Bottom > this.ClientSize.Height - AutoScrollPosition.Y)
                            {
                                int delta = this.AutoScrollPosition.Y + node.DrawRectangle.Y -this.ClientSize.Height + ItemHeight+1;
                                VerticalScroll.Value += delta;
                                this.PerformLayout();
                            }
                            else
                            {
                                // A row above the visible area is scrolled so that its top lines
                                // up with the top edge.
                                if (node.DrawRectangle.Y < -this.AutoScrollPosition.Y)
                                {
                                    int delta = -this.AutoScrollPosition.Y - node.DrawRectangle.Y;
                                    VerticalScroll.Value -= delta;
                                    this.PerformLayout();
                                }
                            }
                        }
                        break;
                    case Keys.Left:
                    case Keys.Up:
                        {
                            SelectPrevItem();
                            if (Selection.Count > 0 || HotTrackElement != null)
                            {
                                ToolBoxNode node = null;
                                if (Selection.Count > 0)
                                {
                                    node = (ToolBoxNode)Selection[0];
                                }
                                else
                                {
                                    node = HotTrackElement;
                                }
                                if (node.DrawRectangle.Bottom > this.ClientSize.Height - AutoScrollPosition.Y)
                                {
                                    int delta = this.AutoScrollPosition.Y + node.DrawRectangle.Y - this.ClientSize.Height + ItemHeight+1;
                                    VerticalScroll.Value += delta;
                                    this.PerformLayout();
                                }
                                else
                                {
                                    if (node.DrawRectangle.Y < -this.AutoScrollPosition.Y)
                                    {
                                        int delta = -this.AutoScrollPosition.Y - node.DrawRectangle.Y;
                                        VerticalScroll.Value -= delta;
                                        this.PerformLayout();
                                    }
                                }
                            }
                        }
                        break;
                    case Keys.Add:
                        // Numeric-pad plus and minus expand or collapse only the hot-tracked
                        // category, and only when nothing is selected.
                        if (HotTrackElement != null && Selection.Count == 0)
                        {
                            HotTrackElement.Expand();
                        }
                        break;
                    case Keys.Subtract:
                        if (HotTrackElement != null && Selection.Count == 0)
                        {
                            HotTrackElement.Collapse();
                        }
                        break;
                    case Keys.Return:
                        // Enter acts only when exactly one node is selected.
                        if (Selection.Count == 1)
                        {
                            OnEnterPressed(Selection[0]);
                        }
                        break;
                    case Keys.P:
                        // Sticky mode is toggled even with an empty selection; the pinned flag
                        // changes only on the first selected node.
                        StickySelection = !StickySelection;
                        if (Selection.Count > 0)
                        {
                            ToolBoxNode node = Selection[0] as ToolBoxNode;
                            if (node != null)
                            {
                                node.Pinned = !node.Pinned;
                                node.Invalidate();
                            }
                        }
                        break;
                    case Keys.Escape:
                        StickySelection = false;
                        break;

                }

            }
            base.OnKeyDown(e);
        }


        /// <summary>
        /// Hot tracking survives a leave while dragging, but the hover timer always stops.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            if (!Dragging)
            {
                this.HotTrackElement = null;
            }
            this.StopHoverTimer();
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Without a button held, the row under the cursor becomes hot tracked. With the left
        /// button held, a drag starts once the cursor leaves the tolerance box set in OnMouseDown,
        /// and only if a row is hot.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            Point p = new Point(e.X - this.AutoScrollPosition.X, e.Y - this.AutoScrollPosition.Y);
            ToolBoxNode element = GetElementFromPosition(p);
            if (element != null)
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (!DragTolerance.Contains(System.Windows.Forms.Cursor.Position) && HotElement != null)
                    {
                        this.StartDrag();
                    }
                }
                else if (element != HotTrackElement)
                {
                    this.HotTrackElement = element;
                }
            }
            else
            {
                this.HotTrackElement = null;
            }

            // The hover timer restarts only on real movement, so repeated move messages at the
            // same point don't keep putting off the hover.
            if (LastMouseMovePoint.X != e.Location.X || LastMouseMovePoint.Y != e.Location.Y)
            {
                StopHoverTimer();
                StartHoverTimer();
                LastMouseMovePoint = e.Location;
            }
        }

        /// <summary>
        /// Screen-coordinate box around the last left press; moving outside it starts a drag.
        /// </summary>
        private Rectangle DragTolerance = Rectangle.Empty;
        protected override void OnMouseDown(MouseEventArgs e)
        {
            m_SelectionChangedByLBDown = false;
            Point p = new Point(e.X - this.AutoScrollPosition.X, e.Y - this.AutoScrollPosition.Y);
            ToolBoxNode node = this.GetElementFromPosition(p);
            if (node != null)
            {
                m_ButtonDownNode = node;
                if (e.Button == MouseButtons.Left)
                {
                    // A left press on an unselected leaf the node allows replaces the whole
                    // selection with it. It also flags that the press changed the selection, which
                    // OnMouseUp checks.
                    if (node != null && node.Nodes.Count == 0 && !node.IsSelected && node.AllowSelection(e))
                    {
                        m_SelectionChangedByLBDown = true;
                        this.DeselectAll();
                        node.Select();
                        this.OnSelectionChanged();
                    }

                    // Centers the system drag size on the cursor. Example: a 4x4 drag size at
                    // screen point (100, 200) gives the box (98, 198, 4, 4).
                    DragTolerance = new Rectangle(System.Windows.Forms.Cursor.Position.X - (SystemInformation.DragSize.Width / 2),
                                                   System.Windows.Forms.Cursor.Position.Y - (SystemInformation.DragSize.Height / 2), SystemInformation.DragSize.Width, SystemInformation.DragSize.Height); 
                }
                // Every button press is passed on to the node under the cursor.
                m_ButtonDownNode.OnMouseDown(e);
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (this.VScroll)
            {
                // A positive wheel delta scrolls up and a negative one scrolls down. The OnScroll
                // override below only refreshes, so the event type and value don't move the list
                // themselves.
                ScrollEventType set = ScrollEventType.SmallDecrement;
                if (e.Delta < 0)
                {
                    set = ScrollEventType.SmallIncrement;
                }
                this.OnScroll(new ScrollEventArgs(set, this.AutoScrollPosition.Y + e.Delta));
            }

            base.OnMouseWheel(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            ToolBoxNode node = GetElementFromPosition(new Point(e.X - this.AutoScrollPosition.X, e.Y - this.AutoScrollPosition.Y));
            if (node != null)
            {
                // When the press already changed the selection, the node doesn't get the release
                // as well.
                if (!m_SelectionChangedByLBDown)
                    node.OnMouseUp(e);
                if (e.Button == MouseButtons.Left)
                {
                    if (m_SelectionChangedByLBDown && node.Nodes.Count == 0 &&
                        this.m_ButtonDownNode == node )
                    {
                        node.Invalidate();
                    }
                    this.m_ButtonDownNode = null;
                }
            }

            // A right click builds a new menu each time. A removal handler and target are passed
            // only when a node is under the cursor, and the menu appears only if it ends up with
            // items.
            if (e.Button == MouseButtons.Right)
            {
                ToolBoxNode delNode = null;
                EventHandler remvoveHandler = null;

                ContextMenuToolBox menu = new ContextMenuToolBox();
                if (node != null)
                {
                    remvoveHandler = this.Remove;
                    delNode = (ToolBoxNode)node;
                }

                if (BeforeShowContextMenu != null)
                {
                    BeforeShowContextMenu(menu, node);
                }
                menu.InitializeMenu(remvoveHandler, delNode);
                if (menu.Items.Count > 0)
                {
                    ToolStripDropDownDirection direction = ToolStripDropDownDirection.Default;

                    // If the menu would reach past the control's right edge, it opens to the left
                    // instead.
                    if (e.Location.X + menu.Width > this.Right)
                    {
                        direction = ToolStripDropDownDirection.BelowLeft;
                    }
                    menu.Closed += new ToolStripDropDownClosedEventHandler(this.ContextMenu_Closed);

                    menu.Show(this.PointToScreen(e.Location), direction);
                }
            }
            base.OnMouseUp(e);
        }
        /// <summary>
        /// A scroll only triggers a full synchronous repaint; the base handler is not called.
        /// </summary>
        protected override void OnScroll(ScrollEventArgs se)
        {
            this.Refresh();
        }
        #endregion

        #region implementations of IScroll
        /// <summary>
        /// Looks only at an expanded node and its direct children; deeper rows are not checked. A
        /// collapsed node gives 0.
        /// </summary>
        private int GetSubItemsMaxWidth(ToolBoxNode node)
        {
            int maxWidth = 0;
            if (node.IsExpanded)
            {
                maxWidth = Math.Max(maxWidth, node.Width);
                foreach (ToolBoxNode n in node.Nodes)
                {
                    maxWidth = Math.Max(maxWidth, n.Width);
                }
            }
            return maxWidth;
        }
        /// <summary>
        /// Content height is one row per category plus its visible sub-rows, plus one more row and
        /// a pixel when there is any content. Example with ItemHeight 22: an expanded category with
        /// 3 items and a collapsed one give 88 + 22 = 110, then 110 + 23 = 133. With bInit, each
        /// category is also initialized.
        /// </summary>
        protected internal void ResizeContent(bool bInit)
        {
            Invalidate();
            ContentHight = 0;
            ContentWidth = 0;

            RecalcPositions();

            foreach (ToolBoxNode category in Categories)
            {
                
                ContentHight += this.CellSize.Height;
                ContentHight += GetVisibleSubItemsCount(category) * this.CellSize.Height;
                ContentWidth = Math.Max(this.ContentWidth, category.Width);

                // ContentWidth keeps the widest visible row across all categories.
                ContentWidth = Math.Max(this.ContentWidth, GetSubItemsMaxWidth(category));

                if(bInit)
                    category.Initialize();
            }
            if (ContentHight != 0)
            {
                // The extra row and pixel leave room past the last row.
                ContentHight += this.CellSize.Height + 1;
            }

            this.AutoScrollMinSize = new Size(ContentWidth, ContentHight);
        }

        /// <summary>
        /// Unless selection is sticky, Enter clears the selection; derived toolboxes can act on the
        /// node first.
        /// </summary>
        protected virtual void OnEnterPressed(IToolBoxNode tbn)
        {
            if(!StickySelection)
            {
                this.DeselectAll();
                OnSelectionChanged();
            }
        }
        #endregion
        /// <summary>
        /// Empty hook that runs whenever the toolbox changes the selection.
        /// </summary>
        protected internal virtual void OnSelectionChanged()
        {

        }
        #region drag handling members
        /// <summary>
        /// Ends the drag image, clears the drag images and drag list, resets the drag flags and
        /// removes the insert line.
        /// </summary>
        protected virtual void EndDrag()
        {
            DragHelper.ImageList_EndDrag();
            m_ImageListDrag.Images.Clear();
            DragItems.Clear();
            this.Dragging = false;
            m_DragStartedHere = false;
            m_InsertElement = null;
            InsertLine = null;
        }

        /// <summary>
        /// Collects the drag items and builds one drag image. The items are the selected nodes,
        /// which get unpinned, or else the hot element with its visible rows. Returns whether a
        /// drag image was started here; with zero width no image is made and the flag keeps its old
        /// value.
        /// </summary>
        protected virtual bool StartDrag()
        {
            int count = 0;
            int width = 0;
            DragItems.Clear();
            if (Selection.Count > 0)
            {
                foreach (ToolBoxNode tbn in Selection)
                {
                    tbn.Pinned = false;
                    width = Math.Max(width, tbn.Width);
                    DragItems.Add(tbn);
                }
                count = Selection.Count;
            }
            else if (HotElement != null)
            {
                count = GetVisibleSubItemsCount(HotElement) + 1;
                width = HotElement.Width;
                DragItems.Add(HotElement);
            }

            if (width > 0)
            {
                m_ImageListDrag.Images.Clear();
                // Image size is capped at 256 in both directions. Example: 3 selected nodes of
                // widths up to 300 and ItemHeight 22 give a 256 x 66 image.
                m_ImageListDrag.ImageSize = new System.Drawing.Size(Math.Min(width, 256), Math.Min((count * this.CellSize.Height), 256));
                Bitmap bmp = new Bitmap(m_ImageListDrag.ImageSize.Width, m_ImageListDrag.ImageSize.Height);
                Graphics gr = Graphics.FromImage(bmp);

                Point p = this.PointToClient(System.Windows.Forms.Cursor.Position);
                // The hotspot is 34 pixels in and half a row down from the hot element's top;
                // DragStartPoint stores it relative to that element.
                p.X = 34;
                p.Y = HotElement.Location.Y + (ItemHeight / 2);
                Point tmp = p;
                p.Y += this.AutoScrollPosition.Y;
                DragStartPoint = new Point(tmp.X - HotElement.Location.X, tmp.Y - HotElement.Location.Y);
                int i = 0;
                // Only the hot element's drag image is drawn, at row 0.
                gr.DrawImage(HotElement.DragImage, new Point(0, i++ * this.CellSize.Height));
                m_ImageListDrag.Images.Add(bmp);
                DragHelper.ImageList_BeginDrag(m_ImageListDrag.Handle, 0, DragStartPoint.X, DragStartPoint.Y);
                m_DragStartedHere = true;
            }
            return m_DragStartedHere;
        }
        #endregion

        #region context menu handling members
        /// <summary>
        /// The node to remove comes from the clicked menu item's Tag. Scroll size and the display
        /// are refreshed even when the Tag holds no node.
        /// </summary>
        protected virtual void Remove(object sender, EventArgs e)
        {
            ToolStripItem item = (ToolStripItem)sender;
            ToolBoxNode node = item.Tag as ToolBoxNode;
            if (node != null)
            {
                node.Remove();
                if (this.Removed != null)
                {
                    this.Removed(item.Tag, e);
                }
            }
            ResizeContent(false);
            this.Refresh();
        }
        #endregion

        /// <summary>
        /// Going from the last index keeps the loop correct even if each Deselect removes its node
        /// from Selection.
        /// </summary>
        protected void DeselectAll()
        {
            for (int i = Selection.Count - 1; i >= 0; i--)
            {
                ((ToolBoxNode)Selection[i]).Deselect();
            }
            Invalidate();
        }

        /// <summary>
        /// Returns the slot after the insert element inside the category. When the element isn't a
        /// child of the category, IndexOf gives -1 and the result is 0. When there is no category,
        /// or the element is the category itself, the result is also 0. Example: an element at
        /// index 2 gives 3.
        /// </summary>
        protected internal int GetInsertIndex(ToolBoxNode category = null)
        {
            int ret = -1;

            ToolBoxNode cat = (category == null) ? GetInsertCategory() : category;
            ToolBoxNode elm = GetInsertElement();
            if (cat != null && cat != elm)
            {
                ret = cat.Nodes.IndexOf(elm);
            }
            return ret = ret + 1;
        }

        /// <summary>
        /// Uses the current cursor, not a point from an event, moved into content coordinates.
        /// </summary>
        protected ToolBoxNode GetInsertElement()
        {
            Point pos = this.PointToClient(Cursor.Position);
            pos.Y -= this.AutoScrollPosition.Y;
            return this.GetInsertElement(pos);
        }

        protected internal ToolBoxNode GetInsertCategory()
        {
            return GetInsertCategory(true);
        }

        /// <summary>
        /// An expanded, non-empty category under the cursor receives the drop itself, and so does a
        /// top-level node when the root is not allowed. Otherwise the target's parent receives it,
        /// which is the root for a top-level node. Returns null when nothing is under the cursor.
        /// </summary>
        protected internal ToolBoxNode GetInsertCategory(bool allowRootNode)
        {
            ToolBoxNode category = null;
            ToolBoxNode target = this.GetInsertElement();

            if (target != null)
            {
                if ((target.IsCategory && target.Nodes.Count > 0 && target.IsExpanded) ||
                    !allowRootNode && target.Parent == RootNode)
                {
                    category = target;
                }
                else
                {
                    category = target.Parent;
                }
            }

            return category;
        }

        /// <summary>
        /// Draws a highlighted, black-framed box with the text "Custom" plus the type name, 6
        /// pixels narrower and 1 pixel shorter than a cell. Example: a 200 x 22 cell gives a 194 x
        /// 21 bitmap. Text starts 24 pixels in, centered vertically and not wrapped.
        /// </summary>
        protected Image GetDragImage(Type T)
        {
            string text = "Custom" + T.Name.ToString();
            System.Drawing.Rectangle rect = new Rectangle(0, 0, this.CellSize.Width - 6, this.CellSize.Height - 1);
            Font fnt = new Font(SystemFonts.DialogFont, FontStyle.Regular);
            StringFormat stringFormat = new StringFormat();
            stringFormat.FormatFlags = StringFormatFlags.NoWrap;
            Rectangle my = new Rectangle(24, this.CellSize.Height / 2 - fnt.Height / 2, this.CellSize.Width - 20, this.CellSize.Height);

            Bitmap bitmap = new Bitmap(rect.Width, rect.Height);
            Graphics g = Graphics.FromImage(bitmap);
            g.FillRectangle(new SolidBrush(SystemColors.Highlight), rect);
            g.DrawRectangle(new Pen(new SolidBrush(Color.Black)), rect);
            g.DrawString(text, fnt, SystemBrushes.ControlText, my, stringFormat);
            return bitmap;
        }

        /// <summary>
        /// Write-only; replaces the list that StartDrag and OnDragEnter draw from.
        /// </summary>
        protected ImageList DragImageList
        {
            set
            {
                m_ImageListDrag = value;
            }
        }

        /// <summary>
        /// Repaints after the menu closes so no trace of it stays on the control.
        /// </summary>
        private void ContextMenu_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Steps forward in visible order. An expanded category goes to its first child; otherwise
        /// the next sibling is used, or the next sibling of the nearest ancestor that has one. Past
        /// the end it wraps to the first category. Example: from the last item of the last category
        /// it returns the first category.
        /// </summary>
        private IToolBoxNode GetNextItem(IToolBoxNode node)
        {
            IToolBoxNode retVal = null;

            ToolBoxNode tbnNode = node as ToolBoxNode;
            if (tbnNode != null)
            {
                if (tbnNode.IsCategory && tbnNode.IsExpanded && tbnNode.Nodes.Count > 0)
                {
                    retVal = tbnNode.Nodes[0];
                }
                else
                {
                    ToolBoxNode parent = tbnNode.Parent;
                    int index = parent.Nodes.IndexOf(tbnNode);
                    if (parent.Nodes.Count > index + 1)
                    {
                        retVal = parent.Nodes[index + 1];
                    }
                    else
                    {

                        while (parent != RootNode)
                        {
                            index = parent.Parent.Nodes.IndexOf(parent);
                            parent = parent.Parent;
                            if (parent.Nodes.Count > index + 1)
                            {
                                retVal = parent.Nodes[index + 1];
                                break;
                            }
                        }

                        if (retVal == null)
                        {
                            retVal = RootNode.Nodes[0];
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Steps back in visible order. The previous sibling is used, but if it is an expanded
        /// category, its deepest last visible row is used instead; the first child of a category
        /// steps back to the category. The first category wraps to the last row of the last
        /// category.
        /// </summary>
        private IToolBoxNode GetPrevItem(IToolBoxNode node)
        {
            ToolBoxNode retVal = null;

            ToolBoxNode tbnNode = node as ToolBoxNode;
            if (tbnNode != null)
            {
                retVal = tbnNode.Parent;

                int index = retVal.Nodes.IndexOf(tbnNode);
                if (index > 0 || retVal == RootNode)
                {
                    if (retVal == RootNode && index == 0)
                    {
                        index = retVal.Nodes.Count;
                    }

                    retVal = retVal.Nodes[index - 1] as ToolBoxNode;
                    if (retVal.IsCategory && retVal.IsExpanded && retVal.Nodes.Count > 0)
                    {
                        retVal = retVal.Nodes[retVal.Nodes.Count - 1] as ToolBoxNode;
                        while (retVal.IsExpanded && retVal.Nodes.Count > 0)
                        {
                            retVal = retVal.Nodes[retVal.Nodes.Count - 1] as ToolBoxNode;
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Moves to the next row. Categories become hot tracked and leaves become the single
        /// selection. With nothing selected and nothing hot it starts at the first category, so at
        /// least one category must exist.
        /// </summary>
        private void SelectNextItem()
        {
            IToolBoxNode item = null;
            if (Selection.Count == 0)
            {
                if (HotElement != null)
                {
                    item = GetNextItem(HotTrackElement);
                }
                else
                {
                    item = RootNode.Nodes[0];
                }
            }
            else
            {
                item = GetNextItem(Selection[0]);
            }

            if (item != null)
            {
                DeselectAll();
                if (item is ToolBoxNode)
                {
                    ToolBoxNode tbn = (ToolBoxNode)item;
                    if (tbn.IsCategory)
                    {
                        this.HotTrackElement = tbn;
                    }
                    else
                    {
                        tbn.Select();
                        OnSelectionChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of SelectNextItem. With nothing selected and nothing hot it starts at the last
        /// category, so at least one category must exist.
        /// </summary>
        private void SelectPrevItem()
        {
            IToolBoxNode item = null;
            if (Selection.Count == 0)
            {
                if (HotElement != null)
                {
                    item = GetPrevItem(HotTrackElement);
                }
                else
                {
                    item = RootNode.Nodes[RootNode.Nodes.Count - 1];
                }
            }
            else
            {
                item = GetPrevItem(Selection[0]);
            }
            if (item != null)
            {
                DeselectAll();
                if (item is ToolBoxNode)
                {
                    ToolBoxNode tbn = (ToolBoxNode)item;
                    if (tbn.IsCategory)
                    {
                        this.HotTrackElement = tbn;
                    }
                    else
                    {
                        tbn.Select();
                        OnSelectionChanged();
                    }
                }
            }
        }

        private void DrawNode(ToolBoxNode node, PaintEventArgs e)
        {
            // The row rectangle is moved into client coordinates and grown by one pixel, so its
            // border counts when checked against the clip area.
            Rectangle rc = new Rectangle(node.DrawRectangle.X + this.AutoScrollPosition.X, node.DrawRectangle.Y + this.AutoScrollPosition.Y, node.DrawRectangle.Width + 1, node.DrawRectangle.Height + 1);
            if (rc.IntersectsWith(e.ClipRectangle))
            {
                node.Draw(e.Graphics);
            }
            // Children of expanded nodes are visited even when the parent row itself is outside
            // the clip area.
            if (node.IsExpanded)
            {
                foreach (ToolBoxNode subnode in node.Nodes)
                {
                    this.DrawNode(subnode, e);
                }
            }
        }

        /// <summary>
        /// A node whose top lies below the point is skipped with its subtree. Otherwise the node's
        /// own hit test wins, then its visible children are searched from last to first.
        /// </summary>
        private ToolBoxNode GetElementFromPositionRecursive(ToolBoxNode node, Point point)
        {
            ToolBoxNode returnValue = null;

            if (node.DrawPosition.Y <= point.Y)
            {
                if(node.QueryHitPoint(point))
                {
                    returnValue = node;
                    return returnValue;
                }

                if (node.IsExpanded)
                {
                    for (int i = node.Nodes.Count - 1; i >= 0 && returnValue == null; i--)
                    {
                        returnValue = GetElementFromPositionRecursive(node.Nodes[i] as ToolBoxNode, point);
                    }
                }
            }

            return returnValue;
        }
        
        /// <summary>
        /// A 2 pixel line across the full client width, one row below the node's top, in content
        /// coordinates.
        /// </summary>
        private System.Drawing.Rectangle GetInsertMarkerRectangle(ToolBoxNode tbn)
        {
            return new Rectangle(tbn.Location.X, tbn.Location.Y + this.CellSize.Height, this.ClientSize.Width, 2);
        }

        /// <summary>
        /// Follows the last child of each expanded, non-empty category down to the last visible
        /// row.
        /// </summary>
        private ToolBoxNode GetLastElementRecursive(ToolBoxNode node)
        {
            ToolBoxNode returnValue = node;
            if (returnValue.IsCategory && returnValue.IsExpanded && returnValue.Nodes.Count > 0)
            {
                returnValue = returnValue.Nodes[returnValue.Nodes.Count - 1] as ToolBoxNode;
                returnValue = this.GetLastElementRecursive(returnValue);
            }
            return returnValue;
        }
        /// <summary>
        /// Returns the row a drop goes after. In the lower half of a row, that row is the answer.
        /// In the upper half, the previous sibling is used, or the last visible row inside it if it
        /// is a category. When PrevSibling yields the node itself, the node's parent is used.
        /// </summary>
        private ToolBoxNode GetInsertElement(Point p)
        {
            ToolBoxNode target = GetElementFromPosition(p);
            if (target != null)
            {
                ToolBoxNode node = target as ToolBoxNode;
                if ((node.Location.Y + (node.Size.Height / 2)) > p.Y)
                {
                    ToolBoxNode node2 = node.PrevSibling;
                    if (target != node2)
                    {
                        target = node2;
                        if (target.IsCategory)
                        {
                            target = GetLastElementRecursive(target);
                        }
                    }
                    if (target == node)
                    {
                        target = node.Parent;
                    }
                }
            }
            return target;
        }
        #endregion
        #endregion
        /// <summary>
        /// Converts a content rectangle to client coordinates before invalidating it.
        /// </summary>
        internal void InvalidateTransform(Rectangle rect)
        {
            this.Invalidate(new Rectangle(new Point(rect.X + AutoScrollPosition.X, rect.Y + AutoScrollPosition.Y), new Size(rect.Width, rect.Height)));
        }

        #region members
        /// <summary>
        /// Horizontal indent per tree level; it is static, so every toolbox shares it.
        /// </summary>
        protected internal static int LevelOffset = 16;
        /// <summary>
        /// Row height in pixels, shared by all toolboxes because it is static; scrolling, hit tests
        /// and content size are all built on it.
        /// </summary>
        internal static int ItemHeight = 22;
        private InsertLine m_InsertLine;
        private int ContentHight;
        private int ContentWidth;
        private ToolBoxNode HotElement;
        private bool StickySelectionEnabled;
        private bool m_SelectionChangedByLBDown;
        /// <summary>
        /// Selected nodes, kept as IToolBoxNode and cast back to ToolBoxNode where nodes are used.
        /// </summary>
        private List<IToolBoxNode> m_SelectionList = new List<IToolBoxNode>();
        private List<ToolBoxNode> DragItemsList;
        private System.Windows.Forms.ImageList m_ImageListDrag;
        private bool m_Dragging;
        /// <summary>
        /// True once this control has begun a drag image; OnDragEnter checks it so it does not
        /// begin a second one.
        /// </summary>
        internal bool m_DragStartedHere;

        private System.Collections.Generic.List<KeyEvent> incrementelSearch = new System.Collections.Generic.List<KeyEvent>();
 
        private int m_TopSpace;
        internal int TopSpace
        {
            get
            {
                return m_TopSpace;
            }
        }

        private Point DragStartPoint = System.Drawing.Point.Empty;
        /// <summary>
        /// Client point of the last real mouse move, used to restart the hover timer only on
        /// movement.
        /// </summary>
        private Point LastMouseMovePoint;
        #endregion
    }
}
