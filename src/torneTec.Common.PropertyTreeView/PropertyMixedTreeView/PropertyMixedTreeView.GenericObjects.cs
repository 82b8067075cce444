/*
 * Builds the generic-object wrappers that the mixed property tree view displays.
 * GenericObjectFunctor turns each property of an object into a generic object whose "Main"
 * children are that property's filtered sub-properties. GetChildGenericObjects builds the children
 * of a hierarchical node: its properties, if they are shown, come first, followed by its child
 * objects. Both read the shared selectedObjectsHashSet each time they run, so selection changes
 * take effect the next time children are requested. InfoBox_SelectionChanged keeps the type box
 * and info box in step with the focused node, and GetIsValidPropModeINTERSECT supplies a validity
 * rule for properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using torneTec.Common.BasicDotNetControls;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.BasicDataStructures.GenericObject;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.TreeView;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeView
{
    public partial class PropertyMixedTreeView<T>
        : Interfaces.GenericPropertyTreeViewBase<T>,
            Interfaces.IPropertyMixedTreeView<T>
    {
        private enum TreeViewOverlayMode
        {
            Tree,
            MaximumObjects
        }

        /// <summary>
        /// Creates a functor that wraps the properties of the given object into generic objects.
        /// The children of such a generic object are the filtered sub properties of the property forest.
        /// </summary>
        protected torneTec.Common.Foundation.BasicDataStructureInterfaces.Functor<
            torneTec.Common.Foundation.BasicDataStructureInterfaces.IProperty<T, object>,
            torneTec.Common.Foundation.BasicDataStructures.GenericObject.PropertyBasedGenericObject<T, object>> GenericObjectFunctor(
            T selObj, 
            torneTec.Common.Foundation.BasicDataStructureInterfaces.IForest<torneTec.Common.Foundation.BasicDataStructureInterfaces.IProperty<T, object>
            > propForest, torneTec.Common.Foundation.BasicDataStructureInterfaces.Functor<bool> isValidFunctor)
        {
            // Each call builds a fresh generic object with its own event wiring, so wrapping the
            // same property twice yields two distinct objects.
            return prop =>
            {
                // Resolved once per property and used for every name except "Type" and
                // "IsSelected".
                var propFunctor = columnPropertyFunctor(selObj, prop);

                // Create PropertyBasedGenericObject
                var genObj = new torneTec.Common.Foundation.BasicDataStructures.GenericObject.
                    PropertyBasedGenericObject<T, object>
                    (
                        name =>
                        {
                            // A regular property reports "PropertyNode" and anything else reports
                            // "CategoryNode", which lets consumers tell leaves from category
                            // groupings.
                            if (name == "Type")
                            {
                                return IsRegularPropertyFunctor(prop) ? 
                                    SlimProperty.
                                    CreatePropertyThatReturnsOneValue<T, object>
                                    ("PropertyNode") :
                                    SlimProperty.
                                    CreatePropertyThatReturnsOneValue<T, object>
                                    ("CategoryNode");
                            }
                            if (name == "IsSelected")
                            {
                                // A new IsSelectedProperty is built on every lookup, but it shares
                                // the view's selectedObjectsHashSet, so it always reads the
                                // current selection.
                                return new IsSelectedProperty(selectedObjectsHashSet);
                            }
                            return propFunctor(name);
                        },
                        selObj
                    );
                // The generic object argument is ignored, so every object built here has the same
                // validity, which is whatever the shared isValidFunctor returns at the time of the
                // call.
                genObj.IsValidFunctor = dummy => isValidFunctor();
                genObj.ChildrenFunctor = 
                    (genObj2, name, addArgs) =>
                    {
                        // Only "Main" has children: the direct children of this property in
                        // propForest that pass the name filter for selObj. Each one is wrapped by
                        // a recursive GenericObjectFunctor with the same object, forest and
                        // validity, so deeper levels behave the same way.
                        if (name == "Main")
                        {
                            return new FunctorApplyEnumerable<torneTec.Common.Foundation.BasicDataStructureInterfaces.IProperty<T, object>, object>
                                (prop1 => GenericObjectFunctor(selObj, propForest, isValidFunctor)(prop1),
                                    new FilterEnumerable<torneTec.Common.Foundation.BasicDataStructureInterfaces.IProperty<T, object>>
                                        (propForest.Children(prop),
                                        GetFilterNamePropertiesFunctor(selObj)));
                        }
                        return new EmptyEnumerable<object>();
                    };
                // Kept in a local so that ConnectFunctor and UnConnectFunctor add and remove the
                // same delegate instance; a separately written lambda in the removal would not
                // detach it. Any forest change is forwarded with null event args, so listeners
                // cannot learn from the args what changed.
                var evntHndlrFunc = 
                    new torneTec.Common.Foundation.BasicDataStructureInterfaces.VoidFunctor
                    <object, 
                        Foundation.BasicDataStructureInterfaces.ForestChangedEventArgs
                        <Foundation.BasicDataStructureInterfaces.IProperty<T, object>>
                    >((c, e) => genObj.RaiseEvent((torneTec.Common.Foundation.BasicDataStructureInterfaces.GenericObjectChangedEventArgs)null));
                // Subscribing to the forest is left to ChangedWrapper, which calls these functors
                // to attach and detach the handler.
                genObj.ChangedWrapper.ConnectFunctor = c => propForest.Changed += evntHndlrFunc;
                genObj.ChangedWrapper.UnConnectFunctor = c => propForest.Changed -= evntHndlrFunc;
                return genObj;
            };
        }

        /// <summary>
        /// Creates the children functor of a node in hierarchical mode.
        /// The children are the node's properties, if they are shown, followed by the node's child objects.
        /// </summary>
        private torneTec.Common.Foundation.BasicDataStructureInterfaces.Functor<
            torneTec.Common.Foundation.BasicDataStructureInterfaces.IGenericObject, string, IList, IEnumerable<object>> GetChildGenericObjects(
            torneTec.Common.Foundation.BasicDataStructureInterfaces.IForest<torneTec.Common.Foundation.FundamentalTypes.Pair<T,
                torneTec.Common.Foundation.BasicDataStructureInterfaces.IForest<torneTec.Common.Foundation.BasicDataStructureInterfaces.IProperty<T, object>>>> forest,
            torneTec.Common.Foundation.FundamentalTypes.Pair<T,
                torneTec.Common.Foundation.BasicDataStructureInterfaces.IForest<torneTec.Common.Foundation.BasicDataStructureInterfaces.IProperty<T, object>>> node,
            torneTec.Common.Foundation.BasicDataStructureInterfaces.Functor<string, torneTec.Common.Foundation.BasicDataStructureInterfaces.IProperty<T, object>> entityPropFunctor,
            bool addProperties)
        {
            // The generic object, name and extra args are not consulted, so the same children come
            // back for every name.
            return (genObj, name, addArgs) =>
            {
                // Copies of the captured parameters, so a call made while the node is selected
                // does not leave addProperties permanently true for later calls after the node is
                // deselected.
                var addProps = addProperties;
                var entityFunctor = entityPropFunctor;
                // The selection is checked each time the functor runs, not when it is created. For
                // example, if parent A is not selected but child B is, A lists no properties; B's
                // functor then finds B selected and lists B's properties.
                if (addProps || selectedObjectsHashSet.Contains(node.First))
                {
                    addProps = true;
                    // The functor is replaced as well, so children built below use the
                    // full object property functor and not the one that was passed in.
                    entityFunctor = objectPropertyFunctor(false, true);
                }
                // Once addProps is true it is passed down to every child, so the whole subtree
                // below a selected node also shows properties. Otherwise each child gets
                // objectPropertyFunctor with its own selection state. Select is deferred, so new
                // child objects are built, and selection is read, on each enumeration.
                IEnumerable<torneTec.Common.Foundation.BasicDataStructures.GenericObject.PropertyBasedGenericObject<T, object>> childObjects =
                    forest.Children(node).Select(child =>
                        new PropertyBasedGenericObject<T, object>(addProps ? entityFunctor : objectPropertyFunctor(false, selectedObjectsHashSet.Contains(child.First)),
                            child.First)
                        {
                            ChildrenFunctor = GetChildGenericObjects(forest, child, entityFunctor, addProps)
                        });
                IEnumerable<torneTec.Common.Foundation.BasicDataStructureInterfaces.IGenericObject> propertyObjects;
                if (addProps)
                {
                    // The second half of the pair is the property forest that belongs to this
                    // node's object.
                    var propForest = node.Second;
                    // The top-level properties of that forest, filtered by name for node.First,
                    // are each wrapped by GenericObjectFunctor1.
                    propertyObjects = new FunctorApplyEnumerable
                        <torneTec.Common.Foundation.BasicDataStructureInterfaces.IProperty<T, object>,
                        torneTec.Common.Foundation.BasicDataStructures.GenericObject.PropertyBasedGenericObject<T, object>>
                        (GenericObjectFunctor1(node.First, propForest),
                        new FilterEnumerable<torneTec.Common.Foundation.BasicDataStructureInterfaces.IProperty<T, object>>
                            (propForest.TopNodes, GetFilterNamePropertiesFunctor(node.First)));
                }
                else
                {
                    propertyObjects = EmptyEnumerable<torneTec.Common.Foundation.BasicDataStructureInterfaces.IGenericObject>.Create();
                }
                // Properties come before child objects in the returned sequence.
                return JoinEnumerables<torneTec.Common.Foundation.BasicDataStructureInterfaces.IGenericObject>.Create(
                    new IEnumerable<torneTec.Common.Foundation.BasicDataStructureInterfaces.IGenericObject>[] { propertyObjects, childObjects });
            };
        }

        #region Functions that are needed to create transferInstances of genericObjects for the propTreeView

        /// <summary>
        /// Creates the handler for the selectionChanged event, which updates the type box and the info box
        /// </summary>
        /// <param name="visibleProp">Decides whether the focused node is shown in the boxes</param>
        private torneTec.Common.Foundation.BasicDataStructureInterfaces.VoidFunctor
            <torneTec.Common.TreeView.TreeView
            <torneTec.Common.Foundation.BasicDataStructureInterfaces.IGenericObject>,
            torneTec.Common.Foundation.BasicDataStructureInterfaces.GenericEventArgs> InfoBox_SelectionChanged
            (torneTec.Common.Foundation.BasicDataStructureInterfaces.IProperty<object, bool> visibleProp)
        {
            // The sender and args are not used; all state is read from the tree view.
            return (inf, e) =>
            {
                // The tree is brought up to date first, so that the focused node and its
                // represented value reflect the current contents.
                this.ExtendedTreeView.TreeView.EnsureUpToDate();
                object focusedNode = this.ExtendedTreeView.TreeView.GetFocusedNode<object>();
                torneTec.Common.Foundation.BasicDataStructureInterfaces.IGenericObject obj = this.ExtendedTreeView.TreeView.RepresentedValue<object>(focusedNode);

                // visibleProp decides for each focused node whether it is shown in the boxes at
                // all.
                if (obj != null && visibleProp.GetterFunction.Apply(focusedNode))
                {
                    var ie = new torneTec.Common.Foundation.BasicDataStructures.Enumerable.OneValueEnumerable
                        <torneTec.Common.Foundation.BasicDataStructureInterfaces.IGenericObject>(obj);

                    // This is a reference comparison with the first selected item. If
                    // PropertySelection is empty, FirstOrDefault gives null, so any focused object
                    // counts as changed.
                    bool hasSelectionChanged = (obj != PropertySelection.FirstOrDefault());

                    // "\t" is the placeholder that the else branch writes. Seeing it forces a
                    // refresh even when the object is unchanged, for example when focus moves to a
                    // hidden node and then returns to the same object.
                    if (hasSelectionChanged || this.TypeTextBox.Text == "\t")
                    {
                        // The type box is built from the last top-level column; Last throws if
                        // columns has no top nodes.
                        Helpers.UpdateTypeBox(this.TypeTextBox, this.columns.TopNodes.Last(), this.iTypeIType, ie);
                    }
                    if (hasSelectionChanged || this.InfoBox.Text == "\t")
                    {
                        Helpers.UpdateTextInfoBox<T>(this.InfoBox, infoBoxContentsFunctor, ie);
                    }
                }
                else 
                {
                    // A non-empty box is overwritten with the "\t" placeholder rather than
                    // cleared, while an empty box is left as it is.
                    if (!string.IsNullOrEmpty(this.TypeTextBox.Text)) { this.TypeTextBox.Text = "\t"; }
                    if (!string.IsNullOrEmpty(this.InfoBox.Text)) { this.InfoBox.Text = "\t"; }
                }
            };
        }

        /// <summary>
        /// The isValid functor for the propertyObjects is pre-defined. A property without a caption is not valid.
        /// The property with the caption "Name" is only valid if it is settable. Everything else is valid.
        /// </summary>
        /// <param name="obj"></param>
        protected virtual System.Func<torneTec.Common.Foundation.BasicDataStructureInterfaces.IProperty<T, object>, bool> GetIsValidPropModeINTERSECT(T obj)
        {
            return prop =>
            {
                // This is a direct cast, so a property that does not implement
                // IAdditionalInformation throws InvalidCastException instead of counting as
                // invalid.
                var nameObj = ((torneTec.Common.Foundation.BasicDataStructureInterfaces.IAdditionalInformation)prop).AdditionalInformation("Caption");
                // A missing caption, or one that is not a string, makes the property invalid.
                if ((nameObj as string) is string name)
                {
                    if (name == "Name")
                    {
                        // Despite its name, this variable holds the result of SettableFunction for
                        // obj; when that result reports IsFalse, the "Name" property is rejected.
                        var readOnly = prop.SettableFunction.Apply(obj);
                        if (readOnly.IsFalse)
                        {
                            return false;
                        }
                    }
                    // Any other caption is valid, and so is "Name" when its settable result is not
                    // IsFalse.
                    return true;
                }
                return false;
            };
        }


        #endregion
    }
}
