/*
 * Hosts the inner DevExpress TreeList (TreeList1) inside TreeView<T> and connects the two.
 * TreeViewImplementationHandler.Initialize builds a fresh tree list through Create, clears
 * per-list state and selection, wires the control's events to the view's handlers, and copies
 * layout and look-and-feel options over from any previous list before disposing it. The view's
 * mouse, drag, tooltip and context-menu handlers forward to ViewController or
 * ViewControllerDragDrop through CreateViewControllerEventArgs. TreeNode ties each tree-list node
 * to its T element through NodeObjectMap and keeps a per-column value cache that is invalidated by
 * counters. Sequence is a prepend-only list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIDataStructures;
using torneTec.Common.Foundation.GUIDataStructures.Column;
using torneTec.Common.Foundation.GUIInterfaces;
using Point = System.Drawing.Point;

namespace torneTec.Common.TreeView
{
    public partial class TreeView<T>
    {   

        #region Process events

        #region Handling view controller

        void DragDropEventHandler(object sender, DragEventArgs e)
        {
            // A drop is forwarded only when a drag-drop controller is set; without one it is
            // ignored.
            if (ViewControllerDragDrop == null)
                return;
            // The original DragEventArgs are wrapped, so the controller can read the drop position
            // and data from them.
            ViewControllerEventArgs eA = CreateViewControllerEventArgs(e);
            ViewControllerDragDrop.DragDrop(this, eA);
        }

        void ClickEventHandler(object sender, EventArgs e)
        {
           
            
            if(ViewController == null)
                return;
            ViewControllerEventArgs eA = CreateViewControllerEventArgs(e);

            ViewController.Click(this, eA);
        }

        void DoubleClickEventHandler(object sender, EventArgs e)
        {
            // The timer is stopped and both mouse counters are recorded before the controller
            // check, so a double click cancels a pending delayed editor even when no controller is
            // set.
            doubleClickEditorTimer.Stop();
            doubleClickMouseUpCounter = TreeList.MouseUpCounter;
            doubleClickMouseDownCounter = TreeList.MouseDownCounter;
            if (ViewController == null)
                return;
            ViewControllerEventArgs eA = CreateViewControllerEventArgs(e);
            ViewController.DoubleClick(this, eA);
        }

        /// <summary>
        /// When true, the ContextMenuStrip getter asks the view controller for a menu on every read
        /// instead of returning the stored strip.
        /// </summary>
        public bool CalculateContextMenuStripImplicitly { get; set; }
        public override ContextMenuStrip ContextMenuStrip
        {
            // Returns null while a cell editor is open, so no menu competes with the editor's own.
            // It also returns null when no controller is set. Otherwise the controller builds the
            // menu from event args created without original event data.
            get {
                if(!CalculateContextMenuStripImplicitly)
                    return base.ContextMenuStrip;
                if (TreeList.ActiveEditor != null)
                    return null;
                if(ViewController == null)
                    return null;
                ViewControllerEventArgs eA = CreateViewControllerEventArgs(null);
                return ViewController.ContextMenu(this, eA);
            }
            set {
                // The setter always writes the base value, even in implicit mode; that value only
                // takes effect again once CalculateContextMenuStripImplicitly is false.
                base.ContextMenuStrip = value;
            }
        }


        /// <summary>
        /// Attached in InitViewControllerRelated to the strip created for the inner tree list.
        /// Cancelling here means that strip never opens by itself.
        /// </summary>
        public void ContextMenuOpeningEventHandler(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// When true, both tooltip handlers leave the event untouched, so the tooltip controller
        /// keeps its default content.
        /// </summary>
        bool SuppressToolTipDetermination { get; set; }

        void ToolTipBeforeShowEventHandler(object sender, DevExpress.Utils.ToolTipControllerShowEventArgs e)
        {
            // The controller decides the text; a null info leaves the tooltip as the controller
            // already has it.
            if(ViewController != null && !SuppressToolTipDetermination)
            {
                ViewControllerEventArgs eA = CreateViewControllerEventArgs(e);
                IToolTipInfo info = ViewController.ToolTip(this, eA);
                if(info != null)
                    e.ToolTip = info.Text;
            }
        }

        void ToolTipInfoEventHandler(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            
            if(ViewController != null && !SuppressToolTipDetermination)
            {
                ViewControllerEventArgs eA = CreateViewControllerEventArgs(e);
                IToolTipInfo info = ViewController.ToolTip(this, eA);
                if(info != null)
                {
                    // The tooltip text is used both as the info's identifying object and as its
                    // displayed text, so two hover positions with equal text count as the same
                    // tooltip.
                    DevExpress.Utils.ToolTipControlInfo tem = new DevExpress.Utils.ToolTipControlInfo(info.Text, info.Text);
                    e.Info = tem;
                }
            }
        }
        
        /// <summary>
        /// Sets focused cell to the cell located below the specified <paramref name="pt"/>.
        /// </summary>
        /// <param name="pt"></param>
        public void SetFocusedCellForPoint(Point pt)
        {
            // When the point is not over a node, the cast yields null. When it is not over a
            // column, FocusedColumn receives the hit info's null column.
            TreeListHitInfo hitInfo = TreeList.CalcHitInfo(pt);
            TreeNode treeNode = hitInfo.Node as TreeNode;            
            TreeList.SetFocusedNode(treeNode);
            TreeList.FocusedColumn = hitInfo.Column;
        }
        #endregion

        #region BeforeContextMenuEventHandler in GUI

        /// <summary>
        /// Is an event handler for <see cref="IViewController.BeforeContextMenu"/>.
        /// It ensures that the node described by <paramref name="eA"/> becomes the only selected one.
        /// It also closes an open editor window before.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eA"></param>
        public static void BeforeContextMenuEventHandler(object sender, ViewControllerEventArgs eA)
        {
            // The sender must be a TreeView<T>, and eA.OriginalEventArgs must be MouseEventArgs,
            // because its X and Y are read directly.
            TreeView<T> tree = (TreeView<T>) sender;
            // The editor is closed first so that changing selection and focus afterwards does not
            // happen while a cell is still being edited.
            tree.CloseEditor();
            MouseEventArgs mA = eA.OriginalEventArgs as MouseEventArgs;
            Point p = new Point(mA.X, mA.Y);
            // Passing false makes the node under the pointer the only selected one, as the summary
            // states. Focus is set afterwards so the focused cell matches the right-clicked cell.
            tree.SelectAtPoint(p, false);
            tree.SetFocusedCellForPoint(p);
        }

        #endregion



        #endregion

        private static string staticEnv = "CommonTreeView";

        /// <summary>
        /// Is a decoration for <see cref="IColumn{T}"/> to additionally realize the visible index.
        /// </summary>
        class Column : DecoratorColumn<T>
        {
            /// <summary>
            /// The tree-list column whose current VisibleIndex is reported; it is read on each
            /// query, so column moves made by the user are reflected.
            /// </summary>
            TreeListColumn treeListColumn;
            
            /// <summary>
            /// Initializes a decoration column for <paramref name="decorated"/>.
            /// </summary>
            public Column(IColumn<T> decorated, TreeListColumn tLC) : base(decorated)
            {
                treeListColumn = tLC;
            }

            /// <summary>
            /// Additionally handles the information "VisibleIndex".            
            /// </summary>
            /// <typeparam name="R"></typeparam>
            /// <param name="name"></param>
            /// <param name="v"></param>
            /// <returns></returns>
            public override bool AdditionaInformationTyped<R>(string name, ref R v)
            {
                // Only the name "VisibleIndex" is handled here; any other name is passed to the
                // decorated column.
                if (name == "VisibleIndex")
                {
                    // The value is given only when the caller asks for int; for any other R, false
                    // is returned and v keeps its value.
                    if (typeof(R) == typeof(int))
                    {
                        // Boxing to object and casting back is how a value of known type is
                        // converted to the generic R after the typeof check.
                        v = (R)(object)treeListColumn.VisibleIndex;
                        return true;
                    }
                    return false;
                }
                return base.AdditionaInformationTyped<R>(name, ref v);
            }
        }

        /// <summary>
        /// Associates a column with a cell editor.
        /// Contains an assigned comparer functor for comparison of values shown in this column.
        /// </summary>
        class TagContents
        {
            /// <summary>
            /// The view column a tree-list column stands for.
            /// </summary>
            public IColumn<T> Column;
            /// <summary>
            /// Compares two cell values of this column and returns an int, as a sort comparer
            /// would.
            /// </summary>
            public Functor<object, object, int> ComparerFunctor;
        }

        /// <summary>
        /// Handles all operations that should be carries out by <see cref="TreeView{T}.Initialize"/> explicitly.
        /// </summary>
        static class TreeViewImplementationHandler
        {

            /// <summary>
            /// Provides the scheme how to reset all internally used data structures in accordance with the settings supplied by the user.
            /// </summary>
            /// <param name="treeView"></param>
            static internal void Initialize(TreeView<T> treeView)
            {
                // The old list is kept so its options can be copied and it can be disposed after
                // the new list is fully wired.
                TreeList1 oldTreeList = treeView.TreeList;
                TreeList1 treeList = Create(treeView);
                // The new list is assigned before any Init method runs, because ResetColumns and
                // the handlers reach it through treeView.TreeList.
                treeView.TreeList = treeList;
                // Helper nodes and the last drag-over args refer to nodes of the old list, so they
                // are dropped here.
                treeView.m_HelperNodes = null;
                treeView.lastDragOverEventArgs = null;
                // The selection set is cleared under its lock inside one transaction, so other
                // readers see either the old selection or an empty one, never a partly cleared
                // set.
                lock (treeView.m_SelectedTreeListNodeSet)
                {
                    treeView.m_SelectedTreeListNodeSet.BeginTransaction(false);
                    treeView.m_SelectedTreeListNodeSet.Clear();
                    treeView.m_SelectedTreeListNodeSet.EndTransaction();
                }
                     

                //We use those event handlers that are associated with TreeList directly
                //Note: we need this to be separate to use an intialization function in torneTec.Common.Treeview
                //      and the class based event handling in torneTec.TreeView.
                 InitTreeNodeRelated(treeView, treeList);
                 InitEditorRelated(treeView, treeList);
                 InitSelectionRelated(treeView, treeList);
                 InitViewControllerRelated(treeView, treeList);
                 InitDrawRelated(treeView, treeList);
                 InitColumnRelated(treeView, treeList);

                // On the first initialization there is no old list, so the new list keeps the
                // defaults set in Create.
                if (oldTreeList != null)
                {
                    treeList.DebugTag = oldTreeList.DebugTag;                           
                    // Columns are rebuilt on the new list before the old one is disposed, while
                    // the view's column objects are still held by the old list.
                    ResetColumns(treeView);
                    treeList.HorzScrollVisibility = oldTreeList.HorzScrollVisibility;
                    treeList.MinWidth = oldTreeList.MinWidth;
                    treeList.RowHeight = oldTreeList.RowHeight;
                    treeList.SelectImageList = oldTreeList.SelectImageList;
                    treeList.ShowButtonMode = oldTreeList.ShowButtonMode;
                    treeList.StateImageList = oldTreeList.StateImageList;
                    treeList.TreeLevelWidth = oldTreeList.TreeLevelWidth;
                    treeList.VertScrollVisibility = oldTreeList.VertScrollVisibility;

                    // Create sets a flat style without a skin; these lines replace it with
                    // whatever style the old list had.
                    treeList.LookAndFeel.SkinName = oldTreeList.LookAndFeel.SkinName;
                    treeList.LookAndFeel.Style = oldTreeList.LookAndFeel.Style;
                    treeList.LookAndFeel.UseWindowsXPTheme = oldTreeList.LookAndFeel.UseWindowsXPTheme;

                    treeList.OptionsBehavior.AutoNodeHeight = oldTreeList.OptionsBehavior.AutoNodeHeight;
                    treeList.OptionsBehavior.EditorShowMode = oldTreeList.OptionsBehavior.EditorShowMode;
                    
                    treeList.OptionsMenu.EnableColumnMenu = oldTreeList.OptionsMenu.EnableColumnMenu;
                    
                    treeList.OptionsNavigation.MoveOnEdit = oldTreeList.OptionsNavigation.MoveOnEdit;
                    treeList.OptionsNavigation.UseTabKey = oldTreeList.OptionsNavigation.UseTabKey;
                    
                    
                    // This overrides the AutoWidth = false that Create sets, so a rebuilt list
                    // keeps the width mode the user had.
                    treeList.OptionsView.AutoWidth = oldTreeList.OptionsView.AutoWidth;
                    treeList.OptionsView.ShowHorzLines = oldTreeList.OptionsView.ShowHorzLines;
                    treeList.OptionsView.ShowIndicator = oldTreeList.OptionsView.ShowIndicator;
                    treeList.OptionsView.ShowRoot = oldTreeList.OptionsView.ShowRoot;
                    treeList.OptionsView.ShowVertLines = oldTreeList.OptionsView.ShowVertLines;

                    // The column list is copied before Dispose, because disposing may empty the
                    // Columns collection. The old columns' Tag references are cleared afterwards.
                    var markedForDisposing = oldTreeList.Columns.ToList();
                    oldTreeList.Dispose();
                    foreach (var v in markedForDisposing) v.Tag = null;
                }
                
            }

            /// <summary>
            /// Rebuilds the view's columns on the current tree list from the view's own column
            /// objects.
            /// </summary>
            private static void ResetColumns(TreeView<T> treeView)
            {
                //Storing and restoring columns
                IForest<IColumn<T>> columns = treeView.Columns;

                // A snapshot is taken because assigning Columns or calling SetColumns may change
                // m_ColumnList while it is being reassigned.
                var columnList = treeView.m_ColumnList.ToList();

                foreach (IColumn<T> c in columnList)
                {
                    // Each column gets an extra reference for the duration of the reassignment, so
                    // releasing the old columns cannot bring a counter to zero and dispose a
                    // column that is about to be added again. For example, a count of 1 goes to 2,
                    // and back to 1 at the end.
                    DisposableBase.IncrementRefCounter(c);
                }
                // A column forest, if present, is reassigned whole so the hierarchy is kept.
                // Otherwise the flat list is set.
                if (columns != null)
                    treeView.Columns = columns;
                else
                    treeView.SetColumns(columnList);
                foreach (IColumn<T> c in columnList)
                {
                    DisposableBase.DecrementRefCounter(c);
                }
            }

            /// <summary>
            /// Creates a fresh and completely initialized <see cref="TreeList1"/> object based on the current <see cref="TreeView{T}.Settings"/>.
            /// <paramref name="treeView"/> may have content which is not applied to the return value.
            /// </summary>
            /// <param name="treeView"></param>
            /// <returns></returns>
            static private TreeList1 Create(TreeView<T> treeView)
            {
                TreeList1 treeList = new TreeList1();
                
                // The previous Settings object belongs to the old list. Only the two popup-menu
                // flags and AllowMultiSelect are carried into the new Settings.
                Settings rememberOldSettings = treeView.Settings;

                treeView.Settings = new Settings(treeList);
                
                if(rememberOldSettings != null)
                {
                    treeView.Settings.PopupMenu.ShowColumnChooserEntry = rememberOldSettings.PopupMenu.ShowColumnChooserEntry;
                    treeView.Settings.PopupMenu.ShowFixColumnEntry = rememberOldSettings.PopupMenu.ShowFixColumnEntry;
                    treeView.Settings.Selection.AllowMultiSelect = rememberOldSettings.Selection.AllowMultiSelect;
                }
               
                
                // TreeNode.TreeView reads the owning view back from this Tag, so it must be set
                // before any nodes are created.
                treeList.Tag = treeView;
                treeView.Controls.Add(treeList);
                treeList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                
                // The list fills the view from its origin, so tree-list and view client
                // coordinates match. The header menu relies on this when it converts e.Point with
                // treeView.PointToScreen.
                treeList.Left = 0;
                treeList.Top = 0;
                treeList.Width = treeView.Width;
                treeList.Height = treeView.Height;

                treeList.OptionsView.AutoWidth = false;
                treeList.LookAndFeel.SetStyle(DevExpress.LookAndFeel.LookAndFeelStyle.Flat, false, false);
                treeList.OptionsNavigation.UseTabKey = true;

                // With ImmediateEditor off, a click does not open an editor at once. The
                // double-click handling with doubleClickEditorTimer works on this basis.
                treeList.OptionsBehavior.ImmediateEditor = false;                
                
                //Otherwise currently focused node is painted in a different color
                treeList.OptionsSelection.EnableAppearanceFocusedCell = false;

                treeList.ShowCustomizationForm += delegate(object sender, EventArgs e) 
                {
                    //Set the caption of the customization form first
                    string text = (string)Localization.Localize("Column Chooser", "TreeView.ColumnChooserDialog", "", "Caption");
                    // If localization returns null, the form keeps its default caption.
                    if(text != null)
                        treeList.CustomizationForm.Text = text;
                    // TopMost keeps the column chooser above the view's window.
                    treeList.CustomizationForm.TopMost = true;
                };
                               
                // ShowingEditor also gets ShowingEditorEventHandler in InitEditorRelated. Both
                // fire, this one first, because it is attached here before the Init methods run.
                treeList.ShowingEditor += new CancelEventHandler(treeView.RaiseShowingEditor);
                
                treeList.PopupMenuShowing += delegate(System.Object sender, DevExpress.XtraTreeList.PopupMenuShowingEventArgs e) 
                { 
                    TreeListHitInfo hitInfo = treeList.CalcHitInfo(e.Point);
                    // Only clicks on a column header or on the empty header panel count as header
                    // hits; for any other hit, no menu is shown.
                    bool hitHeader = hitInfo.HitInfoType == HitInfoType.Column || hitInfo.HitInfoType == HitInfoType.HeaderPanel;
                    //Prevent default context menu strip
                    e.Allow = false;
                    
                    if(hitHeader)
                    {
                        Functor<object, ViewControllerEventArgs, ContextMenuStrip> headerMenuFunctor = treeView.HeaderMenuFunctor;
                        if(headerMenuFunctor != null)                                
                        {
                            // A right-button mouse event is synthesized at the clicked point, so
                            // the header menu functor gets the same kind of args as a real mouse
                            // event.
                            MouseEventArgs mouseEventArgs = new MouseEventArgs(MouseButtons.Right, 1, e.Point.X, e.Point.Y, 0);
                            ViewControllerEventArgs viewControllerEventArgs = treeView.CreateViewControllerEventArgs(mouseEventArgs);
                            ContextMenuStrip cM = headerMenuFunctor(treeView, viewControllerEventArgs);
                            if (cM != null)
                            {
                                Point pt = treeView.PointToScreen(e.Point);
                                cM.Show(pt);
                            }
                        }
                    }
                };
                // Focus changes of the inner list are re-raised on the view, so listeners on the
                // view see them.
                treeList.GotFocus += delegate(object sender, EventArgs e) { treeView.OnGotFocus(e); };
                treeList.LostFocus += delegate(object sender, EventArgs e) { treeView.OnLostFocus(e); };

                // Enabling or disabling the list brings the view up to date.
                treeList.EnabledChanged += new EventHandler(treeView.EnsureUpToDate);
                treeList.SetHelpEventHandler(
                    delegate(object sender, HelpEventArgs eA)
                        {
                            treeView.HandleHelpRequest(eA);
                        });
                // Collapse and expand share one handler, which receives the node through the
                // NodeEventArgs.
                treeList.AfterCollapse += delegate(object sender, NodeEventArgs eA) { treeView.HandleNodeExpandedChanged(eA); };
                treeList.AfterExpand += delegate(object sender, NodeEventArgs eA) { treeView.HandleNodeExpandedChanged(eA); };
                // Event for doing manually the DragDrop operation.
                treeList.CalcNodeDragImageIndex += new CalcNodeDragImageIndexEventHandler(treeView.CalcNodeDragImageIndex);
              
                return treeList;
            }

            static private void InitTreeNodeRelated(TreeView<T> treeView, TreeList1 treeList)
            {
                // Every node the list creates is a TreeNode. Its constructor takes its value from
                // the static constructionParameters, which AppendNode sets around each append.
                treeList.CreateCustomNode += delegate(object sender, DevExpress.XtraTreeList.CreateCustomNodeEventArgs e)
                {
                    e.Node = new TreeNode(e.NodeID, e.Owner);
                };            
                treeList.BeforeExpand += treeView.BeforeExpandEventHandler;
                treeList.FilterNode += treeView.FilterEventHandler;
            }

            static private void InitEditorRelated(TreeView<T> treeView, TreeList1 treeList)
            {
                // Value changes in a cell are reported to the view.
                treeList.CellValueChanged += treeView.CellValueChangedEventHandler;
                
                treeList.CustomNodeCellEdit += treeView.DetermineCellEditorEventHandler;
                treeList.ShowingEditor += treeView.ShowingEditorEventHandler;
                treeList.ShownEditor += treeView.ShownEditorEventHandler;
                treeList.HiddenEditor += treeView.HiddenEditorEventHandler;
                treeList.EditorKeyUp += treeView.TreeView_EditorKeyUp;
                treeList.EditorKeyDown += treeView.TreeView_EditorKeyDown;
                // HiddenEditor has two handlers: HiddenEditorEventHandler runs first, then
                // EditorLosesFocusEventHandler, in the order they were added.
                treeList.HiddenEditor += treeView.EditorLosesFocusEventHandler;
            }

            static private void InitSelectionRelated(TreeView<T> treeView, TreeList1 treeList)
            {
                // Multi-select is always enabled on the control, whatever
                // Settings.Selection.AllowMultiSelect says.
                treeList.OptionsSelection.MultiSelect = true;
                // KeepSelectedOnClick is enabled so that clicking an already selected node does
                // not clear the rest of a multi-selection.
                treeList.OptionsBehavior.KeepSelectedOnClick = true;
                treeList.SelectionChanged += treeView.SelectionChangedEventHandler;
                treeList.FocusedNodeChanged += treeView.FocusedNodeChangedEventHandler;
            }

            static private void InitViewControllerRelated(TreeView<T> treeView, TreeList1 treeList)
            {
                treeList.MouseDown += treeView.MouseDownEventHandler;
                treeList.MouseUp += treeView.MouseUpEventHandler;
                treeList.MouseMove += treeView.MouseMoveEventHandler;
                treeList.KeyDown += treeView.KeyDownEventHandler;
                treeList.KeyUp += treeView.KeyUpEventHandler;
                treeList.KeyPress += treeView.KeyPressEventHandler;
                // Dropping must be allowed on the list itself, or none of the drag events below
                // are raised.
                treeList.AllowDrop = true;
                treeList.QueryContinueDrag += treeView.QueryContinueDragEventHandler;
                treeList.GiveFeedback += treeView.GiveFeedbackDragEventHandler;
                treeList.DragEnter += treeView.DragEnterEventHandler;
                treeList.DragLeave += treeView.DragLeaveEventHandler;
                treeList.DragOver += treeView.DragOverEventHandler;
                treeList.DragDrop += treeView.DragDropEventHandler;                
                treeList.Click += treeView.ClickEventHandler;
                treeList.DoubleClick += treeView.DoubleClickEventHandler;

                // Setting these 2 events in the constructor doesn't have an effect for events that are already raised.
                treeList.ToolTipController = new DevExpress.Utils.ToolTipController();
                // Each new list gets its own tooltip controller, so handlers attached to an
                // earlier list's controller do not apply.
                treeList.ToolTipController.BeforeShow += treeView.ToolTipBeforeShowEventHandler;
                treeList.ToolTipController.GetActiveObjectInfo += treeView.ToolTipInfoEventHandler;
              
                // A strip is assigned whose Opening is always cancelled, so it never opens by
                // itself.
                treeList.ContextMenuStrip = Foundation.GUIDataStructures.Menus.MenuHelper.CreateContextMenuStrip(true);
                treeList.ContextMenuStrip.Opening += treeView.ContextMenuOpeningEventHandler;
            }

            static private void InitDrawRelated(TreeView<T> treeView, TreeList1 treeList)
            {
                // Painting first brings the view up to date, so the list is never drawn from stale
                // data.
                treeList.OnPaintFunctor = delegate(TreeList1 tL, PaintEventArgs pEA)
                                       {
                                          treeView.EnsureUpToDate();
                                       };
                treeList.DrawOverlaysFunctor = treeView.DrawOverlay;
                // Node cells, cell styles and headers are drawn by the view, and node values are
                // compared by it as well.
                treeList.CustomDrawNodeCell += treeView.CustomDrawNodeCellEventHandler;
                treeList.NodeCellStyle += treeView.NodeCellStyleHandler;
                treeList.CustomDrawColumnHeader += treeView.CustomDrawColumnHeaderEventHandler;
                treeList.CompareNodeValues += treeView.CompareNodeValuesEventHandler;

                // Printing produces neither a preview nor footers.
                treeList.OptionsPrint.PrintPreview = false;
                treeList.OptionsPrint.PrintReportFooter = false;
                treeList.OptionsPrint.PrintRowFooterSummary = false;
            }

            static private void InitColumnRelated(TreeView<T> treeView, TreeList1 treeList)
            {
                // Column width and column property changes are reported to the view.
                treeList.ColumnWidthChanged += treeView.ColumnWidthChangedEventHandler;
                treeList.ColumnChanged += treeView.ColumnChangedEventHandler;
            }
        }

        /// <summary>
        /// Standard content of a header context menu.
        /// </summary>
        public class StandardHeaderContextMenuContents
        {
            /// <summary>
            /// Determines whether the sub menu-item "AddSwitchFilterModel" should be present.
            /// </summary>
            public bool IncludeAddSwitchFilterModelSubMenuItem { get; set; }
        }

        /// <summary>
        /// Is encapsulation class for concatenation based on linked lists. Uses linked lists for facilitation of joint releasing.
        /// </summary>
        class Sequence
        {
            /// <summary>
            /// Null means the sequence is empty; enumeration then returns an empty enumerable.
            /// </summary>
            torneTec.Common.Foundation.BasicDataStructures.Containers.LinkedList<T> list;
                    
            static public Sequence CreateEmpty()
            {
                return new Sequence();
            }

            /// <summary>
            /// Creates a new Sequence whose list has v as head and this sequence's list as tail.
            /// This sequence is unchanged and its nodes are shared, so several sequences can branch
            /// from one prefix without copying.
            /// </summary>
            public Sequence Prepend(T v)
            {
                Sequence result = new Sequence();
                result.list = new torneTec.Common.Foundation.BasicDataStructures.Containers.LinkedList<T>(v, list);
                return result;
            }

            public IEnumerable<T> GetEnumerable()
            {
                if(list == null)
                    return torneTec.Common.Foundation.BasicDataStructures.Enumerable.EmptyEnumerable<T>.Create();
                
                return list.GetEnumerable();
            }
        }
        
        /// <summary>
        /// Extends <see cref="TreeListNode"/> by corresponding value of a hierarchy element in <typeparamref name="T"/>.
        /// </summary>
        internal partial class TreeNode : TreeListNode
        {
             /// <summary>
             /// One cache slot: the value and the column counter that was current when it was
             /// stored.
             /// </summary>
             struct CacheValue
            {
                internal int CacheCounter;
                internal object Value;
            }
            /// <summary>
            /// Holds one slot per absolute column index. It is allocated lazily on the first
            /// DoCacheValue and is null while nothing is cached.
            /// </summary>
            CacheValue[] m_Cache;
            

            /// <summary>
            /// Appends a new node to <paramref name="owner"/>.
            /// </summary>
            /// <param name="id"></param>
            /// <param name="owner"></param>
            public TreeNode(int id, TreeListNodes owner)
                : base(id, owner)
            {
                Value = constructionParameters;
            }

            static public TreeNode AppendNode (TreeView<T> tree, TreeListNodes tNodes, T v, int id, TreeListNodes owner)
            {
                // The element is placed in the static field just for the span of the append,
                // because the list's CreateCustomNode handler builds the TreeNode and its
                // constructor reads the value from there.
                constructionParameters = v;
                // The node is appended under the parent of the owner collection with null data;
                // its element comes from constructionParameters.
                TreeListNode child = tree.TreeList.AppendNode(null, owner.ParentNode);
                // The field is reset right after the append, so no later node creation picks up
                // this element.
                constructionParameters = default(T);
                TreeNode helper = (TreeNode) child;
              
                bool hasChild;
                //Although C# updates "v" in the "Nodes" collection, "v" is not updated in the 
                //hierarchy element.
                using (tree.GetForestTransaction())
                {
                    // Whether v is a leaf is asked of the unfiltered sequence forest, using the
                    // parent node and v, inside a forest transaction.
                    hasChild = !tree.m_SeqForest.IsLeaf(tree.GetSequenceOriginal((TreeNode)owner.ParentNode, v));
                    helper.InitTreeNode(tree, tNodes, v, hasChild);
                }
              
                return helper;
            }

            /// <summary>
            /// Same as the overload above, except the caller supplies the leaf status, so the
            /// forest is not queried.
            /// </summary>
            static public TreeNode AppendNode(TreeView<T> tree, TreeListNodes tNodes, T v, int id, TreeListNodes owner, bool isLeaf)
            {
                constructionParameters = v;
                TreeListNode child = tree.TreeList.AppendNode(null, owner.ParentNode);
                constructionParameters = default(T);
                TreeNode helper = (TreeNode) child;
              
                helper.InitTreeNode(tree, tNodes, v, !isLeaf);
              
                return helper;
            }

            /// <summary>
            /// (Re-)Sets the cache for <paramref name="col"/> with the value <paramref name="v"/>.
            /// </summary>
            /// <param name="col"></param>
            /// <param name="v"></param>
            public void DoCacheValue(TreeListColumn col, object v)
            {
                TreeView<T> tree = TreeView;
                // While the view disables node caching, nothing is stored and the array is not
                // allocated.
                if(tree.DoNotCacheNodeValues)
                    return;
                if(m_Cache == null)
                    m_Cache = new CacheValue[tree.m_MaxAbsoluteColumnIndex + 1];
                int index = col.AbsoluteIndex;                
                // The slot keeps the column's counter at store time. For example, storing when
                // m_CacheCounters[2] is 5 stays valid until the view raises that counter to 6,
                // which invalidates column 2 on every node at once.
                m_Cache[index].CacheCounter = tree.m_CacheCounters[index];                
                m_Cache[index].Value = v;
            }

            /// <summary>
            /// Clears the cache.
            /// </summary>
            public void ClearCache()
            {
                m_Cache = null;
            }

            /// <summary>
            /// If defined, contains the cached value corresponding to <paramref name="col"/>.
            /// </summary>
            /// <param name="v"></param>
            /// <param name="col"></param>
            /// <returns></returns>
            public bool CachedValue(out object v, TreeListColumn col)
            {
                v = null;
                TreeView<T> tree = TreeView;                
                int index = col.AbsoluteIndex;

                // A missing cache, or an index beyond the array, means a miss. The array is also
                // discarded, so the next DoCacheValue allocates one sized for the current columns.
                if (m_Cache == null || index >= m_Cache.Length)
                {
                    m_Cache = null;
                    return false;
                }
                
                // The counters differ, so the column was invalidated after storing. The stale
                // value is kept but not returned.
                if(tree.m_CacheCounters[index] != m_Cache[index].CacheCounter)
                {
                    //Cache invalid
                    return false;
                }                
                else
                {
                    //Cache valid
                    v = m_Cache[index].Value;
                    return true;
                }
                
            }
        
            /// <summary>
            /// Returns the underlying value of the element in <typeparamref name="T"/> that is encoded by this node.
            /// </summary>
            /// <returns></returns>
            public T OriginalValue
            {
                get
                {
                    TreeView<T> tree = TreeView;

                    // The view's two-way map from nodes to elements is the only store for a node's
                    // element.
                    ExtendedDictionaryBiDir<TreeNode, T> tNO = tree.NodeObjectMap;

                    // Apply looks the node up directly. TryGetOriginalValue checks ContainsKey
                    // first for callers that cannot be sure a mapping exists.
                    T result = tNO.Apply(this);
                    return result;
                }
                set
                {
                    TreeNode thisAsNode = this;
                    // Writing replaces the node's mapping in the view's map, so OriginalValue and
                    // Value read the new element afterwards.
                    TreeView.NodeObjectMap.Set(thisAsNode, value);
                }
            }

            public bool TryGetOriginalValue(out T v)
            {
                TreeView<T> tree = TreeView;

                ExtendedDictionaryBiDir<TreeNode, T> tNO = tree.NodeObjectMap;
                // A node without a mapping yields default(T) and false, not an exception from
                // Apply.
                if(!tNO.ContainsKey(this))
                {
                    v = default(T);
                    return false;
                }
                
                v = tNO.Apply(this);
                return true;
            }


            /// <summary>
            /// Returns the underlying value of the element in <typeparamref name="T"/> that is encoded by this node.
            /// Cares that this value is not masked.
            /// </summary>
            /// <returns></returns>
            public T Value
            {
                get
                {
                    // The stored element is passed through ConvertHierarchyElement on every read.
                    // The setter stores its argument unconverted as the original value.
                    T oV = OriginalValue;
                    TreeView<T> tree = TreeView;
                    return tree.ConvertHierarchyElement(oV);
                }
                set
                {
                   OriginalValue = value;
                }
            }

            /// <summary>
            /// Same as <see cref="Value"/> but the it is checked whether a corresponding value exists and whether it is not masked.
            /// </summary>
            /// <param name="v"></param>
            /// <returns></returns>
            public bool TryGetValue(out T v)
            {
                // Conversion runs only when a mapping exists; on failure, v stays default(T).
                bool success = TryGetOriginalValue(out v);
                if(success)
                {
                    TreeView<T> tree = TreeView;       
                    v = tree.ConvertHierarchyElement(v);
                }
                return success;
            }


            public Pair<int, T> LevelledValue
            {
                get
                {
                    // Pairs the node's depth in the list with its converted value. InitTreeNode
                    // passes this pair to the InitiallyExpanded functor.
                    return new Pair<int, T>(Level, Value);
                }
            }

            /// <summary>
            /// Returns the tree view that uses this node.
            /// </summary>
            public TreeView<T> TreeView
            {
                get
                {
                    // The owner is read from the list's Tag, which Create sets to the view. A node
                    // that is not in any list has no TreeList.
                    return (TreeView<T>) TreeList.Tag;
                }
            }

            /// <summary>
            /// Tells whether this node has children that should be shown when respecting <see cref="TreeView{T}.Filter"/>.
            /// </summary>
            public override bool HasChildren
            {
                // A node that no longer belongs to a list reports no children.
                get 
                {                    
                    if(TreeList == null)
                        return false;
                    bool hasChildren = base.HasChildren;
                    // True for a node marked as having children whose child nodes are not created
                    // yet. Only then, and only with a filter set, is the forest asked whether the
                    // filtered element still has children.
                    bool noHaveChildrenUnfiltered = hasChildren && this.Nodes.Count == 0;
                    TreeView<T> treeView;
                    // While the view frees resources, the forest is not queried and the stored
                    // flag is returned.
                    if(noHaveChildrenUnfiltered && (treeView = TreeView).filterProperty != null && !treeView.freeingResources)
                    {

                        using(treeView.GetForestTransaction())
                        {
                            // Inside a forest transaction, the node's sequence is checked for
                            // being a leaf. For example, an unloaded node whose children are all
                            // filtered out counts as a leaf, so the list shows no expand button
                            // for it.
                            bool isLeaf = treeView.SeqForest.IsLeaf(treeView.GetSequence(this));
                            return !isLeaf;
                        }
                    }
                    else
                        return hasChildren;
                }
                set 
                { 
                    base.HasChildren = value;
                }
            }    

            private void InitTreeNode(TreeView<T> tree, TreeListNodes tNodes, T v, bool hasChildren)
            {
                // Setting HasChildren before the expansion check lets that check see the value
                // just set.
                HasChildren = hasChildren;
                // Nodes whose elements are in the selection read set are created already selected.
                if(tree.SelectionReadSet.IsIn(v))
                {
                    bool tmp = tree.m_ReadingSelection;
                    // m_ReadingSelection is raised while Selected is set, so selection handlers
                    // can tell this is restored selection and not a user change. The previous
                    // value is restored in finally, even if selecting throws.
                    tree.m_ReadingSelection = true;
                    try
                    { 
                       Selected = true;
                    }
                    finally
                    {
                       tree.m_ReadingSelection = tmp;
                    }
                }
                
                Functor<Pair<int, T>, bool> initiallyExpanded = tree.InitiallyExpanded;
                // Expansion is decided only for nodes with children and only when the view
                // supplies an InitiallyExpanded functor. Otherwise the node keeps its default
                // state.
                if(HasChildren && initiallyExpanded != null)
                {                        
                    Pair<int, T> lv = LevelledValue;
                    Expanded = initiallyExpanded(lv);
                }
            }

            /// <summary>
            /// Returns the text of the value in the column <paramref name="columnID"/>, or an empty text if there is no value.
            /// </summary>
            /// <param name="columnID"></param>
            /// <returns></returns>
            public override string GetDisplayText(object columnID)
            {
                // Cells without a value show an empty string; any other value is shown through
                // ToString.
                object cellValue = GetValue(columnID);
                if(cellValue == null)
                    return "";
                return cellValue.ToString();
            }

            /// <summary>
            /// Holds the element for the TreeNode being constructed. It is shared by all trees with
            /// the same T, and it holds a real value only between the set and reset in AppendNode.
            /// </summary>
            static T constructionParameters;
        }        
    }
}
