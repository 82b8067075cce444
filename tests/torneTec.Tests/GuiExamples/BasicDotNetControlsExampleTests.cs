/*
 * Drives the controls example host through command-line switches and checks the lines it prints.
 * One test checks the rich text box's word wrap, the other the sequence editor's column commands.
 */
using System.Linq;
using Xunit;

namespace torneTec.Tests.GuiExamples
{
    /// <summary>Part 016's controls from the tree example host, as README starts it.</summary>
    public class BasicDotNetControlsExampleTests
    {
        [Fact]
        public void ExtendedRichTextBox_WordWrapUnwrapsAtTheFirstClick()
        {
            // Sixty words make the text long enough to wrap, and the "Word wrap" menu item is
            // clicked twice.
            var r = PropertyViewsAndControls.BasicDotNetControlsExampleTests.Run("--tab", "Text", "--text", string.Join(" ", Enumerable.Repeat("word", 60)), "--text-menu", "Word wrap", "--text-menu", "Word wrap");
            // The last token of each "Text: " line gives the state after each click: "False" after
            // the first, "True" after the second.
            Assert.Equal(new[] { "False", "True" }, r.output.Split('\n').Where(l => l.StartsWith("Text: ")).Select(l => l.Trim().Split(' ').Last()));
        }

        [Fact]
        public void SequenceEditor_ReadmesColumnCommandShowsTheEditedColumns()
        {
            // Comment and Tags are removed, Comment is added back, and the change is applied.
            // Comment therefore ends up last and Tags is gone.
            var r = PropertyViewsAndControls.BasicDotNetControlsExampleTests.Run("--columns", "remove=Comment,Tags", "--columns", "add=Comment", "--columns", "apply", "--print-columns");
            Assert.Equal(0, r.exitCode);
            Assert.Contains("Columns: Name, Count, Weight, Active, Color, Id, Comment", r.output);
            // Each "Column: " line gives one column name as its second space-separated token, in
            // display order.
            Assert.Equal(new[] { "Name", "Count", "Weight", "Active", "Color", "Id", "Comment" }, r.output.Split('\n').Where(l => l.StartsWith("Column: ")).Select(l => l.Split(' ')[1]));
        }
    }
}
