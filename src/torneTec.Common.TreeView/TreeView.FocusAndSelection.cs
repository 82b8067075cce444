/*
 * Keeps the DevExpress TreeList's focus and selection in step with a value-based selection set,
 * and rebuilds the tree from the sequence forest. Selection flows both ways. The tree's selection
 * events write node values into SelectionChangeSet, and ApplySelectionToTree pushes
 * SelectionReadSet back onto the tree's nodes through NodeObjectMap. Two shared flags stop these
 * directions from feeding each other: m_ReadingSelection suppresses write-back while the code
 * itself changes the tree, and m_SelectionAppliedToTree marks whether the tree shows the current
 * set. The file also frees node resources recursively, shows a label when nothing is displayed,
 * and adjusts TreeList private fields through reflection.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using DevExpress.XtraTreeList.Columns;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.MessageHandling;
using torneTec.Common.Foundation.BasicDataStructures;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.GUIDataStructures;
using torneTec.Common.Foundation.GraphAlgorithms;

using XtraTreeView = DevExpress.XtraTreeList.TreeList;
using XtraTreeListNode = DevExpress.XtraTreeList.Nodes.TreeListNode;
using XtraTreeListNodes = DevExpress.XtraTreeList.Nodes.TreeListNodes;
using XtraTreeViewNodes = DevExpress.XtraTreeList.Nodes.TreeListNodes;
using XtraTreeViewColumn = DevExpress.XtraTreeList.Columns.TreeListColumn;

using XtraListViewColumn = DevExpress.XtraTreeList.Columns.TreeListColumn;

namespace torneTec.Common.TreeView
{
    /// <summary>
    /// Visualizes a sequence forest with optional icons that symbolize the class type and state of objects.
    /// Moreover, provides the additional columns XtraTreeViewColumn.
    /// </summary>
    public partial class TreeView<T> : TreeViewBase, IHierarchyVisualization<T>, IColumnVisualization<T>, IIconHierarchyVisualization<T>, ISelectionVisualization<T>, ISelectionProvider<T>, IDrawDropOnDescriptionTarget<T>, IHelpFunctorSupporter, IDebug
    {
        /// <summary>
        /// The setter goes through SetTreeViewImplementationCaches, so assigning null throws and a
        /// new cache also replaces the repository item functor.
        /// </summary>
        public override TreeViewImplementationCaches TreeViewImplementationCaches
        {
            get { return treeViewImplementationCaches; }
            set { SetTreeViewImplementationCaches(value); }
        }

        /// <summary>
        /// A null value throws ArgumentException before any field changes. Otherwise the new
        /// cache's standard repository item getter becomes the editor lookup, so the editors always
        /// come from the current cache.
        /// </summary>
        private void SetTreeViewImplementationCaches(TreeViewImplementationCaches value)
        {
            treeViewImplementationCaches = value ?? throw new ArgumentException();
            SetRepositoryItemFunctor(TreeViewImplementationCaches.GetStandardRepositoryItem);
        }

        public override void ResetTreeViewImplementation()
        {
            TreeViewImplementationHandler.Initialize(this);
        }

        /// <summary>
        /// Without a point, DevExpress places the customization form itself; with one, it opens
        /// there. The result is the form the TreeList holds after the call.
        /// </summary>
        public Form ShowCustomizationForm(Point? p)
        {
            if (!p.HasValue)
                TreeList.ColumnsCustomization();
            else
                TreeList.ColumnsCustomization(p.Value);
            return TreeList.CustomizationForm;
        }

        public void SetTreeStyle(string styleName)
        {
            SetUserLookAndFeel(styleName, TreeList.LookAndFeel);
        }

        public void SetTreeSkin(string skinName)
        {
            TreeList.LookAndFeel.SkinName = skinName;
        }

        /// <summary>
        /// Enum.TryParse runs with ignoreCase false, so the name must match in case; numeric
        /// strings also parse. Any other text throws and leaves the current mode unchanged.
        /// </summary>
        public void SetShowButtonMode(string mode)
        {
            ShowButtonModeEnum newValue;
            if (Enum.TryParse(mode, false, out newValue))
            {
                TreeList.ShowButtonMode = newValue;
                return;
            }
            throw new ArgumentException("ShowButtonMode '" + mode + "' is not supported");
        }

        public bool ShowArrowDuringDragOperation { get; set; }

        /// <summary>
        /// Marking the view info invalid makes the TreeList recompute its layout, not merely
        /// repaint the old one, before both controls are invalidated.
        /// </summary>
        public override void StrongInvalidate()
        {
            TreeList.ViewInfo.IsValid = false;
            Invalidate();
            TreeList.Invalidate();
        }

        /// <summary>
        /// All resets sit inside one BeginUpdate/EndUpdate pair, so the tree redraws once instead
        /// of after each cleared property.
        /// </summary>
        public override void ClearAll()
        {
            TreeList.BeginUpdate();
            ResetViewControllerRelated();
            HierarchyElementConverterFunctor = null;
            Columns = null;
            ClearColumns();
            TypeIcon = null;
            StateIcon = null;
            LevelledForest = null;
            InitiallyExpanded = null;
            ResetEditorRelated();
            RowAppearance = null;
            TreeList.EndUpdate();
        }

        /// <summary>
        /// m_CacheCounters returns m_CurrentCacheCounter for missing keys, so after Clear every key
        /// reads the bumped value. For example, a counter of 1 becomes 2 for all keys. The
        /// forest-changed handler is then replayed with null arguments to rebuild the nodes.
        /// </summary>
        public override void RefreshCompletely()
        {
            m_CacheCounters.Clear();
            m_CurrentCacheCounter++;
            ISeqForest<T> sF = m_SeqForest;
            if (sF != null)
                SeqForestChangedEventHandler(sF, null);
            StrongInvalidate();
        }

        /// <summary>
        /// Once sorting is removed, the rebuild lays the nodes out in the forest's own order.
        /// </summary>
        public override void ApplyOriginalOrder()
        {
            TreeList.ClearSorting();
            ISeqForest<T> sF = m_SeqForest;
            if (sF != null)
                SeqForestChangedEventHandler(sF, null);
        }

        /// <summary>
        /// True as soon as any column has a sort order other than None.
        /// </summary>
        public override bool IsSortedByColumn()
        {
            foreach (XtraTreeViewColumn col in TreeList.Columns)
                if (col.SortOrder != SortOrder.None)
                    return true;
            return false;
        }

        /// <summary>
        /// Returns true when there is no TreeList, since nothing can then be focused. Otherwise the
        /// result reports whether the focus really ended up null.
        /// </summary>
        public bool ClearFocused()
        {
            var tree = TreeList;
            if (tree == null)
                return true;

            var rootNoods = tree.Nodes;
            if ((rootNoods != null) && rootNoods.Count > 0)
            {
                // The private field focusedRowIndex is looked up on the base type of the
                // TreeList's runtime type. It is only touched when root nodes exist, and a value
                // of -1 is set to 0 before focus is cleared.
                var ty = tree.GetType();
                var tyB = ty.BaseType;
                var focField = tyB.GetField("focusedRowIndex", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
                int focIdx = (int)focField.GetValue(tree);

                if (focIdx == -1)
                {
                    focField.SetValue(tree, 0);
                    int currentIdx = (int)focField.GetValue(tree);
                }
            }
            tree.SetFocusedNode(null);
            return tree.FocusedNode == null;
        }

        /// <summary>
        /// Only a TreeNode belonging to this view is accepted. m_ReadingSelection is saved and
        /// forced true so FocusedNodeChangedEventHandler ignores this change, and the finally block
        /// restores the outer value, which keeps nested calls correct. The result is the node's
        /// actual Focused state.
        /// </summary>
        public override bool SetFocusedNode<R>(R r)
        {
            TreeNode tN = r as TreeNode;
            if (tN == null || tN.TreeView != this || TreeList == null)
                return false;

            bool readingSelectionSave = m_ReadingSelection;
            try
            {
                m_ReadingSelection = true;
                TreeList.SetFocusedNode(tN);
                InvalidateTreeSelection();
            }
            finally
            {
                m_ReadingSelection = readingSelectionSave;
            }
            return tN.Focused;
        }

        /// <summary>
        /// A value can be shown by several nodes, so each representing node is tried in turn until
        /// one accepts focus. Returns false if none does or if there are none.
        /// </summary>
        public bool SetFocusedNodeByValue(T t)
        {
            IEnumerable<TreeNode> cE = RepresentingTreeNodes<TreeNode>(t);
            foreach (var tN in cE)
            {
                if (SetFocusedNode(tN))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The cast goes through object, so R must be compatible with the focused node's type or it
        /// throws. Without a TreeList the result is default(R).
        /// </summary>
        public override R GetFocusedNode<R>()
        {
            if (TreeList == null)
                return default(R);

            return (R)(object)TreeList.FocusedNode;
        }

        /// <summary>
        /// Only hits on a cell count. Hits on headers, indicators or empty space give default(R).
        /// </summary>
        public override R GetNodeAtPoint<R>(Point pt)
        {
            var hitInfo = TreeList.CalcHitInfo(pt);
            if (hitInfo != null && hitInfo.HitInfoType == HitInfoType.Cell)
                return (R)(object)hitInfo.Node;
            else
                return default(R);
        }

        /// <summary>
        /// Returns -1 for anything that is not a TreeList node, otherwise whatever
        /// TreeList.MakeNodeVisible returns.
        /// </summary>
        public override int MakeNodeVisible<R>(R node)
        {
            var tln = node as XtraTreeListNode;
            if (tln != null)
                return TreeList.MakeNodeVisible(tln);
            else
                return (-1);
        }

        #region noElementsHandling
        /// <summary>
        /// Decides the label state. If the displayed forest has top-level elements, the label is
        /// hidden. If the original forest has some, the text is the filtered-out explanation.
        /// Otherwise, including when there is no original forest, the text is the no-elements
        /// explanation. For example, 3 original roots with 0 left after filtering gives the
        /// filtered-out text.
        /// </summary>
        private void AdjustExplanationForNoElements()
        {
            var tL = noDisplayedObjectsControl;
            if (tL == null)
                return;
            string warning = "";
            var oriSF = OriginalSeqForest;
            if (oriSF != null)
            {
                var tS = SeqForest;
                bool someElementsFilteredOut;
                using (var t = GetForestTransaction())
                {
                    // The empty sequence addresses the invisible root, so IsLeaf returning false
                    // means at least one top-level element exists. Both forests are read inside
                    // the same forest transaction.
                    bool notIsoleatedNode = tS != null && !tS.IsLeaf(EmptyEnumerable<T>.Create());
                    if (notIsoleatedNode)
                    {
                        tL.Visible = false;
                        return;
                    }
                    someElementsFilteredOut = !oriSF.IsLeaf(EmptyEnumerable<T>.Create());
                }
                if (someElementsFilteredOut)
                    warning = allElementsFilteredOutExplanationFunctor.Invoke();
                else
                    warning = noElementsAtAllExplanationFunctor.Invoke();
            }
            else
                warning = noElementsAtAllExplanationFunctor.Invoke();
            tL.Text = warning;
            tL.Visible = true;
        }

        /// <summary>
        /// The functors are replaced on every call, but the label is created only once. Its text
        /// and visibility are recomputed immediately.
        /// </summary>
        public void ShowExplanationForNoElements(Functor<string> noElementsAtAllExplanationFunctor, Functor<string> allElementsFilteredOutExplanationFunctor)
        {
            this.noElementsAtAllExplanationFunctor = noElementsAtAllExplanationFunctor;
            this.allElementsFilteredOutExplanationFunctor = allElementsFilteredOutExplanationFunctor;
            if (noDisplayedObjectsControl == null)
            {
                noDisplayedObjectsControl = new Label()
                {
                    AccessibleName = "NoDisplayedObjects",
                    Padding = new Padding(20),
                    TextAlign = ContentAlignment.TopLeft,
                    BackColor = SystemColors.Window,
                    Enabled = false,
                };
                Controls.Add(noDisplayedObjectsControl);
                // Child index 0 puts the label in front of the tree. It then spans from (3, 23) to
                // 5 pixels short of the parent's width and 1 pixel above the bottom, and its
                // anchors make it follow resizing.
                Controls.SetChildIndex(noDisplayedObjectsControl, 0);
                noDisplayedObjectsControl.Location = new Point(3, 23);
                noDisplayedObjectsControl.Width = noDisplayedObjectsControl.Parent.Width - 5;
                noDisplayedObjectsControl.Height = Height - noDisplayedObjectsControl.Top - 1;
                noDisplayedObjectsControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            }
            AdjustExplanationForNoElements();
        }
        #endregion

        /// <summary>
        /// Event that is activated if hierarchy events adapt the hierarchy.
        /// </summary>
        public event VoidFunctor<TreeView<T>, GenericEventArgs> HierarchyChanged;

        /// <summary>
        /// This only runs when disposing with a live TreeList. ClearAll and the release of the
        /// selection sets happen inside an update pair. After that, the TreeList is disposed and
        /// set to null, which the null checks elsewhere in this class rely on, and both forest
        /// references are released through reference counting.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && TreeList != null)
            {
                TreeList.BeginUpdate();
                ClearAll();
                SelectionChangeSet = null;
                SelectionReadSet = null;
                base.Dispose(disposing);
                TreeList.EndUpdate();
                TreeList.Dispose();
                TreeList = null;
                DisposableBase.ReplaceAndReferenceCount(ref m_LevelledForest, null);
                DisposableBase.ReplaceAndReferenceCount(ref m_SeqForest, null);
            }
        }

        /// <summary>
        /// BeginInvoke returns without waiting; f later runs on the thread that owns this control.
        /// </summary>
        public void DoInvoke(Delegate f, params object[] args)
        {
            BeginInvoke(f, args);
        }

        /// <summary>
        /// Returns true only when a functor is set and it answers true. Callers rethrow in that
        /// case and swallow the exception otherwise.
        /// </summary>
        public virtual bool ReportException(string location, Exception ex)
        {
            var fun = ReportExceptionFunctor;
            return fun != null && fun.Invoke(location, ex);
        }

        #region AdditionalInformation

        /// <summary>
        /// A missing entry (null) gives false and a null string; any other object is converted with
        /// ToString.
        /// </summary>
        private bool SetFromAdditionalInformation(IProperty<Pair<int, T>, object> prop, string name, out string v)
        {
            v = null;
            object o = prop.AdditionalInformation(name);
            if (o == null)
                return false;
            v = o.ToString();
            return true;
        }

        /// <summary>
        /// A string is parsed with int.TryParse; anything else must be a boxed int. For example, a
        /// boxed long 5 makes the cast throw, and the method returns false with v still 0.
        /// </summary>
        private bool SetFromAdditionalInformation(IProperty<Pair<int, T>, object> prop, string name, out int v)
        {
            v = 0;
            object o = prop.AdditionalInformation(name);
            if (o == null)
                return false;
            var s = o as string;
            if (s != null)
                return int.TryParse(s, out v);
            try
            {
                v = (int)o;
                return true;
            }
            catch { }
            return false;
        }
        #endregion
        #region HandleEvents

        #region HelpRequest

        /// <summary>
        /// Marks the request handled only when the help functor returns true; otherwise Handled is
        /// left as it was.
        /// </summary>
        public void HandleHelpRequest(HelpEventArgs eA)
        {
            if (helpFunctor != null)
                eA.Handled = helpFunctor.Invoke(CreateViewControllerEventArgs(eA));
        }
        #endregion

        #region node expanded changed

        /// <summary>
        /// Expansion changes made while forest changes are being handled are not passed on to the
        /// functor.
        /// </summary>
        public void HandleNodeExpandedChanged(NodeEventArgs eA)
        {
            if (isInDoHandleForestChanged)
                return;

            if (nodeExpandedChangedFunctor != null)
                nodeExpandedChangedFunctor.Invoke(eA.Node);
        }
        #endregion
        #endregion

        /// <summary>
        /// The instance is requested from the factory under the name "CommonTreeView" on every
        /// access.
        /// </summary>
        internal IMessageHandling MessageHandlingInstance
        {
            get { return MessageHandlingFactory.GetMessageHandlingInstance("CommonTreeView"); }
        }

        #region SelectionRelated

        /// <summary>
        /// The same TransactionedSet serves as both the read set and the change set, so whatever is
        /// written through SelectionChangeSet is visible through SelectionReadSet.
        /// </summary>
        private void InitSelectionRelated()
        {
            IChangeSet<T> c = new TransactionedSet<T>();
            SelectionReadSet = c;
            SelectionChangeSet = c;
        }

        #region TreeListSelection

        /// <summary>
        /// Takes a snapshot of the tree's selected nodes under the lock. Clear and the adds run
        /// inside one transaction, so they form a single change. SelectionChangedEventHandler
        /// compares against this snapshot when Ctrl is held.
        /// </summary>
        private void UpdateSelectedTreeListNodeSet()
        {
            lock (m_SelectedTreeListNodeSet)
            {
                m_SelectedTreeListNodeSet.BeginTransaction(false);
                m_SelectedTreeListNodeSet.Clear();
                foreach (TreeNode tN in TreeList.Selection)
                    m_SelectedTreeListNodeSet.Add(tN);
                m_SelectedTreeListNodeSet.EndTransaction();
            }
        }

        /// <summary>
        /// Selection is decided by value through SelectionReadSet, so every node showing a selected
        /// value reports selected. A node that is not a TreeNode fails the cast; that error is
        /// reported and rethrown only if ReportException says so, otherwise the result is false.
        /// </summary>
        public override bool IsSelected(XtraTreeListNode tLN)
        {
            if (tLN == null)
                return false;

            try
            {
                TreeNode tN = (TreeNode)tLN;
                T t = tN.Value;
                return SelectionReadSet.IsIn(t);
            }
            catch (Exception ex)
            {
                if (ReportException("IsSelected", ex))
                    throw ex;
                return false;
            }
        }

        /// <summary>
        /// The flag hides this addition from the selection handlers. It is reset to false, not to a
        /// saved value.
        /// </summary>
        private void MarkAsSelected(XtraTreeListNode node)
        {
            try
            {
                m_ReadingSelection = true;
                TreeList.Selection.Add(node);
            }
            finally { m_ReadingSelection = false; }
        }
        #endregion

        public void SelectAtPoint(Point pt)
        {
            SelectAtPoint(pt, true);
        }

        /// <summary>
        /// Without force, clicking an already selected value changes nothing, which keeps a
        /// multi-selection intact. Without Ctrl, the selection is replaced by the clicked value;
        /// with Ctrl, the value is added to it.
        /// </summary>
        public override void SelectAtPoint(Point pt, bool force)
        {
            TreeListHitInfo info = TreeList.CalcHitInfo(pt);
            TreeNode tN = info.Node as TreeNode;
            if (!force && tN != null && SelectionReadSet.IsIn(tN.Value))
                return;

            bool append = true;
            if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                append = false;

            // Returns early when nothing would change: an empty-space click while nothing is
            // selected, or a click on the only selected value. For example, with {a, b} selected,
            // clicking a leaves cnt at 2, so the set becomes {a}.
            if (append)
            {
                long cnt = SelectionReadSet.Count;
                if (tN == null)
                {
                    if (cnt == 0)
                        return;
                }
                else
                {
                    if (cnt == 1 && SelectionReadSet.IsIn(tN.Value))
                        return;
                }
            }

            // Clear and Add share one transaction, so listeners see a single change.
            SelectionChangeSet.BeginTransaction(false);
            if (append)
                SelectionChangeSet.Clear();
            if (tN != null)
                SelectionChangeSet.Add(tN.Value);
            SelectionChangeSet.EndTransaction();
        }

        /// <summary>
        /// Applies only in single-select mode. It ignores changes made by this class itself,
        /// changes while selection changes are disallowed, and changes while the tree does not yet
        /// show the current set. The change set is rebuilt from the tree's selected node values,
        /// skipping null values.
        /// </summary>
        public void FocusedNodeChangedEventHandler(object sender, EventArgs arg)
        {
            if (TreeList.OptionsSelection.MultiSelect)
                return;

            IChangeSet<T> c = SelectionChangeSet;
            if (c == null || m_ReadingSelection || !m_AllowSelectionChanges
                || !m_SelectionAppliedToTree
                )
                return;

            List<TreeNode> remove = new List<TreeNode>();
            TreeListMultiSelection sel = TreeList.Selection;
            c.BeginTransaction(false);
            c.Clear();
            foreach (TreeNode node in sel)
            {
                // A node whose TreeList is null has left the tree. It is not copied into the set
                // and is taken out of the tree's selection afterwards.
                if (node.TreeList == null)
                {
                    // accumulate all TreeViews' removed nodes here
                    remove.Add(node);
                    continue;
                }

                T v = node.Value;
                if (v != null)
                    c.Add(v);
            }
            c.EndTransaction();
            try
            {
                // reading selection, no change back
                m_ReadingSelection = true;

                // Removal happens after the change set is committed, and under m_ReadingSelection,
                // so it does not start another round. The final InvalidateTreeSelection makes the
                // tree be redrawn from the set.
                foreach (TreeNode tN in remove)
                    sel.Remove(tN);
            }
            finally
            {
                m_ReadingSelection = false;
                InvalidateTreeSelection();
            }
        }

        /// <summary>
        /// With Ctrl held, only the difference against the m_SelectedTreeListNodeSet snapshot is
        /// written. For example, a snapshot {n1, n2} and a tree selection {n2, n3} add n3's value
        /// and remove n1's, leaving n2's untouched. Without Ctrl, the whole set is replaced by the
        /// tree's values.
        /// </summary>
        public void SelectionChangedEventHandler(object sender, EventArgs arg)
        {
            IChangeSet<T> c = SelectionChangeSet;
            if (c == null || m_ReadingSelection || !m_AllowSelectionChanges
                || !m_SelectionAppliedToTree
                )
                return;

            List<TreeNode> remove = new List<TreeNode>();
            TreeListMultiSelection sel = TreeList.Selection;
            if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
            {
                // After the loop below, srcSet holds only the snapshot nodes that are no longer
                // selected.
                Set<TreeNode> srcSet = new Set<TreeNode>();
                lock (m_SelectedTreeListNodeSet)
                {
                    foreach (TreeNode tN in m_SelectedTreeListNodeSet)
                    {
                        if (tN.TreeList == null)
                        {
                            // accumulate all TreeViews' removed nodes here
                            remove.Add(tN);
                            continue;
                        }
                        srcSet.Add(tN);
                    }
                }
                List<TreeNode> addList = new List<TreeNode>();
                foreach (TreeNode tN in sel)
                {
                    if (tN.TreeList == null)
                    {
                        // accumulate all TreeViews' removed nodes here
                        remove.Add(tN);
                        continue;
                    }
                    if (srcSet.IsIn(tN))
                        srcSet.Remove(tN);
                    else
                        addList.Add(tN);
                }
                c.BeginTransaction(false);
                foreach (TreeNode tN in addList)
                {
                    T v = tN.Value;
                    if (v != null)
                        c.Add(v);
                }
                foreach (TreeNode tN in srcSet)
                {
                    T v = tN.Value;
                    if (v != null)
                        c.Remove(v);
                }
                c.EndTransaction();
            }
            else
            {
                c.BeginTransaction(false);
                c.Clear();
                foreach (TreeNode node in sel)
                {
                    if (node.TreeList == null)
                    {
                        // accumulate all TreeViews' removed nodes here
                        remove.Add(node);
                        continue;
                    }

                    T t = node.Value;
                    if (t != null)
                        c.Add(t);
                }
                c.EndTransaction();
            }
            try
            {
                // reading selection, no change back
                m_ReadingSelection = true;

                foreach (TreeNode tN in remove)
                    sel.Remove(tN);
            }
            finally
            {
                m_ReadingSelection = false;
                InvalidateTreeSelection();
            }
        }

        public void ReadSelectionChangedEventHandler(IReadSet<T> set, ReadSetChangedEventArgs<T> cD)
        {
            InvalidateTreeSelection();
        }

        /// <summary>
        /// Only clears the flag and forces a full redraw. The tree's selection is rebuilt later by
        /// ApplySelectionToTree, so several invalidations cost one rebuild.
        /// </summary>
        public void InvalidateTreeSelection()
        {
            m_SelectionAppliedToTree = false;
            StrongInvalidate();
        }

        /// <summary>
        /// Does nothing while the tree already shows the set. Any open editor is closed first. The
        /// flag is set before the work, so a nested call during the update returns at once. Every
        /// node that NodeObjectMap maps to a selected value is selected in one Add, and the
        /// snapshot is refreshed with it.
        /// </summary>
        private void ApplySelectionToTree()
        {
            if (m_SelectionAppliedToTree)
                return;

            CloseEditor();
            m_SelectionAppliedToTree = true;
            var r = SelectionReadSet;
            try
            {
                m_ReadingSelection = true;
                TreeList.BeginUpdate();
                TreeList.OptionsSelection.BeginUpdate();
                var sel = TreeList.Selection;
                sel.Clear();
                lock (m_SelectedTreeListNodeSet)
                {
                    m_SelectedTreeListNodeSet.BeginTransaction(false);
                    m_SelectedTreeListNodeSet.Clear();
                    List<XtraTreeListNode> lst = new List<XtraTreeListNode>();
                    foreach (var v in r)
                    {
                        IEnumerable<TreeNode> sN = NodeObjectMap.Reverse(v);
                        foreach (var tN in sN)
                        {
                            lst.Add(tN);
                            m_SelectedTreeListNodeSet.Add(tN);
                        }
                    }
                    sel.Add(lst);
                }
            }
            finally
            {
                // Cleanup always runs. An EndUpdate failure is reported and rethrown only on
                // request, and m_ReadingSelection is reset last, so the whole update stays hidden
                // from the selection handlers.
                m_SelectedTreeListNodeSet.EndTransaction();
                TreeList.OptionsSelection.EndUpdate();
                try
                {
                    TreeList.EndUpdate();
                }
                catch (Exception ex)
                {
                    if (ReportException("ApplySelectionToTree.EndUpdate", ex))
                        throw ex;
                }
                m_ReadingSelection = false;
            }
        }
        #endregion

        #region TreeNodeRelated

        /// <summary>
        /// Any key missing from m_CacheCounters reads as the current counter, which starts at 1.
        /// </summary>
        private void InitTreeNodeRelated()
        {
            m_CacheCounters = new ExtendedDictionary<int, int>();
            m_CacheCounters.SetDefaultFunction((int i) => { return m_CurrentCacheCounter; });
            m_CurrentCacheCounter = 1;
        }

        #region navigation

        /// <summary>
        /// Returns null when the node holds no value, otherwise its path of values.
        /// </summary>
        private IEnumerable<T> TryGetSequence(TreeNode tN)
        {
            T xT;
            if (!tN.TryGetValue(out xT))
                return null;
            return GetSequence(tN);
        }

        /// <summary>
        /// Lazily yields the node's value and then each ancestor's, leaf first: c under b under a
        /// gives c, b, a.
        /// </summary>
        internal IEnumerable<T> GetSequence(TreeNode tN)
        {
            while (tN != null)
            {
                yield return tN.Value;
                tN = (TreeNode)tN.ParentNode;
            }
        }

        private IEnumerable<T> GetSequenceOriginal(TreeNode tN)
        {
            while (tN != null)
            {
                yield return tN.OriginalValue;
                tN = (TreeNode)tN.ParentNode;
            }
        }

        /// <summary>
        /// Puts t in front of the node's original-value path: t = x on node b under a gives x, b,
        /// a.
        /// </summary>
        private IEnumerable<T> GetSequenceOriginal(TreeNode tN, T t)
        {
            yield return t;
            while (tN != null)
            {
                yield return tN.OriginalValue;
                tN = (TreeNode)tN.ParentNode;
            }
        }

        /// <summary>
        /// Lazily produces one such path per value, all sharing the same node.
        /// </summary>
        private IEnumerable<IEnumerable<T>> GetSequencesOriginal(TreeNode tN, IEnumerable<T> values)
        {
            foreach (var v in values)
                yield return GetSequenceOriginal(tN, v);
        }

        private bool ValuesEqual(T t1, T t2)
        {
            return ElementEqualityComparer.Equals(t1, t2);
        }
        #endregion

        #region cache

        private ExtendedDictionaryBiDir<TreeNode, T> NodeObjectMap
        {
            get { return m_NodeObjectMap; }
        }
        #endregion

        #region resources

        /// <summary>
        /// Frees a subtree depth-first: the node's cache is cleared, its children are freed, and
        /// the node leaves NodeObjectMap and the selection. A map failure is reported rather than
        /// stopping the walk. No Nodes collection is cleared here; FreeResources(XtraTreeListNodes)
        /// does that once at the top.
        /// </summary>
        private void FreeInnerResources(XtraTreeListNode tN)
        {
            TreeNode sN = (TreeNode)tN;
            sN.ClearCache();
            XtraTreeListNodes cN = tN.Nodes;
            FreeInnerResources(cN);
            try
            {
                NodeObjectMap.Remove(sN);
            }
            catch (Exception ex)
            {
                if (ReportException("FreeResources", ex))
                    throw ex;
            }
            TreeList.Selection.Remove(tN);
        }

        private void FreeInnerResources(XtraTreeListNodes tNodes)
        {
            foreach (XtraTreeListNode tN in tNodes)
                FreeInnerResources(tN);
        }

        /// <summary>
        /// freeingResources is saved and restored, so nested calls keep the outer value. The
        /// collection is cleared only after every node in it has been freed, and a Clear failure is
        /// reported.
        /// </summary>
        private void FreeResources(XtraTreeListNodes tNodes)
        {
            bool isFreeing = freeingResources;
            freeingResources = true;
            try
            {
                foreach (XtraTreeListNode tN in tNodes)
                    FreeInnerResources(tN);
                try
                {
                    tNodes.Clear();
                }
                catch (Exception ex)
                {
                    if (ReportException("FreeResources.Clear", ex))
                        throw ex;
                }
            }
            finally { freeingResources = isFreeing; }
        }

        /// <summary>
        /// Like FreeInnerResources, except the children's collection is emptied through
        /// FreeResources. The node itself stays in its parent's collection.
        /// </summary>
        private void FreeResources(XtraTreeListNode tN)
        {
            TreeNode sN = (TreeNode)tN;
            sN.ClearCache();
            XtraTreeListNodes cN = tN.Nodes;
            FreeResources(cN);
            try
            {
                NodeObjectMap.Remove(sN);
            }
            catch (Exception ex)
            {
                if (ReportException("FreeResources", ex))
                    throw ex;
            }
            TreeList.Selection.Remove(tN);
        }
        #endregion

        /// <summary>
        /// Each read returns the current number and then increments it, so two reads in a row give
        /// n and n + 1.
        /// </summary>
        internal int ID
        {
            get { return m_ID++; }
        }
        #endregion

        #region Synchronize


        /// <summary>
        /// Calls from other threads are re-posted asynchronously to the UI thread and return at
        /// once. The rebuild starts at the invisible root, whose children are matched against the
        /// TreeList's root nodes. Afterwards the no-elements label is updated, and the row count
        /// and both locks are released in reverse order even on failure.
        /// </summary>
        public void ReSynchronize()
        {
            if (InvokeRequired)
            {
                VoidFunctor f = ReSynchronize;
                DoInvoke(f);
                return;
            }

            TreeList.BeginUnboundLoad();
            BeginExpandCollapseUpdate();
            try
            {
                Sequence s = Sequence.CreateEmpty();
                DoSynchronize(s, m_SeqForest.Children(s.GetEnumerable()), TreeList.Nodes);

                AdjustExplanationForNoElements();
            }
            catch (Exception ex)
            {
                if (ReportException("ReSynchronize", ex))
                    throw ex;
            }
            finally
            {
                ForceResetRowCount();
                EndExpandCollapseUpdate();
                TreeList.EndUnboundLoad();
            }
        }

        /// <summary>
        /// During the rebuild, m_ReadingSelection stops node selection changes from reaching the
        /// selection set. Clearing m_SelectionAppliedToTree afterwards makes the set be applied
        /// again to the new nodes. HierarchyChanged is raised with null arguments after every
        /// attempt, whether it succeeded or not.
        /// </summary>
        private bool DoSynchronize(Sequence seq, IEnumerable<T> cE, XtraTreeViewNodes tNodes)
        {
            bool readingSelection = m_ReadingSelection;
            m_ReadingSelection = true;
            try
            {
                // prevent expanded state to cause trouble
                BeginExpandCollapseUpdate();

                using (GetBusyDisplay())
                    return Synchronize(seq, cE, tNodes, null);
            }
            finally
            {
                // allow expanded state but do not declare it as dirty
                EndExpandCollapseUpdate();

                // allow read selection
                m_ReadingSelection = readingSelection;

                m_SelectionAppliedToTree = false;
                HierarchyChanged?.Invoke(this, null);
            }
        }
        #endregion

        #region specific lock handling
        // used to prevent the following lines, since they execute OnAfterExpand and OnAfterCollapse:
        //
        // tN.Expanded = true;
        // tN.Expanded = false;
        //
        // this in turn prevents modifying the tree within OnAfterExpand and OnAfterCollapse events
        //

        internal void BeginExpandCollapseUpdate()
        {
            // The lock is a counter, so nesting works: ReSynchronize and DoSynchronize together
            // raise it to 2 and back to 0. Every Begin must be paired with an End.
            FieldInfo ech;
            if (TryGetExpandCollapseLock(out ech))
            {
                int cnt = (int)ech.GetValue(TreeList);
                ech.SetValue(TreeList, ++cnt);
            }
        }

        internal void EndExpandCollapseUpdate()
        {
            FieldInfo ech;
            if (TryGetExpandCollapseLock(out ech))
            {
                int cnt = (int)ech.GetValue(TreeList);
                ech.SetValue(TreeList, --cnt);
            }

        }

        /// <summary>
        /// Returns false only when there is no TreeList. The private field lockExpandCollapse is
        /// looked up on the base type of the TreeList's runtime type.
        /// </summary>
        private bool TryGetExpandCollapseLock(out FieldInfo expandCollapseLock)
        {
            if (TreeList == null)
            {
                expandCollapseLock = null;
                return false;
            }

            expandCollapseLock = TreeList.GetType().BaseType.GetField("lockExpandCollapse", BindingFlags.Instance | BindingFlags.NonPublic);

            return true;
        }
        #endregion
    }
}
