/*
 * Bridges a generic element tree to a DevExpress TreeList by storing a TagContents in each
 * TreeListColumn's Tag, and by keeping m_ColumnList in the same order as TreeList.Columns so that
 * a list position doubles as the grid's absolute column index. Width and visibility changes made
 * in the grid are written back to the IColumn objects only while no programmatic column operation
 * is recorded in m_CurrentColumnOperation. The constructor sets up caches, the comparer, the maps
 * and the defaults, then runs the Init* steps and finally an optional global post-init functor.
 * The clipboard and fill helpers write one value into a column for a set of elements inside a
 * WriteTransactionScope, and report whether that is possible as a Bool3.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.BasicDataStructures.SeqForest;
using torneTec.Common.Foundation.BasicDataStructures.SimpleInterpreter;
using torneTec.Common.Foundation.BasicDataStructures.Transaction;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GraphAlgorithms;
using torneTec.Common.Foundation.GUIDataStructures;
using torneTec.Common.Foundation.GUIDataStructures.Images;
using torneTec.Common.Foundation.GUIDataStructures.Menus;
using torneTec.Common.Foundation.GUIInterfaces;

namespace torneTec.Common.TreeView
{
  public partial class TreeView<T> : TreeViewBase, IHierarchyVisualization<T>, IColumnVisualization<T>, IIconHierarchyVisualization<T>,
                               ISelectionVisualization<T>, ISelectionProvider<T>, IDrawDropOnDescriptionTarget<T>, IHelpFunctorSupporter, IDebug
  {
    private ExtendedImageList m_ImageList;
    /// <summary>
    /// Position i here is the absolute column index; ColumnByAbsolutIndex, AbsoluteIndexOfColumn
    /// and GetTreeListColumn all depend on TreeList.Columns having the same order.
    /// </summary>
    private List<IColumn<T>> m_ColumnList;
    /// <summary>
    /// While this is not None, the width and visibility handlers ignore grid events, so changes the
    /// code applies itself are not written back into the IColumn objects.
    /// </summary>
    private ColumnOperations m_CurrentColumnOperation = ColumnOperations.None;

    private bool isInEnsureUpToDateInternal;
    private bool isPainting;
    private ExtendedDictionary<IType, VoidFunctor<object, DevExpress.XtraTreeList.CustomDrawNodeCellEventArgs>> m_CustomDrawNodeCellFunctorForType;
    private int m_DetermineCellEditorEventHandlerCounter;
    private System.Windows.Forms.Timer doubleClickEditorTimer;
    private bool allowOpenEditor;
    private int doubleClickMouseUpCounter;
    private int doubleClickMouseDownCounter;
    private bool editorStartedByTimer;
    private bool reopeningEditor;
    private ILevelledForest<T> m_LevelledForest;
    private ISeqForest<T> m_SeqForest;
    private Functor<TreeView<T>, IDisposable> m_ForestTransactionFunctor;
    private IEqualityComparer<T> m_ElementEqualityComparer;
    private Functor<Pair<int, T>, bool> m_InitiallyExpanded;
    private VoidFunctor<object> nodeExpandedChangedFunctor;
    private Functor<T, T> m_HierarchyElementConverterFunctor;
    private IForest<IColumn<T>> m_Columns;
    private IVoidFunctor<IForest<IColumn<T>>, ForestChangedEventArgs<IColumn<T>>> m_ColumnsChangedReportFunctor;
    private DecoratorForest<IColumn<T>> currentColumnsForest;
    private IProperty<Pair<int, T>, object> m_TypeIcon;
    private IProperty<Pair<int, T>, object> m_StateIcon;
    private IReadSet<T> m_SelectionReadSet;
    private IChangeSet<T> m_SelectionChangeSet;
    private IViewController m_ViewController;
    private IViewControllerMouse m_ViewControllerMouse;
    private IViewControllerKey m_ViewControllerKey;
    private IViewControllerDragDrop m_ViewControllerDragDrop;
    private IProperty<IEnumerable<T>, bool> filterProperty;
    private IProperty<IColumn<T>, System.Drawing.Image> columnFilterImageProperty;
    private bool enableDoubleClickOnWritableCell;
    private Functor<Pair<IType, bool>, DevExpress.XtraEditors.Repository.RepositoryItem> m_RepositoryItemFunctor;
    private IProperty<Pair<int, T>, VoidFunctor<IAppearance>> m_RowAppearance;
    private IProperty<IEnumerable<T>, VoidFunctor<IAppearance, T, IColumn<T>, bool>> extendedRowAppearance;
    private IDropOnDescription<T> m_DrawDropOnDescription;
    private Functor<string, Exception, bool> m_ReportExceptionFunctor;
    private Functor<ViewControllerEventArgs, bool> helpFunctor;
    private TreeViewImplementationCaches treeViewImplementationCaches;
    private Control noDisplayedObjectsControl;
    private Functor<string> noElementsAtAllExplanationFunctor;
    private Functor<string> allElementsFilteredOutExplanationFunctor;
    private bool m_AllowSelectionChanges;
    private bool m_ReadingSelection;
    private bool m_SelectionAppliedToTree;
    /// <summary>
    /// Keyed by absolute column index; each content change of a column bumps m_CurrentCacheCounter
    /// and stores the new value here, so a column's stamp only grows.
    /// </summary>
    private ExtendedDictionary<int, int> m_CacheCounters;
    private int m_CurrentCacheCounter;
    private int m_MaxAbsoluteColumnIndex;
    /// <summary>
    /// Built with the comparer passed to the constructor, so elements are matched by that comparer
    /// rather than by reference.
    /// </summary>
    private ExtendedDictionaryBiDir<TreeNode, T> m_NodeObjectMap;
    internal bool freeingResources;
    private int m_ID;
    private TreeListNodes m_HelperNodes;
    private bool isFilterUpToDate;
    private bool isInDoHandleForestChanged;
    private bool inDoHandleForestChangedWasCalledRecursively;
    private StackTrace doHandleForestChangedStackTrace;
    internal DateTime lastDragOverTime;
    internal DragEventArgs lastDragOverEventArgs;

    /// <summary>
    /// Wraps col in a Column decorator bound to tC; the lock on tC keeps this and SetTagComparer
    /// from both lazily creating a TagContents for the same column.
    /// </summary>
    private void SetTagColumn(TreeListColumn tC, IColumn<T> col)
    {
      lock (tC)
      {
        TagContents tagContents = GetTagContents(tC);
        tagContents.Column = new Column(col, tC);
      }
    }

    /// <summary>
    /// Switches the column to custom sorting and keeps the comparer in the tag, next to the column
    /// wrapper.
    /// </summary>
    private void SetTagComparer(TreeListColumn tC, Functor<object, object, int> comparerFunctor)
    {
      lock (tC)
      {
        tC.SortMode = ColumnSortMode.Custom;
        TagContents tagContents = GetTagContents(tC);
        tagContents.ComparerFunctor = comparerFunctor;
      }
    }

    /// <summary>
    /// Creates the TagContents on first use and does no locking of its own, so callers lock on the
    /// column; the cast throws if Tag already holds an object of another type.
    /// </summary>
    private TagContents GetTagContents(TreeListColumn tC)
    {
      var tagContents = (TagContents)tC.Tag;
      if (tagContents == null)
      {
        tagContents = new TagContents();
        tC.Tag = tagContents;
      }
      return tagContents;
    }

    private IColumn<T> ColumnByAbsolutIndex(int i)
    {
      return m_ColumnList[i];
    }

    /// <summary>
    /// Linear search by reference equality; returns -1 when col is not listed, including when col
    /// is null.
    /// </summary>
    private int AbsoluteIndexOfColumn(IColumn<T> col)
    {
      int cnt = m_ColumnList.Count;
      for (int i = 0; i < cnt; i++)
        if (col == m_ColumnList[i])
          return i;
      return -1;
    }

    /// <summary>
    /// Tries the column as given first; if it is not listed but is a Column decorator, retries with
    /// the decorated column. Null is returned when neither one is found.
    /// </summary>
    internal TreeListColumn GetTreeListColumn(IColumn<T> column)
    {
      int absoluteIndexOfColumn = AbsoluteIndexOfColumn(column);
      if (absoluteIndexOfColumn < 0)
      {
        Column tvColumn = column as Column;
        if (tvColumn == null)
          return null;
        absoluteIndexOfColumn = AbsoluteIndexOfColumn(tvColumn.Decorated);
        if (absoluteIndexOfColumn < 0)
          return null;
      }
      return TreeList.Columns[absoluteIndexOfColumn];
    }

    /// <summary>
    /// Returns the wrapper stored by SetTagColumn, not the column it decorates; null for a null
    /// column or an empty Tag.
    /// </summary>
    public IColumn<T> GetColumnImplementation(TreeListColumn tC)
    {
      if (tC == null)
        return null;
      if (tC.Tag == null)
        return null;
      return ((TagContents)tC.Tag).Column;
    }

    /// <summary>
    /// Like GetColumnImplementation, but unwraps a Column decorator, so callers get the IColumn
    /// that was originally supplied.
    /// </summary>
    public IColumn<T> GetColumnImplementationBase(TreeListColumn tC)
    {
      if (tC == null)
        return null;
      if (tC.Tag == null)
        return null;
      IColumn<T> res = ((TagContents)tC.Tag).Column;
      Column tvColumn = res as Column;
      return tvColumn != null ? tvColumn.Decorated : res;
    }

    /// <summary>
    /// Any change in the column forest rebuilds every column from its top nodes; the field is read
    /// into a local once so the null check and the use see the same forest.
    /// </summary>
    private void ColumnsChangedEventHandler(object col, ForestChangedEventArgs<IColumn<T>> eA)
    {
      var h = m_Columns;
      if (h != null)
        SetColumns(h.TopNodes);
      else
        ClearColumns();
    }

    /// <summary>
    /// An editor open on the changed column is closed first, so it cannot keep showing the old
    /// value. Example: counter at 7 and column 2 changes, so the counter becomes 8 and
    /// m_CacheCounters[2] = 8. An unlisted column (index -1) gets no stamp, but the view is still
    /// invalidated.
    /// </summary>
    private void ColumnContentsChangedEventHandler(object col, ColumnChangedEventArgs<T> eA)
    {
      IColumn<T> q = col as IColumn<T>;
      int absIndex = AbsoluteIndexOfColumn(q);
      TreeListColumn focusedColumn = TreeList.FocusedColumn;
      if (focusedColumn != null && focusedColumn.AbsoluteIndex == absIndex)
        CloseEditor();
      m_CurrentCacheCounter++;
      if (absIndex >= 0)
        m_CacheCounters[absIndex] = m_CurrentCacheCounter;
      StrongInvalidate();
    }

    private void IconChangedEventHandler(object sender, PropertyChangedEventArgs<Pair<int, T>, object> e)
    {
      StrongInvalidate();
    }

    private void SetCurrentColumnOperation(ColumnOperations cO)
    {
      m_CurrentColumnOperation = cO;
    }

    private void ResetCurrentColumnOperation()
    {
      m_CurrentColumnOperation = ColumnOperations.None;
    }

    private void ColumnWidthChangedEventHandler(object sender, DevExpress.XtraTreeList.ColumnChangedEventArgs e)
    {
      // Only user-driven resizes are persisted; resizes made during a column operation leave
      // IColumn.Width untouched.
      IColumn<T> q = GetColumnImplementation(e.Column);
      if (q != null && m_CurrentColumnOperation == ColumnOperations.None)
        q.Width = e.Column.Width;
    }

    private void ColumnChangedEventHandler(object sender, DevExpress.XtraTreeList.ColumnChangedEventArgs e)
    {
      IColumn<T> q = GetColumnImplementation(e.Column);
      if (q != null && m_CurrentColumnOperation == ColumnOperations.None)
      {
        q.SetAdditionalInformation("Visible", e.Column.Visible);
        q.SetAdditionalInformation("VisibleIndex", e.Column.VisibleIndex);
      }
    }

    public Settings Settings
    {
      set { m_Settings = value; }
      get { return m_Settings; }
    }

    private Settings m_Settings = null;

    internal TreeList1 TreeList { get; private set; }

    protected override void OnSizeChanged(EventArgs e)
    {
      // Brought up to date before the base handler runs, so the layout at the new size uses
      // current data.
      EnsureUpToDate();
      base.OnSizeChanged(e);
    }

    private void SetDefaultBool(VoidFunctor<bool> setter, Bool3 v)
    {
      // An Unknown default leaves the property as it is instead of forcing true or false.
      if (v.IsUnknown)
        return;
      setter(v.IsTrue);
    }

    public TreeView()
      : this(null)
    {
    }

    public TreeView(IEqualityComparer<T> comparer)
      : this(comparer, null)
    {
    }

    private Set<TreeNode> m_SelectedTreeListNodeSet = new Set<TreeNode>();

    SeqForestChangedEventArgsGatherer<T> m_ChangedArgsGatherer = new SeqForestChangedEventArgsGatherer<T>();
    public bool GatherForestChangedEvents = true;
    
    public TreeView(IEqualityComparer<T> comparer, TreeViewImplementationCaches treeViewImplementationCaches)
    {
      // Caches are set before TreeViewImplementationHandler.Initialize runs, so initialization can
      // use them; with null the handler's own setup is used.
      if (treeViewImplementationCaches != null)
        SetTreeViewImplementationCaches(treeViewImplementationCaches);
      TreeViewImplementationHandler.Initialize(this);
      currentColumnsForest = new DecoratorForest<IColumn<T>>(GetRealCurrentColumnsForest());
      HeaderMenuFunctor = GetStandardHeaderContextMenu;
      Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      // The comparer is assigned before m_NodeObjectMap is created from the same comparer, so both
      // match elements the same way.
      ElementEqualityComparer = comparer;
      m_NodeObjectMap = new ExtendedDictionaryBiDir<TreeNode, T>(null, comparer);
      m_ImageList = new ExtendedImageList(null);
      m_ColumnList = new List<IColumn<T>>();
      SetDefaultBool(b => AllowCellMoveOnEdit = b, TreeViewBase.AllowCellMoveOnEditDefault);
      SetDefaultBool(b => AllowMoveByTab = b, TreeViewBase.AllowMoveByTabDefault);
      InitTreeNodeRelated();
      InitEditorRelated();
      InitSelectionRelated();
      InitViewControllerRelated();
      InitDrawRelated();
      // The global post-init functor is read into a local and called last, so it sees a fully
      // built view and a concurrent change to the static cannot cause a null call.
      var pdfd = TreeViewBase.PostInitTreeViewFunctor;
      if (pdfd != null)
        pdfd(this);
    }

    private void CalcNodeDragImageIndex(object sender, DevExpress.XtraTreeList.CalcNodeDragImageIndexEventArgs eA)
    {
      // An image index of -1 shows no drag arrow.
      if (!ShowArrowDuringDragOperation)
        eA.ImageIndex = -1;
    }

    /// <summary>
    /// Clones a menu entry: a click on the copy raises the original item's click, and its enabled
    /// state is read from the original each time it is queried. If AddMenuItem does not return a
    /// DXMenuItem, nothing more is set.
    /// </summary>
    private void ReuseMenuEntry(DXMenuItem item, string caption, string sE, bool startGroup, DXSubMenuItem menu)
    {
      EventHandler eH = new EventHandler((b, c) => { item.GenerateClickEvent(); });
      Functor<bool> eF = () => { return item.Enabled; };
      DXMenuItem i = AddMenuItem(menu, caption, sE, "TreeView.Construction", eH, eF) as DXMenuItem;
      if (i == null)
        return;
      i.BeginGroup = startGroup;
      i.Image = item.Image;
      i.ImageDisabled = item.ImageDisabled;
      i.LargeImage = item.LargeImage;
      i.LargeImageDisabled = item.LargeImageDisabled;
    }

    public object DebugId
    {
      // Identity for debug output is the object's hash code, so two views can share an id.
      get { return GetHashCode(); }
    }

    public object DebugTag
    {
      // The setter discards its value; the tag always reports the control's Name.
      set { }
      get { return Name; }
    }

    public override string ToString()
    {
      StringBuilder resb = new StringBuilder();
      resb.Append("TreeView<" + typeof(T).Name + ">(");
      DebugHelper.AppendDebugInfo(this, resb, true);
      resb.Append(")");
      return resb.ToString();
    }

    public static void AddMenuCommands(SimpleInterpreter sI)
    {
    }

    public TreeListNode RelevantTreeNode(ViewControllerEventArgs eA)
    {
      // The event arguments are ignored; the result is always the focused node, or null.
      TreeListNode tN = TreeList.FocusedNode;
      return tN;
    }

    public void SetColumnValuesFromClipboard(IColumn<T> col)
    {
      // Does nothing without a selection, a column or clipboard data; all writes share one
      // transaction scope on the column.
      if (SelectionReadSet == null || col == null)
        return;
      IDataObject obj = CopyPaste.GetDataObjectFromClipboard();
      if (obj == null)
        return;
      using (new WriteTransactionScope(col))
      {
        foreach (T q in SelectionReadSet)
          col.SetValueFromDataObject(q, obj);
      }
    }

    public bool IsSetColumnValuesFromClipboardPossible(IColumn<T> col)
    {
      if (SelectionReadSet == null || col == null)
        return false;
      IDataObject obj = CopyPaste.GetDataObjectFromClipboard();
      if (obj == null)
        return false;
      // True as soon as one selected element accepts the clipboard data; with an empty selection
      // the result is false.
      foreach (T q in SelectionReadSet)
        if (col.CanSetValueFromDataObject(q, obj))
          return true;
      return false;
    }

    public void SetColumnValuesFromFocusCell(IEnumerable<T> nodes)
    {
      IColumn<T> col;
      TreeNode treeNode;
      // A non-null column implies a non-null focused node, since GetRelevantColumnAndNode returns
      // null when either the node or the column is missing.
      col = GetRelevantColumnAndNode(out treeNode);
      if (col == null)
        return;
      T realNode = treeNode.Value;
      object v = col.Value(realNode);
      // The focused element is excluded, because it already holds the value being copied; null
      // nodes fall back to the selection inside SetColumnValues.
      SetColumnValues(nodes, col, v, true, realNode);

    }

    private IColumn<T> GetRelevantColumnAndNode(out TreeNode treeNode)
    {
      treeNode = TreeList.FocusedNode as TreeNode;
      TreeListColumn tC = TreeList.FocusedColumn;
      if (treeNode == null || tC == null)
        return null;
      IColumn<T> col = GetColumnImplementation(tC);
      return col;
    }

    public IColumn<T> GetRelevantColumnAndHierarchySequence(out IEnumerable<T> hierarchySeq)
    {
      IColumn<T> col;
      TreeNode treeNode;
      col = GetRelevantColumnAndNode(out treeNode);
      // The sequence is computed even when no column is found, so callers must check the returned
      // column.
      hierarchySeq = GetSequence(treeNode);
      return col;
    }

    public void SetColumnValues(IEnumerable<T> nodes, IColumn<T> cI, object v, bool isExcludeNode = false, T node = default(T))
    {
      // Null nodes mean the current selection; when that is null as well, nothing is written.
      if (nodes == null)
        nodes = SelectionReadSet;
      if (nodes == null)
        return;
      using (new WriteTransactionScope(cI))
      {
        IList<Pair<T, object>> seq = new List<Pair<T, object>>();
        foreach (T realNode in nodes)
        {
          // Exclusion uses object.Equals, not the element comparer given to the constructor.
          if (!isExcludeNode || !object.Equals(realNode, node))
            seq.Add(new Pair<T, object>(realNode, v));
        }
        // The empty loop drives the enumeration returned by SetValues to its end; if that
        // enumeration is lazy, stopping early would leave values unwritten.
        foreach (bool b in cI.SetValues(seq))
        {
        }
      }
    }

    public Bool3 IsSetColumnValuesFromFocusCellPossible(IEnumerable<T> nodes)
    {
      IType type;
      object v;
      return IsSetColumnValuesFromFocusCellPossible(nodes, out type, out v);
    }

    public Bool3 IsSetColumnValuesFromFocusCellPossible(IEnumerable<T> nodes, out IType type, out object v)
    {
      type = null;
      v = null;
      IColumn<T> col;
      TreeNode treeNode;
      col = GetRelevantColumnAndNode(out treeNode);
      // False when no column is focused or it is not editable, or when its "AllowFill" information
      // is exactly false.
      if (col == null || !col.ColumnIsEditable)
        return Bool3.False;
      if (false.Equals(col.AdditionalInformation("AllowFill")))
        return Bool3.False;
      T realNode;
      // An exception while reading the node's value is treated as not possible, instead of being
      // passed to the caller.
      try
      { realNode = treeNode.Value; }
      catch
      { return Bool3.False; }
      v = col.Value(realNode);
      type = col.ValueType(realNode);
      // One test value is passed, so the first tuple holds the answer for the focused cell's own
      // value.
      var iE = IsSetColumnValuesPossible(col, nodes, new object[] { v }, true, realNode);
      return iE.First().Item2;
    }

    public IEnumerable<Tuple<object, Bool3>> IsSetColumnValuesPossible(IColumn<T> column, IEnumerable<T> nodes,
                        IEnumerable<object> testValues, bool isExcludeNode = false, T excludeNode = default(T))
    {
      // A missing or non-editable column, AllowFill false, or no nodes and no selection gives
      // False for every test value.
      if (column == null || !column.ColumnIsEditable)
        return from v in testValues select System.Tuple.Create(v, Bool3.False);
      if (false.Equals(column.AdditionalInformation("AllowFill")))
        return from v in testValues select System.Tuple.Create(v, Bool3.False);
      if (nodes == null)
        nodes = SelectionReadSet;
      if (nodes == null)
        return from v in testValues select System.Tuple.Create(v, Bool3.False);
      if (isExcludeNode)
        nodes = from node in nodes where !object.Equals(node, excludeNode) select node;
      // Evaluated lazily, so nodes are enumerated each time a result is read. Starting from False,
      // each node yields True if the result is already True or RateSetValue > 0, otherwise
      // Unknown. Ratings 0, 3, 0 give Unknown, True, True, so True; ratings 0, 0 give Unknown; no
      // nodes give False. After True, RateSetValue is not called again.
      return from v in testValues
             select System.Tuple.Create(v, (from realNode in nodes
                                     select realNode)
                                     .Aggregate(Bool3.False,
                                                (res, realNode) => (res.IsTrue || column.RateSetValue(realNode, v) > 0) ? Bool3.True : Bool3.Unknown));
    }

    public void AddCopyToColumnToMenu(object menu, string dynEnv, EventArgs e)
    {
      Point clickPoint = PointFromEventArgs(e);
      // Hit-tests the click point; col is null when no column is under it, and the item's handlers
      // capture that null as is.
      var ringInfo = TreeList.CalcHitInfo(clickPoint);
      IColumn<T> col = GetColumnImplementation(ringInfo.Column);
      GeneralMenuItem mItem = new GeneralMenuItem("Paste To Column", staticEnv, dynEnv, new string[0]);
      mItem.Click += (b, c) => { SetColumnValuesFromClipboard(col); };
      // The enabled state is computed when the menu asks for it, so it reflects the clipboard
      // contents at that moment.
      mItem.EnabledFunctor = () => { return IsSetColumnValuesFromClipboardPossible(col); };
      MenuHelper.AddMenuItem(menu, mItem);
    }
  }
}
