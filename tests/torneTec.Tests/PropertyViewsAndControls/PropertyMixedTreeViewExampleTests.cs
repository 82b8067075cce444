/*
 * Drives the tree example host through BasicDotNetControlsExampleTests.Run with flags that select
 * nodes, open the Mixed tab, and then change the hierarchy, expand mode, find text, filters and
 * object limit before each "--print-mixed". The host applies the flags in order, so each printed
 * block shows only the settings given before it, and Print picks a block by its position. Two
 * tests skip the host. One builds a view without its constructor and calls the private
 * GenericObjectForestToTopNodesForest by reflection to check reference counting. The other creates
 * the nested SpecialNameProperty directly.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Forest;
using torneTec.Common.Foundation.BasicDataStructures.ITypeImpl;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using Xunit;
using MixedView = torneTec.Common.PropertyTreeView.PropertyMixedTreeView.PropertyMixedTreeView<string>;

namespace torneTec.Tests.PropertyViewsAndControls
{
    /// <summary>
    /// The job of the old PropertyMixedTreeView (part 034) run from the tree example host as a user
    /// starts it (tab Mixed): the selected nodes with their properties in one tree, and the rules it
    /// rests on (hierarchy modes, find-as-you-type and filters, expand modes, the overlay).
    /// </summary>
    public class PropertyMixedTreeViewExampleTests
    {
        /// <summary>
        /// Run fails the test on a nonzero exit code before any text check, and drops "\r" so the
        /// expected strings, written with "\n", match whatever line endings the host writes.
        /// </summary>
        static string Run(params string[] args)
        {
            var r = BasicDotNetControlsExampleTests.Run(args);
            Assert.Equal(0, r.exitCode);
            return r.output.Replace("\r", "");
        }

        /// <summary>The printed view after the n-th "Mixed strip:" line (0: the first print).</summary>
        static string Print(string output, int n)
        {
            // The text before the first marker lands at index 0, so the n-th print is at n + 1.
            // For example, two prints give three parts and Print(output, 1) returns parts[2]. Each
            // part runs to the next marker, so it also holds output between prints, such as the
            // "Mixed substructure:" line.
            var parts = output.Split(new[] { "Mixed strip: " }, StringSplitOptions.None);
            return parts[n + 1];
        }

        [Fact]
        public void Job3_OldMixedView_SelectedNodeInItsHierarchy_TypeAndInfoBoxes_SubstructureTabsInTheStrip()
        {
            // The first print shows the strip's default tab with the Count row selected. Switching
            // the strip's substructure tab to Values then gives the second print.
            var output = Run("--select", "Plant/Line A/Press", "--tab", "Mixed", "--mixed-select", "Count", "--print-mixed", "--mixed-tab", "Values", "--print-mixed");
            var first = Print(output, 0);
            // The strip line lists the expand mode, hierarchy mode and active filter, then the
            // find box text. Here they are the defaults: ExpandQuick, Intersect and
            // only-significant.
            Assert.StartsWith("ExpandQuick, Intersect, sb_filter_onlySignificantProperties | find: Find...", first);
            Assert.Contains("Mixed:   Line A\t\nMixed:     Press\t\nMixed:       General\t\nMixed:         Name\tPress\n", first);
            Assert.Contains("Mixed:         Count\t7\n", first);
            Assert.Contains("Mixed:     Robot\t\n", first);
            Assert.Contains("Mixed type box: Valid range: ", first);
            Assert.Contains("Mixed info box: Count of Plant/Line A/Press (RestrictedRangeType)", first);
            // This is checked on the whole output because the line is printed between the two
            // blocks, not inside either.
            Assert.Contains("Mixed substructure: Values", output);
            var values = Print(output, 1);
            Assert.Contains("Mixed:       Values\t\nMixed:         Count\t7\n", values);
            Assert.DoesNotContain("General", values);
        }

        [Fact]
        public void Job3_HierarchyModes_IntersectKeepsWhatAllHave_UniteShowsEachInItsPlace_CondenseFoldsByKind_ExpandModes()
        {
            // Four blocks are printed in this order: the default Intersect, Unite with all
            // expanded, Condense with all expanded, and finally a collapse.
            var output = Run("--select", "Plant/Line A;Plant/Line B", "--tab", "Mixed", "--print-mixed",
                "--mixed-hierarchy", "unite", "--mixed-expand", "all", "--print-mixed",
                "--mixed-hierarchy", "condense", "--mixed-expand", "all", "--print-mixed", "--mixed-expand", "collapse", "--print-mixed");
            var intersect = Print(output, 0);
            Assert.StartsWith("ExpandQuick, Intersect", intersect);
            // Intersect folds the two selected folders into one top row that names their count and
            // shared type.
            Assert.Contains("Mixed: 2 instances of type Folder\t\nMixed:   General\t\n", intersect);
            // The two folders' values differ: the folded row has none; their children (one folder each) are not in both.
            Assert.Contains("Mixed:     Count\t\n", intersect);
            Assert.DoesNotContain("Press", intersect);
            var unite = Print(output, 1);
            Assert.Contains("Mixed:   Line A\t\nMixed:     General\t\n", unite);
            // Unite keeps each folder in its place with its own values: Line A's Count is 2, and
            // Press below it has 12.
            Assert.Contains("Mixed:       Count\t2\n", unite);
            Assert.Contains("Mixed:     Press\t\n", unite);
            Assert.Contains("Mixed:         Count\t12\n", unite);
            var condense = Print(output, 2);
            Assert.Contains("Mixed: 2 instances of type Folder\t\nMixed:   General\t\n", condense);
            Assert.Contains("Mixed: 3 instances of type Item\t\n", condense);
            // Condense groups rows by kind instead of by parent, so the common ancestor Plant gets
            // no row.
            Assert.DoesNotContain("Plant", condense);
            var collapsed = Print(output, 3);
            Assert.StartsWith("CollapseAll, Condense", collapsed);
            // Once collapsed, only the header and the top group rows remain before the type box.
            Assert.Contains("Mixed: Name\tValue\nMixed: 2 instances of type Folder\t\nMixed: 3 instances of type Item\t\nMixed type box", collapsed);
        }

        [Fact]
        public void Job3_CondenseTopNodesForest_ReleasedByItsUser_ReleasesTheForestItWasBuiltFrom()
        {
            // The view is created without running its constructor, so it has no controls.
            // Suppressing the finalizer keeps cleanup code from running on this half-built object.
            var view = (MixedView)FormatterServices.GetUninitializedObject(typeof(MixedView));
            GC.SuppressFinalize(view);
            var baseForest = new FunctorBasedForest<IGenericObject>(() => new IGenericObject[0]);
            // Lowering the count without freeing means the test's own reference won't keep the
            // forest alive, so the release seen later must come from the result.
            baseForest.DecrementRefCountNoFree1();
            bool released = false;
            baseForest.DisposeEvent += (s, e) => released = true;
            var result = (DisposableBase)typeof(MixedView).GetMethod("GenericObjectForestToTopNodesForest", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(view, new object[] { baseForest });
            // Taking and then dropping one reference brings the result's count to zero. Its
            // disposal must then dispose the base forest and raise DisposeEvent.
            result.IncrementRefCounter();
            result.DecrementRefCounter();
            Assert.True(released);
        }

        [Fact]
        public void Job3_TheNameCellsType_TakesTheNames_AlsoWhereTheNamePropertyHasNoType()
        {
            // The nested type is generic, so it is closed over string before it can be
            // instantiated.
            var special = typeof(MixedView).GetNestedType("SpecialNameProperty", BindingFlags.NonPublic).MakeGenericType(typeof(string));
            var typed = SimpleProperty<string, object>.CreateWithDictionary();
            typed.SetGetterFunction(s => s);
            typed.SetValueTypeFunction(s => new SimpleType(typeof(string)));
            var untyped = SimpleProperty<string, object>.CreateWithDictionary();
            untyped.SetGetterFunction(s => s);
            // Only the first property has a value-type function. The name cell's type must still
            // accept and print the name when the wrapped property has none.
            foreach (var name in new[] { typed, untyped })
            {
                var type = ((IProperty<string, object>)Activator.CreateInstance(special, name)).ValueTypeFunction.Apply("Press");
                Assert.True(type.IsValue("Press"));
                Assert.Equal("Press", type.ValueToString("Press"));
            }
        }

        [Fact]
        public void Job3_FindAsYouType_SettableAndSignificantFilters_KeepTheRowsThatPassWithTheirParents()
        {
            // Passing an empty "--mixed-find" clears the find text, so the filter prints after it
            // aren't also narrowed by "eig".
            var output = Run("--select", "Plant/Line A/Press", "--tab", "Mixed", "--mixed-find", "eig", "--print-mixed",
                "--mixed-find", "", "--mixed-filter", "settable", "--print-mixed", "--mixed-filter", "significant", "--print-mixed");
            var found = Print(output, 0);
            // "eig" matches only Weight. The match is kept together with its ancestors Press and
            // Values, and rows without a match, like Robot, are dropped.
            Assert.Contains("Mixed:     Press\t\nMixed:       Values\t\nMixed:         Weight\t1.5\nMixed type box", found);
            Assert.DoesNotContain("Robot", found);
            var settable = Print(output, 1);
            // The settable filter is added next to the significant filter, which is still on by
            // default.
            Assert.StartsWith("ExpandQuick, Intersect, SettablePropertiesOnly, sb_filter_onlySignificantProperties | find: Find...", settable);
            Assert.Contains("Mixed:         Name\tPress\n", settable);
            // Id is hidden while only settable properties are shown.
            Assert.DoesNotContain("Id\t", settable);
            // Press's Tags are empty, so not currently significant: hidden while that filter is on.
            Assert.DoesNotContain("Tags", settable);
            // The second "--mixed-filter significant" turns that filter off, so the empty Tags row
            // comes back. The settable filter stays on, so Id is still hidden.
            var all = Print(output, 2);
            Assert.Contains("Mixed:         Tags\t\n", all);
            Assert.DoesNotContain("Id\t", all);
        }

        [Fact]
        public void Job3_AboveTheMaximumOfDisplayedObjects_TheOverlayShows_AClickShowsTheTree()
        {
            // The limit is set before the selection. Two nodes exceed a limit of 1, so the overlay
            // replaces the tree until the click, after which the two nodes fold into one Intersect
            // row.
            var output = Run("--mixed-max", "1", "--select", "Plant/Line A/Press;Plant/Line A/Robot", "--tab", "Mixed", "--print-mixed", "--mixed-click", "--print-mixed");
            Assert.Contains("Mixed overlay: Too many elements to display: 2 (at most 1). Click here to show them.", Print(output, 0));
            Assert.Contains("Mixed: 2 instances of type Item\t\n", Print(output, 1));
        }
    }
}
