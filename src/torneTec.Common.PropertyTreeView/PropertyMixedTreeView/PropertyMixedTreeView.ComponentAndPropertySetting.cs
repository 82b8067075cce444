#region Using-directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using torneTec.Common.BasicDotNetControls;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIDataStructures;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.GraphAlgorithms;
using torneTec.Common.PropertyTreeView.Interfaces;
using torneTec.Common.TreeView;
using static torneTec.Common.TreeView.HacksForDevExpress;
using torneTec.Common.ExtendedTreeView;
#endregion

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeView {
  /// <summary>
  /// <para>The class <see cref="PropertyMixedTreeView{T}"/> represents a generic tree view for property presenters respectively GUIShadowObjects. It visualizes the properties and their hierarchies and enables to view and modify all properties of the corresponding objects within the tree view.</para>
  /// </summary>
  /// <typeparam name="T">The input type <c>T</c> is the type on top of the hierarchies, e.g. the type of the input set.</typeparam>
  /// <example>An example for a property tree view hierarchy layout visualized in a <see cref="System.Windows.Forms.TreeView"/>:
  /// <para>Element1</para>
  /// <para>    -Property Category1</para>
  /// <para>        +SubCategory</para>
  /// <para>        +Property A</para>
  /// <para>    -Property Category2</para>
  /// <para>        +Property B</para>
  /// <para>Element2</para>
  /// <para>    -Property Category1</para>
  /// <para>        +SubCategory</para>
  /// <para>        +Property A</para>
  /// <para>    -Property Category2</para>
  /// <para>        +Property B</para>
  /// <para>Element3</para>
  /// <para>    -Property Category1</para>
  /// <para>        +SubCategory</para>
  /// <para>        +Property A</para>
  /// <para>    -Property Category2</para>
  /// <para>        +Property B</para>
  /// <para>Element4</para>
  /// <para>    -Property Category1</para>
  /// <para>        +SubCategory</para>
  /// <para>        +Property A</para>
  /// <para>    -Property Category2</para>
  /// <para>        +Property B</para>
  /// </example>
  public partial class PropertyMixedTreeView<T> : GenericPropertyTreeViewBase<T>, IPropertyMixedTreeView<T>, ITreeViewsOwner {

    private static Color defaultCategoryBackColor = SystemColors.Control;
    private static int maxEffectivelyDisplayedObjects = 100;
    private static int maxSelectedObjects = 1000;
    private static readonly IList<IGenericObject> EmptyList = new IGenericObject[0];

    /// <summary>
    /// Returns a string that represents the current instance. 
    /// </summary>
    /// <returns>A string that represents the current instance.</returns>
    public override string ToString() {
      return "PropertyMixedTreeView";
    }

    /// <summary>
    /// See <see cref="ITreeViewsOwner.TreeViews"/>.
    /// </summary>
    IEnumerable<TreeViewBase> ITreeViewsOwner.TreeViews() {
      // Yields nothing when the extended tree view or its inner tree view is not yet created.
      var tv = ExtendedTreeView?.TreeView;
      if (tv != null) {
        yield return tv;
      }
    }

    #region Disposing

    /// <summary>
    /// Cleans up any resources being used.
    /// </summary>
    /// <param name="disposing">
    /// <see langword="true"></see> if managed resources should be disposed; otherwise, <see langword="false"></see>.
    /// </param>
    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.textSplitter = new torneTec.Common.BasicDotNetControls.DSSplitContainer();
      this.InfoBox = torneTec.Common.PropertyTreeView.Interfaces.GenericPropertyTreeViewBaseBase.CreateInfoBoxControl();
      this.panel1 = new System.Windows.Forms.Panel();
      this.toolStrip = new System.Windows.Forms.ToolStrip();
      ((System.ComponentModel.ISupportInitialize)(this.textSplitter)).BeginInit();
      this.textSplitter.Panel2.SuspendLayout();
      this.textSplitter.SuspendLayout();
      this.panel1.SuspendLayout();
      this.toolStrip.SuspendLayout();
      this.SuspendLayout();
      //
      // textSplitter
      //
      this.textSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
      this.textSplitter.Location = new System.Drawing.Point(0, 0);
      this.textSplitter.Name = "textSplitter";
      this.textSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
      //
      // textSplitter.Panel2
      //
      this.textSplitter.Panel2.Controls.Add(this.InfoBox);
      this.textSplitter.RelativeSplitterDistance = -1F;
      this.textSplitter.Size = new System.Drawing.Size(350, 275);
      this.textSplitter.SplitterDistance = 188;
      this.textSplitter.TabIndex = 0;
      //
      // infoBox
      //
      this.InfoBox.Dock = DockStyle.Fill;
      this.InfoBox.Location = new System.Drawing.Point(0, 0);
      this.InfoBox.Name = "InfoBox";
      this.InfoBox.Size = new System.Drawing.Size(350, 83);
      this.InfoBox.TabIndex = 0;
      this.InfoBox.Text = "";
      //
      // panel1
      //
      this.panel1.Controls.Add(this.textSplitter);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel1.Location = new System.Drawing.Point(0, 25);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(350, 275);
      this.panel1.TabIndex = 1;
      //
      // toolStrip
      //
      this.toolStrip.AccessibleName = "ToolStrip";
      this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
      this.toolStrip.Location = new System.Drawing.Point(0, 0);
      this.toolStrip.Name = "toolStrip";
      this.toolStrip.Size = new System.Drawing.Size(350, 25);
      this.toolStrip.TabIndex = 2;
      this.toolStrip.Text = "toolStrip";
      this.toolStrip.Visible = false;
      //
      // PropertyMixedTreeView
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.toolStrip);
      this.Name = "PropertyMixedTreeView";
      this.Size = new System.Drawing.Size(350, 300);
      this.textSplitter.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.textSplitter)).EndInit();
      this.textSplitter.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion Component Designer generated code

    #endregion

    #region ActionProcessor

    private void SetPropertySelection() {
      int counter = 0;
      // Counting stops at the second element, so a large selection is not enumerated; the method
      // acts only when exactly one object is selected and returns for none or several.
      if (SelectedObjects.Any(_ => ++counter > 1) || counter == 0) { return; }
      var applicableSelected = SelectedObjects.First();
      IGenericObject newSel;

      // The forest is searched inside a forest transaction so that it is not changed during the
      // lookup.
      using (ExtendedTreeView.TreeView.GetForestTransaction()) {
        newSel = Helpers.FindObjectInSeqForest(ExtendedTreeView.TreeView.SeqForest, applicableSelected);
      }

      if (newSel == null) {
        return;
      }
      // The flag is raised around the transaction so that selection handlers can tell this
      // programmatic change apart from one made by the user.
      settingPropertySelection = true;
      PropertySelection.BeginTransaction();
      PropertySelection.Add(newSel);
      PropertySelection.EndTransaction();
      settingPropertySelection = false;

      // The previous object-node selection is read before it is overwritten, so that AutoExpand
      // can compare the old and new selection.
      var lastdPobj = LastObjectNodePropertySelection.FirstOrDefault();
      var lastPObj = propertySelection.FirstOrDefault();
      if (lastPObj != null) {
        var typeStr = lastPObj.GetPropertyValue("Type") as string ?? string.Empty;
        // Only selections whose Type string contains "ObjectNode" are remembered; a missing Type
        // is treated as empty and never matches.
        if (typeStr.Contains("ObjectNode")) {
          LastObjectNodePropertySelection.BeginTransaction();
          LastObjectNodePropertySelection.Add(lastPObj);
          LastObjectNodePropertySelection.EndTransaction();
        }
      }

      TreeView.Algorithms.MakeNodesVisible(ExtendedTreeView.TreeView, new[] { newSel }, true, null);
      ExtendedTreeView.TreeView.SetFocusedNode(ExtendedTreeView.TreeView.RepresentingTreeNodes<object>(newSel).FirstOrDefault());

      // Auto expansion runs only when it is enabled and in ExpandQuick mode; other modes leave the
      // expansion unchanged.
      if (autoExpansionEnabled && expandMode.Equals(PropertyMixedTreeView.ExpandMode.ExpandQuick)) {
        Helpers.AutoExpand(ExtendedTreeView, lastPObj, lastdPobj);
      }
    }

    /// <summary>
    /// Returns the unfolded children of the given generic object.
    /// </summary>
    private IEnumerable<IGenericObject> UnfoldGenericObject(IGenericObject genObj) {
      return torneTec.Common.Foundation.BasicDataStructures.Enumerable.WrapTypelessEnumerable<IGenericObject>.Create(genObj.GetChildren("Unfold"));
    }

    /// <summary>
    /// Switches to the next (Tab) or previous (Shift+Tab) substructure.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
      bool foundCurrent = false;
      string nextSubstructure = null;
      // A copy is made so that reversing for Shift+Tab does not change availableSubstructures.
      IList<string> substructures = new List<string>(availableSubstructures);
      if (keyData == Keys.Tab) {
        nextSubstructure = substructures.FirstOrDefault();
      } else if (keyData == (Keys.Shift | Keys.Tab)) {
        substructures = substructures.Reverse().ToArray();
        nextSubstructure = substructures.FirstOrDefault();
      }
      // Any other key goes to the base handler; Tab and Shift+Tab are always handled here once a
      // substructure exists, even when validation fails.
      if (nextSubstructure != null) {
        // The switch happens only if the current values pass validation; otherwise the key is
        // still consumed and nothing changes.
        if (Validate(true)) {
          // Takes the entry after the current one; if the current one is last or not found, the
          // first entry is kept, so switching wraps around. With [A, B, C] and current C, Tab
          // selects A and Shift+Tab selects B.
          foreach (string substructure in substructures) {
            if (foundCurrent) {
              nextSubstructure = substructure;
              break;
            }
            if (lastSelectedSubName == substructure) {
              foundCurrent = true;
            }
          }
          VisualizationModifierSettings.SetterFunction.Apply(new Pair<string, object>("CurrentSubstructure", nextSubstructure));
        }
        return true;
      }
      return base.ProcessCmdKey(ref msg, keyData);
    }

    #endregion

    #region Helpers and event handlers

    private Dictionary<int, bool> CreateExpandStateCache(string key) {
      var cache = new Dictionary<int, bool>();
      expandStateCaches[key] = cache;
      return cache;
    }

    private void MaxDisplayedObjectsControl_MouseClick(object sender, MouseEventArgs e) {
      // A missing or non-bool Tag counts as false. When the overall forcing is off, only the
      // current substructure is forced to show all of its objects.
      forceDisplayStates["OVERALL"] = (maxDisplayedObjectsControl.Tag as bool?) ?? false;
      if (!forceDisplayStates["OVERALL"]) {
        forceDisplayStates[lastSelectedSubName] = true;
      }
      using (ExtendedTreeView.TreeView.GetBusyDisplay()) {
        ResetForest(forceDisplayStates["OVERALL"]);
      }
      // The forest is rebuilt before the property selection is restored, because the selected
      // object is looked up in the new forest.
      SetPropertySelection();
    }

    private void StoreExpandState(object node) {
      // Only entries that differ from the initial expansion state are cached; a node back at its
      // initial state has its entry removed, so the cache holds deviations only.
      var expandedProperty = ExtendedTreeView.TreeView.GetTreeNodeExpandedProperty<object>();
      // Requires a cache for the current substructure; the dictionary indexer throws if no cache
      // was created for lastSelectedSubName.
      Dictionary<int, bool> cache = expandStateCaches[lastSelectedSubName];
      IGenericObject represented = ExtendedTreeView.TreeView.RepresentedValue<object>(node);
      int level = ExtendedTreeView.TreeView.TreeNodeLevel<object>(node);
      bool expanded = expandedProperty.GetterFunction.Apply(node);
      // The cache is marked deactivated while it is written, and the flag is cleared again before
      // the method returns.
      expandStateCacheDeactivated = true;
      // The initial state depends on both the node level and the represented object, so the same
      // object can have different defaults at different depths.
      if (expanded != ExtendedTreeView.TreeView.InitiallyExpanded(new Pair<int, IGenericObject>(level, represented))) {
        // Entries are keyed by the hash from fullHashComparer, not by the object itself, so two
        // objects with equal hashes share one entry.
        cache[fullHashComparer.GetHashCode(represented)] = expanded;
      } else {
        cache.Remove(fullHashComparer.GetHashCode(represented));
      }
      expandStateCacheDeactivated = false;
      expandStateCaches[lastSelectedSubName] = cache;
    }

    private PropertyMixedTreeView.HierarchyMode GetHierarchyMode() {
      return hierarchyMode;
    }

    private PropertyMixedTreeView.HierarchyMode GetCurrentHierarchyMode() {
      return hierarchyMode;
    }

    private PropertyMixedTreeView.HierarchyMode GetActiveHierarchyMode() {
      return hierarchyMode;
    }

    private void AdjustTreeViewHeight(object sender, EventArgs e) {
      ExtendedTreeView.Height = TypeTextBox.Top;
    }

    /// <summary>
    /// The dynamic environment cache is cleared before the rebuild so that no values from the old
    /// forest are reused.
    /// </summary>
    private void OnForestChanged(IForest<T> sender, ForestChangedEventArgs<T> eA, object obj) {
      dynamicEnvironmentCache.Clear();
      ResetForest(true);
    }

    /// <summary>
    /// Creates a functor that returns the node properties of the given object property by their names.
    /// </summary>
    private Functor<string, IProperty<T, object>> CreateNodePropertyFunctor(T selObject, IProperty<T, object> objectProperty) {
      // The object property must implement IAdditionalInformation; otherwise the cast throws.
      var additionalInfo = (IAdditionalInformation)objectProperty;
      object caption = additionalInfo.AdditionalInformation("Caption");
      var captionArgs = additionalInfo.AdditionalInformation("CaptionArgs") as IEnumerable<object>;
      object[] args = captionArgs != null ? captionArgs.ToArray() : new object[0];
      var nameProp = new NameProperty(this, selObject, caption, args);
      var textInfoProperty = new LazyCallFunctorProperty(infoBoxContentsFunctor, selObject, objectProperty);
      var helpIdProperty = new LazyCallFunctorProperty(helpIdFunctor, selObject, objectProperty);
      IProperty<T, object> propertyProperty = SlimProperty.CreatePropertyThatReturnsOneValue<T, object>(objectProperty);
      // OrderNumber is unboxed as a double, so a boxed int or any other numeric type throws; a
      // missing value gives order 0.
      object orderNumber = additionalInfo.AdditionalInformation("OrderNumber");
      double order = 0d;
      if (orderNumber != null) {
        order = (double)orderNumber;
      }
      IProperty<T, object> orderNumberProperty = SlimProperty.CreatePropertyThatReturnsOneValue<T, object>(order);
      var isSignificantProperty = new IsSignificantProperty(objectProperty, selObject, caption);
      var defaultValueProperty = new DefaultProperty(objectProperty, selObject, caption);
      // Every lookup returns the same property instances that were built above; an unknown name
      // returns null.
      return new Functor<string, IProperty<T, object>>(propName => {
        switch (propName) {
          case "Name":
            return nameProp;
          case "Value":
            return objectProperty;
          case "DefaultValue":
            return defaultValueProperty;
          case "InfoText":
            return textInfoProperty;
          case "HelpID":
            return helpIdProperty;
          case "Property":
            return propertyProperty;
          case "OrderNumber":
            return orderNumberProperty;
          case "CurrentlySignificant":
            return isSignificantProperty;
          default:
            return null;
        }
      });
    }

    #endregion

    #region PropertySetting
    #region Settable Properties
    /// <summary>
    /// A property whose settable function is caching the first calculated value so that every further call will always return the same instance instead of performing an unnecessary new calculation. 
    /// </summary>
    /// <typeparam name="TR">Type of the argument of the settable function.</typeparam>
    /// <typeparam name="TS">Type of the setter be wrapped</typeparam>
    /// <remarks>Is used for storing expensive calculations in cases where every new calculation is equal to the first one</remarks>
    private sealed class IsSettableCacheProperty<TR, TS> : DecoratorProperty<TR, TS> {
      private IDictionary<TR, Bool3> cache;
      public IsSettableCacheProperty(IProperty<TR, TS> decorated)
        : base(decorated) {
        this.cache = new Dictionary<TR, Bool3>();
        // The first result for each argument is stored and returned from then on, until
        // ResetEventKnowledge clears the cache. Arguments are compared with the default equality
        // of TR.
        SettableFunction = new SimpleFunction<TR, Bool3>(r => {
          Bool3 setter;
          if (this.cache.TryGetValue(r, out setter)) {
            return setter;
          }
          setter = base.SettableFunction.Apply(r);
          this.cache.Add(r, setter);
          return setter;
        });
      }

      public override IFunction<TR, Bool3> SettableFunction { get; set; }

      public override void ResetEventKnowledge() {
        this.cache.Clear();
        base.ResetEventKnowledge();
      }

      /// <summary>
      /// After Dispose the cache is null, so a later call to SettableFunction or
      /// ResetEventKnowledge throws.
      /// </summary>
      public override void Dispose() {
        this.cache = null;
        base.Dispose();
      }
    }
    #endregion
    #region Conflict Properties

    /// <summary>
    /// Is used as custom property of the tree view nodes for the Fold category. It indicates the presence of a conflict within the child properties of the corresponding node/folding category.
    /// </summary>
    private sealed class ConflictFoldProperty : PropertyBase<T, object> {
      private readonly GetterFunctionImpl getterFunction;

      internal ConflictFoldProperty(IList<IGenericObject> objects, Functor<object, IType, bool> hasConflictFunctor) {
        this.getterFunction = new GetterFunctionImpl(objects, hasConflictFunctor);
      }

      /// <see cref="IProperty{T,TR}.GetterFunction"/>
      public override IFunction<T, object> GetterFunction {
        get {
          return this.getterFunction;
        }
      }

      /// <summary>
      /// Returns a string that represents the current object.
      /// </summary>
      /// <returns>A string that represents the current object.</returns>
      public override string ToString() {
        StringBuilder sb = new StringBuilder();

        sb.Append("ConflictFoldProperty(");
        DebugHelper.AppendDebugInfo(this, sb, true);
        sb.Append(")");

        return sb.ToString();
      }

      /// <summary>
      /// A getter function implementation of the conflict property's getter function.
      /// </summary>
      private sealed class GetterFunctionImpl : FunctionBase<T, object> {
        private readonly IEnumerable<IGenericObject> objects;
        private readonly Functor<object, IType, bool> hasConflictFunctor;

        internal GetterFunctionImpl(IList<IGenericObject> objects, Functor<object, IType, bool> hasConflictFunctor) {
          this.objects = objects;
          this.hasConflictFunctor = hasConflictFunctor;
        }

        /// <see cref="FunctionBase{T, TR}.Apply"/>
        public override object Apply(T t) {
          bool retVal = false;

          // A conflict is reported only for exactly one object; with none, several objects or no
          // functor, the result is false.
          if (this.hasConflictFunctor != null) {
            int counter = 0;
            // The count stops at two, so with one object counter is 1 and Any returns false.
            if (!this.objects.Any(_ => ++counter > 1) && counter == 1) {
              IGenericObject singleSelectedObj = this.objects.First();
              retVal = this.hasConflictFunctor(singleSelectedObj.GetPropertyValue("Value"),
                singleSelectedObj.GetPropertyType("Value"));
            }
          }

          return retVal;
        }
      }
    }
    #endregion
    #region Fold Properties
    /// <summary>
    /// Is used as custom property of the tree view nodes for the Fold category. It is a copy of the corresponding property (Name, Value, etc.) of the objects which are conflictive to each other.
    /// </summary>
    private sealed class FoldProperty : PropertyBase<T, object> {
      private readonly GetterFunctionImpl getterFunction;
      private readonly SettableFunctionImpl settableFunction;
      private readonly ValueTypeFunctionImpl valueTypeFunction;

      private readonly string propName;

      private readonly PropertyMixedTreeView.HierarchyMode hierarchyMode;

      private readonly IList<IGenericObject> objects;

      internal FoldProperty(
        string propName, PropertyMixedTreeView.HierarchyMode hierarchyMode, IList<IGenericObject> objects) {
        this.propName = propName;
        this.hierarchyMode = hierarchyMode;
        this.objects = objects;

        this.getterFunction = new GetterFunctionImpl(this);
        this.settableFunction = new SettableFunctionImpl(this);
        this.valueTypeFunction = new ValueTypeFunctionImpl(this);
      }

      /// <see cref="IProperty{T,TR}.GetterFunction"/>
      public override IFunction<T, object> GetterFunction {
        get {
          return this.getterFunction;
        }
      }

      /// <see cref="IProperty{T,TR}.SettableFunction"/>
      public override IFunction<T, Bool3> SettableFunction {
        get {
          return this.settableFunction;
        }
      }

      /// <see cref="IProperty{T,TR}.ValueTypeFunction"/>
      public override IFunction<T, IType> ValueTypeFunction {
        get {
          return this.valueTypeFunction;
        }
      }

      /// <summary>
      /// Returns a string that represents the current object.
      /// </summary>
      /// <returns>A string that represents the current object.</returns>
      public override string ToString() {
        StringBuilder sb = new StringBuilder();

        sb.Append("FoldProperty(");
        DebugHelper.AppendDebugInfo(this, sb, true);
        sb.Append(")");

        return sb.ToString();
      }

      /// <summary>
      /// A getter function implementation of the fold property's getter function.
      /// </summary>
      private sealed class GetterFunctionImpl : FunctionBase<T, object> {
        private readonly FoldProperty property;

        internal GetterFunctionImpl(FoldProperty property) {
          this.property = property;
        }

        /// <see cref="FunctionBase{T, TR}.Apply"/>
        public override object Apply(T t) {
          object value = null;
          IGenericObject retObj = null;
          // Only the first object is read; the loop ends as soon as retObj is set. With no
          // objects, value stays null.
          foreach (IGenericObject obj in this.property.objects) {
            if (retObj != null) {
              break;
            }
            value = obj.GetPropertyValue(this.property.propName);
            retObj = obj;
          }
          if (this.property.propName == "Name") {
            Func<object, int, string> condenseNameFormat = (obj, c) =>
              Localization.Localize(
                "{0} instances of type {1}", "torneTec.Common.PropertyTreeView", null, "Text",
                c, Localization.Localize(obj, "torneTec.Common.PropertyTreeView.Roles", null, "ElementType")) as string;
            if (retObj != null) {
              var typeStr = retObj.GetPropertyValue("Type") as string;
              // In Intersect mode only a RootObjectNode with several objects gets a combined name
              // made from its UIType. In Condense mode any node whose Type contains "ObjectNode"
              // is combined from its name, even when there is a single object, giving for example
              // "1 instances of type X".
              if (this.property.hierarchyMode == PropertyMixedTreeView.HierarchyMode.Intersect) {
                if (typeStr == "RootObjectNode") {
                  if (this.property.objects.Count > 1) {
                    return condenseNameFormat(retObj.GetPropertyValue("UIType"), this.property.objects.Count);
                  } else {
                    return value;
                  }
                }
              } else if (this.property.hierarchyMode == PropertyMixedTreeView.HierarchyMode.Condense) {
                if (typeStr != null && typeStr.Contains("ObjectNode")) {
                  return condenseNameFormat(value, this.property.objects.Count);
                }
              }
            }
          }
          return value;
        }
      }

      /// <summary>
      /// A settable function implementation of the fold property's settable function.
      /// </summary>
      private sealed class SettableFunctionImpl : FunctionBase<T, Bool3> {
        private readonly FoldProperty property;

        internal SettableFunctionImpl(FoldProperty property) {
          this.property = property;
        }

        /// <see cref="FunctionBase{T, TR}.Apply"/>
        public override Bool3 Apply(T t) {
          // Settable state and type come from the first object alone, so the list must not be
          // empty, or First throws.
          return this.property.objects.First().GetPropertyIsSettable(this.property.propName);
        }
      }

      /// <summary>
      /// A type function implementation of the fold property's type function.
      /// </summary>
      private sealed class ValueTypeFunctionImpl : FunctionBase<T, IType> {
        private readonly FoldProperty property;

        internal ValueTypeFunctionImpl(FoldProperty property) {
          this.property = property;
        }

        /// <see cref="FunctionBase{T, TR}.Apply"/>
        public override IType Apply(T t) {
          return this.property.objects.First().GetPropertyType(this.property.propName);
        }
      }
    }
    #endregion
    #region IsSelected Property
    /// <summary>
    /// Is used as custom property of the tree view nodes. It enables to verify whether the corresponding node is selected within the tree view or not by providing a hash set of selected object within the tree view.
    /// </summary>
    private sealed class IsSelectedProperty : PropertyBase<T, object> {
      private readonly GetterFunctionImpl getterFunction;

      internal IsSelectedProperty(HashSet<T> selected) {
        this.getterFunction = new GetterFunctionImpl(selected);
      }

      /// <see cref="IProperty{T,TR}.GetterFunction"/>
      public override IFunction<T, object> GetterFunction {
        get {
          return this.getterFunction;
        }
      }

      /// <summary>
      /// A getter function implementation of the isSelectedProperty's getter function.
      /// </summary>
      private sealed class GetterFunctionImpl : FunctionBase<T, object> {
        private readonly HashSet<T> selected;

        internal GetterFunctionImpl(HashSet<T> selected) {
          this.selected = selected;
        }

        /// <see cref="FunctionBase{T, TR}.Apply"/>
        public override object Apply(T t) {
          // Returns a boxed bool, because the property value type is object.
          return this.selected.Contains(t);
        }
      }
    }
    #endregion
    #region Name Properties
    /// <summary>
    /// Is used as custom property of the tree view nodes for the Name category. 
    /// </summary>
    private sealed partial class NameProperty : PropertyBase<T, object> {
      private readonly GetterFunctionImpl getterFunction;

      internal NameProperty(
        PropertyMixedTreeView<T> treeView, T selected, object name, object[] args) {
        this.getterFunction = new GetterFunctionImpl(treeView, selected, name, args);
      }

      /// <see cref="IProperty{T,TR}.GetterFunction"/>
      public override IFunction<T, object> GetterFunction {
        get {
          return this.getterFunction;
        }
      }

      /// <summary>
      /// A getter function implementation of the name property's getter function.
      /// </summary>
      private sealed partial class GetterFunctionImpl : FunctionBase<T, object> {
        private readonly PropertyMixedTreeView<T> treeView;

        private readonly T selected;

        private readonly object name;

        private readonly object[] args;
      }
    }
    #endregion
    #endregion
  }
}
