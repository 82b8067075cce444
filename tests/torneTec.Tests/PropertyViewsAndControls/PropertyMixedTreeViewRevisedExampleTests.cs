/*
 * Runs the tree example host with the revised mixed view on the Mixed tab, then a script of
 * selections, waits, mode changes and prints given on the command line. The tests assert on the
 * printed text. Each tree row is printed as "Mixed:" followed by two spaces of indentation per
 * level and then name, a tab and the value, and state changes are printed as "Mixed state:" lines.
 * Several tests check the order of those lines as well as whether they are present.
 */
using Xunit;

namespace torneTec.Tests.PropertyViewsAndControls
{
    /// <summary>
    /// The Revised PropertyMixedTreeView of part 034 (job 3, Revised) run from the tree example host as a
    /// user starts it (--mixed-view revised, tab Mixed), on the sample tree.
    /// </summary>
    public class PropertyMixedTreeViewRevisedExampleTests
    {
        static (int exitCode, string output) Run(params string[] args)
        {
            // Four slots hold the fixed leading arguments. For example, Run("--select", "X")
            // builds six arguments with the select pair at index 4.
            var all = new string[args.Length + 4];
            all[0] = "--mixed-view";
            all[1] = "revised";
            all[2] = "--tab";
            all[3] = "Mixed";
            args.CopyTo(all, 4);
            var r = BasicDotNetControlsExampleTests.Run(all);
            // Carriage returns are removed, so every expected string can use "\n" alone.
            return (r.exitCode, r.output.Replace("\r", ""));
        }

        [Fact]
        public void Job3_Revised_TheSelectedNodeWithItsPropertiesInOneTree_TabsInTheStrip_FindAsYouType()
        {
            // Selects Press and prints, switches to the Values tab and types "ei", then prints
            // again. The second print lists Weight, whose name contains "ei".
            var r = Run("--select", "Plant/Line A/Press", "--wait", "1", "--print-mixed", "--mixed-tab", "Values", "--mixed-find", "ei", "--print-mixed");
            Assert.True(r.exitCode == 0, r.output);
            Assert.Contains("Mixed: Press\tItem\nMixed:   General\t\nMixed:     Name\tPress\n", r.output);
            Assert.Contains("Mixed:     Comment\tHydraulic press\n", r.output);
            Assert.Contains("Mixed info box: Plant/Line A/Press\n", r.output);
            Assert.Contains("tab Values", r.output);
            // After the tab change only the Values category is shown under Press.
            Assert.Contains("Mixed: Press\tItem\nMixed:   Values\t\nMixed:     Weight\t1.5\nMixed type box", r.output);
        }

        [Fact]
        public void Job3_Revised_ASelectionAboveTheTooManyEntitiesThreshold_ShowsTheOverlayInsteadOfTheTree()
        {
            // Press and its ancestors Line A and Plant are 3 entities, above the threshold 2.
            var r = Run("--mixed-max", "2", "--select", "Plant/Line A/Press", "--wait", "1", "--print-mixed", "--mixed-click", "--print-mixed");
            Assert.True(r.exitCode == 0, r.output);
            Assert.Contains("Mixed state: TooManyEntitiesThresholdReached = True", r.output);
            Assert.Contains("Mixed overlay: Too many elements to display", r.output);
            // The Press row still appears in the output, checked without saying which print
            // produced it.
            Assert.Contains("Mixed: Press\tItem\n", r.output);
        }

        [Fact]
        public void Job3_Revised_TheStateIsRecomputedWithProgress_AndKeepsTheSelectionAcrossModeAndViewChanges()
        {
            var r = Run("--select", "Plant/Line A/Press", "--wait", "1", "--mixed-hierarchy", "unite", "--print-mixed", "--mixed-hierarchy", "condense", "--print-mixed",
                "--mixed-choose-view", "Compact", "--print-mixed");
            Assert.True(r.exitCode == 0, r.output);
            // These three lines, in this order, start the recomputation after the selection.
            string steps = "Mixed state: SelectedEntities = Plant/Line A/Press\nMixed state: NameProperty\nMixed state: ValueProperty\n";
            Assert.Contains(steps, r.output);
            int from = r.output.IndexOf(steps);
            int views = r.output.IndexOf("Mixed state: AvailableViews = Default, Compact", from);
            int tabs = r.output.IndexOf("Mixed state: AvailableTabs = All, General, Values, Text", from);
            int tree = r.output.IndexOf("Mixed state: PropertyTree computed", from);
            Assert.True(from < views && views < tabs && tabs < tree, r.output);
            Assert.Contains("Mixed state: SelectedHierarchyMode = Unite\n", r.output);
            // In Unite mode the ancestors Plant and Line A are printed above Press.
            Assert.Contains("mode Unite, expand ExpandQuick, tab All, view Default, checked ExpandQuick Unite sb_filter_onlySignificantProperties, selected Plant/Line A/Press\n"
                + "Mixed: Name\tValue\nMixed: Plant\tFolder\nMixed:   Line A\tFolder\nMixed:     Press\tItem\nMixed:       General\t\n", r.output);
            // In Condense mode Press is at the top with no ancestors.
            Assert.Contains("mode Condense, expand ExpandQuick, tab All, view Default, checked ExpandQuick Condense sb_filter_onlySignificantProperties, selected Plant/Line A/Press\n"
                + "Mixed: Name\tValue\nMixed: Press\tItem\nMixed:   General\t\n", r.output);
            // The selected node stays selected in the shown tree: the info box is its own in every mode.
            Assert.Equal(4, r.output.Split(new[] { "Mixed info box: Plant/Line A/Press\n" }, System.StringSplitOptions.None).Length);
            // The view Compact has the category Values only: the tabs are computed anew.
            Assert.Contains("Mixed state: AvailableTabs = All, Values\n", r.output);
            // With the Compact view the tree under Press shows only Values, with Count 7.
            Assert.Contains("view Compact, checked ExpandQuick Condense sb_filter_onlySignificantProperties, selected Plant/Line A/Press\n"
                + "Mixed: Name\tValue\nMixed: Press\tItem\nMixed:   Values\t\nMixed:     Count\t7\n", r.output);
        }

        [Fact]
        public void Job3_Revised_HierarchyModes_IntersectFoldsTheCommonProperties_UniteKeepsTheHierarchy_CondenseLiftsTheSelected()
        {
            // Two nodes are selected, separated by ';'. Collapsing and then expanding all shows
            // the tree fully open before the Unite print.
            var r = Run("--select", "Plant/Line A/Press;Plant/Line B", "--wait", "1", "--mixed-tab", "Values", "--print-mixed",
                "--mixed-hierarchy", "unite", "--mixed-expand", "collapse", "--mixed-expand", "all", "--print-mixed", "--mixed-hierarchy", "condense", "--print-mixed");
            Assert.True(r.exitCode == 0, r.output);
            // Intersect: one top node for both, a value where both have the same one (their types differ).
            Assert.Contains("Mixed: 2 instances of type Item\t\nMixed:   Values\t\nMixed:     Count\t\n", r.output);
            // Color and Active have one common value, so the folded row shows it. Count differs
            // between the two nodes and is left blank.
            Assert.Contains("Mixed:     Color\tBlue\n", r.output);
            Assert.Contains("Mixed:     Active\tFalse\n", r.output);
            // Unite: the selected nodes below their ancestors, each with its own values; Line A without properties.
            Assert.Contains("Mixed: Plant\tFolder\nMixed:   Line A\tFolder\nMixed:     Press\tItem\nMixed:       Values\t\nMixed:         Count\t7\n", r.output);
            // Line B is a selected node, so its own values are printed, with Count 1.
            Assert.Contains("Mixed:   Line B\tFolder\nMixed:     Values\t\nMixed:       Count\t1\n", r.output);
            // Condense: the selected nodes at the top, Line B's child Conveyor not among them.
            Assert.Contains("Mixed: Line B\tFolder\nMixed:   Values\t\n", r.output);
            Assert.Contains("Mixed: Press\tItem\nMixed:   Values\t\n", r.output);
            // Only the text after the last Condense header is searched, so Conveyor from the
            // earlier prints does not count.
            Assert.DoesNotContain("Conveyor", r.output.Substring(r.output.LastIndexOf("mode Condense")));
        }

        [Fact]
        public void Job3_Revised_Filters_SignificantHidesIdUntilSwitchedOff_SettableHidesTheReadOnlyId()
        {
            // Three prints follow: the default, then the significant filter switched off, then the
            // settable filter switched on.
            var r = Run("--select", "Plant/Line A/Press", "--wait", "1", "--mixed-tab", "General", "--print-mixed",
                "--mixed-filter", "significant", "--print-mixed", "--mixed-filter", "settable", "--print-mixed");
            Assert.True(r.exitCode == 0, r.output);
            // Each print starts with "Mixed: mode", so splitting gives 4 parts. Part 0 is the text
            // before the first print, and parts 1 to 3 are the three prints.
            string[] parts = r.output.Split(new[] { "Mixed: mode" }, System.StringSplitOptions.None);
            Assert.Equal(4, parts.Length);
            // Id is hidden in the default print while the significant filter is on.
            Assert.DoesNotContain("Mixed:     Id\t", parts[1]);
            // With the significant filter off, Id appears with the value 3.
            Assert.Contains("Mixed:     Id\t3\n", parts[2]);
            // The checked list no longer holds the significant filter, only
            // SettablePropertiesOnly.
            Assert.Contains("checked ExpandQuick Intersect SettablePropertiesOnly", parts[3]);
            // The settable filter hides the read-only Id but keeps Name.
            Assert.DoesNotContain("Mixed:     Id\t", parts[3]);
            Assert.Contains("Mixed:     Name\tPress\n", parts[3]);
        }
    }
}
