using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel.Auxiliary;
using HierarchyMode = torneTec.Common.PropertyTreeView.PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel
{
    /// <summary>
    /// Computes a state's property tree and reports each step through IProgress as soon as it is known:
    /// the selected entities and their number, the views, the view, the entities (selected ones and their
    /// ancestors) and their number, the tree of all their properties (kept for later tab and hierarchy mode
    /// changes), the tabs in which they have properties and the tab. The tree of a tab and hierarchy mode is
    /// the base tree cut to the tab, then for Intersect flattened to the selected entities, folded into one
    /// top node and cut to the properties all of them have; for Unite folded as it is; for Condense with the
    /// selected entities lifted to the top; in every mode sorted (properties by order number before objects).
    /// The asynchronous overloads run the computation on a worker inside a read transaction.
    /// </summary>
    public static class StateComputing<T>
    {
        public static Task<IForest<IPropertyMixedTreeViewNode<T>>> ComputePropertyTree(ITransaction transactionHandler,
            PropertyMixedTreeViewViewModelArguments<T> arguments, HashSet<T> selectedEntities, string view, string tab, HierarchyMode hierarchyMode,
            IProperty<IPropertyMixedTreeViewNode<T>, object> nameProperty, IProperty<IPropertyMixedTreeViewNode<T>, object> valueProperty,
            int tooManySelectedEntitiesThreshold, int tooManyEntitiesThreshold, IProgress<StateComputingProgressArgument> progress)
        {
            return InReadTransaction(transactionHandler, () => ComputePropertyTree(arguments, selectedEntities, view, tab, hierarchyMode, nameProperty, valueProperty,
                tooManySelectedEntitiesThreshold, tooManyEntitiesThreshold, progress));
        }

        public static IForest<IPropertyMixedTreeViewNode<T>> ComputePropertyTree(PropertyMixedTreeViewViewModelArguments<T> arguments,
            HashSet<T> selectedEntities, string view, string tab, HierarchyMode hierarchyMode,
            IProperty<IPropertyMixedTreeViewNode<T>, object> nameProperty, IProperty<IPropertyMixedTreeViewNode<T>, object> valueProperty,
            int tooManySelectedEntitiesThreshold, int tooManyEntitiesThreshold, IProgress<StateComputingProgressArgument> progress)
        {
            var configuration = arguments.PropertiesConfiguration;
            progress.Report(new ManySelectedEntitiesDetermined(selectedEntities.Count, tooManySelectedEntitiesThreshold));

            var views = configuration.Views;
            progress.Report(new AvailableViewsDetermined(views));
            if (!views.Contains(view))
            {
                view = configuration.DefaultView;
            }
            progress.Report(new ViewDetermined(view));

            var entitiesTree = new EntitiesTreeUnfolded<T>(arguments, selectedEntities);
            progress.Report(new ManyEntitiesDetermined(entitiesTree.Count, tooManyEntitiesThreshold));

            var baseTree = new NonTabSpecificBaseTree<T>(new PropertyTreeUnfolded<T>(arguments, view, entitiesTree), entitiesTree.Count);
            progress.Report(new NonTabSpecificBaseTreeDetermined<T>(baseTree));

            // A tab is available where a category or property of the selected entities is in it.
            var nodes = new ForestDepthFirstEnumerable<IPropertyMixedTreeViewNode<T>>(baseTree.Cached, baseTree.Cached.TopNodes, null)
                .Where(n => n.NodeType != "ObjectNode").ToList();
            IReadOnlyCollection<string> tabs = configuration.Tabs.Where(t => t == configuration.DefaultTab || nodes.Any(n => n.IsInTab(t))).ToList();
            progress.Report(new AvailableTabsDetermined(tabs));
            if (!tabs.Contains(tab))
            {
                tab = configuration.DefaultTab;
            }
            progress.Report(new TabDetermined(tab));

            return TabSpecificTree(arguments, baseTree.Cached, tab, hierarchyMode, nameProperty, valueProperty);
        }

        public static Task<IForest<IPropertyMixedTreeViewNode<T>>> ComputePropertyTreeAfterTabChange(ITransaction transactionHandler,
            PropertyMixedTreeViewViewModelArguments<T> arguments, State<T> oldState, string tab, int tooManyEntitiesThreshold,
            IProgress<StateComputingProgressArgument> progress)
        {
            return InReadTransaction(transactionHandler, () => ComputePropertyTreeAfterTabChange(arguments, oldState, tab, tooManyEntitiesThreshold, progress));
        }

        /// <summary>The tree of another tab from the old state's base tree (computed anew where it has none).</summary>
        public static IForest<IPropertyMixedTreeViewNode<T>> ComputePropertyTreeAfterTabChange(PropertyMixedTreeViewViewModelArguments<T> arguments,
            State<T> oldState, string tab, int tooManyEntitiesThreshold, IProgress<StateComputingProgressArgument> progress)
        {
            var baseTree = oldState.NonTabSpecificBaseTreeCached;
            if (baseTree == null)
            {
                return ComputePropertyTree(arguments, oldState.SelectedEntitiesAsHashSet, oldState.SelectedView, tab, oldState.SelectedHierarchyMode,
                    oldState.NameProperty, oldState.ValueProperty, oldState.TooManySelectedEntitiesThreshold, tooManyEntitiesThreshold, progress);
            }
            progress.Report(new ManyEntitiesDetermined(baseTree.EntityCount, tooManyEntitiesThreshold));
            progress.Report(new TabDetermined(tab));
            return TabSpecificTree(arguments, baseTree.Cached, tab, oldState.SelectedHierarchyMode, oldState.NameProperty, oldState.ValueProperty);
        }

        public static Task<IForest<IPropertyMixedTreeViewNode<T>>> ComputePropertyTreeAfterHierarchyModeChange(ITransaction transactionHandler,
            PropertyMixedTreeViewViewModelArguments<T> arguments, State<T> oldState, HierarchyMode hierarchyMode,
            IProgress<StateComputingProgressArgument> progress)
        {
            return InReadTransaction(transactionHandler, () => ComputePropertyTreeAfterHierarchyModeChange(arguments, oldState, hierarchyMode, progress));
        }

        /// <summary>The tree of another hierarchy mode from the old state's base tree (computed anew where it has none).</summary>
        public static IForest<IPropertyMixedTreeViewNode<T>> ComputePropertyTreeAfterHierarchyModeChange(PropertyMixedTreeViewViewModelArguments<T> arguments,
            State<T> oldState, HierarchyMode hierarchyMode, IProgress<StateComputingProgressArgument> progress)
        {
            progress.Report(new HierarchyModeDetermined(hierarchyMode));
            var baseTree = oldState.NonTabSpecificBaseTreeCached;
            if (baseTree == null)
            {
                return ComputePropertyTree(arguments, oldState.SelectedEntitiesAsHashSet, oldState.SelectedView, oldState.SelectedTab, hierarchyMode,
                    oldState.NameProperty, oldState.ValueProperty, oldState.TooManySelectedEntitiesThreshold, oldState.TooManyEntitiesThreshold, progress);
            }
            return TabSpecificTree(arguments, baseTree.Cached, oldState.SelectedTab, hierarchyMode, oldState.NameProperty, oldState.ValueProperty);
        }

        /// <summary>
        /// Computes on a worker. The steps reach the caller through its Progress, posted to the caller's
        /// synchronization context; the tree is posted there after them, so the caller has every step in its
        /// state before the tree (a computation that ended before the caller awaited it would else hand the
        /// tree over first).
        /// </summary>
        private static Task<IForest<IPropertyMixedTreeViewNode<T>>> InReadTransaction(ITransaction transactionHandler, Func<IForest<IPropertyMixedTreeViewNode<T>>> compute)
        {
            var context = SynchronizationContext.Current;
            var worker = Task.Run(() =>
            {
                var token = transactionHandler.BeginReadTransaction();
                try
                {
                    return compute();
                }
                finally
                {
                    transactionHandler.EndReadTransaction(token);
                }
            });
            if (context == null)
            {
                return worker;
            }
            var result = new TaskCompletionSource<IForest<IPropertyMixedTreeViewNode<T>>>();
            worker.ContinueWith(t => context.Post(_ =>
            {
                if (t.IsFaulted)
                {
                    result.SetException(t.Exception.InnerExceptions);
                }
                else
                {
                    result.SetResult(t.Result);
                }
            }, null), TaskScheduler.Default);
            return result.Task;
        }

        private static IForest<IPropertyMixedTreeViewNode<T>> TabSpecificTree(PropertyMixedTreeViewViewModelArguments<T> arguments,
            IForest<IPropertyMixedTreeViewNode<T>> baseTree, string tab, HierarchyMode hierarchyMode,
            IProperty<IPropertyMixedTreeViewNode<T>, object> nameProperty, IProperty<IPropertyMixedTreeViewNode<T>, object> valueProperty)
        {
            IForest<IPropertyMixedTreeViewNode<T>> tree = new FilterChildrenForest<IPropertyMixedTreeViewNode<T>>(baseTree, (parent, children) => children.Where(c => c.IsInTab(tab)));
            switch (hierarchyMode)
            {
                case HierarchyMode.Intersect:
                    tree = new PropertyTreeFilteredForCardinality<T>(new PropertyTreeFolded<T>(tab, nameProperty, valueProperty, hierarchyMode, new PropertyTreeIntersect<T>(tree)));
                    break;
                case HierarchyMode.Condense:
                    tree = new PropertyTreeFolded<T>(tab, nameProperty, valueProperty, hierarchyMode, new PropertyTreeCondense<T>(tree));
                    break;
                default:
                    tree = new PropertyTreeFolded<T>(tab, nameProperty, valueProperty, hierarchyMode, tree);
                    break;
            }
            return new PropertyTreeSorted<T>(arguments, hierarchyMode, tree);
        }
    }
}
