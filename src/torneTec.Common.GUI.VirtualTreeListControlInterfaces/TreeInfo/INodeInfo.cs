/*
 * Declares the members a tree-list row exposes without its item type: the check, edit, expand,
 * grey, select and reach state, counts of direct and nested children, lazy loading, level and
 * index, and whole-subtree expand and collapse.
 */
namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeInfo
{
    /// <summary>
    /// A row of the tree list, without its item type; implemented by <see cref="NodeInfo{T}"/>.
    /// </summary>
    public interface INodeInfo
    {
        string EditText { get; set; }

        int ChildCount { get; }

        int ChildCountRecursive { get; }

        bool HasChilds { get; }

        bool HasCollapsedChilds { get; }

        bool HasExpandedChilds { get; }

        bool HasChildrenLoaded { get; }

        bool IsChecked { get; set; }

        bool IsEditable { get; set; }

        bool IsExpanded { get; set; }

        bool IsGrayedOut { get; set; }

        bool IsReachable { get; }

        bool IsSelected { get; set; }

        bool IsLazy { get; }

        uint Level { get; }

        uint Index { get; }

        int GetChildrenCount();

        object ToObjectInfo();

        void CollapseAll();

        void ExpandAll();

        void RefreshIndex();
    }
}
