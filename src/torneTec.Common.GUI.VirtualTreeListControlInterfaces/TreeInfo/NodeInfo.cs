using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Linq;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeDataStructure;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.Utils;
using System.ComponentModel;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeInfo
{
    /// <summary>
    /// Provides information about a <see cref="Control"/> tree node,
    /// </summary>
    [DebuggerDisplay("Data = {Tag}")]
    public class NodeInfo<T> : INodeInfoEx<T>, INodeInfo, INotifyPropertyChanged
    {
        /// <summary>
        /// The path stores the node first; the entries after it are its parent nodes, read further
        /// on as parents.
        /// </summary>
        private readonly InnerPath<T> path;
        private readonly Tree<T> tree;
        private bool isEditable;
        private bool isGrayedOut;
        private int index;

        /// <summary>
        /// Returns a list with all items between the top node and this node
        /// </summary>
        public List<T> GetPath()
        {
            // The list starts at this node and ends at the root end of the path, which is the
            // reverse of the order named in the summary.
            var list = new List<T> { Node.Item };
            for (int i = 1; i < path.NodeAccessors.Length; i++)
            {
                list.Add(path.NodeAccessors[i].Node.Item);
            }
            return list;
        }

        /// <summary>
        /// index -1 means nothing is cached, so Index computes the value from the path on every
        /// read.
        /// </summary>
        internal NodeInfo(Tree<T> tree, InnerPath<T> pathToNode, NodeAccessor<T>[] nodeAccessors, uint level, int index = -1)
        {
            this.tree = tree;
            this.path = pathToNode;
            this.Level = level;
            this.index = index;
            // With nodeAccessors given, the node comes from its first entry instead of the path.
            this.Node = (nodeAccessors == null) ? path.First.Node : nodeAccessors[0].Node;
        }

        internal NodeInfo(Tree<T> tree, InnerPath<T> pathToNode, uint level)
            : this(tree, pathToNode, null, level)
        {
        }

        /// <summary>
        /// Gets/sets an editable text for this tree node.
        /// </summary>
        /// <value>The text.</value>
        public string EditText { get; set; }

        /// <summary>
        /// Gets a count of direct children of this node.
        /// </summary>
        /// <value>Количество.</value>
        public int ChildCount
        {
            get
            {
                int result = 0;
                // Counts visible children and also descends into visible expanded children, so the
                // total is every visible row under this node.
                CalculateChildCount(Node, ref result, false);
                return result;
            }
        }

        /// <summary>
        /// Converts to an <see cref="ObjectInfo{T}"/>
        /// </summary>
        /// <returns></returns>
        public object ToObjectInfo()
        {
            return new ObjectInfo<T>(Tag);
        }

        /// <summary>
        /// Return the number of children this node has.
        /// </summary>
        /// <returns>The number of children as an int</returns>
        public int GetChildrenCount()
        {
            // Asks the data model, so the count may include children that are not loaded or not
            // visible in the tree.
            return tree.Model.TreeModel.GetChildrenCount(Tag);
        }

        /// <summary>
        /// Gets the updated index.
        /// </summary>
        /// <param name="pathToNode">The path to node.</param>
        /// <returns></returns>
        public int GetUpdatedIndex(List<T> pathToNode = null)
        {
            if (pathToNode == null)
            {
                pathToNode = GetPath();
            }

            // The path is matched by each item's own Equals.
            var innerPath = tree.FindNode(pathToNode, new ObjectEqualityComparer<T>());
            if (innerPath != null)
            {
                var indx = innerPath.Value.GetNodeIndex();
                // An index at or past the row count is reported as -1, the same as a node that was
                // not found.
                if ((long)indx < tree.Count)
                {
                    return Convert.ToInt32(indx);
                }
            }
            return -1;
        }

        /// <summary>
        /// Gets a count of all children recursively of this node.
        /// </summary>
        /// <value>Количество.</value>
        public int ChildCountRecursive
        {
            get
            {
                int result = 0;
                CalculateChildCount(Node, ref result, true);
                return result;
            }
        }

        private void CalculateChildCount(INodeEx<T> subNode, ref int count, bool getAll)
        {
            if (subNode.Children != null)
            {
                // Only visible children add to the count, on both paths.
                count += subNode.Children.Count(n => n.IsVisible);
                if (!getAll)
                {
                    foreach (var treeNode in subNode.Children)
                    {
                        if (treeNode.IsVisible)
                        {
                            if (treeNode.IsExpanded)
                            {
                                CalculateChildCount(treeNode, ref count, false);
                            }
                        }
                    }
                }
                else
                {
                    // The recursive count descends into every child, including hidden ones, while
                    // counting only their visible children.
                    foreach (var treeNode in subNode.Children)
                    {
                        CalculateChildCount(treeNode, ref count, true);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true, if this node is an internal node, or if it is a <see cref="Control.Lazy"/> node.
        /// </summary>
        /// <value><c>true</c> if this instance has childs; otherwise, <c>false</c>.</value>
        public bool HasChilds
        {
            get
            {
                // With no visible children loaded, the answer depends on the model saying the node
                // is lazy, so the expander is still shown.
                if (Node.Children == null || !Node.Children.Any(n => n.IsVisible))
                {
                    return IsLazy;//is actually INodeInfo's tag a lazy node?
                }
                return true;
            }
        }

        /// <summary>
        /// Returns true, if this node is an internal node, which is actually collapsed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has collapsed childs; otherwise, <c>false</c>.
        /// </value>
        public bool HasCollapsedChilds => HasExpandedNodes(Node, false);

        /// <summary>
        /// Returns true, if this node is an internal node, which is actually expanded.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has expanded childs; otherwise, <c>false</c>.
        /// </value>
        public bool HasExpandedChilds => HasExpandedNodes(Node, true);


        //---------------------------
        //	property IsChecked of class NodeInfo

        /// <summary>
        /// Gets or sets a value indicating whether this instance is checked.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is checked; otherwise, <c>false</c>.
        /// </value>
        public bool IsChecked
        {
            get
            {
                // When a state model is present it holds the check state; otherwise the node keeps
                // its own flag.
                if (tree.Model.TreeStateModel != null)
                {
                    return tree.Model.TreeStateModel.IsChecked(this.Node.Item);
                }
                return Node.IsChecked;
            }
            set
            {
                if (tree.Model.TreeStateModel != null)
                {
                    tree.Model.TreeStateModel.SetChecked(this.Node.Item, value);
                }
                else
                {
                    tree.SetCheckState(path, value);
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this this item is editable.
        /// </summary>
        /// <value>The text.</value>
        public bool IsEditable
        {
            get
            {
                return isEditable;
            }
            set
            {
                isEditable = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has childs loaded.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has childs loaded; otherwise, <c>false</c>.
        /// </value>
        public bool HasChildrenLoaded => Node.Children != null && Node.Children.Length != 0;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is expanded.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is expanded; otherwise, <c>false</c>.
        /// </value>
        public bool IsExpanded
        {
            get
            {
                return Node.IsExpanded;
            }
            set
            {
                if (value)
                {
                    // A lazy node whose children are not loaded goes through the lazy-expand path,
                    // which can load children first.
                    if (IsLazy && !this.HasChildrenLoaded)
                    {
                        tree.ExpandLazyNode(this, this.path);                        
                    }
                    else
                    {
                        tree.Expand(this, this.path);
                    }
                }
                else
                {
                    tree.Collapse(this, this.path);
                }
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is grayed out.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is grayed out; otherwise, <c>false</c>.
        /// </value>
        public bool IsGrayedOut
        {
            get
            {
                return isGrayedOut;
            }
            set
            {
                isGrayedOut = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Returns true if this tree node can be reached directly from the view.
        /// That means that all parents nodes all have been expanded, otherwise not.
        /// </summary>
        public bool IsReachable
        {
            get
            {
                bool innerActionResult;
                try
                {
                    // Any exception while searching is treated as not reachable, not passed to the
                    // caller.
                    innerActionResult = (tree.FindNode(this.path.NodeAccessors.Where(c => c.Node != null).Select(c => c.Node.Item), new ObjectEqualityComparer<T>()) != null);
                }
                catch (Exception)
                {
                    innerActionResult = false;
                }
                if (innerActionResult)
                {
                    // if all parent nodes are expanded and the node has a parent, it is reachable comparable to Ctrl+Right
                    if (path.NodeAccessors.Skip(1).All(ac => (ac.Node.IsInternal || ac.Node.CountWithoutChildNodes > 0) && ac.Node.IsExpanded))
                    {
                        return (this.Node.CountWithoutChildNodes != 0);
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="Control"/> is selected.
        /// </summary>
        /// <value><c>true</c> if selected; otherwise, <c>false</c>.</value>
        public bool IsSelected
        {
            get
            {
                // Unlike IsChecked, there is no fallback here, so a null TreeStateModel throws.
                return tree.Model.TreeStateModel.IsSelected(Node.Item);
            }
            set
            {
                tree.Model.TreeStateModel.SetSelected(Node.Item, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is a lazy node.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is lazy node; otherwise, <c>false</c>.
        /// </value>
        public bool IsLazy => tree.Model.TreeModel.IsLazy(Tag, tree.Model.TreeModel.GetNodeType(Tag));

        /// <summary>
        ///  Gets the level.
        /// </summary>
        public uint Level { get; }

        /// <summary>
        /// Gets the (cached) row index of this node if is it reachable.
        /// Note: If a node is reachable can be tested by using <see cref="IsReachable"/>
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public uint Index
        {
            get
            {
                // Without a cached value the index is computed from the path on every read;
                // RefreshIndex stores a value.
                if (index == -1)
                {
                    return path.GetNodeIndex();
                }

                return (uint)index;
            }

            private set
            {
                // Index values above int.MaxValue would wrap negative and read back as "not
                // cached".
                index = (int)value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets the tag object
        /// </summary>
        public T Tag => Node.Item;

        private INodeEx<T> Node { get; }

        /// <summary>
        /// Collapses all children nodes of this NodeInfo recursive.
        /// </summary>
        public void CollapseAll()
        {
            tree.CollapseAll(this.path);
            OnPropertyChanged(nameof(IsExpanded));
        }

        //------------------------
        //	method Equals of NodeInfo

        /// <summary>
        /// Compares the specified object to the instance.
        /// </summary>
        /// <param name="obj">The object to compare to the instance.</param>
        /// <returns>true if the parameter references the instance; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            if (obj is NodeInfo<T> objectInfo)
            {
                return Tag.Equals(objectInfo.Tag);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Expands all children nodes of this NodeInfo recursive.
        /// </summary>
        public void ExpandAll()
        {
            tree.ExpandAll(this.path);
            OnPropertyChanged(nameof(IsExpanded));
        }

        /// <summary>
        /// Expands all parent nodes of this node so that this <see cref="NodeInfo{T}"/> becomes rachable.
        /// </summary>
        public void ExpandPath(bool selectFirstNode = false)
        {
            tree.ExpandToRoot(path, selectFirstNode);
        }

        /// <summary>
        /// Gets the first parent <see cref="NodeInfo{T}"/>, which is expanded and reachable.
        /// Thanks to the last (non-strict) condition level, count and childCount might not consecutive.
        /// </summary>
        /// <remarks>See <seealso cref="TreeList.CurrentNodeChanged"/></remarks>
        public INodeInfoEx<T> GetFirstReachableParent()
        {
            // Parents are collected starting from the first one that is expanded and has content;
            // any after it are added even if collapsed.
            List<NodeAccessor<T>> accessors = new List<NodeAccessor<T>>();
            bool allParentsExpandedAndComplete = false;
            // Each parent skipped before that point lowers the level by one more, so the result's
            // level follows how many entries were dropped.
            uint testLevel = this.Level - 1;
            foreach (var treeNode in path.NodeAccessors.Skip(1))
            {
                if ((treeNode.Node.IsInternal || treeNode.Node.CountWithoutChildNodes > 0) && treeNode.Node.IsExpanded)
                {
                    allParentsExpandedAndComplete = true;
                }
                if (allParentsExpandedAndComplete)
                {
                    accessors.Add(treeNode);
                }
                else
                {
                    testLevel--;
                }
            }
            if (allParentsExpandedAndComplete)
            {
                InnerPath<T> innerPath = new InnerPath<T>((from c in accessors select c).ToArray());
                var parentNode = new NodeInfo<T>(this.tree, innerPath, testLevel);
                return parentNode;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Refreshes <see cref="Index"/>.
        /// </summary>
        public void RefreshIndex()
        {
            // A failed lookup keeps the old cached index.
            int index = GetUpdatedIndex();
            if (index > -1) Index = (uint)index;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object" />.
        /// </returns>
        public override int GetHashCode()
        {
            return Tag.GetHashCode();
        }

        //----------------------
        //	method HasExpandedNodes
        private bool HasExpandedNodes(INodeEx<T> mynode, bool expanded)
        {
            bool result = false;
            // Is there anything to check?
            if ((mynode.Children != null) && mynode.Children.Any())
            {
                // Are we looking for a collapsed node?
                if (mynode.IsExpanded == expanded)
                    result = true;
                // Else, any child nodes that have it?
                else if (mynode.Children.Any((treeNode) => this.HasExpandedNodes(treeNode, expanded)))
                {
                    result = true;
                }
            }
            return result;
        }
        //----------------------

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
