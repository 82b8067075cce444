using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.GUIInterfaces;

namespace torneTec.Common.TreeView
{
  /// <summary>
  /// Represents a service point for supplemental information on a tree node.
  /// </summary>
  public interface IBasicTreeInfo
  {
    /// <summary>
    /// Gets the tree view source information.
    /// </summary>
    object TreeViewImplementation { get; }
  }
  /// <summary>
  /// Describes a service point to resolve handling the multi adjust state of TreeView.  
  /// </summary>
  public interface IAdjustEditor
  {
    /// <summary>
    /// Adjust the current display element of the TreeView, if required.
    /// </summary>
    /// <typeparam name="T">Tree view value type.</typeparam>
    /// <param name="treeView">The tree view which is affected.</param>
    /// <param name="v">The value to be evaluated/.</param>
    /// <param name="type">The type of v.</param>
    bool AdjustEditor<T>(TreeView<T> treeView, object v, IType type, T x, IColumn<T> col, bool editable, bool startedByTimer, bool mouseDown, bool mouseUp);

    /// <summary>
    /// Sets up editor, after it was dispalyed.
    /// </summary>
    /// <typeparam name="T">Tree view value type.</typeparam>
    /// <param name="treeView">The tree view which is affected.</param>
    void EditorShown<T>(TreeView<T> treeView, object v, IType type, T x, IColumn<T> col, bool startedByTimer, bool mouseDown, bool mouseUp);
  }
}
