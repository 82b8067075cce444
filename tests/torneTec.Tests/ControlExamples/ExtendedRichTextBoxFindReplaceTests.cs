/*
 * Drives the tree view example host through its Text tab with command-line options. The options
 * type text, open the find and replace pane with Ctrl+H, set its fields and click its buttons. The
 * tests then check the text, selection and status lines it prints. Both tests go through
 * BasicDotNetControlsExampleTests.Run and read only its exit code and output.
 */
using torneTec.Tests.PropertyViewsAndControls;
using Xunit;

namespace torneTec.Tests.ControlExamples
{
    /// <summary>Part 016's find and replace, from the tree example's tab Text as a user runs it.</summary>
    public class ExtendedRichTextBoxFindReplaceTests
    {
        [Fact]
        public void Replace_TheNextFindLandsOnTheNextOccurrence()
        {
            var r = BasicDotNetControlsExampleTests.Run("--tab", "Text", "--text", "Parcel sorter sorter sorter", "--text-key", "Ctrl+H",
                "--find-set", "find=sorter", "--find-set", "replace=packer", "--find-click", "Find", "--find-click", "Replace");
            Assert.Equal(0, r.exitCode);
            // Find selects the first 'sorter' at index 7. Replace writes 'packer', also 6 long,
            // there, and the next find lands at 7 + 6 + 1 = 14, printed as start 14, length 6.
            Assert.Contains("Text: Parcel packer sorter sorter | selected 14,6 'sorter'", r.output);
        }

        [Fact]
        public void RegexReplaceAll_ReplacesEachMatchFromTheFirst_AnInvalidPatternIsShownAsByFind()
        {
            var r = BasicDotNetControlsExampleTests.Run("--tab", "Text", "--text", "12 cats, 345 dogs, 6789 cows", "--text-key", "Ctrl+H",
                "--find-set", "regex=true", "--find-set", "find=[0-9]+", "--find-set", "replace=N", "--find-click", "Replace all",
                "--find-set", "find=[0-9", "--find-click", "Replace all");
            Assert.Equal(0, r.exitCode);
            // [0-9]+ matches 12, 345 and 6789, so three replacements are reported.
            Assert.Contains("status: 3 occurrences replaced", r.output);
            Assert.Contains("Text: N cats, N dogs, N cows |", r.output);
            // The invalid pattern is flagged on the search box and nothing is replaced.
            Assert.Contains("error: parsing \"[0-9\" - Unterminated [] set.", r.output);
            // No message box is printed, so the regex parse error reaches the output only through
            // the search box.
            Assert.DoesNotContain("Message box:", r.output);
        }
    }
}
