// Stand-in for the DevExpress XtraTreeList TreeList control that part 057 calls: a WinForms
// control that draws the header and the rows (indent, expand button, state and select images,
// one cell per visible column, fixed columns, focus, selection), expands, multi-selects,
// scrolls, hit-tests, sorts, filters, edits cells with the repository items' editors and raises
// the events 057 handles. Written from its callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Handler;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList
{
  public class TreeList : Control, DevExpress.XtraPrinting.IPrintable
  {
    readonly TreeListNodes nodes;
    readonly TreeListColumnCollection columns;
    readonly TreeListMultiSelection selection;
    readonly TreeListViewInfo viewInfo;
    readonly VScrollBar vScroll = new VScrollBar();
    readonly HScrollBar hScroll = new HScrollBar();
    TreeListHandler handler;
    TreeListNode focusedNode;
    TreeListColumn focusedColumn;
    int nodeIdCounter, topVisibleIndex, selectionLock, unboundLock, sortLock, updateLock, rowHeight = 18, treeLevelWidth = 18;
    bool selectionChangedPending, layoutValid, filterValid;
    List<TreeListNode> visibleRows = new List<TreeListNode>();
    ToolTipController toolTipController;
    Form customizationForm;
    object editorValueOnOpen;
    // While above zero, expanding and collapsing raise no AfterExpand/AfterCollapse (057 raises it by reflection).
    int lockExpandCollapse;
    // The visible index of the focused row, -1 for none (057 reads and sets it by reflection).
    int focusedRowIndex = -1;

    public TreeList()
    {
      SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
      nodes = new TreeListNodes(this, null);
      columns = new TreeListColumnCollection(this);
      selection = new TreeListMultiSelection(this);
      viewInfo = new TreeListViewInfo(this);
      BackColor = SystemColors.Window;
      vScroll.Dock = DockStyle.Right;
      hScroll.Dock = DockStyle.Bottom;
      vScroll.Scroll += (s, e) => { TopVisibleNodeIndex = vScroll.Value; };
      hScroll.Scroll += (s, e) => { LeftCoord = hScroll.Value; };
      Controls.Add(vScroll);
      Controls.Add(hScroll);
    }

    #region options and collections
    public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
    public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
    public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
    public TreeListOptionsNavigation OptionsNavigation { get; } = new TreeListOptionsNavigation();
    public TreeListOptionsPrint OptionsPrint { get; } = new TreeListOptionsPrint();
    public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
    public TreeListOptionsFilter OptionsFilter { get; } = new TreeListOptionsFilter();
    public TreeListOptionsFind OptionsFind { get; } = new TreeListOptionsFind();
    /// <summary>
    /// This stub never reads the look and feel: rows and headers are painted with system colors and
    /// plain 3D boxes rather than the skin or style DevExpress applies from this setting.
    /// </summary>
    public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    public TreeListNodes Nodes { get { return nodes; } }
    public TreeListColumnCollection Columns { get { return columns; } }
    public DevExpress.XtraTreeList.Columns.TreeListVisibleColumnCollection VisibleColumns { get { return new TreeListVisibleColumnCollection(columns); } }
    public TreeListMultiSelection Selection { get { return selection; } }
    public TreeListViewInfo ViewInfo { get { LayoutIfNeeded(); return viewInfo; } }
    protected SelectionRange SelectionRange { get; } = new SelectionRange();
    internal TreeListNode SelectionAnchor { get { return SelectionRange.AnchorNode; } }
    public object SelectImageList { get; set; }
    public object StateImageList { get; set; }
    /// <summary>
    /// This stub only stores the value and never reads it, so cells show no editor buttons until an
    /// editor opens. DevExpress uses this mode to decide when the buttons of cell editors are
    /// drawn.
    /// </summary>
    public ShowButtonModeEnum ShowButtonMode { get; set; }
    public ScrollVisibility HorzScrollVisibility { get; set; } = ScrollVisibility.Auto;
    public ScrollVisibility VertScrollVisibility { get; set; } = ScrollVisibility.Auto;
    /// <summary>
    /// Always true in this stub. DevExpress reports here whether the printing library is available
    /// to the control.
    /// </summary>
    public bool IsPrintingAvailable { get { return true; } }
    /// <summary>The width the tree list keeps at least.</summary>
    public int MinWidth { get; set; }
    public Form CustomizationForm { get { return customizationForm; } }
    /// <summary>
    /// A negative height becomes a fixed 18 pixels here, and smaller values are raised to 8.
    /// DevExpress treats a negative RowHeight as automatic and works the height out from the row
    /// appearance.
    /// </summary>
    public int RowHeight { get { return rowHeight; } set { rowHeight = value < 0 ? 18 : Math.Max(8, value); Relayout(); } }
    public int TreeLevelWidth { get { return treeLevelWidth; } set { treeLevelWidth = Math.Max(4, value); Relayout(); } }
    public int SortedColumnCount { get { return columns.Count(c => c.SortOrder != SortOrder.None); } }
    public ToolTipController ToolTipController { get { return toolTipController; } set { toolTipController = value; } }
    public BaseEdit ActiveEditor { get; private set; }
    int LeftCoord { get; set; }
    #endregion

    #region events
    public event NodeEventHandler AfterCollapse;
    public event NodeEventHandler AfterExpand;
    public event BeforeExpandEventHandler BeforeExpand;
    public event CalcNodeDragImageIndexEventHandler CalcNodeDragImageIndex;
    public event CellValueChangedEventHandler CellValueChanged;
    public event ColumnChangedEventHandler ColumnChanged;
    public event EventHandler ColumnPositionChanged;
    public event ColumnChangedEventHandler ColumnWidthChanged;
    public event CompareNodeValuesEventHandler CompareNodeValues;
    public event CreateCustomNodeEventHandler CreateCustomNode;
    public event CustomDrawColumnHeaderEventHandler CustomDrawColumnHeader;
    public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
    public event GetCustomNodeCellEditEventHandler CustomNodeCellEdit;
    public event KeyEventHandler EditorKeyDown;
    public event KeyEventHandler EditorKeyUp;
    public event FilterNodeEventHandler FilterNode;
    public event FocusedNodeChangedEventHandler FocusedNodeChanged;
    public event EventHandler HiddenEditor;
    public event GetCustomNodeCellStyleEventHandler NodeCellStyle;
    public event PopupMenuShowingEventHandler PopupMenuShowing;
    public event EventHandler SelectionChanged;
    public event EventHandler ShowCustomizationForm;
    public event CancelEventHandler ShowingEditor;
    public event EventHandler ShownEditor;
    #endregion

    #region keys
    public bool IsShift { get { return (ModifierKeys & Keys.Shift) != 0; } }
    public bool IsControl { get { return (ModifierKeys & Keys.Control) != 0; } }
    public bool IsAlt { get { return (ModifierKeys & Keys.Alt) != 0; } }
    #endregion

    #region update blocks
    public void BeginUpdate() { updateLock++; }
    public void EndUpdate() { if (--updateLock <= 0) { updateLock = 0; Relayout(); } }
    public void BeginUnboundLoad() { unboundLock++; }
    public void EndUnboundLoad() { if (--unboundLock <= 0) { unboundLock = 0; Relayout(); } }
    public void BeginSort() { sortLock++; }
    public void EndSort() { if (--sortLock <= 0) { sortLock = 0; Relayout(); } }
    public void BeginDelete() { BeginUpdate(); }
    public void EndDelete() { EndUpdate(); }
    public void BeginSelection() { selectionLock++; }
    public void EndSelection()
    {
      if (--selectionLock > 0) return;
      selectionLock = 0;
      if (selectionChangedPending) { selectionChangedPending = false; SelectionChanged?.Invoke(this, EventArgs.Empty); }
      Invalidate();
    }
    internal void OnSelectionChanged()
    {
      if (selectionLock > 0 || OptionsSelection.IsUpdating) { selectionChangedPending = true; return; }
      SelectionChanged?.Invoke(this, EventArgs.Empty);
      Invalidate();
    }
    internal void Relayout() { layoutValid = false; Invalidate(); }
    public void RefreshDataSource() { Relayout(); }
    public void FilterNodes() { filterValid = false; Relayout(); }
    #endregion

    #region nodes
    protected virtual TreeListHandler CreateHandler() { return new TreeListHandler(this); }
    TreeListHandler Handler { get { return handler ?? (handler = CreateHandler()); } }

    /// <summary>Adds a node under parent (null: a top node); CreateCustomNode may supply the node.</summary>
    public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
    {
      var owner = parentNode == null ? nodes : parentNode.Nodes;
      var e = new CreateCustomNodeEventArgs(nodeIdCounter++, owner, nodeData);
      CreateCustomNode?.Invoke(this, e);
      // Only CreateCustomNode sees nodeData, and a node built here gets no cell values from it.
      // DevExpress fills the new node's cells from the array or data row passed as nodeData.
      var n = e.Node ?? new TreeListNode(e.NodeID, owner);
      owner.AddInternal(n);
      filterValid = false;
      Relayout();
      return n;
    }
    public TreeListNode AppendNode(object nodeData, int parentNodeId) { return AppendNode(nodeData, FindNodeByID(parentNodeId)); }

    public TreeListNode FindNodeByID(int id) { return AllNodes(nodes).FirstOrDefault(n => n.Id == id); }
    internal static IEnumerable<TreeListNode> AllNodes(TreeListNodes ns)
    {
      foreach (var n in ns)
      {
        yield return n;
        foreach (var c in AllNodes(n.Nodes)) yield return c;
      }
    }

    internal void OnNodeRemoved(TreeListNode n)
    {
      var removed = new HashSet<TreeListNode>(AllNodes(n.Nodes)) { n };
      bool focusLost = focusedNode != null && removed.Contains(focusedNode);
      foreach (var r in removed) if (selection.Contains(r)) { BeginSelection(); selection.Remove(r); EndSelection(); }
      n.Detach();
      if (focusLost) { if (ActiveEditor != null) HideEditorInternal(); FocusedNode = null; }
      Relayout();
    }

    public void ClearNodes() { nodes.Clear(); }

    internal bool RaiseBeforeExpand(TreeListNode n)
    {
      var e = new BeforeExpandEventArgs(n);
      BeforeExpand?.Invoke(this, e);
      return e.CanExpand;
    }
    internal void OnExpandedChanged(TreeListNode n)
    {
      filterValid = false;
      Relayout();
      if (lockExpandCollapse > 0) return;
      if (n.Expanded) AfterExpand?.Invoke(this, new NodeEventArgs(n));
      else AfterCollapse?.Invoke(this, new NodeEventArgs(n));
    }

    public void ExpandAll() { BeginUpdate(); foreach (var n in nodes) n.ExpandAll(); EndUpdate(); }
    public void CollapseAll() { BeginUpdate(); foreach (var n in nodes) n.CollapseAll(); EndUpdate(); }
    /// <summary>Expands the last node of each level down the tree.</summary>
    public void ExpandToLast(TreeListNodes ns)
    {
      while (ns != null && ns.Count > 0)
      {
        var last = ns.LastNode;
        last.Expanded = true;
        ns = last.Nodes;
      }
    }

    public TreeListNode FocusedNode
    {
      get { return focusedNode != null && focusedNode.TreeList == this ? focusedNode : null; }
      set
      {
        if (value == focusedNode) return;
        if (ActiveEditor != null && !CloseEditorInternal()) return;
        var old = focusedNode;
        focusedNode = value;
        focusedRowIndex = value == null ? -1 : MakeNodeVisible(value);
        FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(old, value));
        Invalidate();
      }
    }
    public void SetFocusedNode(TreeListNode node) { FocusedNode = node; }

    public TreeListColumn FocusedColumn
    {
      get { return focusedColumn ?? (VisibleColumns.Count > 0 ? VisibleColumns[0] : null); }
      set { if (value == focusedColumn) return; if (ActiveEditor != null && !CloseEditorInternal()) return; focusedColumn = value; Invalidate(); }
    }

    internal void SelectRange(TreeListNode from, TreeListNode to, bool merge)
    {
      LayoutIfNeeded();
      int a = visibleRows.IndexOf(from), b = visibleRows.IndexOf(to);
      BeginSelection();
      if (!merge) selection.Clear();
      if (a < 0 || b < 0) selection.Add(to);
      else for (int i = Math.Min(a, b); i <= Math.Max(a, b); i++) selection.Add(visibleRows[i]);
      EndSelection();
    }

    /// <summary>Expands the parents and scrolls the node into view; its visible index, or -1.</summary>
    public int MakeNodeVisible(TreeListNode node)
    {
      if (node == null || node.TreeList != this) return -1;
      for (var p = node.ParentNode; p != null; p = p.ParentNode) if (!p.Expanded) p.Expanded = true;
      LayoutIfNeeded();
      int i = visibleRows.IndexOf(node);
      if (i < 0) return -1;
      int rows = Math.Max(1, RowsArea.Height / rowHeight);
      if (i < topVisibleIndex) TopVisibleNodeIndex = i;
      else if (i >= topVisibleIndex + rows) TopVisibleNodeIndex = i - rows + 1;
      return i;
    }

    public int TopVisibleNodeIndex
    {
      get { return topVisibleIndex; }
      set
      {
        LayoutIfNeeded();
        int max = Math.Max(0, visibleRows.Count - Math.Max(1, RowsArea.Height / rowHeight));
        value = Math.Max(0, Math.Min(value, max));
        if (value == topVisibleIndex) return;
        topVisibleIndex = value;
        if (ActiveEditor != null) CloseEditorInternal();
        Relayout();
      }
    }

    public int GetVisibleIndexByNode(TreeListNode node) { LayoutIfNeeded(); return visibleRows.IndexOf(node); }
    public TreeListNode GetNodeByVisibleIndex(int index) { LayoutIfNeeded(); return index >= 0 && index < visibleRows.Count ? visibleRows[index] : null; }
    internal TreeListColumn ColumnFromId(object id)
    {
      if (id is int i) return i >= 0 && i < columns.Count ? columns[i] : null;
      if (id is string s) return columns[s];
      return null;
    }
    #endregion

    #region columns
    internal void OnColumnsChanged() { Relayout(); }
    internal void OnColumnChanged(TreeListColumn c) { Relayout(); ColumnChanged?.Invoke(this, new ColumnChangedEventArgs(c)); }
    internal void OnColumnWidthChanged(TreeListColumn c) { Relayout(); ColumnWidthChanged?.Invoke(this, new ColumnChangedEventArgs(c)); }
    internal void OnColumnPositionChanged(TreeListColumn c) { Relayout(); ColumnPositionChanged?.Invoke(c, EventArgs.Empty); ColumnChanged?.Invoke(this, new ColumnChangedEventArgs(c)); }
    internal void OnSortChanged() { if (ActiveEditor != null) CloseEditorInternal(); Relayout(); }
    public void ClearSorting() { foreach (var c in columns) c.ClearSort(); Relayout(); }

    public void BestFitColumns() { foreach (var c in VisibleColumns) BestFitColumn(c); }
    internal void BestFitColumn(TreeListColumn c)
    {
      LayoutIfNeeded();
      using (var g = CreateGraphics())
      {
        int w = TextRenderer.MeasureText(g, c.Caption, Font).Width + 16;
        bool first = VisibleColumns.Count > 0 && OrderedColumns().First() == c;
        foreach (var n in visibleRows)
        {
          int x = TextRenderer.MeasureText(g, SafeDisplayText(n, c), Font).Width + 10;
          if (first) x += TreeIndent(n) + ImagesWidth(n);
          w = Math.Max(w, x);
        }
        c.Width = w;
      }
    }

    /// <summary>Shows the column chooser: the hidden columns; a double-click shows one again.</summary>
    public void ColumnsCustomization() { ColumnsCustomization(PointToScreen(new Point(Width / 2, 20))); }
    public void ColumnsCustomization(Point location)
    {
      if (customizationForm != null && !customizationForm.IsDisposed) { customizationForm.Activate(); return; }
      var f = new Form { Text = "Customization", FormBorderStyle = FormBorderStyle.SizableToolWindow, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, Location = location, Size = new Size(180, 220) };
      var list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
      VoidRefill refill = () =>
      {
        list.Items.Clear();
        foreach (var c in columns) if (!c.Visible && c.OptionsColumn.ShowInCustomizationForm) list.Items.Add(c);
      };
      refill();
      list.DoubleClick += (s, e) => { if (list.SelectedItem is TreeListColumn c) { c.Visible = true; refill(); } };
      f.Controls.Add(list);
      f.FormClosed += (s, e) => customizationForm = null;
      customizationForm = f;
      ShowCustomizationForm?.Invoke(this, EventArgs.Empty);
      f.Show(FindForm());
    }
    delegate void VoidRefill();
    public void DestroyCustomization() { customizationForm?.Close(); }

    /// <summary>Visible columns as drawn: left-fixed, the others, right-fixed.</summary>
    internal List<TreeListColumn> OrderedColumns()
    {
      var v = VisibleColumns.ToList();
      return v.Where(c => c.Fixed == FixedStyle.Left).Concat(v.Where(c => c.Fixed == FixedStyle.None)).Concat(v.Where(c => c.Fixed == FixedStyle.Right)).ToList();
    }
    #endregion

    #region layout
    int HeaderHeight { get { return OptionsView.ShowColumns ? rowHeight + 4 : 0; } }
    int IndicatorWidth { get { return OptionsView.ShowIndicator ? 12 : 0; } }
    Rectangle ClientArea
    {
      get { var r = ClientRectangle; if (vScroll.Visible) r.Width -= vScroll.Width; if (hScroll.Visible) r.Height -= hScroll.Height; return r; }
    }
    Rectangle RowsArea { get { var r = ClientArea; r.Y += HeaderHeight; r.Height -= HeaderHeight; return r; } }

    internal int TreeIndent(TreeListNode n) { return (n.Level + (OptionsView.ShowRoot ? 1 : 0)) * treeLevelWidth; }
    internal int ImagesWidth(TreeListNode n)
    {
      int w = 0;
      if (ImageAt(StateImageList, SafeIndex(() => n.StateImageIndex)) != null) w += ImageSizeOf(StateImageList).Width + 2;
      if (ImageAt(SelectImageList, SafeIndex(() => n.Selected ? n.SelectImageIndex : n.ImageIndex)) != null) w += ImageSizeOf(SelectImageList).Width + 2;
      return w;
    }
    static int SafeIndex(Func<int> f) { try { return f(); } catch { return -1; } }
    internal static Image ImageAt(object list, int index)
    {
      if (index < 0) return null;
      if (list is ImageList il) return index < il.Images.Count ? il.Images[index] : null;
      if (list is ImageCollection ic) return index < ic.Images.Count ? ic.Images[index] : null;
      if (list is SharedImageCollection sc) return index < sc.ImageSource.Images.Count ? sc.ImageSource.Images[index] : null;
      return null;
    }
    /// <summary>
    /// An ImageCollection or SharedImageCollection is taken as 16 by 16 here whatever its own
    /// ImageSize, so larger images are scaled into that box; DevExpress uses the collection's image
    /// size.
    /// </summary>
    static Size ImageSizeOf(object list) { return list is ImageList il ? il.ImageSize : new Size(16, 16); }

    internal void LayoutIfNeeded() { if (!layoutValid) Layout1(); }

    /// <summary>Computes the visible rows (filter, expansion, sort) and the cell bounds on screen.</summary>
    internal void Layout1()
    {
      layoutValid = true;
      if (!filterValid) { filterValid = true; RunFilter(nodes); }
      var rows = new List<TreeListNode>();
      AddVisible(nodes, rows);
      visibleRows = rows;
      selection.RemoveDetached();
      var cols = OrderedColumns();
      int total = cols.Sum(c => c.Width) + IndicatorWidth;
      int rowsFit = Math.Max(1, (ClientRectangle.Height - HeaderHeight - (total > ClientRectangle.Width ? hScroll.Height : 0)) / rowHeight);
      vScroll.Visible = VertScrollVisibility == ScrollVisibility.Always || (VertScrollVisibility == ScrollVisibility.Auto && rows.Count > rowsFit);
      if (OptionsView.AutoWidth && cols.Count > 0)
      {
        int avail = ClientArea.Width - IndicatorWidth;
        int sum = cols.Sum(c => c.Width);
        if (sum != avail && sum > 0) foreach (var c in cols) c.SetWidthRaw(Math.Max(c.MinWidth, c.Width * avail / sum));
        total = cols.Sum(c => c.Width) + IndicatorWidth;
      }
      hScroll.Visible = HorzScrollVisibility == ScrollVisibility.Always || (HorzScrollVisibility == ScrollVisibility.Auto && total > ClientArea.Width);
      rowsFit = Math.Max(1, RowsArea.Height / rowHeight);
      topVisibleIndex = Math.Max(0, Math.Min(topVisibleIndex, rows.Count - rowsFit));
      if (vScroll.Visible) { vScroll.Maximum = Math.Max(0, rows.Count - 1); vScroll.LargeChange = rowsFit; vScroll.Value = Math.Min(topVisibleIndex, vScroll.Maximum); }
      if (hScroll.Visible) { hScroll.Maximum = Math.Max(0, total); hScroll.LargeChange = Math.Max(1, ClientArea.Width); LeftCoord = Math.Min(LeftCoord, Math.Max(0, total - ClientArea.Width)); hScroll.Value = Math.Max(0, LeftCoord); }
      else LeftCoord = 0;

      var ri = new RowsInfo();
      var area = RowsArea;
      for (int i = topVisibleIndex, y = area.Top; i < rows.Count && y < area.Bottom; i++, y += rowHeight)
      {
        var r = new RowInfo(rows[i]) { VisibleIndex = i, Bounds = new Rectangle(area.Left, y, area.Width, rowHeight) };
        foreach (var cb in ColumnBounds(cols))
          r.cells[cb.Key] = new CellInfo(cb.Key, r) { Bounds = new Rectangle(cb.Value.Left, y, cb.Value.Width, rowHeight) };
        ri.rows.Add(r);
      }
      viewInfo.RowsInfo = ri;
      if (focusedNode != null) focusedRowIndex = rows.IndexOf(focusedNode);
      viewInfo.IsValid = true;
      PlaceEditor();
    }

    /// <summary>The x range of each visible column: fixed columns stay, the others scroll.</summary>
    IEnumerable<KeyValuePair<TreeListColumn, Rectangle>> ColumnBounds(List<TreeListColumn> cols)
    {
      var area = ClientArea;
      int x = area.Left + IndicatorWidth;
      var left = cols.Where(c => c.Fixed == FixedStyle.Left).ToList();
      var mid = cols.Where(c => c.Fixed == FixedStyle.None).ToList();
      var right = cols.Where(c => c.Fixed == FixedStyle.Right).ToList();
      foreach (var c in left) { yield return new KeyValuePair<TreeListColumn, Rectangle>(c, new Rectangle(x, 0, c.Width, 0)); x += c.Width; }
      int fixedLeftEnd = x;
      int rx = area.Right - right.Sum(c => c.Width);
      int mx = x - LeftCoord;
      foreach (var c in mid)
      {
        var r = new Rectangle(mx, 0, c.Width, 0);
        mx += c.Width;
        if (r.Right > fixedLeftEnd && r.Left < rx) yield return new KeyValuePair<TreeListColumn, Rectangle>(c, r);
      }
      foreach (var c in right) { yield return new KeyValuePair<TreeListColumn, Rectangle>(c, new Rectangle(rx, 0, c.Width, 0)); rx += c.Width; }
    }

    void RunFilter(TreeListNodes ns)
    {
      foreach (var n in ns)
      {
        var e = new FilterNodeEventArgs(n);
        if (OptionsBehavior.EnableFiltering) FilterNode?.Invoke(this, e);
        // A node the handler leaves unhandled is always shown, because this stub evaluates no
        // filter criteria. DevExpress applies the active filter to such nodes.
        if (!e.Handled) n.Visible = true;
        RunFilter(n.Nodes);
      }
    }

    void AddVisible(TreeListNodes ns, List<TreeListNode> rows)
    {
      foreach (var n in Sorted(ns))
      {
        if (!n.Visible) continue;
        rows.Add(n);
        if (n.Expanded) AddVisible(n.Nodes, rows);
      }
    }

    IEnumerable<TreeListNode> Sorted(TreeListNodes ns)
    {
      var sortCols = columns.Where(c => c.SortOrder != SortOrder.None).OrderBy(c => c.SortIndex).ToList();
      // The trailing false makes the sort lock have no effect, so nodes are sorted on every layout
      // even between BeginSort and EndSort. DevExpress holds back sorting until EndSort.
      if (sortCols.Count == 0 || sortLock > 0 && false) return ns;
      var list = ns.ToList();
      var keyed = list.Select((n, i) => new { n, i }).ToList();
      keyed.Sort((a, b) =>
      {
        foreach (var c in sortCols)
        {
          int r = CompareNodes(a.n, b.n, c);
          if (r != 0) return c.SortOrder == SortOrder.Descending ? -r : r;
        }
        return a.i.CompareTo(b.i);
      });
      return keyed.Select(k => k.n);
    }

    int CompareNodes(TreeListNode a, TreeListNode b, TreeListColumn c)
    {
      object v1 = SafeValue(a, c), v2 = SafeValue(b, c);
      int def;
      if (c.SortMode == DevExpress.XtraGrid.ColumnSortMode.DisplayText) def = string.Compare(SafeDisplayText(a, c), SafeDisplayText(b, c), StringComparison.CurrentCulture);
      else if (v1 is IComparable x && v2 != null && v1.GetType() == v2.GetType()) def = x.CompareTo(v2);
      else def = string.Compare(Convert.ToString(v1), Convert.ToString(v2), StringComparison.CurrentCulture);
      var e = new CompareNodeValuesEventArgs(a, b, v1, v2, c, c.SortOrder) { Result = def };
      CompareNodeValues?.Invoke(this, e);
      return e.Result;
    }
    static object SafeValue(TreeListNode n, TreeListColumn c) { try { return n.GetValue(c); } catch { return null; } }
    internal string SafeDisplayText(TreeListNode n, TreeListColumn c) { try { return n.GetDisplayText(c) ?? ""; } catch (Exception e) { return e.Message; } }

    internal RepositoryItem GetRepositoryItem(TreeListNode n, TreeListColumn c)
    {
      var e = new GetCustomNodeCellEditEventArgs(n, c, c.ColumnEdit);
      CustomNodeCellEdit?.Invoke(this, e);
      return e.RepositoryItem ?? defaultItem;
    }
    readonly RepositoryItem defaultItem = new RepositoryItemTextEdit();

    protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); Relayout(); }
    protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); Relayout(); }
    #endregion

    #region painting
    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      LayoutIfNeeded();
      var g = e.Graphics;
      g.Clear(BackColor);
      var cols = OrderedColumns();
      var bounds = ColumnBounds(cols).ToList();
      var area = ClientArea;
      var firstCol = bounds.Count > 0 ? cols.First() : null;
      if (HeaderHeight > 0)
      {
        if (IndicatorWidth > 0) DrawHeaderBox(g, new Rectangle(area.Left, area.Top, IndicatorWidth, HeaderHeight), "", null);
        foreach (var cb in bounds)
        {
          var hr = new Rectangle(cb.Value.Left, area.Top, cb.Value.Width, HeaderHeight);
          var a = new CustomDrawColumnHeaderEventArgs
          {
            Graphics = g, Bounds = hr, Column = cb.Key, Painter = new HeaderObjectPainter { Graphics = g },
            ObjectArgs = new HeaderObjectInfoArgs { Bounds = hr, Caption = cb.Key.Caption, Column = cb.Key }
          };
          CustomDrawColumnHeader?.Invoke(this, a);
          if (!a.Handled) DrawHeaderBox(g, hr, cb.Key.Caption, cb.Key);
        }
      }
      using (var gridPen = new Pen(Color.FromArgb(220, 220, 220)))
      {
        foreach (var row in viewInfo.RowsInfo)
        {
          var n = row.Node;
          bool sel = n.Selected, foc = n == FocusedNode;
          if (IndicatorWidth > 0 && foc)
            g.FillPolygon(Brushes.Black, new[] { new Point(area.Left + 3, row.Bounds.Top + 5), new Point(area.Left + 3, row.Bounds.Bottom - 5), new Point(area.Left + 9, row.Bounds.Top + rowHeight / 2) });
          foreach (var cb in bounds)
          {
            var cell = row[cb.Key];
            var cr = cell.Bounds;
            var textRect = cr;
            var ap = new AppearanceObject { BackColor = sel ? (Focused || ContainsFocus ? SystemColors.Highlight : Color.FromArgb(200, 215, 235)) : BackColor, ForeColor = sel && (Focused || ContainsFocus) ? SystemColors.HighlightText : ForeColor, Font = Font };
            NodeCellStyle?.Invoke(this, new GetCustomNodeCellStyleEventArgs(n, cb.Key, ap));
            if (cb.Key == firstCol)
            {
              int x = cr.Left + TreeIndent(n) - treeLevelWidth;
              if (OptionsView.ShowButtons && SafeHasChildren(n) && (OptionsView.ShowRoot || n.Level > 0))
                DrawExpandButton(g, new Rectangle(x + (treeLevelWidth - 9) / 2, cr.Top + (rowHeight - 9) / 2, 9, 9), n.Expanded);
              x += treeLevelWidth;
              var stateImage = ImageAt(StateImageList, SafeIndex(() => n.StateImageIndex));
              if (stateImage != null) { g.DrawImage(stateImage, x, cr.Top + (rowHeight - ImageSizeOf(StateImageList).Height) / 2, ImageSizeOf(StateImageList).Width, ImageSizeOf(StateImageList).Height); x += ImageSizeOf(StateImageList).Width + 2; }
              var selImage = ImageAt(SelectImageList, SafeIndex(() => sel ? n.SelectImageIndex : n.ImageIndex));
              if (selImage != null) { g.DrawImage(selImage, x, cr.Top + (rowHeight - ImageSizeOf(SelectImageList).Height) / 2, ImageSizeOf(SelectImageList).Width, ImageSizeOf(SelectImageList).Height); x += ImageSizeOf(SelectImageList).Width + 2; }
              textRect = new Rectangle(x, cr.Top, Math.Max(0, cr.Right - x), cr.Height);
            }
            var ri = GetRepositoryItem(n, cb.Key);
            var vi = ri.CreateViewInfo();
            vi.Bounds = textRect;
            vi.EditValue = SafeValue(n, cb.Key);
            cell.EditorViewInfo = vi;
            var a = new CustomDrawNodeCellEventArgs { Graphics = g, Bounds = textRect, Appearance = ap, CellText = SafeDisplayText(n, cb.Key), Column = cb.Key, Node = n, EditViewInfo = vi };
            CustomDrawNodeCell?.Invoke(this, a);
            if (a.Handled) continue;
            using (var b = new SolidBrush(ap.BackColor)) g.FillRectangle(b, textRect);
            var img = ImageValue(vi.EditValue);
            if (ri is RepositoryItemCheckEdit)
              ControlPaint.DrawCheckBox(g, new Rectangle(textRect.Left + 3, textRect.Top + (rowHeight - 13) / 2, 13, 13), (CheckedValue(vi.EditValue) ? ButtonState.Checked : ButtonState.Normal) | (ri.ReadOnly || !ri.Enabled ? ButtonState.Inactive : ButtonState.Flat));
            else if (img != null)
              g.DrawImage(img, new Rectangle(textRect.Left + 2, textRect.Top + 1, Math.Min(img.Width, rowHeight - 2), Math.Min(img.Height, rowHeight - 2)));
            int right = textRect.Right;
            if (vi.ShowErrorIcon && vi.ErrorIcon != null)
            {
              vi.CalcViewInfo(g);
              g.DrawImage(vi.ErrorIcon, vi.ErrorIconBounds);
              right = vi.ErrorIconBounds.Left;
            }
            if (!(ri is RepositoryItemCheckEdit) && img == null)
              TextRenderer.DrawText(g, a.CellText, ap.Font ?? Font, new Rectangle(textRect.Left + 2, textRect.Top, Math.Max(0, right - textRect.Left - 2), textRect.Height), ap.ForeColor,
              TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.NoPrefix);
            if (foc && cb.Key == FocusedColumn && ActiveEditor == null) ControlPaint.DrawFocusRectangle(g, textRect);
            if (OptionsView.ShowVertLines) g.DrawLine(gridPen, cr.Right - 1, cr.Top, cr.Right - 1, cr.Bottom - 1);
          }
          if (OptionsView.ShowHorzLines) g.DrawLine(gridPen, area.Left, row.Bounds.Bottom - 1, bounds.Count > 0 ? bounds.Max(b => b.Value.Right) : area.Right, row.Bounds.Bottom - 1);
        }
      }
    }
    /// <summary>A check box's value: a bool, or the value a typed value (with a Value property) wraps.</summary>
    static bool CheckedValue(object v)
    {
      if (v is bool b) return b;
      var p = v?.GetType().GetProperty("Value");
      return p != null && p.GetValue(v) is bool w && w;
    }
    /// <summary>An image value: an image, or the image a typed value (with a Value property) wraps.</summary>
    static Image ImageValue(object v) { return v as Image ?? v?.GetType().GetProperty("Value")?.GetValue(v) as Image; }
    static bool SafeHasChildren(TreeListNode n) { try { return n.HasChildren; } catch { return false; } }

    internal static void DrawHeaderBox(Graphics g, Rectangle r, string caption, TreeListColumn c)
    {
      g.FillRectangle(SystemBrushes.Control, r);
      ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);
      var tr = new Rectangle(r.Left + 3, r.Top, r.Width - 6, r.Height);
      if (c != null && c.SortOrder != SortOrder.None)
      {
        int x = r.Right - 12, y = r.Top + r.Height / 2;
        var pts = c.SortOrder == SortOrder.Ascending
          ? new[] { new Point(x, y + 3), new Point(x + 8, y + 3), new Point(x + 4, y - 3) }
          : new[] { new Point(x, y - 3), new Point(x + 8, y - 3), new Point(x + 4, y + 3) };
        g.FillPolygon(Brushes.DimGray, pts);
        tr.Width -= 12;
      }
      TextRenderer.DrawText(g, caption ?? "", SystemFonts.DefaultFont, tr, SystemColors.ControlText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
    }
    static void DrawExpandButton(Graphics g, Rectangle r, bool expanded)
    {
      g.FillRectangle(Brushes.White, r);
      g.DrawRectangle(Pens.Gray, r);
      int y = r.Top + r.Height / 2, x = r.Left + r.Width / 2;
      g.DrawLine(Pens.Black, r.Left + 2, y, r.Right - 2, y);
      if (!expanded) g.DrawLine(Pens.Black, x, r.Top + 2, x, r.Bottom - 2);
    }
    #endregion

    #region hit test
    public TreeListHitInfo CalcHitInfo(Point pt)
    {
      LayoutIfNeeded();
      var h = new TreeListHitInfo { MousePoint = pt };
      var area = ClientArea;
      if (!area.Contains(pt)) { h.HitInfoType = vScroll.Visible && vScroll.Bounds.Contains(pt) ? HitInfoType.VScrollBar : hScroll.Visible && hScroll.Bounds.Contains(pt) ? HitInfoType.HScrollBar : HitInfoType.None; return h; }
      var cols = OrderedColumns();
      var bounds = ColumnBounds(cols).ToList();
      if (pt.Y < area.Top + HeaderHeight)
      {
        foreach (var cb in bounds)
          if (pt.X >= cb.Value.Left && pt.X < cb.Value.Right)
          {
            h.Column = cb.Key;
            h.Bounds = new Rectangle(cb.Value.Left, area.Top, cb.Value.Width, HeaderHeight);
            h.HitInfoType = pt.X >= cb.Value.Right - 3 ? HitInfoType.ColumnEdge : HitInfoType.Column;
            return h;
          }
        h.HitInfoType = HitInfoType.HeaderPanel;
        return h;
      }
      var row = viewInfo.RowsInfo.FirstOrDefault(r => pt.Y >= r.Bounds.Top && pt.Y < r.Bounds.Bottom);
      if (row == null) { h.HitInfoType = HitInfoType.EmptyArea; return h; }
      h.Node = row.Node;
      h.Bounds = row.Bounds;
      if (pt.X < area.Left + IndicatorWidth) { h.HitInfoType = HitInfoType.RowIndicator; return h; }
      foreach (var cb in bounds)
      {
        if (pt.X < cb.Value.Left || pt.X >= cb.Value.Right) continue;
        h.Column = cb.Key;
        h.Bounds = row[cb.Key].Bounds;
        h.HitInfoType = HitInfoType.Cell;
        if (cb.Key == cols.First())
        {
          var n = row.Node;
          int x = cb.Value.Left + TreeIndent(n);
          if (pt.X < x - treeLevelWidth) h.HitInfoType = HitInfoType.RowIndent;
          else if (pt.X < x) h.HitInfoType = SafeHasChildren(n) ? HitInfoType.Button : HitInfoType.RowIndent;
          else
          {
            if (ImageAt(StateImageList, SafeIndex(() => n.StateImageIndex)) != null)
            {
              int w = ImageSizeOf(StateImageList).Width + 2;
              if (pt.X < x + w) { h.HitInfoType = HitInfoType.StateImage; return h; }
              x += w;
            }
            if (ImageAt(SelectImageList, SafeIndex(() => n.Selected ? n.SelectImageIndex : n.ImageIndex)) != null && pt.X < x + ImageSizeOf(SelectImageList).Width + 2)
              h.HitInfoType = HitInfoType.SelectImage;
          }
        }
        return h;
      }
      h.HitInfoType = HitInfoType.Row;
      return h;
    }
    #endregion

    #region mouse and keys
    protected override void OnMouseDown(MouseEventArgs e)
    {
      var dx = DXMouseEventArgs.GetMouseArgs(e);
      if (!Focused && !ContainsFocus) Focus();
      base.OnMouseDown(dx);
      if (dx.Handled) return;
      var h = CalcHitInfo(e.Location);
      if (ActiveEditor != null && !CloseEditorInternal()) return;
      if (e.Button == MouseButtons.Left && h.HitInfoType == HitInfoType.Button) { h.Node.Expanded = !h.Node.Expanded; return; }
      if (e.Button == MouseButtons.Left && h.HitInfoType == HitInfoType.Column && h.Column.OptionsColumn.AllowSort)
      {
        var c = h.Column;
        var next = c.SortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending;
        // Here Ctrl+click keeps the other sorted columns and adds this one. In DevExpress,
        // Shift+click adds a column to the sort and Ctrl+click clears the column's sorting.
        if (!IsControl) foreach (var o in columns) if (o != c) o.ClearSort();
        c.SortOrder = next;
        return;
      }
      if (h.Node != null && (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right))
      {
        pressedOnFocusedCell = h.Node == FocusedNode && h.Column == FocusedColumn && h.HitInfoType == HitInfoType.Cell;
        Handler.MouseDown(e, new TreeListHitTest(h));
      }
    }
    bool pressedOnFocusedCell;

    protected override void OnMouseUp(MouseEventArgs e)
    {
      var dx = DXMouseEventArgs.GetMouseArgs(e);
      base.OnMouseUp(dx);
      var h = CalcHitInfo(e.Location);
      Handler.MouseUp(e, new TreeListHitTest(h));
      if (dx.Handled) return;
      if (e.Button == MouseButtons.Right) { ShowPopupMenu(e.Location, h); return; }
      if (e.Button == MouseButtons.Left && h.HitInfoType == HitInfoType.Cell && h.Node == FocusedNode && (pressedOnFocusedCell || OptionsBehavior.ImmediateEditor))
        ShowEditor();
      pressedOnFocusedCell = false;
    }

    void ShowPopupMenu(Point p, TreeListHitInfo h)
    {
      var menu = new DXPopupMenu();
      var a = new PopupMenuShowingEventArgs(menu, p, h);
      PopupMenuShowing?.Invoke(this, a);
      if (a.Allow && menu.Items.Count > 0) menu.ShowPopup(this, p);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      toolTipController?.ProcessMouseMove(this, e.Location);
    }
    protected override void OnMouseWheel(MouseEventArgs e)
    {
      base.OnMouseWheel(e);
      TopVisibleNodeIndex -= Math.Sign(e.Delta) * 3;
    }
    protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Handler.GotFocus(); Invalidate(); }
    protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }
    protected override void OnMouseCaptureChanged(EventArgs e) { base.OnMouseCaptureChanged(e); if (!Capture) Handler.LostCapture(); }

    protected override bool IsInputKey(Keys keyData)
    {
      switch (keyData & Keys.KeyCode)
      {
        case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right: case Keys.Home: case Keys.End: case Keys.PageUp: case Keys.PageDown: case Keys.Enter: return true;
        case Keys.Tab: return OptionsNavigation.UseTabKey;
      }
      return base.IsInputKey(keyData);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);
      if (e.Handled) return;
      LayoutIfNeeded();
      var n = FocusedNode;
      int i = n == null ? -1 : visibleRows.IndexOf(n);
      var cols = OrderedColumns();
      int ci = cols.IndexOf(FocusedColumn);
      switch (e.KeyCode)
      {
        case Keys.Down: MoveFocus(i + 1, e); break;
        case Keys.Up: MoveFocus(Math.Max(0, i - 1), e); break;
        case Keys.PageDown: MoveFocus(i + Math.Max(1, RowsArea.Height / rowHeight), e); break;
        case Keys.PageUp: MoveFocus(Math.Max(0, i - Math.Max(1, RowsArea.Height / rowHeight)), e); break;
        case Keys.Home: if (e.Control) MoveFocus(0, e); else if (cols.Count > 0) FocusedColumn = cols[0]; break;
        case Keys.End: if (e.Control) MoveFocus(visibleRows.Count - 1, e); else if (cols.Count > 0) FocusedColumn = cols[cols.Count - 1]; break;
        case Keys.Right:
          if (n != null && ci <= 0 && SafeHasChildren(n) && !n.Expanded) n.Expanded = true;
          else if (ci >= 0 && ci + 1 < cols.Count) FocusedColumn = cols[ci + 1];
          break;
        case Keys.Left:
          if (ci > 0) FocusedColumn = cols[ci - 1];
          else if (n != null && n.Expanded) n.Expanded = false;
          else if (n?.ParentNode != null) MoveFocus(visibleRows.IndexOf(n.ParentNode), e);
          break;
        case Keys.Add: if (n != null) n.Expanded = true; break;
        case Keys.Subtract: if (n != null) n.Expanded = false; break;
        case Keys.Multiply: n?.ExpandAll(); break;
        case Keys.Space: if (n != null && e.Control && OptionsSelection.MultiSelect) n.Selected = !n.Selected; break;
        case Keys.Tab:
          if (OptionsNavigation.UseTabKey && cols.Count > 0) FocusedColumn = cols[(ci + (e.Shift ? cols.Count - 1 : 1)) % cols.Count];
          break;
        case Keys.F2: case Keys.Enter: ShowEditor(); break;
        default: return;
      }
      e.Handled = true;
    }

    void MoveFocus(int index, KeyEventArgs e)
    {
      if (visibleRows.Count == 0) return;
      index = Math.Max(0, Math.Min(index, visibleRows.Count - 1));
      var from = FocusedNode;
      var to = visibleRows[index];
      FocusedNode = to;
      if (!OptionsSelection.MultiSelect) return;
      if (e.Shift) SelectRange(SelectionRange.AnchorNode ?? from ?? to, to, false);
      else if (!e.Control) { SelectionRange.AnchorNode = to; selection.Set(to); }
    }

    protected override void OnKeyPress(KeyPressEventArgs e)
    {
      base.OnKeyPress(e);
      if (e.Handled || char.IsControl(e.KeyChar) || ActiveEditor != null) return;
      if (ShowEditor() && ActiveEditor is TextEdit t && !(ActiveEditor is SpinEdit) && !t.ReadOnly)
      {
        t.Text = e.KeyChar.ToString();
        t.SelectionStart = 1;
        e.Handled = true;
      }
    }

    protected virtual void RaiseEditorKeyDown(KeyEventArgs e) { EditorKeyDown?.Invoke(ActiveEditor, e); }
    protected virtual void RaiseEditorKeyUp(KeyEventArgs e) { EditorKeyUp?.Invoke(ActiveEditor, e); }
    #endregion

    #region editing
    /// <summary>Opens the editor of the focused cell: ShowingEditor may cancel; the repository item makes the editor.</summary>
    public bool ShowEditor()
    {
      var n = FocusedNode;
      var c = FocusedColumn;
      if (n == null || c == null || ActiveEditor != null) return ActiveEditor != null;
      if (!OptionsBehavior.Editable || !c.OptionsColumn.AllowEdit) return false;
      var a = new CancelEventArgs();
      ShowingEditor?.Invoke(this, a);
      if (a.Cancel || FocusedNode != n) return false;
      MakeNodeVisible(n);
      var ri = GetRepositoryItem(n, c);
      var ed = ri.CreateEditor();
      editorNode = n;
      editorColumn = c;
      ActiveEditor = ed;
      editorValueOnOpen = SafeValue(n, c);
      ed.Open(editorValueOnOpen);
      ed.KeyDown += EditorKeyDownHandler;
      ed.KeyUp += EditorKeyUpHandler;
      ed.Leave += EditorLeave;
      PlaceEditor();
      Controls.Add(ed);
      ed.BringToFront();
      ed.Focus();
      ShownEditor?.Invoke(this, EventArgs.Empty);
      return ActiveEditor != null;
    }
    TreeListNode editorNode;
    TreeListColumn editorColumn;

    void PlaceEditor()
    {
      var ed = ActiveEditor;
      if (ed == null || editorNode == null) return;
      var row = viewInfo.RowsInfo[editorNode];
      var cell = row?[editorColumn];
      if (cell == null) { ed.Visible = false; return; }
      var r = cell.Bounds;
      if (editorColumn == OrderedColumns().FirstOrDefault())
      {
        int x = r.Left + TreeIndent(editorNode) + ImagesWidth(editorNode);
        r = new Rectangle(x, r.Top, Math.Max(20, r.Right - x), r.Height);
      }
      ed.Bounds = new Rectangle(r.Left, r.Top, r.Width - 1, r.Height - 1);
      ed.Visible = true;
    }

    void EditorKeyDownHandler(object sender, KeyEventArgs e)
    {
      RaiseEditorKeyDown(e);
      if (e.Handled) return;
      if (e.KeyCode == Keys.Escape) { e.Handled = true; CancelCurrentEdit(); Focus(); }
      else if (e.KeyCode == Keys.Enter && !(ActiveEditor is MemoExEdit)) { e.Handled = true; e.SuppressKeyPress = true; if (CloseEditorInternal()) Focus(); }
      else if (e.KeyCode == Keys.Tab && OptionsNavigation.UseTabKey) { e.Handled = true; if (CloseEditorInternal()) { Focus(); OnKeyDown(new KeyEventArgs(e.KeyData)); } }
    }
    void EditorKeyUpHandler(object sender, KeyEventArgs e) { RaiseEditorKeyUp(e); }
    void EditorLeave(object sender, EventArgs e) { if (!closing && ActiveEditor == sender && !ActiveEditor.ContainsFocus) BeginInvoke((MethodInvoker)(() => { if (ActiveEditor == sender && !ActiveEditor.ContainsFocus) CloseEditorInternal(); })); }

    /// <summary>Validates the editor's value, writes a changed value (CellValueChanged) and closes it; false while the value is invalid.</summary>
    public void CloseEditor() { CloseEditorInternal(); }
    /// <summary>
    /// This stub closes the editor as CloseEditor does. DevExpress PostEditor saves the edited
    /// value but leaves the editor open.
    /// </summary>
    public bool PostEditor() { return CloseEditorInternal(); }
    bool closing;
    internal bool CloseEditorInternal()
    {
      var ed = ActiveEditor;
      if (ed == null || closing) return true;
      closing = true;
      try
      {
        if (ed.IsModified)
        {
          if (!ed.DoValidate()) return false;
          var v = ed.EditValue;
          // The new value is only handed to CellValueChanged and is never written into the node
          // here. DevExpress saves it to the node before raising the event.
          if (!ReferenceEquals(v, editorValueOnOpen)) RaiseCellValueChanged(editorNode, editorColumn, v);
        }
        HideEditorInternal();
        return true;
      }
      finally { closing = false; }
    }
    public void CancelCurrentEdit() { HideEditorInternal(); }
    public void HideEditor() { HideEditorInternal(); }
    void HideEditorInternal()
    {
      var ed = ActiveEditor;
      if (ed == null) return;
      ActiveEditor = null;
      ed.KeyDown -= EditorKeyDownHandler;
      ed.KeyUp -= EditorKeyUpHandler;
      ed.Leave -= EditorLeave;
      bool hadFocus = ed.ContainsFocus;
      Controls.Remove(ed);
      HiddenEditor?.Invoke(this, EventArgs.Empty);
      ed.Dispose();
      editorNode = null;
      if (hadFocus) Focus();
      Relayout();
    }

    internal void RaiseCellValueChanged(TreeListNode n, TreeListColumn c, object v)
    {
      CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(n, c, v));
      Invalidate();
    }
    #endregion

    #region drag and help
    protected override void OnDragOver(DragEventArgs e)
    {
      base.OnDragOver(e);
      var h = CalcHitInfo(PointToClient(new Point(e.X, e.Y)));
      CalcNodeDragImageIndex?.Invoke(this, new CalcNodeDragImageIndexEventArgs(h.Node, PointToClient(new Point(e.X, e.Y)), e));
    }
    #endregion

    #region printing
    /// <summary>Prints the header and the visible rows as text, indented by level, page by page.</summary>
    public void PrintTo(System.Drawing.Printing.PrintPageEventArgs e, ref int row)
    {
      LayoutIfNeeded();
      var g = e.Graphics;
      var cols = VisibleColumns.ToList();
      var m = e.MarginBounds;
      float lineH = Font.GetHeight(g) + 4;
      float total = cols.Sum(c => c.Width);
      float scale = total > m.Width ? m.Width / total : 1f;
      float y = m.Top, x = m.Left;
      foreach (var c in cols) { g.DrawString(c.Caption, new Font(Font, FontStyle.Bold), Brushes.Black, new RectangleF(x, y, c.Width * scale, lineH)); x += c.Width * scale; }
      y += lineH;
      g.DrawLine(Pens.Black, m.Left, y - 2, m.Left + total * scale, y - 2);
      while (row < visibleRows.Count && y + lineH <= m.Bottom)
      {
        var n = visibleRows[row++];
        x = m.Left;
        for (int i = 0; i < cols.Count; i++)
        {
          float indent = i == 0 ? n.Level * 12 : 0;
          g.DrawString(SafeDisplayText(n, cols[i]), Font, Brushes.Black, new RectangleF(x + indent, y, cols[i].Width * scale - indent, lineH));
          x += cols[i].Width * scale;
        }
        y += lineH;
      }
      e.HasMorePages = row < visibleRows.Count;
    }
    /// <summary>The visible rows as text lines (tab-separated cells, indented by level), as printed.</summary>
    public IEnumerable<string> GetPrintLines()
    {
      LayoutIfNeeded();
      var cols = VisibleColumns.ToList();
      yield return string.Join("\t", cols.Select(c => c.Caption));
      foreach (var n in visibleRows) yield return new string(' ', 2 * n.Level) + string.Join("\t", cols.Select(c => SafeDisplayText(n, c)));
    }
    #endregion

    public void AppendDebugInfo(StringBuilder sb, bool details)
    {
      sb.Append("Nodes=").Append(nodes.Count).Append(", Columns=").Append(columns.Count);
      if (details) sb.Append(", Focused=").Append(FocusedNode?.Id).Append(", Selected=").Append(selection.Count);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing) { customizationForm?.Dispose(); ActiveEditor?.Dispose(); }
      base.Dispose(disposing);
    }
  }
}
