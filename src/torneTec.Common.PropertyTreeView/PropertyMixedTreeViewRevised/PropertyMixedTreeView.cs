/*
 * Shows the properties of the view model's entities as a tree, with a type info text box and a
 * general info box, inside the splitter built by InitializeComponent, and keeps all of it in step
 * with the view model. The constructor subscribes to the view model's PropertyChanged, then builds
 * the extended tree over a per-tab forest holder, plus the columns, the filter properties and an
 * overlay that can cover the tree. FinishInitialization then swaps the hidden designer tool strip
 * for the tool strip manager. The change handler uses that manager for hierarchy, expand and
 * filter changes, so FinishInitialization has to run before those properties change. View model
 * changes are marshalled to the UI thread, where they clear or rebuild tab forests, apply expand
 * modes and choose between overlay and tree. Splitter orientation and relative distance are saved
 * and restored through AdditionalControlData callbacks.
 */
namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    using torneTec.Common.BasicDotNetControls;
    using torneTec.Common.ExtendedTreeView;
    using torneTec.Common.Foundation.BasicDataStructureInterfaces;
    using torneTec.Common.Foundation.BasicDataStructures;
    using torneTec.Common.Foundation.BasicDataStructures.Containers;
    using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
    using torneTec.Common.Foundation.BasicDataStructures.Forest;
    using torneTec.Common.Foundation.FundamentalTypes;
    using torneTec.Common.Foundation.GUIDataStructures.Misc;
    using torneTec.Common.Foundation.GUIInterfaces;
    using torneTec.Common.PropertyTreeView.Interfaces;
    using torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel;
    using torneTec.Common.TreeView;
    using static torneTec.Common.TreeView.HacksForDevExpress;

    using ExpandMode = torneTec.Common.PropertyTreeView.PropertyMixedTreeView.PropertyMixedTreeView.ExpandMode;

    /// <summary>
    /// A user control which displays the properties of entities as a tree with tabs,
    /// a tool strip, a type info box and a general info box.
    /// </summary>
    /// <typeparam name="T">the type of the entities</typeparam>
    public partial class PropertyMixedTreeView<T> : UserControl, IViewControllerVisualization, IViewControllerProvider, ITreeViewsOwner
    {
        /// <summary>
        /// Fallback orientation used when deserialized settings are null or cannot be parsed.
        /// </summary>
        private const Orientation DefaultSplitterOrientation = Orientation.Horizontal;

        /// <summary>
        /// Applied in the constructor in place of the designer's -1, and used as the fallback
        /// distance in DeserializeComponentSettings.
        /// </summary>
        private const float DefaultSplitterDistance = 0.75f;

        private readonly IPropertyMixedTreeViewViewModel<T> viewModel;
        private readonly PropertyMixedTreeViewArguments<T> arguments;

        private readonly ExtendedTreeView<IPropertyMixedTreeViewNode<T>> extendedTreeView;
        /// <summary>
        /// Holds the built forests keyed by tab, each with its hierarchy mode and expand mode. The
        /// tree's sequence forest is created over this object in the constructor, so the tree reads
        /// its rows from here.
        /// </summary>
        private readonly PropertyTreeAllTabs<T> treeViewGlueForest;
        private readonly Columns<T> columns;
        private readonly SelectionInDisplayedPropertyTree<T> selectionInDisplayedPropertyTree;
        /// <summary>
        /// Whether this overlay's control is visible decides what InternalControlIfRelevant,
        /// IsTreeViewVisible and the PropertyTree handler do.
        /// </summary>
        private readonly MaximumDisplayedObjectsOverlay maximumDisplayedObjectsOverlay;
        /// <summary>
        /// Not readonly because FinishInitialization creates it, so it is null until then.
        /// </summary>
        private PropertyMixedTreeViewToolstripManager<T> toolStripManager;
        private readonly VisualizationModifierSettingsAdapter<T> visualizationModifierSettingsAdapter;

        /// <summary>
        /// The settable and significant filters wrap the view model's ValueProperty. The
        /// ValueProperty branch of the change handler passes each new value on to both of them.
        /// </summary>
        private readonly SettableFilterProperty<T> settableFilterProperty;
        private readonly IsSignificantFilterProperty<T> isSignificantFilterProperty;
        /// <summary>
        /// Raised again on every SelectedTab change so that anything bound to the current-tab
        /// filter is refreshed.
        /// </summary>
        private readonly CurrentTabFilterProperty<T> currentTabFilterProperty;

        /// <summary>
        /// Kept in a field so that the same delegate serves TypeInfoBox.HelpRequested and WndProc.
        /// </summary>
        private readonly HelpEventHandler helpEventHandler;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyMixedTreeView{T}"/> class.
        /// </summary>
        /// <param name="viewModel">the view model to display</param>
        /// <param name="arguments">arguments</param>
        public PropertyMixedTreeView(IPropertyMixedTreeViewViewModel<T> viewModel, PropertyMixedTreeViewArguments<T> arguments = null)
        {
            AccessibleName = "PropertyMixedTreeView";

            this.viewModel = viewModel;
            // Every view model notification goes through this single handler, which may be called
            // from a non-UI thread.
            this.viewModel.PropertyChanged += this.ViewModelOnPropertyChanged;

            // A caller-supplied arguments object is used as it is and is changed below when its
            // ExpandQuickFunctor is null.
            this.arguments = arguments ?? new PropertyMixedTreeViewArguments<T>();
            this.visualizationModifierSettingsAdapter = new VisualizationModifierSettingsAdapter<T>(this.viewModel, this.arguments);

            this.settableFilterProperty = new SettableFilterProperty<T>(this.viewModel.ValueProperty);
            this.isSignificantFilterProperty = new IsSignificantFilterProperty<T>(this.viewModel.ValueProperty);
            this.currentTabFilterProperty = new CurrentTabFilterProperty<T>(this.viewModel);

            // ChangeExpandMode uses ExpandQuickFunctor both as the InitiallyExpanded predicate and
            // for the ExpandQuick pass, so it must not be null; DefaultExpandQuick fills the gap.
            if (this.arguments.ExpandQuickFunctor == null)
            {
                this.arguments.ExpandQuickFunctor = this.DefaultExpandQuick;
            }

            // InitializeComponent must run before textSplitter, InfoBox and panel sizes are used
            // below.
            InitializeComponent();

            // Taken from the designer layout, before the relative splitter distance is applied
            // further down; both the tree and the type info box are sized from it.
            Size innerSize = textSplitter.Panel1.ClientSize;

            this.extendedTreeView = PropertyMixedTreeViewComponentInitialization<T>.InitExtendedTreeView(this.viewModel, this.arguments, this.visualizationModifierSettingsAdapter, innerSize);
            this.treeViewGlueForest = new PropertyTreeAllTabs<T>();
            this.columns = new Columns<T>(this.viewModel);
            this.selectionInDisplayedPropertyTree = new SelectionInDisplayedPropertyTree<T>(this);

            PropertyMixedTreeViewComponentInitialization<T>.InitGeneralInfoBox(InfoBox, this.arguments);
            TypeInfoBox = PropertyMixedTreeViewComponentInitialization<T>.InitTypeInfoBox(innerSize);

            this.maximumDisplayedObjectsOverlay = new MaximumDisplayedObjectsOverlay();

            textSplitter.Orientation = Orientation.Horizontal;
            textSplitter.RelativeSplitterDistance = DefaultSplitterDistance;
            textSplitter.SupportSplitterReorientationOnDoubleClick();
            textSplitter.Panel2Collapsed = !this.arguments.ShowGeneralInfoBox;
            textSplitter.Panel1.Controls.Add(this.extendedTreeView);
            // The tree reads its data through a sequence forest created over the tab forest
            // holder, not directly from the view model.
            this.extendedTreeView.SetSeqForest(Foundation.BasicDataStructures.SeqForest.SeqForestCreator.CreateForIForest(this.treeViewGlueForest));
            // Exactly two top-level columns, name first and value second; the name column also
            // drives the filter-as-you-type box in FinishInitialization.
            this.extendedTreeView.Columns = new StoreTopNodesEnumerableForestBase<IColumn<IPropertyMixedTreeViewNode<T>>>(new IColumn<IPropertyMixedTreeViewNode<T>>[] { this.columns.Name, this.columns.Value });
            // The tree fills Panel1 down to the top edge of the type info box; the LocationChanged
            // handler below keeps this true when the box moves.
            this.extendedTreeView.Height = TypeInfoBox.Top;

            // The overlay becomes a child of the inner tree view, and index 0 puts it at the front
            // of the WinForms z-order so it covers the rows while visible.
            this.extendedTreeView.TreeView.Controls.Add(this.maximumDisplayedObjectsOverlay.Control);
            this.extendedTreeView.TreeView.Controls.SetChildIndex(this.maximumDisplayedObjectsOverlay.Control, 0);

            // Help is wired only when arguments supply a HelpFunctor, because ShowHelp calls that
            // functor without checking it.
            this.extendedTreeView.TreeView.HelpFunctor = this.arguments.HelpFunctor == null ? null : (Functor<ViewControllerEventArgs, bool>)this.ShowHelp;
            // The tree view counts as visible only while the overlay is hidden; the control
            // argument is ignored.
            this.extendedTreeView.TreeView.IsControlVisibleInstanceFunctor = this.IsTreeViewVisible;

            textSplitter.Panel1.Controls.Add(TypeInfoBox);
            TypeInfoBox.LocationChanged += (object sender, EventArgs args) => { this.extendedTreeView.Height = TypeInfoBox.Top; };

            // Does nothing when TypeInfoBoxHelpFunctor is null.
            this.helpEventHandler = (object c, HelpEventArgs e) => { this.arguments.TypeInfoBoxHelpFunctor?.Invoke(); };
            TypeInfoBox.HelpRequested += this.helpEventHandler;

            // The overlay's parent is the inner tree view added above. Its width is set to that
            // parent's width minus 5, and its height to the space under its own top minus 1.
            this.maximumDisplayedObjectsOverlay.Control.Width = this.maximumDisplayedObjectsOverlay.Control.Parent.Width - 5;
            this.maximumDisplayedObjectsOverlay.Control.Height = this.extendedTreeView.TreeView.Height - this.maximumDisplayedObjectsOverlay.Control.Top - 1;

            // Clicking the overlay replaces it with the tree, built from the current view model
            // state.
            this.maximumDisplayedObjectsOverlay.Control.MouseClick += (object sender, MouseEventArgs args) => { this.SwitchOverlayToPropertyTree(); };

            // The restore callback is registered under the key "InitializeComponent" and the save
            // callback under "SerializeComponent"; with null settings the restore callback falls
            // back to the default layout.
            AdditionalControlData.AddMethod(this, "InitializeComponent", this.DeserializeComponentSettings);
            AdditionalControlData.AddMethod(this, "SerializeComponent", this.SerializeComponentSettings);
        }

        /// <summary>
        /// Call this after setting certain
        /// <see cref="PropertyMixedTreeViewArguments{T}">arguments</see> which must be known before
        /// filling <see cref="ViewModel">PropertyMixedTreeViewViewModel</see> to avoid performance penalties and visual artifacts
        /// </summary>
        public void FinishInitialization()
        {
            // Replaces the designer strip, which also had TabIndex 2 but was hidden. Assigning the
            // manager to the toolStrip field below requires it to be a ToolStrip.
            this.toolStripManager = new PropertyMixedTreeViewToolstripManager<T>(this) { TabIndex = 2, Visible = true };
            // Left side holds the expand buttons and the hierarchy buttons, which the change
            // handler toggles for SelectedExpandMode and SelectedHierarchyMode.
            this.toolStripManager.AddExpandButtons(ToolStripItemAlignment.Left);
            this.toolStripManager.AddSeparator(ToolStripItemAlignment.Left);
            this.toolStripManager.AddHierarchyModeButtons(ToolStripItemAlignment.Left);

            // Right side holds the filter switches and a filter-as-you-type box on the name
            // column, which the NameFilter and filter branches of the change handler update.
            this.toolStripManager.AddFilterButtons(ToolStripItemAlignment.Right);
            this.toolStripManager.AddSeparator(ToolStripItemAlignment.Right);
            this.toolStripManager.AddFilterAsYouTypeFilter(this.columns.Name, ToolStripItemAlignment.Right);
            this.toolStripManager.AddSeparator(ToolStripItemAlignment.Right);

            this.toolStripManager.Renderer = new PropertyMixedTreeViewToolstripManager<T>.SpecificToolStripRenderer();

            // The designer strip is taken out of Controls before the field is reassigned, so the
            // hidden strip does not stay on the control.
            this.Controls.Remove(toolStrip);
            this.toolStrip = toolStripManager;
            this.Controls.Add(this.toolStrip);

            this.toolStripManager.ShowFilterOnlySignificantPropertiesSwitch(this.arguments.ShowOnlySignificantPropertiesFilterSwitch);

            // Row appearance needs this control, so it is set up only here, after the view model
            // arguments are final.
            ExtendedRowAppearanceProperty<T> extendedRowAppearance = new ExtendedRowAppearanceProperty<T>(this);
            this.extendedTreeView.TreeView.SetExtendedRowAppearance(extendedRowAppearance);

            // Called last, after the row appearance is set on the inner tree view.
            this.extendedTreeView.FinishInitialization();
        }

        internal PropertyMixedTreeViewArguments<T> Arguments
        {
            get { return this.arguments; }
        }

        internal Columns<T> Columns
        {
            get { return this.columns; }
        }

        internal Control GeneralInfoBox
        {
            get { return InfoBox; }
        }

        internal IProperty<IEnumerable<IPropertyMixedTreeViewNode<T>>, Bool3> SettableFilterProperty { get { return this.settableFilterProperty; } }

        internal IProperty<IEnumerable<IPropertyMixedTreeViewNode<T>>, Bool3> IsSignificantFilterProperty { get { return this.isSignificantFilterProperty; } }

        internal IProperty<IEnumerable<IPropertyMixedTreeViewNode<T>>, Bool3> CurrentTabFilterProperty { get { return this.currentTabFilterProperty; } }

        internal PropertyMixedTreeViewToolstripManager<T> ToolStripManager { get { return this.toolStripManager; } }

        /// <summary>
        /// Get-only and assigned once in the constructor by InitTypeInfoBox.
        /// </summary>
        internal TextBox TypeInfoBox { get; }

        /// <summary>
        /// Gets the attached <see cref="PropertyMixedTreeViewViewModel{T}"/>
        /// </summary>
        public IPropertyMixedTreeViewViewModel<T> ViewModel
        {
            get { return this.viewModel; }
        }

        /// <summary>
        /// Gets the internal <see cref="ExtendedTreeView{T}"/>.
        /// </summary>
        public ExtendedTreeView<IPropertyMixedTreeViewNode<T>> InternalControl
        {
            get { return this.extendedTreeView; }
        }

        /// <summary>
        /// Gets the internal <see cref="ExtendedTreeView{T}"/> if it is representing actually
        /// a conceptual field tree. Otherwise (i.e. if a maximum to displayed overlay is displayed) it is null.
        /// </summary>
        public ExtendedTreeView<IPropertyMixedTreeViewNode<T>> InternalControlIfRelevant
        {
            // Returns null while the overlay covers the tree, so callers can tell that the rows
            // are not being shown.
            get
            {
                if (!this.maximumDisplayedObjectsOverlay.Control.Visible)
                {
                    return this.InternalControl;
                }

                return null;
            }
        }

        /// <summary>
        /// Show an available property tree instead of an overlay
        /// </summary>
        public void SwitchOverlayToPropertyTree()
        {
            // Acts only while the overlay is visible. It first builds the active tab forest from
            // the current tab, hierarchy mode, expand mode and property tree, then hides the
            // overlay, then sets the property selection on the tree that now exists.
            if (this.maximumDisplayedObjectsOverlay.Control.Visible)
            {
                this.treeViewGlueForest.UpdateActiveTabForest(this.viewModel.SelectedTab, this.viewModel.SelectedHierarchyMode, this.viewModel.SelectedExpandMode, this.viewModel.PropertyTree);
                this.maximumDisplayedObjectsOverlay.ShowTreeWithoutOverlay();
                this.selectionInDisplayedPropertyTree.SetPropertySelection();
            }
        }

        /// <summary>
        /// Chooses overlay or tree for the selected tab. A tab whose forest is already built always
        /// shows the tree, even past a threshold. Otherwise the selected-entities threshold wins
        /// over the total threshold: with no forest and both flags true, the maximum-selected
        /// overlay is shown.
        /// </summary>
        private void SwitchOverlayAsNecessary()
        {
            if (!this.treeViewGlueForest.HasTabForest(this.viewModel.SelectedTab))
            {
                if (this.viewModel.TooManySelectedEntitiesThresholdReached)
                {
                    this.maximumDisplayedObjectsOverlay.ShowMaximumSelectedOverlay();
                    return;
                }

                if (this.viewModel.TooManyEntitiesThresholdReached)
                {
                    this.maximumDisplayedObjectsOverlay.ShowMaximumToDisplayOverlay();
                    return;
                }
            }

            this.maximumDisplayedObjectsOverlay.ShowTreeWithoutOverlay();
        }

        /// <summary>
        /// Expands(collapses) the currently most interetsing (selected, focused, selection) nodes.
        /// </summary>
        public void ExpandOrCollapseCurrentlyMostInterestingNodes(bool expand)
        {
            // Without a selection set on the tree view, nothing is expanded or collapsed.
            if (this.InternalControl.TreeView.SelectionReadSet == null)
            {
                return;
            }

            // A focused node takes priority: only that node is passed in, together with the fixed
            // limits given. With no focused node, all top nodes of the current tree are passed
            // instead.
            object focusedNode = this.InternalControl.TreeView.GetFocusedNode<object>();
            if (focusedNode != null)
            {
                this.InternalControl.TreeView.ExpandCollapse(
                    new[] { focusedNode },
                    expand,
                    int.MaxValue,
                    8,
                    null);
                return;
            }

            IForest<object> forest = this.InternalControl.TreeView.CurrentTreeNodesForest<object>();
            this.InternalControl.TreeView.ExpandCollapse(forest.TopNodes, expand, 8, null);
        }

        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Notifications from other threads are posted to the UI thread with BeginInvoke and
            // handled there by the same method. The caller does not wait for this.
            if (this.InvokeRequired)
            {
                // BeginInvoke takes a Delegate, so the recursive call is wrapped in a Functor that
                // returns null.
                Functor<object> action = () =>
                {
                    this.ViewModelOnPropertyChanged(sender, propertyChangedEventArgs);
                    return null;
                };
                this.BeginInvoke(action);

                return;
            }

            // New entities invalidate the selection and every built tab forest. The sequence
            // forest is also reattached so that expansion state kept for the old entities is
            // dropped.
            if (propertyChangedEventArgs.PropertyName.Equals("SelectedEntities"))
            {
                this.selectionInDisplayedPropertyTree.Clear();
                this.treeViewGlueForest.ClearTabForests();
                this.EnsureThatExpansionStateCachesAreCleared();
            }
            else if (propertyChangedEventArgs.PropertyName.Equals("SelectedView"))
            {
                // A view change also invalidates the forests and selection, and raises the
                // visualization modifier event, but leaves the expansion caches in place.
                this.selectionInDisplayedPropertyTree.Clear();
                this.treeViewGlueForest.ClearTabForests();
                this.visualizationModifierSettingsAdapter.RaiseEvent(null);
            }
            else if (propertyChangedEventArgs.PropertyName.Equals("PropertyTree"))
            {
                // Ignored while the overlay is visible; SwitchOverlayToPropertyTree later builds
                // the forest from PropertyTree. If a forest for this tab and hierarchy mode
                // already exists, only its expand mode is brought in line and the tree is not
                // rebuilt.
                if (!this.maximumDisplayedObjectsOverlay.Control.Visible)
                {
                    ExpandMode currentExpandMode;
                    if (this.treeViewGlueForest.TryGetTabForestInfo(this.viewModel.SelectedTab, this.viewModel.SelectedHierarchyMode, out currentExpandMode))
                    {
                        if (currentExpandMode != this.viewModel.SelectedExpandMode)
                        {
                            this.ChangeExpandMode(this.viewModel.SelectedTab, this.viewModel.SelectedExpandMode);
                        }
                    }
                    else
                    {
                        this.treeViewGlueForest.UpdateActiveTabForest(this.viewModel.SelectedTab, this.viewModel.SelectedHierarchyMode, this.viewModel.SelectedExpandMode, this.viewModel.PropertyTree);
                        // The property selection is restored only when exactly one entity is
                        // selected.
                        if (this.viewModel.SelectedEntities.Count == 1)
                        {
                            this.selectionInDisplayedPropertyTree.SetPropertySelection();
                        }
                    }
                }
            }
            else if (propertyChangedEventArgs.PropertyName.Equals("SelectedHierarchyMode"))
            {
                // Clears the selection and updates the hierarchy buttons; this branch does not
                // rebuild any forest.
                this.selectionInDisplayedPropertyTree.Clear();

                this.toolStripManager.SwitchHierarchyButtons(this.viewModel.SelectedHierarchyMode);
            }
            else if (propertyChangedEventArgs.PropertyName.Equals("SelectedTab"))
            {
                // The visualization and current-tab filter events are raised before the overlay
                // decision for the new tab.
                this.visualizationModifierSettingsAdapter.RaiseEvent(null);
                this.currentTabFilterProperty.RaiseEvent(null);
                
                this.selectionInDisplayedPropertyTree.Clear();

                this.SwitchOverlayAsNecessary();
            }
            else if (propertyChangedEventArgs.PropertyName.Equals("SelectedExpandMode"))
            {
                // The new mode is recorded and applied before the buttons change. The selection is
                // set again only for a single entity, and not in CollapseAll.
                this.ChangeExpandMode(this.viewModel.SelectedTab, this.viewModel.SelectedExpandMode);
                this.toolStripManager.SwitchExpandButtons(this.viewModel.SelectedExpandMode);

                if (this.viewModel.SelectedEntities.Count == 1 && this.viewModel.SelectedExpandMode != ExpandMode.CollapseAll)
                {
                    this.selectionInDisplayedPropertyTree.SetPropertySelection();
                }

            }
            else if (propertyChangedEventArgs.PropertyName.Equals("TooManySelectedEntitiesThresholdReached"))
            {
                // Both threshold flags lead to the same overlay decision; it keeps showing the
                // tree if the selected tab already has a built forest.
                this.SwitchOverlayAsNecessary();
            }
            else if (propertyChangedEventArgs.PropertyName.Equals("TooManyEntitiesThresholdReached"))
            {
                this.SwitchOverlayAsNecessary();
            }
            else if (propertyChangedEventArgs.PropertyName.Equals("AvailableViews"))
            {
                this.visualizationModifierSettingsAdapter.RaiseEvent(null);
            }
            else if (propertyChangedEventArgs.PropertyName.Equals("AvailableTabs"))
            {
                this.visualizationModifierSettingsAdapter.RaiseEvent(null);
            }
            else if (propertyChangedEventArgs.PropertyName.Equals("NameFilter"))
            {
                // These filter branches only copy view model state into the tool strip controls.
                this.toolStripManager.SetFilterAsYouTypeText(this.viewModel.NameFilter);
            }
            else if (propertyChangedEventArgs.PropertyName.Equals("OnlySettablePropertiesFilter"))
            {
                this.toolStripManager.SwitchFilterOnlySettableProperties(this.viewModel.OnlySettablePropertiesFilter);
            }
            else if (propertyChangedEventArgs.PropertyName.Equals("OnlySignificantPropertiesFilter"))
            {
                this.toolStripManager.SwitchFilterOnlySignificantProperties(this.viewModel.OnlySignificantPropertiesFilter);
            }
            else if (propertyChangedEventArgs.PropertyName.Equals("NameProperty"))
            {
                this.columns.UpdateNameProperty(this.viewModel.NameProperty);
            }
            else if (propertyChangedEventArgs.PropertyName.Equals("ValueProperty"))
            {
                // The new ValueProperty goes to the value column and to both value-based filters,
                // so they all read through the same property.
                this.columns.UpdateValueProperty(this.viewModel.ValueProperty);
                this.settableFilterProperty.UpdateValueProperty(this.viewModel.ValueProperty);
                this.isSignificantFilterProperty.UpdateValueProperty(this.viewModel.ValueProperty);
            }
            else if (propertyChangedEventArgs.PropertyName.Equals("NodeEqualityComparer"))
            {
                // The tree view compares nodes with the comparer the view model supplies.
                this.extendedTreeView.TreeView.ElementEqualityComparer = this.viewModel.NodeEqualityComparer;
            }
        }

        /// <summary>
        /// Detaches the forest and then reattaches the same one. This method relies on that round
        /// trip to discard the expansion state the tree view held.
        /// </summary>
        private void EnsureThatExpansionStateCachesAreCleared()
        {
            ISeqForest<IPropertyMixedTreeViewNode<T>> seqForest = this.extendedTreeView.TreeView.OriginalSeqForest;
            this.extendedTreeView.SetSeqForest(null);
            this.extendedTreeView.SetSeqForest(seqForest);
        }

        /// <summary>
        /// Records the mode for the tab first. InitiallyExpanded then governs rows created later,
        /// and the ExpandCollapse, ExpandAll or CollapseAll call applies the mode to rows that
        /// already exist. Any other enum value throws ArgumentException.
        /// </summary>
        private void ChangeExpandMode(string tab, ExpandMode expandMode)
        {
            this.treeViewGlueForest.UpdateExpandMode(tab, expandMode);

            switch (expandMode)
            {
                case ExpandMode.ExpandQuick:
                    this.extendedTreeView.InitiallyExpanded = this.arguments.ExpandQuickFunctor;
                    this.extendedTreeView.TreeView.ExpandCollapse(this.extendedTreeView.TreeView.CurrentTreeNodesForest<object>().TopNodes, this.arguments.ExpandQuickFunctor, int.MaxValue, int.MaxValue, null);
                    break;
                case ExpandMode.ExpandAll:
                    this.extendedTreeView.InitiallyExpanded = (dummy) => { return true; };
                    this.extendedTreeView.TreeView.ExpandAll();
                    break;
                case ExpandMode.CollapseAll:
                    this.extendedTreeView.InitiallyExpanded = (dummy) => { return false; };
                    this.extendedTreeView.TreeView.CollapseAll();
                    break;
                default:
                    throw new ArgumentException("SelectedExpandMode");
            }
        }

        /// <summary>
        /// Tab moves to the next view model tab and Shift+Tab to the previous one, wrapping at the
        /// ends. With no tabs, or any other key, base handling runs.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            Boolean found = false;
            string targetTab = null;

            // Copied into a list so the Shift+Tab branch can reverse it without touching the view
            // model's collection.
            IList<string> tabs = new List<string>(this.viewModel.AvailableTabs);

            if ((keyData == Keys.Tab))
            {
                // The first tab is the wrap-around target. It stays the target when the selected
                // tab is last in the list or is not in the list.
                targetTab = tabs.FirstOrDefault();
            }
            else if (keyData == (Keys.Tab | Keys.Shift))
            {
                // Because the variable is typed IList, this is LINQ's Enumerable.Reverse, which
                // returns a new reversed sequence instead of reversing in place.
                tabs = tabs.Reverse().ToArray();
                targetTab = tabs.FirstOrDefault();
            }

            if (targetTab != null)
            {
                // The loop picks the tab after the selected one. With tabs A, B, C and B selected,
                // Tab yields C; with C selected the loop ends without a match and A remains. With
                // Shift+Tab and A selected, the reversed list C, B, A wraps to C.
                if (this.Validate(true))
                {
                    foreach (string tab in tabs)
                    {
                        if (found)
                        {
                            targetTab = tab;
                            break;
                        }

                        if (this.viewModel.SelectedTab == tab)
                        {
                            found = true;
                        }
                    }

                    this.viewModel.SelectedTab = targetTab;
                }

                // The key is consumed even when validation fails and the tab stays unchanged.
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Handles help request messages before the default message processing
        /// </summary>
        /// <param name="m">message</param>
        protected override void WndProc(ref Message m)
        {
            // Help messages that HelpRequest handles with the type info box handler skip the
            // default window procedure.
            if (HelpRequest.WndProcHandleHelpMessage(this, ref m, this.helpEventHandler))
            {
                return;
            }

            base.WndProc(ref m);
        }

        #region DebugInfo

        /// <summary>
        /// Returns debug information for a <see cref="PropertyMixedTreeView{T}"/>.
        /// </summary>
        /// <returns>a string which can be printed for debug purposes</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("PropertyMixedTreeView(");
            // The true argument is passed on unchanged to DebugHelper.AppendDebugInfo.
            DebugHelper.AppendDebugInfo(this, sb, true);
            sb.Append(")");

            return sb.ToString();
        }

        #endregion DebugInfo

        #region ITreeViewsOwner members

        /// <summary>
        /// The <see cref="TreeViewBase"/>s of the <see cref="ITreeViewsOwner"/>.
        /// </summary>
        /// <remarks>
        /// Methods from the <see cref="torneTec.Common.TreeView.HacksForDevExpress"/> namespace
        /// which were designed for any <see cref="TreeViewBase"/> may be emulated
        /// by calling those methods for each available tree view.
        /// </remarks>
        IEnumerable<TreeViewBase> ITreeViewsOwner.TreeViews()
        {
            // The extended tree view serves as the tree view owner, and a null tree gives an empty
            // sequence.
            ITreeViewsOwner x = this.extendedTreeView;
            return x != null
                ? x.TreeViews()
                : Enumerable.Empty<TreeViewBase>();
        }

        #endregion ITreeViewsOwner members

        #region PrivateMembers

        private bool IsTreeViewVisible(Control control)
        {
            return !this.maximumDisplayedObjectsOverlay.Control.Visible;
        }

        /// <summary>
        /// Default predicate for ExpandQuick: nodes of type "ObjectNode" are always expanded, and
        /// any other node only when the view model reports its entity as selected.
        /// </summary>
        private bool DefaultExpandQuick(Pair<int, IPropertyMixedTreeViewNode<T>> pair)
        {
            if (pair.Second.NodeType == "ObjectNode")
            {
                return true;
            }

            T entity = pair.Second.Entity;

            return this.viewModel.IsSelected(entity);
        }

        /// <summary>
        /// Uses the HelpId of the element at index 0 of the focused node's parents when the view
        /// controller info provides them. Otherwise a localized default help id is used. Always
        /// reports the request as handled.
        /// </summary>
        private bool ShowHelp(ViewControllerEventArgs eA)
        {
            string helpId;
            IEnumerable<IPropertyMixedTreeViewNode<T>> parents = (IEnumerable<IPropertyMixedTreeViewNode<T>>)eA.Info.Query("FocusedNodeParents");
            if (parents != null)
            {
                helpId = parents.AccessIndex<IPropertyMixedTreeViewNode<T>>(0).HelpId;
            }
            else
            {
                helpId = (string)Localization.Localize("TreeView", "PropertyGrid", string.Empty, "HelpId");
            }

            this.arguments.HelpFunctor(helpId);

            return true;
        }

        /// <summary>
        /// Saves the splitter orientation and relative distance under the keys
        /// DeserializeComponentSettings reads back.
        /// </summary>
        private object SerializeComponentSettings(Control control, IFunction<string, object> settings)
        {
            return new ExtendedDictionary<string, object>
              {
                { "SplitterOrientation", this.textSplitter.Orientation },
                { "RelativeSplitterDistance", this.textSplitter.RelativeSplitterDistance }
              };
        }

        private object DeserializeComponentSettings(Control control, IFunction<string, object> settings)
        {
            // Without stored settings, the default orientation and distance are restored.
            if (settings == null)
            {
                this.textSplitter.Orientation = DefaultSplitterOrientation;
                this.textSplitter.RelativeSplitterDistance = DefaultSplitterDistance;

                return null;
            }

            Orientation orientation;
            // Parsing ignores case, so "vertical" gives Vertical; text that is not an Orientation
            // name falls back to Horizontal.
            if (!Enum.TryParse(settings.Apply("SplitterOrientation", x => true, Orientation.Horizontal.ToString()), true, out orientation))
            {
                orientation = DefaultSplitterOrientation;
            }

            this.textSplitter.Orientation = orientation;

            float dist;
            // float.TryParse and ToString here both use the current culture. Text that cannot be
            // parsed falls back to the default distance.
            if (!float.TryParse(settings.Apply("RelativeSplitterDistance", x => true, DefaultSplitterDistance.ToString()), out dist))
            {
                dist = DefaultSplitterDistance;
            }

            this.textSplitter.RelativeSplitterDistance = dist;

            return null;
        }

        #endregion PrivateMembers

        #region IViewControllerProvider members

        /// <summary>
        /// Gets or sets the view controller of the internal tree view.
        /// </summary>
        public IViewController ViewController
        {
            // All four view controller properties pass straight through to the extended tree view,
            // which holds the values.
            get { return this.extendedTreeView.ViewController; }
            set { this.extendedTreeView.ViewController = value; }
        }

        /// <summary>
        /// Gets or sets the drag and drop view controller of the internal tree view.
        /// </summary>
        public IViewControllerDragDrop ViewControllerDragDrop
        {
            get { return this.extendedTreeView.ViewControllerDragDrop; }
            set { this.extendedTreeView.ViewControllerDragDrop = value; }
        }

        /// <summary>
        /// Gets or sets the key view controller of the internal tree view.
        /// </summary>
        public IViewControllerKey ViewControllerKey
        {
            get { return this.extendedTreeView.ViewControllerKey; }
            set { this.extendedTreeView.ViewControllerKey = value; }
        }

        /// <summary>
        /// Gets or sets the mouse view controller of the internal tree view.
        /// </summary>
        public IViewControllerMouse ViewControllerMouse
        {
            get { return this.extendedTreeView.ViewControllerMouse; }
            set { this.extendedTreeView.ViewControllerMouse = value; }
        }

        #endregion IViewControllerProvider members
    }
}
