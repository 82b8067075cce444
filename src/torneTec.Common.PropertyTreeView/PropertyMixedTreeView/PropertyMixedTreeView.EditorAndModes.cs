using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using torneTec.Common.BasicDotNetControls;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIDataStructures.Misc;
using torneTec.Common.Foundation.GUIInterfaces;
using torneTec.Common.Foundation.BasicDataStructures;
using torneTec.Common.Foundation.BasicDataStructures.Enumerable;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.ExtendedTreeView;
using torneTec.Common.TreeView;
using static torneTec.Common.PropertyTreeView.PropertyMixedTreeView.PropertyMixedTreeView;
using static torneTec.Common.TreeView.HacksForDevExpress;
using torneTec.Common.PropertyTreeView.Interfaces;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeView
{
    /// <summary>
    /// A property tree view implementation based on the <see cref="GenericPropertyTreeViewBase{T}"/>
    /// </summary>
    /// <typeparam name="T">Main type of displayed objects</typeparam>
    public partial class PropertyMixedTreeView<T> : GenericPropertyTreeViewBase<T>, IPropertyMixedTreeView<T>
    {
        #region Editor

        /// <summary>
        /// Use the HelpFunctor to show help for the whole ObjectTreeView (and further specializations in derived classes)
        /// </summary>
        public void SetHelpFunctor(VoidFunctor<string> showHelpFunctor)
        {
            if (showHelpFunctor == null)
            {
                ExtendedTreeView.TreeView.HelpFunctor = null;
            }
            else
            {
                ExtendedTreeView.TreeView.HelpFunctor = eA =>
                    {
                        string helpId;
                        // Help for the focused node comes from the "HelpID" property of its first
                        // parent. When the tree reports no parents, the localized default help id
                        // is used instead.
                        IEnumerable<IGenericObject> focusedNodeParents = (IEnumerable<IGenericObject>)eA.Info.Query("FocusedNodeParents");
                        if (focusedNodeParents != null)
                            helpId = focusedNodeParents.AccessIndex(0).GetPropertyValue("HelpID") as string;
                        else
                            helpId = (string)Localization.Localize("TreeView", "PropertyGrid", "", "HelpId");
                        showHelpFunctor(helpId);
                        // Returning true marks the help request as handled.
                        return true;
                    };
            }
        }

        /// <summary>
        /// Use the HelpIDFunctor to customize help IDs available for a property and a object. It is standard that
        /// every attribute has a help id, but it is possible to override this behaviour for given attributes.
        /// </summary>
        /// <param name="helpIDFunctor">The HelpIDFunctor</param>
        public void SetHelpIDFunctor(Functor<T, IProperty<T, object>, string> helpIDFunctor)
        {
            // A null functor is replaced by one that returns an empty help id, so callers can
            // always invoke helpIdFunctor.
            if (helpIDFunctor == null)
                helpIDFunctor = (obj, prop) => string.Empty;
            helpIdFunctor = helpIDFunctor;
        }

        /// <summary>
        /// Use the HelpFunctor to show help for the infobox. If no functor is set, non is invoked.
        /// </summary>
        /// <param name="helpFunctor">The help functor</param>
        public void SetInfoTextBoxHelpFunctor(VoidFunctor helpFunctor)
        {
            // Each call with a non-null functor adds another handler; a null functor adds none.
            if (helpFunctor != null)
                InfoBox.HelpRequested += (c, e) => helpFunctor();
        }

        public void SetTreeStyle(string style)
        {
            ExtendedTreeView.TreeView.SetTreeStyle(style);
        }

        public void SetTreeSkin(String skin)
        {
            ExtendedTreeView.TreeView.SetTreeSkin(skin);
        }

        ///<inheritdoc/>
        public override IReadSet<T> DisplayedObjects
        {
            set
            {
                // The handler is removed from the old set before replacing it, so a set that is no
                // longer displayed cannot trigger a refresh. Assigning null detaches and resets the
                // forest to an empty one.
                if (SelectedObjects != null)
                    SelectedObjects.Changed -= DisplayedObjectsChangedEventHandler;

                SelectedObjects = value;

                if (SelectedObjects != null)
                {
                    SelectedObjects.Changed += DisplayedObjectsChangedEventHandler;
                }
                ResetForest(true);
            }
        }

        /// <inheritdoc />
        protected override void WndProc(ref Message m)
        {
            // Help messages are handled here before base processing; when they are handled, the
            // message is not passed on.
            if (HelpRequest.WndProcHandleHelpMessage(this, ref m, helpEventHandler))
                return;
            base.WndProc(ref m);
        }

        /// <summary>
        /// Use the HelpFunctor to show help for the type textbox. If no functor is set, non is invoked.
        /// </summary>
        /// <param name="helpFuntor">The help functor</param>
        public void SetTypeTextBoxHelpFunctor(VoidFunctor helpFuntor)
        {
            // Each call adds another subscription to HelpRequested, so calling this repeatedly
            // invokes every functor registered so far.
            helpEventHandler = (c, e) => helpFuntor();
            TypeTextBox.HelpRequested += helpEventHandler;
        }

        /// <inheritdoc />
        public override SizeF SizeOfControl
        {
            set { sizeOfControl = value; SetControlSizeValues(); }
        }

        /// <inheritdoc />
        public override SizeF SizeOfInfoBox
        {
            set { sizeOfInfoBox = value; SetControlSizeValues(); }
        }

        /// <inheritdoc />
        public sealed override Functor<T, IProperty<T, object>, string> InfoBoxContentsFunctor
        {
            get { return infoBoxContentsFunctor; }
            set { infoBoxContentsFunctor = value; InitializeTextInfoBox(); }
        }

        /// <inheritdoc/>
        public override IProperty<string, object> VisualizationModifierSettings
        {
            set
            {
                this.ExtendedTreeView.VisualizationModifierSettings = value;
            }
            get
            {
                return this.ExtendedTreeView.VisualizationModifierSettings;
            }
        }

        /// <inheritdoc/>
        public override Functor<string, string, bool> VisualizationModifierLesserComparer
        {
            set
            {
                this.ExtendedTreeView.VisualizationModifierLesserComparer = value;
            }
            get
            {
                return this.ExtendedTreeView.VisualizationModifierLesserComparer;
            }
        }

        /// <inheritdoc/>
        public override Functor<IProperty<string, object>, string, IControlSelector> VisualizationModifierRepresentation
        {
            set
            {
                this.ExtendedTreeView.VisualizationModifierRepresentation = value;
            }
            get
            {
                return this.ExtendedTreeView.VisualizationModifierRepresentation;
            }
        }

        /// <summary>
        /// If set to true, the tree view expands all objects with a type that is equal to the main type of the tree view.
        /// </summary>
        public bool AutoExpand
        {
            get { return autoExpansionEnabled; }
            set
            {
                autoExpansionEnabled = value;
            }
        }

        /// <summary>
        /// A filter button to show/hide non-significant proeprties
        /// </summary>
        public bool ShowOnlySignificantPropertiesFilterSwitch
        {
            set { ShowFilterOnlySignificantPropertiesSwitch(value); }
        }

        #endregion

        #region Default Values

        /// <summary>
        /// Background color of category nodes
        /// </summary>
        public static Color DefaultCategoryBackColor { get => defaultCategoryBackColor; set => defaultCategoryBackColor = value; }
        /// <summary>
        /// Font of category nodes = reguler version of the tree controls standard font
        /// </summary>
        public static Font DefaultCategoryFont { get => defaultCategoryFont; set => defaultCategoryFont = value; }

        #endregion

        public bool ImmediateEditor
        {
            set { this.ExtendedTreeView.TreeView.ImmediateEditor = value; }
            get { return this.ExtendedTreeView.TreeView.ImmediateEditor; }
        }

        public Functor<T, string> DynamicEnvironmentFunctor { get => dynamicEnvironmentFunctor; set => dynamicEnvironmentFunctor = value; }

        #region Controller Interface implementations

        ///<inheritdoc/>
        public void DoInvoke(Delegate f, params object[] args)
        {
            BeginInvoke(f, args);
        }

        public IViewController ViewController
        {
            get { return this.ExtendedTreeView.ViewController; }
            set { this.ExtendedTreeView.ViewController = value; }
        }

        public IViewControllerDragDrop ViewControllerDragDrop
        {
            get { return this.ExtendedTreeView.ViewControllerDragDrop; }
            set { this.ExtendedTreeView.ViewControllerDragDrop = value; }
        }

        public IViewControllerKey ViewControllerKey
        {
            get { return this.ExtendedTreeView.ViewControllerKey; }
            set { this.ExtendedTreeView.ViewControllerKey = value; }
        }

        public IViewControllerMouse ViewControllerMouse
        {
            get { return this.ExtendedTreeView.ViewControllerMouse; }
            set { this.ExtendedTreeView.ViewControllerMouse = value; }
        }

        #endregion

        #region Internal Interfaces

        /// <summary>
        /// Makes the internal controll available for use in special cases with high amount of data.
        /// </summary>
        public ExtendedTreeView.ExtendedTreeView<IGenericObject> GetInternalControl()
        {
            return ExtendedTreeView;
        }

        #endregion

        #region Modes

        /// <summary>
        /// Switch the expand mode to one of the following predefined modes.
        /// </summary>
        /// <param name="mode">ExpandMode one of 
        /// <list type="bullet">
        ///     <item>
        ///     <term>ExpandQuick</term>
        ///     <description>Expands top level categories and properties with unique names.</description>
        ///     </item>
        ///     <item>
        ///     <term>ExpandAll</term>
        ///     <description>Expands all categories and properties.</description>
        ///     </item>
        ///     <item>
        ///     <term>CollapseAll</term>
        ///     <description>Collapses all categories and properties.</description>
        ///     </item>
        /// </list>
        /// </param>
        public void SwitchExpandMode(ExpandMode mode)
        {
            Functor<Pair<int, IGenericObject>, bool> f;
            switch (mode)
            {
                case ExpandMode.ExpandQuick:
                    f = treeInitiallyExpandedFunctor;
                    break;
                case ExpandMode.ExpandAll:
                    f = dummy => true;
                    break;
                case ExpandMode.CollapseAll:
                    f = dummy => false;
                    break;
                default:
                    // Any value other than the three listed modes is rejected before the expansion
                    // state changes.
                    throw new ArgumentException("mode");
            }
            // The expansion functor is set first and the forest is then re-applied, so the new
            // rule takes effect on nodes that already exist.
            SetDecoratedInitiallyExpandedFunctor(f);
            ForceTreeExpansion();

            expandMode = mode;
            SwitchToolStripFilterButtons(mode);
        }
        private VoidFunctor<ExpandMode> SwitchToolStripFilterButtons { get; set; }

        /// <summary>
        /// Switch to one of the hiearchcy modes.
        /// </summary>
        /// <param name="mode"> HierarchyMode one of 
        /// <list type="bullet">
        ///     <item>
        ///     <term>HierarchyByCategories</term>
        ///     <description>Use the category mode, that shows the current objects based on their categories.</description>
        ///     </item>
        ///     <item>
        ///     <term>HierarchyByNames</term>
        ///     <description>Use the Name mode, that shows the names of the properties.</description>
        ///     </item>
        ///     <item>
        ///     <term>FlatListWithSingleCategories</term>
        ///     <description>Shows a flat list of properties with a single object node. Properties are grouped by Category.</description>
        ///     </item>
        ///     <item>
        ///     <term>FlatList</term>
        ///     <description>Shows a flat list of properties with no object node at all.</description>
        ///     </item>
        ///     <item>
        ///     <term>ByCategories</term>
        ///     <description>Shows a hierarchy by categories without object nodes. Both are set to expanded initial state.</description>
        ///     </item>
        ///     <item>
        ///     <term>ByNames</term>
        ///     <description>Shows a hierarchy by names without object nodes. Both are set to expanded initial state.</description>
        ///     </item>
        /// </list>
        /// </param>
        public void SwitchHierarchyMode(HierarchyMode mode)
        {
            hierarchyMode = mode;
            // The cached name property is cleared before rebuilding, so the new hierarchy mode
            // does not use it.
            usedNameProperty = null;

            ResetForest(false);
            SwitchToolStripHierarchyButtons(mode);
        }
        private VoidFunctor<HierarchyMode> SwitchToolStripHierarchyButtons {get;set;}

        /// <summary>
        /// Function to set a new text in the name filter field
        /// </summary>
        public VoidFunctor<string> SetNameFilterText { get; private set; }

        public VoidFunctor<bool> SwitchFilterOnlySettableProperties { get; private set; }

        public VoidFunctor<bool> SwitchFilterOnlySignificantProperties { get; private set; }

        public VoidFunctor<bool> ShowFilterOnlySignificantPropertiesSwitch { get; private set; }

        /// <summary>
        /// Setting the forest to null and back makes the tree rebuild its nodes. This re-evaluates
        /// the initially-expanded functor without changing the data.
        /// </summary>
        internal void ForceTreeExpansion()
        {
            ISeqForest<IGenericObject> forestSeqMachine = ExtendedTreeView.TreeView.OriginalSeqForest;
            ExtendedTreeView.SetSeqForest(null);
            ExtendedTreeView.SetSeqForest(forestSeqMachine);
        }
        private VoidFunctor<IAppearance, IGenericObject, IColumn<IGenericObject>, bool> GetExtendedRowAppearance()
        {
            PropertyMixedTreeViewToolstripManager<T> toolStripMgr = null;
            ToolStripTextBox findAsYouTypeFilter = null;
            return
                (IAppearance app, IGenericObject genObj, IColumn<IGenericObject> col, bool slcted) =>
                {

                    // The tool strip and its filter box are looked up once, on the first painted
                    // row, and then kept in the closure. If the tool strip is not a
                    // PropertyMixedTreeViewToolstripManager, the lookup is tried again on each
                    // call.
                    if (toolStripMgr == null)
                    {
                        toolStripMgr = toolStrip as PropertyMixedTreeViewToolstripManager<T>;
                        if (toolStripMgr != null)
                        {
                            findAsYouTypeFilter = toolStripMgr.Items.Find("FindAsYouTypeFilter", false).FirstOrDefault() as ToolStripTextBox;
                        }
                    }
                    // A row counts as selected but unfocused when its back colour is
                    // InactiveCaption, or when it is not selected yet still carries the Highlight
                    // colour. Such rows keep their selection colours and get no filter highlight.
                    bool selectedNotFocused = app.BackColor.Equals(SystemColors.InactiveCaption) ||
                        (slcted == false && app.BackColor.Equals(SystemColors.Highlight));


                    string genObjType = genObj.GetPropertyValue("Type") as string;
                    bool markedAsMatchingFilter = false;
                    // The find-as-you-type highlight applies only to the "Name" column and only
                    // while the filter is active and has text. The match is a case-insensitive
                    // substring test on the value's display string.
                    if (col.Caption == "Name" && findAsYouTypeFilter != null && toolStripMgr != null && toolStripMgr.IsFindAsYouTypeFilterActive && !string.IsNullOrEmpty(findAsYouTypeFilter.Text))
                    {
                        string txt = col.Value(genObj) as string;
                        if (col.ValueType(genObj) != null)
                            txt = col.ValueType(genObj).ValueToString(txt);
                        if (txt != null && txt.IndexOf(findAsYouTypeFilter.Text, StringComparison.InvariantCultureIgnoreCase) >= 0)
                            markedAsMatchingFilter = true;
                    }
                    bool hasConflictValue = false;
                    // Object and category nodes get the regular category font and return early, so
                    // the editability, conflict and greying rules below apply only to property
                    // rows.
                    if (genObjType != null && (genObjType.Contains("ObjectNode") || genObjType == "CategoryNode"))
                    {
                        // The regular font is derived from the first appearance seen and stored in
                        // the static field, so it is shared by every instance of this control from
                        // then on.
                        Font defaultFont = defaultCategoryFont;
                        if (defaultFont == null)
                        {
                            defaultFont = new Font(app.Font, FontStyle.Regular);
                            defaultCategoryFont = defaultFont;
                        }
                        app.Font = defaultFont;

                        if (!(slcted || selectedNotFocused))
                        {
                            // Category nodes keep their existing back colour; only object nodes
                            // get DefaultCategoryBackColor.
                            app.BackColor = genObjType == "CategoryNode" ? app.BackColor : DefaultCategoryBackColor;

                            if (markedAsMatchingFilter)
                                app.ForeColor = SystemColors.Highlight;
                        }

                        return;
                    }

                    // Column index 1 is used as the reference column: a row whose value there
                    // cannot be edited is drawn greyed out. When there is no such column, every
                    // row counts as not editable.
                    IColumn<IGenericObject> firstColumn = columns.TopNodes.AccessIndex(1);
                    bool found = true;
                    if (firstColumn != null)
                    {
                        found = !firstColumn.IsEditable(new[] { genObj });
                        if (hasConflictFunctor != null && !found && col.Caption == "Value")
                        {
                            int notDeletableCounter = 0;
                            // The counter stops the enumeration at the second "Unfold" child, so
                            // conflict checking runs only for rows with at most one unfolded
                            // child, without walking the whole child list.
                            if (!genObj.GetChildren("Unfold").Any(dummy => ++notDeletableCounter > 1))
                            {
                                hasConflictValue = hasConflictFunctor(firstColumn.Value(genObj), firstColumn.ValueType(genObj));
                            }
                        }
                    }
                    if (found)
                    {
                        if (slcted && !selectedNotFocused)
                        {
                            app.ForeColor = SystemColors.Window;
                            app.BackColor = SystemColors.GrayText;
                        }
                        else
                            app.ForeColor = SystemColors.GrayText;
                    }
                    else if (hasConflictValue)
                    {
                        if (!slcted)
                            app.ForeColor = Color.Orange;
                    }
                    // The filter highlight is applied last, so it overrides the grey or orange
                    // colour set above, but only on rows that are neither selected nor
                    // selected-but-unfocused.
                    if (markedAsMatchingFilter && !slcted && selectedNotFocused == false)
                        app.ForeColor = SystemColors.Highlight;
                };
        }

        private IProperty<IEnumerable<IGenericObject>, VoidFunctor<IAppearance, IGenericObject, IColumn<IGenericObject>, bool>> GetExtendedRowAppearanceProperty()
        {
            VoidFunctor<IAppearance, IGenericObject, IColumn<IGenericObject>, bool> rowAppearanceFunc = GetExtendedRowAppearance();

            var appearanceProperty = SimpleProperty<IEnumerable<IGenericObject>, VoidFunctor<IAppearance, IGenericObject, IColumn<IGenericObject>, bool>>.CreateWithDictionary();
            // No appearance functor is returned when the first element of the sequence is null, so
            // those rows keep the default look.
            appearanceProperty.SetGetterFunction(genObjs => genObjs.AccessIndex(0) == null ? null : rowAppearanceFunc);
            return appearanceProperty;
        }

        private void ShowTreeWithoutOverlay()
        {
            SwitchTreeViewOverlay(TreeViewOverlayMode.Tree);
        }

        private void ShowMaximumNumberOverlay(string reason, int actualNumber, int limit)
        {
            string text = Localization.Localize(reason, "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.Overlay", null, "Text", actualNumber, limit) as string;
            SwitchTreeViewOverlay(TreeViewOverlayMode.MaximumObjects, text);
        }

        ///<summary>
        /// Switches pasent between tree view (default) and other overlay in single control context.
        ///</summary>
        private void SwitchTreeViewOverlay(TreeViewOverlayMode mode, string text = null)
        {
            // Visibility changes must happen on the UI thread. Calls from other threads are
            // re-posted asynchronously through BeginInvoke, so the overlay change happens later
            // rather than during this call.
            if (InvokeRequired)
            {
                Func<object> f = () =>
                {
                    this.SwitchTreeViewOverlay(mode, text);
                    return null;
                };
                DoInvoke(f);
                return;
            }
            switch (mode)
            {
                case TreeViewOverlayMode.Tree:
                    maxDisplayedObjectsControl.Visible = false;
                    break;
                case TreeViewOverlayMode.MaximumObjects:
                    maxDisplayedObjectsControl.Visible = true;
                    maxDisplayedObjectsControl.Text = text;
                    break;
                default:
                    break;
            }
        }

        #endregion
        #region Constructor and Initializer

        /// <summary>
        /// Gets a functor to be called by the ControlSerializationInterface for initialization
        /// </summary>
        /// <returns></returns>
        private Functor<Control, IFunction<string, object>, object> GetInitializeComponentSettingsFunctor()
        {
            return (ctrl, args) =>
            {
                // With no stored settings, the splitter defaults to horizontal at 75 %. Unparsable
                // stored values fall back to the same defaults one by one.
                if (args == null)
                {
                    textSplitter.Orientation = Orientation.Horizontal;
                    textSplitter.RelativeSplitterDistance = 0.75f;
                }
                else
                {
                    textSplitter.Orientation = Enum.TryParse<Orientation>(args.Apply("SplitterOrientation")?.ToString() ?? Orientation.Horizontal.ToString(), true, out Orientation orientation) ? orientation : Orientation.Horizontal;
                    // float.TryParse uses the current culture, so the fallback text is written in
                    // that culture too.
                    textSplitter.RelativeSplitterDistance = float.TryParse(args.Apply("RelativeSplitterDistance")?.ToString() ?? 0.75f.ToString(), out float dist) ? dist : 0.75f;
                }
                return null;
            };
        }

        /// <summary>
        /// Gets a functor to be called by the ControlSerializationInterface for seriaization
        /// </summary>
        /// <returns></returns>
        private Functor<Control, IFunction<string, object>, object> GetSerializeComponentSettingsFunctor()
        {
            return (ctrl, args) =>
            {
                // These keys must match the ones read in GetInitializeComponentSettingsFunctor.
                // The orientation is stored as an enum and read back through its string form.
                return new ExtendedDictionary<string, object>
                {
                    { "SplitterOrientation", textSplitter.Orientation},
                    {"RelativeSplitterDistance",textSplitter.RelativeSplitterDistance }
                };
            };
        }

        #endregion

    }

}
