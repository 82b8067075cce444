/*
 * Adds expand/collapse traversal and context-menu builders to the tree view. The recursive
 * ExpandCollapse overloads walk a node and its children, bounded by an absolute level limit
 * (maxDepth) and a relative depth budget (maxRelDepth) that shrinks by one per level, and stop
 * early once an optional terminate functor returns true. The overloads that take many nodes wrap
 * the walk in Begin/End brackets on TreeList, closed in finally blocks. Each menu builder creates
 * a GeneralMenuItem whose work runs only on click or when its submenu opens, then hands it to
 * MenuHelper.AddMenuItem. Most public overloads only forward defaults: maxDepth 200, maxRelDepth
 * int.MaxValue, showIfNoSelection false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIDataStructures;
using torneTec.Common.Foundation.GUIDataStructures.Menus;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Misc;

namespace torneTec.Common.TreeView
{


    public partial class TreeView<T> : TreeViewBase, IHierarchyVisualization<T>, IColumnVisualization<T>, IIconHierarchyVisualization<T>, ISelectionVisualization<T>, ISelectionProvider<T>, IDrawDropOnDescriptionTarget<T>, IHelpFunctorSupporter, IDebug
    {

        #region Methods


        /// <summary>
        /// Returns true only when the terminate functor fired; false means the subtree was finished
        /// or skipped. With maxRelDepth 2, tN gets depth 2 and its children get 1, so both are set;
        /// grandchildren get 0 and are left alone. A node whose Level exceeds maxDepth is skipped
        /// along with its whole subtree.
        /// </summary>
        private bool ExpandCollapse(TreeNode tN, Functor<Pair<int, T>, bool> expanded, int maxDepth, int maxRelDepth, Functor<bool> checkTerminateFunctor = null)
        {
            // Any exception while evaluating the guard, including reading Level, makes the node
            // count as skipped instead of propagating.
            try
            {
                if (tN == null || tN.Level > maxDepth || maxRelDepth <= 0) return false;
            }
            catch
            {
                return false;
            }

            // Checked before the node is touched, so a fired functor leaves this node unchanged.
            if (checkTerminateFunctor != null && checkTerminateFunctor.Invoke()) return true;

            // The functor receives the node's (level, value) pair, so callers can choose per node,
            // for example opening only levels below 3.
            tN.Expanded = expanded(new Pair<int, T>(tN.Level, tN.Value));
            foreach (TreeNode tNC in tN.Nodes)
            {
                bool tmp = ExpandCollapse(tNC, expanded, maxDepth, maxRelDepth - 1, checkTerminateFunctor);
                // Checking again after each child stops the remaining siblings too, and the
                // returned true unwinds through every ancestor.
                if (tmp || (checkTerminateFunctor != null && checkTerminateFunctor.Invoke()))
                {
                    return true;
                }
            }
            return false;
        }
        #region IHierarchyVisualization

        #region IHierarchyVisualizationParameters


        /// <summary>
        /// A null functor is replaced by one yielding null, so the Invoke calls below need no null
        /// checks.
        /// </summary>
        public void AddFillDownToMenu(object menu, string dynEnv, Functor<IEnumerable<T>> nodes, EventArgs e)
        {
            if (nodes == null) { nodes = new Functor<IEnumerable<T>>(() => null); }
            IType ct;
            object cv;
            // The three-state answer decides the item: IsFalse adds nothing, IsTrue adds it
            // enabled, and any other state adds it disabled. ct and cv describe the value that the
            // caption shows.
            Bool3 isSetColumnValuesFromFocusCellPossible = IsSetColumnValuesFromFocusCellPossible(nodes.Invoke(), out ct, out cv);
            if (isSetColumnValuesFromFocusCellPossible.IsFalse) return;

            GeneralMenuItem fillDownButton = new GeneralMenuItem("Fill Down", staticEnv, dynEnv, new object[] { new ToStringWrapper<object>(cv, RepositoryItemHelper.ConvertToString(ct, cv)) }, null);
            // nodes is invoked again at click time, so the fill acts on the nodes current at that
            // moment, not those used at 64.
            fillDownButton.Click += (b, c) => { SetColumnValuesFromFocusCell(nodes.Invoke()); };
            fillDownButton.Enabled = isSetColumnValuesFromFocusCellPossible.IsTrue;
            MenuHelper.AddMenuItem(menu, fillDownButton);
        }

        /// <summary>
        /// The relevant nodes come from GetRelevantColumnAndHierarchySequence, not from
        /// nodesFunctor. No item is added when there is no sequence or the value type lists no
        /// Values.
        /// </summary>
        public void AddFillWithOneOfToMenu(object menu, string dynEnv, Functor<IEnumerable<T>> nodesFunctor, EventArgs e, int maxNumberOfValues = 15)
        {
            if (nodesFunctor == null) { nodesFunctor = new Functor<IEnumerable<T>>(() => null); }

            IEnumerable<T> relevantNodes;
            IHierarchyAndColumnSequenceOfOneNode<T> cHS = GetRelevantColumnAndHierarchySequence(out relevantNodes); if (cHS == null) return;

            T node = CompareEnumerables.AccessIndex<T>(relevantNodes, 0);

            IType vType = cHS.ValueType(relevantNodes);
            IEnumerable<object> values = vType?.Values; if (values == null) return;


            object currentValue = cHS.HierarchyValue(relevantNodes);

            // The type's comparer is passed on to OnlyNonEmptyValues together with the current
            // value.
            IEqualityComparer eC = (IEqualityComparer)vType.EqualityComparer;

            // Unlike AddFillDownToMenu, the nodes are taken once here, when the menu is built.
            IEnumerable<T> nodes = nodesFunctor.Invoke();

            // The submenu entries are built only when it opens, from values captured at build
            // time; at most maxNumberOfValues is passed along.
            GeneralMenuItem fillWithSelectedMenuItem = new GeneralMenuItem("Fill with one of", staticEnv, dynEnv) { DropDownItemsFunctor = (cM) => { OnlyNonEmptyValues(cM, dynEnv, maxNumberOfValues, values, currentValue, eC, cHS, nodes); } };
            MenuHelper.AddMenuItem(menu, fillWithSelectedMenuItem);
        }
        #endregion
        #endregion
        #region ISelectionVisualization

        #region ISelectionVisualizationParameters


        /// <summary>
        /// Unwraps nested ViewControllerEventArgs through OriginalEventArgs until a MouseEventArgs
        /// supplies the location. Any other argument type yields (0,0).
        /// </summary>
        public Point PointFromEventArgs(EventArgs e)
        {
            ViewControllerEventArgs eA = e as ViewControllerEventArgs; if (eA != null) { return PointFromEventArgs(eA.OriginalEventArgs); }
            MouseEventArgs meA = e as MouseEventArgs; if (meA != null) return meA.Location;
            return new Point(0, 0);
        }
        /// <summary>
        /// Queries the "ColumnBase" entry at the point. Returns null for other argument types or
        /// when the result is not an IColumn&lt;T&gt;.
        /// </summary>
        public IColumn<T> ColumnFromEventArgs(EventArgs e)
        {
            ViewControllerEventArgs eA = e as ViewControllerEventArgs;if (eA == null) return null;
            return eA.Info.Query("AtPoint", "ColumnBase") as IColumn<T>;
        }

        /// <summary>
        /// Same as ColumnFromEventArgs but queries "Column". AddClearColumnFiltersMenuItem uses
        /// this one to match against filtered columns.
        /// </summary>
        private IColumn<T> ColumnFromEventArgsInternal(EventArgs e)
        {
            ViewControllerEventArgs eA = e as ViewControllerEventArgs; if (eA == null) return null;
            return eA.Info.Query("AtPoint", "Column") as IColumn<T>;
        }

        /// <summary>
        /// Adds nothing without a setter, a ColumnFilterImageProperty with a getter, or a column
        /// under the event. Column and point are captured now and handed to the setter on click.
        /// </summary>
        public void AddSetColumnFilterMenuItem(object menu, string dynEnv, ViewControllerEventArgs eA, VoidFunctor<IColumn<T>, System.Drawing.Point> setter)
        {
            if (setter == null) return;
            ;IProperty<IColumn<T>, System.Drawing.Image> fp = ColumnFilterImageProperty; if (fp == null) return;
            if (fp.GetterFunction == null) return;
            ;IColumn<T> column = this.ColumnFromEventArgs(eA); if (column == null) return;
            System.Drawing.Point pt = this.PointFromEventArgs(eA);

            GeneralMenuItem setColumnFilterM = new GeneralMenuItem("Set Column Filter", staticEnv, dynEnv);
            setColumnFilterM.Click += (b, c) => { setter(column, pt); };
            // A column without a caption gets a disabled item.
            setColumnFilterM.Enabled = column != null && column.Caption != null;
            MenuHelper.AddMenuItem(menu, setColumnFilterM);
        }

        /// <summary>
        /// Scans the filter property's PreSet for columns whose getter returns non-null, and keeps
        /// only the clicked column if it is among them. The per-column item is offered only when a
        /// column lies under the point. The clear-all item is always added.
        /// </summary>
        public void AddClearColumnFiltersMenuItem(object menu, string dynEnv, ViewControllerEventArgs eA, IndependentColumnFilterBase<T> independentColumnFilters)
        {
            if (independentColumnFilters == null) return;
            IProperty<IColumn<T>, object> fp = independentColumnFilters.ColumnFilterProperty;
            IFunction<IColumn<T>, object> filterFunction = fp.GetterFunction; IFunction<Pair<IColumn<T>, object>, bool> setterFunction = fp.SetterFunction;
            if (filterFunction == null || setterFunction == null) return;
            IEnumerable<IColumn<T>> columns = filterFunction.PreSet; if (columns == null) return;
            IColumn<T> thisColumn = this.ColumnFromEventArgsInternal(eA);
            List<IColumn<T>> thisFilteredColumn = new List<IColumn<T>>();
            bool isFiltered = false;
            foreach (IColumn<T> c in columns.Where(c => filterFunction.Apply(c) != null))
            {
                if (c.Equals(thisColumn))
                {
                    thisFilteredColumn.Add(c);
                    isFiltered = true;
                }
            }

            if (thisColumn != null)
            {
                GeneralMenuItem clearColumnFiltersM = new GeneralMenuItem("Clear Column Filter", staticEnv, dynEnv) { Enabled = isFiltered };
                clearColumnFiltersM.Click += (b1, c1) =>
                {
                    // Maps each kept column to a (column, null) pair, which the setter then
                    // applies.
                    FunctorApplyEnumerable<IColumn<T>, Pair<IColumn<T>, object>> tmp = new FunctorApplyEnumerable<IColumn<T>, Pair<IColumn<T>, object>>((Functor<IColumn<T>, Pair<IColumn<T>, object>>)(col => new Pair<IColumn<T>, object>(col, null)), thisFilteredColumn);
                    // The results are iterated and discarded; iterating is the only thing that
                    // walks the returned sequence.
                    foreach (bool b2 in setterFunction.Apply(tmp))
                    {
                    }
                };
                MenuHelper.AddMenuItem(menu, clearColumnFiltersM);
            }

            // Enabled from HasFilters as it stands when the menu is built.
            GeneralMenuItem clearAllColumnFiltersM = new GeneralMenuItem("Clear All Column Filters", staticEnv, dynEnv) { Enabled = independentColumnFilters.HasFilters };
            clearAllColumnFiltersM.Click += (b, c) => { independentColumnFilters.Clear(); };
            MenuHelper.AddMenuItem(menu, clearAllColumnFiltersM);
        }

        /// <summary>
        /// Adds one item for each FilterMode value the supportedFunctor accepts.
        /// </summary>
        public void AddSwitchFilterModeMenuItems(object menu, string dynEnv, ViewControllerEventArgs eA, IndependentColumnFilterBase.FilterMode currentValue, VoidFunctor<IndependentColumnFilterBase.FilterMode> setter, Functor<IndependentColumnFilterBase.FilterMode, bool> supportedFunctor)
        {
            foreach (Object o in typeof(IndependentColumnFilterBase.FilterMode).GetEnumValues())
            {
                // fM is declared inside the loop, so each click lambda captures its own mode.
                IndependentColumnFilterBase.FilterMode fM = (IndependentColumnFilterBase.FilterMode)o;
                if (supportedFunctor.Invoke(fM))
                {
                    GeneralMenuItem switchFilterModeMenuItem = new GeneralMenuItem(o.ToString(), "TreeView.SwitchFilterModeMenuItems", dynEnv);
                    switchFilterModeMenuItem.Click += (b, c) => { setter.Invoke(fM); };
                    // Compares against currentValue captured at build time, so the check mark
                    // reflects the mode when the menu was created.
                    switchFilterModeMenuItem.CheckedFunctor = (() => currentValue == fM);
                    MenuHelper.AddMenuItem(menu, switchFilterModeMenuItem);
                }
            }
        }
        /// <summary>
        /// Counts the supported modes first; with c below 2, for example only one supported mode,
        /// no submenu is added.
        /// </summary>
        public void AddSwitchFilterModelSubMenuItem(object menu, string dynEnv, ViewControllerEventArgs eA, IndependentColumnFilterBase.FilterMode currentValue, VoidFunctor<IndependentColumnFilterBase.FilterMode> setter, Functor<IndependentColumnFilterBase.FilterMode, bool> supportedFunctor)
        {
            if (setter == null) return;
            int c = 0;
            foreach (Object o in typeof(IndependentColumnFilterBase.FilterMode).GetEnumValues())
            {
                IndependentColumnFilterBase.FilterMode fM = (IndependentColumnFilterBase.FilterMode)o;
                if (supportedFunctor.Invoke(fM)) c++;
            }
            if (c < 2) return;

            // The submenu's items are produced by AddSwitchFilterModeMenuItems only when it opens.
            GeneralMenuItem switchFilterModelSubMenuItem = new GeneralMenuItem("Filter Mode", "TreeView.SwitchFilterModeSubMenu", dynEnv) { DropDownItemsFunctor = (cM) => { AddSwitchFilterModeMenuItems(cM, dynEnv, eA, currentValue, setter, supportedFunctor); } };
            MenuHelper.AddMenuItem(menu, switchFilterModelSubMenuItem);
        }

        public void AddRefreshToMenu(object menu, string dynEnv)
        {
            GeneralMenuItem refreshM = new GeneralMenuItem("Refresh", staticEnv, dynEnv);
            refreshM.Click += (b, c) => { RefreshCompletely(); };
            refreshM.Enabled = true;
            MenuHelper.AddMenuItem(menu, refreshM);
        }
        /// <summary>
        /// Passes long.MaxValue as maxVisits.
        /// </summary>
        public void AddShowSelectedToMenu(object menu, string dynEnv, Functor<T, IEnumerable<T>> hintFunctor)
        {
            AddShowSelectedToMenu(menu, dynEnv, hintFunctor, long.MaxValue);
        }
        /// <summary>
        /// On click, walks from Root to expand toward every selected item, with maxVisits and the
        /// click time passed on to ExpandNodes. The item is enabled from the selection count when
        /// the menu is built.
        /// </summary>
        public void AddShowSelectedToMenu(object menu, string dynEnv, Functor<T, IEnumerable<T>> hintFunctor, long maxVisits)
        {
            GeneralMenuItem showSelectedM = new GeneralMenuItem("Show Selected Items", staticEnv, dynEnv);
            showSelectedM.Click += (b, c) =>
            {
                DateTime start = DateTime.Now;

                // Each selection entry is cast to T; an empty selection ends the click before any
                // update bracket opens.
                T[] selectedNodes = SelectionReadSet.Set.Select(s => (T)s).ToArray();
                if (selectedNodes == null || selectedNodes.Length == 0) return;

                // Updates, sorting and selection notifications are suspended for the walk, then
                // resumed in reverse order at 236-238.
                TreeList.BeginUpdate();
                TreeList.BeginSort();
                BeginSelectionUpdate();

                CheckRegister cR = new CheckRegister(RelationRole.Backward);

                DereferenceFixpoint.DereferenceDelegate dD;
                dD = c2 =>
                {
                    // The delegate's answer is exactly ExpandNodes' result for the element it is
                    // given.
                    if (ExpandNodes(c2, selectedNodes, start, hintFunctor, maxVisits)) return true;

                    return false;
                };
                // Root is the only start element; the CheckRegister built with
                // RelationRole.Backward is passed along with the delegate.
                DereferenceFixpoint.Fixpoint(new T[] { Root }, cR, dD);

                EndSelectionUpdate();
                TreeList.EndSort();
                TreeList.EndUpdate();
            };
            showSelectedM.Enabled = this.SelectionReadSet.Count > 0;
            MenuHelper.AddMenuItem(menu, showSelectedM);
        }

        public void ExpandCollapse(TreeListNode tN, bool expanded)
        {
            // Uses maxDepth 200. Since that differs from int.MaxValue, the ExpandAll shortcut at
            // 272 is not taken from here.
            ExpandCollapse(tN, expanded, 200);
        }

        public void ExpandCollapse(TreeListNode tN, bool expanded, int maxDepth)
        {
            ExpandCollapse(tN, expanded, maxDepth, int.MaxValue);
        }

        /// <summary>
        /// Same guards and early-stop rules as the TreeNode version, but each call brackets updates
        /// on the node's own TreeList. Each recursive call opens its own nested bracket on that
        /// same TreeList. The finally block closes it on every return, including the early ones.
        /// </summary>
        public bool ExpandCollapse(TreeListNode tN, bool expanded, int maxDepth, int maxRelDepth, Functor<bool> checkTerminateFunctor = null)
        {
            try
            {
                if (tN == null || tN.Level > maxDepth || maxRelDepth <= 0) return false;
            }
            catch
            {
                return false;
            }

            TreeList t = tN.TreeList;
            try
            {
                t.BeginUpdate();
                t.BeginUnboundLoad();
                t.BeginSort();

                // Only the top call can take this path: children receive maxRelDepth - 1, which is
                // never int.MaxValue.
                if (expanded && maxRelDepth == int.MaxValue && maxDepth == int.MaxValue)
                {
                    // only expand all if its current depth will not be exceeded and it has no relative limit
                    tN.ExpandAll();
                    // Returns before the terminate functor is consulted, so ExpandAll runs in
                    // full.
                    return false;
                }

                // Checked after the bracket opened, so the finally still closes it.
                if (checkTerminateFunctor != null && checkTerminateFunctor.Invoke()) return true;

                tN.Expanded = expanded;
                foreach (TreeListNode tNC in tN.Nodes)
                {
                    // With maxRelDepth 1, children get 0 and return false at once, so only tN
                    // changes.
                    bool tmp = ExpandCollapse(tNC, expanded, maxDepth, maxRelDepth - 1, checkTerminateFunctor);
                    if (tmp || (checkTerminateFunctor != null && checkTerminateFunctor.Invoke()))
                    {
                        return true;
                    }
                }
                return false;
            }
            finally
            {
                t.EndSort();
                t.EndUnboundLoad();
                t.EndUpdate();
            }
        }

        /// <summary>
        /// Acts on the whole TreeList, ignoring depth limits and terminate functors.
        /// </summary>
        public void ExpandAll()
        {
            TreeList.ExpandAll();
        }

        public void CollapseAll()
        {
            TreeList.CollapseAll();
        }

        /// <summary>
        /// Forwards with no relative limit; the termination result is dropped.
        /// </summary>
        public void ExpandCollapse<R>(IEnumerable<R> nodes, bool expanded, int maxDepth, Functor<bool> checkTerminateFunctor = null)
        {
            ExpandCollapse(nodes, expanded, maxDepth, int.MaxValue, checkTerminateFunctor);
        }

        /// <summary>
        /// Opens all four brackets once for the whole batch, then handles each node in order.
        /// Returns true as soon as one node's walk reports termination, leaving the remaining nodes
        /// unvisited.
        /// </summary>
        public bool ExpandCollapse<R>(IEnumerable<R> nodes, bool expanded, int maxDepth, int maxRelDepth, Functor<bool> checkTerminateFunctor = null)
        {
            try
            {
                TreeList.BeginUpdate();
                TreeList.BeginUnboundLoad();
                TreeList.BeginSort();
                BeginExpandCollapseUpdate();

                foreach (R r in nodes)
                {
                    // Items that are not TreeNode arrive as null and are skipped by the null
                    // guard.
                    TreeNode tN = r as TreeNode;
                    if (ExpandCollapse(tN, expanded, maxDepth, maxRelDepth, checkTerminateFunctor)) return true;
                }
            }
            finally
            {
                // Runs in finally, closing in reverse order of opening, even after the early
                // return at 327.
                EndExpandCollapseUpdate();
                TreeList.EndSort();
                TreeList.EndUnboundLoad();
                TreeList.EndUpdate();
            }
            return false;
        }
        /// <summary>
        /// Like the overload above, but each node's state comes from the per-(level, value) functor
        /// through the private recursion at 30.
        /// </summary>
        public bool ExpandCollapse<R>(IEnumerable<R> nodes, Functor<Pair<int, T>, bool> expanded, int maxDepth, int maxRelDepth = int.MaxValue, Functor<bool> checkTerminateFunctor = null)
        {
            try
            {
                TreeList.BeginUpdate();
                TreeList.BeginUnboundLoad();
                TreeList.BeginSort();
                BeginExpandCollapseUpdate();
                foreach (R r in nodes)
                {
                    TreeNode tN = r as TreeNode;
                    // Termination of any node's walk ends the batch; the finally below still runs.
                    if (ExpandCollapse(tN, expanded, maxDepth, maxRelDepth, checkTerminateFunctor)) return true;
                }
            }
            finally
            {
                EndExpandCollapseUpdate();
                TreeList.EndSort();
                TreeList.EndUnboundLoad();
                TreeList.EndUpdate();
            }
            return false;
        }

        public void AddExpandCollapseSubtreeMenuItem<R>(object menu, string text, string staticEnv, string dynEnv, ViewControllerEventArgs eA, IEnumerable<R> nodes, bool expanded, int maxDepth, Functor<bool> checkTerminateFunctor = null)
        {
            // Forwards with showIfNoSelection false.
            AddExpandCollapseSubtreeMenuItem(menu, text, staticEnv, dynEnv, eA, nodes, expanded, maxDepth, false, checkTerminateFunctor);
        }

        public void AddExpandCollapseSubtreeMenuItem<R>(object menu, string text, string staticEnv, string dynEnv, ViewControllerEventArgs eA, IEnumerable<R> nodes, bool expanded, int maxDepth, bool showIfNoSelection, Functor<bool> checkTerminateFunctor = null)
        {
            // Forwards with no relative depth limit.
            AddExpandCollapseSubtreeMenuItem(menu, text, staticEnv, dynEnv, eA, nodes, expanded, maxDepth, int.MaxValue, showIfNoSelection, checkTerminateFunctor);
        }

        public void AddExpandSubtreeMenuItem<R>(object menu, string dynEnv, ViewControllerEventArgs eA, IEnumerable<R> nodes, Functor<bool> checkTerminateFunctor = null)
        {
            // Uses the label "Expand", the fixed environment "torneTec.Common.TreeView", and
            // maxDepth 200.
            AddExpandCollapseSubtreeMenuItem(menu, "Expand", "torneTec.Common.TreeView", dynEnv, eA, nodes, true, 200, checkTerminateFunctor);
        }

        public void AddExpandSubtreeMenuItem<R>(object menu, string dynEnv, ViewControllerEventArgs eA, IEnumerable<R> nodes, int maxDepth, Functor<bool> checkTerminateFunctor = null)
        {
            // Forwards with showIfNoSelection false.
            AddExpandSubtreeMenuItem(menu, dynEnv, eA, nodes, maxDepth, false, checkTerminateFunctor);
        }

        public void AddExpandSubtreeMenuItem<R>(object menu, string dynEnv, ViewControllerEventArgs eA, IEnumerable<R> nodes, int maxDepth, bool showIfNoSelection, Functor<bool> checkTerminateFunctor = null)
        {
            // Forwards with maxRelDepth int.MaxValue.
            AddExpandSubtreeMenuItem(menu, dynEnv, eA, nodes, maxDepth, int.MaxValue, showIfNoSelection, checkTerminateFunctor);
        }

        public void AddExpandSubtreeMenuItem<R>(object menu, string dynEnv, ViewControllerEventArgs eA, IEnumerable<R> nodes, int maxDepth, int maxRelDepth, bool showIfNoSelection, Functor<bool> checkTerminateFunctor = null)
        {
            // Expand variant with every limit given explicitly.
            AddExpandCollapseSubtreeMenuItem(menu, "Expand", "torneTec.Common.TreeView", dynEnv, eA, nodes, true, maxDepth, maxRelDepth, showIfNoSelection, checkTerminateFunctor);
        }


        public void AddCollapseSubtreeMenuItem<R>(object menu, string dynEnv, ViewControllerEventArgs eA, IEnumerable<R> nodes, Functor<bool> checkTerminateFunctor = null)
        {
            // Collapse counterpart of 375, with maxDepth 200.
            AddExpandCollapseSubtreeMenuItem(menu, "Collapse", "torneTec.Common.TreeView", dynEnv, eA, nodes, false, 200, checkTerminateFunctor);
        }

        public void AddCollapseSubtreeMenuItem<R>(object menu, string dynEnv, ViewControllerEventArgs eA, IEnumerable<R> nodes, int maxDepth)
        {
            // This chain takes no terminate functor; the next overload passes null.
            AddCollapseSubtreeMenuItem(menu, dynEnv, eA, nodes, maxDepth, false);
        }

        public void AddCollapseSubtreeMenuItem<R>(object menu, string dynEnv, ViewControllerEventArgs eA, IEnumerable<R> nodes, int maxDepth, bool showIfNoSelection)
        {
            // Forwards with no relative limit and a null terminate functor.
            AddCollapseSubtreeMenuItem(menu, dynEnv, eA, nodes, maxDepth, int.MaxValue, showIfNoSelection, null);
        }

        public void AddCollapseSubtreeMenuItem<R>(object menu, string dynEnv, ViewControllerEventArgs eA, IEnumerable<R> nodes, int maxDepth, int maxRelDepth, bool showIfNoSelection, Functor<bool> checkTerminateFunctor = null)
        {
            // Collapse variant with every limit given explicitly.
            AddExpandCollapseSubtreeMenuItem(menu, "Collapse", "torneTec.Common.TreeView", dynEnv, eA, nodes, false, maxDepth, maxRelDepth, showIfNoSelection, checkTerminateFunctor);
        }
        #endregion
        #endregion
        #endregion
    }
}
