// The Revised PropertyMixedTreeView of part 034 in the example host (tab Mixed, chosen with
// --mixed-view revised in CreateMixedView): the nodes selected in the tree and their ancestors, with
// the selected nodes' properties, in one tree, through a PropertyMixedTreeViewViewModel over a
// PropertyManager (views Default and Compact, the categories as tabs); the view model's state
// changes (its computing steps) are printed as they come.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised;
using torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel;

namespace torneTec.Common.TreeViewExample
{
    public partial class ExampleForm
    {
        PropertyMixedTreeView<Node> mixedRevisedView;
        PropertyMixedTreeViewViewModel<Node> mixedRevisedViewModel;

        /// <summary>The Revised view over the example's nodes; its selection follows the tree's.</summary>
        Control CreateMixedRevisedView()
        {
            var manager = new PropertyManager<Node>("Default", AllCategories);
            // Default shows every category. Compact keeps only the category whose first entry is
            // "Values".
            manager.AddView("Default", (n, ancestor) => MixedPropertyForest(n, categories));
            manager.AddView("Compact", (n, ancestor) => MixedPropertyForest(n, categories.Where(c => c[0] == "Values")));
            foreach (var category in categories)
                manager.AddSubstructure(category[0], nodeProperties[category[0]]);
            // Id says of itself that it is not significant: the significant-only filter leaves it out.
            ((IAdditionalInformation)nodeProperties["Id"]).SetAdditionalInformation("IsCurrentlySignificantProperty", Bool3.False);

            var name = new SimpleProperty<Node, object>();
            name.SetGetterFunction(n => n.Name);
            var kind = new SimpleProperty<Node, object>();
            kind.SetGetterFunction(n => n.Kind);
            // In the ancestors forest a node's only child is its parent, so walking children goes
            // upward; a root has none.
            var ancestors = new FunctorBasedForest<Node>(() => roots) { ChildNodesFunctor = n => n.Parent == null ? new Node[0] : new[] { n.Parent } };
            var descendants = new FunctorBasedForest<Node>(() => roots) { ChildNodesFunctor = n => n.Children };
            var arguments = new PropertyMixedTreeViewViewModelArguments<Node>(true, new PropertyManagerPropertiesConfiguration<Node>(manager), ancestors, descendants, name, kind)
            {
                GeneralInfoBoxContentsFunctor = (n, p) => p == null ? n.Path : InfoText(n, p),
                HelpIdFunctor = (n, p) => n.Kind + "/" + p?.AdditionalInformation("Caption"),
            };
            // The overlay texts of the Revised view take no counts (the old view's translations do).
            const string overlayEnv = "torneTec.Common.PropertyTreeView.PropertyMixedTreeView.Overlay";
            Localization.AddTranslation("Too many elements to display", overlayEnv, "Too many elements to display. Click here to show them.");
            Localization.AddTranslation("Too many elements selected", overlayEnv, "Too many elements selected. Click here to show them.");
            mixedRevisedViewModel = new PropertyMixedTreeViewViewModel<Node>(arguments);
            mixedRevisedViewModel.PropertyChanged += (s, e) =>
            {
                Console.WriteLine("Mixed state: " + e.PropertyName + MixedStateValue(e.PropertyName));
                // |= keeps the flag set once PropertyTree has changed, until MixedRecompute resets
                // it.
                mixedTreeComputed |= e.PropertyName == "PropertyTree";
            };
            mixedRevisedView = new PropertyMixedTreeView<Node>(mixedRevisedViewModel, new PropertyMixedTreeViewArguments<Node> { ShowOnlySignificantPropertiesFilterSwitch = true, AutoExpand = true, ShowViewSelection = true })
            {
                Dock = DockStyle.Fill,
                Name = "PropertyMixedTreeViewRevised",
            };
            // Each selection change passes a snapshot list to the view model.
            selection.Changed += (s, e) => mixedRevisedViewModel.SelectedEntities = selection.ToList();
            // The view is finished before the initial selection is passed on, which happens only
            // when something is already selected.
            mixedRevisedView.FinishInitialization();
            if (selection.Count > 0)
                mixedRevisedViewModel.SelectedEntities = selection.ToList();
            return mixedRevisedView;
        }

        /// <summary>
        /// The categories (of the given ones) that the node has attributes of, each with those
        /// attributes (their column properties, or those that the functor gives).
        /// </summary>
        IForest<IProperty<Node, object>> MixedPropertyForest(Node n, IEnumerable<string[]> shown, Func<string, IProperty<Node, object>> attributeProperty = null)
        {
            // By default an attribute name maps to its column property.
            attributeProperty = attributeProperty ?? (a => nodeProperties[a]);
            // Built once per call: each category's property maps to the attributes the node has,
            // in the category's order. With category ["Values","Count","Weight"] and only Count
            // set, Values maps to [Count]. A repeated category property makes ToDictionary throw.
            var has = shown.ToDictionary(c => nodeProperties[c[0]], c => c.Skip(1).Where(a => n.Values.ContainsKey(a)).Select(attributeProperty).ToList());
            // The roots are only the categories with at least one attribute of the node.
            return new FunctorBasedForest<IProperty<Node, object>>(() => has.Where(c => c.Value.Count > 0).Select(c => c.Key).ToList())
            {
                ChildNodesFunctor = p => has.TryGetValue(p, out var children) ? children : new List<IProperty<Node, object>>()
            };
        }

        /// <summary>
        /// The text added to a state-change line; a property name not listed here gives "".
        /// </summary>
        string MixedStateValue(string propertyName)
        {
            var vm = mixedRevisedViewModel;
            switch (propertyName)
            {
                case "SelectedEntities": return " = " + string.Join(", ", vm.SelectedEntities.Select(n => n.Path));
                case "AvailableViews": return " = " + string.Join(", ", vm.AvailableViews);
                case "AvailableTabs": return " = " + string.Join(", ", vm.AvailableTabs);
                case "SelectedView": return " = " + vm.SelectedView;
                case "SelectedTab": return " = " + vm.SelectedTab;
                case "SelectedHierarchyMode": return " = " + vm.SelectedHierarchyMode;
                case "SelectedExpandMode": return " = " + vm.SelectedExpandMode;
                case "TooManyEntitiesThresholdReached": return " = " + vm.TooManyEntitiesThresholdReached;
                case "TooManySelectedEntitiesThresholdReached": return " = " + vm.TooManySelectedEntitiesThresholdReached;
                case "PropertyTree": return vm.PropertyTree == null ? " = none" : " computed";
            }
            return "";
        }

        bool mixedTreeComputed;

        /// <summary>Runs the action, then waits (5 s at most) until the view model has computed its tree and the view shows it.</summary>
        void MixedRecompute(Action action)
        {
            mixedTreeComputed = false;
            action();
            // Waits up to 50 × 100 ms for PropertyTree to change, then a further second so that
            // the view can show the new tree.
            for (int i = 0; i < 50 && !mixedTreeComputed; i++)
                Pump(100);
            Pump(1000);
        }

        /// <summary>The actions of the Revised mixed view; false for an action that is none of them.</summary>
        bool RunMixedRevisedAction(string a, string v)
        {
            // The Revised view takes the mixed actions while it is the one in the tab Mixed.
            if (mixedRevisedView?.Parent == null || a == "--mixed-view")
                return false;
            // The strip is found by its AccessibleName.
            var strip = All<ToolStrip>(mixedRevisedView).First(t => t.AccessibleName == "ToolStrip");
            switch (a)
            {
                // Sets the threshold directly on the view model.
                case "--mixed-max": mixedRevisedViewModel.TooManyEntitiesThreshold = int.Parse(v); return true;
                case "--mixed-find":
                    {
                        var box = strip.Items.OfType<ToolStripTextBox>().First(t => t.Name == "FindAsYouTypeFilter");
                        box.Focus();
                        box.Text = v;
                        // The pause gives find-as-you-type time to apply the text.
                        Pump(1200);
                        return true;
                    }
                // quick and all expand; any other value collapses all.
                case "--mixed-expand": MixedRevisedStripButton(strip, v == "quick" ? "ExpandQuick" : v == "all" ? "ExpandAll" : "CollapseAll").PerformClick(); Pump(300); return true;
                case "--mixed-filter":
                    if (v == "own")
                        throw new ArgumentException("The Revised mixed view's strip has no own-only filter either: FinishInitialization adds the filter buttons (AddFilterButtons) without it");
                    // Any value other than settable or own picks the significant-only filter.
                    MixedRevisedStripButton(strip, v == "settable" ? "SettablePropertiesOnly" : "sb_filter_onlySignificantProperties").PerformClick(); Pump(300); return true;
                // The first letter is uppercased to form the button name, so "flat" gives "Flat";
                // an empty value throws.
                case "--mixed-hierarchy": MixedRecompute(() => MixedRevisedStripButton(strip, char.ToUpper(v[0]) + v.Substring(1)).PerformClick()); return true;
                // Changing tab, view or hierarchy makes the view model recompute, so these actions
                // go through MixedRecompute.
                case "--mixed-tab": { var tabs = All<TabControl>(mixedRevisedView).First(t => t.AccessibleName == "Substructures"); MixedRecompute(() => tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().First(p => p.Text == v)); return true; }
                case "--mixed-choose-view": { var views = All<ComboBox>(mixedRevisedView).First(c => c.Name == "CurrentView"); MixedRecompute(() => views.SelectedItem = v); return true; }
                case "--mixed-click": ClickMixedOverlay(MixedRevisedOverlay()); Pump(300); return true;
                case "--mixed-select": FocusRow(MixedRevisedList(), v); Pump(300); return true;
                case "--print-mixed": PrintMixedRevised(); return true;
            }
            return false;
        }

        ToolStripButton MixedRevisedStripButton(ToolStrip strip, string name)
        {
            // A button matches by AccessibleName or by Name; First throws when neither matches.
            return strip.Items.OfType<ToolStripButton>().First(b => b.AccessibleName == name || b.Name == name);
        }

        Button MixedRevisedOverlay() { return All<Button>(mixedRevisedView).First(b => b.AccessibleName == "MaxDisplayedObjects"); }

        /// <summary>
        /// The cast assumes the view's tree implementation is a TreeList.
        /// </summary>
        TreeList MixedRevisedList() { return (TreeList)mixedRevisedView.InternalControl.TreeView.TreeViewImplementation; }

        void PrintMixedRevised()
        {
            var vm = mixedRevisedViewModel;
            var strip = All<ToolStrip>(mixedRevisedView).First(t => t.AccessibleName == "ToolStrip");
            Console.WriteLine("Mixed: mode " + vm.SelectedHierarchyMode + ", expand " + vm.SelectedExpandMode + ", tab " + vm.SelectedTab + ", view " + vm.SelectedView
                + ", checked " + string.Join(" ", strip.Items.OfType<ToolStripButton>().Where(b => b.Checked).Select(b => b.AccessibleName ?? b.Name))
                + ", selected " + string.Join(", ", vm.SelectedEntities.Select(n => n.Path)));
            // While the overlay button is visible, its text is printed instead of the tree.
            if (MixedRevisedOverlay().Visible)
            {
                Console.WriteLine("Mixed overlay: " + MixedRevisedOverlay().Text);
                return;
            }
            PrintMixedTree(mixedRevisedView, MixedRevisedList());
        }
    }
}
