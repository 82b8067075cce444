/*
 * Holds static state shared by the tree-view code: one shared implementation cache, a snapshot of
 * the last editor cell and an obsolete map of repository items. ResetRepositoryItemCaches swaps in
 * a fresh shared cache. ResetTreeListCaches resets each given tree view.
 * SetSetValueForLastEditorCellFunctor writes the four last-editor properties in one call, and code
 * in the same assembly can read them back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraRichEdit;
using DevExpress.XtraEditors.Mask;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.GUIDataStructures;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Misc;

namespace torneTec.Common.TreeView {
  public static class HacksForDevExpress {
    /// <summary>
    /// The reset method replaces this instance rather than clearing it, so any code still holding
    /// the old reference keeps the old contents.
    /// </summary>
    internal static TreeViewImplementationCaches TreeViewImplementationCaches = new TreeViewImplementationCaches();

    /// <summary>
    /// Stays null until the first AddRepositoryItemToStandardMap call creates it. Each key pairs an
    /// IType with a bool.
    /// </summary>
    [Obsolete("Do not use. RepositoryItems should not be cached statically.")]
    static Dictionary<Pair<IType, bool>, RepositoryItem> sTypeRepositoryItemMapExternal = null;

    /// <summary>
    /// Lets an object expose the set of tree views it owns.
    /// </summary>
    public interface ITreeViewsOwner {
      IEnumerable<TreeViewBase> TreeViews();
    }

    public static void ResetRepositoryItemCaches() {
      TreeViewImplementationCaches = new TreeViewImplementationCaches();
    }

    public static void ResetTreeListCaches(params TreeViewBase[] treeViews) {
      // An empty argument list does nothing. A null element throws when its cache is read.
      foreach(var v in treeViews) {
        // A view without a cache is not given one, but every view still has its implementation
        // reset.
        if(v.TreeViewImplementationCaches != null) {
          v.TreeViewImplementationCaches = new TreeViewImplementationCaches();
        }
        v.ResetTreeViewImplementation();
      }
    }


    /// <summary>
    /// This and the three properties below form one snapshot. Their setters are private, so they
    /// change only together through SetSetValueForLastEditorCellFunctor.
    /// </summary>
    internal static Functor<IType, object, bool> SetValueForLastEditorCellFunctor {
      get;
      private set;
    }

    internal static object SetValueForLastEditorRowValue {
      get;
      private set;
    }

    internal static Control SetValueForLastEditorControl {
      get;
      private set;
    }

    internal static bool SetValueForLastEditorIsReadOnly {
      get;
      private set;
    }

    /// <summary>
    /// Each call overwrites all four values, so only the most recent editor is remembered, and it
    /// is shared across all tree views.
    /// </summary>
    public static void SetSetValueForLastEditorCellFunctor(Control ctrl, object rowValue, Functor<IType, object, bool> f, bool isReadOnly) {
      HacksForDevExpress.SetValueForLastEditorCellFunctor = f;
      HacksForDevExpress.SetValueForLastEditorRowValue = rowValue;
      HacksForDevExpress.SetValueForLastEditorControl = ctrl;
      HacksForDevExpress.SetValueForLastEditorIsReadOnly = isReadOnly;
    }

    [Obsolete("Do not use. This would fill a static cache of RepositoryItems which should not be cached statically."
      + "Instead, add a delegate that returns RepositoryItems via TreeViewBase.AddCalculateDefaultRepositoryItemFunctor.")]
    internal static void AddRepositoryItemToStandardMap(Pair<IType, bool> key, RepositoryItem value) {
      if(sTypeRepositoryItemMapExternal == null) {
        sTypeRepositoryItemMapExternal = new Dictionary<Pair<IType, bool>, RepositoryItem>();
      }
      // The indexer replaces the value for a duplicate key; Add would throw instead.
      sTypeRepositoryItemMapExternal[key] = value;
    }
  }
}
