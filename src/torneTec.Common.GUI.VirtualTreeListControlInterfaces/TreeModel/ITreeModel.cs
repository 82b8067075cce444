using System;
using System.Collections.Generic;
using torneTec.Common.GUI.VirtualTreeListControlInterfaces.ColumnModel;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.TreeModel
{
    /// <summary>
    /// The data of a tree list: its items, their children and columns. The host supplies it
    /// through its <see cref="MetaModel.ITreeMetaModel{T}"/>.
    /// </summary>
    public interface ITreeModel<T>
    {
        /// <summary>
        /// The top item; it has a row only when the meta model shows the root.
        /// </summary>
        T Root { get; }

        /// <summary>
        /// The children of an item in their model order; null or empty when it has none.
        /// </summary>
        IEnumerable<T> GetChildren(T node);

        int GetChildrenCount(T node);

        Type GetNodeType(T node);

        /// <summary>
        /// True for an item whose children are read on its first expansion only.
        /// </summary>
        bool IsLazy(T node, Type nodeType);

        bool IsVisible(T node);

        IEnumerable<IColumnInfo> Columns { get; }

        /// <summary>
        /// Checks a new name for an item; the message says why it is not valid.
        /// </summary>
        bool IsValidName(string name, T node, out string message);
    }
}
