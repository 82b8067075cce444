/*
 * Builds the forest of generic objects shown in the tree view from a context forest and the
 * current selection, and places it in a decorator forest. ResetForest moves to the UI thread and
 * calls GetGenericObjectForest. That method refreshes the context forest and a snapshot of the
 * selection, then checks selection and display limits. It either returns a reshaped, folded and
 * filtered forest, or shows an overlay and returns an empty forest. ResetForest then wraps the
 * result so each child list lists property nodes by OrderNumber first, then object nodes grouped
 * by UI type. Forest-valued members are replaced through DisposableBase reference-counting helpers
 * rather than by plain assignment.
 */
#pragma warning disable IDE0130

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using torneTec.Common.BasicDotNetControls;
using torneTec.Common.ExtendedTreeView;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.BasicDataStructures.Transaction;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GraphAlgorithms;
using torneTec.Common.Foundation.GUIDataStructures;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.PropertyTreeView.Interfaces;
using torneTec.Common.TreeView;
using static torneTec.Common.PropertyTreeView.PropertyMixedTreeView.PropertyMixedTreeView;
using static torneTec.Common.TreeView.HacksForDevExpress;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeView
{
    /// <summary>
    /// Represents a tree view that displays objects mixed with their properties.
    /// </summary>
    public partial class PropertyMixedTreeView<T>
        : GenericPropertyTreeViewBase<T>, IPropertyMixedTreeView<T>
    {
        #region fields

        /// <summary>
        /// Forest produced by ContextForestFunctor; it is replaced only through the ContextForest
        /// property so its reference count is kept by DisposableBase.
        /// </summary>
        private IForest<T> contextForest;
        /// <summary>
        /// Backing field of FilteredForestsWithProperties; the forest in each pair is reference
        /// counted by that property's setter.
        /// </summary>
        private ICollection<Pair<string, IForest<Pair<T, IForest<IProperty<T, object>>>>>> filteredForestsWithProperties;
        /// <summary>
        /// True while ResetForest is running; a reset that does not recalculate subforests returns
        /// at once while this is set.
        /// </summary>
        private bool forestResetInProgress;
        private static Font defaultCategoryFont;
        private readonly Control maxDisplayedObjectsControl;
        private HelpEventHandler helpEventHandler;
        protected readonly ExtendedTreeView<IGenericObject> ExtendedTreeView;
        protected readonly TextBox TypeTextBox;
        protected readonly DecoratorForest<IGenericObject> DecoratorForest;
        protected readonly List<PropertyBase<IGenericObject, object>> ColumnProperties;
        private readonly IEqualityComparer<IGenericObject> enhancedComparer;
        private readonly IEqualityComparer<IGenericObject> fullHashComparer;
        /// <summary>
        /// Moved from the old context forest to the new one each time GetGenericObjectForest
        /// recalculates subforests.
        /// </summary>
        private readonly VoidFunctor<object, ForestChangedEventArgs<T>> contextForestEventHandler;
        private readonly Functor<object, IType, bool> hasConflictFunctor;
        private readonly Functor<bool, bool, Functor<string, IProperty<T, object>>> objectPropertyFunctor;
        private Functor<IProperty<IGenericObject, object>, string, IColumn<IGenericObject>> columnCreationFunctor;
        private Functor<T, IProperty<T, object>, Functor<string, IProperty<T, object>>> columnPropertyFunctor;
        private IForest<IColumn<IGenericObject>> columns;
        private FoldProperty<IGenericObject, IGenericObject, object, object> foldedValueProperty;
        private Functor<T, IProperty<T, object>, string> infoBoxContentsFunctor;
        private IType iTypeIType;
        internal IReadSet<T> SelectedObjects;
        private Functor<Pair<int, IGenericObject>, bool> treeInitiallyExpandedFunctor;
        private Functor<T, IProperty<T, object>, string> helpIdFunctor;
        private bool autoExpansionEnabled;
        private string defaultSubName;
        private Functor<T, string> dynamicEnvironmentFunctor;
        private ExpandMode expandMode;
        private bool expandStateCacheDeactivated;
        private HierarchyMode hierarchyMode;
        private IList<string> availableSubstructures;
        private string lastSelectedSubName;
        private string lastSelectedView;
        private OneValueSet<IGenericObject> propertySelection;
        internal OneValueSet<IGenericObject> LastObjectNodePropertySelection;
        private bool settingPropertySelection;
        /// <summary>
        /// When set, the next ResetForest calls SetPropertySelection after the new forest is
        /// installed, then clears the flag.
        /// </summary>
        private bool requestSettingPropertySelection;
        /// <summary>
        /// Consumed once by ResetForest: the tree is force-expanded after the new forest is
        /// installed and the flag is cleared.
        /// </summary>
        private bool forceTreeExpansionOnSelectionChange;
        /// <summary>
        /// Copy of SelectedObjects taken inside the read transaction; its Count is what the "too
        /// many selected" overlay reports.
        /// </summary>
        private HashSet<T> selectedObjectsHashSet;
        private SizeF sizeOfControl;
        private SizeF sizeOfInfoBox;
        /// <summary>
        /// Compared against MaximumNumberOfDisplayedObjects to decide whether the tree or the
        /// overlay is shown.
        /// </summary>
        private int totalCountOfDisplayedObjects;
        private IProperty<T, object> uiTypeProperty;
        private IProperty<T, object> usedNameProperty;
        private IContainer components;
        private DSSplitContainer textSplitter;
        private Control InfoBox;
        private Panel panel1;
        private ToolStrip toolStrip;

        #endregion fields

        #region helpers

        /// <summary>
        /// Gets or sets the contexts forest.
        /// </summary>
        private IForest<T> ContextForest
        {
            get => contextForest;
            // Goes through DisposableBase.ReplaceAndReferenceCount instead of a plain assignment,
            // in line with the reference counting used for the filtered forests.
            set => DisposableBase.ReplaceAndReferenceCount(ref contextForest, value);
        }
        
        /// <summary>
        /// Holds the filtered forests with properties.
        /// </summary>
        private ICollection<Pair<string, IForest<Pair<T, IForest<IProperty<T, object>>>>>>
            FilteredForestsWithProperties
        {
            get => filteredForestsWithProperties;
            set
            {
                // Releases a count on every forest of the old collection before the new one is
                // stored; a null collection on either side is skipped.
                if (filteredForestsWithProperties != null)
                {
                    foreach (var filteredForestWithProperties in filteredForestsWithProperties)
                    {
                        DisposableBase.DecrementRefCounter(filteredForestWithProperties.Second);
                    }
                }

                // Assigning the same collection again is balanced: for two pairs, both forests get
                // one decrement and then one increment, so their counts end unchanged.
                filteredForestsWithProperties = value;

                if (value != null)
                {
                    foreach (var filteredForestWithProperties in value)
                    {
                        DisposableBase.IncrementRefCounter(filteredForestWithProperties.Second);
                    }
                }
            }
        }

        /// <summary>
        /// Holds the maximum effectively number of displayed objects
        /// </summary>
        public int MaximumNumberOfDisplayedObjects
        {
            // GetGenericObjectForest treats a negative value as "no display limit".
            get => maxEffectivelyDisplayedObjects;
            set => maxEffectivelyDisplayedObjects = value;
        }

        /// <summary>
        /// Holds the maximum number of selected objects to be allowed.
        /// </summary>
        public int MaximumNumberOfSelectedObjects
        {
            // A value of zero or below disables the selection limit, because the check requires it
            // to be greater than zero.
            get => maxSelectedObjects;
            set => maxSelectedObjects = value;
        }

        /// <summary>
        /// The functor to be used for grouping / ordering types if DisplayInfoContainersGrouped is set to true
        /// </summary>
        public Functor<IEnumerable<string>, IEnumerable<IGrouping<string, string>>> OrderAndGroupTypesFunctor { get; set; }

        /// <summary>
        /// Sets the relevant property forests property.
        /// </summary>
        /// <param name="f">The functor</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="f"/> is null.</exception>
        public void SetRelevantPropertyForestsProperty(Functor<IForest<T>,
            IEnumerable<Pair<string, IForest<Pair<T, IForest<IProperty<T, object>>>>>>> f)
        {
            if (f == null) { throw new ArgumentNullException(nameof(f)); }

            // Wraps the functor in a SimpleProperty so the RelevantPropertyForestsProperty setter
            // can hook its Changed event like any other property.
            var tmp = new SimpleProperty<IForest<T>, IEnumerable<Pair<string,
                IForest<Pair<T, IForest<IProperty<T, object>>>>>>>();
            tmp.SetGetterFunction(f);
            RelevantPropertyForestsProperty = tmp;
        }

        /// <summary>
        /// Holds the relevant property forests property.
        /// This property gets a forest of types describing the display-order of regular properties in
        /// the treelist.
        /// </summary>
        public IProperty<IForest<T>, IEnumerable<Pair<string, IForest<Pair<T, IForest<IProperty<T, object>>>>>>>
            RelevantPropertyForestsProperty
        {
            set
            {
                // Unhooks the old property first, so it no longer triggers the change handler
                // after it has been replaced.
                if (relevantPropertyForestsProperty != null)
                {
                    relevantPropertyForestsProperty.Changed -= RelevantPropertyForestsPropertyChangedEventHandler;
                }
                DisposableBase.ReplaceAndReferenceCount(
                    ref relevantPropertyForestsProperty,
                    value
                );
                // Hooks only a non-null new value; setting null leaves no subscription.
                if (relevantPropertyForestsProperty != null)
                {
                    relevantPropertyForestsProperty.Changed += RelevantPropertyForestsPropertyChangedEventHandler;
                }
            }
        }

        /// <summary>
        /// Holds the relevant property forests property.
        /// This property gets a forest of types describing the display-order of regular properties in
        /// the treelist.
        /// </summary>
        private IProperty<IForest<T>, IEnumerable<Pair<string, IForest<Pair<T, IForest<IProperty<T, object>>>>>>>
            relevantPropertyForestsProperty;

        /// <summary>
        /// Holds the context forest functor, that represents the graph to be displayed.
        /// </summary>
        public Functor<IForest<T>> ContextForestFunctor { get; set; }

        /// <summary>
        /// Holds a function to determine, whether a given property of an object is a regular property.
        /// Functionality added here is used for both, the infoBox and the binding panel.
        /// </summary>
        public Functor<IProperty<T, object>, bool> IsRegularPropertyFunctor { get; set; }

        /// <summary>
        /// The caches. Don't touch!
        /// </summary>
        readonly ExtendedDictionary<string, Dictionary<int, bool>> expandStateCaches
            = new ExtendedDictionary<string, Dictionary<int, bool>>();

        /// <summary>
        /// readonly caches.
        /// </summary>
        private readonly IDictionary<T, string> dynamicEnvironmentCache
            = new ConcurrentDictionary<T, string>();

        /// <summary>
        /// Force-display flags: the "OVERALL" entry, preset to false, lifts the selection limit;
        /// the other entries are keyed by substructure name and lift the display limit for that
        /// substructure.
        /// </summary>
        private readonly ExtendedDictionary<string, bool> forceDisplayStates =
            new ExtendedDictionary<string, bool> { { "OVERALL", false } };

        #endregion

        #region Visualization

        /// <summary>
        /// Computes the tree that is contained in the given context tree.
        /// </summary>
        /// <returns></returns>
        private IForest<IGenericObject> GetGenericObjectForest(bool recalculateSubforests = true)
        {
            // With no selection, everything is skipped and the empty forest at the end is
            // returned.
            if (SelectedObjects != null)
            {
                if (recalculateSubforests)
                {
                    // Reads under a transaction, either SelectedObjects itself when it is one or a
                    // new SimpleTransaction, so the context forest and the selection copy come
                    // from one consistent read.
                    using (new ReadTransactionScope(SelectedObjects is ITransaction trans ? trans : new SimpleTransaction()))
                    {
                        // ContextForest must already be non-null here, since its Changed event is
                        // unhooked before it is replaced.
                        ContextForest.Changed -= contextForestEventHandler;
                        ContextForest = ContextForestFunctor.Invoke();
                        ContextForest.Changed += contextForestEventHandler;

                        selectedObjectsHashSet = new HashSet<T>(SelectedObjects);
                    }
                }

                if (VisualizationModifierSettings != null)
                {
                    // The current substructure name is used below as the key into
                    // forceDisplayStates.
                    lastSelectedSubName = (string)VisualizationModifierSettings.GetterFunction.Apply("CurrentSubstructure");
                }

                // Example: a limit of 50 with 60 selected gives true; a limit of 0 gives false for
                // any selection size.
                bool maximumNumberOfSelectedObjectsReached = MaximumNumberOfSelectedObjects > 0 && SelectedObjects.Count > MaximumNumberOfSelectedObjects;
                bool isOverallCacheEntryUsed = forceDisplayStates["OVERALL"];

                // The forced "OVERALL" entry lets display continue even when the selection limit
                // is exceeded.
                if (isOverallCacheEntryUsed || !maximumNumberOfSelectedObjectsReached)
                {
                    var selectedUnfolded = GetGenericObjectUnfoldedForest(recalculateSubforests);

                    // Example: no selection limit exceeded, display limit 1000, 1200 objects and
                    // no force flag for the substructure, so the overlay is shown. When display
                    // went ahead only because "OVERALL" was forced, the display limit is bypassed
                    // too.
                    bool noLimitationsOnDisplayedObjects = maximumNumberOfSelectedObjectsReached
                        || MaximumNumberOfDisplayedObjects < 0 || forceDisplayStates[lastSelectedSubName] || totalCountOfDisplayedObjects <= MaximumNumberOfDisplayedObjects;

                    if (noLimitationsOnDisplayedObjects)
                    {
                        // Condense reduces the forest to top nodes. Intersect flattens only when
                        // more than one object is selected.
                        if (hierarchyMode == HierarchyMode.Condense)
                        {
                            selectedUnfolded = GenericObjectForestToTopNodesForest(selectedUnfolded);
                        }
                        else if (hierarchyMode == HierarchyMode.Intersect && SelectedObjects.Count > 1)
                        {
                            selectedUnfolded = FlattenedGenericObjectForest(selectedUnfolded);
                        }

                        // Folding is applied in every hierarchy mode.
                        selectedUnfolded = FoldGenericObjectForest(selectedUnfolded);

                        // The fixed-cardinality filter runs under exactly the same conditions as
                        // the reshaping above.
                        if (hierarchyMode == HierarchyMode.Condense || (hierarchyMode == HierarchyMode.Intersect && SelectedObjects.Count > 1))
                        {
                            selectedUnfolded = FilteredGenericObjectForestOfFixedCardinality(
                                selectedUnfolded
                            );
                        }

                        // Removes any overlay left by an earlier call, now that the forest can be
                        // shown.
                        ShowTreeWithoutOverlay();

                        return selectedUnfolded;
                    }
                    else
                    {
                        ShowMaximumNumberOverlay("Too many elements to display", totalCountOfDisplayedObjects, MaximumNumberOfDisplayedObjects);
                        // Tag false marks an overlay caused by the display count; true in the
                        // branch below marks one caused by the selection count.
                        maxDisplayedObjectsControl.Tag = false;
                    }
                }
                else
                {
                    var topNode = ContextForest.TopNodes.FirstOrDefault();

                    // Reports the size of the selection copy made during the last recalculation.
                    ShowMaximumNumberOverlay("Too many elements selected", selectedObjectsHashSet.Count, MaximumNumberOfSelectedObjects);

                    maxDisplayedObjectsControl.Tag = true;
                }
            }

            // Empty forest, used when there is no selection or when an overlay is shown instead of
            // the tree.
            return new FunctorBasedForest<IGenericObject>(null);
        }

        /// <summary>
        /// Resets the forest based on contentsToDisplayProperty.Value.
        /// </summary>
        private void ResetForest(bool recalculateSubforests = true)
        {
            // A non-recalculating reset that arrives during a reset is dropped, while a
            // recalculating one always goes ahead.
            if (!recalculateSubforests && forestResetInProgress)
            {
                return;
            }

            // Off the UI thread, the same call with the same argument is marshalled through
            // DoInvoke, and this invocation returns without doing any work.
            if (InvokeRequired)
            {
                var f = new Functor<object>(() =>
                    {
                        ResetForest(recalculateSubforests);
                        return null;
                    }
                );
                DoInvoke(f);
                return;
            }

            forestResetInProgress = true;

            // Sort entities if condense mode is active.
            var sortEntities = hierarchyMode == HierarchyMode.Condense;

            // EnumerableFunctor reorders the children produced by the inner forest without
            // changing which nodes it yields for property nodes.
            var newForest = new ManipulateChildrenForest<IGenericObject>(GetGenericObjectForest(recalculateSubforests))
            {
                EnumerableFunctor = eN =>
                {
                    // Each child list is split into object nodes and property nodes; types maps
                    // each UI type to its object nodes, but only in condense mode.
                    ICollection<IGenericObject> objNodesCollection = new List<IGenericObject>();
                    ICollection<IGenericObject> propNodesCollection = new List<IGenericObject>();
                    // Key: UIType.
                    IDictionary<string, ICollection<IGenericObject>> types = new Dictionary<string, ICollection<IGenericObject>>();
                    foreach (IGenericObject p in eN)
                    {
                        // A node whose Type contains "ObjectNode" is an object node; anything
                        // else, including a node without a Type string, counts as a property node.
                        var type = p.GetPropertyValue("Type")as string ?? string.Empty;
                        if (type.Contains("ObjectNode"))
                        {
                            objNodesCollection.Add(p);

                            // Keep track of the infonode types.
                            if (sortEntities)
                            {
                                var uiType = p.GetPropertyValue("UIType") as string;
                                if (!string.IsNullOrEmpty(uiType))
                                {
                                    if (!types.TryGetValue(uiType, out ICollection<IGenericObject> infonodes))
                                    {
                                        infonodes = new List<IGenericObject>();
                                        types.Add(uiType, infonodes);
                                    }
                                    infonodes.Add(p);
                                }
                            }
                        }
                        else
                        {
                            propNodesCollection.Add(p);
                        }
                    }

                    // The final result is property nodes sorted stably by OrderNumber read as
                    // double?, with nulls first, followed by the object nodes.
                    ICollection<IGenericObject> sortedObjectNodesCollection;

                    // With zero or one UI type, the object nodes keep their incoming order.
                    // OrderAndGroupTypesFunctor is invoked only when two or more types are
                    // present, which can only happen in condense mode.
                    if (types.Count <= 1)
                    {
                        sortedObjectNodesCollection = objNodesCollection;
                    }
                    else
                    {
                        sortedObjectNodesCollection = new List<IGenericObject>();
                        // Example: types "A" and "B", with the functor returning the groups [B]
                        // then [A]; all B nodes are emitted before all A nodes, each type keeping
                        // its original order.
                        foreach (var typeGroup in OrderAndGroupTypesFunctor.Invoke(types.Keys))
                        {
                            foreach (var infonode in typeGroup.SelectMany(type => types[type]))
                            {
                                sortedObjectNodesCollection.Add(infonode);
                            }
                        }
                    }

                    // Order only works for property nodes at the moment, thus concat both groups.
                    return propNodesCollection.OrderBy(prop => prop.GetPropertyValue("OrderNumber")as double?).Concat(sortedObjectNodesCollection);
                }
            };

            // Installing the forest in the decorator is what makes the displayed tree change;
            // everything after this step works on the new forest.
            DecoratorForest.Decorated = newForest;

            // Expansion must follow installation, otherwise it would act on the old forest.
            if (forceTreeExpansionOnSelectionChange)
            {
                ForceTreeExpansion();
                forceTreeExpansionOnSelectionChange = false;
            }

            // Column properties forget their event state once the forest they observed has been
            // replaced.
            foreach (var columnProperty in ColumnProperties)
            {
                columnProperty.ResetEventKnowledge();
            }

            // The deferred property selection is applied only now that its nodes exist in the new
            // forest.
            if (requestSettingPropertySelection)
            {
                SetPropertySelection();
                requestSettingPropertySelection = false;
            }

            // Clearing the flag lets later non-recalculating resets run again.
            forestResetInProgress = false;
        }

        #endregion Visualization
    }
}
