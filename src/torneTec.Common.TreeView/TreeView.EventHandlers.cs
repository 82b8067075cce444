/*
 * Keeps a DevExpress TreeList in step with a sequence forest and routes the control's input events
 * to pluggable controllers. On a forest change, DoHandleForestChanged records the focused node's
 * ancestor chain and reconciles the node tree in place through the Synchronize overloads.
 * SetFocused then restores focus and the scroll offset from that record, while Repopulate1
 * releases the current nodes and rebuilds from the roots. Synchronize reuses nodes position by
 * position; when an element no longer matches its node, CalculateOpenItemsDict snapshots that
 * level's expansion state so the rebuilt subtree reopens as before. Repopulate1 and
 * DoAdjustExpansionState hold m_ReadingSelection true while they work and restore its prior value
 * afterwards. Mouse, key and drag events are wrapped with a steerer that answers focus, focused
 * column and selection queries before they reach the controllers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;


using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.Foundation.BasicDataStructures;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIDataStructures.ViewController;
using torneTec.Common.Foundation.GUIDataStructures;
using torneTec.Common.Foundation.GUIInterfaces;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;

using DXMouseEventArgs = DevExpress.Utils.DXMouseEventArgs;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Repository;

namespace torneTec.Common.TreeView
{
    /// <summary>
    /// Instances of <see cref="TreeView{T}"/>
    /// are DevExpress-based visualizations of <see cref="torneTec.Common.Foundation.BasicDataStructureInterfaces.ISeqForest{T}"/>
    /// objects. They support informations as columns, descriptions, and icons.
    /// </summary>
    /// <typeparam name="T">The type of the visualized elements.</typeparam>
    public partial class TreeView<T>
        : TreeViewBase, IHierarchyVisualization<T>,
        IColumnVisualization<T>,
        IIconHierarchyVisualization<T>,
        ISelectionVisualization<T>, ISelectionProvider<T>,
        IDrawDropOnDescriptionTarget<T>,
        IHelpFunctorSupporter, IDebug
    {
        #region Auxiliary

        #region Treenodes

        #region Synchronizing

        /// <summary>
        /// Reconciles one level of child nodes with the forest's children in order. The i-th
        /// element is matched against the i-th node, which is reused and refilled even when it held
        /// a different element; surplus elements get appended nodes and surplus nodes are removed.
        /// Example: elements A,B,C against nodes A,X keep A, refill X with B and append a node for
        /// C; elements A against nodes A,X,Y remove X and Y.
        /// </summary>
        bool Synchronize(Sequence seq,
            IEnumerable<T> cEN, TreeListNodes tNodes, ExtendedDictionary<T, object> openItemsDict)
        {
            var tNodesEnum = tNodes.GetEnumerator();
            var itemEnum = cEN.GetEnumerator();
            int index = 0;
            bool elementsExhausted;

            // The element enumerator is advanced first, so the flag is true whenever an element is
            // pending. If the node enumerator then runs out, that element has been fetched but not
            // placed, and the append loop below starts with it.
            while ((elementsExhausted = itemEnum.MoveNext()) && tNodesEnum.MoveNext())
            {
                var eNext = itemEnum.Current;
                var tNextNode = (TreeNode)tNodesEnum.Current;
                var elementInNode = tNextNode.Value;

                // The result decides whether the node keeps its subtree; an unequal node has its
                // children released and rebuilt in the per-node Synchronize.
                bool equal = ValuesEqual(eNext, elementInNode);

                // The snapshot is taken at most once per level, on the first mismatch and before
                // that node is refilled; later mismatches on this level reuse it, and a level
                // without mismatches never builds one.
                if (!equal && openItemsDict == null)
                    openItemsDict = CalculateOpenItemsDict(tNodes);

                this.Synchronize1(seq, equal, eNext, tNextNode, openItemsDict);

                index++;
            }

            // True here means the nodes ran out while an element was pending, so itemEnum.Current
            // is valid and the do-while starts from it instead of calling MoveNext again.
            if (elementsExhausted)
            {
                do
                {
                    var eNext = itemEnum.Current;

                    // appending new node
                    var tNextNode = TreeNode.AppendNode(this, tNodes, eNext, ID, tNodes);
                    // Appended nodes are passed as equal because they already hold the element, so
                    // no old children are released for them; the snapshot still decides whether
                    // they open.
                    this.Synchronize1(seq, true, eNext, tNextNode, openItemsDict);
                }
                while (itemEnum.MoveNext());
            }
            else // tNodesEnum.MoveNext() == true so all nodes present in element enumerator have been synchronized; delete remaining nodes in tNodes
            {
                // Surplus nodes are gathered first and removed afterwards, so the collection isn't
                // changed while tNodesEnum still walks it.
                TreeNode dragndropNode = null;
                List<TreeNode> nodeList = new List<TreeNode>();
                while (tNodesEnum.MoveNext())
                {
                    TreeNode tNode = (TreeNode)tNodesEnum.Current;

                    if (tNode != null)
                    {
                        if (tNode.Focused) // the focused node has to be removed last, otherwise we can't do a "SetFocused" afterwards
                            dragndropNode = tNode;
                        else
                            nodeList.Add(tNode);
                    }
                }
                if (dragndropNode != null)
                    nodeList.Add(dragndropNode);

                foreach (TreeNode tNode in nodeList)
                {
                    // Resources are released before the node leaves its collection.
                    FreeResources(tNode);
                    tNodes.Remove(tNode);
                }
            }

            return false;
        }

        /// <summary>
        /// Looks v up in the snapshot of its sibling level and turns the entry into what the
        /// node-level Synchronize needs. A non-null entry is the snapshot of v's own children and
        /// becomes the next openItemsDict. A null entry means the node holding v was collapsed when
        /// the snapshot was taken, and it sets the flag that arrives there as forceCollapsed. No
        /// entry leaves both unset.
        /// </summary>
        bool Synchronize1(Sequence seq,
            bool equal, T v, TreeNode tNode, ExtendedDictionary<T, object> openItemsDict)
        {
            ExtendedDictionary<T, object> forceOpenItemsDict = null;
            bool forceExpanded = false;

            object dontCare;
            // Lookup goes by element through the dictionary's comparer, not by position, so a node
            // keeps its state when its element moves among its siblings.
            if (openItemsDict != null && openItemsDict.TryGetValue(v, out dontCare))
            {
                // v is an element of the forced expanded element set
                forceOpenItemsDict = (ExtendedDictionary<T, object>)dontCare;

                if (forceOpenItemsDict == null)
                    // v itself is forced expanded
                    forceExpanded = true;
            }
            else
                // v is irrelevant for the calculation of the dictionary hierarchy
                forceOpenItemsDict = null;

            return Synchronize(seq, equal, v, tNode, forceOpenItemsDict, forceExpanded);
        }

        /// <summary>
        /// Refills one node with v and brings its subtree in line. nextSeq, which is seq with v
        /// prepended, addresses v's children in the forest. The children are rebuilt when the
        /// element changed or when the node's expandability disagrees with IsLeaf. Otherwise only
        /// child nodes that already exist are reconciled recursively.
        /// </summary>
        bool Synchronize(Sequence seq,
            bool equal, T v, TreeNode tNode, ExtendedDictionary<T, object> openItemsDict, bool forceCollapsed)
        {
            var nextSeq = seq.Prepend(v);
            var cNext = nextSeq.GetEnumerable();

            // Level is read before the value changes; InitiallyExpanded receives it with v, for
            // example (0, v) for a root node.
            int level = tNode.Level;

            // A replaced element's old child nodes are released before the node takes the new
            // value, in line with the order the comment below requires.
            if (!equal)
                FreeResources(tNode.Nodes);

            tNode.ClearCache();

            // necessary BEFORE setting new value to tNode!
            tNode.Value = v;

            // dontExpand == HasChildren means the node's expandability disagrees with the forest,
            // and a different element has lost its child nodes above, so in both cases its
            // children are rebuilt from scratch in the branch below.
            bool dontExpand = m_SeqForest.IsLeaf(cNext);
            bool isNodeExpandable = tNode.HasChildren;

            // Rebuild branch: children are discarded and HasChildren is set from the forest, so
            // the expand glyph matches IsLeaf.
            if (!equal || dontExpand == isNodeExpandable)
            {
                FreeResources(tNode.Nodes);

                tNode.HasChildren = !dontExpand;

                if (!dontExpand)
                {
                    // With a snapshot for v, the children are built at once from the nested
                    // snapshot and the node is opened, restoring the expansion it had before.
                    if (openItemsDict != null)
                    {
                        Synchronize(nextSeq, m_SeqForest.Children(cNext), tNode.Nodes, openItemsDict);
                        tNode.Expanded = true;
                    }
                    else
                    {
                        // Without a snapshot the node starts collapsed, and no child nodes are
                        // built here. InitiallyExpanded may open it unless the snapshot recorded
                        // it as collapsed; a predicate returning true for level 0 opens a rebuilt
                        // root-level node here.
                        tNode.Expanded = false;

                        if (tNode.Expanded) // when would this ever be the case?
                            tNode.BeforeExpandEventHandler(this, tNode, null);
                        else if (!forceCollapsed)
                        {
                            // Copied into a local so the null check and the call use the same
                            // delegate.
                            var iE = this.InitiallyExpanded;
                            if (iE != null && iE(new Pair<int, T>(level, v)))
                                tNode.Expanded = true;
                        }
                    }
                }
            }
            else
            {
                // Unchanged element with consistent expandability: children are reconciled only if
                // a snapshot exists or child nodes were already built, so a node whose children
                // were never built stays without them.
                if (openItemsDict != null || tNode.Nodes.Count > 0)
                {
                    Synchronize(nextSeq, m_SeqForest.Children(cNext), tNode.Nodes, openItemsDict);

                    // A node recorded as collapsed is closed; otherwise its current state is kept,
                    // and a snapshot entry opens it.
                    if (forceCollapsed)
                        tNode.Expanded = false;
                    else
                        tNode.Expanded |= openItemsDict != null;
                }
            }

            return false;
        }
        #endregion
        #region ChangeTreeNodeExpanded
        /// <summary>
        /// Records which nodes of one level are open, recursively. An element maps to the snapshot
        /// of its children if its node is expanded, or to null if it is collapsed, keyed with
        /// ElementEqualityComparer. Example: A expanded with a collapsed child B, and C collapsed,
        /// give {A: {B: null}, C: null}. Synchronize1 then reopens A and keeps B and C closed.
        /// </summary>
        ExtendedDictionary<T, object> CalculateOpenItemsDict(TreeListNodes tNodes)
        {
            var children = new ExtendedDictionary<T, object>(this.ElementEqualityComparer, (Functor<T, object>)null, false, false);

            foreach (TreeListNode tNode in tNodes)
            {
                ExtendedDictionary<T, object> childOpenItemsDict;

                // Only expanded nodes are descended into, so the snapshot reaches no deeper than
                // the levels that are open.
                if (tNode.Expanded)
                    childOpenItemsDict = this.CalculateOpenItemsDict(tNode.Nodes);
                else
                    childOpenItemsDict = null;

                // The cast through object turns the TreeListNode into the TreeNode subclass that
                // holds the element, and it throws if a node isn't a TreeNode.
                TreeNode tNode1 = (TreeNode)(object)tNode;
                var element = tNode1.Value;
                children[element] = childOpenItemsDict;
            }

            return children;
        }
        #endregion
        #region Repopulation

        /// <summary>
        /// Rebuilds the node tree from the forest's roots, whereas DoHandleForestChanged reuses
        /// existing nodes. Off the UI thread it re-invokes itself through DoInvoke.
        /// </summary>
        object Repopulate1()
        {
            if (this.InvokeRequired)
            {
                Functor<object> f = delegate ()
                {
                    return this.Repopulate1();
                };

                this.DoInvoke(f);
            }
            else
            {
                this.TreeList.BeginUnboundLoad();
                // Saved locally so a nested call restores the flag it found rather than false.
                bool localReadingSelection = m_ReadingSelection;
                m_ReadingSelection = true;
                try
                {
                    // Resources of the current nodes and the node-object map are cleared before
                    // the rebuild.
                    this.FreeResources(this.TreeList.Nodes);
                    this.NodeObjectMap.Clear();

                    if (m_SeqForest != null)
                    {
                        this.TreeList.BeginUpdate();
                        try
                        {
                            using (this.GetForestTransaction())
                            {
                                // The empty sequence addresses the forest's roots; each level
                                // below is reached by prepending an element, as Synchronize does.
                                var seq = Sequence.CreateEmpty();
                                this.DoSynchronize(seq, m_SeqForest.Children(seq.GetEnumerable()), this.TreeList.Nodes);
                            }
                        }
                        finally
                        {
                            this.TreeList.EndUpdate();
                        }
                    }

                    AdjustExplanationForNoElements();

                    TreeListNode focusedNode = this.TreeList.FocusedNode;
                    // Focus is cleared when the focused node fails TestFocusedNode: it belongs to
                    // another tree, reading it throws, or it has no original value.
                    if (focusedNode != null)
                        if (!TestFocusedNode(focusedNode))
                            ClearFocused();
                }
                catch (Exception exc)
                when (!ReportException("Repopulate1", exc))
                {
                }
                finally
                {
                    // The exception filter swallows an exception only when ReportException returns
                    // false; otherwise it propagates, after this block restores the load state,
                    // the selection flag and the selection display.
                    this.TreeList.EndUnboundLoad();
                    m_ReadingSelection = localReadingSelection;
                    InvalidateTreeSelection();
                }
            }

            return null;
        }

        /// <summary>
        /// This is a very cheap hack to enforce the correct recalculation of row counts in all tree lists.
        /// </summary>
        public void ForceResetRowCount()
        {
            // Creates an empty helper collection on first use and passes it to ExpandToLast; the
            // call is made for the row-count effect named in the summary, not to expand anything.
            if (m_HelperNodes == null)
                m_HelperNodes = new TreeListNodes(TreeList);

            // should be zero nodes expanded
            TreeList.ExpandToLast(m_HelperNodes);
        }

        #endregion
        #region ExpansionStates

        /// <summary>
        /// Applies an expansion decision to the root nodes and to the children of nodes that end up
        /// expanded. isExpandedFunctor receives a node's position as a path of child indexes and
        /// answers true, false or unknown. Off the UI thread the method re-invokes itself and
        /// returns.
        /// </summary>
        void DoAdjustExpansionState(Functor<IEnumerable<int>, Bool3> isExpandedFunctor)
        {
            if (this.InvokeRequired)
            {
                Functor<object> f = delegate ()
                {
                    DoAdjustExpansionState(isExpandedFunctor);
                    return null;
                };
                this.DoInvoke(f);
                return;
            }

            EnsureUpToDateInternal();

            this.TreeList.BeginUnboundLoad();
            // Paired with EndExpandCollapseUpdate in the finally block, which closes it before
            // EndUnboundLoad, the reverse of the order in which they open.
            this.BeginExpandCollapseUpdate();
            bool localReadingSelection = m_ReadingSelection;
            m_ReadingSelection = true;
            try
            {
                // A null position stands for the root level; deeper positions are built by
                // prepending child indexes.
                DoAdjustExpansionState1(isExpandedFunctor, null,
                this.TreeList.Nodes);
                return;
            }
            catch (Exception exc)
            when (!ReportException("DoAdjustExpansionState", exc))
            {
            }
            finally
            {
                this.EndExpandCollapseUpdate();
                this.TreeList.EndUnboundLoad();
                m_ReadingSelection = localReadingSelection;
                InvalidateTreeSelection();
            }
        }

        /// <summary>
        /// Walks one level with a running index. Example: the third node under the first root gets
        /// index 2 prepended to the position holding 0. The index counts every node in the
        /// collection, hidden ones included.
        /// </summary>
        void DoAdjustExpansionState1(
        Functor<IEnumerable<int>, Bool3> isExpandedFunctor, torneTec.Common.Foundation.BasicDataStructures.Containers.LinkedList<int> position, TreeListNodes nodes)
        {
            int index = 0;
            foreach (TreeNode tNode in nodes)
            {
                var tNode1 = LinkedListHelper.Prepend(position, index);
                var isExpanded = isExpandedFunctor(LinkedListHelper.GetEnumerable(tNode1));

                // False collapses the node without visiting its subtree; unknown keeps the current
                // state and descends only into an open node; true opens the node and descends.
                if (isExpanded.IsFalse)
                    tNode.Expanded = false;
                else if (isExpanded.IsUnknown)
                {
                    // unknown, expanded takes precedence
                    if (tNode.Expanded)
                        this.DoAdjustExpansionState1(isExpandedFunctor, tNode1, tNode.Nodes);
                }
                else
                {
                    tNode.Expanded = true;
                    this.DoAdjustExpansionState1(isExpandedFunctor, tNode1, tNode.Nodes);
                }

                index++;
            }
        }
        #endregion
        #endregion
        #region .NET event handler

        /// <summary>
        /// Before expanding a tree node
        /// </summary>
        public void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e)
        {
            // Forwards to the object-returning variant so that variant can be passed as a delegate
            // to Invoke.
            BeforeExpandEventHandler1(sender, e);
        }

        /// <summary>
        /// Before expanding a tree node
        /// </summary>
        public object BeforeExpandEventHandler1(object sender, BeforeExpandEventArgs e)
        {
            // Control.Invoke blocks until the UI thread has run the handler; the actual work is
            // done by the node's own BeforeExpandEventHandler.
            if (this.InvokeRequired)
            {
                var h = new Functor<object, BeforeExpandEventArgs, object>(this.BeforeExpandEventHandler1);
                this.Invoke(h, sender, e);
                return null;
            }

            // The cast throws InvalidCastException if the expanding node isn't a TreeNode.
            TreeNode treeNode = (TreeNode)e.Node;
            treeNode.BeforeExpandEventHandler(this, sender, e);
            return null;
        }
        #endregion
        #region Forest event handling
        /// <summary>
        /// Called for any forest change event.
        /// </summary>
        public void SeqForestChangedEventHandler(ISeqForest<T> lF, SeqForestChangedEventArgs<T> eA)
        {
            // Same delegate-forwarding pattern as the expand handler.
            SeqForestChangedEventHandler1(lF, eA);
        }

        /// <summary>
        /// Called for any forest change event.
        /// </summary>
        public object SeqForestChangedEventHandler1(ISeqForest<T> lF, SeqForestChangedEventArgs<T> eA)
        {
            // Events from any forest other than the displayed one are ignored.
            if (lF != this.m_SeqForest)
                return null;

            // The selection display is invalidated for each accepted event, before the gathering
            // or the immediate path is chosen.
            InvalidateTreeSelection();

            // While gathering, events are only queued and the control is marked for a later
            // update, without a switch to the UI thread; the queued args are not processed here.
            if (this.GatherForestChangedEvents)
            {
                this.m_ChangedArgsGatherer.Add(eA);
                this.StrongInvalidate();

                return null;
            }

            // Otherwise the handler re-enters itself on the UI thread, where DoHandleForestChanged
            // runs.
            if (this.InvokeRequired)
            {
                Functor<ISeqForest<T>, SeqForestChangedEventArgs<T>, object> f = this.SeqForestChangedEventHandler1;
                this.DoInvoke(f, lF, eA);
            }
            else
                this.DoHandleForestChanged(eA);

            return null;
        }

        /// <summary>
        /// Variant that marshals with Control.Invoke directly, blocking until the update has run on
        /// the UI thread.
        /// </summary>
        private void DoHandleForestChangedWithInvoke(SeqForestChangedEventArgs<T> eA)
        {
            if (this.InvokeRequired)
            {
                var f = new Functor<object>(
                delegate ()
                {
                    DoHandleForestChanged(eA);
                    return null;
                }
                );
                this.Invoke(f);
            }
            else
                DoHandleForestChanged(eA);
        }

        /// <summary>
        /// Decides whether a previously captured node can still be focused: it must be non-null,
        /// belong to this TreeList and yield its original value. Reading Level and casting inside
        /// the try turn any exception into false.
        /// </summary>
        private bool TestFocusedNode(TreeListNode tN)
        {
            if (tN == null)
                return false;

            if (tN.TreeList != this.TreeList)
                return false;

            try
            {
                int level = tN.Level;

                var tectN = (TreeNode)tN;
                T v;
                if (!tectN.TryGetOriginalValue(out v))
                    return false;
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Incremental update after a forest change. Under LockObject and a busy display it records
        /// the focused node's chain, clears focus, reconciles the node tree with the forest and
        /// then restores focus through SetFocused. A nested call during this work does nothing but
        /// record its stack trace; the outer call then throws DoHandleForestChangedCalledTwice once
        /// the delete and load brackets are closed.
        /// </summary>
        void DoHandleForestChanged(SeqForestChangedEventArgs<T> eA)
        {
            lock (this.LockObject)
            {
                // As described in DContainers#20096, re-entrant calls of
                // DoHandleForestChanged() have to be avoided.
                // Therefore we just remember, that we have been called and return
                // We have to make the control busy during this invocation, otherwise
                // we might be called recursively in this thread (in Control.Invoke)
                if (isInDoHandleForestChanged)
                {
                    // The C# lock is re-entrant for the same thread, so this flag, not the lock,
                    // detects a nested call on the UI thread.
                    this.doHandleForestChangedStackTrace = new StackTrace(true);
                    this.inDoHandleForestChangedWasCalledRecursively = true;
                    return;
                }
                this.isInDoHandleForestChanged = true;
                try
                {
                    using (this.GetBusyDisplay())
                    {
                        List<FocusedNodeLevelInfo> focusedNodeInfos
                        = new List<FocusedNodeLevelInfo>();

                        try
                        {
                            // View info and the top visible index are read before BeginDelete,
                            // while row positions still describe the old tree.
                            var viewInfo = this.TreeList.ViewInfo;

                            int topVisibleNodeIndex = this.TreeList.TopVisibleNodeIndex;

                            this.TreeList.BeginUnboundLoad();
                            this.TreeList.BeginDelete();

                            // To work around a TreeList bug (Re: #64728), we discard the
                            // focused node and restore it later (if it still exists )
                            TreeListNode focusedNode = this.TreeList.FocusedNode;

                            TreeListNode currentNode;
                            // Walks from the focused node up to its root-level ancestor, so entry
                            // 0 is the focused node and the last entry is a root node. An entry
                            // keeps the node and its value, plus its offset from the top visible
                            // row and its bounds when RowsInfo has a row for it.
                            for (
                            currentNode = focusedNode;
                            currentNode != null;
                            currentNode = currentNode.ParentNode)
                            {
                                TreeNode tN =
                                (TreeNode)currentNode;
                                FocusedNodeLevelInfo fNodeInfo
                                = new FocusedNodeLevelInfo(tN, tN.Value);

                                var rowInfo = viewInfo.RowsInfo[currentNode];
                                if (rowInfo != null)
                                {
                                    // Example: with top visible index 10 and the row at visible
                                    // index 14, -4 is stored; SetFocused later places the top 4
                                    // rows above the node's new position.
                                    fNodeInfo.TopVisibleNodeIndexDifference = topVisibleNodeIndex - rowInfo.VisibleIndex;
                                    fNodeInfo.BoundingBox = rowInfo.Bounds;
                                }

                                // Only the focused node records its position among its siblings,
                                // counting the visible siblings before it; SetFocused uses this to
                                // pick a neighbour when the node is gone. Example: siblings A,
                                // hidden B, C, D with D focused give 2.
                                if (focusedNodeInfos.Count == 0)
                                {
                                    int childIndex = 0;

                                    var collection = currentNode.ParentNode == null
                                    ? this.TreeList.Nodes
                                    : currentNode.ParentNode.Nodes;
                                    foreach (TreeListNode iT in collection)
                                    {
                                        if (!iT.Visible)
                                            continue;

                                        if (iT == currentNode)
                                            break;

                                        childIndex++;
                                    }

                                    fNodeInfo.ChildIndex = childIndex;
                                }

                                focusedNodeInfos.Add(
                                fNodeInfo);
                            }

                            // Focus is dropped before nodes are refilled or removed, as the
                            // workaround comment above describes.
                            ClearFocused();

                            // Without a forest, reconciling against an empty sequence removes all
                            // root nodes through Synchronize's removal branch.
                            var lF = this.m_SeqForest;
                            if (lF != null)
                            {
                                using (this.GetForestTransaction())
                                {
                                    var seq = Sequence.CreateEmpty();
                                    if (eA == null)
                                        this.DoSynchronize(seq, this.m_SeqForest.Children(seq.GetEnumerable()),
                                        this.TreeList.Nodes);
                                    else
                                        this.DoSynchronize(seq, this.m_SeqForest.Children(seq.GetEnumerable()),
                                        this.TreeList.Nodes);
                                }
                            }
                            else
                            {
                                var emptyEnumerable = new EmptyEnumerable<T>();
                                using (this.GetForestTransaction())
                                {
                                    var seq = Sequence.CreateEmpty();
                                    this.DoSynchronize(seq, emptyEnumerable,
                                    this.TreeList.Nodes);
                                }
                            }

                            this.AdjustExplanationForNoElements();
                        }
                        catch (Exception exc)
                        {
                            // If ReportException returns true the exception is rethrown; otherwise
                            // the incremental update is abandoned and the tree is rebuilt with
                            // Repopulate.
                            if (ReportException("LevelledForestChangedEventHandler1", exc))
                                throw exc;

                            // ok lets try this!
                            Repopulate();
                        }
                        finally
                        {
                            // Runs on success and on failure, before the delete and load brackets
                            // close.
                            ForceResetRowCount();

                            this.TreeList.EndDelete();
                            this.TreeList.EndUnboundLoad();

                            // A nested call is reported here, after EndDelete and EndUnboundLoad.
                            // The flags are reset before the throw so the next call isn't blocked,
                            // and the throw leaves the method before SetFocused.
                            if (this.inDoHandleForestChangedWasCalledRecursively)
                            {
                                var m = this.doHandleForestChangedStackTrace.ToString() + "END ORIGINAL STACKTRACE";
                                this.doHandleForestChangedStackTrace = null;
                                this.inDoHandleForestChangedWasCalledRecursively = false;

                                throw new DoHandleForestChangedCalledTwice(m);
                            }

                            // Also cleared in the outer finally, which covers the paths that
                            // throw.
                            this.isInDoHandleForestChanged = false;

                            if (this.TreeList.FocusedNode != null)
                            {
                                var ttl = this.TreeList.ViewInfo;
                                var rowInfo = ttl.RowsInfo[this.TreeList.FocusedNode];
                                Rectangle? b = rowInfo == null ? null : (Rectangle?)rowInfo.Bounds;
                            }
                        }

                        // If capturing threw partway, the list holds only the levels gathered
                        // before the failure.
                        SetFocused(focusedNodeInfos);
                    }
                }
                finally
                {
                    // used flag is cleared at exception
                    this.isInDoHandleForestChanged = false;
                }
            }
            // lock
        }

        /// <summary>
        /// Restores focus from the chain DoHandleForestChanged recorded. It finds the deepest
        /// recorded level whose node is still valid and holds the same value, descends from there
        /// by matching recorded values among current children, and then restores the scroll offset.
        /// If no level matches, the descent starts at the root nodes.
        /// </summary>
        private void SetFocused(IList<FocusedNodeLevelInfo> focusedNodeInfos)
        {
            TreeListNode nodeToFocus = null;
            TreeListNode focusedTreeNode = null;
            // int.MinValue marks that no scroll offset is to be restored.
            int topVisibleNodeDifference = int.MinValue;

            // need to recalc focusedTreeNode
            if (focusedNodeInfos.Count > 0)
            {
                FocusedNodeLevelInfo deepestFocusedLevelInfo = null;
                int deepestFocusedLevelDepth = 0;

                // Scans from the focused node upward. deepestFocusedLevelDepth ends as the index
                // of the first surviving level, or as Count if none survived, in which case
                // focusedTreeNode stays null.
                foreach (FocusedNodeLevelInfo iter in focusedNodeInfos)
                {
                    var tN0 = iter.TreeNode;
                    if (TestFocusedNode(tN0))
                        if (ValuesEqual(tN0.Value, iter.Value))
                        {
                            deepestFocusedLevelInfo = iter;
                            break;
                        }

                    deepestFocusedLevelDepth++;
                }

                focusedTreeNode = deepestFocusedLevelInfo == null ? null : deepestFocusedLevelInfo.TreeNode;

                // True when the focused node itself survived, so no descent is needed.
                bool mightBeNested = deepestFocusedLevelDepth == 0;

                // Each step descends one level. Entry depth-1 is searched by value among the
                // current children, so a node found at another place in its sibling list still
                // matches.
                for (; deepestFocusedLevelDepth > 0; deepestFocusedLevelDepth--)
                {
                    var focusedNodeInfo = focusedNodeInfos[deepestFocusedLevelDepth - 1];

                    bool present = false;
                    int childIndex = 0;
                    TreeNode formerLastChild = null;
                    TreeNode nextChild = null;

                    var tNodes = focusedTreeNode == null ? this.TreeList.Nodes : focusedTreeNode.Nodes;

                    foreach (TreeNode iT in tNodes)
                    {
                        // The child at the recorded index is kept as a fallback; only entry 0
                        // carries a ChildIndex, and the fallback is used only on the last step.
                        if (childIndex == focusedNodeInfo.ChildIndex)
                            nextChild = iT;

                        if (ValuesEqual(iT.Value, focusedNodeInfo.Value))
                        {
                            present = true;

                            focusedTreeNode = iT;
                            deepestFocusedLevelInfo = focusedNodeInfo;
                            break;
                        }

                        childIndex++;
                        formerLastChild = iT;
                    }

                    if (!present)
                    {
                        // An empty child list ends the descent; the deepest node reached so far,
                        // if any, gets focus.
                        if (formerLastChild == null)
                        {
                            mightBeNested = true;
                            break;
                        }
                        else
                        {
                            // A missing ancestor above the focused level ends the search with
                            // nothing focused, since mightBeNested is still false here.
                            if (deepestFocusedLevelDepth != 1)
                                break;

                            // Example: the focused child had index 2 among A, B, D, E and is gone,
                            // so D is focused; with only A left, index 2 is past the end and A,
                            // the last child, is focused.
                            focusedTreeNode = nextChild == null ? formerLastChild : nextChild;
                            deepestFocusedLevelInfo = focusedNodeInfo;
                            mightBeNested = true;
                            break;
                        }
                    }
                }

                // OR STAND OF EXIT CRITERION IMPORTANT!!!!
                if ((deepestFocusedLevelDepth == 0 || mightBeNested) && deepestFocusedLevelInfo != null)
                {
                    // For a fallback sibling, the stored offset of the original focused node is
                    // used.
                    nodeToFocus = focusedTreeNode;
                    topVisibleNodeDifference
                    = deepestFocusedLevelInfo.TopVisibleNodeIndexDifference;
                }
            }

            if (nodeToFocus != null)
            {
                this.TreeList.SetFocusedNode(nodeToFocus);

                var ttl = this.TreeList.ViewInfo;
                // View info is recalculated after the focus change so RowsInfo describes the
                // current layout.
                ttl.CalcViewInfo();
                var rowInfo = ttl.RowsInfo[nodeToFocus];

                // DContainers#21686: We only want to korrect the visible index if there
                // has been a difference between the focused items and when the node is visible at all
                if (rowInfo != null && topVisibleNodeDifference != int.MinValue)
                {
                    // Example: -4 recorded, node now at visible index 20 with top row 18, which
                    // gives -2, so the top moves to 16; a negative result is clamped to 0.
                    int tvnd = this.TreeList.TopVisibleNodeIndex - rowInfo.VisibleIndex;

                    if (tvnd != topVisibleNodeDifference)
                    {
                        int tvn = rowInfo.VisibleIndex + topVisibleNodeDifference;
                        if (tvn < 0)
                            tvn = 0;

                        this.TreeList.TopVisibleNodeIndex = tvn;
                    }
                }
            } // nodeToFocus != null
        }

        #endregion
        #region "Filter functions"

        /// <summary>
        /// Sets a node's visibility from filterProperty's getter, applied inside a forest
        /// transaction to the node's path sequence; without a property or a getter the node is
        /// shown. The event is always marked handled, so the visibility set here is the one that
        /// counts.
        /// </summary>
        private void FilterEventHandler(object sender, FilterNodeEventArgs eA)
        {
            var propF = this.filterProperty;

            if (propF != null)
            {
                var filterF = propF.GetterFunction;
                if (filterF != null)
                {
                    bool show;
                    using (this.GetForestTransaction())
                        show = filterF.Apply(this.GetSequence((TreeNode)eA.Node));

                    eA.Node.Visible = show;
                    eA.Handled = true;
                    return;
                }
            }

            // no filter
            eA.Node.Visible = true;
            eA.Handled = true;
        }

        private void FilterPropertyEventHandler(object sender, PropertyChangedEventArgs<IEnumerable<T>, bool> eA)
        {
            // Only marks the filter stale and repaints; nothing is recomputed in this handler.
            this.isFilterUpToDate = false;
            this.Invalidate();
        }

        #endregion

        #region Controllers

        void InitViewControllerRelated()
        {
            ResetViewControllerRelated();
        }

        /// <summary>
        /// One DefaultViewController serves mouse and drag-drop, with
        /// ToggleCheckboxOnFirstClickEventHandler as its mouse-up override and a context-menu hook.
        /// Keys go to a separate DefaultViewControllerKey, and ViewController is cleared. A
        /// repeated call replaces all of them with new instances.
        /// </summary>
        void ResetViewControllerRelated()
        {
            DefaultViewController vc = new DefaultViewController();
            vc.Init<T>();
            vc.MouseUpOverrider = new Functor<object, ViewControllerEventArgs, bool>(ToggleCheckboxOnFirstClickEventHandler);
            vc.BeforeContextMenu += new VoidFunctor<object, ViewControllerEventArgs>(BeforeContextMenuEventHandler);

            this.ViewControllerMouse = vc;
            this.ViewControllerDragDrop = vc;

            this.ViewControllerKey = new DefaultViewControllerKey<T>();

            // additional infrastructure
            this.ViewController = null;
        }

        #endregion

        #region Steerer

        /// <summary>
        /// Answers named state queries: "Focus" gives the focused element, or default(T) when no
        /// TreeNode is focused; "FocusColumn" the implementation behind the focused column;
        /// "Selection" the SelectionReadSet. Other names yield null, and args is not read.
        /// </summary>
        protected object SteererStateInfo(string name, System.Collections.ICollection args)
        {
            if (name == "Focus")
            {
                var tN = this.TreeList.FocusedNode;
                var tN1 = tN as TreeNode;
                return tN1 == null ? default(T) : (object)tN1.Value;
            }

            if (name == "FocusColumn")
            {
                var col = this.TreeList.FocusedColumn;
                return col == null ? null : this.GetColumnImplementation(col);
            }

            if (name == "Selection")
                return this.SelectionReadSet;

            return null;
        }

        protected object SteererEventInfo(string name, System.Collections.ICollection args)
        {
            return null;
        }

        /// <summary>
        /// Combines an event-specific query functor with SteererStateInfo in one SimpleSteerer, so
        /// a controller can ask about both the event and the view's state.
        /// </summary>
        protected ISteerer CreateEventSteerer(EventArgs e)
        {
            var steerer = new SimpleSteerer();
            steerer.AddQueryFunctor(EventSteererFunctor<T>.Create(this, e));
            steerer.AddQueryFunctor(new Functor<string, System.Collections.ICollection, object>(SteererStateInfo));

            return steerer;
        }

        /// <summary>
        /// A new wrapper and steerer are built per forwarded event, keeping the original args
        /// reachable.
        /// </summary>
        protected ViewControllerEventArgs CreateViewControllerEventArgs(EventArgs e)
        {
            var vcEvent = new SimpleViewControllerEventArgs();
            vcEvent.SetOriginalEventArgs(e);
            vcEvent.SetInfo(CreateEventSteerer(e));
            return vcEvent;
        }

        #endregion

        #region MouseDown/Up/Move

        /// <summary>
        /// This handler and the key and drag handlers below wrap the event and pass it on only when
        /// the matching controller is set; otherwise the event is ignored here.
        /// </summary>
        private void MouseDownEventHandler(object sender, MouseEventArgs e)
        {
            if (this.ViewControllerMouse != null)
            {
                var eA = CreateViewControllerEventArgs(e);
                this.ViewControllerMouse.MouseDown(this, eA);
            }
        }

        /// <summary>
        /// Mouse-up override that lets a single click toggle a check-box cell instead of first
        /// activating its editor. It returns true, and marks the DevExpress mouse args handled,
        /// when it takes over the click; false leaves the default handling. The sender is cast with
        /// as.
        /// </summary>
        public static bool ToggleCheckboxOnFirstClickEventHandler(object sender, ViewControllerEventArgs eA)
        {
            var meA = eA.OriginalEventArgs as MouseEventArgs;
            if (meA == null)
                return false;

            TreeView<T> tv = sender as TreeView<T>;
            var tl = tv.TreeList;
            var hitInfo = tl.CalcHitInfo(meA.Location);

            // Any hit other than a cell returns false.
            if (hitInfo.HitInfoType == HitInfoType.Cell) // in all other cases use default behaviour!
            {
                RepositoryItem ri = tv.GetCellEditor(hitInfo.Node, hitInfo.Column);

                var cExp = ri as RepositoryItemCheckEditForIType;
                if (cExp != null)
                {
                    // Focusing the column and node and reopening the editor makes the check edit
                    // the active editor at the clicked cell.
                    tl.FocusedColumn = hitInfo.Column;
                    tl.FocusedNode = hitInfo.Node;
                    tv.CloseAndOpenEditor();

                    var checkEdit = tl.ActiveEditor as RepositoryItemCheckEditForIType.MyCheckEdit;
                    if (checkEdit != null)
                    {
                        // The glyph rectangle is relative to the cell and is shifted by the cell's
                        // location before the click is tested; a glyph at (2,3) in a cell at
                        // (100,40) is tested at (102,43).
                        System.Drawing.Rectangle r = ((BaseCheckEditViewInfo)checkEdit.MyViewInfo).CheckInfo.GlyphRect;
                        r.Offset(hitInfo.Bounds.Location);

                        if (r.Contains(meA.Location) && meA.Button != MouseButtons.Right) // context menu should not cause a checkbox to be toggled
                            checkEdit.Toggle();

                        // The click is consumed even outside the glyph or with the right button,
                        // so default handling doesn't act on it.
                        DXMouseEventArgs.GetMouseArgs(meA).Handled = true;
                        return true;
                    }
                }
            }

            return false;
        }

        private void MouseUpEventHandler(object sender, MouseEventArgs e)
        {
            if (this.ViewControllerMouse != null)
            {
                var eA = CreateViewControllerEventArgs(e);
                this.ViewControllerMouse.MouseUp(this, eA);
            }
        }

        private void MouseMoveEventHandler(object sender, MouseEventArgs e)
        {
            if (this.ViewControllerMouse != null)
            {
                var eA = CreateViewControllerEventArgs(e);
                this.ViewControllerMouse.MouseMove(this, eA);
            }
        }
        #endregion


        #region KeyDown/Up/Move

        private void KeyDownEventHandler(object sender, KeyEventArgs e)
        {
            if (this.ViewControllerKey != null)
            {
                var eA = CreateViewControllerEventArgs(e);
                this.ViewControllerKey.KeyDown(this, eA);
            }
        }

        private void KeyUpEventHandler(object sender, KeyEventArgs e)
        {
            if (this.ViewControllerKey != null)
            {
                var eA = CreateViewControllerEventArgs(e);
                this.ViewControllerKey.KeyUp(this, eA);
            }
        }

        private void KeyPressEventHandler(object sender, KeyPressEventArgs e)
        {
            if (this.ViewControllerKey != null)
            {
                var eA = CreateViewControllerEventArgs(e);
                this.ViewControllerKey.KeyPress(this, eA);
            }
        }
        #endregion
        #region DragDrop events

        private void QueryContinueDragEventHandler(object sender, QueryContinueDragEventArgs e)
        {
            if (this.ViewControllerDragDrop != null)
            {
                var eA = CreateViewControllerEventArgs(e);
                this.ViewControllerDragDrop.QueryContinueDrag(this, eA);
            }
        }

        private void GiveFeedbackDragEventHandler(object sender, GiveFeedbackEventArgs e)
        {
            if (this.ViewControllerDragDrop != null)
            {
                var eA = CreateViewControllerEventArgs(e);
                this.ViewControllerDragDrop.GiveFeedbackDrag(this, eA);
            }
        }

        private void DragEnterEventHandler(object sender, DragEventArgs e)
        {
            if (this.ViewControllerDragDrop != null)
            {
                var eA = CreateViewControllerEventArgs(e);
                this.ViewControllerDragDrop.DragEnter(this, eA);
            }
        }

        private void DragLeaveEventHandler(object sender, EventArgs e)
        {
            if (this.ViewControllerDragDrop != null)
            {
                var eA = CreateViewControllerEventArgs(e);
                this.ViewControllerDragDrop.DragLeave(this, eA);
            }
        }

        /// <summary>
        /// Unlike the other drag handlers, this one also records the time and args of the last
        /// drag-over, whether or not a controller is set.
        /// </summary>
        private void DragOverEventHandler(object sender, DragEventArgs e)
        {
            if (this.ViewControllerDragDrop != null)
            {
                var eA = CreateViewControllerEventArgs(e);
                this.ViewControllerDragDrop.DragOver(this, eA);
            }

            // for DrawDropOnNode
            lastDragOverTime = DateTime.Now;
            lastDragOverEventArgs = e;
        }

        #endregion
        #endregion
    }
}
