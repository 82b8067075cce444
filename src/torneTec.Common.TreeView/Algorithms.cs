using System;
using System.Collections.Generic;
using System.Xml;

using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GraphAlgorithms;
using torneTec.Common.Foundation.BasicDataStructures;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.BasicDataStructures.ReadSet;
using torneTec.Common.Foundation.BasicDataStructures.SeqForest;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.GUIDataStructures;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace torneTec.Common.TreeView {
  using torneTec.Common.Foundation.BasicDataStructures.Containers;
      
      
  /// <summary>
  ///   Collection of large algorithms related to the class <see cref="TreeView&lt;T&gt;"/>
  /// </summary>
  public static class Algorithms 
  {
    /// <summary>
    ///   Ensures that the element <paramref name="r"/> in the <see cref="TreeView&lt;T&gt;"/> is expanded.
    /// </summary>
    /// <typeparam name="T">Value type of the tree view.</typeparam>
    /// <typeparam name="R">Expected type of the element to be expanded.</typeparam>
    /// <param name="tV">Tree view to expand the element in.</param>
    /// <param name="r">Element to be expanded.</param>
    public static void ExpandPathToNode<T,R>(TreeView<T> tV, R r) {
      // Begin and End calls may nest. Outer loops wrap many ExpandPathToNode calls in one
      // unbound-load bracket, so the grid updates once instead of once per node.
      tV.TreeList.BeginUnboundLoad();
      try {
        tV.BeginExpandCollapseUpdate();
        IProperty<R, Boolean> p=tV.GetTreeNodeExpandedProperty<R>();
        IFunction<R, Boolean> getter=p.GetterFunction;
        IFunction<Pair<R, Boolean>, Boolean> setter=p.SetterFunction;
        // The null check comes after the Begin calls, inside the try block. The finally still
        // pairs them with their End calls even on this early return.
        if (r==null) {
          return;
        }
        // The search starts from the parent, so r itself is never expanded. Only its ancestors are
        // opened, enough to show r.
        r=tV.ParentTreeNode<R>(r);
        while (r!=null) {
          // Only collapsed ancestors are written. Ancestors that are already expanded are left
          // untouched.
          if (!getter.Apply(r)) {
            setter.Apply(new Pair<R, Boolean>(r, true));
          }
          r=tV.ParentTreeNode<R>(r);
        }
      }
      finally {
        tV.EndExpandCollapseUpdate();
        tV.TreeList.EndUnboundLoad();
      }
    }


    /// <summary>
    ///   Expands all elements <paramref name="eN"/> in the <see cref="TreeView&lt;T&gt;"/>.
    /// </summary>
    /// <typeparam name="T">Value type of the tree view.</typeparam>
    /// <typeparam name="R">Expected type of the element to be expanded.</typeparam>
    /// <param name="tV">Tree view to expand the elements in.</param>
    /// <param name="eN">Enumeration of elements to be expanded.</param>
    public static void ExpandPathsToNodes<T,R>(TreeView<T> tV, IEnumerable<R> eN) {
      if (eN==null) {
        return;
      }
      tV.TreeList.BeginUnboundLoad();
      try {
        foreach (R r in eN) {
          ExpandPathToNode<T, R>(tV, r);
        }
      }
      finally {
        tV.TreeList.EndUnboundLoad();
      }
    }


    /// <summary>
    ///   Expands all elements which correspond to <paramref name="eN"/> in the <see cref="TreeView&lt;T&gt;"/>.
    /// </summary>
    /// <typeparam name="T">Value type of the tree view.</typeparam>
    /// <param name="tV">Tree view to expand the elements in.</param>
    /// <param name="eN">Enumeration of elements to be expanded.</param>
    public static void ExpandPathsToRelatedNodes<T>(TreeView<T> tV, IEnumerable<T> eN) {
      if (eN==null) {
        return;
      }
      tV.TreeList.BeginUnboundLoad();
      try {
        foreach (T t in eN) {
          IEnumerable<TreeListNode> nE=tV.RepresentingTreeNodes<TreeListNode>(t);
          ExpandPathsToNodes<T, TreeListNode>(tV, nE);
        }
      }
      finally {
        tV.TreeList.EndUnboundLoad();
      }
    }


    /// <summary>
    ///   Makes existing node entries visible (with expanding the path).
    ///   Does expand all nodes along the path but does not modify collapsed subtrees just to create missing elements.
    /// </summary>
    /// <typeparam name="T">Value type of the tree view.</typeparam>
    /// <param name="tV">Tree view to show the elements in.</param>
    /// <param name="eN">Enumeration of elements to be found.</param>
    /// <param name="scroll">Should scroll to the last found node?</param>
    public static void MakeExistingNodesVisible<T>(TreeView<T> tV, IEnumerable<T> eN, Boolean scroll) {
      if (eN==null) {
        return;
      }
      tV.TreeList.BeginUnboundLoad();
      try {
        TreeListNode lastNode=null;
        foreach (T t in eN) {
          IEnumerable<TreeListNode> nE=tV.RepresentingTreeNodes<TreeListNode>(t);
          foreach (TreeListNode n in nE) {
            lastNode=n;
            ExpandPathToNode<T, TreeListNode>(tV, n);
          }
        }
        // Only the last node of the last element is scrolled to. Earlier matches are expanded but
        // may stay off-screen.
        if (lastNode!=null && scroll) {
          tV.MakeNodeVisible<TreeListNode>(lastNode);
        }
      }
      finally {
        tV.TreeList.EndUnboundLoad();
      }
    }    
    
    
    /// <summary>
    ///   Makes requested node entries visible (with expanding the path).
    /// </summary>
    /// <remarks>
    /// <para>
    ///   Does expand all nodes along the path but does not modify collapsed nodes just to create missing elements.
    /// </para>
    /// <para>
    ///   Hint functor is optimization only and could be <c>null</c>. If available, it should guess a parent node for a given element.
    /// </para>
    /// <para>
    ///   This method is very performance critical. It visits only a limited number of nodes
    ///   to improve speed. The limit could be set by the parameter <paramref name="maxVisits"/>.
    ///   By default this is the maximum of a long value. So all nodes are visited.
    /// </para>
    /// </remarks>
    /// <typeparam name="T">Value type of the tree view.</typeparam>
    /// <param name="tV">Tree view to show the elements in.</param>
    /// <param name="eN">Enumeration of elements to be found.</param>
    /// <param name="scroll">Should scroll to the last found node?</param>
    /// <param name="hintFunctor">Functor giving hints for the search.</param>
    public static void MakeNodesVisible<T>(TreeView<T> tV, IEnumerable<T> eN, Boolean scroll, 
      Functor<T, IEnumerable<T>> hintFunctor) {
      MakeNodesVisible(tV, eN, scroll, hintFunctor, Int64.MaxValue);
    }


    /// <summary>
    ///   Makes requested node entries visible (with expanding the path).
    /// </summary>
    /// <remarks>
    /// <para>
    ///   Does expand all nodes along the path but does not modify collapsed subtrees just to create missing elements.
    /// </para>
    /// <para>
    ///   Hint functor is optimization only and could be <c>null</c>. If available, it should guess a parent node for a given element.
    /// </para>
    /// </remarks>
    /// <typeparam name="T">Value type of the tree view.</typeparam>
    /// <param name="tV">Tree view to show the elements in.</param>
    /// <param name="eN">Enumeration of elements to be found.</param>
    /// <param name="scroll">Should scroll to the last found node?</param>
    /// <param name="hintFunctor">Functor giving hints for the search.</param>
    /// <param name="maxVisits">Limits the number of visited nodes.</param>
    public static void MakeNodesVisible<T>(TreeView<T> tV, IEnumerable<T> eN, Boolean scroll, 
      Functor<T, IEnumerable<T>> hintFunctor, Int64 maxVisits) {
      if (eN==null) {
        return;
      }
      TreeListNode lastNode=null;
      try {
        tV.TreeList.BeginUnboundLoad();
        IEnumerable<TreeListNode> nE=FindNodes<T, TreeListNode>(tV, eN, hintFunctor, maxVisits);
        foreach (TreeListNode n in nE) {
          lastNode=n;
          ExpandPathToNode<T, TreeListNode>(tV, n);
        }
      }
      finally {
        tV.TreeList.EndUnboundLoad();
      }
      // Scrolling happens after EndUnboundLoad, once the expansions are applied. This differs from
      // the other overloads, which scroll inside the bracket.
      if (scroll && lastNode!=null) {
        tV.MakeNodeVisible<TreeListNode>(lastNode);
      }
    }


    /// <summary>
    ///   Expan the given paths in the <paramref name="tV"/>.
    /// </summary>
    /// <typeparam name="T">Value type of the tree view.</typeparam>
    /// <param name="tV">Tree view containing the given elements.</param>
    /// <param name="paths">Paths to expand.</param>
    /// <param name="scroll">Scroll to the last navigated path?</param>
    public static void MakeNodesVisible<T>(TreeView<T> tV, IEnumerable<IEnumerable<T>> paths, Boolean scroll=true) {
      try {
        tV.TreeList.BeginUnboundLoad();
        TreeListNode lastNode=null;        
        IForest<TreeListNode> f=tV.CompleteTreeNodesForest<TreeListNode>();
        IEqualityComparer<T> eC=tV.ElementEqualityComparer;
        Functor<T, TreeListNode, Boolean> resultFunctor=
          delegate(T e, TreeListNode treeNode) { return eC.Equals(e, tV.RepresentedValue<TreeListNode>(treeNode)); };
        // A null paths enumeration is not checked for here. Passing null fails inside the try
        // block.
        foreach (IEnumerable<T> path in paths) {
          TreeListNode endNode;
          // Paths that cannot be matched in the created node forest are skipped. Only paths that
          // match fully are expanded.
          if (EnumerableHelper.TryFindPathInForest<T, TreeListNode>(path, f, resultFunctor, out endNode)) {
            lastNode=endNode;
            ExpandPathToNode<T, TreeListNode>(tV, endNode);
          }
        }
        if (scroll && lastNode!=null) {
          tV.MakeNodeVisible<TreeListNode>(lastNode);
        }
      }
      finally {
        tV.TreeList.EndUnboundLoad();
      }      
    }
    

    /// <summary>
    ///   Reverts a given sequence.
    /// </summary>
    /// <typeparam name="T">Value type of the sequence.</typeparam>
    /// <param name="l">Sequence to revert.</param>
    /// <returns>Reverted sequence.</returns>
    private static LinkedList<T> Revert<T>(LinkedList<T> l) {
      // Prepending while walking forward reverses the order. For example, [1,2,3] becomes [3,2,1].
      // A null list stands for empty and gives null.
      LinkedList<T> r=null;
      while (l!=null) {
        r=LinkedListHelper.Prepend(r, l.Payload);
        l=l.Tail;
      }
      return r;
    }


    /// <summary>
    ///   Makes requested node entries visible (with expanding the path).
    /// </summary>
    /// <remarks>
    ///   Does expand the paths to all matching nodes.
    /// </remarks>
    /// <typeparam name="T">Value type of the tree view.</typeparam>
    /// <param name="tV">Tree view to modify.</param>
    /// <param name="relevantNodePredicate">Functor which returns <c>true</c>
    ///   for all paths which should be to be made visible.</param>
    /// <param name="scroll">Should scroll to the last found node?</param>
    public static void MakeNodesVisible<T>(TreeView<T> tV, 
      Functor<IEnumerable<T>, Boolean> relevantNodePredicate, Boolean scroll=true) {
      ISeqForest<T> f=tV.SeqForest;
      Functor<LinkedList<T>, LinkedList<T>> createEntry=delegate(LinkedList<T> x) { return x; };
      #pragma warning disable RefCounting1 // Reference counting header is missing.
      // Depth-first paths come out as linked lists with the deepest element first. The predicate
      // therefore sees each path leaf-first.
      IEnumerable<LinkedList<T>> allPaths=SeqForestDepthFirstEnumerable.Create(f, createEntry);
      IEnumerable<LinkedList<T>> relevantPaths=
        CompareEnumerables.Filter(allPaths, delegate(LinkedList<T> x) {
          return relevantNodePredicate(LinkedListHelper.GetEnumerable(x));
        });
      IEnumerable<IEnumerable<T>> relevantPaths2=
        CompareEnumerables.Map(relevantPaths, delegate(LinkedList<T> x) {
          // The path is reversed into root-first order, because TryFindPathInForest walks a path
          // from the top nodes downward.
          return LinkedListHelper.GetEnumerable(Revert(x));
        });
      #pragma warning restore RefCounting1
      MakeNodesVisible(tV, relevantPaths2, scroll);
    } 


    /// <summary>
    ///   Searches all nodes <paramref name="eN"/> in the <see cref="TreeView{T}"/>.
    /// </summary>
    /// <typeparam name="T">Inner type of the <see cref="TreeView{T}"/>.</typeparam>
    /// <typeparam name="R">Node type of the hierarchy.</typeparam>
    /// <param name="tV">The <see cref="TreeView{T}"/>.</param>
    /// <param name="eN">Enumeration of associated elements to be searched.</param>
    /// <param name="hintFunctor">Functor which yields the parent element of a given element. Only for performance optimization.</param>
    /// <returns>Enumeration of all found nodes.</returns>
    public static IEnumerable<R> FindNodes<T,R>(TreeView<T> tV, IEnumerable<T> eN, Functor<T,IEnumerable<T>> hintFunctor) {
      return FindNodes<T,R>(tV, eN, hintFunctor, Int64.MaxValue);
    }


    /// <summary>
    ///   Searches all nodes <paramref name="eN"/> in the <see cref="TreeView{T}"/>.
    /// </summary>
    /// <typeparam name="T">Inner type of the <see cref="TreeView{T}"/>.</typeparam>
    /// <typeparam name="R">Node type of the hierarchy.</typeparam>
    /// <param name="tV">The <see cref="TreeView{T}"/>.</param>
    /// <param name="eN">Enumeration of associated elements to be searched.</param>
    /// <param name="hintFunctor">Functor which yields the parent element of a given element. Only for performance optimization.</param>
    /// <param name="maxVisits">Limits the number of visited nodes.</param>
    /// <returns>Enumeration of all found nodes.</returns>
    public static IEnumerable<R> FindNodes<T,R>(TreeView<T> tV, 
      IEnumerable<T> eN, 
      Functor<T,IEnumerable<T>> hintFunctor,
      Int64 maxVisits) {
      List<R> results=new List<R>();
      if (eN==null) {
        return results;
      }
      // Elements that are already represented by a created node are answered directly. Only the
      // rest go into toBeFound and need a search of the forest.
      Set<T> toBeFound=new Set<T>();
      #pragma warning disable RefCounting1 // Reference counting header is missing.
      foreach (T t in eN) {
        IEnumerable<R> nE=tV.RepresentingTreeNodes<R>(t);
        Boolean found=false;
        // Only the first representing node of each element is taken. The break ignores any further
        // nodes that show the same element.
        foreach (R node in nE) {
                        found=true;
          results.Add(node);
          break;
        }
        if (!found) {
          // When a hint functor is given and it returns null for an element, that element is
          // dropped completely and will not be searched for. This null is different from an empty
          // result.
          if (hintFunctor==null || hintFunctor(t)!=null) {
            toBeFound.Add(t);
          }
        }
      }
      if (toBeFound.Count==0) {
        return results;
      }
      Functor<R, Boolean> rF=null;
      if (hintFunctor!=null) {
        Functor<T, IEnumerable<T>> parentF=
          delegate(T t) {
            IEnumerable<T> r=hintFunctor(t);
            if (r==null) {
              return new EmptyEnumerable<T>();
            }
            return r;
          };
        Functor<IEnumerable<T>> topNodesF=null;
        // The hint forest has no top nodes. It is walked only from the toBeFound elements, along
        // the hinted parents, as its children.
        FunctorBasedForest<T> hintForest=new FunctorBasedForest<T>(topNodesF);
        hintForest.ChildNodesFunctor=parentF;
        ForestDepthFirstEnumerable<T> fE=
          new ForestDepthFirstEnumerable<T>(hintForest, toBeFound, tV.ElementEqualityComparer);
        Set<T> parentSet=new Set<T>();
        // ParentSet collects the toBeFound elements together with all their transitive hinted
        // parents. The search then goes only into nodes whose value is in this set.
        parentSet.Add(fE);
        // If the set is empty, rF stays null and the search is not restricted.
        if (parentSet.Count>0) {
          rF=delegate(R r) { return parentSet.IsIn(tV.RepresentedValue<R>(r)); };
        }
      }
      CollectAllVisitor<R> r2=new CollectAllVisitor<R>();
      // The search stops once as many nodes are collected as there were elements left to find. The
      // cast to Int32 assumes this count fits.
      r2.MaxElements=(Int32)toBeFound.Count;
      IEqualityComparer<T> eCBase=tV.ElementEqualityComparer;
      // Nodes are compared by the values they represent, using the view's element comparer. Two
      // nodes showing equal values count as the same node in the search.
      Functor<R, R, Boolean> eC=delegate(R x, R y) {
          return eCBase.Equals(tV.RepresentedValue<R>(x), tV.RepresentedValue<R>(y));
        };
      Functor<R, Int32> hC=delegate(R x) { return eCBase.GetHashCode(tV.RepresentedValue<R>(x)); };
      // The element is removed from toBeFound when it is first matched. A later node with an equal
      // value is then not accepted, so each element gives at most one result.
      Functor<R, Boolean> eF=
        delegate(R r) {
          T t=tV.RepresentedValue<R>(r);
          if (toBeFound.IsIn(t)) {
            toBeFound.Remove(t);
            return true;
          }
          return false;
        };
      FunctorBasedEqualityComparer<R> fC=new FunctorBasedEqualityComparer<R>(eC, hC);
      // maxVisits caps the number of nodes visited, so elements may stay unfound. Those are simply
      // missing from the results and raise no error.
      torneTec.Common.Foundation.GraphAlgorithms.FindNodes.Find<R>(tV.CompleteTreeNodesForest<R>(), null, r2, eF, rF, fC, maxVisits);
      foreach (R n in r2.Elements) {
        results.Add(n);
      }      
      #pragma warning restore RefCounting1
      return results;
    }


    /// <summary>
    ///   Searches for node entries that correspond to the sequence <paramref name="partialPath"/>
    ///   startin at node positions <paramref name="startNodes"/>.
    /// </summary>
    /// <typeparam name="T">Value type of the tree view.</typeparam>
    /// <typeparam name="R">Type of the tree nodes.</typeparam>
    /// <param name="tV">Tree view with the node positions.</param>
    /// <param name="startNodes">Parent nodes for <paramref name="partialPath"/>.</param>
    /// <param name="partialPath">Path to match.</param>
    /// <param name="resultReporter">Functor to be applied on each found node to continue or abort search.</param>
    /// <returns><c>False</c>, if aborted; <c>true</c> if completed.</returns>
    public static Boolean FindNodesWithPartialPath<T, R>(TreeView<T> tV, IEnumerable<R> startNodes,
        IEnumerable<T> partialPath, Functor<R, Boolean> resultReporter) {
      IForest<R> f=tV.CompleteTreeNodesForest<R>();
      if (startNodes==null) {
        startNodes=f.TopNodes;
      }
      Boolean found=false;
      R r=default(R);
      // Each step searches for the next path element below the one node found in the previous
      // step. For the path [a, b], b is searched for only under the first match of a.
      foreach (T t in partialPath) {
        // Object.Equals is used here rather than the view's element comparer. This can match
        // differently from the other search methods.
        Functor<R, Boolean> partF=delegate(R i) { return Object.Equals(tV.RepresentedValue<R>(i), t); };
        found=torneTec.Common.Foundation.GraphAlgorithms.FindNodes.FindOne(out r, f, startNodes, partF);
        // A path that does not match ends the search as completed and returns true. The reporter
        // is never called in that case.
        if (!found) {
          return true;
        }
        startNodes=new List<R>(new R[] { r });
      }
      // This case is reached only when partialPath is empty. The search then counts as completed
      // and no node is reported.
      if (!found) {
        return true;
      }
      // The reporter's result becomes the return value, so returning false reports the search as
      // aborted.
      return resultReporter(r);
    }


    /// <summary>
    ///   Computes the string representation of the complete path;
    ///   designed for exporting; uses the column classes <see cref="IColumn{T}"/>.
    /// </summary>
    /// <typeparam name="T">Inner type of the <see cref="TreeView{T}"/>.</typeparam>
    /// <param name="t">Primary node of the path.</param>
    /// <param name="column">Column to get the string of.</param>
    /// <returns>String representing the value.</returns>
    [Obsolete("Use GetExportValue() taking an IEnumerable<T>")]
    public static String GetExportValue<T>(T t, IColumn<T> column) {
      return GetExportValue(new OneValueEnumerable<T>(t), column);
    }


    /// <summary>
    ///   Computes the string representation of the complete path;
    ///   designed for exporting; uses the column classes <see cref="IColumn{T}"/>.
    /// </summary>
    /// <typeparam name="T">Inner type of the <see cref="TreeView{T}"/>.</typeparam>
    /// <param name="seq">Primary node of the path.</param>
    /// <param name="column">Column to get the string of.</param>
    /// <returns>String representing the value.</returns>
    public static String GetExportValue<T>(IEnumerable<T> seq, IColumn<T> column) {
      try {
        // Any exception from the column is turned into its text and exported as the cell value.
        // The export is never aborted this way.
        Object o=column.HierarchyValue(seq);
        IType t=column.ValueType(seq);
        if (t!=null) {
          // The column's type formats the value, including null. The object's own ToString is used
          // only when there is no type.
          return t.ValueToString(o);
        }
        if (o==null) {
          // A null value without a type gives null. XmlWriter then writes the attribute with an
          // empty value.
          return null;
        }
        return o.ToString();
      }
      catch (Exception e) {
        return e.ToString();
      }
    }


    /// <summary>
    ///   Computes the string representation of the complete path;
    ///   designed for exporting; uses the column classes <see cref="IColumn{T}"/>.
    /// </summary>
    /// <typeparam name="T">Inner type of the <see cref="TreeView{T}"/>.</typeparam>
    /// <param name="t">Primary node of the path.</param>
    /// <param name="column">Column to get the string of.</param>
    /// <returns>String representing the edit state.</returns>
    [Obsolete("Use GetIsReadOnly() taking an IEnumerable<T>")]
    public static String GetIsReadOnly<T>(T t, IColumn<T> column) {
      return GetIsReadOnly(new OneValueEnumerable<T>(t), column);
    }


    /// <summary>
    ///   Computes the string representation of the complete path;
    ///   designed for exporting; uses the column classes <see cref="IColumn{T}"/>.
    /// </summary>
    /// <typeparam name="T">Inner type of the <see cref="TreeView{T}"/>.</typeparam>
    /// <param name="seq">Primary node of the path.</param>
    /// <param name="column">Column to get the string of.</param>
    /// <returns>String representing the edit state.</returns>
    public static String GetIsReadOnly<T>(IEnumerable<T> seq, IColumn<T> column) {
      try {
        // The result is inverted: an editable cell is exported as "False" for read-only.
        Boolean b=column.IsEditable(seq);
        if (b) {
          return "False";
        }
        else {
          return "True";
        }
      }
      catch (Exception e) {
        return e.ToString();
      }
    }


    /// <summary>
    ///   Normalizes element names containing problematic characters (' ', '(', ')').
    /// </summary>
    /// <param name="name">Name to normalize.</param>
    /// <returns>Normalized name.</returns>
    private static String NormalizeAttributeName(String name) {
      // Only space and both parentheses are replaced. For example, "Size (mm)" becomes
      // "Size__mm_".
      name=name.Replace(' ', '_');
      name=name.Replace('(', '_');
      name=name.Replace(')', '_');
      return name;
    }


    /// <summary>
    ///   Worker function for <see cref="ExportToXML{T}(String, ISeqForest{T}, IEnumerable{IColumn{T}}, IReadSet{String}, IEqualityComparer{T}, XmlWriter)"/>.
    /// </summary>
    /// <typeparam name="T">Inner type of the <see cref="TreeView{T}"/>.</typeparam>
    /// <param name="baseSeq">Base sequence to start with.</param>
    /// <param name="nodes">Nodes to attach to <code>baseSeq</code>.</param>
    /// <param name="visited">Set see previously visited nodes.</param> 
    /// <param name="depth">Current hierarchy depth, 0 is for the root(s).</param>
    /// <param name="forest">Forest for recursion.</param>
    /// <param name="columns">Columns to export.</param>
    /// <param name="infos">Infos to export, if not <c>null</c>.</param>
    /// <param name="writer">Writer to write the output.</param>
    public static void ExportToXML<T>(LinkedList<T> baseSeq, IEnumerable<T> nodes, Set<T> visited, Int32 depth, ISeqForest<T> forest,
        IEnumerable<IColumn<T>> columns, IReadSet<String> infos, XmlWriter writer) {
      // The four flags are read once per call and not per column. The strings must match exactly:
      // ReadOnly, ValueList, Range and Type. Any other entry in infos is ignored.
      Boolean wRo=infos.IsIn("ReadOnly");
      Boolean wVL=infos.IsIn("ValueList");
      Boolean wRa=infos.IsIn("Range");
      Boolean wTy=infos.IsIn("Type");
      IType vSPType=null;
      // Type output also needs this service point to be non-null. If it is null, the Type
      // attribute is left out silently.
      if (wTy) {
        vSPType=torneTec.Common.Foundation.BasicDataStructureInterfaces.ITypeServicePoint.ITypeType;
      }
      foreach (T t in nodes) {
        // Each path is built newest-first: the current element is the head and baseSeq, its
        // ancestors, is the tail. The path is shared, never copied, so sibling paths reuse the
        // same ancestor cells.
        LinkedList<T> seq=new LinkedList<T>(t, baseSeq);
        IEnumerable<T> seq2=LinkedListHelper.GetEnumerable(seq);
        // Visited holds only the elements on the current root-to-node path, not everything
        // exported so far. An element met again on its own ancestor path is written as
        // RevisitedItem and not descended into. This stops cycles, while a shared child under two
        // different parents is still exported in full under each.
        Boolean revisit=visited.IsIn(t);
        if (!revisit) {
          visited.Add(t);
        }
        if (revisit) {
          writer.WriteStartElement("RevisitedItem");
        }
        else {
          writer.WriteStartElement("Item");
        }
        foreach (IColumn<T> column in columns) {
          writer.WriteStartElement("Column");
          writer.WriteAttributeString("Name", column.Caption);
          writer.WriteAttributeString("Value", GetExportValue(seq2, column));
          if (wRo) {
            writer.WriteAttributeString("ReadOnly", GetIsReadOnly(seq2, column));
          }
          if (wTy && vSPType!=null) {
            // The type attribute is taken from the single element t, while the value, read-only
            // state, range and value list are taken from the whole path seq2.
            IType tp=column.ValueType(t);
            writer.WriteAttributeString("Type", vSPType.ValueToString(tp));
          }
          // Range and value list are written only for editable cells. Read-only cells get at most
          // Name, Value, ReadOnly and Type.
          if (column.IsEditable(seq2)) {
            IType tp=column.ValueType(seq2);
            if (tp!=null) {
              // A range type is written as a Range element and never also as a ValueList, even
              // when ValueList is requested.
              if (wRa && tp.IsRangeType) {    
                writer.WriteStartElement("Range");
                writer.WriteStartElement("LowerBound");
                writer.WriteAttributeString("Included", tp.RangeTypeLowerBoundIncluded.ToString());
                writer.WriteAttributeString("Value", GetValueAsString(tp, tp.RangeTypeLowerBound));
                writer.WriteEndElement();
                writer.WriteStartElement("UpperBound");
                writer.WriteAttributeString("Included", tp.RangeTypeUpperBoundIncluded.ToString());
                writer.WriteAttributeString("Value", GetValueAsString(tp, tp.RangeTypeUpperBound));
                writer.WriteEndElement();
                writer.WriteEndElement();
              }
              else if (wVL) {
                IEnumerable<Object> values=tp.Values;
                if (values!=null) {
                  writer.WriteStartElement("ValueList");
                  foreach (Object v in values) {
                    writer.WriteStartElement("Value");
                    writer.WriteAttributeString("Rating", GetRateIsValue(tp, v));
                    writer.WriteString(GetValueAsString(tp, v));
                    writer.WriteEndElement();
                  }
                  writer.WriteEndElement();
                }
              }
            }
          }
          writer.WriteEndElement();
        }
        // Recursion runs before the element is closed, so child Item elements nest inside their
        // parent's Item after all of its Column elements.
        if (!revisit) {
          ExportToXML(seq, forest.Children(LinkedListHelper.GetEnumerable(seq)), visited, depth+1, 
            forest, 
            columns, infos, writer);
          // Removing the element after its subtree is done keeps visited equal to the current
          // ancestor path. Without this removal, a second, non-cyclic occurrence elsewhere would
          // be cut short as a revisit.
          visited.Remove(t);
        }
        writer.WriteEndElement();
      }
    }


    /// <summary>
    ///   Produce the value as a something which could be written.
    /// </summary>
    /// <param name="type">Type related to the value.</param>
    /// <param name="v">Value to produce the result for</param>
    /// <returns>Exported string.</returns>
    private static String GetValueAsString(IType type, Object v) {
      try {
        return type.ValueToString(v);
      }
      catch (Exception e) {
        return e.ToString();
      }
    }


    /// <summary>
    ///   Produce the value as a something which could be written.
    /// </summary>
    /// <param name="type">Type related to the value.</param>
    /// <param name="v">Value to produce the result for</param>
    /// <returns>Exported string.</returns>
    private static String GetRateIsValue(IType type, Object v) {
      try {
        Double d=type.RateIsValue(v);
        // The rating is formatted with the current culture, so the decimal separator depends on
        // the machine.
        return d.ToString();
      }
      catch (Exception e) {
        return e.ToString();
      }
    }


    /// <summary>
    ///   Export functionality to support exporting the view to an XML file or stream.
    /// </summary>
    /// <remarks>
    /// <para>
    ///   Top no creation requires an element. This should guarantee that the structure fit to the tree view.
    /// </para>
    /// <para>
    ///   As example child A1 under node A and child B1 under node B for the same column value C
    ///   would be finally created only once as well as child A2 and B2 would have just one parent 
    ///   (which parent depends from the order the nodes are inserted).
    /// </para>
    /// <para>
    ///   This method should not create any node entries in the tree view.
    ///   But card2 C2 may be moved to the "higher rank" (higher by ordering) child B1 to preserve these ranks.
    /// </para>
    /// </remarks>
    /// <typeparam name="T">Inner type of the <see cref="TreeView{T}"/>.</typeparam>
    /// <param name="topName">Name to use for the output of the root element.</param>
    /// <param name="forest">Forest to use for ordering and child search.</param>
    /// <param name="columns">Columns to display.</param>
    /// <param name="infos">Infos to display (if not <c>null</c>; only 'ReadOnly', 'ValueList', 'Range' and 'Type' are supported).</param>
    /// <param name="eC">Element equality comparer.</param>
    /// <param name="writer">Output for the produced results.</param>
    public static void ExportToXML<T>(String topName, ISeqForest<T> forest, IEnumerable<IColumn<T>> columns,
        IReadSet<String> infos, IEqualityComparer<T> eC, XmlWriter writer) {
      // A null infos set means that no extra information is written, only Name and Value for each
      // column.
      if (infos==null) {
        infos=new Set<String>();
      }
      // The comparer decides which elements count as one for revisit detection, so it should match
      // the forest's notion of identity.
      Set<T> visited=new Set<T>(eC);
      writer.WriteStartElement(topName);
      // A null list is the empty path, and its children are the top nodes of the forest.
      LinkedList<T> baseSeq=null;
      ExportToXML<T>(baseSeq, forest.Children(
        LinkedListHelper.GetEnumerable(baseSeq)), visited, 0, 
        forest, 
        columns, infos, writer);
      writer.WriteEndElement();
    }


    /// <summary>
    ///   Export functionality to support exporting the view to an XML file or stream.
    /// </summary>
    /// <remarks>
    /// <para>
    ///   Top no creation requires an element. This should guarantee that the structure fit to the tree view.
    /// </para>
    /// <para>
    ///   As example child A1 under node A and child B1 under node B for the same column value C
    ///   would be finally created only once as well as child A2 and B2 would have just one parent 
    ///   (which parent depends from the order the nodes are inserted).
    /// </para>
    /// <para>
    ///   This method should not create any node entries in the tree view.
    ///   But card2 C2 may be moved to the "higher rank" (higher by ordering) child B1 to preserve these ranks.
    /// </para>
    /// </remarks>
    /// <typeparam name="T">Inner type of the <see cref="TreeView{T}"/>.</typeparam>
    /// <param name="topName">Name to use for the output of the root element.</param>
    /// <param name="forest">Forest to use for ordering and child search.</param>
    /// <param name="columns">Columns to display.</param>
    /// <param name="infos">Infos to display (if not <c>null</c>; only 'ReadOnly', 'ValueList', 'Range' and 'Type' are supported).</param>
    /// <param name="eC">Element equality comparer.</param>
    /// <param name="writer">Output for the produced results.</param>
    public static void ExportToXML<T>(String topName, ILevelledForest<T> forest, IEnumerable<IColumn<T>> columns,
        IReadSet<String> infos, IEqualityComparer<T> eC, XmlWriter writer) {
      ISeqForest<T> f2=SeqForestCreator.CreateForILevelledForest<T>(forest);
      ExportToXML(topName, f2, columns, infos, eC, writer);
    }


    /// <summary>
    ///   Export functionality to support exporting the view to an XML file or stream.
    /// </summary>
    /// <remarks>
    /// <para>
    ///   Top no creation requires an element. This should guarantee that the structure fit to the tree view.
    /// </para>
    /// <para>
    ///   As example child A1 under node A and child B1 under node B for the same column value C
    ///   would be finally created only once as well as child A2 and B2 would have just one parent 
    ///   (which parent depends from the order the nodes are inserted).
    /// </para>
    /// <para>
    ///   This method should not create any node entries in the tree view.
    ///   But card2 C2 may be moved to the "higher rank" (higher by ordering) child B1 to preserve these ranks.
    /// </para>
    /// </remarks>
    /// <typeparam name="T">Inner type of the <see cref="TreeView{T}"/>.</typeparam>
    /// <param name="topName">Name to use for the output of the root element.</param>
    /// <param name="forest">Forest to use for ordering and child search.</param>
    /// <param name="columns">Columns to display.</param>
    /// <param name="eC">Element equality comparer.</param>
    /// <param name="writer">Output for the produced results.</param>
    public static void ExportToXML<T>(String topName, IForest<T> forest, IEnumerable<IColumn<T>> columns, IEqualityComparer<T> eC,
        XmlWriter writer) {
      ExportToXML<T>(topName, forest, columns, null, eC, writer);
    }


    /// <summary>
    ///   Export functionality to support exporting the view to an XML file or stream.
    /// </summary>
    /// <remarks>
    /// <para>
    ///   Top no creation requires an element. This should guarantee that the structure fit to the tree view.
    /// </para>
    /// <para>
    ///   As example child A1 under node A and child B1 under node B for the same column value C
    ///   would be finally created only once as well as child A2 and B2 would have just one parent 
    ///   (which parent depends from the order the nodes are inserted).
    /// </para>
    /// <para>
    ///   This method should not create any node entries in the tree view.
    ///   But card2 C2 may be moved to the "higher rank" (higher by ordering) child B1 to preserve these ranks.
    /// </para>
    /// </remarks>
    /// <typeparam name="T">Inner type of the <see cref="TreeView{T}"/>.</typeparam>
    /// <param name="topName">Name to use for the output of the root element.</param>
    /// <param name="forest">Forest to use for ordering and child search.</param>
    /// <param name="columns">Columns to display.</param>
    /// <param name="infos">Infos to display (if not <c>null</c>; only 'ReadOnly', 'ValueList', 'Range' and 'Type' are supported).</param>
    /// <param name="eC">Element equality comparer.</param>
    /// <param name="writer">Output for the produced results.</param>
    public static void ExportToXML<T>(String topName, IForest<T> forest, IEnumerable<IColumn<T>> columns, IEnumerable<String> infos, 
        IEqualityComparer<T> eC, XmlWriter writer) {
      ISeqForest<T> f2=SeqForestCreator.CreateForIForest<T>(forest);
      Set<String> i2=new Set<String>();
      if (infos!=null) {
        // Duplicate names fold into the set. Names that are not supported are carried along but
        // have no effect.
        i2.Add(infos);
      }
      ExportToXML<T>(topName, f2, columns, i2, eC, writer);
    }    


    /// <summary>
    ///   Worker function for <see cref="ExportToCSV&lt;T&gt;(IEnumerable&lt;T&gt;, Set&lt;T&gt;, Int32, ILevelledForest&lt;T&gt;, VoidFunctor&lt;Int32, T, Boolean&gt;)"/>.
    /// </summary>
    /// <typeparam name="T">Inner type the <see cref="TreeView{T}"/>.</typeparam>
    /// <param name="nodes">Nodes to handle.</param>
    /// <param name="visited">Set see previously visited nodes.</param>
    /// <param name="depth">Current hierarchy depth, 0 is for the root(s).</param>
    /// <param name="forest">Forest for recursion.</param>
    /// <param name="rowWriter">Functor which produces the output.</param>
    public static void ExportToCSV<T>(IEnumerable<T> nodes, Set<T> visited, Int32 depth, ILevelledForest<T> forest,
      VoidFunctor<Int32, T, Boolean> rowWriter) {
      ISeqForest<T> f2=SeqForestCreator.CreateForILevelledForest<T>(forest);
      ExportToCSV(nodes, visited, depth, f2, rowWriter);
    }


    /// <summary>
    ///   Worker function for <see cref="ExportToCSV&lt;T&gt;(IEnumerable&lt;T&gt;, Set&lt;T&gt;, Int32, ISeqForest&lt;T&gt;, VoidFunctor&lt;Int32, T, Boolean&gt;)"/>.
    /// </summary>
    /// <typeparam name="T">Inner type the <see cref="TreeView{T}"/>.</typeparam>
    /// <param name="nodes">Nodes to handle.</param>
    /// <param name="visited">Set see previously visited nodes.</param>
    /// <param name="depth">Current hierarchy depth, 0 is for the root(s).</param>
    /// <param name="forest">Forest for recursion.</param>
    /// <param name="rowWriter">Functor which produces the output.</param>
    public static void ExportToCSV<T>(IEnumerable<T> nodes, Set<T> visited, Int32 depth, ISeqForest<T> forest,
        VoidFunctor<Int32, T, Boolean> rowWriter) {      
      LinkedList<T> baseSeq=null;
      ExportToCSV(baseSeq, nodes, visited, depth, forest, rowWriter);
    }


    /// <summary>
    ///   Worker function for <see cref="ExportToCSV&lt;T&gt;(LinkedList&lt;T&gt;, IEnumerable&lt;T&gt;, Set&lt;T&gt;, Int32, ISeqForest&lt;T&gt;, VoidFunctor&lt;Int32, T, Boolean&gt;)"/>.
    /// </summary>
    /// <typeparam name="T">Inner type the <see cref="TreeView{T}"/>.</typeparam>
    /// <param name="baseSeq">Part of the sequence which is to be ignored.</param>
    /// <param name="nodes">Nodes to handle.</param>
    /// <param name="visited">Set see previously visited nodes.</param>
    /// <param name="depth">Current hierarchy depth, 0 is for the root(s).</param>
    /// <param name="forest">Forest for recursion.</param>
    /// <param name="rowWriter">Functor which produces the output.</param>
    public static void ExportToCSV<T>(LinkedList<T> baseSeq, IEnumerable<T> nodes, Set<T> visited, Int32 depth,
        ISeqForest<T> forest, VoidFunctor<Int32, T, Boolean> rowWriter) {
      VoidFunctor<Int32, IEnumerable<T>, Boolean> rW2=delegate(Int32 depth1, IEnumerable<T> elemPath1, Boolean visited1) {
        // Index 0 of the leaf-first path is the current element itself. The row writer gets only
        // that element, not its ancestors.
        rowWriter(depth1, CompareEnumerables.AccessIndex<T>(elemPath1, 0), visited1); };
      ExportToCSV(baseSeq, nodes, visited, depth, forest, rW2);
    }


    /// <summary>
    /// Worker function for <see cref="ExportToCSV&lt;T&gt;(LinkedList&lt;T&gt;, IEnumerable&lt;T&gt;, Set&lt;T&gt;, Int32, ISeqForest&lt;T&gt;, VoidFunctor&lt;Int32, IEnumerable&lt;T&gt;, Boolean&gt;)"/>.
    /// </summary>
    /// <typeparam name="T">Inner type the <see cref="TreeView{T}"/>.</typeparam>
    /// <param name="baseSeq">Part of the sequence which is to be ignored.</param>
    /// <param name="nodes">Nodes to handle.</param>
    /// <param name="visited">Set see previously visited nodes.</param>
    /// <param name="depth">Current hierarchy depth, 0 is for the root(s).</param>
    /// <param name="forest">Forest for recursion.</param>
    /// <param name="rowWriter">Functor which produces the output.</param>
    public static void ExportToCSV<T>(LinkedList<T> baseSeq, IEnumerable<T> nodes, Set<T> visited, Int32 depth, 
        ISeqForest<T> forest, VoidFunctor<Int32, IEnumerable<T>, Boolean> rowWriter) {      
      foreach (T t in nodes) {
        // Visited holds only the current ancestor path, as in the XML export. A repeated ancestor
        // writes one row marked as revisited and is not expanded again.
        Boolean revisit=visited.IsIn(t);
        if (!revisit) {
          visited.Add(t);
        }
        LinkedList<T> seq=new LinkedList<T>(t, baseSeq);
        IEnumerable<T> seq2=LinkedListHelper.GetEnumerable(seq);
        // The row is written before its children, giving pre-order output with depth 0 for the top
        // nodes.
        rowWriter(depth, seq2, revisit);
        if (!revisit) {
          ExportToCSV(seq, forest.Children(seq2), visited, depth+1, forest, rowWriter);
          visited.Remove(t);
        }
      }
    }


    /// <summary>
    ///   Export functionality to support exporting the view to a CSV file or stream.
    /// </summary>
    /// <typeparam name="T">Inner type the <see cref="TreeView{T}"/>.</typeparam>
    /// <param name="forest">Forest to use for ordering and child search.</param>
    /// <param name="rowWriter">Functor producing the output.</param>
    /// <param name="eC">Element equality comparer.</param>
    public static void ExportToCSV<T>(IForest<T> forest, VoidFunctor<Int32, T, Boolean> rowWriter,
        IEqualityComparer<T> eC) {
      ISeqForest<T> f2=SeqForestCreator.CreateForIForest<T>(forest);
      ExportToCSV(f2, rowWriter, eC);
    }


    /// <summary>
    ///   Export functionality to support exporting the view to a CSV file or stream.
    /// </summary>
    /// <typeparam name="T">Inner type the <see cref="TreeView{T}"/>.</typeparam>
    /// <param name="forest">Forest to use for ordering and child search.</param>
    /// <param name="rowWriter">Functor producing the output.</param>
    /// <param name="eC">Equality comparer for elements.</param>
    public static void ExportToCSV<T>(ILevelledForest<T> forest, VoidFunctor<Int32, T, Boolean> rowWriter,
        IEqualityComparer<T> eC) {
      ISeqForest<T> f2=SeqForestCreator.CreateForILevelledForest<T>(forest);
      ExportToCSV(f2, rowWriter, eC);
    }


    /// <summary>
    ///   Export functionality to support exporting the view to a CSV file or stream.
    /// </summary>
    /// <typeparam name="T">Inner type the <see cref="TreeView{T}"/>.</typeparam>
    /// <param name="forest">Forest to use for ordering and child search.</param>
    /// <param name="rowWriter">Functor producing the output.</param>
    /// <param name="eC">Equality comparer for elements.</param>
    public static void ExportToCSV<T>(ISeqForest<T> forest, VoidFunctor<Int32, T, Boolean> rowWriter,
      IEqualityComparer<T> eC) {
      Set<T> visited=new Set<T>(eC);
      LinkedList<T> baseSeq=null;
      ExportToCSV(baseSeq, forest.Children(LinkedListHelper.GetEnumerable(baseSeq)), visited, 0, forest, rowWriter);
    }
  }
}
