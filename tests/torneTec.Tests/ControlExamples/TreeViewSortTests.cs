using Xunit;

namespace torneTec.Tests.ControlExamples
{
    /// <summary>057's sort by a column of a typed editor (Count, a spin cell) orders by the numbers, not their texts.</summary>
    public class TreeViewSortTests
    {
        [Fact]
        public void CountAscending_SortsByTheNumbers()
        {
            var r = TreeViewExampleProcess.Run("--expand", "Harbor/Hall 1", "--header-menu", "Count:Sort Ascending", "--print-rows");
            Assert.Equal(0, r.exitCode);
            Assert.Equal(new[] { "Depot", "Pump", "Meter", "Harbor", "Hall 2", "Hall 1", "Crane", "Lift" }, TreeViewExampleProcess.RowBlocks(r.output)[0]);
        }
    }
}
