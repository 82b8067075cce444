/*
 * Runs the basic controls example once with a chain of Text-tab steps that each load new text, set
 * find options and click Replace all or Find, then checks that the reported counts and texts
 * appear in order.
 */
using torneTec.Tests.PropertyViewsAndControls;
using Xunit;

namespace torneTec.Tests.RichTextReplaceAll
{
    /// <summary>Part 016's Replace all and Find next, from the tree example's tab Text as a user runs them.</summary>
    public class ExtendedRichTextBoxReplaceAllTests
    {
        [Fact]
        public void ReplaceAll_EndsAndKeepsTheCaseOption_FindNextUpFindsTheAdjoiningHit()
        {
            // Find options persist between steps: the regex step reuses replace=oo, case left off
            // lets "cat" match all three spellings, case=true in the fifth step spares "Cat", and
            // up=true, set again in the fifth step, makes the last Find from the caret at 7 select
            // the hit at 2 and Find next the adjoining one at 0.
            var r = BasicDotNetControlsExampleTests.Run("--tab", "Text", "--text", "cat dog cow", "--text-select", "0,0", "--text-key", "Ctrl+H",
                "--find-set", "find=o", "--find-set", "replace=oo", "--find-click", "Replace all",
                "--text", "dog cow", "--text-select", "0,0", "--find-set", "regex=true", "--find-set", "find=o+", "--find-click", "Replace all",
                "--text", "cat 12 dog 345", "--text-select", "14,0", "--find-set", "up=true", "--find-set", "find=[0-9]+", "--find-set", "replace=N", "--find-click", "Replace all",
                "--text", "cat Cat CAT", "--text-select", "0,0", "--find-set", "up=false", "--find-set", "find=cat", "--find-set", "replace=dog", "--find-click", "Replace all",
                "--text", "cat Cat", "--text-select", "7,0", "--find-set", "up=true", "--find-set", "case=true", "--find-click", "Replace all",
                "--text", "abab xy", "--text-select", "7,0", "--find-set", "regex=false", "--find-set", "find=ab", "--find-set", "replace=Z", "--find-click", "Replace all",
                "--text", "abab xy", "--text-select", "7,0", "--find-click", "Find", "--find-click", "Find next");
            Assert.Equal(0, r.exitCode);
            int at = 0;
            foreach (string s in new[] { "2 occurrences replaced", "Text: cat doog coow |", "2 occurrences replaced", "Text: doog coow |",
                "2 occurrences replaced", "Text: cat N dog N |", "3 occurrences replaced", "Text: dog dog dog |", "1 occurrence replaced", "Text: dog Cat |",
                "2 occurrences replaced", "Text: ZZ xy |", "selected 2,2 'ab'", "Text: abab xy | selected 0,2 'ab'" })
            {
                // Each text is searched from where the previous one was found, so they must appear
                // in this order.
                at = r.output.IndexOf(s, at);
                Assert.True(at >= 0, "not found in order: " + s + "\n" + r.output);
            }
        }
    }
}
