/*
 * Holds one snapshot of the view model's inputs and outputs in private fields behind properties.
 * The settable members go through Set, which stores the value and then raises PropertyChanged; the
 * thresholds, the comparer and the cached base tree are plain properties that raise nothing. The
 * selection is kept twice, as the list handed out and as a hash set for membership tests. Both are
 * replaced here, never changed in place, because a clone shares every reference with the state it
 * came from.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using ExpandMode = torneTec.Common.PropertyTreeView.PropertyMixedTreeView.PropertyMixedTreeView.ExpandMode;
using HierarchyMode = torneTec.Common.PropertyTreeView.PropertyMixedTreeView.PropertyMixedTreeView.HierarchyMode;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel
{
    /// <summary>
    /// What the view model shows: the selection, views, tabs, modes, filters and the property tree computed
    /// for them. Each setter raises PropertyChanged with the name the view listens to. A state is cloned
    /// (shallow, without its listeners) whenever the selection, view, tab or hierarchy mode changes.
    /// </summary>
    public sealed class State<T> : INotifyPropertyChanged, ICloneable
    {
        private IReadOnlyCollection<string> availableTabs;
        private IReadOnlyCollection<string> availableViews;
        private string nameFilter;
        private bool onlySettablePropertiesFilter;
        private bool onlySignificantPropertiesFilter;
        private IReadOnlyCollection<T> selectedEntities;
        /// <summary>
        /// Mirror of selectedEntities for the constant-time lookups of IsSelected; it has to be
        /// rebuilt wherever selectedEntities changes, or the two disagree.
        /// </summary>
        private HashSet<T> selectedEntitiesAsHashSet;
        private ExpandMode selectedExpandMode;
        private HierarchyMode selectedHierarchyMode;
        private string selectedTab;
        private string selectedView;
        private ITransaction transactionHandler;
        private NameProperty<T> nameProperty;
        private IProperty<IPropertyMixedTreeViewNode<T>, object> valueProperty;
        private IForest<IPropertyMixedTreeViewNode<T>> propertyTree;
        private bool tooManyEntitiesThresholdReached;
        private bool tooManySelectedEntitiesThresholdReached;

        /// <summary>
        /// Unlike the SelectedEntities setter, this stores the given selection as it is, without
        /// taking a snapshot, and a null selection makes the HashSet constructor throw
        /// ArgumentNullException.
        /// </summary>
        public State(IReadOnlyCollection<string> availableTabs, IReadOnlyCollection<string> availableViews, string nameFilter,
            bool onlySettablePropertiesFilter, bool onlySignificantPropertiesFilter, IReadOnlyCollection<T> selectedEntities,
            ExpandMode selectedExpandMode, HierarchyMode selectedHierarchyMode, string selectedTab, string selectedView,
            ITransaction transactionHandler, NameProperty<T> nameProperty, IProperty<IPropertyMixedTreeViewNode<T>, object> valueProperty,
            int tooManyEntitiesThreshold, int tooManySelectedEntitiesThreshold, IEqualityComparer<IPropertyMixedTreeViewNode<T>> nodeEqualityComparer)
        {
            this.availableTabs = availableTabs;
            this.availableViews = availableViews;
            this.nameFilter = nameFilter;
            this.onlySettablePropertiesFilter = onlySettablePropertiesFilter;
            this.onlySignificantPropertiesFilter = onlySignificantPropertiesFilter;
            this.selectedEntities = selectedEntities;
            this.selectedEntitiesAsHashSet = new HashSet<T>(selectedEntities);
            this.selectedExpandMode = selectedExpandMode;
            this.selectedHierarchyMode = selectedHierarchyMode;
            this.selectedTab = selectedTab;
            this.selectedView = selectedView;
            this.transactionHandler = transactionHandler;
            this.nameProperty = nameProperty;
            this.valueProperty = valueProperty;
            TooManyEntitiesThreshold = tooManyEntitiesThreshold;
            TooManySelectedEntitiesThreshold = tooManySelectedEntitiesThreshold;
            NodeEqualityComparer = nodeEqualityComparer;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises on every assignment, even when the new value equals the old one, and only after
        /// the field is written, so a handler reading the property sees the new value; setting
        /// NameFilter to its current text still notifies listeners.
        /// </summary>
        private void Set<V>(ref V field, V value, string propertyName)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public IReadOnlyCollection<string> AvailableTabs { get => availableTabs; set => Set(ref availableTabs, value, nameof(AvailableTabs)); }

        public IReadOnlyCollection<string> AvailableViews { get => availableViews; set => Set(ref availableViews, value, nameof(AvailableViews)); }

        public string NameFilter { get => nameFilter; set => Set(ref nameFilter, value, nameof(NameFilter)); }

        public bool OnlySettablePropertiesFilter { get => onlySettablePropertiesFilter; set => Set(ref onlySettablePropertiesFilter, value, nameof(OnlySettablePropertiesFilter)); }

        public bool OnlySignificantPropertiesFilter { get => onlySignificantPropertiesFilter; set => Set(ref onlySignificantPropertiesFilter, value, nameof(OnlySignificantPropertiesFilter)); }

        public IReadOnlyCollection<T> SelectedEntities
        {
            get => selectedEntities;
            set
            {
                // A snapshot, so that later changes to the caller's collection do not alter the state.
                var snapshot = (value ?? Array.Empty<T>()).ToList();
                // Rebuilt before Set raises PropertyChanged, so a handler that calls IsSelected
                // already sees the new selection; a null value yields an empty selection.
                selectedEntitiesAsHashSet = new HashSet<T>(snapshot);
                Set(ref selectedEntities, snapshot, nameof(SelectedEntities));
            }
        }

        /// <summary>
        /// A fresh copy on every read, so a caller such as StateComputing, which passes it on as
        /// the selected entities, can change it without touching the set that this state and its
        /// clones share; each read costs one pass over the selection.
        /// </summary>
        public HashSet<T> SelectedEntitiesAsHashSet => new HashSet<T>(selectedEntitiesAsHashSet);

        /// <summary>
        /// A null entity is never reported as selected, even if the selection holds null.
        /// </summary>
        public bool IsSelected(T entity) => entity != null && selectedEntitiesAsHashSet.Contains(entity);

        public ExpandMode SelectedExpandMode { get => selectedExpandMode; set => Set(ref selectedExpandMode, value, nameof(SelectedExpandMode)); }

        public HierarchyMode SelectedHierarchyMode { get => selectedHierarchyMode; set => Set(ref selectedHierarchyMode, value, nameof(SelectedHierarchyMode)); }

        public string SelectedTab { get => selectedTab; set => Set(ref selectedTab, value, nameof(SelectedTab)); }

        public string SelectedView { get => selectedView; set => Set(ref selectedView, value, nameof(SelectedView)); }

        public ITransaction TransactionHandler { get => transactionHandler; set => Set(ref transactionHandler, value, nameof(TransactionHandler)); }

        /// <summary>The name property that follows the hierarchy mode; a new one is announced as NameProperty.</summary>
        public NameProperty<T> NamePropertyInternal { get => nameProperty; set => Set(ref nameProperty, value, nameof(NameProperty)); }

        /// <summary>
        /// Reads the same field as NamePropertyInternal, typed as a plain IProperty, so readers get
        /// the name property without access to its hierarchy-mode setter.
        /// </summary>
        public IProperty<IPropertyMixedTreeViewNode<T>, object> NameProperty => nameProperty;

        public IProperty<IPropertyMixedTreeViewNode<T>, object> ValueProperty { get => valueProperty; set => Set(ref valueProperty, value, nameof(ValueProperty)); }

        public IForest<IPropertyMixedTreeViewNode<T>> PropertyTree { get => propertyTree; set => Set(ref propertyTree, value, nameof(PropertyTree)); }

        /// <summary>
        /// Set only by the constructor and carried over by Clone, so every state derived from one
        /// shares its comparer.
        /// </summary>
        public IEqualityComparer<IPropertyMixedTreeViewNode<T>> NodeEqualityComparer { get; }

        /// <summary>
        /// The thresholds raise no PropertyChanged; StateComputing reads
        /// TooManySelectedEntitiesThreshold from the old state, and TooManyEntitiesThreshold too
        /// after a hierarchy mode change.
        /// </summary>
        public int TooManyEntitiesThreshold { get; set; }

        public int TooManySelectedEntitiesThreshold { get; set; }

        public bool TooManyEntitiesThresholdReached { get => tooManyEntitiesThresholdReached; set => Set(ref tooManyEntitiesThresholdReached, value, nameof(TooManyEntitiesThresholdReached)); }

        public bool TooManySelectedEntitiesThresholdReached { get => tooManySelectedEntitiesThresholdReached; set => Set(ref tooManySelectedEntitiesThresholdReached, value, nameof(TooManySelectedEntitiesThresholdReached)); }

        /// <summary>The tree of all tabs computed for the selection, kept for tab and hierarchy mode changes.</summary>
        public NonTabSpecificBaseTree<T> NonTabSpecificBaseTreeCached { get; set; }

        /// <summary>
        /// Shallow copy: the clone shares the selection list and hash set, the name and value
        /// properties, the property tree and the cached base tree with this state, so disposing
        /// that base tree through one state affects every state sharing it.
        /// </summary>
        public object Clone()
        {
            var clone = (State<T>)MemberwiseClone();
            // MemberwiseClone also copies the event's delegate; without clearing it, the old
            // state's listeners would hear every change made to the clone.
            clone.PropertyChanged = null;
            return clone;
        }
    }
}
