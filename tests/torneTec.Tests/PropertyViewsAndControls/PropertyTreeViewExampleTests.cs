/*
 * Runs the example host with flags for the Properties and Grid tabs and checks what it prints:
 * property rows, the type and info boxes, values written back or rejected, the object-limit
 * overlay and the substructure tabs. One test skips the host. It places a PropertyTreeView in a
 * WinForms form, gives it a function that returns, for each object, a forest holding one Name
 * property, and reads the printed lines of the inner tree list. It then clears DisplayedObjects.
 */
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using torneTec.Common.ExtendedTreeView;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Containers;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.PropertyTreeView;
using Xunit;

namespace torneTec.Tests.PropertyViewsAndControls
{
    /// <summary>
    /// The jobs of the property views (part 034) run from the tree example host as a user starts
    /// it: the properties of the nodes selected in the tree, on the sample tree.
    /// </summary>
    public class PropertyTreeViewExampleTests
    {
        /// <summary>
        /// Unlike the mixed-view tests, this Run returns the exit code and the raw output. Each
        /// test asserts the code itself and strips "\r" only where it matches "\n".
        /// </summary>
        static (int exitCode, string output) Run(params string[] args)
        {
            return BasicDotNetControlsExampleTests.Run(args);
        }

        [Fact]
        public void Job1_PropertyTreeView_OneNode_TreeWithTypeAndInfoBox()
        {
            var r = Run("--select", "Plant/Line A/Press", "--tab", "Properties", "--property-select", "Count", "--print-properties");
            Assert.Equal(0, r.exitCode);
            Assert.Contains("Properties: General\t\n", r.output.Replace("\r", ""));
            Assert.Contains("Properties:   Count\t7\n", r.output.Replace("\r", ""));
            // No newline follows in the expected text, so the raw output can be searched without
            // dropping "\r".
            Assert.Contains("Properties:   Comment\tHydraulic press", r.output);
            // The type box prints the full type name, where '+' marks RestrictedRangeType as
            // nested in ITypeHelper.
            Assert.Contains("Properties type box: torneTec.Common.Foundation.BasicDataStructures.Misc.ITypeHelper+RestrictedRangeType", r.output);
            Assert.Contains("Properties info box: Count of Plant/Line A/Press (RestrictedRangeType)", r.output);
        }

        [Fact]
        public void Job1_SeveralNodes_FoldIntoOneTree_DifferingValuesMarked_EditWrittenBackToEach()
        {
            var r = Run("--select", "Plant/Line A/Press;Plant/Line A/Robot", "--tab", "Properties", "--print-properties",
                "--property-edit", "Count=9", "--print-properties", "--print-rows");
            Assert.Equal(0, r.exitCode);
            string output = r.output.Replace("\r", "");
            // With two nodes that disagree, the folded cell gives the number of distinct values
            // and then each value with how many nodes hold it. Here that is 1 on one node and 7 on
            // the other.
            Assert.Contains("Properties:   Count\t2 Different Values:1 (1), 7 (1)\n", output);
            Assert.Contains("Properties:   Color\t2 Different Values:Blue (1), Red (1)\n", output);
            // An edit on the folded row is written to every selected node, one "Set:" line per
            // node. Afterwards the cell shows the single shared value 9.
            Assert.Contains("Set: Plant/Line A/Press Count = 9", output);
            Assert.Contains("Set: Plant/Line A/Robot Count = 9", output);
            Assert.Contains("Properties:   Count\t9\n", output);
            Assert.Contains("*     Robot\t9\t0.75", output);
        }

        [Fact]
        public void Job1_AValueItsTypeRejects_IsNotWritten()
        {
            // The property's type rejects 500, so a "Rejected" line is printed, nothing is set,
            // and the row keeps 1.5.
            var r = Run("--select", "Plant/Line A/Press", "--tab", "Properties", "--property-edit", "Weight=500", "--print-properties");
            Assert.Equal(0, r.exitCode);
            Assert.Contains("Rejected: 500", r.output);
            Assert.DoesNotContain("Set: Plant/Line A/Press Weight", r.output);
            Assert.Contains("Properties:   Weight\t1.5", r.output);
        }

        [Fact]
        public void Job1_DisplayedObjectsSetToNull_TheRowsOfTheObjectsShownBeforeGo()
        {
            var name = SimpleProperty<string, object>.CreateWithDictionary();
            name.SetGetterFunction(s => s);
            name.SetAdditionalInformation("Caption", "Name");
            var relevant = SimpleProperty<string, IForest<IProperty<string, object>>>.CreateWithDictionary();
            // The function returns, for any object, a forest with just the Name property, whose
            // getter returns the object itself and whose caption is "Name".
            relevant.SetGetterFunction(s => new FunctorBasedForest<IProperty<string, object>>(() => new IProperty<string, object>[] { name }));
            using (var form = new Form())
            {
                var view = new PropertyTreeView<string>(relevant, false) { Dock = DockStyle.Fill };
                var shown = new Set<string>();
                shown.Add("Press");
                view.DisplayedObjects = shown;
                form.Controls.Add(view);
                // Initialization is finished before the form is shown, and DoEvents lets pending
                // messages run so the tree is filled before its lines are read.
                view.FinishInitialization();
                form.Show();
                Application.DoEvents();
                var list = (TreeList)((ExtendedTreeView<IGenericObject>)view.GetInternalControl()).TreeView.TreeViewImplementation;
                Assert.Contains("Name\tPress", list.GetPrintLines());

                view.DisplayedObjects = null;
                Application.DoEvents();
                // Once DisplayedObjects is null, only the header row is left.
                Assert.Equal(new[] { "Name\tValue" }, list.GetPrintLines().ToArray());
            }
        }

        [Fact]
        public void Job1_AboveTheMaximumOfDisplayedObjects_TheOverlayShows_AClickShowsTheTree()
        {
            // The limit is set before the selection. The second print comes after the click on the
            // overlay, with both nodes folded into one tree.
            var r = Run("--properties-max", "1", "--select", "Plant/Line A/Press;Plant/Line A/Robot", "--tab", "Properties", "--print-properties",
                "--properties-click", "--print-properties");
            Assert.Equal(0, r.exitCode);
            Assert.Contains("Properties overlay: Currently 2 elements are selected.", r.output);
            Assert.Contains("Properties:   Weight\t2 Different Values:0.75 (1), 1.5 (1)", r.output);
        }

        [Fact]
        public void Job5_EnhancedControlSelector_TheSubstructureTabsInTheStripChooseTheCategoryShown()
        {
            // The tabs are listed before and after Values is chosen. The Values row is expanded
            // before the properties are printed.
            var r = Run("--select", "Plant/Line A/Press", "--tab", "Properties", "--print-substructures", "--substructure", "Values",
                "--property-expand", "Values", "--print-substructures", "--print-properties");
            Assert.Equal(0, r.exitCode);
            string output = r.output.Replace("\r", "");
            // The brackets mark the chosen tab, which is All by default.
            Assert.Contains("Substructures: [All], General, Values, Text", output);
            Assert.Contains("Substructure: Values", output);
            Assert.Contains("Substructures: All, General, [Values], Text", output);
            Assert.Contains("Properties:   Weight\t1.5\n", output);
            // General is absent from the whole output because the properties are printed only
            // after Values is chosen.
            Assert.DoesNotContain("Properties: General", output);
            Assert.DoesNotContain("SendMessage", output);
        }

        [Fact]
        public void Job2_PropertyTreeGrid_TheSelectionInTheElementTreeShowsItsProperties()
        {
            var r = Run("--tab", "Grid", "--grid-select", "Plant/Line B", "--print-grid", "--grid-select", "Plant/Line B;Plant/Line B/Conveyor", "--print-grid");
            Assert.Equal(0, r.exitCode);
            Assert.Contains("Grid selection: Plant/Line B, Plant/Line B/Conveyor", r.output);
            Assert.Contains("Grid:   Tags\tsouth\n", r.output.Replace("\r", ""));
            // "south, west" is a single value of one node, so the folded cell lists two distinct
            // values: "south" and "south, west".
            Assert.Contains("Grid:   Tags\t2 Different Values:south (1), south, west (1)", r.output);
        }
    }
}
