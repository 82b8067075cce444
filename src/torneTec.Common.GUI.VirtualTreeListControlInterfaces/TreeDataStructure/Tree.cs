using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.ColumnModel;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.Filter;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.MetaModel;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeInfo;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.Utils;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeDataStructure
{
    /// <summary>
    /// The tree engine of the tree list: the items of the model as nodes, shown as a flat list of
    /// rows (the visible nodes under expanded parents, in tree order). A row is found by its index
    /// through the row counts that each node keeps. The children of a lazy item are read on its
    /// first expansion, all others when the tree is built.
    /// </summary>
    public sealed class Tree<T> : IDisposable
    {
        private Node<T> root;
        private Predicate<T> filter;
        private IColumnInfo sortedColumn;
        private SortOrder sortOrder;

        public Tree(ITreeMetaModel<T> model)
        {
            Model = model;
            root = new Node<T>(model.TreeModel.Root, null, 0, true) { IsVisible = model.IsRootVisible, IsExpanded = true };
            LoadChildren(root);
            root.Recount();
        }

        /// <summary>
        /// Rows that were removed below a node: the index of the first one and the rows as they
        /// were, raised after the change.
        /// </summary>
        public event Action<int, IList<INodeInfoEx<T>>> RowsRemoved;

        /// <summary>
        /// Rows that were inserted below a node: the index of the first one and their count.
        /// </summary>
        public event Action<int, int> RowsInserted;

        /// <summary>
        /// The rows changed throughout, as after a new filter.
        /// </summary>
        public event EventHandler RowsReset;

        public event EventHandler SortingChanged;

        /// <summary>
        /// Check states changed beyond the row that was checked (its children and parents).
        /// </summary>
        public event EventHandler CheckStatesChanged;

        public ITreeMetaModel<T> Model { get; }

        /// <summary>
        /// The number of rows.
        /// </summary>
        public int Count => (int)(root?.VisibleNodesCount ?? 0);

        public int SelectedCount => Model.TreeStateModel?.SelectedCount ?? 0;

        /// <summary>
        /// Every visible node in tree order, also those under collapsed parents.
        /// </summary>
        public IEnumerable<INodeInfoEx<T>> All()
        {
            return Walk(false);
        }

        /// <summary>
        /// The visible nodes whose item fulfils the predicate, in tree order, also those under
        /// collapsed parents.
        /// </summary>
        public IEnumerable<INodeInfoEx<T>> FindForward(Predicate<T> predicate)
        {
            return Walk(false).Where(n => predicate(n.Tag));
        }

        /// <summary>
        /// The row at an index, or null outside the rows.
        /// </summary>
        public INodeInfoEx<T> SelectForwardSingleRow(int index)
        {
            if (index < 0 || index >= Count)
            {
                return null;
            }
            var accessors = new List<NodeAccessor<T>> { new NodeAccessor<T>(root, null, 0) };
            var node = root;
            uint remaining = (uint)index;
            while (remaining >= node.CountWithoutChildNodes)
            {
                remaining -= node.CountWithoutChildNodes;
                var children = node.Children;
                for (int i = 0; i < children.Length; i++)
                {
                    if (remaining < children[i].VisibleNodesCount)
                    {
                        accessors.Add(new NodeAccessor<T>(children[i], node, i));
                        node = children[i];
                        break;
                    }
                    remaining -= children[i].VisibleNodesCount;
                }
            }
            accessors.Reverse();
            return CreateInfo(new InnerPath<T>(accessors.ToArray()), index);
        }

        public void SelectAll()
        {
            var stateModel = Model.TreeStateModel;
            if (stateModel != null)
            {
                foreach (var row in Walk(true))
                {
                    stateModel.SetSelected(row.Tag, true);
                }
            }
        }

        public void ClearSelection()
        {
            Model.TreeStateModel?.ClearSelection();
        }

        public void GetSorting(ref IColumnInfo column, ref SortOrder order)
        {
            column = sortedColumn;
            order = sortOrder;
        }

        /// <summary>
        /// Sorts the siblings of every level by a column; no column or <see cref="SortOrder.None"/>
        /// gives the model's order back.
        /// </summary>
        public void SetSorting(IColumnInfo column, SortOrder order)
        {
            sortedColumn = order == SortOrder.None ? null : column;
            sortOrder = sortedColumn == null ? SortOrder.None : order;
            if (root != null)
            {
                SortDeep(root);
            }
            SortingChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Shows only the nodes whose item passes both the chain and the predicate (null lets all
        /// pass), and the parents of those; both null remove the filter.
        /// </summary>
        public void SetFilter(PredicateChain<T> chain, Predicate<T> predicate)
        {
            var chainPredicate = chain == null ? null : FilterBuilder.BuildPredicate(chain);
            filter = chainPredicate == null && predicate == null
                ? null
                : (Predicate<T>)(item => (chainPredicate == null || chainPredicate(item)) && (predicate == null || predicate(item)));
            if (root != null)
            {
                ApplyVisibility(root);
                root.RecountSubtree();
            }
            RowsReset?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            root = null;
            RowsRemoved = null;
            RowsInserted = null;
            RowsReset = null;
            SortingChanged = null;
            CheckStatesChanged = null;
        }

        /// <summary>
        /// Removes all nodes but the root.
        /// </summary>
        internal void Clear()
        {
            if (root != null)
            {
                root.Children = new Node<T>[0];
                root.Recount();
            }
        }

        /// <summary>
        /// Finds the node of a path of items, given from the node up to the root. Null when an
        /// item is not a visible node there.
        /// </summary>
        internal InnerPath<T>? FindNode(IEnumerable<T> pathToNode, IEqualityComparer<T> comparer)
        {
            var items = pathToNode.ToList();
            items.Reverse();
            if (root == null || items.Count == 0 || !comparer.Equals(items[0], root.Item))
            {
                return null;
            }
            var accessors = new List<NodeAccessor<T>> { new NodeAccessor<T>(root, null, 0) };
            var node = root;
            for (int k = 1; k < items.Count; k++)
            {
                var children = node.Children;
                int index = children == null ? -1 : Array.FindIndex(children, c => c.IsVisible && comparer.Equals(c.Item, items[k]));
                if (index < 0)
                {
                    return null;
                }
                accessors.Add(new NodeAccessor<T>(children[index], node, index));
                node = children[index];
            }
            accessors.Reverse();
            return new InnerPath<T>(accessors.ToArray());
        }

        internal void Expand(INodeInfoEx<T> nodeInfo, InnerPath<T> path)
        {
            var node = path.First.Node;
            if (IsAttached(node) && !node.IsExpanded)
            {
                ChangeSubtree(node, () => node.IsExpanded = true, false);
            }
        }

        internal void Collapse(INodeInfoEx<T> nodeInfo, InnerPath<T> path)
        {
            var node = path.First.Node;
            if (IsAttached(node) && !node.IsInternal && node.IsExpanded)
            {
                ChangeSubtree(node, () => node.IsExpanded = false, false);
            }
        }

        /// <summary>
        /// Reads the children of a lazy node from the model and expands it; a node that gets no
        /// visible children stays collapsed.
        /// </summary>
        internal void ExpandLazyNode(INodeInfoEx<T> nodeInfo, InnerPath<T> path)
        {
            var node = path.First.Node;
            if (!IsAttached(node))
            {
                return;
            }
            if (node.Children == null || node.Children.Length == 0)
            {
                LoadChildren(node);
                node.RecountUp();
            }
            if (node.Children.Any(c => c.IsVisible))
            {
                Expand(nodeInfo, path);
            }
        }

        /// <summary>
        /// Expands the node and all nodes below it, reading lazy nodes.
        /// </summary>
        internal void ExpandAll(InnerPath<T> path)
        {
            var node = path.First.Node;
            if (IsAttached(node))
            {
                ChangeSubtree(node, () => ExpandDeep(node), true);
            }
        }

        internal void CollapseAll(InnerPath<T> path)
        {
            var node = path.First.Node;
            if (IsAttached(node))
            {
                ChangeSubtree(node, () => CollapseDeep(node), true);
            }
        }

        /// <summary>
        /// Expands the parents of the node from the root down, so its row is shown.
        /// </summary>
        internal void ExpandToRoot(InnerPath<T> path, bool selectFirstNode)
        {
            var node = path.First.Node;
            if (!IsAttached(node))
            {
                return;
            }
            var parents = new List<Node<T>>();
            for (var parent = node.Parent; parent != null; parent = parent.Parent)
            {
                parents.Insert(0, parent);
            }
            foreach (var parent in parents.Where(p => !p.IsExpanded))
            {
                ChangeSubtree(parent, () => parent.IsExpanded = true, false);
            }
            if (selectFirstNode)
            {
                Model.TreeStateModel?.SetSelected(node.Item, true);
            }
        }

        /// <summary>
        /// Checks or unchecks the node and its loaded children; a parent is checked when all its
        /// children are.
        /// </summary>
        internal void SetCheckState(InnerPath<T> path, bool isChecked)
        {
            var node = path.First.Node;
            if (!IsAttached(node))
            {
                return;
            }
            CheckDeep(node, isChecked);
            for (var parent = node.Parent; parent != null && !parent.IsInternal; parent = parent.Parent)
            {
                parent.IsChecked = parent.Children.All(c => c.IsChecked);
            }
            CheckStatesChanged?.Invoke(this, EventArgs.Empty);
        }

        private void LoadChildren(Node<T> node)
        {
            var treeModel = Model.TreeModel;
            var items = treeModel.GetChildren(node.Item) ?? Enumerable.Empty<T>();
            var children = new List<Node<T>>();
            foreach (var item in items)
            {
                var child = new Node<T>(item, node, children.Count, false)
                {
                    IsChecked = node.IsChecked,
                    IsExpanded = Model.TreeStateModel?.IsExpanded(item) ?? false
                };
                if (!treeModel.IsLazy(item, treeModel.GetNodeType(item)))
                {
                    LoadChildren(child);
                }
                child.IsVisible = IsShown(child);
                child.Recount();
                children.Add(child);
            }
            node.Children = children.ToArray();
            SortChildren(node);
        }

        private bool IsShown(Node<T> node)
        {
            return Model.TreeModel.IsVisible(node.Item)
                   && (filter == null || filter(node.Item) || (node.Children != null && node.Children.Any(c => c.IsVisible)));
        }

        private void ApplyVisibility(Node<T> node)
        {
            if (node.Children != null)
            {
                foreach (var child in node.Children)
                {
                    ApplyVisibility(child);
                }
            }
            if (!node.IsInternal)
            {
                node.IsVisible = IsShown(node);
            }
        }

        private void ExpandDeep(Node<T> node)
        {
            var treeModel = Model.TreeModel;
            if (node.Children == null && treeModel.IsLazy(node.Item, treeModel.GetNodeType(node.Item)))
            {
                LoadChildren(node);
            }
            if (node.Children != null && node.Children.Length > 0)
            {
                node.IsExpanded = true;
                foreach (var child in node.Children)
                {
                    ExpandDeep(child);
                }
            }
        }

        private static void CollapseDeep(Node<T> node)
        {
            node.IsExpanded = node.IsInternal;
            if (node.Children != null)
            {
                foreach (var child in node.Children)
                {
                    CollapseDeep(child);
                }
            }
        }

        private static void CheckDeep(Node<T> node, bool isChecked)
        {
            node.IsChecked = isChecked;
            if (node.Children != null)
            {
                foreach (var child in node.Children)
                {
                    CheckDeep(child, isChecked);
                }
            }
        }

        private void SortDeep(Node<T> node)
        {
            SortChildren(node);
            if (node.Children != null)
            {
                foreach (var child in node.Children)
                {
                    SortDeep(child);
                }
            }
        }

        /// <summary>
        /// Text columns are compared as strings, ignoring case; others through
        /// <see cref="BasePropertyComparer{T}"/>. Equal values keep the model's order.
        /// </summary>
        private void SortChildren(Node<T> node)
        {
            var children = node.Children;
            if (children == null || children.Length < 2)
            {
                return;
            }
            if (sortedColumn == null)
            {
                Array.Sort(children, (x, y) => x.OriginalIndex.CompareTo(y.OriginalIndex));
            }
            else if (sortedColumn.PropertyType == typeof(string))
            {
                var column = sortedColumn;
                int direction = sortOrder == SortOrder.Descending ? -1 : 1;
                var rows = children.Select(c => new FastStringRow<T>(c, column.GetValue(c.Item) as string)).ToArray();
                Sorter.HybridQuickSort(rows, 0, rows.Length - 1, (x, y) =>
                {
                    int result = direction * string.Compare(x.Value, y.Value, StringComparison.CurrentCultureIgnoreCase);
                    return result != 0 ? result : x.Item.OriginalIndex.CompareTo(y.Item.OriginalIndex);
                });
                for (int i = 0; i < rows.Length; i++)
                {
                    children[i] = rows[i].Item;
                }
            }
            else
            {
                var comparer = new BasePropertyComparer<T>(sortedColumn, sortOrder);
                var rows = children.Select(c => new SortRow<T>(c, comparer, comparer.GetValue(c.Item))).ToArray();
                Sorter.HybridQuickSort(rows, 0, rows.Length - 1, new SortRowNodeItemComparer<T>().Compare);
                for (int i = 0; i < rows.Length; i++)
                {
                    children[i] = rows[i].Item;
                }
            }
        }

        /// <summary>
        /// Runs a change of the node's subtree and reports its rows: those shown before as
        /// removed, those shown after as inserted. Nothing is reported for a node without a row
        /// under expanded parents.
        /// </summary>
        private void ChangeSubtree(Node<T> node, Action change, bool deep)
        {
            bool shown = IsRowReachable(node);
            int first = 0;
            List<INodeInfoEx<T>> oldRows = null;
            if (shown)
            {
                first = unchecked((int)(PathOf(node).GetNodeIndex() + 1));
                int oldCount = (int)(node.VisibleNodesCount - node.CountWithoutChildNodes);
                if (RowsRemoved != null && oldCount > 0)
                {
                    oldRows = Enumerable.Range(first, oldCount).Select(SelectForwardSingleRow).ToList();
                }
            }
            change();
            if (deep)
            {
                node.RecountSubtree();
            }
            node.RecountUp();
            if (shown)
            {
                if (oldRows != null)
                {
                    RowsRemoved?.Invoke(first, oldRows);
                }
                int newCount = (int)(node.VisibleNodesCount - node.CountWithoutChildNodes);
                if (newCount > 0)
                {
                    RowsInserted?.Invoke(first, newCount);
                }
            }
        }

        private static bool IsRowReachable(Node<T> node)
        {
            if (!node.IsVisible && !node.IsInternal)
            {
                return false;
            }
            for (var parent = node.Parent; parent != null; parent = parent.Parent)
            {
                if ((!parent.IsVisible && !parent.IsInternal) || !parent.IsExpanded)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// False for a node of a disposed or cleared tree, or one whose parent dropped it.
        /// </summary>
        private bool IsAttached(Node<T> node)
        {
            var current = node;
            for (; current.Parent != null; current = current.Parent)
            {
                if (current.Parent.Children == null || Array.IndexOf(current.Parent.Children, current) < 0)
                {
                    return false;
                }
            }
            return root != null && current == root;
        }

        private static InnerPath<T> PathOf(Node<T> node)
        {
            var accessors = new List<NodeAccessor<T>>();
            for (var current = node; current != null; current = current.Parent)
            {
                int index = current.Parent == null ? 0 : Array.IndexOf(current.Parent.Children, current);
                accessors.Add(new NodeAccessor<T>(current, current.Parent, index));
            }
            return new InnerPath<T>(accessors.ToArray());
        }

        private NodeInfo<T> CreateInfo(InnerPath<T> path, int index = -1)
        {
            return new NodeInfo<T>(this, path, null, (uint)(path.NodeAccessors.Length - 1), index);
        }

        /// <summary>
        /// The visible nodes in tree order; with rowsOnly, only those under expanded parents.
        /// </summary>
        private IEnumerable<INodeInfoEx<T>> Walk(bool rowsOnly)
        {
            if (root == null)
            {
                yield break;
            }
            var accessors = new List<NodeAccessor<T>> { new NodeAccessor<T>(root, null, 0) };
            var positions = new Stack<int>();
            if (root.IsVisible)
            {
                yield return CreateInfo(Reversed(accessors));
            }
            positions.Push(0);
            while (positions.Count > 0)
            {
                var node = accessors[accessors.Count - 1].Node;
                int i = positions.Pop();
                var children = node.Children;
                if (children == null || i >= children.Length || (rowsOnly && !node.IsExpanded))
                {
                    accessors.RemoveAt(accessors.Count - 1);
                    continue;
                }
                positions.Push(i + 1);
                var child = children[i];
                if (child.IsVisible)
                {
                    accessors.Add(new NodeAccessor<T>(child, node, i));
                    yield return CreateInfo(Reversed(accessors));
                    positions.Push(0);
                }
            }
        }

        private static InnerPath<T> Reversed(List<NodeAccessor<T>> rootFirst)
        {
            var array = rootFirst.ToArray();
            Array.Reverse(array);
            return new InnerPath<T>(array);
        }
    }
}
