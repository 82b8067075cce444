using Xunit;

namespace torneTec.Tests.ControlExamples
{
    /// <summary>057's spin cell (Count): a text that is no number stays in the editor, as the other editors keep a rejected value.</summary>
    public class TreeViewSpinCellTests
    {
        [Fact]
        public void TextThatIsNoNumber_StaysInTheEditor_NothingIsWritten()
        {
            var r = TreeViewExampleProcess.Run("--edit", "Depot/Pump@Count=abc", "--edit", "Depot/Pump@Count=8");
            Assert.Equal(0, r.exitCode);
            Assert.Contains("Rejected: abc (the editor keeps it)", r.output);
            Assert.DoesNotContain("Value could not be set", r.output);
            Assert.DoesNotContain("Count = abc", r.output);
            Assert.Contains("Set: Depot/Pump Count = 8", r.output);
        }
    }
}
