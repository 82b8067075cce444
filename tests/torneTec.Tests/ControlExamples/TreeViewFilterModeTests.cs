using Xunit;

namespace torneTec.Tests.ControlExamples
{
    /// <summary>057's filter modes: a child that a filter hid under an expanded parent shows when the mode Maximal shows it.</summary>
    public class TreeViewFilterModeTests
    {
        [Fact]
        public void SwitchToMaximal_ShowsTheChildrenOfAnExpandedMatch()
        {
            var r = TreeViewExampleProcess.Run("--filter", "Name=Hall 1", "--expand", "Harbor/Hall 1", "--print-rows", "--filter-mode", "Maximal", "--print-rows");
            Assert.Equal(0, r.exitCode);
            var blocks = TreeViewExampleProcess.RowBlocks(r.output);
            Assert.Equal(new[] { "Harbor", "Hall 1" }, blocks[0]);
            Assert.Equal(new[] { "Harbor", "Hall 1", "Crane", "Lift" }, blocks[1]);
        }
    }
}
