using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.PropertyTreeView.Interfaces;
using static torneTec.Common.PropertyTreeView.PropertyMixedTreeView.PropertyMixedTreeView;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.GUIInterfaces;
using System.Collections.Generic;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using torneTec.Common.ExtendedTreeView;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.GUIDataStructures.Misc;
using static torneTec.Common.TreeView.HacksForDevExpress;
using torneTec.Common.TreeView;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.BasicDataStructures.ReadSet;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeView {
	/// <summary>
	/// The <see cref="PropertyMixedTreeView"/> is a special control that allows the user to edits heterogeneous hierarchies of complex elements. These elements can be interpreted as a tree of nodes. Each node
	/// represents exactly one element. They represent element's properties or the elements themselves. Purely element representative nodes get a <see cref="IProperty{IGenericObject}"/> (e.g., name property)
	/// which is shown and can be changed by the user. Each node additionally has a type which is represented at a major part of the interface. A <see cref="PropertyMixedTreeView"/> appears as a field of two
	/// parts. One is a tree that shows and permits editing the (name) property of the purely element representative nodes. The other part allows editing of all other properties of a subset of the tree. This
	/// editing area is simply called <i>grid</i> in the following. As a third part a major infobox informs the user of the current property which is focused. 
	/// <para>The elements are passed to the <see cref="PropertyMixedTreeView"/> as a subforest of a generic <see cref="IForest{T}"/> which <i>must be finite</i>.
	/// The class does not check for finiteness. If one hand over a non-finite forest then the behaviour is not defined anymore.</para>
	/// <para>Those three parts are still existent if one changes the displayed subforest. But instead of a theoretically very big tree the user gets easier by a view of <i>limited</i> trees, for which one can
	/// change the root nodes. These <i>subconfigurations</i> can be accessed by drop down buttons and are specified by a list of its root nodes. For each new subconfiguration one has to set a new list of root nodes
	/// and <see cref="PropertyMixedTreeView.OptionClear(string)"/> should be called.</para>
	/// <para>As each element might be assigned to more than one subconfiguration, an internal administration ensures persisting settings for the elements. This administration informs 
	/// the user about dirty settings and gives him an oppurtunity to save them.</para>
	/// <para>The <see cref="PropertyMixedTreeView"/> is generic in a type of an element. The property types that are displayed in the grid must be provided by two <see cref="Functor{TBase}"/>s. Furthermore it
	/// is a <see cref="GenericPropertyTreeViewBase{T}"/> and has that way also a number of properties and operations in its interface.</para>
	/// </summary>
	public partial class PropertyMixedTreeView<T> : GenericPropertyTreeViewBase<T>, IPropertyMixedTreeView<T> {
		/// <summary>
		/// The type of the name property. Or better spoken the elements's property that will be display in the editing area of the tree, where the type of the nodes are not <i>PropertyNodes</i>. If you are
		/// using the <see cref="Helpers.ObjectNamePropertyFunctor"/> then none of the elements of this type are contained <i>direct</i> represented by the set of root nodes. Between the name property and its
		/// corresponding tree node is an additional node that contains the type of the name property which is <see cref="PropertyNodeType"/>.
		/// </summary>
		public IProperty<T, object> ObjectNameProperty { get; set; }

		/// <summary>
		/// For documentation see explanation class.
		/// </summary>
		public PropertyMixedTreeView(IProperty<IForest<T>, IEnumerable<Pair<string, IForest<Pair<T, IForest<IProperty<T, object>>>>>>> relevantPropertyForestsProperty, IProperty<T, object> objectNameProperty,
			Functor<IForest<T>> contextForestFunctor, Functor<IProperty<T, object>, bool> isRegularPropertyFunctor, Functor<T, IProperty<T, object>, string> infoBoxContentsFunctor = null) {

			//a decorator to implement subconfigurations
			DecoratorForest = new DecoratorForest<IGenericObject>();
			ColumnProperties = new List<PropertyBase<IGenericObject, object>>();
			SelectedObjects = new Set<T>();
			defaultSubName = "";
			dynamicEnvironmentFunctor = (T _) => "Default";
			dynamicEnvironmentCache = new Dictionary<T, string>();

			this.AccessibleName = "PropertyMixedTreeView";

			// Only this argument is checked for null. The others are stored as given.
			if(relevantPropertyForestsProperty == null)
				throw new ArgumentNullException("relevantPropertyForestsProperty");

			RelevantPropertyForestsProperty = relevantPropertyForestsProperty;
			IsRegularPropertyFunctor = isRegularPropertyFunctor;
			ObjectNameProperty = objectNameProperty;
			ContextForestFunctor = contextForestFunctor;

			expandStateCaches = new ExtendedDictionary<string, Dictionary<int, bool>>() {
				DefaultFunction = new SimpleFunction<string, Dictionary<int, bool>>((string key) => {
					// The default function stores the new dictionary before returning it. A lookup
					// of an unknown sub view therefore registers its cache, and later writes to
					// the returned dictionary persist.
					var d = new Dictionary<int, bool>();
					expandStateCaches[key] = d;
					return d;
				})
			};
			forceDisplayStates = new ExtendedDictionary<string, bool>();
			// A sub view that has not been forced shows the limited number of objects.
			forceDisplayStates.SetDefaultFunction((string _) => false);

			//create the button that appears if the maximum number of displayable objects are exceeded
			maxDisplayedObjectsControl = new Button() {
				AccessibleName = "MaxDisplayedObjects",
				Padding = new Padding(20),
				FlatStyle = FlatStyle.Flat,
				TextAlign = ContentAlignment.TopLeft
			};
			((Button)maxDisplayedObjectsControl).FlatAppearance.BorderColor = maxDisplayedObjectsControl.BackColor;
			maxDisplayedObjectsControl.MouseClick += (c, e) => {
				// A missing or non-bool Tag counts as false. In that case only the currently
				// selected sub view is forced to show all objects, not every sub view.
				forceDisplayStates["OVERALL"] = maxDisplayedObjectsControl.Tag as bool? ?? false;
				if(!forceDisplayStates["OVERALL"])
					forceDisplayStates[lastSelectedSubName] = true;
				// The busy display is disposed when the reset finishes, even if it throws.
				using(ExtendedTreeView.TreeView.GetBusyDisplay())
					ResetForest(forceDisplayStates["OVERALL"]);
				SetPropertySelection();
			};
			//the tree as an extended tree view with proper settings
			ExtendedTreeView = new ExtendedTreeView<IGenericObject>() {
				AccessibleName = "Grid",
				ControlSpace = 0,
				ColumnAutoWidth = true,
				ColumnMinWidth = 50,
				TreeView = {
					ImmediateEditor = true,
				}
			};
			ExtendedTreeView.TreeView.Padding = new Padding(1, 0, 0, 0);
			ExtendedTreeView.TreeView.SetExtendedRowAppearance(GetExtendedRowAppearanceProperty());
			ExtendedTreeView.TreeView.ShowExplanationForNoElements(() => Localization.Localize("No element selected", "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.Overlay", null, "Text") as string,
				() => Localization.Localize("All elements filtered", "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.Overlay", null, "Text") as string);
			ExtendedTreeView.TreeView.Settings.PopupMenu.ShowColumnChooserEntry = false;
			ExtendedTreeView.TreeView.Settings.PopupMenu.ShowFixColumnEntry = false;
			ExtendedTreeView.TreeView.Settings.Selection.AllowMultiSelect = false;
			ExtendedTreeView.TreeView.SetShowButtonMode("ShowAlways");
			ExtendedTreeView.TreeView.NodeExpandStateChangedFunctor = (node) => {
				IProperty<object, bool> expandedProp = ExtendedTreeView.TreeView.GetTreeNodeExpandedProperty<object>();
				var dict = expandStateCaches[lastSelectedSubName];
				var genObj = ExtendedTreeView.TreeView.RepresentedValue(node);
				var tableLvl = ExtendedTreeView.TreeView.TreeNodeLevel(node);
				var isExpanded = expandedProp.GetterFunction.Apply(node);
				// The flag makes the decorated InitiallyExpanded fall through to the user's
				// functor, so the comparison below is against the true initial state and not
				// against a cached one.
				expandStateCacheDeactivated = true;
				// Only deviations from the initial state are stored. If a node starts collapsed
				// and the user expands it, true is stored. If the user collapses it again, the
				// entry is removed and the cache stays small.
				if(isExpanded != ExtendedTreeView.TreeView.InitiallyExpanded(new Pair<int, IGenericObject>(tableLvl, genObj)))
					dict[fullHashComparer.GetHashCode(genObj)] = isExpanded;
				else
					dict.Remove(fullHashComparer.GetHashCode(genObj));
				expandStateCacheDeactivated = false;
				// The dictionary was modified in place. The assignment only rewrites the same
				// entry.
				expandStateCaches[lastSelectedSubName] = dict;

			};
			// The comparers read hierarchyMode through a lambda, so a later change of the mode
			// takes effect without recreating them. Hash codes from fullHashComparer key the
			// expand state caches.
			fullHashComparer = new PropertyMixedTreeViewEqualityComparer<T>(PropertyMixedTreeViewEqualityComparer<T>.EqComparerUseCase.Hashing, () => hierarchyMode);
			enhancedComparer = new PropertyMixedTreeViewEqualityComparer<T>(PropertyMixedTreeViewEqualityComparer<T>.EqComparerUseCase.Folding, () => hierarchyMode);
			ExtendedTreeView.TreeView.ElementEqualityComparer = new PropertyMixedTreeViewEqualityComparer<T>(PropertyMixedTreeViewEqualityComparer<T>.EqComparerUseCase.TreeViewElementEqualityComparer, () => hierarchyMode);

			propertySelection = new OneValueSet<IGenericObject>();
			LastObjectNodePropertySelection = new OneValueSet<IGenericObject>();
			columns = Helpers.ColumnsForest(ColumnProperties, CreatePropertyColumn);
			ExtendedTreeView.Columns = columns;
			columnPropertyFunctor = GetColumnPropertyFunctor();

			objectPropertyFunctor = GetObjectPropertyFunctor;
			treeInitiallyExpandedFunctor = DefaultInitiallyExpanded;
			ExtendedTreeView.TreeView.InitiallyExpanded = treeInitiallyExpandedFunctor;

			TypeTextBox = new TextBox() {
				AccessibleName = "TypeTextBox",
				Multiline = false,
				Enabled = true,
				ReadOnly = true,
			};
			// InitializeComponent must run before InfoBox and textSplitter are used below.
			InitializeComponent();
			InfoBox.AccessibleName = "InfoBox";
			InfoBoxContentsFunctor = infoBoxContentsFunctor;
			SetHelpIDFunctor(null);
			OrderAndGroupTypesFunctor = (types) =>
				from role in types
				select new { GroupName = role, Role = role } into x
				group x.Role by x.GroupName;


			//add controls to the tree
			Size panelSize = textSplitter.Panel1.ClientSize;
			TypeTextBox.Dock = DockStyle.Bottom;
			textSplitter.Panel1.Controls.Add(TypeTextBox);
			TypeTextBox.Left = 0;
			TypeTextBox.Width = panelSize.Width;
			TypeTextBox.Top = panelSize.Height - TypeTextBox.Height;
			ExtendedTreeView.Dock = DockStyle.Top;
			textSplitter.Panel1.Controls.Add(ExtendedTreeView);
			ExtendedTreeView.Left = 0;
			ExtendedTreeView.Width = panelSize.Width;
			ExtendedTreeView.Top = 0;
			ExtendedTreeView.Height = TypeTextBox.Top;
			textSplitter.Orientation = Orientation.Horizontal;
			textSplitter.RelativeSplitterDistance = 0.75f;
			textSplitter.SupportSplitterReorientationOnDoubleClick();
			AdditionalControlData.AddMethod(this, "InitializeComponent", GetInitializeComponentSettingsFunctor());
			AdditionalControlData.AddMethod(this, "SerializeComponent", GetSerializeComponentSettingsFunctor());
			ExtendedTreeView.TreeView.Controls.Add(maxDisplayedObjectsControl);
			// Child index 0 places the button in front of the tree's own controls.
			ExtendedTreeView.TreeView.Controls.SetChildIndex(maxDisplayedObjectsControl, 0);
			// The extra 20 pixels keep the button below the top of the tree view.
			maxDisplayedObjectsControl.Location = new Point(3, 3 + 20);
			maxDisplayedObjectsControl.Width = maxDisplayedObjectsControl.Parent.Width - 5;
			maxDisplayedObjectsControl.Height = ExtendedTreeView.TreeView.Height - maxDisplayedObjectsControl.Top - 1;
			maxDisplayedObjectsControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			maxDisplayedObjectsControl.Visible = false;
			TypeTextBox.LocationChanged += (c, e) => {
				// The tree is kept exactly as tall as the space above the type box whenever that
				// box moves.
				ExtendedTreeView.Height = TypeTextBox.Top;
			};
			Helpers.InitializeTextInfoBox(infoBoxContentsFunctor, textSplitter);
			var propSel = PropertySelection;
			propSel.Changed += PropertySelectionChangedEventHandler;
			// The same set serves as both selection source and target, so tree selection and
			// property selection stay identical.
			ExtendedTreeView.SelectionChangeSet = propSel;
			ExtendedTreeView.SelectionReadSet = propSel;
			var visibleProp = ExtendedTreeView.TreeView.GetTreeNodeVisibleProperty<object>();
			ExtendedTreeView.TreeView.HierarchyChanged += (t1, t2) => {
				ExtendedTreeView.TreeView.EnsureUpToDate();
				var control = ExtendedTreeView.TreeView.GetFocusedNode<object>();
				var genObj = ExtendedTreeView.TreeView.RepresentedValue(control);
				// A tab is written instead of an empty string. The checks below treat a tab as
				// "needs refresh", so the boxes are filled again once a visible node is focused,
				// even if the selection did not change.
				if(genObj == null || !visibleProp.GetterFunction.Apply(control)) {
					if(!string.IsNullOrEmpty(TypeTextBox.Text))
						TypeTextBox.Text = "\t";
					if(!string.IsNullOrEmpty(InfoBox.Text))
						InfoBox.Text = "\t";
					return;
				}

				var oneValueEnumerable = new OneValueEnumerable<IGenericObject>(genObj);
				// This is a reference comparison with the current selection. The type and info
				// boxes are rebuilt only when it differs or when they were blanked.
				var selectionChanged = genObj != PropertySelection.FirstOrDefault();
				if(selectionChanged || TypeTextBox.Text == "\t")
					Helpers.UpdateTypeBox(TypeTextBox, columns.TopNodes.Last(), iTypeIType, oneValueEnumerable);
				if(selectionChanged || InfoBox.Text == "\t")
					Helpers.UpdateTextInfoBox(InfoBox, this.infoBoxContentsFunctor, oneValueEnumerable);
			};


			// The context forest joins all supplied object sequences and drops duplicates.
			ContextForest = new CombineForestsForest<T>((objs) => JoinEnumerables<T>.Create(objs).Distinct());
			contextForestEventHandler = EventHandlerHelper.Create<object, ForestChangedEventArgs<T>, object>((sender, eA, obj) => {
				// The environment cache is cleared before the forest is rebuilt, so the rebuild
				// does not reuse environments from the old context.
				dynamicEnvironmentCache.Clear();
				ResetForest(true);
			}, this);
			FilteredForestsWithProperties = new List<Pair<string, IForest<Pair<T, IForest<IProperty<T, object>>>>>>();
		}

		private IProperty<T, object> UsedNameProperty {
			get {
				// The property is chosen lazily from the hierarchy mode and then kept. Assigning
				// null makes the next read choose again.
				if(usedNameProperty is null)
					usedNameProperty = (hierarchyMode == HierarchyMode.Condense) ? uiTypeProperty : ObjectNameProperty;
				return usedNameProperty;
			}
			set {
				usedNameProperty = value;
			}
		}

		/// <summary>
		/// Decorates the initial expandion function given by the user with the ability of soring the expandation state.
		/// </summary>
		internal void SetDecoratedInitiallyExpandedFunctor(Functor<Pair<int, IGenericObject>, bool> initiallyExpandedFunctor) {
			// Cached expand states belong to the previous functor and are discarded when a new one
			// is set.
			expandStateCaches.Clear();
			ExtendedTreeView.TreeView.InitiallyExpanded = (Pair<int, IGenericObject> pair) => {
				if(!expandStateCacheDeactivated) {
					var type = pair.Second.GetPropertyValue("Type") as string;
					// Cached states apply only to nodes whose Type is not "PropertyNode", that
					// already have a tree node, and only when a cache exists for the current sub
					// view. TryGetValue is used so that this lookup does not create an empty cache
					// through the default function.
					if(type != null && !type.Equals("PropertyNode") && ExtendedTreeView.TreeView.RepresentingTreeNodes<object>(pair.Second).FirstOrDefault() != null && expandStateCaches.TryGetValue(lastSelectedSubName, out Dictionary<int, bool> dict)) {
						var id = fullHashComparer.GetHashCode(pair.Second);
						if(dict.ContainsKey(id))
							return dict[id];
					}
				}
				return initiallyExpandedFunctor(pair);
			};
		}

		/// <summary>
		/// Keeps only those children whose number of unfolded children equals the one of their parent.
		/// </summary>
		private static IForest<IGenericObject> FilteredGenericObjectForestOfFixedCardinality(IForest<IGenericObject> baseForest) {
			return new FilterChildrenForest<IGenericObject>(baseForest, (IGenericObject parent, IEnumerable<IGenericObject> children) => {
				var cardinality = ((IEnumerable<object>)parent.GetChildren("Unfold")).Count();
				return children.Where(child => {
					var count = 0;
					// Any stops as soon as count exceeds the parent's cardinality, so large child
					// collections are not fully enumerated. With a cardinality of 2, a child with
					// 5 unfold children stops at the third. A child with exactly 2 passes, and one
					// with 1 fails the equality test.
					return !((IEnumerable<object>)child.GetChildren("Unfold")).Any(_ => ++count > cardinality) && count == cardinality;
				});
			});
		}

		/// <summary>
		/// Enumerates the given object node and all object nodes below it.
		/// </summary>
		private static IEnumerable<IGenericObject> GetObjectNodes(IGenericObject genObj) {
			// A null node, including a child that is not an IGenericObject, yields nothing.
			if(genObj == null)
				yield break;
			// Recursion stops at the first node whose Type does not contain "ObjectNode". Object
			// nodes below such a node are not enumerated.
			if(!(genObj.GetPropertyValue("Type") as string ?? string.Empty).Contains("ObjectNode"))
				yield break;
			yield return genObj;
			foreach(var child in (IEnumerable<object>)genObj.GetChildren(null)) {
				foreach(var objectNode in GetObjectNodes(child as IGenericObject))
					yield return objectNode;
			}
		}

		#region Interface
		/// <summary>
		/// The <see cref="PropertyMixedTreeView{T}"/> displays an element's properties relevant for the current configuration in its grid. This property lets the caller get and set the elements that are 
		/// shown in the grid. This property is <i>the</i> way to display other elements than the name properties (<see cref="ObjectNameProperty"/>) if the elements of interest in the grid are purely tree node 
		/// representative. Note that this is not typical - the elements with their properties usually permit expansion in the tree, which one usually has to choose differently.  <seealso cref="IPropertyTreeView{T}"/>
		/// </summary>
		public OneValueSet<IGenericObject> PropertySelection {
			get {
				return propertySelection;
			}
			set {
				// The handler is moved from the old set to the new one, so the old set no longer
				// drives this view. It is then invoked once to sync with the new set's contents.
				// Assigning null leaves no handler attached.
				if(propertySelection != null) {
					propertySelection.Changed -= PropertySelectionChangedEventHandler;
				}
				propertySelection = value;
				if(propertySelection != null) {
					propertySelection.Changed += PropertySelectionChangedEventHandler;
					PropertySelectionChangedEventHandler(null, null);
				}
			}
		}

		/// <summary>
		/// Align at editor and infobox to the same relative size as they were when they were once for the user in one go. Calling this function is for example appropiate as they widen the tree (editor) visually.
		/// Values must be between 0 and 1.
		/// </summary>
		public float RelativePropertyTreeSize {
			get {
				return textSplitter.RelativeSplitterDistance;
			}
			set {
				textSplitter.RelativeSplitterDistance = value;
			}
		}

		/// <summary>
		/// Gets the decorator forest, that simulates the base forest for the tree (editor).
		/// </summary>
		public IForest<IGenericObject> UnfilteredForest {
			get {
				return DecoratorForest;
			}
		}

		/// <summary>
		/// Sets a <see cref="Functor{TBase}"/> representing a value validator. A <see cref="PropertyMixedTreeView{T}"/> can ask for values characted as elements from the name or other property columns. If one
		/// does not specify this function with a proper implementation a default implementation gets taken which tries to get a dynamic environment for such an element. If that fails an empty default context
		/// gets created and handed over to the context functor (<see cref="ContextForestFunctor"/>).
		/// </summary>
		public Functor<T, Functor<bool>> ValueIsValidFunctor { get; set; }

		/// <summary>
		/// The <see cref="PropertyMixedTreeView"/> has a <see cref="DevExpress.XtraTreeList.TreeList"/> component. With this function one can set the transaction context of this treelist.
		/// <para>For further information see: <see href="ms-xhelp://DXA12.1//DXA12.1.0/DevExpress_XtraTreeList/DevExpress.XtraTreeList.TreeList/DevExpress.XtraTreeList.TreeList.BeginTreeViewTransaction.htm"/></para>
		/// </summary>
		public void SetForestTransactionFunctor(Functor<TreeViewBase, IDisposable> f) {
			ExtendedTreeView.TreeView.SetForestTransactionFunctor(treeView => f(treeView));
		}
		#endregion
	}
}
