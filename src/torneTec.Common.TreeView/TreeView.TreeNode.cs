/*
 * Supplies the tree's node type, which computes cell values, icons and children on demand from the
 * TreeView's sequence forest. It also supplies a forest view over the nodes currently in the
 * control. GetValue turns a column into its IColumn implementation, gets the node's value
 * sequence, and computes the hierarchy value from it. It then wraps the value in a TypedValue when
 * the editor needs an element type, and caches the result. Children are loaded by
 * BeforeExpandEventHandler only the first time a node that reports children has none.
 * CompleteTreeNodesForest exposes the control's nodes through the tree's filter, and it forces
 * that loading before it lists any children.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using data = torneTec.Common.Foundation.BasicDataStructures;
using ddata = torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.GUIDataStructures.Menus;



namespace torneTec.Common.TreeView
{

	public partial class TreeView<T>:
        TreeViewBase,
        IHierarchyVisualization<T>,
		IColumnVisualization<T>,
		IIconHierarchyVisualization<T>,
        ISelectionVisualization<T>,
		ISelectionProvider<T>,
        IDrawDropOnDescriptionTarget<T>,
        IHelpFunctorSupporter,
        IDebug
    {


        internal partial class TreeNode : TreeListNode
        {

            /// <summary>
            /// The column ID may be a TreeListColumn, a string or a boxed visible index. A string
            /// yields null, and an index is mapped to its column and resolved again. Any exception
            /// becomes a text starting with "Problem: ", returned as the cell value instead of
            /// being thrown.
            /// </summary>
            public override object GetValue(object columnID)
            {
                try
                {
                    TreeView<T> tV = TreeView;
                    TreeListColumn c = columnID as TreeListColumn;

                    if (c != null)
                    {
                        object v;
                        // Cached values are returned before any lookup. Only a fully computed
                        // value is stored at the end, so a null from a missing implementation or
                        // sequence is looked up again on every call.
                        if (CachedValue(out v, c))
                            return v;
                        IColumn<T> col = tV.GetColumnImplementation(c);
                        if (col == null)
                            return null;
                        IEnumerable<T> seq = tV.TryGetSequence(this);
                        if (seq == null)
                            return null;
                        v = col.HierarchyValue(seq);
                        IType elementType;
                        RepositoryItem rep = tV.GetRelevantRepositoryItem(seq, col, out elementType);
                        // When the repository item needs an IType, the raw value is paired with
                        // the element type reported by GetRelevantRepositoryItem.
                        if (tV.RepositoryItemRequiresIType(rep))
                        {
                            v = new TypedValue(elementType, v);
                        }
                        DoCacheValue(c, v);
                        return v;
                    }
                    else
                    {
                        string s = columnID as string;
                        if (s == null)
                        {
                            try
                            {
                                // A non-int ID throws on this cast, and an index with no visible
                                // column throws from ColumnByVisibleIndex. The empty catch
                                // swallows both, so the method falls through to return null.
                                int index = (int)columnID;
                                TreeListColumn c1 = ColumnByVisibleIndex(index);
                                // The recursive call passes a TreeListColumn, so it takes the
                                // first branch and uses the cache.
                                return GetValue(c1);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    return "Problem: " + e.ToString();
                }
                return null;
            }

            /// <summary>
            /// Returns -1 when there is no tree, no TypeIcon or no getter. Otherwise the getter is
            /// applied to LevelledValue and its result is looked up in m_ImageList. Exceptions go
            /// to ReportException and are rethrown only when it returns true; otherwise the result
            /// is -1.
            /// </summary>
            public override int ImageIndex
            {
                get
                {
                    TreeView<T> tV = TreeView;
                    if (tV == null || tV.TypeIcon == null)
                        return -1;
                    IFunction<Pair<int, T>, object> f = tV.TypeIcon.GetterFunction;
                    if (f == null)
                        return -1;
                    try
                    {
						return tV.m_ImageList.GetIndex(f.Apply(LevelledValue));
                    }
                    catch(Exception e)
                    {
                        if (TreeView.ReportException("ImageIndex", e))
                            throw e;
                        return -1;
                    }
                }
            }

            public override int SelectImageIndex
            {
                get
                {
                    // Mirrors ImageIndex, so a selected node shows its type icon. The setter still
                    // stores into the base, but this getter never reads that value back.
                    return ImageIndex; 
                }
                set
                {
                    base.SelectImageIndex = value;
                }
            }
            
            /// <summary>
            /// Works the same way as ImageIndex, but uses StateIcon. The setter stores into the
            /// base, and this getter does not read that value.
            /// </summary>
            public override int StateImageIndex
            {
                get
                {
                    TreeView<T> tV = TreeView;                    
                    if (tV.StateIcon == null)
                        return -1;
                    IFunction<Pair<int, T>, object> f = tV.StateIcon.GetterFunction;
                    if (f == null)
                        return -1;
                    try
                    {
						return tV.m_ImageList.GetIndex(f.Apply(LevelledValue));
                    }
                    catch(Exception e)
                    {
                        if (TreeView.ReportException("ImageIndex", e))
                            throw e;
                        return -1;
                    }
                }
                set
                {
                    base.StateImageIndex = value;
                }
            }

            /// <summary>
            /// Throws when p is not below the column count; it indexes all columns, hidden ones
            /// included.
            /// </summary>
            private TreeListColumn ColumnByAbsolutIndex(int p)
            {
                TreeList tL = TreeList;
                TreeListColumnCollection coll = tL.Columns;
                if(coll.Count <= p)
                {
                    throw new Exception("Column with absolute index " + p.ToString() + " does not exist");
                }
                return coll[p];
            }

            /// <summary>
            /// Scans every column and returns the first one whose VisibleIndex equals p. It throws
            /// when none matches.
            /// </summary>
            private TreeListColumn ColumnByVisibleIndex(int p)
            {
                TreeList tL = TreeList;
                TreeListColumnCollection coll = tL.Columns;
                foreach(TreeListColumn col in coll)
                {
                    if (col.VisibleIndex == p)
                        return col;
                }
                throw new Exception("Column with visible index " + p.ToString() + " does not exist");
            }

            /// <summary>
            /// Neither sender nor e is used, so CompleteTreeNodesForest can pass nulls. A node with
            /// children that already holds nodes is treated as loaded, which makes loading happen
            /// at most once per node.
            /// </summary>
            public void BeforeExpandEventHandler(TreeView<T> tree, object sender, BeforeExpandEventArgs e)
            {
                if (!HasChildren)
                    return;
                if (Nodes.Count > 0)
                    return;
                using (tree.GetBusyDisplay())
                {
                    // Updates and sorting are suspended while the nodes are appended. The finally
                    // block ends them in reverse order even if loading throws.
                    tree.TreeList.BeginUpdate();
                    tree.TreeList.BeginSort();
                    try
                    {
                    using (TreeView.GetForestTransaction())
                    {
                        IEnumerable<T> seq = tree.GetSequenceOriginal(this);
                        IEnumerable<T> children = tree.m_SeqForest.Children(seq);
                        // Leaf flags for all children are computed in one call and read in step
                        // with the children. This relies on both sequences having the same order
                        // and length: for children a, b and c, the third MoveNext pairs c with the
                        // third flag.
                        IEnumerator<bool> enumerator = tree.m_SeqForest.IsLeaf(tree.GetSequencesOriginal(this, children)).GetEnumerator();
                        foreach (T ch in children)
                        {
                            enumerator.MoveNext();
                            AppendNode(tree, Nodes, ch, tree.ID, Nodes, enumerator.Current);
                        }
                    }
                    }
                    finally
                    {
                        tree.TreeList.EndSort();
                        tree.TreeList.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Carries the given stack trace text as its message.
        /// </summary>
        private class DoHandleForestChangedCalledTwice : Exception
        {
            public DoHandleForestChangedCalledTwice(string stackTrace)
                : base(stackTrace)
            { }
        }


        private class FocusedNodeLevelInfo
        {

            /// <summary>
            /// The position fields start at int.MinValue, Rectangle.Empty and -1 until their
            /// setters assign real values.
            /// </summary>
            public FocusedNodeLevelInfo(TreeNode treeNode, T v)
            {
                TreeNode = treeNode;
                Value = v;
                TopVisibleNodeIndexDifference = int.MinValue;
                BoundingBox = Rectangle.Empty;
                ChildIndex = -1;
            }

            public TreeNode TreeNode { get; set; }
            public T Value { get; set; }
            public int TopVisibleNodeIndexDifference { get; set; }
            public Rectangle BoundingBox { get; set; }
            public int ChildIndex { get; set; }
        }

		private enum ColumnOperations
        {
            None,
            Add,
            Remove
        }
	}


    /// <summary>
    /// Exposes the control's nodes as a forest of R. Children casts its argument to
    /// TreeView&lt;T&gt;.TreeNode, so R values must be such nodes to get children.
    /// </summary>
    public class CompleteTreeNodesForest<T, R> : data.Forest.BasicForest<R>
    {

        private TreeView<T> m_TreeView;

        public CompleteTreeNodesForest(TreeView<T> tV)
        {
            m_TreeView = tV;
        }


        public override IEnumerable<R> TopNodes
        {
            get
            {
                // Brings the tree up to date before reading. ToList inside the transaction makes
                // the lazy filter run while the transaction is open, not after it is disposed.
                m_TreeView.EnsureUpToDate(false);
                using (m_TreeView.GetForestTransaction())
                {
                    return WrapTypelessEnumerable<R>.Create(Filter(m_TreeView.TreeList.Nodes)).ToList();
                }
            }

            set
            {
                // Top nodes come only from the control, so they cannot be assigned here.
                throw new Exception("The method or operation is not supported.");
            }
        }

        private IEnumerable<TreeListNode> Filter(TreeListNodes nodes)
		{
            // With no filter property or no getter, every node passes. Otherwise a node is kept
            // only when the filter accepts its sequence.
            IProperty<IEnumerable<T>, bool> p = m_TreeView.GetFilterProperty();
            if ( p == null )
                return nodes;
			IFunction<IEnumerable<T>, bool> filterFunction = p.GetterFunction;
			if ( filterFunction == null )
				return nodes;
			return nodes.Where(child => filterFunction.Apply(m_TreeView.GetSequence((TreeView<T>.TreeNode)child)));
		}
        
        public override IEnumerable<R> Children(R t)
        {
			TreeView<T>.TreeNode n = t as TreeView<T>.TreeNode;
            // A null node or one without children gives an empty sequence.
            if ( t == null || !n.HasChildren )
                return new EmptyEnumerable<R>();
            // Forces the lazy child loading so that Nodes is filled before it is filtered.
            n.BeforeExpandEventHandler(m_TreeView, null, null); 
            using (m_TreeView.GetForestTransaction())
            {
                return WrapTypelessEnumerable<R>.Create(Filter(n.Nodes)).ToList();
            }
        }
        
		public override bool IsLeaf(R t)
        {
            // Leaf detection is left to the base forest and does not trigger child loading.
            return base.IsLeaf(t);
        }
    }
}
