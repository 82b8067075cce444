// Stand-in for the DevExpress XtraTreeList types that part 057 calls (nodes, columns, options,
// event arguments, view info, handler states); written from its callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;

namespace DevExpress.XtraTreeList
{
  /// <summary>
  /// Imitates the XtraTreeList types that the tree list code calls. The option classes only hold
  /// properties with defaults. The selection, column and node collections keep plain lists and call
  /// back into the owning TreeList on each change. Nodes store cell values in a dictionary, keyed
  /// by the column's absolute index when a column is passed and by the id itself otherwise. Column
  /// visible order is renumbered after each change. Enumerators hand out copies, except RowsInfo's.
  /// Each mouse down puts the handler in a NodePressedState, which focuses the pressed node and
  /// changes the selection by Shift and Control. Mouse up clears that state.
  /// </summary>
  public enum HitInfoType
  {
    None, Empty, EmptyArea, EmptyRow, Cell, Button, StateImage, SelectImage, RowIndent, Row, RowIndicator, RowEdge, RowFooter,
    Column, ColumnEdge, HeaderPanel, ColumnButton, CustomizationForm, Footer, SummaryFooter, HScrollBar, VScrollBar, RightEdge, BehindColumn
  }
  public enum FilterMode { Default, Standard, Smart, Extended, ParentBranch, EntireBranch, Matches }
  public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }
  public enum TreeListState { Regular, NodePressed, ColumnDragging, ColumnSizing, Editing, NodeDragging, IncrementalSearch }
  public enum ScrollVisibility { Never, Always, Auto }
  public enum TreeListEditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused }

  public class TreeListOptionsView
  {
    public bool AutoWidth { get; set; } = true;
    public bool ShowHorzLines { get; set; } = true;
    public bool ShowVertLines { get; set; } = true;
    public bool ShowIndicator { get; set; } = true;
    public bool ShowRoot { get; set; } = true;
    public bool ShowColumns { get; set; } = true;
    public bool ShowButtons { get; set; } = true;
  }
  public class TreeListOptionsBehavior
  {
    public bool AutoNodeHeight { get; set; } = true;
    public TreeListEditorShowMode EditorShowMode { get; set; }
    public bool ImmediateEditor { get; set; } = true;
    public bool KeepSelectedOnClick { get; set; }
    public bool ShowEditorOnMouseUp { get; set; }
    public bool EnableFiltering { get; set; }
    public bool Editable { get; set; } = true;
  }
  public class TreeListOptionsSelection
  {
    int updates;
    public bool MultiSelect { get; set; }
    public bool EnableAppearanceFocusedCell { get; set; } = true;
    public void BeginUpdate() { updates++; }
    public void EndUpdate() { updates--; }
    public bool IsUpdating { get { return updates > 0; } }
  }
  public class TreeListOptionsNavigation { public bool MoveOnEdit { get; set; } = true; public bool UseTabKey { get; set; } }
  public class TreeListOptionsPrint { public bool PrintPreview { get; set; } public bool PrintReportFooter { get; set; } = true; public bool PrintRowFooterSummary { get; set; } = true; }
  public class TreeListOptionsMenu { public bool EnableColumnMenu { get; set; } = true; }
  public class TreeListOptionsFilter
  {
    public bool AllowColumnMRUFilterList { get; set; } = true;
    public bool AllowFilterEditor { get; set; } = true;
    public bool AllowMRUFilterList { get; set; } = true;
    public FilterMode FilterMode { get; set; }
    public bool ShowAllValuesInCheckedFilterPopup { get; set; } = true;
    public bool ShowAllValuesInFilterPopup { get; set; }
  }
  public class TreeListOptionsFind { public bool AllowFindPanel { get; set; } }

  public class SelectionRange { public TreeListNode AnchorNode { get; set; } }

  /// <summary>The selected nodes, in the order they were selected.</summary>
  public class TreeListMultiSelection : IEnumerable<TreeListNode>
  {
    readonly TreeList owner;
    readonly List<TreeListNode> nodes = new List<TreeListNode>();
    internal TreeListMultiSelection(TreeList owner) { this.owner = owner; }
    public int Count { get { return nodes.Count; } }
    public TreeListNode this[int i] { get { return nodes[i]; } }
    public bool Contains(TreeListNode n) { return nodes.Contains(n); }
    public void Add(TreeListNode n)
    {
      if (n == null || nodes.Contains(n)) return;
      if (!owner.OptionsSelection.MultiSelect) nodes.Clear();
      nodes.Add(n);
      owner.OnSelectionChanged();
    }
    public void Add(IEnumerable<TreeListNode> ns) { owner.BeginSelection(); foreach (var n in ns) Add(n); owner.EndSelection(); }
    public void Remove(TreeListNode n) { if (nodes.Remove(n)) owner.OnSelectionChanged(); }
    public void Clear() { if (nodes.Count == 0) return; nodes.Clear(); owner.OnSelectionChanged(); }
    public void Set(TreeListNode n) { owner.BeginSelection(); nodes.Clear(); if (n != null) nodes.Add(n); owner.OnSelectionChanged(); owner.EndSelection(); }
    internal void RemoveDetached() { nodes.RemoveAll(n => n.TreeList != owner); }
    public IEnumerator<TreeListNode> GetEnumerator() { return nodes.ToList().GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
  }

  public class TreeListHitInfo
  {
    public HitInfoType HitInfoType { get; internal set; } = HitInfoType.None;
    public TreeListNode Node { get; internal set; }
    public TreeListColumn Column { get; internal set; }
    public Rectangle Bounds { get; internal set; }
    public Point MousePoint { get; internal set; }
  }

  public class NodeEventArgs : EventArgs
  {
    public NodeEventArgs(TreeListNode node) { Node = node; }
    public TreeListNode Node { get; protected set; }
  }
  public delegate void NodeEventHandler(object sender, NodeEventArgs e);

  public class BeforeExpandEventArgs : NodeEventArgs
  {
    public BeforeExpandEventArgs(TreeListNode node) : base(node) { }
    public bool CanExpand { get; set; } = true;
  }
  public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);

  public class FilterNodeEventArgs : NodeEventArgs
  {
    public FilterNodeEventArgs(TreeListNode node) : base(node) { }
    public bool Handled { get; set; }
  }
  public delegate void FilterNodeEventHandler(object sender, FilterNodeEventArgs e);

  public class CellValueChangedEventArgs : NodeEventArgs
  {
    public CellValueChangedEventArgs(TreeListNode node, TreeListColumn column, object value) : base(node) { Column = column; Value = value; }
    public TreeListColumn Column { get; }
    public object Value { get; }
  }
  public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

  public class CompareNodeValuesEventArgs : EventArgs
  {
    public CompareNodeValuesEventArgs(TreeListNode node1, TreeListNode node2, object v1, object v2, TreeListColumn column, SortOrder order)
    { Node1 = node1; Node2 = node2; NodeValue1 = v1; NodeValue2 = v2; Column = column; SortOrder = order; }
    public TreeListNode Node1 { get; }
    public TreeListNode Node2 { get; }
    public object NodeValue1 { get; }
    public object NodeValue2 { get; }
    public TreeListColumn Column { get; }
    public SortOrder SortOrder { get; }
    public int Result { get; set; }
  }
  public delegate void CompareNodeValuesEventHandler(object sender, CompareNodeValuesEventArgs e);

  public class CreateCustomNodeEventArgs : EventArgs
  {
    public CreateCustomNodeEventArgs(int nodeID, TreeListNodes owner, object tag) { NodeID = nodeID; Owner = owner; Tag = tag; }
    public int NodeID { get; }
    public TreeListNodes Owner { get; }
    public object Tag { get; }
    public TreeListNode Node { get; set; }
  }
  public delegate void CreateCustomNodeEventHandler(object sender, CreateCustomNodeEventArgs e);

  public class CustomDrawNodeCellEventArgs : EventArgs
  {
    public Graphics Graphics { get; internal set; }
    public Rectangle Bounds { get; internal set; }
    public AppearanceObject Appearance { get; internal set; }
    public string CellText { get; set; }
    public TreeListColumn Column { get; internal set; }
    public TreeListNode Node { get; internal set; }
    public BaseEditViewInfo EditViewInfo { get; internal set; }
    public bool Handled { get; set; }
  }
  public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);

  public class HeaderObjectInfoArgs { public Rectangle Bounds; public string Caption; public TreeListColumn Column; }
  public class HeaderObjectPainter
  {
    public void DrawObject(HeaderObjectInfoArgs e) { TreeList.DrawHeaderBox(Graphics, e.Bounds, e.Caption, e.Column); }
    internal Graphics Graphics;
  }
  public class CustomDrawColumnHeaderEventArgs : EventArgs
  {
    public Graphics Graphics { get; internal set; }
    public Rectangle Bounds { get; internal set; }
    public TreeListColumn Column { get; internal set; }
    public bool Handled { get; set; }
    public HeaderObjectPainter Painter { get; internal set; }
    public HeaderObjectInfoArgs ObjectArgs { get; internal set; }
  }
  public delegate void CustomDrawColumnHeaderEventHandler(object sender, CustomDrawColumnHeaderEventArgs e);

  public class GetCustomNodeCellEditEventArgs : EventArgs
  {
    public GetCustomNodeCellEditEventArgs(TreeListNode node, TreeListColumn column, RepositoryItem ri) { Node = node; Column = column; RepositoryItem = ri; }
    public TreeListNode Node { get; }
    public TreeListColumn Column { get; }
    public RepositoryItem RepositoryItem { get; set; }
  }
  public delegate void GetCustomNodeCellEditEventHandler(object sender, GetCustomNodeCellEditEventArgs e);

  public class GetCustomNodeCellStyleEventArgs : EventArgs
  {
    public GetCustomNodeCellStyleEventArgs(TreeListNode node, TreeListColumn column, AppearanceObject appearance) { Node = node; Column = column; Appearance = appearance; }
    public TreeListNode Node { get; }
    public TreeListColumn Column { get; }
    public AppearanceObject Appearance { get; }
  }
  public delegate void GetCustomNodeCellStyleEventHandler(object sender, GetCustomNodeCellStyleEventArgs e);

  public class FocusedNodeChangedEventArgs : NodeEventArgs
  {
    public FocusedNodeChangedEventArgs(TreeListNode oldNode, TreeListNode node) : base(node) { OldNode = oldNode; }
    public TreeListNode OldNode { get; }
  }
  public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

  public class PopupMenuShowingEventArgs : EventArgs
  {
    public PopupMenuShowingEventArgs(DXPopupMenu menu, Point point, TreeListHitInfo hitInfo) { Menu = menu; Point = point; HitInfo = hitInfo; }
    public DXPopupMenu Menu { get; }
    public Point Point { get; }
    public TreeListHitInfo HitInfo { get; }
    public bool Allow { get; set; } = true;
  }
  public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

  public class CalcNodeDragImageIndexEventArgs : NodeEventArgs
  {
    public CalcNodeDragImageIndexEventArgs(TreeListNode node, Point ptClient, DragEventArgs dragArgs) : base(node) { PtClient = ptClient; DragArgs = dragArgs; }
    public Point PtClient { get; }
    public DragEventArgs DragArgs { get; }
    public int ImageIndex { get; set; } = -1;
  }
  public delegate void CalcNodeDragImageIndexEventHandler(object sender, CalcNodeDragImageIndexEventArgs e);

  public class ColumnChangedEventArgs : EventArgs
  {
    public ColumnChangedEventArgs(TreeListColumn column) { Column = column; }
    public TreeListColumn Column { get; }
  }
  public delegate void ColumnChangedEventHandler(object sender, ColumnChangedEventArgs e);
}

namespace DevExpress.XtraTreeList.Columns
{
  public enum FixedStyle { None, Left, Right }

  public class TreeListOptionsColumn
  {
    public bool AllowEdit { get; set; } = true;
    public bool AllowFocus { get; set; } = true;
    public bool AllowMove { get; set; } = true;
    public bool AllowMoveToCustomizationForm { get; set; } = true;
    public bool AllowSize { get; set; } = true;
    public bool AllowSort { get; set; } = true;
    public bool FixedWidth { get; set; }
    public bool ShowInCustomizationForm { get; set; } = true;
    public bool ReadOnly { get; set; }
  }
  public class TreeListOptionsColumnFilter { public bool AllowFilter { get; set; } = true; }

  public class TreeListColumn
  {
    internal TreeList owner;
    int width = 75, visibleIndex = -1;
    SortOrder sortOrder;
    FixedStyle fixedStyle;
    string caption = "";

    public TreeList TreeList { get { return owner; } }
    public int AbsoluteIndex { get; internal set; }
    public string FieldName { get; set; } = "";
    public string Caption { get { return caption; } set { caption = value ?? ""; owner?.OnColumnChanged(this); } }
    public object Tag { get; set; }
    public int MinWidth { get; set; } = 20;
    public RepositoryItem ColumnEdit { get; set; }
    public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
    public TreeListOptionsColumnFilter OptionsFilter { get; } = new TreeListOptionsColumnFilter();
    public DevExpress.XtraGrid.ColumnSortMode SortMode { get; set; }
    public int SortIndex { get; internal set; } = -1;

    public int Width
    {
      get { return width; }
      set { value = Math.Max(MinWidth, value); if (width == value) return; width = value; owner?.OnColumnWidthChanged(this); }
    }
    public bool Visible { get { return visibleIndex >= 0; } set { if (value == Visible) return; VisibleIndex = value ? int.MaxValue : -1; } }
    public int VisibleIndex
    {
      get { return visibleIndex; }
      set { if (owner != null) owner.Columns.SetVisibleIndex(this, value); else visibleIndex = value; }
    }
    internal void SetVisibleIndexRaw(int i) { visibleIndex = i; }
    public FixedStyle Fixed { get { return fixedStyle; } set { fixedStyle = value; owner?.OnColumnChanged(this); } }
    public SortOrder SortOrder
    {
      get { return sortOrder; }
      set
      {
        if (sortOrder == value) return;
        sortOrder = value;
        SortIndex = value == SortOrder.None ? -1 : (owner == null ? 0 : owner.Columns.Count(c => c != this && c.SortOrder != SortOrder.None));
        owner?.OnSortChanged();
      }
    }
    internal void ClearSort() { sortOrder = SortOrder.None; SortIndex = -1; }
    internal void SetWidthRaw(int w) { width = w; }
    public void BestFit() { owner?.BestFitColumn(this); }
    public override string ToString() { return Caption; }
  }

  /// <summary>The columns, by absolute index; the visible ones are kept in a separate order.</summary>
  public class TreeListColumnCollection : IEnumerable<TreeListColumn>
  {
    readonly TreeList owner;
    readonly List<TreeListColumn> all = new List<TreeListColumn>();
    readonly List<TreeListColumn> visible = new List<TreeListColumn>();
    internal TreeListColumnCollection(TreeList owner) { this.owner = owner; }
    public int Count { get { return all.Count; } }
    public TreeListColumn this[int i] { get { return all[i]; } }
    public TreeListColumn this[string fieldName] { get { return all.FirstOrDefault(c => c.FieldName == fieldName); } }
    public TreeListColumn Add()
    {
      var c = new TreeListColumn { owner = owner, AbsoluteIndex = all.Count, FieldName = "Column" + all.Count };
      all.Add(c);
      owner.OnColumnsChanged();
      return c;
    }
    public TreeListColumn AddVisible(string fieldName) { var c = Add(); c.FieldName = fieldName; c.Caption = fieldName; c.Visible = true; return c; }
    public void Remove(TreeListColumn c)
    {
      if (!all.Remove(c)) return;
      visible.Remove(c);
      Renumber();
      owner.OnColumnsChanged();
    }
    public void Clear() { all.Clear(); visible.Clear(); owner.OnColumnsChanged(); }
    internal IReadOnlyList<TreeListColumn> Visible { get { return visible; } }
    internal void SetVisibleIndex(TreeListColumn c, int index)
    {
      visible.Remove(c);
      if (index >= 0) visible.Insert(Math.Min(index, visible.Count), c);
      c.SetVisibleIndexRaw(-1);
      Renumber();
      owner.OnColumnPositionChanged(c);
    }
    void Renumber()
    {
      for (int i = 0; i < all.Count; i++) all[i].AbsoluteIndex = i;
      for (int i = 0; i < visible.Count; i++) visible[i].SetVisibleIndexRaw(i);
    }
    public IEnumerator<TreeListColumn> GetEnumerator() { return all.ToList().GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
  }

  /// <summary>The visible columns in their visible order.</summary>
  public class TreeListVisibleColumnCollection : IEnumerable<TreeListColumn>
  {
    readonly TreeListColumnCollection columns;
    internal TreeListVisibleColumnCollection(TreeListColumnCollection columns) { this.columns = columns; }
    public int Count { get { return columns.Visible.Count; } }
    public TreeListColumn this[int i] { get { return columns.Visible[i]; } }
    public IEnumerator<TreeListColumn> GetEnumerator() { return columns.Visible.ToList().GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
  }
}

namespace DevExpress.XtraTreeList.Nodes
{
  /// <summary>The child nodes of a node (or the top nodes of the tree list), in their original order.</summary>
  public class TreeListNodes : IEnumerable<TreeListNode>
  {
    readonly List<TreeListNode> nodes = new List<TreeListNode>();
    internal TreeListNodes(TreeList treeList, TreeListNode parent) { TreeList = treeList; ParentNode = parent; }
    /// <summary>A node list of the tree list that is not part of its tree.</summary>
    public TreeListNodes(TreeList treeList) : this(treeList, null) { }
    public TreeList TreeList { get; }
    public TreeListNode ParentNode { get; }
    public int Count { get { return nodes.Count; } }
    public TreeListNode this[int i] { get { return nodes[i]; } }
    public TreeListNode FirstNode { get { return nodes.Count > 0 ? nodes[0] : null; } }
    public TreeListNode LastNode { get { return nodes.Count > 0 ? nodes[nodes.Count - 1] : null; } }
    public int IndexOf(TreeListNode n) { return nodes.IndexOf(n); }
    internal void AddInternal(TreeListNode n) { nodes.Add(n); }
    public void Remove(TreeListNode n)
    {
      if (!nodes.Remove(n)) return;
      TreeList?.OnNodeRemoved(n);
    }
    public void Clear()
    {
      if (nodes.Count == 0) return;
      var old = nodes.ToList();
      nodes.Clear();
      foreach (var n in old) TreeList?.OnNodeRemoved(n);
    }
    public IEnumerator<TreeListNode> GetEnumerator() { return nodes.ToList().GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
  }

  public class TreeListNode
  {
    TreeListNodes owner;
    TreeListNodes nodes;
    bool expanded, hasChildren, visible = true;
    int imageIndex = -1, selectImageIndex = -1, stateImageIndex = -1;
    readonly Dictionary<object, object> values = new Dictionary<object, object>();

    public TreeListNode(int id, TreeListNodes owner) { Id = id; this.owner = owner; }

    public int Id { get; }
    public object Tag { get; set; }
    public TreeListNodes Owner { get { return owner; } }
    public TreeList TreeList { get { return owner?.TreeList; } }
    public TreeListNode ParentNode { get { return owner?.ParentNode; } }
    public TreeListNodes Nodes { get { return nodes ?? (nodes = new TreeListNodes(TreeList, this)); } }
    public int Level { get { int l = 0; for (var p = ParentNode; p != null; p = p.ParentNode) l++; return l; } }
    public TreeListNode NextNode
    {
      get { if (owner == null) return null; int i = owner.IndexOf(this); return i >= 0 && i + 1 < owner.Count ? owner[i + 1] : null; }
    }
    public TreeListNode PrevNode
    {
      get { if (owner == null) return null; int i = owner.IndexOf(this); return i > 0 ? owner[i - 1] : null; }
    }
    internal void Detach() { owner = null; }

    public virtual bool HasChildren { get { return hasChildren || (nodes != null && nodes.Count > 0); } set { hasChildren = value; } }

    public bool Expanded
    {
      get { return expanded; }
      set
      {
        if (value == expanded) return;
        var t = TreeList;
        if (value && t != null && !t.RaiseBeforeExpand(this)) return;
        expanded = value;
        t?.OnExpandedChanged(this);
      }
    }
    public void ExpandAll() { Expanded = true; foreach (var n in Nodes) n.ExpandAll(); }
    public void CollapseAll() { foreach (var n in Nodes) n.CollapseAll(); Expanded = false; }

    /// <summary>Set by filtering: a node that does not pass is hidden with its children.</summary>
    public bool Visible { get { return visible; } set { if (visible == value) return; visible = value; TreeList?.Invalidate(); } }

    public bool Selected
    {
      get { var t = TreeList; return t != null && t.Selection.Contains(this); }
      set { var t = TreeList; if (t == null) return; if (value) t.Selection.Add(this); else t.Selection.Remove(this); }
    }
    public bool Focused { get { return TreeList != null && TreeList.FocusedNode == this; } set { if (value && TreeList != null) TreeList.FocusedNode = this; } }

    public virtual int ImageIndex { get { return imageIndex; } set { imageIndex = value; } }
    public virtual int SelectImageIndex { get { return selectImageIndex; } set { selectImageIndex = value; } }
    public virtual int StateImageIndex { get { return stateImageIndex; } set { stateImageIndex = value; } }

    public virtual object GetValue(object columnID) { object v; return values.TryGetValue(Key(columnID), out v) ? v : null; }
    public void SetValue(object columnID, object value)
    {
      values[Key(columnID)] = value;
      var c = columnID as TreeListColumn ?? TreeList?.ColumnFromId(columnID);
      TreeList?.RaiseCellValueChanged(this, c, value);
    }
    object Key(object columnID) { var c = columnID as TreeListColumn; return c != null ? (object)c.AbsoluteIndex : columnID; }
    public object this[object columnID] { get { return GetValue(columnID); } set { SetValue(columnID, value); } }

    /// <summary>The text the cell shows: the column's editor formats the value.</summary>
    public virtual string GetDisplayText(object columnID)
    {
      var t = TreeList;
      var c = columnID as TreeListColumn ?? t?.ColumnFromId(columnID);
      var v = GetValue(c ?? columnID);
      if (t == null || c == null) return v == null ? "" : Convert.ToString(v);
      return t.GetRepositoryItem(this, c).GetDisplayText(v);
    }

    protected TreeListColumn ColumnByVisibleIndex(int index)
    {
      var t = TreeList;
      return t != null && index >= 0 && index < t.VisibleColumns.Count ? t.VisibleColumns[index] : null;
    }
  }
}

namespace DevExpress.XtraTreeList.ViewInfo
{
  public class CellInfo
  {
    public CellInfo(TreeListColumn column, RowInfo row) { Column = column; RowInfo = row; }
    public TreeListColumn Column { get; }
    public RowInfo RowInfo { get; }
    public Rectangle Bounds { get; internal set; }
    public BaseEditViewInfo EditorViewInfo { get; internal set; }
  }
  public class EmptyCellInfo : CellInfo
  {
    public EmptyCellInfo(TreeListColumn column, RowInfo row) : base(column, row) { }
  }

  public class RowInfo
  {
    internal readonly Dictionary<TreeListColumn, CellInfo> cells = new Dictionary<TreeListColumn, CellInfo>();
    public RowInfo(TreeListNode node) { Node = node; }
    public TreeListNode Node { get; }
    public int VisibleIndex { get; internal set; }
    public Rectangle Bounds { get; internal set; }
    public bool Selected { get { return Node.Selected; } }
    public CellInfo this[TreeListColumn column] { get { CellInfo c; return column != null && cells.TryGetValue(column, out c) ? c : null; } }
  }

  public class RowsInfo : IEnumerable<RowInfo>
  {
    internal readonly List<RowInfo> rows = new List<RowInfo>();
    public int Count { get { return rows.Count; } }
    public RowInfo this[int i] { get { return rows[i]; } }
    public RowInfo this[TreeListNode node] { get { return rows.FirstOrDefault(r => r.Node == node); } }
    public IEnumerator<RowInfo> GetEnumerator() { return rows.GetEnumerator(); }
    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
  }

  /// <summary>The rows and cells on screen, as the last layout placed them.</summary>
  public class TreeListViewInfo
  {
    readonly TreeList owner;
    internal TreeListViewInfo(TreeList owner) { this.owner = owner; }
    public RowsInfo RowsInfo { get; internal set; } = new RowsInfo();
    public bool IsValid { get; set; }
    /// <summary>Focuses the row with the visible index; its bounds (empty when there is none).</summary>
    public Rectangle SetFocusedRowActive(int visibleNodeIndex, bool hasFocus)
    {
      var n = owner.GetNodeByVisibleIndex(visibleNodeIndex);
      if (n == null) return Rectangle.Empty;
      owner.FocusedNode = n;
      if (hasFocus) owner.Focus();
      var r = RowsInfo[n];
      return r == null ? Rectangle.Empty : r.Bounds;
    }
    public void CalcViewInfo() { owner.Layout1(); }
  }

  public class TreeListHitTest
  {
    public TreeListHitTest(TreeListHitInfo info) { HitInfo = info; }
    public TreeListHitInfo HitInfo { get; }
    public TreeListNode Node { get { return HitInfo.Node; } }
    public TreeListColumn Column { get { return HitInfo.Column; } }
    public Point MousePoint { get { return HitInfo.MousePoint; } }
  }
}

namespace DevExpress.XtraTreeList.Handler
{
  public class TreeListControlState
  {
    protected TreeListControlState(TreeListHandler handler) { Handler = handler; }
    public TreeListHandler Handler { get; }
    protected TreeList TreeList { get { return Handler.TreeList; } }
    public virtual void Init() { }
    public virtual void MouseDown(MouseEventArgs e, TreeListHitTest ht) { }
    public virtual void MouseUp(MouseEventArgs e, TreeListHitTest ht) { }
    public virtual void GotFocus() { }
    public virtual void LostCapture() { }
  }

  public class RegularState : TreeListControlState
  {
    public RegularState(TreeListHandler handler) : base(handler) { }
  }

  /// <summary>A mouse button pressed on a row: focuses the node and changes the selection as the keys say.</summary>
  public class NodePressedState : TreeListControlState
  {
    public NodePressedState(TreeListHandler handler) : base(handler) { }
    protected TreeListHitTest PressHitTest { get; private set; }
    public override void MouseDown(MouseEventArgs e, TreeListHitTest ht)
    {
      PressHitTest = ht;
      Init();
    }
    public override void Init()
    {
      var ht = PressHitTest;
      if (ht == null || ht.Node == null) return;
      TreeList.LayoutIfNeeded();
      var row = TreeList.ViewInfo.RowsInfo[ht.Node] ?? new RowInfo(ht.Node);
      if (ht.Column != null && ht.Column.OptionsColumn.AllowFocus) TreeList.FocusedColumn = ht.Column;
      ChangeSelection(row);
    }
    protected virtual void ChangeSelection(RowInfo pressRowInfo)
    {
      var t = TreeList;
      var node = pressRowInfo.Node;
      var from = t.FocusedNode;
      t.FocusedNode = node;
      if (!t.OptionsSelection.MultiSelect) return;
      if (t.IsShift) SetSelection(t.SelectionAnchor ?? from ?? node, node, t.IsControl);
      else if (t.IsControl) node.Selected = !node.Selected;
      else if (!(t.OptionsBehavior.KeepSelectedOnClick && node.Selected && t.Selection.Count > 1 && Control.MouseButtons == MouseButtons.Right))
        t.Selection.Set(node);
    }
    protected virtual void SetSelection(TreeListNode from, TreeListNode to, bool merge)
    {
      TreeList.SelectRange(from, to, merge);
    }
    public override void MouseUp(MouseEventArgs e, TreeListHitTest ht) { Handler.SetState(null); }
  }

  /// <summary>Creates the mouse states of a tree list.</summary>
  public class TreeListHandler
  {
    public TreeListHandler(TreeList treeList) { TreeList = treeList; }
    public TreeList TreeList { get; }
    public TreeListControlState State { get; private set; }
    protected virtual TreeListControlState CreateState(TreeListState state)
    {
      return state == TreeListState.NodePressed ? (TreeListControlState)new NodePressedState(this) : new RegularState(this);
    }
    internal void SetState(TreeListControlState s) { State = s; }
    internal void MouseDown(MouseEventArgs e, TreeListHitTest ht)
    {
      var s = CreateState(TreeListState.NodePressed);
      State = s;
      s.MouseDown(e, ht);
    }
    internal void MouseUp(MouseEventArgs e, TreeListHitTest ht)
    {
      var s = State;
      State = null;
      s?.MouseUp(e, ht);
    }
    internal void GotFocus() { State?.GotFocus(); }
    internal void LostCapture() { var s = State; State = null; s?.LostCapture(); }
  }
}
