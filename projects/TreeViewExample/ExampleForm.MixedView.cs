// The mixed property view of part 034 in the example host (tab Mixed): the nodes selected in the
// tree with their properties in one tree (the properties of the Properties tab, in their
// categories), with its tool strip (find-as-you-type, expand modes, filters, hierarchy modes), its
// substructure tabs (All or one category) in 010's strip, type and info boxes and the overlay above
// the maximum number of displayed objects; and the command-line actions that use it.
// The generation is chosen in CreateMixedView (--mixed-view old|revised; old by default).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using torneTec.Common.ExtendedTreeView;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.BasicDataStructures.ITypeImpl;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.GUIDataStructures.Misc;
using torneTec.Common.PropertyTreeView.PropertyMixedTreeView;

namespace torneTec.Common.TreeViewExample
{
    public partial class ExampleForm
    {
        /// <summary>
        /// The tab control that holds the "Mixed" page. RunMixedViewAction finds the page in it by
        /// name when --mixed-view puts a new view in place of the current one.
        /// </summary>
        TabControl mixedTabs;
        /// <summary>
        /// The old-generation view that is shown now. CreateOldMixedView sets it, and the --mixed-*
        /// actions below search its child controls for the strip, tabs, overlay and tree list.
        /// </summary>
        PropertyMixedTreeView<Node> mixedView;
        /// <summary>
        /// The mixed view's own substructure choice, apart from currentSubstructure, so choosing a
        /// tab here leaves the Properties tab's choice as it is.
        /// </summary>
        string currentMixedSubstructure = AllCategories;
        /// <summary>
        /// Cache of mixed nodes keyed by node and substructure name. The forests' functors call
        /// MixedNode on every walk, and the cache makes those calls return the same pair, with the
        /// same property forest, for the same node and name.
        /// </summary>
        readonly Dictionary<System.Tuple<Node, string>, Pair<Node, IForest<IProperty<Node, object>>>> mixedNodes = new Dictionary<System.Tuple<Node, string>, Pair<Node, IForest<IProperty<Node, object>>>>();
        /// <summary>
        /// One decorated property per attribute name, shared by every node and substructure. For
        /// example, "Count" is the same property object in All and in Values and on every node.
        /// </summary>
        readonly Dictionary<string, IProperty<Node, object>> mixedProperties = new Dictionary<string, IProperty<Node, object>>();

        /// <summary>A node's attribute property in the mixed view, currently significant where the node's value is not empty.</summary>
        class SignificantWhereSetProperty : DecoratorProperty<Node, object>
        {
            public SignificantWhereSetProperty(IProperty<Node, object> property) : base(property) { }

            /// <summary>
            /// For any key other than "IsCurrentlySignificantProperty" the answer is null. For that
            /// key, the node's value is formatted with its value type, and a non-empty text gives a
            /// true Bool3. So a value that formats to an empty string counts as not significant for
            /// the significant-properties filter.
            /// </summary>
            public override IFunction<Pair<Node, string>, object> IndividualAdditionalInformationFunction =>
                new torneTec.Common.Foundation.BasicDataStructures.Function.SimpleFunction<Pair<Node, string>, object>(x => x.Second != "IsCurrentlySignificantProperty" ? null
                    : (object)new Bool3(!string.IsNullOrEmpty(ValueTypeFunction.Apply(x.First).ValueToString(GetterFunction.Apply(x.First)))));
        }

        /// <summary>
        /// The tab control is stored before the tab is added so later actions can reach the page.
        /// The old generation is the default.
        /// </summary>
        void BuildMixedView(TabControl tabs)
        {
            mixedTabs = tabs;
            AddTab(tabs, "Mixed", CreateMixedView("old"));
        }

        /// <summary>The mixed view of the generation asked for (old: PropertyMixedTreeView&lt;Node&gt; of 034's PropertyMixedTreeView).</summary>
        Control CreateMixedView(string generation)
        {
            // Only "old" and "revised" are accepted. Any other word throws, and RunActions' catch
            // turns that into an error message and exit code 1.
            switch (generation)
            {
                case "old":
                    return CreateOldMixedView();
                case "revised":
                    return CreateMixedRevisedView();
                default:
                    throw new ArgumentException("Unknown mixed view: " + generation + " (old or revised)");
            }
        }

        Control CreateOldMixedView()
        {
            // A property from the view's tree forest to a list of (substructure name, forest of
            // mixed nodes): All first, then General, Values and Text, in the order of categories.
            var forests = SimpleProperty<IForest<Node>, IEnumerable<Pair<string, IForest<Pair<Node, IForest<IProperty<Node, object>>>>>>>.CreateWithDictionary();
            // Each forest is lazy: its functors wrap context.TopNodes and context.Children through
            // MixedNode only when the view walks them. The cache keyed by node and name keeps
            // those wrappers stable across walks.
            forests.SetGetterFunction(context => new[] { AllCategories }.Concat(categories.Select(c => c[0]))
                .Select(name => FTuple.Get(name, (IForest<Pair<Node, IForest<IProperty<Node, object>>>>)new FunctorBasedForest<Pair<Node, IForest<IProperty<Node, object>>>>(
                    () => context.TopNodes.Select(n => MixedNode(n, name)).ToList()) { ChildNodesFunctor = p => context.Children(p.First).Select(n => MixedNode(n, name)).ToList() }))
                .ToList());
            // Gives the view a type text for each node: its Kind, which is the XML element name,
            // typed with the Name type (string).
            var uiType = SimpleProperty<Node, object>.CreateWithDictionary();
            uiType.SetGetterFunction(n => n.Kind);
            uiType.SetValueTypeFunction(n => types["Name"]);
            // The category headers hold no value (their getter gives null), and the predicate
            // given to the view is false exactly for them.
            var categoryProperties = new HashSet<IProperty<Node, object>>(categories.Select(c => nodeProperties[c[0]]));
            // The view gets the substructure forests, the Name property, the example tree (roots
            // with their Children) and InfoText for the info box.
            var view = new PropertyMixedTreeView<Node>(forests, nodeProperties["Name"],
                () => new FunctorBasedForest<Node>(() => roots) { ChildNodesFunctor = n => n.Children },
                p => !categoryProperties.Contains(p), (n, p) => InfoText(n, p)) { Dock = DockStyle.Fill, Name = "PropertyMixedTreeView" };

            // Same key as in BuildSubstructureTabs, but backed by currentMixedSubstructure.
            const string key = "CurrentSubstructure";
            var names = new[] { AllCategories }.Concat(categories.Select(c => c[0])).ToArray();
            var type = new SimpleType(typeof(string)) { Values = names };
            var settings = SimpleProperty<string, object>.CreateWithDictionary();
            // The getter lists only "CurrentSubstructure" as its key. It still answers
            // "DefaultSubstructure" with All, and any other key with null.
            settings.SetGetterFunction(new torneTec.Common.Foundation.BasicDataStructures.Function.SimpleFunction<string, object>(
                k => k == key ? currentMixedSubstructure : k == "DefaultSubstructure" ? AllCategories : null, new[] { key }));
            settings.SetValueTypeFunction(k => type);
            settings.SetSetterFunction(p =>
            {
                // Choosing the substructure already shown returns true without raising any event.
                if (Equals(currentMixedSubstructure, p.Second))
                    return true;
                // The new name is stored before either event is raised, so listeners of the
                // settings and of the forests read the new choice.
                currentMixedSubstructure = (string)p.Second;
                Console.WriteLine("Mixed substructure: " + currentMixedSubstructure);
                settings.RaiseEvent(null);
                forests.RaiseEvent(null);
                return true;
            });
            view.VisualizationModifierSettings = settings;
            // The overlay texts are registered under the view's overlay environment. The first
            // number is the count and the second the maximum, e.g. "Too many elements selected: 12
            // (at most 10)".
            const string overlayEnv = "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.Overlay";
            Localization.AddTranslation("Too many elements to display", overlayEnv, "Too many elements to display: {0} (at most {1}). Click here to show them.");
            Localization.AddTranslation("Too many elements selected", overlayEnv, "Too many elements selected: {0} (at most {1}). Click here to show them.");
            // The representation ignores its arguments and always builds the selector that shows
            // the setting as tabs.
            view.VisualizationModifierRepresentation = (s, k) => new EnhancedControlSelector((s1, k1) => new SettingSelector(k1));
            // Ordinal comparison keeps the order of substructure names independent of culture.
            view.VisualizationModifierLesserComparer = (a, b) => string.CompareOrdinal(a, b) < 0;
            view.SetAdditionalData("UITypeProperty", uiType);
            // All setup (settings, representation, comparer, additional data) happens before
            // FinishInitialization. The filter switch and the displayed objects are set only after
            // it.
            view.FinishInitialization();
            view.ShowOnlySignificantPropertiesFilterSwitch = true;
            // The shared selection set, so the mixed view shows the nodes selected in the main
            // tree, as the Properties view does.
            view.DisplayedObjects = selection;
            // Stored so that the actions below, and a later --mixed-view, find this view.
            mixedView = view;
            return view;
        }

        /// <summary>A node of a substructure: the node with the properties of the category (All: every category).</summary>
        Pair<Node, IForest<IProperty<Node, object>>> MixedNode(Node n, string category)
        {
            // Tuples compare by value, so the same node with the same category name finds the same
            // entry.
            var k = System.Tuple.Create(n, category);
            if (!mixedNodes.TryGetValue(k, out var pair))
            {
                // With All every category is passed on; otherwise only the one whose name matches,
                // and an unknown name passes none. The lookup creates a
                // SignificantWhereSetProperty only on the first request for an attribute name.
                pair = FTuple.Get(n, MixedPropertyForest(n, categories.Where(c => category == AllCategories || c[0] == category),
                    a => mixedProperties.TryGetValue(a, out var p) ? p : mixedProperties[a] = new SignificantWhereSetProperty(nodeProperties[a])));
                mixedNodes[k] = pair;
            }
            return pair;
        }

        /// <summary>The actions of the mixed view; false for an action that is none of them.</summary>
        bool RunMixedViewAction(string a, string v)
        {
            // Each case here except --mixed-click and --print-mixed uses v, and RunActions skips
            // over that value after a true result.
            switch (a)
            {
                case "--mixed-view":
                    {
                        var page = mixedTabs.TabPages["Mixed"];
                        var old = mixedView;
                        // With "old" this is a new instance. The view it replaces has
                        // DisplayedObjects cleared, so it is no longer bound to the shared
                        // selection.
                        var view = CreateMixedView(v);
                        if (old != view)
                            old.DisplayedObjects = null;
                        foreach (Control replaced in page.Controls.Cast<Control>().ToList()) replaced.Dispose(); // on this thread: left to the finalizer, its strip lays out off the UI thread
                        page.Controls.Add(view);
                        // Gives the page time to lay out and show the new view before the next
                        // action.
                        Pump(200);
                        return true;
                    }
                // The tab is chosen by its text, e.g. "Values". First throws when no tab has that
                // text, which ends the run with an error.
                case "--mixed-tab": { var tabs = All<TabControl>(mixedView).First(t => t.AccessibleName == "Substructures"); tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().First(p => p.Text == v); Pump(300); return true; }
                case "--mixed-find": mixedView.SetNameFilterText(v); Pump(300); return true;
                // Maps the command-line word to the strip item's name. MixedStripClick throws for
                // any other word.
                case "--mixed-expand": MixedStripClick(new Dictionary<string, string> { { "quick", "ExpandQuick" }, { "all", "ExpandAll" }, { "collapse", "CollapseAll" } }, v); return true;
                case "--mixed-hierarchy": MixedStripClick(new Dictionary<string, string> { { "intersect", "Intersect" }, { "unite", "Unite" }, { "condense", "Condense" } }, v); return true;
                case "--mixed-filter":
                    // The word "own" is refused with an explanation instead of clicking an item.
                    if (v == "own")
                        throw new ArgumentException("The old mixed view's strip has no own-only filter: its \"Local properties only (experimental)\" item is in the split-button variant (AddFilterButton) that FinishInitialization does not add, and no filter reads its flag");
                    MixedStripClick(new Dictionary<string, string> { { "settable", "sb_filter_onlySettableProperties" }, { "significant", "sb_filter_onlySignificantProperties" } }, v);
                    return true;
                // The row is found by its printed first cell, the same way FocusRow finds it for
                // the Properties view.
                case "--mixed-select": FocusRow(MixedList(), v); Pump(200); return true;
                // int.Parse throws on text that is not a whole number, which ends the run.
                case "--mixed-max": mixedView.MaximumNumberOfDisplayedObjects = int.Parse(v); return true;
                // The overlay is found by its accessible name and clicked with a mouse click, not
                // with PerformClick.
                case "--mixed-click": ClickMixedOverlay(All<Button>(mixedView).First(b => b.AccessibleName == "MaxDisplayedObjects")); Pump(200); return true;
                case "--print-mixed": PrintMixedView(); return true;
            }
            return false;
        }

        /// <summary>Clicks the strip's item of the given word (by its accessible name or name), as a user does.</summary>
        void MixedStripClick(Dictionary<string, string> items, string word)
        {
            // The error lists the accepted words, e.g. "Unknown value x (quick|all|collapse)".
            if (!items.TryGetValue(word, out var name))
                throw new ArgumentException("Unknown value " + word + " (" + string.Join("|", items.Keys) + ")");
            // The strip is identified as the one that contains the find-as-you-type item, not by
            // its own name.
            var strip = All<ToolStrip>(mixedView).First(s => s.Items.Find("FindAsYouTypeFilter", false).Any());
            // An item matches on either its accessible name or its Name. PerformClick raises its
            // Click as a user's click would.
            strip.Items.Cast<ToolStripItem>().First(i => i.AccessibleName == name || i.Name == name).PerformClick();
            Pump(300);
        }

        TreeList MixedList()
        {
            // The view's internal tree list, the control that rows are selected and printed from.
            return (TreeList)mixedView.GetInternalControl().TreeView.TreeViewImplementation;
        }

        void PrintMixedView()
        {
            // Prints the checked buttons of the strip, then the current find text.
            var strip = All<ToolStrip>(mixedView).First(s => s.Items.Find("FindAsYouTypeFilter", false).Any());
            Console.WriteLine("Mixed strip: " + string.Join(", ", strip.Items.OfType<ToolStripButton>().Where(b => b.Checked).Select(b => b.AccessibleName ?? b.Name))
                + " | find: " + strip.Items.Find("FindAsYouTypeFilter", false).First().Text);
            var overlay = All<Button>(mixedView).First(b => b.AccessibleName == "MaxDisplayedObjects");
            // While the overlay is visible only its text is printed, with line breaks flattened,
            // and the tree is not printed.
            if (overlay.Visible)
            {
                Console.WriteLine("Mixed overlay: " + overlay.Text.Replace("\r\n", " "));
                return;
            }
            PrintMixedTree(mixedView, MixedList());
        }

        /// <summary>Clicks the overlay of a mixed view, as a user does.</summary>
        void ClickMixedOverlay(Button overlay)
        {
            // OnMouseClick is protected, so it is invoked by reflection with a left click at (5,
            // 5). This raises MouseClick, which Button.PerformClick would not.
            typeof(Control).GetMethod("OnMouseClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(overlay, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
        }

        /// <summary>Prints a mixed view's tree, its type box and its info box.</summary>
        void PrintMixedTree(Control view, TreeList list)
        {
            // Every print line of the tree list, the header line included, gets the "Mixed: "
            // prefix.
            foreach (var line in list.GetPrintLines())
                Console.WriteLine("Mixed: " + line);
            Console.WriteLine("Mixed type box: " + All<TextBox>(view).First(x => x.AccessibleName == "TypeTextBox").Text);
            // The first RichTextBox found in the view is printed as the info box.
            Console.WriteLine("Mixed info box: " + All<RichTextBox>(view).First().Text);
        }
    }
}
