// The property views of part 034 in the example host: the properties of the nodes selected in the
// tree as a PropertyTreeView (tab Properties; several nodes fold into one tree) and a
// PropertyTreeGrid over the example's tree (tab Grid); the node properties are IProperty's over the
// XML attributes (the main tree's column properties, so an edit shows in both), in the categories
// General, Values and Text; and the command-line actions that use them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using torneTec.Common.ExtendedTreeView;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.GUIDataStructures.Column;
using torneTec.Common.PropertyTreeView;

namespace torneTec.Common.TreeViewExample
{
    public partial class ExampleForm
    {
        /// <summary>
        /// Each row holds a category name, then its attribute names. Every attribute name must be a
        /// key of columns, which CreateColumn fills from types. Order numbers run across all rows:
        /// General 0, Name 1, Id 2, Values 3, Count 4 … Text 9, Comment 10.
        /// </summary>
        static readonly string[][] categories =
        {
            new[] { "General", "Name", "Id" },
            new[] { "Values", "Count", "Weight", "Active", "Color", "Tags" },
            new[] { "Text", "Comment" },
        };
        /// <summary>
        /// Holds both the category header properties and the attribute properties by name.
        /// </summary>
        readonly Dictionary<string, IProperty<Node, object>> nodeProperties = new Dictionary<string, IProperty<Node, object>>();
        /// <summary>
        /// Per-node cache of property forests, built the first time a node is asked for and reused
        /// afterwards.
        /// </summary>
        readonly Dictionary<Node, IForest<IProperty<Node, object>>> propertyForests = new Dictionary<Node, IForest<IProperty<Node, object>>>();
        /// <summary>
        /// Raising its event tells both property views that the forests may have changed, as the
        /// substructure setter does.
        /// </summary>
        SimpleProperty<Node, IForest<IProperty<Node, object>>> relevantProperties;
        PropertyTreeView<Node> propertyView;
        PropertyTreeGrid<Node> propertyGrid;
        /// <summary>
        /// "All" is both the first substructure name and the value meaning every category.
        /// </summary>
        const string AllCategories = "All";
        readonly SimpleProperty<string, object> substructure = SimpleProperty<string, object>.CreateWithDictionary();
        string currentSubstructure = AllCategories;

        void BuildPropertyViews(TabControl tabs)
        {
            // One counter over all categories, so headers and attributes share one OrderNumber
            // sequence.
            double order = 0;
            foreach (var category in categories)
            {
                // A category header holds no value, so its getter always gives null.
                var c = SimpleProperty<Node, object>.CreateWithDictionary();
                c.SetGetterFunction(n => null);
                c.SetAdditionalInformation("Caption", category[0]);
                c.SetAdditionalInformation("OrderNumber", order++);
                nodeProperties[category[0]] = c;
                foreach (var name in category.Skip(1))
                {
                    // The property is taken from the main tree's column, so an edit in either view
                    // goes through the same setter and raises the same event. The cast needs the
                    // column to be a PropertyColumn, which is what CreateColumn makes.
                    var p = ((PropertyColumn<Node>)columns[name]).Property;
                    ((IAdditionalInformation)p).SetAdditionalInformation("Caption", name);
                    ((IAdditionalInformation)p).SetAdditionalInformation("OrderNumber", order++);
                    nodeProperties[name] = p;
                }
            }
            relevantProperties = SimpleProperty<Node, IForest<IProperty<Node, object>>>.CreateWithDictionary();
            relevantProperties.SetGetterFunction(PropertyForest);

            // The Properties view shows the nodes in the shared selection. Its info box comes from
            // InfoText.
            propertyView = new PropertyTreeView<Node>(relevantProperties, true, (n, p) => InfoText(n, p)) { Dock = DockStyle.Fill, Name = "PropertyTreeView" };
            propertyView.DisplayedObjects = selection;
            // A zero width with a height of 40 for the info box.
            propertyView.SizeOfInfoBox = new System.Drawing.SizeF(0, 40);
            propertyView.TreeInitiallyExpandedFunctor = p => true;
            // BuildSubstructureTabs sets the visualization modifiers of propertyView, so the view
            // must exist first. It runs before FinishInitialization.
            BuildSubstructureTabs();
            AddTab(tabs, "Properties", propertyView);
            propertyView.FinishInitialization();

            // The grid uses the same relevantProperties over the whole example tree. Its left side
            // has a new read-only Name column, separate from the main tree's.
            propertyGrid = new PropertyTreeGrid<Node>(relevantProperties, true, () => new FunctorBasedForest<Node>(() => roots) { ChildNodesFunctor = n => n.Children }) { Dock = DockStyle.Fill, Name = "PropertyTreeGrid" };
            propertyGrid.SetColumns(new[] { CreateColumn("Name", true) });
            propertyGrid.SetInitiallyExpanded(n => true);
            propertyGrid.TreeInitiallyExpandedFunctor = p => true;
            AddTab(tabs, "Grid", propertyGrid);
            propertyGrid.FinishInitialization();
        }

        /// <summary>A node's properties: the categories with the attributes that the node has.</summary>
        IForest<IProperty<Node, object>> PropertyForest(Node n)
        {
            // Which attributes a node has is read when its forest is first built. The substructure
            // choice is read on every call of the top-level functor.
            if (!propertyForests.TryGetValue(n, out var forest))
            {
                // For a node with only name and count attributes this gives General→[Name],
                // Values→[Count], Text→[].
                var has = categories.ToDictionary(c => nodeProperties[c[0]], c => c.Skip(1).Where(a => n.Values.ContainsKey(a)).Select(a => nodeProperties[a]).ToList());
                // Categories without attributes are dropped. With a substructure other than All
                // only the header whose Caption equals it remains: that node shows Values alone
                // under "Values" and nothing under "Text".
                forest = new FunctorBasedForest<IProperty<Node, object>>(() => has.Where(c => c.Value.Count > 0 && (currentSubstructure == AllCategories || Equals(c.Key.AdditionalInformation("Caption"), currentSubstructure))).Select(c => c.Key))
                {
                    // Attribute properties are not keys of has, so they get an empty child list.
                    ChildNodesFunctor = p => has.TryGetValue(p, out var children) ? children : new List<IProperty<Node, object>>()
                };
                propertyForests[n] = forest;
            }
            return forest;
        }

        /// <summary>
        /// The categories as substructures of the property view: 034's EnhancedControlSelector shows the
        /// setting "CurrentSubstructure" as tabs in 010's strip above the property tree; the tab chosen is
        /// the category shown (All: every one).
        /// </summary>
        void BuildSubstructureTabs()
        {
            const string key = "CurrentSubstructure";
            var names = new[] { AllCategories }.Concat(categories.Select(c => c[0])).ToArray();
            // Registers the text for each substructure name under the selector's drop-down
            // environment, mapping "(Substructure, Values)" to "Values", and so on.
            foreach (var name in names)
                Localization.AddTranslation("(Substructure, " + name + ")", "torneTec.Common.PropertyTreeView.ControlSelector.EnhancedControlSelector.DropDown", name);
            var type = new torneTec.Common.Foundation.BasicDataStructures.ITypeImpl.SimpleType(typeof(string)) { Values = names };
            // The getter lists and answers only the one key, and gives null for any other.
            substructure.SetGetterFunction(new torneTec.Common.Foundation.BasicDataStructures.Function.SimpleFunction<string, object>(k => k == key ? currentSubstructure : null, new[] { key }));
            substructure.SetValueTypeFunction(k => type);
            // The same choice again returns true without events. A new choice is stored, printed,
            // and announced on substructure and then relevantProperties, so the views re-read
            // PropertyForest under the new filter.
            substructure.SetSetterFunction(p =>
            {
                if (Equals(currentSubstructure, p.Second))
                    return true;
                currentSubstructure = (string)p.Second;
                Console.WriteLine("Substructure: " + currentSubstructure);
                substructure.RaiseEvent(null);
                relevantProperties.RaiseEvent(null);
                return true;
            });
            propertyView.VisualizationModifierSettings = substructure;
            propertyView.VisualizationModifierRepresentation = (s, k) => new torneTec.Common.PropertyTreeView.PropertyMixedTreeView.EnhancedControlSelector((s1, k1) => new SettingSelector(k1));
            // Ordinal comparison keeps the order of substructure names independent of culture.
            propertyView.VisualizationModifierLesserComparer = (a, b) => string.CompareOrdinal(a, b) < 0;
        }

        /// <summary>
        /// E.g. for Id of node A/B: "Id of A/B (TypeName), read-only", where TypeName is the class
        /// name of the IType object. The read-only suffix appears whenever the property has no
        /// setter, as for the Id column.
        /// </summary>
        static string InfoText(Node n, IProperty<Node, object> p)
        {
            var type = p.ValueTypeFunction?.Apply(n);
            return p.AdditionalInformation("Caption") + " of " + n.Path + (type == null ? "" : " (" + type.GetType().Name + ")") + (p.SetterFunction == null ? ", read-only" : "");
        }

        /// <summary>The actions of the property views; false for an action that is none of them.</summary>
        bool RunPropertyViewAction(string a, string v)
        {
            // Every action here except --properties-click and the --print-* ones uses v, and
            // RunActions skips over that value.
            switch (a)
            {
                case "--properties-max": propertyView.MaximumNumberOfDisplayedObjects = int.Parse(v); return true;
                // In this view the overlay is a TextBox. It is clicked through the protected
                // OnMouseClick by reflection, as in the mixed view.
                case "--properties-click": { var overlay = All<TextBox>(propertyView).First(t => t.AccessibleName == "MaxDisplayedObjects"); typeof(Control).GetMethod("OnMouseClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(overlay, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) }); Pump(200); return true; }
                // Collapsing and then expanding the focused row makes the expand happen even when
                // the row is already open.
                case "--property-expand": { var t = PropertyList(propertyView); FocusRow(t, v); t.FocusedNode.Expanded = false; t.FocusedNode.Expanded = true; Pump(200); return true; }
                case "--property-select": FocusRow(PropertyList(propertyView), v); Pump(200); return true;
                // "Count=5" focuses the row Count, moves to the Value column and enters "5". Text
                // without '=' makes Substring throw.
                case "--property-edit": { int eq = v.IndexOf('='); var t = PropertyList(propertyView); FocusRow(t, v.Substring(0, eq)); t.FocusedColumn = t.Columns.First(c => c.Caption == "Value"); EditFocused(t, v.Substring(eq + 1), v.Substring(0, eq)); Pump(200); return true; }
                case "--print-properties": PrintPropertyView(propertyView, "Properties"); return true;
                case "--grid-select": GridSelect(v); return true;
                case "--substructure": { var tabs = All<TabControl>(propertyView).First(t => t.AccessibleName == "Substructures"); tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().First(p => p.Text == v); Pump(300); return true; }
                // Prints e.g. "Substructures: [All], General, Values, Text", with the selected tab
                // in brackets.
                case "--print-substructures": { var tabs = All<TabControl>(propertyView).First(t => t.AccessibleName == "Substructures"); Console.WriteLine("Substructures: " + string.Join(", ", tabs.TabPages.Cast<TabPage>().Select(p => p == tabs.SelectedTab ? "[" + p.Text + "]" : p.Text))); return true; }
                // The grid's inner property view is printed with the same routine and the title
                // "Grid".
                case "--print-grid": PrintPropertyView((PropertyTreeView<Node>)propertyGrid.PropertyTreeView, "Grid"); return true;
            }
            return false;
        }

        static TreeList PropertyList(PropertyTreeView<Node> view)
        {
            // The internal control is cast to ExtendedTreeView<IGenericObject> to reach the
            // DevExpress tree list that implements it.
            return (TreeList)((ExtendedTreeView<IGenericObject>)view.GetInternalControl()).TreeView.TreeViewImplementation;
        }

        /// <summary>The row whose first cell (the property's caption) is the name, as the rows are printed.</summary>
        void FocusRow(TreeList t, string name)
        {
            // The visible rows in display order. Skipping the header print line makes line i
            // belong to rows[i], so the two lists must be in the same order.
            var rows = All(t.Nodes).Where(n => t.GetVisibleIndexByNode(n) >= 0).OrderBy(n => t.GetVisibleIndexByNode(n)).ToList();
            var lines = t.GetPrintLines().Skip(1).ToList();
            // A row matches when the first tab-separated cell of its trimmed print line equals the
            // name. The first match wins.
            int i = lines.FindIndex(l => l.Trim().Split('\t')[0] == name);
            if (i < 0)
                throw new ArgumentException("No property row " + name);
            t.Focus();
            // The selection is replaced by the single row inside one Begin/EndSelection pair, and
            // then the row is focused.
            t.BeginSelection();
            t.Selection.Clear();
            t.Selection.Add(rows[i]);
            t.EndSelection();
            t.SetFocusedNode(rows[i]);
        }

        void PrintPropertyView(PropertyTreeView<Node> view, string title)
        {
            // As in the mixed view, while the overlay is visible only its text is printed.
            var overlay = All<TextBox>(view).First(t => t.AccessibleName == "MaxDisplayedObjects");
            if (overlay.Visible)
            {
                Console.WriteLine(title + " overlay: " + overlay.Text.Replace("\r\n", " "));
                return;
            }
            var t = PropertyList(view);
            foreach (var line in t.GetPrintLines())
                Console.WriteLine(title + ": " + line);
            Console.WriteLine(title + " type box: " + All<TextBox>(view).First(x => x.AccessibleName == "TypeTextBox").Text);
            Console.WriteLine(title + " info box: " + All<RichTextBox>(view).First().Text);
        }

        void GridSelect(string paths)
        {
            // The grid's left tree, where the nodes are chosen.
            var left = propertyGrid.LeftTreeView;
            var t = (TreeList)left.TreeViewImplementation;
            t.BeginSelection();
            t.Selection.Clear();
            // Paths are separated by ';'. FindNode throws for an unknown path, and First throws if
            // the node is not shown in the left tree.
            foreach (var p in paths.Split(';'))
            {
                var node = FindNode(p);
                t.Selection.Add(All(t.Nodes).First(x => left.RepresentedValue(x) == node));
            }
            t.EndSelection();
            Pump(300);
            // Prints the grid's read selection as sorted paths to confirm what the grid took up.
            Console.WriteLine("Grid selection: " + string.Join(", ", propertyGrid.LeftTreeView.SelectionReadSet.Select(n => n.Path).OrderBy(x => x)));
        }
    }
}
