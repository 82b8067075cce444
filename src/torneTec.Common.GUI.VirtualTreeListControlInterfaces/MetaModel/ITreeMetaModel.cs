using torneTec.Common.GUI.VirtualTreeListControlInterfaces.ColumnModel;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.ContextMenuModel;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeModel;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.MetaModel
{
    /// <summary>
    /// Everything a tree list shows: the data, its state, the context menu and the first sort.
    /// </summary>
    public interface ITreeMetaModel<T>
    {
        ITreeModel<T> TreeModel { get; }

        /// <summary>
        /// May be null; the tree then keeps the check state in its nodes.
        /// </summary>
        ITreeStateModel<T> TreeStateModel { get; }

        TreeContextMenuModel ContextMenuModel { get; }

        /// <summary>
        /// The column sorted ascending after loading, or null.
        /// </summary>
        IColumnInfo InitiallySortedColumn { get; }

        bool IsRootVisible { get; }
    }
}
