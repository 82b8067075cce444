/*
 * Builds context-menu entries for a tree list view: expand/collapse of subtrees, sorting, fixing
 * columns, best fit, column chooser, hierarchy-path actions, XML and CSV export, and print
 * preview. Each public method first checks whether its entry applies and returns without adding
 * anything if not. Otherwise it creates a menu item whose Click lambda captures the values
 * gathered at build time and acts on the tree later. MenuHelper.AddMenuItem then attaches the item
 * to the menu. Enabled state is either fixed once through Enabled or supplied as an EnabledFunctor
 * delegate. Export handlers run inside GetForestTransaction and report exceptions through
 * MessageHandlingInstance.Info instead of rethrowing them.
 */
#region Type Import
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.GUIDataStructures;
using torneTec.Common.Foundation.BasicDataStructures;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Containers;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;


using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using System.Drawing;

using torneTec.Common.Foundation.GraphAlgorithms;

using DevExpress.Utils.Menu;
using torneTec.Common.Foundation.GUIDataStructures.Menus;
#endregion
#region Additional Usings
using System.Xml;

using DevExpress.Utils;






using System.IO;

using DevExpress.XtraPrinting;
#endregion

namespace torneTec.Common.TreeView
{
    public partial class TreeView<T>
    {
		#region Methods which can be called from the interface
		/// <summary>
		/// </summary>
		/// <typeparam name="R">Instances of TreeNode, TT</typeparam>
		/// <param name="menu">Instance of DXSubMenuItem or ToolStripDropDown</param>
		/// <param name="text"></param>
		/// <param name="staticEnv">With respect to this staticEnv only the
		/// actually staticEnv parameter of AddExportSubtreeMenuItem may be
		/// changed (subsequently)</param>
		/// <param name="dynEnv"></param>
		/// <param name="eA"></param>
		/// <param name="nodes"></param>
		/// <param name="expanded"></param>
		/// <param name="maxDepth"></param>		 
		/// <param name="maxRelDepth"></param>
		/// <param name="showIfNoSelection"></param>
		/// <param name="checkTerminateFunctor"></param>
		public void AddExpandCollapseSubtreeMenuItem<R>(object menu, string text, string staticEnv, string dynEnv, 
			ViewControllerEventArgs eA, IEnumerable<R> nodes,
			bool expanded, int maxDepth, int maxRelDepth, bool showIfNoSelection, Functor<bool> checkTerminateFunctor = null)
        {
            // With no nodes passed, the method falls back to the single node that RelevantTreeNode
            // derives from the event args.
            if (nodes == null)
            {
                // The double cast through object lets the returned value be used as R, so R has to
                // fit the runtime type it returns or the cast throws InvalidCastException.
                R relevant = (R) (object) RelevantTreeNode(eA);
                if (relevant != null)
                    nodes = new List<R> { relevant };
            }
            // With showIfNoSelection, a missing or empty set is replaced by the TreeList's root
            // nodes and the label gets " All" appended, e.g. "Expand" becomes "Expand All".
            if (showIfNoSelection && 
                (nodes == null || nodes.HasAtMostCountValues(0)))
            {
                nodes = WrapTypelessEnumerable<R>.Create(TreeList.Nodes);
                text = text + " All";
            }
            // Nothing to act on, so no item is added.
            if (nodes == null || !(nodes.HasAtLeastCountValues(1)))
                return;
            // Only entries that cast to TreeNode and have children are kept; entries that are not
            // TreeNode are dropped. If none remain, no item is added.
            List<R> hasChildren = new List<R>();
            foreach (R r in nodes)
            {
                TreeNode tN = (r as TreeNode);
                if (tN != null && tN.HasChildren)
                    hasChildren.Add(r);
            }
            if (hasChildren.Count == 0)
                return;
            // The Click lambda captures this variable, so a later click works on the filtered list
            // built here, not on a selection read again at click time.
            nodes = hasChildren;
            GeneralMenuItem mI = new GeneralMenuItem(text, staticEnv, dynEnv);
            mI.Click += (o1, e1) =>
            {
                // A true result from ExpandCollapse is reported as an explicit termination, with
                // the direction and both depth limits as message arguments. checkTerminateFunctor
                // is passed through so it can be consulted during the run.
                bool terminated = ExpandCollapse(nodes, expanded, maxDepth, maxRelDepth, checkTerminateFunctor);
                if (terminated)
                {
                    IMessageHandling mH = MessageHandlingInstance;
                    mH.Info("ExpandCollapseOperationWasExplicitlyTerminated", new Pair<string, object>[]{
                        MessageHandlingHelper.Arg(mH, "Expanded", expanded),
                        MessageHandlingHelper.Arg(mH, "MaxDepth", maxDepth),
                        MessageHandlingHelper.Arg(mH, "MaxRelDepth", maxRelDepth)
                    });
                }
            };
            MenuHelper.AddMenuItem(menu, mI);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="menu">Instance of DXSubMenuItem or ToolStripDropDown</param>
        /// <param name="dynEnv"></param>
        public void AddApplyOriginalSortingToMenu(
            object menu, string dynEnv)
        {
            // Apply Original Order
            if (!IsSortedByColumn())
                return;
            // Uses the class-level staticEnv rather than a parameter. The item is only offered
            // while a column sort is active, and a click restores the order through
            // ApplyOriginalOrder.
            GeneralMenuItem mI = new GeneralMenuItem("Apply Original Order", TreeView<T>.staticEnv, dynEnv);
            mI.Click += (o1, e1) =>
            {
                ApplyOriginalOrder();
            };
            MenuHelper.AddMenuItem(menu, mI);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="menu">Instance of DXSubMenuItem or ToolStripDropDown</param>
        /// <param name="text"></param>
        /// <param name="staticEnv"></param>
        /// <param name="dynEnv"></param>
        /// <param name="f"></param>
        /// <param name="eF"></param>
        /// <returns></returns>
        public virtual object AddMenuItem(object menu, string text, string staticEnv, string dynEnv, 
            EventHandler f, Functor<bool> eF)
        {
            // For a DXPopupMenu the item is built directly as a DXMenuItem with the localized
            // text, and eF is evaluated once here to set Enabled. For any other menu, a
            // GeneralMenuItem keeps eF as its EnabledFunctor. The return value is whichever item
            // was created.
            var dXPopMenu = menu as DXPopupMenu;
            if (dXPopMenu != null)
            {
                string s = Localization.LocalizeDefault
                    (text, staticEnv, dynEnv);
                DXMenuItem mI = new DXMenuItem(s, f)
                {
                    Enabled = eF()
                };
                dXPopMenu.Items.Add(mI);
                return mI;
            }
            else
            {
                GeneralMenuItem mI = new GeneralMenuItem(text, staticEnv, dynEnv);
                mI.Click += f;
                mI.EnabledFunctor = eF;
                MenuHelper.AddMenuItem(menu, mI);
                return mI;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="menu">Instance of DXSubMenuItem or ToolStripDropDown</param>
        /// <param name="dynEnv"></param>
        /// <param name="col"></param>
        /// <param name="fix"></param>
        /// <returns></returns>
        public DXMenuItem AddFixColumnToMenu(object menu, string dynEnv,
            TreeListColumn col,
            FixedStyle fix)
        {
            // The label follows the FixedStyle; any other style leaves it empty.
            string result = "";
            switch (fix)
            {
                case FixedStyle.Left:
                    result = "Fix Left";
                    break;
                case FixedStyle.None:
                    result = "Unfix";
                    break;
                case FixedStyle.Right:
                    result = "Fix Right";
                    break;
            }
            // The as-cast yields null when the menu was not a DXPopupMenu, because AddMenuItem
            // then returns a GeneralMenuItem. The item is enabled only while the column is not
            // already fixed that way.
            return AddMenuItem(menu, result, 
                "TreeView.AddFixColumnToMenu", dynEnv, (o1, e1) =>
                {
                    col.Fixed = fix;
                }, () => col.Fixed != fix) as DXMenuItem;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="menu">Instance of DXSubMenuItem or ToolStripDropDown</param>
        /// <param name="dynEnv"></param>
        /// <param name="f"></param>
        public void AddFixColumnToMenu(object menu, string dynEnv, Functor<TreeListColumn> f)
        {
            // The column comes from f at call time. Nothing is added without a functor or a
            // column, or when the tree has at most one column.
            if (f == null)
                return;
            TreeListColumn tLC = f();
            if (tLC == null)
                return;
            if (TreeList.Columns.Count <= 1)
                return;

            {
                // The items are added in the order Left, Right, None, and only the first gets
                // BeginGroup, so a separator precedes the group. For menus that are not
                // DXPopupMenu, i is null and no group start is set.
                DXMenuItem i = AddFixColumnToMenu(menu, dynEnv, tLC, FixedStyle.Left);
                AddFixColumnToMenu(menu, dynEnv, tLC, FixedStyle.Right);
                AddFixColumnToMenu(menu, dynEnv, tLC, FixedStyle.None);
                if (i != null)
                    i.BeginGroup = true;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="menu">Instance of DXSubMenuItem or ToolStripDropDown</param>
        /// <param name="dynEnv"></param>
        /// <param name="col"></param>
        public void AddFixColumnMenuItems(
            object menu, string dynEnv, IColumn<T> col)
        {
            // Offers the same three choices as AddFixColumnToMenu, always as GeneralMenuItem, for
            // a column given as IColumn<T>. A null column from GetTreeListColumn is skipped inside
            // AddFixColumnMenuItem.
            if (TreeList.Columns.Count <= 1)
                return;
            TreeListColumn tLC = GetTreeListColumn(col);
            AddFixColumnMenuItem(menu, dynEnv,tLC, FixedStyle.Left);
            AddFixColumnMenuItem(menu, dynEnv, tLC, FixedStyle.Right);
            AddFixColumnMenuItem(menu, dynEnv, tLC, FixedStyle.None);
        }

        /// <summary>
        /// Builds one fix option. Its EnabledFunctor compares the column's Fixed value at the
        /// moment it is evaluated, so the option greys out once that style is applied.
        /// </summary>
        private void AddFixColumnMenuItem(object menu, string dynEnv, TreeListColumn col, FixedStyle fix)
        {
            if (col == null)
                return;

            string result = "";
            switch (fix)
            {
                case FixedStyle.Left:
                    result = "Fix Left";
                    break;
                case FixedStyle.None:
                    result = "Unfix";
                    break;
                case FixedStyle.Right:
                    result = "Fix Right";
                    break;
            }
            GeneralMenuItem result1 = new GeneralMenuItem(result, "TreeView.AddFixColumnMenuItem", dynEnv);
            result1.Click += (o1, e1) =>
            {
                col.Fixed = fix;
            };
            result1.EnabledFunctor = () => col.Fixed != fix;
            MenuHelper.AddMenuItem(menu, result1);
        }
        /// <summary>
        /// </summary>
        /// <param name="menu">Instance of DXSubMenuItem or ToolStripDropDown</param>
        /// <param name="staticEnv"></param>
        /// <param name="dynEnv"></param>
        /// <param name="text"></param>
        /// <param name="nodes"></param>
        /// <param name="apply"></param>
        /// <param name="visibility"></param>
        /// <param name="shortcut"></param>
        /// <returns></returns>
        public GeneralMenuItem AddUseHierarchyMenuItem(
            object menu, string staticEnv, string dynEnv, string text, IEnumerable<T> nodes, 
            VoidFunctor<IEnumerable<IEnumerable<T>>> apply, 
            Functor<IEnumerable<IEnumerable<T>>, Bool3> visibility, 
            Keys shortcut)
        {
            // Without apply, nothing is added and null is returned. A null nodes falls back to
            // SelectionReadSet, and a null visibility means always shown and enabled.
            if (apply == null)
                return null;
            if(nodes==null)
                nodes = SelectionReadSet;
            if (visibility == null)
                visibility = (path1) => Bool3.True;
            // A value may be represented by several tree nodes, and each one yields its own
            // branch. The branch is built by following ParentTreeNode until null, so it runs from
            // the node up to the root; e.g. node C under B under root A gives [C, B, A].
            List<IEnumerable<T>> branches = new List<IEnumerable<T>>();
            foreach (var node in nodes)
            {
				IEnumerable<object> treeNodes = RepresentingTreeNodes<object>(node);
				foreach(object treeNode in treeNodes)
				{
					List<T> branch = new List<T>();
					for (object tN = treeNode; tN != null; tN = ParentTreeNode(tN))
						branch.Add(RepresentedValue(tN));
					branches.Add(branch);
				}
            }
            // visibility is three-valued: False hides the item and returns null, True enables it,
            // and any other value shows it disabled. The branches are computed once here and
            // captured for the click.
            if (visibility(branches).IsFalse)
                return null;
            GeneralMenuItem mI = new GeneralMenuItem(text, staticEnv, dynEnv);
            mI.Enabled = visibility(branches).IsTrue;
            mI.Click += (o1, e1) =>
            {
                apply(branches);
            };
            // A shortcut of 0 (Keys.None) leaves ShortcutKeys unset.
            if(shortcut != 0)
                mI.ShortcutKeys = shortcut;
            MenuHelper.AddMenuItem(menu,mI);
            return mI;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="menu">Instance of DXSubMenuItem or ToolStripDropDown</param>
        /// <param name="text"></param>
        /// <param name="dynEnv"></param>
        /// <param name="topName"></param>
        /// <param name="writerFunctor"></param>
        public void AddExportToXMLMenuItem(
            object menu, string text, string dynEnv, string topName,
            Functor<XmlWriter> writerFunctor)
        {
            // Nothing is added without a writer factory, a forest, or visible columns. Forest and
            // columns are captured now, at build time.
            if (writerFunctor == null)
                return;
            ISeqForest<T> sF = SeqForest;
            if (sF == null)
                return;
            var columns = GetVisibleColumns();
            if (columns==null)
                return;
            GeneralMenuItem mI = new GeneralMenuItem("Export to XML",
                "TreeView.AddExportToXMLMenuItem", dynEnv);
            mI.Click += (o1, e1) =>
            {
                // A new writer is requested on each click, and a null writer cancels the export.
                XmlWriter xmlW = writerFunctor();
                if (xmlW == null)
                    return;
                // The export runs inside a forest transaction that ends with the using block. Any
                // exception is shown as an info message and swallowed, so the Close call below
                // runs after both success and failure.
                try
                {
                    using (GetForestTransaction())
                        Algorithms.ExportToXML(topName, sF, 
                            columns, null, ElementEqualityComparer, xmlW);
                }
                catch (Exception ex)
                {
                    IMessageHandling mH = MessageHandlingInstance;
                    mH.Info("AddExportToXMLMenuItem1", new Pair<string, object>[]{
                        MessageHandlingHelper.Arg(mH, "Exception", ex)
                    });
                }
                xmlW.Close();
            };
            MenuHelper.AddMenuItem(menu, mI);
        }
		/// <summary>
		/// 
		/// </summary>
		/// <param name="menu">Instance of DXSubMenuItem or ToolStripDropDown</param>
		/// <param name="text"></param>
		/// <param name="dynEnv"></param>
		/// <param name="writerFunctor"></param>
		[Obsolete("Use method where argument writerFunctor is of type Functor<Pair<VoidFunctor<int, IEnumerable<T>, bool>, VoidFunctor>>")]
        public void AddExportToCSVMenuItem(
            object menu, string text, string dynEnv,
            Functor<Pair<VoidFunctor<int, T, bool>, VoidFunctor>> writerFunctor)
        {
            // Writer pair for this overload: First receives single values of T together with an
            // int and a bool, and Second is a closing callback.
            if (writerFunctor == null)
                return;
            ISeqForest<T> sF = SeqForest;
            if (sF == null)
                return;
            if (writerFunctor == null)
                return;
            GeneralMenuItem mI = new GeneralMenuItem("Export to CSV",
                "TreeView.AddExportToXMLMenuItem", dynEnv);
            mI.Click += (o1, e1) =>
            {
                // The pair is fetched per click. A null pair or a null First returns before the
                // try block, so Second is not called in that case.
                Pair<VoidFunctor<int, T, bool>, VoidFunctor>
                    writer = writerFunctor();
                if (writer == null)
                    return;
                VoidFunctor<int, T, bool> valueWriter = writer.First;
                if (valueWriter == null)
                    return;
                try
                {
                    using (GetForestTransaction())
                        Algorithms.ExportToCSV(
                              sF, valueWriter, ElementEqualityComparer);                                
                }
                catch (Exception ex)
                {
                    IMessageHandling mH = MessageHandlingInstance;
                    mH.Info("AddExportToCSVMenuItem1", new Pair<string, object>[]{
                        MessageHandlingHelper.Arg(mH, "Exception", ex)
                    });
                }
                finally
                {
                    // Second runs in finally, after a successful or a failed export alike.
                    if (writer.Second != null)
                        writer.Second();
                }
            };
            MenuHelper.AddMenuItem(menu, mI);
        }  
		/// <summary>
		/// 
		/// </summary>
		/// <param name="menu">Instance of DXSubMenuItem or ToolStripDropDown</param>
		/// <param name="text"></param>
		/// <param name="dynEnv"></param>
		/// <param name="writerFunctor"></param>
		public void AddExportToCSVMenuItem(
            object menu, string text, string dynEnv,
            Functor<Pair<VoidFunctor<int, IEnumerable<T>, bool>, VoidFunctor>> writerFunctor)
        {
            // This overload's First receives a sequence of values per call instead of a single
            // value; otherwise the checks and the closing call through Second match the obsolete
            // overload.
            if (writerFunctor == null)
                return;
            ISeqForest<T> sF = SeqForest;
            if (sF == null)
                return;
            if (writerFunctor == null)
                return;
            GeneralMenuItem mI = new GeneralMenuItem("Export to CSV",
                "TreeView.AddExportToXMLMenuItem", dynEnv);
            mI.Click += (o1, e1) =>
            {
                Pair<VoidFunctor<int, IEnumerable<T>, bool>, VoidFunctor>
                    writer = writerFunctor();
                if (writer == null)
                    return;
                VoidFunctor<int, IEnumerable<T>, bool> multipleValueWriter = writer.First;
                if (multipleValueWriter == null)
                    return;
                try
                {
                    using (GetForestTransaction())
                    {
                        // The export starts from a null linked list passed through
                        // LinkedListHelper to sF.Children, with an empty Set built on
                        // ElementEqualityComparer and a starting argument of 0.
                        Set<T> seen = new Set<T>(ElementEqualityComparer);
                        torneTec.Common.Foundation.BasicDataStructures.Containers.LinkedList<T> special = null;
                        Algorithms.ExportToCSV(special, sF.Children(LinkedListHelper.GetEnumerable(special)), seen, 0, sF, multipleValueWriter);                                
                    }
                }
                catch (Exception ex)
                {
                    IMessageHandling mH = MessageHandlingInstance;
                    mH.Info("AddExportToCSVMenuItem1", new Pair<string, object>[]{
                        MessageHandlingHelper.Arg(mH, "Exception", ex)
                    });
                }
                finally
                {
                    if (writer.Second != null)
                        writer.Second();
                }
            };
            MenuHelper.AddMenuItem(menu, mI);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="menu">Instance of DXSubMenuItem or ToolStripDropDown</param>
        /// <param name="text"></param>
        /// <param name="dynEnv"></param>
        public void AddPrintMenuItem(
            object menu, string text, string dynEnv)
        {
            // Nothing is added when the TreeList reports printing as unavailable.
            if(!TreeList.IsPrintingAvailable)
                return;
            GeneralMenuItem mI = new GeneralMenuItem(text, 
                "TreeView.GetAddPrintMenuDocumentedCommand", dynEnv);
            mI.Click += (o1, e1) =>
            {
                // Each click builds a new ComponentPrinterDynamic for the current TreeList,
                // creates its document and shows the preview in the tree list's look and feel.
                TreeList1 treeList1 = TreeList;
                ComponentPrinterDynamic cP = new 
                   ComponentPrinterDynamic(treeList1);
                cP.CreateDocument();
                cP.ShowPreview(treeList1.LookAndFeel);
            };
            MenuHelper.AddMenuItem(menu, mI);
        }
		/// <summary>
		/// Adds menu item that allows to sort a column.
		/// 
		/// </summary>
		/// <param name="menu">Instance of DXSubMenuItem or ToolStripDropDown.</param>
		/// <param name="dynEnv"></param>
		/// <param name="column"></param>
		public void AddSortMenuItems(
            object menu, string dynEnv, IColumn<T> column)
        {
            // The three sort items are added only when the column maps to a TreeListColumn.
            TreeListColumn tLC = GetTreeListColumn(column);
            if (tLC != null)
            {
                AddSortMenuItem(menu, SortOrder.Ascending, dynEnv, tLC);
                AddSortMenuItem(menu, SortOrder.Descending, dynEnv, tLC);
                AddSortMenuItem(menu, SortOrder.None, dynEnv, tLC);
            }
            // "Apply Original Order" is considered when the column is unknown, the column is
            // unsorted, or more than one column is sorted. AddApplyOriginalSortingToMenu still
            // adds it only while some column sort is active.
            if(tLC == null || tLC.SortOrder == SortOrder.None || TreeList.SortedColumnCount > 1)
                AddApplyOriginalSortingToMenu(menu, dynEnv);
        }
        private void AddSortMenuItem(object menu, SortOrder sortOrder,
            string dynEnv, TreeListColumn tLC)
        {
            // Columns that disallow sorting get no sort items.
            if(!tLC.OptionsColumn.AllowSort)
                return;
            string s = "Sort Ascending";
            IEnumerable<object> iEN = EmptyEnumerable<object>.Create();
            Image img = null;
            // The lambda captures img, which the switch below assigns, so it sets the final image
            // when invoked. Clear Sorting keeps null.
            var mI1 = new VoidFunctor<GeneralMenuItem>(
                    gMI1 => { gMI1.Image = img; });
            switch (sortOrder)
            {
                case SortOrder.Ascending:
                    s = "Sort Ascending";
                    img = TreeListMenuImages.Column.Images[1];
                    break;
                case SortOrder.Descending:
                    s = "Sort Descending";
                    img = TreeListMenuImages.Column.Images[2];
                    break;
                case SortOrder.None:
                    s = "Clear Sorting";
                    break;
            }
            GeneralMenuItem mI = new GeneralMenuItem(s,
                "TreeView.AddSortMenuItem", dynEnv, iEN, mI1);
            // After the new order is set, if no column sort remains (e.g. after Clear Sorting),
            // the original order is restored.
            mI.Click += (o1, e1) =>
            {
                tLC.SortOrder = sortOrder;
                if (!IsSortedByColumn())
                    ApplyOriginalOrder();
            };
            // The item is enabled only while the column's current order differs from this item's
            // order.
            mI.EnabledFunctor = () => tLC.SortOrder != sortOrder;
            MenuHelper.AddMenuItem(menu, mI);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="menu">Instance of DXSubMenuItem or ToolStripDropDown</param>
        /// <param name="dynEnv"></param>
        /// <param name="column"></param>
        public void AddBestFitMenuItems(
            object menu, string dynEnv, IColumn<T> column)
        {
            // Each item checks its own conditions, so either one, both or neither may be added.
            AddBestFitColumnMenuItem(
                menu, dynEnv, column);
            AddBestFitAllColumnsMenuItem(
                menu, dynEnv);
        }
        private void AddBestFitColumnMenuItem(object menu,
            string dynEnv, IColumn<T> column)
        {
            // Skipped when the column is unknown, has a fixed width, or is the only column while
            // ColumnAutoWidth is on.
            TreeListColumn tLC = GetTreeListColumn(column);
            if (tLC == null)
                return;
            if (!IsColumnAdjustable(tLC))
                return;
            if (TreeList.Columns.Count <= 1 && ColumnAutoWidth)
                return;
            IEnumerable<object> iEN = EmptyEnumerable<object>.Create();
            Image img = 
                TreeListMenuImages.Column.Images[6];
            GeneralMenuItem mI = new GeneralMenuItem("Best Fit",
                "TreeView.AddBestFitColumnMenuItem", dynEnv, iEN,
                new VoidFunctor<GeneralMenuItem>(
                    gMI1 => { gMI1.Image = img; })
                );
            // Enabled unless auto width is on and at most one column is visible.
            mI.Enabled = !ColumnAutoWidth || TreeList.VisibleColumns.Count > 1;
            mI.Click += (o1, e1) =>
            {
                tLC.BestFit();
            };
            MenuHelper.AddMenuItem(menu, mI);
        }
        /// <summary>
        /// A column counts as adjustable when its width is not fixed.
        /// </summary>
        private bool IsColumnAdjustable(TreeListColumn tLC)
        {
            return !tLC.OptionsColumn.FixedWidth;
        }
		/// <summary>
		/// 
		/// </summary>
		/// <param name="menu">Instance of DXSubMenuItem or ToolStripDropDown</param>
		/// <param name="dynEnv"></param>
		private void AddBestFitAllColumnsMenuItem(
            object menu, string dynEnv)
        {
            // Needs at least two columns, then counts adjustable columns (count) and visible
            // adjustable ones (countVis).
            TreeListColumnCollection tLCs = TreeList.Columns;
            if (tLCs.Count <= 1)
                return;
            {
                int countVis = 0;
                int count = 0;
                foreach (TreeListColumn tLC in tLCs)
                {
                    if (IsColumnAdjustable(tLC))
                    {
                        if (tLC.Visible)
                            countVis++;
                        count++;
                    }
                }
                // With no adjustable column, or only one while auto width is on, nothing is added.
                if (count < 1)
                    return;
                if (ColumnAutoWidth && count <= 1)
                    return;
                GeneralMenuItem mI = new GeneralMenuItem(
                    "Best Fit All Columns",
                    "TreeView.AddBestFitAllColumnsMenuItem", dynEnv);
                // && binds before ||. E.g. auto width on with 2 visible adjustable columns enables
                // the item; auto width off with 1 visible enables it; auto width on with 1 visible
                // disables it.
                mI.Enabled = countVis > 1 || !ColumnAutoWidth && countVis > 0;
                mI.Click += (o1, e1) =>
                {
                    TreeList.BestFitColumns();
                };
                MenuHelper.AddMenuItem(menu, mI);
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="menu">Instance of DXSubMenuItem or ToolStripDropDown</param>
        /// <param name="dynEnv"></param>
        public void AddColumnChooserMenuItem(
            object menu, string dynEnv)
        {
            // Needs at least two columns, at least one of which may move to the customization
            // form.
            TreeListColumnCollection tLCs = TreeList.Columns;
            if (tLCs.Count <= 1)
                return;
            {
                bool canMove = false;
                // The loop stops at the first column allowing the move.
                foreach (TreeListColumn tLC in tLCs)
                {
                    canMove |= tLC.OptionsColumn.AllowMoveToCustomizationForm;
                    if (canMove)
                        break;
                }
                if (!canMove)
                    return;
                IEnumerable<object> iEN = EmptyEnumerable<object>.Create();
                Image img = 
                    TreeListMenuImages.Column.Images[5];
                GeneralMenuItem mI = new GeneralMenuItem(
                    "Column Chooser",
                    "TreeView.AddColumnChooserMenuItem", dynEnv, iEN,
                    new VoidFunctor<GeneralMenuItem>(
                        gMI1 => { gMI1.Image = img; })
                    );
                mI.Click += (o1, e1) =>
                {
                    // A click opens the TreeList's column customization form.
                    TreeList.ColumnsCustomization();
                };
                MenuHelper.AddMenuItem(menu, mI);
            }
        }
        #endregion
    }
}
