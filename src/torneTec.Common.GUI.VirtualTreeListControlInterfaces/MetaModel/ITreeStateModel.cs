using System.Collections.Generic;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.MetaModel
{
    /// <summary>
    /// Keeps the check, expansion and selection state of the items of a tree list.
    /// </summary>
    public interface ITreeStateModel<T>
    {
        bool IsChecked(T node);

        /// <summary>
        /// The expansion of an item when the tree loads it.
        /// </summary>
        bool IsExpanded(T node);

        void SetChecked(T node, bool isChecked);

        void SetSelected(T node, bool isSelected);

        bool IsSelected(T node);

        void ClearSelection();

        IEnumerable<T> GetSelected();

        bool IsSelectionAllowed(T node);

        int SelectedCount { get; }
    }
}
