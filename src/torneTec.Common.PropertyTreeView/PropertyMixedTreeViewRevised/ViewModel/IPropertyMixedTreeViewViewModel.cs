/*
 * Declares what the view binds to. The settable members carry the user's choices: selection, view,
 * tab, hierarchy and expand modes, filters and the transaction handler. The get-only members hold
 * what is offered or computed for those choices, and INotifyPropertyChanged is how the view learns
 * that either kind has changed.
 */
using System.Collections.Generic;
using System.ComponentModel;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel
{
    /// <summary>
    /// What the Revised <see cref="PropertyMixedTreeView{T}"/> shows and changes: the selected entities,
    /// views, tabs, modes and filters, and the property tree computed for them.
    /// </summary>
    public interface IPropertyMixedTreeViewViewModel<T> : INotifyPropertyChanged
    {
        IReadOnlyCollection<T> SelectedEntities { get; set; }

        bool IsSelected(T entity);

        IReadOnlyCollection<string> AvailableViews { get; }

        IReadOnlyCollection<string> AvailableTabs { get; }

        string SelectedView { get; set; }

        string SelectedTab { get; set; }

        PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode SelectedHierarchyMode { get; set; }

        PropertyMixedTreeView.PropertyMixedTreeView.ExpandMode SelectedExpandMode { get; set; }

        string NameFilter { get; set; }

        bool OnlySettablePropertiesFilter { get; set; }

        bool OnlySignificantPropertiesFilter { get; set; }

        /// <summary>
        /// A node of this forest may stand for several folded nodes (see CombinedNodes);
        /// NameProperty and ValueProperty give the two columns shown for each row.
        /// </summary>
        IForest<IPropertyMixedTreeViewNode<T>> PropertyTree { get; }

        IEqualityComparer<IPropertyMixedTreeViewNode<T>> NodeEqualityComparer { get; }

        IProperty<IPropertyMixedTreeViewNode<T>, object> NameProperty { get; }

        IProperty<IPropertyMixedTreeViewNode<T>, object> ValueProperty { get; }

        ITransaction TransactionHandler { get; set; }

        bool TooManyEntitiesThresholdReached { get; }

        bool TooManySelectedEntitiesThresholdReached { get; }
    }
}
