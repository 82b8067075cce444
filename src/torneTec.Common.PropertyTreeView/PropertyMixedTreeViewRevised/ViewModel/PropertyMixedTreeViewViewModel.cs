/*
 * Keeps every setting and result of a property tree view in one State<T> object and builds the
 * property tree for the selected entities through StateComputing<T>. The public properties read
 * from the current state. Changing the selection, view, tab or hierarchy mode does not edit the
 * current state: it clones it, moves the PropertyChanged subscription to the clone and starts a
 * tree computation. That computation runs either awaited with a Progress<T> or synchronously
 * inside a read transaction. Progress reports write views, tabs, the chosen tab, view and mode,
 * the threshold flags and the cached base tree into whichever state is current when the report
 * arrives.
 */
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.BasicDataStructures.Transaction;
using static torneTec.Common.PropertyTreeView.PropertyMixedTreeView.PropertyMixedTreeView;
using torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel.Auxiliary;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel
{
    public class PropertyMixedTreeViewViewModel<T> : IPropertyMixedTreeViewViewModel<T>, INotifyPropertyChanged, IProgress<StateComputingProgressArgument>
    {
        /// <summary>
        /// Passed unchanged to every StateComputing&lt;T&gt; call. It supplies the default tab and
        /// views, the two thresholds and the switch between the asynchronous and synchronous paths.
        /// </summary>
        private readonly PropertyMixedTreeViewViewModelArguments<T> arguments;
        /// <summary>
        /// Replaced by a clone on every selection, view, tab or hierarchy mode change. Only the
        /// current instance has StateOnPropertyChanged attached, so changes on a replaced state
        /// never reach this view model's PropertyChanged.
        /// </summary>
        private State<T> state;

        public IReadOnlyCollection<T> SelectedEntities
        {
            get => state.SelectedEntities;
            // Always runs a full reset and recompute, even when the same collection is assigned
            // again.
            set => ChangeStateSelectedEntities(value);
        }

        public bool IsSelected(T entity)
        {
            return state.IsSelected(entity);
        }

        public IReadOnlyCollection<string> AvailableViews => state.AvailableViews;

        public IReadOnlyCollection<string> AvailableTabs => state.AvailableTabs;

        public string SelectedView
        {
            get => state.SelectedView;
            // With no entities selected the view is only stored and the tree stays as it is.
            set => ChangeStateView(value);
        }

        public string SelectedTab
        {
            get => state.SelectedTab;
            // With no entities selected this setter changes nothing, not even the stored tab.
            set => ChangeStateTab(value);
        }

        public PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode SelectedHierarchyMode
        {
            get => state.SelectedHierarchyMode;
            set => ChangeStateHierachyMode(value);
        }

        public PropertyMixedTreeView.PropertyMixedTreeView.ExpandMode SelectedExpandMode
        {
            get => state.SelectedExpandMode;
            // This setter and the other plain setters below write straight into the current state,
            // without cloning or recomputing the tree.
            set => state.SelectedExpandMode = value;
        }

        public string NameFilter
        {
            get => state.NameFilter;
            set => state.NameFilter = value;
        }

        public bool OnlySettablePropertiesFilter
        {
            get => state.OnlySettablePropertiesFilter;
            set => state.OnlySettablePropertiesFilter = value;
        }

        public bool OnlySignificantPropertiesFilter
        {
            get => state.OnlySignificantPropertiesFilter;
            set => state.OnlySignificantPropertiesFilter = value;
        }

        public IForest<IPropertyMixedTreeViewNode<T>> PropertyTree => state.PropertyTree;

        public IEqualityComparer<IPropertyMixedTreeViewNode<T>> NodeEqualityComparer => state.NodeEqualityComparer;

        public IProperty<IPropertyMixedTreeViewNode<T>, object> NameProperty => state.NameProperty;

        public IProperty<IPropertyMixedTreeViewNode<T>, object> ValueProperty => state.ValueProperty;

        public ITransaction TransactionHandler
        {
            get => state.TransactionHandler;
            set => state.TransactionHandler = value;
        }

        public int TooManyEntitiesThreshold
        {
            get => state.TooManyEntitiesThreshold;
            set => state.TooManyEntitiesThreshold = value;
        }

        public int TooManySelectedEntitiesThreshold
        {
            get => state.TooManySelectedEntitiesThreshold;
            set => state.TooManySelectedEntitiesThreshold = value;
        }

        public bool TooManyEntitiesThresholdReached => state.TooManyEntitiesThresholdReached;

        public bool TooManySelectedEntitiesThresholdReached => state.TooManySelectedEntitiesThresholdReached;

        public PropertyMixedTreeViewViewModel([NotNull] PropertyMixedTreeViewViewModelArguments<T> arguments)
        {
            this.arguments = arguments;
            // Starts with only the default tab, the configured views, no tree, an empty selection,
            // quick expansion, Intersect mode and a SimpleTransaction. Intersect is passed both as
            // the selected mode and to the NameProperty so that the two agree.
            state = new State<T>(new[] { arguments.PropertiesConfiguration.DefaultTab }, arguments.PropertiesConfiguration.Views, null, false, false,
                Array.Empty<T>(), PropertyMixedTreeView.PropertyMixedTreeView.ExpandMode.ExpandQuick, PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode.Intersect,
                arguments.PropertiesConfiguration.DefaultTab, arguments.PropertiesConfiguration.DefaultView, new SimpleTransaction(), new NameProperty<T>(arguments, PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode.Intersect), new ValueProperty<T>(arguments),
                this.arguments.TooManyEntitiesThreshold, this.arguments.TooManySelectedEntitiesThreshold, new PropertyTreeFolded<T>.ManyToOneNodeAdapter.EqualityComparer());
            // Without this handler, property changes on the state would not be forwarded to
            // bindings on the view model.
            state.PropertyChanged += StateOnPropertyChanged;
        }

        private void ChangeStateSelectedEntities(IReadOnlyCollection<T> selectedEntities)
        {
            var oldState = state;
            // The old state is detached before the clone replaces it, so late writes to it, such
            // as a finishing computation, raise no event here.
            oldState.PropertyChanged -= StateOnPropertyChanged;
            
            state = (State<T>) oldState.Clone();
            // The cached base tree is taken out of the clone so the new selection is not built on
            // the old selection's tree. It is disposed further down.
            var oldNonTabSpecificBaseTree = state.NonTabSpecificBaseTreeCached;
            state.NonTabSpecificBaseTreeCached = null;
            
            state.PropertyChanged += StateOnPropertyChanged;

            // Cleared so that only ManyEntitiesDetermined and ManySelectedEntitiesDetermined
            // reports from the new computation can set these flags again.
            state.TooManyEntitiesThresholdReached = false;
            state.TooManySelectedEntitiesThresholdReached = false;

            state.SelectedEntities = selectedEntities;
            // New name and value properties are built for the new selection. The name property
            // gets the current hierarchy mode so it matches the state's mode.
            state.NamePropertyInternal = new NameProperty<T>(arguments, state.SelectedHierarchyMode);

            state.ValueProperty = new ValueProperty<T>(arguments);

            // In the asynchronous case RecomputeEntirePropertyTree returns at its first await, so
            // the code below runs before the tree is finished.
            if (state.SelectedEntities.Any())
            {
                RecomputeEntirePropertyTree();
            }
            else
            {
                // An empty selection restores the defaults from the constructor, except the
                // selected view, which is kept, and leaves no tree.
                state.AvailableTabs = new[] { arguments.PropertiesConfiguration.DefaultTab };
                state.AvailableViews = arguments.PropertiesConfiguration.Views;
                state.SelectedTab = arguments.PropertiesConfiguration.DefaultTab;
                state.PropertyTree = null;
            }

            // Null when no base tree had been reported for the previous selection, for example
            // because it was empty.
            if (oldNonTabSpecificBaseTree != null)
            {
                oldNonTabSpecificBaseTree.Cached.Dispose();
                oldNonTabSpecificBaseTree.Dispose();
            }
        }

        private void ChangeStateView(string view)
        {
            var oldState = state;
            oldState.PropertyChanged -= StateOnPropertyChanged;

            state = (State<T>)oldState.Clone();
            state.PropertyChanged += StateOnPropertyChanged;

            state.SelectedView = view;

            if (state.SelectedEntities.Any())
            {
                RecomputeEntirePropertyTree();
            }
        }

        private async void ChangeStateTab(string tab)
        {
            // changing tabs requires the old state
            if (state.SelectedEntities.Any())
            {
                // ComputePropertyTreeAfterTabChange receives this old state, so it must be read
                // before state is replaced.
                var oldState = state;
                oldState.PropertyChanged -= StateOnPropertyChanged;

                state = (State<T>)oldState.Clone();
                state.PropertyChanged += StateOnPropertyChanged;

                state.SelectedTab = tab;
                // Captured so the result goes to this clone even if state is replaced while the
                // computation is awaited.
                var tabState = state;

                IForest<IPropertyMixedTreeViewNode<T>> tree;
                if (arguments.AsynchronousComputationsEnabled)
                {
                    // Progress<T> captures the current SynchronizationContext, so reports are
                    // posted back to the thread that set the tab. The synchronous path passes this
                    // instead, and reports then run at once on the calling thread.
                    var progress = new Progress<StateComputingProgressArgument>(((IProgress<StateComputingProgressArgument>)this).Report);
                    tree = await StateComputing<T>.ComputePropertyTreeAfterTabChange(state.TransactionHandler, arguments, oldState, tab, state.TooManyEntitiesThreshold, progress);
                }
                else
                {
                    // The synchronous computation reads the model inside one read transaction. The
                    // finally block ends it even if the computation throws.
                    var token = state.TransactionHandler.BeginReadTransaction();
                    try
                    {
                        tree = StateComputing<T>.ComputePropertyTreeAfterTabChange(arguments, oldState, tab, state.TooManyEntitiesThreshold, this);
                    }
                    finally
                    {
                        state.TransactionHandler.EndReadTransaction(token);
                    }
                }
                // The tree goes to the state that was created for this tab change, even if
                // another state is current when the computation finishes.
                tabState.PropertyTree = tree;
            }
        }

        private async void ChangeStateHierachyMode(PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode hierarchyMode)
        {
            var oldState = state;
            oldState.PropertyChanged -= StateOnPropertyChanged;

            state = (State<T>)oldState.Clone();
            state.PropertyChanged += StateOnPropertyChanged;

            state.SelectedHierarchyMode = hierarchyMode;
            // Unlike a selection change, the existing name property object is switched to the new
            // mode instead of being recreated.
            state.NamePropertyInternal.SetHierarchyMode(hierarchyMode);
            var modeState = state;

            // The mode is stored and applied to the name property even with no selection. Only the
            // tree computation is skipped.
            if (state.SelectedEntities.Any())
            {
                IForest<IPropertyMixedTreeViewNode<T>> tree;
                if (arguments.AsynchronousComputationsEnabled)
                {
                    var progress = new Progress<StateComputingProgressArgument>(((IProgress<StateComputingProgressArgument>)this).Report);
                    tree = await StateComputing<T>.ComputePropertyTreeAfterHierarchyModeChange(state.TransactionHandler, arguments, oldState, hierarchyMode, progress);
                }
                else
                {
                    var token = state.TransactionHandler.BeginReadTransaction();
                    try
                    {
                        tree = StateComputing<T>.ComputePropertyTreeAfterHierarchyModeChange(arguments, oldState, hierarchyMode, this);
                    }
                    finally
                    {
                        state.TransactionHandler.EndReadTransaction(token);
                    }
                }
                modeState.PropertyTree = tree;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void StateOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // The view model is given as the sender, so listeners see this object and not the
            // internal state.
            PropertyChanged?.Invoke(this, propertyChangedEventArgs);
        }

        [UsedImplicitly]
        private async void RecomputeEntirePropertyTree()
        {
            // The state is captured before the await. All arguments are also read from it before
            // the first await, so the computation matches this state even if state changes
            // meanwhile.
            var computedState = state;
            IForest<IPropertyMixedTreeViewNode<T>> tree;
            if (arguments.AsynchronousComputationsEnabled)
            {
                var progress = new Progress<StateComputingProgressArgument>(((IProgress<StateComputingProgressArgument>)this).Report);
                // The selected-entities threshold and the entities threshold are passed in that
                // order. ComputePropertyTree receives the full state as loose values rather than
                // an old state, because it rebuilds everything.
                tree = await StateComputing<T>.ComputePropertyTree(state.TransactionHandler, arguments, state.SelectedEntitiesAsHashSet, state.SelectedView, state.SelectedTab, state.SelectedHierarchyMode, state.NameProperty, state.ValueProperty, state.TooManySelectedEntitiesThreshold, state.TooManyEntitiesThreshold, progress);
            }
            else
            {
                var token = state.TransactionHandler.BeginReadTransaction();
                try
                {
                    tree = StateComputing<T>.ComputePropertyTree(arguments, state.SelectedEntitiesAsHashSet, state.SelectedView, state.SelectedTab, state.SelectedHierarchyMode, state.NameProperty, state.ValueProperty, state.TooManySelectedEntitiesThreshold, state.TooManyEntitiesThreshold, this);
                }
                finally
                {
                    state.TransactionHandler.EndReadTransaction(token);
                }
            }
            // A computation that is overtaken by a later change still fills its own, now detached,
            // state, and no event is raised for it.
            computedState.PropertyTree = tree;
        }

        /// <summary>
        /// Dispatches on the runtime type of the report. A report of any other type is ignored.
        /// </summary>
        void IProgress<StateComputingProgressArgument>.Report(StateComputingProgressArgument stateComputingProgressArgument)
        {
            if (stateComputingProgressArgument is AvailableViewsDetermined availableViewsArgument)
            {
                // The report writes into the state that is current now, which may already be newer
                // than the state the computation started from.
                state.AvailableViews = availableViewsArgument.AvailableViews;
            }
            else if (stateComputingProgressArgument is AvailableTabsDetermined availableTabsArgument)
            {
                state.AvailableTabs = availableTabsArgument.AvailableTabs;
            }
            else if (stateComputingProgressArgument is ViewDetermined viewArgument)
            {
                state.SelectedView = viewArgument.View;
            }
            else if (stateComputingProgressArgument is TabDetermined tabArgument)
            {
                state.SelectedTab = tabArgument.Tab;
            }
            else if (stateComputingProgressArgument is HierarchyModeDetermined hierarchyModeArgument)
            {
                state.SelectedHierarchyMode = hierarchyModeArgument.HierarchyMode;
            }
            else if (stateComputingProgressArgument is ManyEntitiesDetermined manyEntitiesArgument)
            {
                // The flag is set only when Count is strictly above Max. With Max 1000, Count 1001
                // gives true and Count 1000 gives false.
                state.TooManyEntitiesThresholdReached = manyEntitiesArgument.Count > manyEntitiesArgument.Max;
            }
            else if (stateComputingProgressArgument is ManySelectedEntitiesDetermined manySelectedEntitiesDetermined)
            {
                state.TooManySelectedEntitiesThresholdReached = manySelectedEntitiesDetermined.Count > manySelectedEntitiesDetermined.Max;
            }
            else if (stateComputingProgressArgument is NonTabSpecificBaseTreeDetermined<T> nonTabSpecificBaseTreeDetermined)
            {
                // This is the cached base tree that ChangeStateSelectedEntities removes from the
                // clone and disposes on the next selection change.
                state.NonTabSpecificBaseTreeCached = nonTabSpecificBaseTreeDetermined.Tree;
            }
        }
    }
}
