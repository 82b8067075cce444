/*
 * Builds header context menus, paints the drag-and-drop overlay and custom cell and header looks,
 * brings the tree up to date before painting, and decides which editor a cell gets and whether it
 * may open. OnPaint calls EnsureUpToDate, so gathered forest changes and pending filtering are
 * applied before the base paint runs. Cell drawing stacks row appearance, column appearance, a
 * draw functor chosen by type and an extended row appearance onto one Appearance object. A single
 * click on a writable cell can cancel the editor and start a timer set to the system double-click
 * time, and the timer opens the editor later. DoShowingEditor chooses the repository item, the
 * value setter and the edit licence outcome. These paths share the flags isPainting,
 * isInEnsureUpToDateInternal, isFilterUpToDate, allowOpenEditor and editorStartedByTimer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;


using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIDataStructures.Menus;
using torneTec.Common.Foundation.GUIDataStructures.Misc;
using torneTec.Common.Foundation.GUIInterfaces;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DXElements = DevExpress.XtraTreeList;
using DevExpress.XtraEditors;

namespace torneTec.Common.TreeView
{
  public partial class TreeView<T> : TreeViewBase
  {
    #region PUBLIC

    /// <summary>
    /// Returns a functor, so each invocation builds a fresh menu. Items come in groups (sort,
    /// column filter, fix column, best fit, column chooser) with separators between them. The
    /// filter group appears only when additional control data "IndependentColumnFilters" of type
    /// IndependentColumnFilterBase&lt;T&gt; is attached to this control.
    /// </summary>
    public Functor<object, ViewControllerEventArgs, ContextMenuStrip> GetStandardHeaderContextMenuFunctor(StandardHeaderContextMenuContents contents)
    {
      Functor<object, ViewControllerEventArgs, ContextMenuStrip> getContextMenuFunctor = new Functor<object, ViewControllerEventArgs, ContextMenuStrip>((sender, eA) =>
      {
        // The clicked column comes from the event info's "AtPoint" query, and the direct cast
        // throws if that query returns a non-null object that is not an IColumn<T>.
        IColumn<T> clickedColumn = (IColumn<T>)eA.Info.Query("AtPoint", "Column");

        ContextMenuStrip contextMenu = MenuHelper.CreateContextMenuStrip(true);

        AddSortMenuItems(contextMenu, "GetStandardHeaderContextMenu", clickedColumn);

        MenuHelper.AddSeparatorItem(contextMenu);

        // The "as" cast yields null when nothing is attached or another type is stored, and in
        // that case the whole filter group is skipped.
        IndependentColumnFilterBase<T> independentColumnFilters = AdditionalControlData.GetAdditionalData(this, "IndependentColumnFilters") as IndependentColumnFilterBase<T>;
        if (independentColumnFilters != null)
        {
          VoidFunctor<IColumn<T>, Point> columnFilterSetterFunctor = independentColumnFilters.ColumnFilterSetterFunctor;

          AddSetColumnFilterMenuItem(contextMenu, "GetStandardHeaderContextMenu", eA, columnFilterSetterFunctor);

          IProperty<IColumn<T>, object> columnFilterProperty = independentColumnFilters.ColumnFilterProperty;

          AddClearColumnFiltersMenuItem(contextMenu, "GetStandardHeaderContextMenu", eA, independentColumnFilters);

          if (contents.IncludeAddSwitchFilterModelSubMenuItem)
          {
            // Choosing a mode writes it straight to the filter object, and the predicate accepts
            // every mode, so no mode is excluded.
            AddSwitchFilterModelSubMenuItem(
              contextMenu, "GetStandardHeaderContextMenu", eA,
              independentColumnFilters.CurrentFilterMode,
              fM => { independentColumnFilters.CurrentFilterMode = fM; },
              fM => true);
          }
        }

        MenuHelper.AddSeparatorItem(contextMenu);

        AddFixColumnMenuItems(contextMenu, "GetStandardHeaderContextMenu", clickedColumn);

        MenuHelper.AddSeparatorItem(contextMenu);

        AddBestFitMenuItems(contextMenu, "GetStandardHeaderContextMenu", clickedColumn);

        MenuHelper.AddSeparatorItem(contextMenu);

        AddColumnChooserMenuItem(contextMenu, "GetStandardHeaderContextMenu");

        MenuHelper.RemovePendingSeparatorItem(contextMenu);

        return contextMenu;
      });

      return getContextMenuFunctor;
    }

    /// <summary>
    /// Uses default contents, so the sub-menu item for switching the filter model appears only if
    /// the default StandardHeaderContextMenuContents enables it. The functor is built and invoked
    /// within the same call.
    /// </summary>
    public ContextMenuStrip GetStandardHeaderContextMenu(object sender, ViewControllerEventArgs eA)
    {
      var getMenuFunctor = GetStandardHeaderContextMenuFunctor(new StandardHeaderContextMenuContents());

      return getMenuFunctor(sender, eA);
    }

    #endregion PUBLIC

    #region PRIVATE

    /// <summary>
    /// The draw-functor table is keyed by value type. Only the empty type is registered here, and
    /// only when GetEmptyIType returns a non-null type.
    /// </summary>
    private void InitDrawRelated()
    {
      m_CustomDrawNodeCellFunctorForType = new ExtendedDictionary<IType, VoidFunctor<object, CustomDrawNodeCellEventArgs>>();

      IType eT = GetEmptyIType();
      if (eT != null)
        m_CustomDrawNodeCellFunctorForType[eT] = CustomDrawCellForEmptyType;
    }

    private void DrawOverlay(TreeList1 treeList, PaintEventArgs eA)
    {
      DrawOverlays(eA);
    }

    private void DrawOverlays(PaintEventArgs e)
    {
      Graphics graphics = e.Graphics;

      // Draw drag drop indicator.
      DoDrawDropOnDescription(graphics);
    }

    private Point DropOnToolTipMousePosition { get; set; }

    /// <summary>
    /// Draws a blue horizontal line across the full clip width at the top or bottom edge of the
    /// hovered row, then shows or hides the drag tooltip. Nothing is drawn or changed unless the
    /// drop description carries a "TreeListHitInfo" value.
    /// </summary>
    private void DoDrawDropOnDescription(Graphics gr)
    {
      IDropOnDescription<T> dropOnDescription = DrawDropOnDescription;

      if (dropOnDescription == null)
        return;

      TreeListHitInfo treeListHitInfo = null;

      if (dropOnDescription.HasAdditionalValue("TreeListHitInfo", ref treeListHitInfo))
      {
        Bool3 targetIsDragged = Bool3.Unknown;
        Bool3 dropIntoFirstOrLastPosition = Bool3.Unknown;

        T droppedTarget = default;

        if (dropOnDescription.HasDropOn(ref droppedTarget, ref targetIsDragged, ref dropIntoFirstOrLastPosition))
        {
          TreeNode row = treeListHitInfo.Node as TreeNode;

          if (row != null)
          {
            RectangleF clipRectagle = gr.ClipBounds;
            Pen pen = new Pen(Color.Blue);
            Rectangle rect = treeListHitInfo.Bounds;

            // A true Bool3 draws the line at the row's top edge and a false one at its bottom
            // edge. An unknown value draws no line.
            if (dropIntoFirstOrLastPosition.IsTrue)
            {
              // Hint for insert node on top of other nodes.
              int top = rect.Top;

              gr.DrawLine(pen, new Point((int)clipRectagle.Left, top), new Point((int)clipRectagle.Right, top));
            }
            else if (!dropIntoFirstOrLastPosition.IsUnknown)
            {
              // Hint for insert node after the other nodes.
              int bottom = rect.Bottom;

              gr.DrawLine(pen, new Point((int)clipRectagle.Left, bottom), new Point((int)clipRectagle.Right, bottom));
            }
          }
        }

        string dragDropDescription = null;

        if (dropOnDescription.HasAdditionalValue("RelevantDragDropDescription", ref dragDropDescription) && !string.IsNullOrEmpty(dragDropDescription))
        {
          Point newMousePosition = Control.MousePosition;

          Point oldMousePosition = DropOnToolTipMousePosition;

          // The hint is re-anchored only when the mouse moves more than 5 pixels on either axis.
          // With the old position at (100,100), a new position of (104,103) keeps the hint, while
          // (107,100) gives an X delta of 7, so the hint is hidden and the position replaced. An
          // empty stored position always forces re-anchoring.
          int delta = 5;
          if (oldMousePosition.IsEmpty
              || Math.Abs(oldMousePosition.X - newMousePosition.X) > delta
              || Math.Abs(oldMousePosition.Y - newMousePosition.Y) > delta)
          {
            TreeList.ToolTipController.HideHint();
            DropOnToolTipMousePosition = newMousePosition;
          }

          // The flag is raised only for the duration of ShowHint, so code that reads it can tell
          // that the current hint comes from the drag-drop description.
          SuppressToolTipDetermination = true;

          TreeList.ToolTipController.ShowHint(dragDropDescription);

          SuppressToolTipDetermination = false;
        }
        else
        {
          // With no description, the hint is hidden and the stored position is cleared to empty,
          // so the next description re-anchors at the current mouse position.
          TreeList.ToolTipController.HideHint();
          DropOnToolTipMousePosition = new Point();
        }
      }
    }

    /// <summary>
    /// Compares the two nodes by the column's hierarchy value for each node sequence. The result is
    /// whatever integer the supplied comparer returns.
    /// </summary>
    private int DoCompare(IColumn<T> column, Functor<object, object, int> comparerFunctor, IEnumerable<T> seq1, IEnumerable<T> seq2)
    {
      object o1 = column.HierarchyValue(seq1);
      object o2 = column.HierarchyValue(seq2);

      return comparerFunctor.Invoke(o1, o2);
    }

    /// <summary>
    /// Only columns whose tag contents hold a comparer override sorting. In every other case
    /// eA.Result is left untouched, so the tree list's own comparison applies.
    /// </summary>
    private void CompareNodeValuesEventHandler(object sender, CompareNodeValuesEventArgs eA)
    {
      TreeListColumn subHierColumnIfAny = eA.Column;
      if (subHierColumnIfAny == null)
        return;

      TagContents tagContents = GetTagContents(subHierColumnIfAny);

      Functor<object, object, int> comparerFunctor = tagContents.ComparerFunctor;

      if (comparerFunctor != null)
      {
        eA.Result = DoCompare(tagContents.Column, comparerFunctor, GetSequence((TreeNode)eA.Node1), GetSequence((TreeNode)eA.Node2));
      }
    }

    private void EnsureUpToDate(object sender, EventArgs e)
    {
      EnsureUpToDate();
    }

    /// <summary>
    /// Public entry point that always applies selection after any update.
    /// </summary>
    public void EnsureUpToDate()
    {
      EnsureUpToDate(true);
    }

    /// <summary>
    /// The update runs only when change events have been gathered or the filter is stale, and it is
    /// marshalled to the UI thread through Invoke when called from another thread. Selection is
    /// applied when requested even if no update ran, and selection changes are enabled first.
    /// </summary>
    internal void EnsureUpToDate(bool applySelectionChanges)
    {
      if (m_ChangedArgsGatherer.NumberOfGatheredEventArgs > 0
          || !isFilterUpToDate)
      {
        if (InvokeRequired)
        {
          Functor<object> getCommand = new Functor<object>(() =>
          {
            EnsureUpToDateInternal();
            return null;
          });

          Invoke(getCommand);
        }
        else
        {
          EnsureUpToDateInternal();
        }
      }

      if (applySelectionChanges)
      {
        m_AllowSelectionChanges = true;
        ApplySelectionToTree();
      }
    }

    /// <summary>
    /// The reentrancy guard makes a nested call return at once. The finally block clears the guard
    /// on every exit, including the early return and exceptions. Gathered changes are processed
    /// before filtering, so the filter sees the updated forest.
    /// </summary>
    private void EnsureUpToDateInternal()
    {
      if (isInEnsureUpToDateInternal)
        return;

      try
      {
        isInEnsureUpToDateInternal = true;

        if (m_ChangedArgsGatherer.NumberOfGatheredEventArgs > 0)
        {
          DoHandleForestChangedWithInvoke(m_ChangedArgsGatherer.CombinedSeqEventArgs);
        }

        // Note that filtering can also require an update if it is not item-local, e.g. it must consider the complete forest of items.

        if (!isFilterUpToDate)
        {
          // The flag is set before FilterNodes, so it stays set even if FilterNodes throws.
          isFilterUpToDate = true;

          TreeList.FilterNodes();

          AdjustExplanationForNoElements();

          VoidFunctor<TreeView<T>, GenericEventArgs> hierarchyChanged = HierarchyChanged;
          // This early return sits inside the try, so the finally block still clears the
          // reentrancy guard.
          if (hierarchyChanged == null)
            return;

          hierarchyChanged(this, null);
        }
      }
      finally
      {
        isInEnsureUpToDateInternal = false;
      }
    }

    /// <summary>
    /// Painting is skipped entirely while the control is not visible. An exception is rethrown only
    /// when ReportException returns true; otherwise it is swallowed and the finally block still
    /// clears isPainting.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
      // OnPaint might be reentered before base.OnPaint.

      if (isPainting)
        return;

      isPainting = true;

      try
      {
        if (!IsControlVisible())
        {
          return;
        }

        EnsureUpToDate();

        base.OnPaint(e);
      }
      catch (Exception ex)
      {
        if (ReportException("OnPaint", ex))
          throw;
      }
      finally
      {
        isPainting = false;
      }
    }

    /// <summary>
    /// Registered for the empty type: grey background and blank text.
    /// </summary>
    private void CustomDrawCellForEmptyType(object sender, CustomDrawNodeCellEventArgs e)
    {
      e.Appearance.Options.UseBackColor = true;
      e.Appearance.BackColor = Color.LightGray;

      e.CellText = "";
    }

    /// <summary>
    /// Works on a copy of the cell appearance that carries the editor's error icon. Row appearance
    /// from RowAppearance is applied first, using the node's LevelledValue. Then come the column's
    /// AdjustAppearance, the draw functor for the value type, and the extended row appearance,
    /// which also gets the node value, the column and the selection state.
    /// </summary>
    private void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e)
    {
      try
      {
        Appearance ap = new Appearance(e.Appearance);
        ap.InfoIcon = e.EditViewInfo.ErrorIcon;
        ap.InfoIconText = e.EditViewInfo.ErrorIconText;

        IProperty<Pair<int, T>, VoidFunctor<IAppearance>> rowAppearance = RowAppearance;

        if (rowAppearance != null)
        {
          IFunction<Pair<int, T>, VoidFunctor<IAppearance>> getAppearanceFunction = rowAppearance.GetterFunction;

          if (getAppearanceFunction != null)
          {
            TreeNode rowNode = (TreeNode)e.Node;
            VoidFunctor<IAppearance> appearanceFunc = getAppearanceFunction.Apply(rowNode.LevelledValue);

            if (appearanceFunc != null)
              appearanceFunc(ap);
          }
        }

        IColumn<T> column = GetColumnImplementation(e.Column);

        if (column != null)
        {
          TreeNode treeNode = (TreeNode)e.Node;
          IEnumerable<T> seq = GetSequence(treeNode);

          column.AdjustAppearance(ap, seq);

          IType type = column.ValueType(seq);

          // A null value type skips the table lookup, so no type-specific drawing happens.
          VoidFunctor<object, CustomDrawNodeCellEventArgs> customDrawFunctor = type == null ? null : m_CustomDrawNodeCellFunctorForType[type];

          if (customDrawFunctor != null)
          {
            customDrawFunctor(sender, e);
          }

          IProperty<IEnumerable<T>, VoidFunctor<IAppearance, T, IColumn<T>, bool>> extendedRowAppearanceProperty = extendedRowAppearance;
          if (extendedRowAppearanceProperty != null)
          {
            VoidFunctor<IAppearance, T, IColumn<T>, bool> extendedRowAppearanceFunctor =
              extendedRowAppearanceProperty.GetterFunction.Apply(GetSequence(treeNode));

            if (extendedRowAppearanceFunctor != null)
            {
              extendedRowAppearanceFunctor(ap, treeNode.Value, column, e.Node.Selected);
            }
          }

          // A resulting info icon is written back into the edit view info, and the layout is
          // recalculated with the current Graphics so the icon placement reflects it.
          if (ap.InfoIcon != null)
          {
            e.EditViewInfo.ErrorIconText = ap.InfoIconText;
            e.EditViewInfo.ShowErrorIcon = true;
            e.EditViewInfo.FillBackground = true;
            e.EditViewInfo.ErrorIcon = ap.InfoIcon;

            e.EditViewInfo.CalcViewInfo(e.Graphics);
          }
        }
      }
      catch (Exception ex)
      {
        if (ReportException("CustomDrawNodeCellEventHandler", ex))
          throw;
      }
    }

    private void RowAppearanceChangedEventHandler(object sender, PropertyChangedEventArgs<Pair<int, T>, VoidFunctor<IAppearance>> eA)
    {
      StrongInvalidate();
    }

    private void NodeCellStyleHandler(object sender, GetCustomNodeCellStyleEventArgs e)
    {

    }

    /// <summary>
    /// Draws the standard header first, then overlays the filter image 2 pixels inside the
    /// top-right corner. For example, bounds with Right 200 and Top 10 and an image 16 wide place
    /// it at (182,12). Handled is set because the header is already fully drawn.
    /// </summary>
    private void CustomDrawColumnHeaderEventHandler(object sender, CustomDrawColumnHeaderEventArgs e)
    {
      try
      {
        TreeListColumn treeListColumn = e.Column;

        if (treeListColumn == null)
          return;

        IProperty<IColumn<T>, Image> columnFilterImageProperty = this.columnFilterImageProperty;

        Image columnFilterImage = null;
        if (columnFilterImageProperty != null)
        {
          IColumn<T> column = GetColumnImplementation(treeListColumn);
          columnFilterImage = columnFilterImageProperty.GetterFunction.Apply(column);
        }

        e.Painter.DrawObject(e.ObjectArgs);

        if (columnFilterImage != null)
        {
          Graphics graphics = e.Graphics;
          Rectangle rect = e.Bounds;

          Point pt = new Point(rect.Right - columnFilterImage.Width - 2, rect.Top + 2);

          graphics.DrawImage(columnFilterImage, pt);
        }

        e.Handled = true;
      }
      catch (Exception ex)
      {
        if (ReportException("CustomDrawColumnHeaderEventHandler", ex))
          throw;
      }
    }

    #endregion PRIVATE
  }

  partial class TreeView<T> : TreeViewBase
  {
    #region Editor Related

    #region Functions

    /// <summary>
    /// Using the system double-click time means the delayed editor opening follows the user's
    /// double-click setting.
    /// </summary>
    private void InitEditorRelated()
    {
      ResetEditorRelated();

      doubleClickEditorTimer = new System.Windows.Forms.Timer()
      {
        Interval = SystemInformation.DoubleClickTime // We take the interval of the optiondialog of the control panel.
      };

      doubleClickEditorTimer.Tick += new EventHandler(doubleClickEditorTimer_Tick);
    }

    /// <summary>
    /// The standard repository item provider is installed only when TreeViewImplementationCaches is
    /// null.
    /// </summary>
    private void ResetEditorRelated()
    {
      if (TreeViewImplementationCaches == null)
        SetRepositoryItemFunctor(HacksForDevExpress.TreeViewImplementationCaches.GetStandardRepositoryItem);
    }

    #region TreeView EventHandler

    /// <summary>
    /// When the whole text is selected, Left or Right removes the selection instead of moving out
    /// of the cell, and Right puts the caret at the end. Marking the key handled keeps the tree
    /// list from processing it further.
    /// </summary>
    public void TreeView_EditorKeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Left
          || e.KeyCode == Keys.Right)
      {
        BaseEdit edit = TreeList.ActiveEditor;

        TextEdit textEdit = edit as TextEdit;

        if (textEdit != null
            && textEdit.Text != null
            && textEdit.SelectionLength == textEdit.Text.Length)
        {
          textEdit.DeselectAll();
          if (e.KeyCode == Keys.Right)
            textEdit.SelectionStart = textEdit.Text.Length;

          e.Handled = true;
        }
      }
    }

    public void TreeView_EditorKeyUp(object sender, KeyEventArgs e)
    {
    }

    #endregion TreeView EventHandler

    /// <summary>
    /// A cell is read-only when its column is not editable for the sequence or its value type is
    /// the empty type. The functor receives the (type, read-only) tuple, and the item's ReadOnly is
    /// assigned only when it differs.
    /// </summary>
    internal RepositoryItem GetRelevantRepositoryItem(IEnumerable<T> seq, IColumn<T> col, out IType type)
    {
      RepositoryItem repItem = null;

      type = col.ValueType(seq);

      bool isReadOnly = !(col.IsEditable(seq))
                        || type == GetEmptyIType();

      repItem = m_RepositoryItemFunctor(FTuple.Get(type, isReadOnly));

      if ((repItem != null) && (repItem.ReadOnly != isReadOnly))
      {
        repItem.ReadOnly = isReadOnly;
      }

      return repItem;
    }

    /// <summary>
    /// Returns false unless the item implements IAdditionalInformation and reports a non-null
    /// "RequiresIType". That value is cast to bool, which throws if it holds another type.
    /// </summary>
    internal bool RepositoryItemRequiresIType(RepositoryItem rI)
    {
      bool isNeeded = false;

      IAdditionalInformation tN = rI as IAdditionalInformation;
      if (tN != null)
      {
        object valueAsObject = tN.AdditionalInformation("RequiresIType");
        if (valueAsObject != null)
        {
          isNeeded = (bool)valueAsObject;
        }
      }

      return isNeeded;
    }

    #region TreeView Customize events

    /// <summary>
    /// The counter increases even when the arguments are null.
    /// </summary>
    public void DetermineCellEditorEventHandler(object sender, GetCustomNodeCellEditEventArgs e)
    {
      m_DetermineCellEditorEventHandlerCounter++;

      if (e == null)
        return;

      TreeNode tN = e.Node as TreeNode;

      if (tN != null)
      {
        RepositoryItem customRepositoryItem = GetCellEditor(e.Node, e.Column);
        if (customRepositoryItem != null)
          e.RepositoryItem = customRepositoryItem;
      }
    }

    /// <summary>
    /// Returns null when there is no column implementation, no node or no sequence, which leaves
    /// the tree list's default editor in place. Caught exceptions are reported and rethrown only
    /// when ReportException returns true; otherwise the method returns null.
    /// </summary>
    private RepositoryItem GetCellEditor(DXElements.Nodes.TreeListNode treeNode, TreeListColumn column)
    {
      try
      {
        IColumn<T> col = GetColumnImplementation(column);

        if ((col == null) || (treeNode == null))
          return null;

        IEnumerable<T> seq = TryGetSequence((TreeNode)treeNode);

        if (seq == null)
          return null;

        IType type;
        RepositoryItem repItem = GetRelevantRepositoryItem(seq, col, out type);

        return repItem;
      }
      catch (Exception ex)
      {
        if (ReportException("DetermineCellEditorEventHandler", ex))
          throw (ex);
      }

      return null;
    }

    /// <summary>
    /// Logs the event, resets the editor's colours, and, if the cell's repository item implements
    /// IAdjustEditor, passes it the hierarchy value, type, first sequence element, column, timer
    /// origin and mouse state.
    /// </summary>
    public void ShownEditorEventHandler(
      object sender,
      EventArgs e)
    {
      BaseEdit activeEditor = TreeList.ActiveEditor;
      IMessageHandling mH = MessageHandlingInstance;

      var focusedNode = TreeList.FocusedNode;

      TreeNode cTN = focusedNode as TreeNode;

      if (cTN == null)
      {
        mH.Info("EditorShownWithNoFocusedNode", mH.Arg("Sender", sender), mH.Arg("ActiveEditor", activeEditor));
        return;
      }

      mH.Info("EditorShown", mH.Arg("Sender", sender), mH.Arg("ActiveEditor", activeEditor));

      if (activeEditor != null)
      {
        activeEditor.ResetBackColor();
        activeEditor.ResetForeColor();
      }

      IColumn<T> column = GetColumnImplementation(TreeList.FocusedColumn);

      IEnumerable<T> seq = GetSequence(cTN);

      IType type;
      RepositoryItem repItem = GetRelevantRepositoryItem(seq, column, out type);

      IAdjustEditor aj = repItem as IAdjustEditor;

      if (aj != null)
      {
        object hierarchyValue = column.HierarchyValue(seq);

        aj.EditorShown(this, hierarchyValue, type, CompareEnumerables.AccessIndex(seq, 0), column, editorStartedByTimer, TreeList.IsInMouseDown, TreeList.IsInMouseUp);
      }
    }

    private void HiddenEditorEventHandler(object sender, EventArgs e)
    {
      BaseEdit activeEditor = TreeList.ActiveEditor;
      IMessageHandling mH = MessageHandlingInstance;

      mH.Info("EditorHidden", mH.Arg("Sender", sender), mH.Arg("ActiveEditor", activeEditor));
    }

    /// <summary>
    /// The timer is stopped first, so each start fires once. The two flags are true only while
    /// ShowEditor runs and are cleared in the finally block. allowOpenEditor makes
    /// ShowingEditorEventHandler skip the delayed path.
    /// </summary>
    private void doubleClickEditorTimer_Tick(object sender, EventArgs e)
    {
      Timer timer = sender as Timer;
      timer.Stop();

      try
      {
        if (!DoShowingEditor())
          return;

        allowOpenEditor = true;
        editorStartedByTimer = true;

        ShowEditor();
      }
      finally
      {
        editorStartedByTimer = false;
        allowOpenEditor = false;
      }
    }

    /// <summary>
    /// With double-click opening enabled and no keyboard activity, reopening or timer-driven
    /// opening in progress, the direct opening is cancelled. The timer starts unless the counters
    /// match the stored pair. For example, with stored up 3 and down 4, current values up 4 and
    /// down 4 match and no timer starts; any other values start it.
    /// </summary>
    public void ShowingEditorEventHandler(
      object sender,
      CancelEventArgs e)
    {
      if (EnableDoubleClickOnWritableCell
          && !reopeningEditor
          && !TreeList.IsInKeyDown
          && !TreeList.IsInKeyUp
          && !TreeList.IsInKeyPress
          && !TreeList.IsInEditorKeyDown
          && !TreeList.IsInEditorKeyUp
          && !allowOpenEditor)
      {
        int mouseUpCounter = TreeList.MouseUpCounter;
        int mouseDownCounter = TreeList.MouseDownCounter;

        // This is one iff there is a single click in the given cell.

        if (mouseUpCounter != (doubleClickMouseUpCounter + 1)
            || mouseDownCounter != doubleClickMouseDownCounter)
          doubleClickEditorTimer.Start();

        e.Cancel = true;
        return;
      }

      // Otherwise DoShowingEditor decides, and the editor is cancelled when it returns false.
      bool ret = !DoShowingEditor();
      e.Cancel = ret;
    }

    /// <summary>
    /// Selection is applied before the focused node is read. Normal editing is turned off when
    /// there is no focused node, when an IAdjustEditor item vetoes it, when there is no item and
    /// the cell is not editable, when the type is unchangeable or empty, when
    /// CancelEditorIfNotEditable applies, or when the edit licence is missing.
    /// </summary>
    private bool DoShowingEditor()
    {
      bool normalEdit = true;

      ApplySelectionToTree();

      DevExpress.XtraTreeList.Nodes.TreeListNode focusedNode = TreeList.FocusedNode;

      TreeNode cTN = focusedNode as TreeNode;

      if (cTN == null)
        return false;

      IColumn<T> col = GetColumnImplementation(TreeList.FocusedColumn);

      IEnumerable<T> seq = GetSequence(cTN);

      IType type;
      RepositoryItem repItem = GetRelevantRepositoryItem(seq, col, out type);

      bool isEditable = col.IsEditable(seq);

      IAdjustEditor aj = repItem as IAdjustEditor;
      if (aj != null)
      {
        object hierarchyValue = col.HierarchyValue(seq);

        bool preliminaryNormalEdit = aj.AdjustEditor(this, hierarchyValue, type, CompareEnumerables.AccessIndex(seq, 0), col, isEditable, editorStartedByTimer, TreeList.IsInMouseDown, TreeList.IsInMouseUp);

        if (!preliminaryNormalEdit)
          normalEdit = false;
      }
      else if (repItem == null && !isEditable)
      {
        // Cannot possibly edit but in this case the CustomDrawNodeCell sets the color of the cell to show the reason.
        normalEdit = false;
      }

      if (object.Equals(type, ITypeServicePoint.unchangeableType) || object.Equals(type, ITypeServicePoint.emptyType))
        normalEdit = false;

      // The default setter does nothing and returns false. It is replaced by a write through
      // col.SetValue only for editable cells whose value type is not the empty type.
      Functor<IType, object, bool> setter = (type1, nV1) => { return false; };

      bool setLastEditorMethodNeedsSubmit = false;
      // Non-editable or empty-type cells keep the default setter and are registered with the
      // needs-submit flag set.
      if (!isEditable || col.ValueType(seq) == GetEmptyIType())
      {
        setLastEditorMethodNeedsSubmit = true;

        if (CancelEditorIfNotEditable)
          normalEdit = false;
      }
      else
      {
        setter = (type1, nV1) => { return col.SetValue(seq, nV1); };
      }

      if (normalEdit)
      {
        // The setter is registered with HacksForDevExpress only when editing goes ahead, keyed by
        // the first element of the sequence.
        if (false == this.HasEditLicence<T>(seq, col))
        {
          normalEdit = false;
        }
        else
        {
          HacksForDevExpress.SetSetValueForLastEditorCellFunctor(
            this,
            CompareEnumerables.AccessIndex(seq, 0),
            setter,
            setLastEditorMethodNeedsSubmit);
        }
      }

      return normalEdit;
    }

    #endregion TreeView Customize events

    #endregion Functions

    #endregion Editor Related
  }

  partial class TreeView<T> : TreeViewBase
  {
    #region PROPERTIES

    /// <summary>
    /// Exposes the flag that, when set, makes ShowingEditorEventHandler skip the delayed
    /// double-click path.
    /// </summary>
    public bool ReopeningEditor
    {
      get { return reopeningEditor; }
    }

    #endregion PROPERTIES
  }
}
