/*
 * Builds the lazily evaluated forests behind the mixed property tree view and completes the
 * control's setup. Each forest helper wraps another forest in a functor-based forest, which
 * computes its top nodes and children from the wrapped forest on every access. It also gives up
 * the creator's reference count, registers to decrement the wrapped forest on dispose, and
 * re-raises the wrapped forest's Changed events through the connect functors of its
 * ChangedWrapper. FinishInitialization must run after the settings are made: it builds the
 * toolstrip, sets the initial expand and hierarchy modes, and hooks up the info box. The property
 * overrides forward their values to the underlying extended tree view.
 */
using torneTec.Common.BasicDotNetControls;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIDataStructures.Misc;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.PropertyTreeView.Interfaces;
using static torneTec.Common.PropertyTreeView.PropertyMixedTreeView.PropertyMixedTreeView;
using torneTec.Common.TreeView;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeView
{
    /// <summary>
    /// A tree view for showing properties of generic objects in a mixed fashion,
    /// i.e. properties of the same object are shown in the same row.
    /// </summary>
    public partial class PropertyMixedTreeView<T> : GenericPropertyTreeViewBase<T>, IPropertyMixedTreeView<T>
    {
        /// <summary>
        /// Converts forest to a forest with a dummy root node.
        /// </summary>
        private static IForest<IGenericObject> FlattenedGenericObjectForest(IForest<IGenericObject> baseForest)
        {
            // The predicate reads ShowProperties from each node. A missing value, or one that is
            // not a boxed bool, yields null from the as cast and counts as true. So only an
            // explicit false gives false.
            FlattenedForest<IGenericObject> flattenedForest = new FlattenedForest<IGenericObject>(
                baseForest,
                new Functor<IGenericObject, bool>(genObj =>
                {
                    bool? showValue = genObj.GetPropertyValue("ShowProperties") as bool?;
                    if (showValue.HasValue)
                    {
                        return showValue.Value;
                    }
                    else
                    {
                        return true;
                    }
                }));
            // From here on, the flattened forest is kept alive through the dummy root forest's
            // dispose registration below, not through the creator's reference.
            flattenedForest.DecrementRefCountNoFree1();
            // Top nodes are computed on every enumeration, and each pass writes Type =
            // "RootObjectNode" onto the flattened forest's top node objects themselves, so the tag
            // is visible to anything else holding those nodes. Children are taken unchanged from
            // the flattened forest.
            FunctorBasedForest<IGenericObject> dummyRootForest =
                    new FunctorBasedForest<IGenericObject>(
                        new Functor<IEnumerable<IGenericObject>>(
                            () => flattenedForest.TopNodes.Select(
                                topNode =>
                                {
                                    topNode.SetPropertyValue("Type", "RootObjectNode");
                                    return topNode;
                                })))
                    {
                        ChildNodesFunctor = new Functor<IGenericObject, IEnumerable<IGenericObject>>(
                                                (parent) => flattenedForest.Children(parent))
                    };
            dummyRootForest.RegisterDecrementRefCounterOnDispose(flattenedForest);
            dummyRootForest.DecrementRefCountNoFree1();

            // The helper binds dummyRootForest as the third handler argument, so every change
            // event of the flattened forest is raised again, with the same event args, on the
            // dummy root forest.
            VoidFunctor<object, ForestChangedEventArgs<IGenericObject>> evntHndlrFunc =
                EventHandlerHelper.Create<object, ForestChangedEventArgs<IGenericObject>, FunctorBasedForest<IGenericObject>>(
                    (sender, eA, relevantForest) =>
                    {
                        relevantForest.RaiseEvent(eA);
                    },
                    dummyRootForest);
            // The same handler instance is used for subscribing and unsubscribing, which is what
            // lets the -= in the disconnect functor remove it.
            dummyRootForest.ChangedWrapper.SetConnectFunctors(
                (c) => flattenedForest.Changed += evntHndlrFunc,
                (c) => flattenedForest.Changed -= evntHndlrFunc);
            return dummyRootForest;
        }

        /// <summary>
        /// Creates forests for filtered forests with properties.
        /// </summary>
        /// <param name="contextForest1">
        /// Context forest for constructing the forest.
        /// </param>
        /// <param name="selectedEntities">
        /// Selected entities to filter for.
        /// </param>
        /// <returns>
        /// Returns a collection with different forests rooted by sub-structure identifiers.
        /// Each forest consists of nodes which represent pairs of the object and its relevant
        /// properties as forests themselves.
        /// </returns>
        private ICollection<
                    Pair<string, IForest<
                                    Pair<T, IForest<IProperty<T, object>>>
                                >>
                > CreateFilteredForestsWithProperties(
            IForest<T> contextForest1,
            ICollection<T> selectedEntities)
        {
            // The getter yields pairs of a sub-structure name and a forest of (object, property
            // forest) pairs. A pair is kept if a breadth-first walk from the forest's top nodes
            // finds any node whose object is in selectedEntities, judged by that collection's
            // Contains. An empty selection gives an empty list. ToList fixes the result so it is
            // not filtered again on each enumeration.
            return relevantPropertyForestsProperty.GetterFunction.Apply(contextForest1)
                .Where(
                    p =>
                    {
                        var forest = p.Second;
                        return
                            ForestBreadthFirstEnumerable
                            .Create(
                                forest,
                                forest.TopNodes)
                                    .Any(
                                        (node) => selectedEntities.Contains(node.First));
                    })
                .ToList();
        }

        /// <summary>
        /// Takes a forest of generic objects and transforms it into another one,
        /// which has forests containing generic object nodes with explicit type property value.
        /// </summary>
        /// <param name="baseForest">
        /// The associated forest.
        /// </param>
        /// <returns>
        /// The sub-structure forest.
        /// </returns>
        private IForest<IGenericObject> GenericObjectForestToTopNodesForest(
            IForest<IGenericObject> baseForest)
        {
            // Top nodes are whatever GetObjectNodes yields for each base top node, concatenated in
            // base order. Children drop every child whose Type is the string "ObjectNode". A child
            // with no Type, or a non-string Type, is kept.
            FunctorBasedForest<IGenericObject> rearrangedForest =
                    new FunctorBasedForest<IGenericObject>(
                        new Functor<IEnumerable<IGenericObject>>(
                            () => baseForest.TopNodes.SelectMany(GetObjectNodes)))
                    {
                        // filters objects always
                        ChildNodesFunctor = new Functor<IGenericObject, IEnumerable<IGenericObject>>(
                                                (parent) =>
                                                    from child in baseForest.Children(parent)
                                                    where !"ObjectNode".Equals(
                                                            child.GetPropertyValue("Type") as string)
                                                    select child)
                    };
            // The as cast yields null when the base forest is not a DisposableBase, and that null
            // is what gets registered.
            rearrangedForest.RegisterDecrementRefCounterOnDispose(baseForest as DisposableBase);
            // Gives up the creator's reference, as for the result forest below, so that the
            // rearranged forest lives as long as the result forest that registers it.
            rearrangedForest.DecrementRefCountNoFree1();

            // The lambda captures rearrangedForest directly, so base forest changes are re-raised
            // on the rearranged forest once the connect functor has run.
            VoidFunctor<object, ForestChangedEventArgs<IGenericObject>>
                evntHdnlrFunc =
                    (sender, eA) =>
                    {
                        rearrangedForest.RaiseEvent(eA);
                    };
            rearrangedForest.ChangedWrapper.SetConnectFunctors(
                (c) => baseForest.Changed += evntHdnlrFunc,
                (c) => baseForest.Changed -= evntHdnlrFunc);

            // This filter uses the opposite default from the flattened forest: a missing or
            // non-bool ShowProperties hides the top node. For example, true shows it, while false
            // and absent both hide it.
            FunctorBasedForest<IGenericObject> resultForest = new FunctorBasedForest<IGenericObject>(
                                                new Functor<IEnumerable<IGenericObject>>(
                                                    () => rearrangedForest.TopNodes.Where(
                                                            (genObj) =>
                                                            {
                                                                bool? showValue = genObj.GetPropertyValue("ShowProperties") as bool?;
                                                                if (showValue.HasValue)
                                                                {
                                                                    return showValue.Value;
                                                                }
                                                                else
                                                                {
                                                                    return false;
                                                                }
                                                            })))
            {
                ChildNodesFunctor = new Functor<IGenericObject, IEnumerable<IGenericObject>>(
                                        (parent) => rearrangedForest.Children(parent))
            };
            // The result forest gives up its creator reference and takes over releasing the
            // rearranged forest on dispose. Together with the registration above, this forms the
            // chain result → rearranged → base.
            resultForest.DecrementRefCountNoFree1();
            resultForest.RegisterDecrementRefCounterOnDispose(rearrangedForest);

            // Chains change events a second step, so a change in the base forest reaches
            // resultForest via rearrangedForest.
            VoidFunctor<object, ForestChangedEventArgs<IGenericObject>>
                evntHdnlrFunc2 =
                    (sender, eA) =>
                    {
                        resultForest.RaiseEvent(eA);
                    };
            resultForest.ChangedWrapper.SetConnectFunctors(
                (c) => rearrangedForest.Changed += evntHdnlrFunc2,
                (c) => rearrangedForest.Changed -= evntHdnlrFunc2);
            return resultForest;
        }

        /// <summary>
        /// Method for completing the initialization. Currently, the
        /// used tool strip is added, and initial expand and
        /// hierarchy modes are set. Must be called externally
        /// after all necessary settings have been made.
        /// </summary>
        public override void FinishInitialization()
        {
            // Without visualization settings the method does nothing: no toolstrip, modes or link
            // handler are set up, so it has to be called again once the settings exist.
            if (this.VisualizationModifierSettings == null)
            {
                return;
            }

            // The UI type property comes from the control's additional data. If it is absent or of
            // another type, a fallback property is used that returns "ObjectNode" for every
            // object.
            this.uiTypeProperty = AdditionalControlData.GetAdditionalData(this, "UITypeProperty") as IProperty<T, object>;

            if (this.uiTypeProperty == null)
            {
                this.uiTypeProperty = new SimpleProperty<T, object>()
                {
                    GetterFunction = new SimpleFunction<T, object>(
                        (obj) => "ObjectNode")
                };
            }

            // The new toolstrip manager gets the view itself and later replaces the current
            // toolStrip control.
            var localToolStrip =
                new PropertyMixedTreeViewToolstripManager<T>(this)
                {
                    TabIndex = 2,
                    Visible = true
                };

            // Each button group is added first, and then the toolstrip's matching switch delegate
            // is stored on the view. Expand buttons go on the left, and the initial expand mode is
            // ExpandQuick.
            localToolStrip.AddExpandButtons(
                ToolStripItemAlignment.Left);
            this.SwitchToolStripFilterButtons =
                localToolStrip.SwitchExpandButtons;
            this.SwitchExpandMode(ExpandMode.ExpandQuick);

            localToolStrip.AddSeparator(ToolStripItemAlignment.Left);

            // Hierarchy buttons follow the left separator, and the view starts in Intersect
            // hierarchy mode.
            localToolStrip.AddHierarchyModeButtons(
                ToolStripItemAlignment.Left);
            this.SwitchToolStripHierarchyButtons =
                localToolStrip.SwitchHierarchyButtons;
            this.SwitchHierarchyMode(HierarchyMode.Intersect);

            // The filter switches for settable and significant properties are right-aligned, and
            // their delegates are kept so the view can drive them.
            localToolStrip.AddFilterButtons(
                ToolStripItemAlignment.Right);
            this.SwitchFilterOnlySettableProperties =
                localToolStrip.SwitchFilterOnlySettableProperties;
            this.SwitchFilterOnlySignificantProperties =
                localToolStrip.SwitchFilterOnlySignificantProperties;
            this.ShowFilterOnlySignificantPropertiesSwitch =
                localToolStrip.ShowFilterOnlySignificantPropertiesSwitch;

            localToolStrip.AddSeparator(ToolStripItemAlignment.Right);

            // The type-as-you-type filter is tied to the first top column. First throws
            // InvalidOperationException if the columns forest has no top nodes at this point.
            localToolStrip.AddFilterAsYouTypeFilter(
                this.columns.TopNodes.First(),
                ToolStripItemAlignment.Right);
            this.SetNameFilterText =
                localToolStrip.SetFilterAsYouTypeText;

            localToolStrip.AddSeparator(ToolStripItemAlignment.Right);

            localToolStrip.Renderer =
                new PropertyMixedTreeViewToolstripManager<T>.
                        SpecificToolStripRenderer();
            // The old toolstrip is removed from Controls before the field is reassigned, so only
            // the new manager stays in the control collection.
            this.Controls.Remove(toolStrip);
            this.toolStrip = localToolStrip;
            this.Controls.Add(this.toolStrip);

            // The explicit cast throws InvalidCastException if the DefaultSubstructure setting
            // holds a non-string. A null value passes through as null, and the last selected
            // sub-structure starts out equal to it.
            this.defaultSubName =
                (string)VisualizationModifierSettings.GetterFunction.Apply(
                    "DefaultSubstructure");
            this.lastSelectedSubName = this.defaultSubName;
            ExtendedDictionary<string, object> extDict =
                new ExtendedDictionary<string, object>();
            // The link handler is handed over in a dictionary under the key "EventHandler" and
            // registered on the info box through a named method call.
            extDict["EventHandler"] =
                new LinkClickedEventHandler(this.InfoBoxLinkClicked);
            AdditionalControlData.CallMethod(
                this.InfoBox,
                "RegisterLinkClickedEventHandler",
                extDict);

            // The underlying extended tree view is finished last, after the toolstrip, modes and
            // handlers are in place.
            this.ExtendedTreeView.FinishInitialization();
        }

        /// <summary>
        /// Does nothing when no extended tree view exists. Otherwise it asks the inner tree view to
        /// bring itself up to date.
        /// </summary>
        public override void EnsureUpToDate()
        {
            if (this.ExtendedTreeView != null)
            {
                this.ExtendedTreeView.TreeView.EnsureUpToDate();
            }
        }

        /// <summary>
        /// Properties are always folded in this view. Reading always gives true, and any assignment
        /// throws NotSupportedException.
        /// </summary>
        public override bool FoldProperties
        {
            get
            {
                return true;
            }

            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Write-only: the functor is just stored for later use and triggers no rebuild.
        /// </summary>
        public override Functor<
            T,
            IProperty<T,
              object>,
            Functor<string,
              IProperty<T,
                object>>> ColumnPropertyFunctor
        {
            set
            {
                this.columnPropertyFunctor = value;
            }
        }

        /// <summary>
        /// Functor used for the creation of columns for the specified properties.
        /// </summary>
        public override Functor<IProperty<IGenericObject, object>,
                              string,
                              IColumn<IGenericObject>> ColumnCreationFunctor
        {
            get
            {
                return this.columnCreationFunctor;
            }

            set
            {
                // The tree is repopulated first. After that the new functor is stored and the
                // columns forest is rebuilt from ColumnProperties via CreatePropertyColumn, and
                // then handed to the extended tree view.
                this.ExtendedTreeView.TreeView.Repopulate();

                this.columnCreationFunctor = value;
                this.columns = Helpers.ColumnsForest(
                                    this.ColumnProperties,
                                    this.CreatePropertyColumn);

                this.ExtendedTreeView.Columns = this.columns;
            }
        }

        /// <summary>
        /// Getter and setter for the property valued functor used
        /// to decid on initial expansion. The functor may be null.
        /// </summary>
        public override Functor<
                        Pair<int, IProperty<T, object>>,
                        bool>
            TreeInitiallyExpandedFunctor
        {
            set
            {
                // A null value falls back to DefaultInitiallyExpanded instead of leaving the
                // functor unset.
                if (value == null)
                {
                    this.treeInitiallyExpandedFunctor =
                        DefaultInitiallyExpanded;
                }
                else
                {
                    // Adapts the caller's functor to tree nodes, which are pairs of an int and a
                    // generic object. The node's "Property" value is cast to IProperty<T, object>,
                    // which is null if it is missing or of another type. For example, p = (2, node
                    // with Property = prop) calls value with (2, prop). A null pair returns false
                    // without calling value.
                    this.treeInitiallyExpandedFunctor =
                        new Functor<Pair<int, IGenericObject>, bool>(
                                p =>
                                {
                                    if (p != null)
                                    {
                                        IProperty<T, object> prop =
                                            p.Second.GetPropertyValue("Property")
                                                as IProperty<T, object>;
                                        Pair<int, IProperty<T, object>> relP =
                                            new Pair<int, IProperty<T, object>>(
                                                p.First,
                                                prop);

                                        return value.Invoke(relP);
                                    }
                                    return false;
                                });
                }

                // The chosen or adapted functor is passed straight to the inner tree view, which
                // uses it to decide initial expansion.
                this.ExtendedTreeView.TreeView.InitiallyExpanded =
                    this.treeInitiallyExpandedFunctor;
            }
        }
    }
}
