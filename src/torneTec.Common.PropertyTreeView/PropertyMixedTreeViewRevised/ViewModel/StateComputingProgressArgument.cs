using System.Collections.Generic;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel
{
    /// <summary>
    /// A step of the computation of a <see cref="State{T}"/>'s property tree, reported through
    /// IProgress as soon as it is known: the view model writes it into its current state.
    /// </summary>
    public abstract class StateComputingProgressArgument
    {
    }

    /// <summary>The views that the configuration offers.</summary>
    public sealed class AvailableViewsDetermined : StateComputingProgressArgument
    {
        public AvailableViewsDetermined(IReadOnlyCollection<string> availableViews) { AvailableViews = availableViews; }

        public IReadOnlyCollection<string> AvailableViews { get; }

        public override string ToString() => $"AvailableViews: {string.Join(", ", AvailableViews)}";
    }

    /// <summary>The tabs in which the selected entities have properties, in the configuration's order.</summary>
    public sealed class AvailableTabsDetermined : StateComputingProgressArgument
    {
        public AvailableTabsDetermined(IReadOnlyCollection<string> availableTabs) { AvailableTabs = availableTabs; }

        public IReadOnlyCollection<string> AvailableTabs { get; }

        public override string ToString() => $"AvailableTabs: {string.Join(", ", AvailableTabs)}";
    }

    /// <summary>The view the tree is computed for (the default one where the selected view is not offered).</summary>
    public sealed class ViewDetermined : StateComputingProgressArgument
    {
        public ViewDetermined(string view) { View = view; }

        public string View { get; }

        public override string ToString() => $"View: {View}";
    }

    /// <summary>The tab the tree is computed for (the default one where the selected tab is not available).</summary>
    public sealed class TabDetermined : StateComputingProgressArgument
    {
        public TabDetermined(string tab) { Tab = tab; }

        public string Tab { get; }

        public override string ToString() => $"Tab: {Tab}";
    }

    /// <summary>The hierarchy mode the tree is computed for.</summary>
    public sealed class HierarchyModeDetermined : StateComputingProgressArgument
    {
        public HierarchyModeDetermined(PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode hierarchyMode) { HierarchyMode = hierarchyMode; }

        public PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode HierarchyMode { get; }

        public override string ToString() => $"HierarchyMode: {HierarchyMode}";
    }

    /// <summary>The number of entities in the tree (the selected ones and their ancestors) and its limit.</summary>
    public sealed class ManyEntitiesDetermined : StateComputingProgressArgument
    {
        public ManyEntitiesDetermined(int count, int max) { Count = count; Max = max; }

        public int Count { get; }

        public int Max { get; }

        public override string ToString() => $"Entities: {Count} (max {Max})";
    }

    /// <summary>The number of selected entities and its limit.</summary>
    public sealed class ManySelectedEntitiesDetermined : StateComputingProgressArgument
    {
        public ManySelectedEntitiesDetermined(int count, int max) { Count = count; Max = max; }

        public int Count { get; }

        public int Max { get; }

        public override string ToString() => $"SelectedEntities: {Count} (max {Max})";
    }

    /// <summary>The tree of the selected entities and all their properties, before it is cut to a tab and a hierarchy mode.</summary>
    public sealed class NonTabSpecificBaseTreeDetermined<T> : StateComputingProgressArgument
    {
        public NonTabSpecificBaseTreeDetermined(NonTabSpecificBaseTree<T> tree) { Tree = tree; }

        public NonTabSpecificBaseTree<T> Tree { get; }

        public override string ToString() => $"NonTabSpecificBaseTree: {Tree.EntityCount} entities";
    }
}
