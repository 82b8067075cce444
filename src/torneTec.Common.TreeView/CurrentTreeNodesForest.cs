/*
 * Presents a tree view's currently visible list nodes as a forest. TopNodes first brings the tree
 * view up to date and then yields only the visible top-level nodes. Children runs the node's
 * before-expand handler before yielding its visible children, so that nodes not yet expanded are
 * filled in first. Assigning TopNodes throws.
 */
namespace torneTec.Common.TreeView {
  using System;
  using System.Collections.Generic;
  using Foundation.BasicDataStructures.Forest;
  using Foundation.GUIDataStructures;
  using Foundation.GUIInterfaces;
  using Foundation.BasicDataStructureInterfaces;
  using DevExpress.XtraTreeList;
  using Foundation.BasicDataStructures.Enumerable;
  using DevExpress.XtraTreeList.Nodes;

  // Needed because the children and in particular the isLeaph functions must take current node
  // expansion states into account
  class CurrentTreeNodesForest<T, R>:BasicForest<R> {
    /// <summary>
    /// Tree view whose TreeList supplies every node this forest yields.
    /// </summary>
    TreeView<T> m_TreeView;
    public CurrentTreeNodesForest(TreeView<T> tV)
      : base() {
      m_TreeView=tV;
    }
    public override IEnumerable<R> TopNodes {
      get {
        m_TreeView.EnsureUpToDate(false);
        return
          WrapTypelessEnumerable<R>.Create(
            CompareEnumerables.Filter<TreeListNode>(m_TreeView.TreeList.Nodes, tN=>tN.Visible));
      }
      set {
        throw new Exception("The method or operation is not supported.");
      }
    }
    public override IEnumerable<R> Children(R t) {
      TreeView<T>.TreeNode tN=t as TreeView<T>.TreeNode;
      if (t==null)
        return new EmptyEnumerable<R>();
      // Runs the node's before-expand handler with null arguments before the child nodes are
      // enumerated.
      tN.BeforeExpandEventHandler(m_TreeView, null, null);
      return
        WrapTypelessEnumerable<R>.Create(
          CompareEnumerables.Filter<TreeListNode>(tN.Nodes, cN=>cN.Visible));
    }
    public override bool IsLeaf(R t) {
      TreeView<T>.TreeNode tN=t as TreeView<T>.TreeNode;
      if (t==null) {
        return true;
      }
      // Unlike Children, this neither runs the expand handler nor filters by visibility. A node
      // whose children are all hidden is therefore not a leaf, even though Children yields nothing
      // for it.
      return !tN.Nodes.GetEnumerator().MoveNext();
    }
  }
}
