/*
 * Keeps one selected node of a property tree view in step with the view model's selected entity,
 * the tree control's focus and expansion, and two info boxes. One set object is handed to the
 * internal control as both its selection change set and its read set. When that set changes, the
 * handler moves to the UI thread and runs UpdateDueToNewSelection. That method remembers the last
 * object node, can reveal and focus the node, expands category children, and refreshes the type
 * and general info boxes. SetPropertySelection works the other way: it searches the displayed
 * forest for the entity and adds its node to the set. Hierarchy changes refresh the boxes from the
 * focused node, and blank them when that node is missing or hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.ExtendedTreeView;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.Foundation.BasicDataStructures.ReadSet;
using torneTec.Common.Foundation.BasicDataStructures.Transaction;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIDataStructures.Column;
using torneTec.Common.Foundation.GUIDataStructures.Misc;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.PropertyTreeView.PropertyMixedTreeView;
using torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel;
using torneTec.Common.TreeView;
using Containers = torneTec.Common.Foundation.BasicDataStructures.Containers;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised
{
    /// <summary>
    /// Holds per-view selection state; each instance is bound to one PropertyMixedTreeView and
    /// subscribes to its set and tree events in the constructor.
    /// </summary>
    internal sealed class SelectionInDisplayedPropertyTree<T>
    {
        #region Private Fields

        /// <summary>
        /// Marker for a box blanked by TreeViewOnHierarchyChanged: a box whose text equals exactly
        /// this value is refilled on the next hierarchy change, even when the focused node has not
        /// changed.
        /// </summary>
        private  const string                    EmptyText = "\t";
        /// <summary>
        /// Visibility property of tree nodes, read once here and queried in
        /// TreeViewOnHierarchyChanged to decide whether the focused node still counts as shown.
        /// </summary>
        private readonly IProperty<object, bool> nodeIsVisibleProperty;
        /// <summary>
        /// When this is null, UpdateTypeInfoBox skips building text and writes null to the type
        /// box.
        /// </summary>
        private readonly IType                   iTypeType;
        private readonly PropertyMixedTreeView<T> propertyMixedTreeView;
        /// <summary>
        /// Selection shared with the tree control; this class treats only its first element as the
        /// selected node.
        /// </summary>
        private readonly OneValueSet<IPropertyMixedTreeViewNode<T>> selectionSet;
        /// <summary>
        /// Most recent selected node whose NodeType contains "ObjectNode". AutoExpand receives it
        /// as the previous node so that node's categories can be collapsed. It is reset to null
        /// when the view model has no selected entities.
        /// </summary>
        private          IPropertyMixedTreeViewNode<T> lastSelectedObjectNode;

        #endregion Private Fields

        #region Internal Constructors

        internal SelectionInDisplayedPropertyTree(PropertyMixedTreeView<T> propertyMixedTreeView)
        {
            this.propertyMixedTreeView = propertyMixedTreeView;
            selectionSet               = new OneValueSet<IPropertyMixedTreeViewNode<T>>();
            // The handler is attached before the set is given to the control, so changes the
            // control makes through the set reach it.
            selectionSet.Changed      += OnSelectionSetChanged;

            this.propertyMixedTreeView.InternalControl.SelectionChangeSet = selectionSet;
            this.propertyMixedTreeView.InternalControl.SelectionReadSet   = selectionSet;

            iTypeType             = ITypeServicePoint.ITypeType;
            // Fetched once and reused on every hierarchy change rather than looked up per event.
            nodeIsVisibleProperty = this.propertyMixedTreeView.InternalControl.TreeView.GetTreeNodeVisibleProperty<object>();
            this.propertyMixedTreeView.InternalControl.TreeView.HierarchyChanged += TreeViewOnHierarchyChanged;
        }

        #endregion Internal Constructors


        #region Internal Methods

        /// <summary>
        /// Empties the shared set between BeginTransaction and EndTransaction on the set itself, so
        /// the control, which reads the same set, loses its selection too.
        /// </summary>
        internal void Clear()
        {
            selectionSet.BeginTransaction(false);
            selectionSet.Clear();
            selectionSet.EndTransaction();
        }

        internal void SetPropertySelection()
        {
            var count = 0;
            // Any stops at the second element, so the count is 0, 1 or 2. For {a}, the lambda runs
            // once, count is 1 and Any is false, so the code goes on. For {a,b}, the second call
            // makes count 2 and Any returns true. For an empty sequence, count stays 0. Both of
            // these cases return.
            if (propertyMixedTreeView.ViewModel.SelectedEntities.Any(_ => ++count > 1) || count == 0)
            {
                return;
            }

            var  selectedObject = propertyMixedTreeView.ViewModel.SelectedEntities.First();
            IPropertyMixedTreeViewNode<T> newSelectedObject;
            // The forest is walked inside a forest transaction of the tree view, so children are
            // read under that transaction.
            using (propertyMixedTreeView.InternalControl.TreeView.GetForestTransaction())
            {
                newSelectedObject = FindObjectInSeqForest(
                    propertyMixedTreeView.InternalControl.TreeView.SeqForest,
                    selectedObject);
            }

            // When the entity is not in the displayed forest, the selection is left unchanged.
            if (newSelectedObject == null)
            {
                return;
            }

            selectionSet.Add(newSelectedObject);
            // The explicit call with true also clears focus, brings the node into view and focuses
            // it, which the change handler's own call never requests.
            UpdateDueToNewSelection(true);
        }

        /// <summary>
        /// Depth-first search from the roots, which are the children of an empty path. It returns
        /// the first node whose Entity equals the target under the default comparer, or null when
        /// none matches.
        /// </summary>
        internal static IPropertyMixedTreeViewNode<T> FindObjectInSeqForest(
            ISeqForest<IPropertyMixedTreeViewNode<T>> forest,
            T                                         objToBeFound)
        {
            IPropertyMixedTreeViewNode<T> foundObject = null;

            Find(
                null,
                forest.Children(
                    new EmptyEnumerable<IPropertyMixedTreeViewNode<T>>()),
                new Set<IPropertyMixedTreeViewNode<T>>(),
                forest,
                objToBeFound,
                ref foundObject);

            return foundObject;
        }

        /// <summary>
        /// Each node is prepended to baseSeq to form its path from the root. Children are asked for
        /// by whole path, so the forest can return different children for the same node under
        /// different parents.
        /// </summary>
        private static void Find(
            Containers.LinkedList<IPropertyMixedTreeViewNode<T>> baseSeq,
            IEnumerable<IPropertyMixedTreeViewNode<T>> nodes,
            Set<IPropertyMixedTreeViewNode<T>>         visited,
            ISeqForest<IPropertyMixedTreeViewNode<T>>  forest,
            T                                          objToBeSelected,
            ref IPropertyMixedTreeViewNode<T>          foundObject)
        {
            foreach (var node in nodes)
            {
                var childSeqForest = new Containers.LinkedList<IPropertyMixedTreeViewNode<T>>(node, baseSeq);
                // The whole path is scanned, but its ancestors were already tested at their own
                // levels, so in practice only the new head node can match here.
                var objectFound    = childSeqForest.GetEnumerable()
                                                   .FirstOrDefault(c => EqualityComparer<T>.Default.Equals(c.Entity, objToBeSelected));
                if (objectFound != null)
                {
                    foundObject = objectFound;
                    return;
                }

                // Visited holds the nodes on the current path only: a node is added before
                // descending and removed after. Path A→B→A stops at the second A, while A can
                // still be explored again under another branch.
                if (!visited.IsIn(node))
                {
                    visited.Add(node);
                    Find(
                        childSeqForest,
                        forest.Children(childSeqForest.GetEnumerable()),
                        visited,
                        forest,
                        objToBeSelected,
                        ref foundObject);
                    visited.Remove(node);
                }

                // A match found deeper ends the loop at every level on the way back up.
                if (foundObject != null)
                {
                    return;
                }
            }
        }

        #endregion Internal Methods

        public static void AutoExpand(
            ExtendedTreeView<IPropertyMixedTreeViewNode<T>> extendedTreeView,
            IPropertyMixedTreeViewNode<T>                   selectedProp,
            IPropertyMixedTreeViewNode<T>                   lastSelectedProp,
            bool                                            toggleMode = false)
        {
            // Everything below, including the early returns, runs inside one forest transaction.
            using (extendedTreeView.TreeView.GetForestTransaction())
            {
                // Only nodes whose NodeType contains "ObjectNode" are expanded; a null node or
                // type also returns here.
                if (selectedProp?.NodeType?.Contains("ObjectNode") != true)
                {
                    return;
                }

                // Maps a node set to tree nodes: optionally the set's own representing tree nodes
                // first, then those of its children whose NodeType is exactly "CategoryNode".
                Func<IEnumerable<IPropertyMixedTreeViewNode<T>>, bool, IEnumerable<object>>
                    childrenTreeNodes = (oneValSet, includeParents) =>
                                        (includeParents ? oneValSet : EmptyEnumerable<IPropertyMixedTreeViewNode<T>>.Create())
                                        .Concat(
                                            extendedTreeView.TreeView.SeqForest.Children(oneValSet)
                                                            .Where(
                                                                 genObj => string.Equals(
                                                                     "CategoryNode",
                                                                     genObj.NodeType)))
                                        .SelectMany(
                                             obj =>
                                                 extendedTreeView.TreeView.RepresentingTreeNodes<object>(
                                                     obj));
                var expandedProperty = extendedTreeView.TreeView.GetTreeNodeExpandedProperty<object>();

                // Toggle mode: the first element comes from selectedProp itself and always ends up
                // expanded. If any later element (a category) is already expanded, all categories
                // collapse; if none is, all expand. For example, with three categories and one
                // open, expand becomes false and all three close.
                if (toggleMode)
                {
                    var toBeExpanded = childrenTreeNodes(new[] { selectedProp }, true).ToList();
                    if (!toBeExpanded.Any())
                    {
                        return;
                    }

                    var expand = true;
                    foreach (var expanded in toBeExpanded.Skip(1))
                    {
                        if (expandedProperty.GetterFunction.Apply(expanded))
                        {
                            expand = false;
                            break;
                        }
                    }

                    expandedProperty.SetterFunction.Apply(
                        new Pair<object, bool>(toBeExpanded.First(), true));
                    foreach (var expanded in toBeExpanded.Skip(1))
                    {
                        expandedProperty.SetterFunction.Apply(new Pair<object, bool>(expanded, expand));
                    }

                    return;
                }

                // The previous object node's categories are collapsed, but not the node itself.
                // Any exception here is swallowed, so a stale previous node cannot stop the new
                // node from expanding.
                if (lastSelectedProp != null)
                {
                    try
                    {
                        foreach (var tn in childrenTreeNodes(new[] { lastSelectedProp }, false))
                        {
                            expandedProperty.SetterFunction.Apply(new Pair<object, bool>(tn, false));
                        }
                    }
                    catch
                    {
                        // ignored
                    }
                }

                // Expands the new node together with its category children.
                foreach (var tn in childrenTreeNodes(new[] { selectedProp }, true))
                {
                    expandedProperty.SetterFunction.Apply(new Pair<object, bool>(tn, true));
                }
            }
        }

        /// <summary>
        /// Uses only the first element of the selection; an empty selection gives a null node,
        /// which GetTypeText turns into null text.
        /// </summary>
        internal void UpdateTypeInfoBox(IEnumerable<IPropertyMixedTreeViewNode<T>> selection)
        {
            string newText = null;
            if (iTypeType != null)
            {
                IPropertyMixedTreeViewNode<T> selectedObject = null;
                using (var enumerator = selection.GetEnumerator())
                {
                    if (enumerator.MoveNext())
                    {
                        selectedObject = enumerator.Current;
                    }
                }

                // Columns.Value serves as the column that reports each node's value type.
                newText = GetTypeText(selectedObject, propertyMixedTreeView.Columns.Value, iTypeType);
            }

            // Type text box:
            propertyMixedTreeView.TypeInfoBox.Text = newText;
        }

        /// <summary>
        /// Text is passed through CallMethod as "SetUntypedText" with a dictionary argument keyed
        /// "Text", rather than by setting a property.
        /// </summary>
        internal void UpdateGeneralInfoBox(IEnumerable<IPropertyMixedTreeViewNode<T>> selection)
        {
            IPropertyMixedTreeViewNode<T> selectedObject = null;
            using (var enumerator = selection.GetEnumerator())
            {
                if (enumerator.MoveNext())
                {
                    selectedObject = enumerator.Current;
                }
            }

            var newText = GetInfoText(selectedObject);
            var pp      = new ExtendedDictionary<string, object>();
            pp["Text"] = newText;
            propertyMixedTreeView.GeneralInfoBox.CallMethod("SetUntypedText", pp);
        }

        #region Private Methods

        /// <summary>
        /// With no selected entities, only the remembered object node is reset; focus and info
        /// boxes are left unchanged.
        /// </summary>
        private void OnSelectionSetChanged(object sender, EventArgs eA)
        {
            if (!propertyMixedTreeView.ViewModel.SelectedEntities.Any())
            {
                lastSelectedObjectNode = null;
                return;
            }

            // Off the UI thread, the handler re-posts itself with BeginInvoke, and the empty check
            // runs again once it is on the UI thread.
            if (propertyMixedTreeView.InvokeRequired)
            {
                Functor<object> f = delegate
                {
                    OnSelectionSetChanged(sender, eA);
                    return null;
                };
                propertyMixedTreeView.BeginInvoke(f);
            }
            else
            {
                UpdateDueToNewSelection();
            }
        }

        private void UpdateDueToNewSelection(bool makeSelectedObjectVisible = false)
        {
            // Captured before the update so AutoExpand can collapse the node selected before this
            // one.
            var previousSelectedObjectNode = lastSelectedObjectNode;
            var selectedObjectNode         = selectionSet.FirstOrDefault();
            if (selectedObjectNode != null)
            {
                // Other node kinds, such as categories, leave the remembered object node
                // unchanged.
                if ((selectedObjectNode.NodeType ?? string.Empty).Contains("ObjectNode"))
                {
                    lastSelectedObjectNode = selectedObjectNode;
                }
            }

            if (makeSelectedObjectVisible)
            {
                propertyMixedTreeView.InternalControl.TreeView.ClearFocused();
                // Brings the selected node into view before it is focused; a null
                // selectedObjectNode is passed as it stands.
                Algorithms.MakeNodesVisible(propertyMixedTreeView.InternalControl.TreeView,
                    new[] { selectedObjectNode },
                    true,
                    null,
                    1000L);
                // Focuses the first tree node representing the selection, or null when there is
                // none.
                propertyMixedTreeView.InternalControl.TreeView.SetFocusedNode(
                    propertyMixedTreeView.InternalControl.TreeView
                                         .RepresentingTreeNodes<object>(selectedObjectNode)
                                         .FirstOrDefault());
            }

            if (propertyMixedTreeView.Arguments.AutoExpand)
            {
                // Auto-expansion runs only in ExpandQuick mode, and never in toggle mode from this
                // path.
                if (propertyMixedTreeView.ViewModel.SelectedExpandMode.Equals(PropertyMixedTreeView.PropertyMixedTreeView.ExpandMode.ExpandQuick))
                {
                    AutoExpand(
                        propertyMixedTreeView.InternalControl,
                        selectedObjectNode,
                        previousSelectedObjectNode);
                }
            }

            // An empty selection clears focus even when makeSelectedObjectVisible was false.
            if (selectedObjectNode == null)
            {
                propertyMixedTreeView.InternalControl.TreeView.ClearFocused();
            }

            UpdateTypeInfoBox(selectionSet);
            UpdateGeneralInfoBox(selectionSet);
        }

        private void TreeViewOnHierarchyChanged(TreeView<IPropertyMixedTreeViewNode<T>> t1, GenericEventArgs t2)
        {
            // Brought up to date first, so the focused node and its visibility reflect the new
            // hierarchy.
            propertyMixedTreeView.InternalControl.TreeView.EnsureUpToDate();
            var fnode       = propertyMixedTreeView.InternalControl.TreeView.GetFocusedNode<object>();
            var focusedNode = propertyMixedTreeView.InternalControl.TreeView.RepresentedValue<object>(fnode);
            // A missing or hidden focused node blanks any non-empty box with EmptyText, so the
            // next valid focus refreshes it.
            if ((focusedNode == null) || !nodeIsVisibleProperty.GetterFunction.Apply(fnode))
            {
                if (!string.IsNullOrEmpty(propertyMixedTreeView.TypeInfoBox.Text))
                {
                    propertyMixedTreeView.TypeInfoBox.Text = EmptyText;
                }

                if (!string.IsNullOrEmpty(propertyMixedTreeView.GeneralInfoBox.Text))
                {
                    propertyMixedTreeView.GeneralInfoBox.Text = EmptyText;
                }

                return;
            }

            var focusedSelection     = new OneValueEnumerable<IPropertyMixedTreeViewNode<T>>(focusedNode);
            // True when focus moved to a node other than the first selected one; the comparison is
            // by reference.
            var changedBecauseOfJump = focusedNode != selectionSet.FirstOrDefault();
            // Each box is refreshed after a jump or after an earlier blanking; otherwise the
            // existing text is kept.
            if (changedBecauseOfJump || propertyMixedTreeView.TypeInfoBox.Text == EmptyText)
            {
                UpdateTypeInfoBox(focusedSelection);
            }

            if (changedBecauseOfJump || propertyMixedTreeView.GeneralInfoBox.Text == EmptyText)
            {
                UpdateGeneralInfoBox(focusedSelection);
            }
        }

        /// <summary>
        /// Builds "Valid range: &lt;type&gt;" with the IType's string for the node's value type,
        /// and adds "  (default: &lt;value&gt;)" when a default is found. It returns null when the
        /// node, the column or the value type is missing.
        /// </summary>
        private static string GetTypeText(
            IPropertyMixedTreeViewNode<T> selObj,
            IColumn<IPropertyMixedTreeViewNode<T>> currentValueColumn,
            IType itypeIType)
        {
            if ((selObj != null) && (currentValueColumn != null))
            {
                var selObjType = currentValueColumn.ValueType(selObj);

                if (selObjType == null)
                {
                    return null;
                }

                var s          = string.Empty;
                var strInfo    = "Valid range: " + itypeIType.ValueToString(selObjType) + s;
                object schemaDefaultValue = null;
                // The default value is read only for a PropertyColumn, inside a read transaction
                // from that column. Other column kinds never show a default.
                if (currentValueColumn is PropertyColumn<IPropertyMixedTreeViewNode<T>> propertyColumn)
                {
                    using (new ReadTransactionScope(propertyColumn.GetLocalTransaction()))
                    {
                        schemaDefaultValue = selObj.DefaultValue;
                        if (schemaDefaultValue != null)
                        {
                            schemaDefaultValue = selObjType.ValueToString(schemaDefaultValue);
                        }
                    }
                }

                if (schemaDefaultValue != null)
                {
                    strInfo += $"  (default: {schemaDefaultValue})";
                }

                return strInfo;
            }

            return null;
        }

        /// <summary>
        /// Null selection gives null text; otherwise the node's own GeneralInfoBoxContents is used
        /// unchanged.
        /// </summary>
        private static string GetInfoText(IPropertyMixedTreeViewNode<T> selObj)
        {
            if (selObj == null)
            {
                return null;
            }

            return selObj.GeneralInfoBoxContents;
        }

        #endregion Private Methods
    }
}
