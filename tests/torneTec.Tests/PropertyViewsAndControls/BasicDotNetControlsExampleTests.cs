/*
 * Most tests start the tree example host through TreeGrid.TreeViewExampleTests.Run, with the
 * sample tree as the first argument and command-line steps after it, and then search the printed
 * lines. One test builds an ExtendedRichTextBox directly and raises its key handler through
 * reflection.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace torneTec.Tests.PropertyViewsAndControls
{
    /// <summary>
    /// The jobs of the basic controls (part 016) run from the tree example host as a user starts
    /// it, under the X server of the test run, on the sample tree.
    /// </summary>
    public class BasicDotNetControlsExampleTests
    {
        static readonly string bin = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// The path climbs five levels from the build output folder to the projects folder, so it
        /// depends on that folder layout.
        /// </summary>
        static readonly string tree = Path.GetFullPath(Path.Combine(bin, "../../../../../projects/TreeViewExample/sample/tree.xml"));

        internal static (int exitCode, string output) Run(params string[] args)
        {
            var r = TreeGrid.TreeViewExampleTests.Run(new[] { tree }.Concat(args).ToArray());
            // Standard output and standard error are joined, so assertions also see errors.
            return (r.exitCode, r.output + r.error);
        }

        [Fact]
        public void Job4_ExtendedRichTextBox_ContextMenuAndFindDialog()
        {
            // Trace: selecting 0,6 of "alpha beta" covers "alpha ", and Cut leaves "beta". In "one
            // two ONE two one", the matches start at 0, 8 and 16. With case off, Find and Find
            // next give 0 and 8; with case on, Find next skips to 16. Replacing "one" with "1"
            // replaces three matches, giving "1 two 1 two 1". The pattern t.o then turns both
            // "two" into "2".
            var r = Run("--tab", "Text", "--text", "alpha beta", "--text-select", "0,6", "--text-menu", "Cut",
                "--text", "one two ONE two one", "--text-key", "Ctrl+F", "--find-set", "find=one", "--find-click", "Find", "--find-click", "Find next",
                "--find-set", "case=true", "--find-click", "Find next",
                "--text-select", "0,0", "--text-key", "Ctrl+H", "--find-set", "case=false", "--find-set", "replace=1", "--find-click", "Replace all",
                "--text-select", "0,0", "--find-set", "regex=true", "--find-set", "find=t.o", "--find-set", "replace=2", "--find-click", "Replace all");
            Assert.Equal(0, r.exitCode);
            Assert.Contains("Text: beta | selected 0,0", r.output);
            Assert.Contains("selected 0,3 'one'", r.output);
            Assert.Contains("selected 8,3 'ONE'", r.output);
            Assert.Contains("selected 16,3 'one'", r.output);
            Assert.Contains("status: 3 occurrences replaced", r.output);
            Assert.Contains("Text: 1 2 1 2 1 |", r.output);
        }

        [Fact]
        public void Job4_ExtendedRichTextBox_KeyDownReachesTheHostsHandler()
        {
            // The box is created without a form and disposed by the using block.
            using (var box = new torneTec.Common.BasicDotNetControls.TextBox.ExtendedRichTextBox())
            {
                var keys = new System.Collections.Generic.List<string>();
                box.KeyDown += (s, e) => keys.Add(e.KeyCode.ToString());
                // OnKeyDown is protected on Control, so it is invoked through reflection. This
                // raises KeyDown without a window or real keyboard input.
                var onKeyDown = typeof(System.Windows.Forms.Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                onKeyDown.Invoke(box, new object[] { new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Space) });
                onKeyDown.Invoke(box, new object[] { new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.B) });
                // Both keys must arrive, in the order they were raised.
                Assert.Equal(new[] { "Space", "B" }, keys);
            }
        }

        [Fact]
        public void Job4_FindDialog_InvalidRegexAndTextNotFound_AreReported()
        {
            // "t(w" has an unclosed parenthesis, so parsing the regular expression fails and the
            // error is printed. The plain search "zzz" then finds nothing.
            var r = Run("--tab", "Text", "--text", "one two", "--text-key", "Ctrl+F", "--find-set", "regex=true", "--find-set", "find=t(w", "--find-click", "Find",
                "--find-set", "regex=false", "--find-set", "find=zzz", "--find-click", "Find");
            Assert.Equal(0, r.exitCode);
            Assert.Contains("error: parsing \"t(w\"", r.output);
            Assert.Contains("status: The search text was not found.  zzz", r.output);
            // Neither failed search changes the text or the selection.
            Assert.Contains("Text: one two | selected 0,0", r.output);
        }

        [Fact]
        public void Job5_LinearGraphControl_DraggingTheEndPointChangesSlopeAndOffset()
        {
            // Press: Count 7, Weight 1.5; x from -10 to 10; the end point (10, 71.5) is dragged down to y 22.
            var r = Run("--select", "Plant/Line A/Press", "--tab", "Graph", "--print-graph", "--graph-click", "459,66", "--graph-drag", "884,8:880,66");
            Assert.Equal(0, r.exitCode);
            // At x = -10 both lines give -68.5 (7·-10+1.5 and 3.45·-10-34), so the other end point
            // stays where it was.
            Assert.Contains("Graph: Y=7X+1.5 ", r.output);
            Assert.Contains("Graph tooltip: Y=3.45X-34", r.output);
            Assert.Contains("Graph: Y=3.45X-34 ", r.output);
        }

        [Fact]
        public void Job5_LinearGraphControl_ABodyDragAfterAClickOnTheEndPointKeepsTheSlope()
        {
            // The click on the end point only selects the line; dragging its body down then moves it with slope 7.
            var r = Run("--select", "Plant/Line A/Press", "--tab", "Graph", "--graph-click", "883,9", "--graph-drag", "459,66:459,120");
            Assert.Equal(0, r.exitCode);
            // The slope stays 7, and only the offset falls, from 1.5 to -65.97.
            Assert.Contains("Graph: Y=7X-65.97 ", r.output);
        }

        [Fact]
        public void Job6_SequenceEditor_MovesFiltersKeepsTheMaximum_ApplyHandsTheSelection()
        {
            // Trace: Comment and Tags are removed, Comment is added back under filter "o", and the
            // result is applied. With max=3, adding Tags keeps only the last three selected
            // columns, and cancel then discards that edit.
            var r = Run("--tab", "Columns", "--columns", "remove=Comment,Tags", "--columns", "filter=o", "--columns", "add=Comment", "--columns", "filter=",
                "--columns", "apply", "--print-columns", "--columns", "max=3", "--columns", "add=Tags", "--columns", "cancel", "--print-columns");
            Assert.Equal(0, r.exitCode);
            Assert.Contains("Column editor: available Tags, Comment | selected Name, Count, Weight, Active, Color, Id", r.output);
            Assert.Contains("Column editor: available Comment | selected", r.output);
            Assert.Contains("Columns: Name, Count, Weight, Active, Color, Id, Comment", r.output);
            Assert.DoesNotContain("Column: Tags", r.output);
            // The maximum of 3 keeps the last three; cancel leaves the tree's columns as they were.
            Assert.Contains("| selected Id, Comment, Tags", r.output);
            Assert.Contains("Columns: cancelled", r.output);
            // print-columns appears twice and lists Comment both times. Tags is added only before
            // the cancel, so it appears in neither listing.
            Assert.Equal(2, r.output.Split('\n').Count(l => l.StartsWith("Column: Comment")));
        }

        [Fact]
        public void Job7_SplitButtonCustomizer_TheCheckedKindsAreWhatTheTreeShows()
        {
            // The first kinds step unchecks Item and leaves Folder checked. "(select all)" then
            // checks both kinds before the second row listing.
            var r = Run("--kinds", "Item", "--print-rows", "--print-kinds", "--kinds", "(select all)", "--print-rows");
            Assert.Equal(0, r.exitCode);
            Assert.Contains("Kinds: 1 of 2 (Folder) (select all)=Indeterminate, Folder=Checked, Item=Unchecked", r.output);
            // Each row listing starts with this header, so blocks[1] and blocks[2] are the first
            // and second listings, and blocks[0] is the output before them.
            var blocks = r.output.Split(new[] { "  Name\tCount" }, StringSplitOptions.None);
            Assert.DoesNotContain("Office", blocks[1]);
            Assert.Contains("Line B", blocks[1]);
            Assert.Contains("Office", blocks[2]);
        }
    }
}
