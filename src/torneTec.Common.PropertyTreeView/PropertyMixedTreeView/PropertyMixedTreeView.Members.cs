// The members of the old PropertyMixedTreeView<T> that its other files call and that no file
// held, written from their callers and from the same members of PropertyTreeView<T>.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.BasicDataStructures.GenericObject;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.PropertyTreeView.Interfaces;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeView
{
    public partial class PropertyMixedTreeView<T>
    {
        /// <summary>
        /// The initial expansion of ExpandQuick: object nodes and categories are expanded, properties
        /// (whose children are their sub properties) are not.
        /// </summary>
        private static bool DefaultInitiallyExpanded(Pair<int, IGenericObject> pair)
        {
            if (pair == null || pair.Second == null)
            {
                return false;
            }
            var type = pair.Second.GetPropertyValue("Type") as string ?? string.Empty;
            return type.Contains("ObjectNode") || type == "CategoryNode";
        }

        /// <summary>
        /// The forest of object nodes and their property nodes of the current substructure: an
        /// object's properties are shown where the object or one above it is selected
        /// (ShowProperties); the count of such objects is the number of displayed objects.
        /// </summary>
        private IForest<IGenericObject> GetGenericObjectUnfoldedForest(bool recalculateSubforests)
        {
            if (recalculateSubforests)
            {
                FilteredForestsWithProperties = CreateFilteredForestsWithProperties(ContextForest, selectedObjectsHashSet);
            }
            availableSubstructures = FilteredForestsWithProperties.Select(p => p.First).ToList();
            var substructure = FilteredForestsWithProperties.FirstOrDefault(p => p.First == lastSelectedSubName) ?? FilteredForestsWithProperties.FirstOrDefault();
            totalCountOfDisplayedObjects = 0;
            if (substructure == null)
            {
                return new FunctorBasedForest<IGenericObject>(null);
            }
            var forest = substructure.Second;
            var selected = selectedObjectsHashSet;
            totalCountOfDisplayedObjects = CountObjectsWithProperties(forest, forest.TopNodes, false);

            var result = new CombineForestsForest<IGenericObject>();
            result.AddForest(new GenericObjectForest<IGenericObject>("Main"));
            var topNodesForest = new FunctorBasedForest<IGenericObject>(
                () => forest.TopNodes.Select(top => (IGenericObject)new PropertyBasedGenericObject<T, object>(objectPropertyFunctor(false, selected.Contains(top.First)), top.First)
                {
                    ChildrenFunctor = GetChildGenericObjects(forest, top, objectPropertyFunctor(false, true), false)
                }).ToList());
            VoidFunctor<object, ForestChangedEventArgs<Pair<T, IForest<IProperty<T, object>>>>> forestChanged = (sender, eA) => topNodesForest.RaiseEvent();
            topNodesForest.ChangedWrapper.SetConnectFunctors(c => forest.Changed += forestChanged, c => forest.Changed -= forestChanged);
            result.AddForest(topNodesForest);
            return result;
        }

        private int CountObjectsWithProperties(IForest<Pair<T, IForest<IProperty<T, object>>>> forest, IEnumerable<Pair<T, IForest<IProperty<T, object>>>> nodes, bool below)
        {
            return nodes.Sum(n =>
            {
                bool shown = below || selectedObjectsHashSet.Contains(n.First);
                return (shown ? 1 : 0) + CountObjectsWithProperties(forest, forest.Children(n), shown);
            });
        }

        /// <summary>
        /// Folds the nodes that are equal for folding in the current hierarchy mode into one node;
        /// its values are the FoldProperty's of the nodes folded into it (Unfold).
        /// </summary>
        private IForest<IGenericObject> FoldGenericObjectForest(IForest<IGenericObject> genObjForest)
        {
            var mode = hierarchyMode;
            Functor<IEnumerable<IGenericObject>, IGenericObject> fold = nodes =>
            {
                IList<IGenericObject> objects = nodes.ToList();
                var folded = new PropertyBasedGenericObject<T, object>(
                    name => name == "Conflict" ? (IProperty<T, object>)new ConflictFoldProperty(objects, hasConflictFunctor) : new FoldProperty(name, mode, objects),
                    default(T));
                folded.ChildrenFunctor = (genObj, name, args) => name == "Unfold" ? objects : EmptyList;
                return folded;
            };
            var foldForest = new FoldForest<IGenericObject, IGenericObject>(genObjForest, enhancedComparer, fold, UnfoldGenericObject);
            return new CacheForest<IGenericObject>(foldForest);
        }

        /// <summary>The property nodes of an object, over a decorator of its property forest, valid as ValueIsValidFunctor says (always without it).</summary>
        private Functor<IProperty<T, object>, PropertyBasedGenericObject<T, object>> GenericObjectFunctor1(T selObj, IForest<IProperty<T, object>> propForest)
        {
            var decoratorForest = new DecoratorForest<IProperty<T, object>>(propForest);
            Functor<bool> isValid = ValueIsValidFunctor?.Invoke(selObj) ?? (() => true);
            return GenericObjectFunctor(selObj, decoratorForest, isValid);
        }

        /// <summary>The properties of an object that get a node: those valid in the sense of GetIsValidPropModeINTERSECT (a caption, and a Name only where it can be set).</summary>
        private Functor<IProperty<T, object>, bool> GetFilterNamePropertiesFunctor(T selObj)
        {
            var isValid = GetIsValidPropModeINTERSECT(selObj);
            return prop => isValid(prop);
        }

        /// <summary>The node properties of a property of an object (Name, Value, InfoText, ...).</summary>
        private Functor<T, IProperty<T, object>, Functor<string, IProperty<T, object>>> GetColumnPropertyFunctor()
        {
            return CreateNodePropertyFunctor;
        }

        /// <summary>
        /// The node properties of an object node: its name (the name property, in Condense the UI
        /// type), its type (RootObjectNode for a top node of the flattened tree), UI type, whether its properties are
        /// shown, whether it is selected, and its info text and help id from the functors given
        /// the name as caption.
        /// </summary>
        private Functor<string, IProperty<T, object>> GetObjectPropertyFunctor(bool isTopNode, bool showProperties)
        {
            var nameProperty = UsedNameProperty;
            var specialNameProperty = new SpecialNameProperty(nameProperty);
            var nodeTypeProperty = new NodeTypeProperty(isTopNode);
            var showPropertiesProperty = SlimProperty.CreatePropertyThatReturnsOneValue<T, object>(showProperties);
            var isSelectedProperty = new IsSelectedProperty(selectedObjectsHashSet);
            var infoTextProperty = infoBoxContentsFunctor == null ? null : new UseValueFunctorAndAdditionalInformationPropertyProperty(infoBoxContentsFunctor, nameProperty);
            var helpIdProperty = new UseValueFunctorAndAdditionalInformationPropertyProperty(helpIdFunctor, nameProperty);
            return name =>
            {
                switch (name)
                {
                    case "Name":
                        return specialNameProperty;
                    case "Type":
                        return nodeTypeProperty;
                    case "UIType":
                        return uiTypeProperty;
                    case "ShowProperties":
                        return showPropertiesProperty;
                    case "IsSelected":
                        return isSelectedProperty;
                    case "InfoText":
                        return infoTextProperty;
                    case "HelpID":
                        return helpIdProperty;
                    default:
                        return null;
                }
            };
        }

        /// <summary>
        /// A column of the tree: the node's own property of that name; the Value column folds the
        /// values of the nodes folded into a node (all of them are set, it is settable where all
        /// are); made by ColumnCreationFunctor where one is set.
        /// </summary>
        private IColumn<IGenericObject> CreatePropertyColumn(string columnName)
        {
            var columnProperty = new GenericObjectProperty<IGenericObject, object>(columnName, new List<IGenericObject>());
            ColumnProperties.Add(columnProperty);
            IProperty<IGenericObject, object> prop = columnProperty;
            if (columnName == "Value")
            {
                foldedValueProperty = new FoldProperty<IGenericObject, IGenericObject, object, object>(columnProperty, UnfoldGenericObject);
                ColumnProperties.Add(foldedValueProperty);
                prop = foldedValueProperty;
            }
            var f = columnCreationFunctor;
            return f != null ? f(prop, columnName) : Helpers.ColumnCreationStandard(prop, columnName);
        }

        private void InitializeTextInfoBox()
        {
            Helpers.InitializeTextInfoBox(infoBoxContentsFunctor, textSplitter);
        }

        private void SetControlSizeValues()
        {
            Width = (int)sizeOfControl.Width;
            Height = (int)sizeOfControl.Height;
            // The splitter moves only when the info box asks for at most half of the height.
            if (sizeOfInfoBox.Height <= Height * 0.5)
            {
                textSplitter.SplitterDistance = Height - (int)sizeOfInfoBox.Height - textSplitter.SplitterWidth;
            }
        }

        /// <summary>The type box and the info box follow the selected node (on the UI thread).</summary>
        private void PropertySelectionChangedEventHandler(object sender, System.EventArgs eA)
        {
            if (InvokeRequired)
            {
                DoInvoke(new Functor<object>(() =>
                {
                    PropertySelectionChangedEventHandler(sender, eA);
                    return null;
                }));
                return;
            }
            Helpers.UpdateTypeBox(TypeTextBox, columns.TopNodes.Last(), iTypeIType, PropertySelection);
            Helpers.UpdateTextInfoBox(InfoBox, infoBoxContentsFunctor, PropertySelection);
        }

        /// <summary>
        /// Other displayed objects: the forest is computed anew, its rows expanded as the expand
        /// mode says (the tree keeps the expansion of the rows it reuses otherwise), and the property
        /// selection is set to the one selected object once it is in the tree.
        /// </summary>
        private void DisplayedObjectsChangedEventHandler(IReadSet<T> sender, ReadSetChangedEventArgs<T> eA)
        {
            forceTreeExpansionOnSelectionChange = true;
            requestSettingPropertySelection = true;
            ResetForest(true);
        }

        /// <summary>Other relevant property forests (another substructure, other properties): the forest is computed anew.</summary>
        private void RelevantPropertyForestsPropertyChangedEventHandler(object sender,
            PropertyChangedEventArgs<IForest<T>, IEnumerable<Pair<string, IForest<Pair<T, IForest<IProperty<T, object>>>>>>> eA)
        {
            ResetForest(true);
        }
    }
}
