/*
 * Runs the platform navigator host with three select commands on the sample platforms. It checks
 * that each SelectionChanged line names the previously selected node before the arrow.
 */
using Xunit;
using torneTec.Tests.PlatformNavigator;

namespace torneTec.Tests.ControlExamples
{
    /// <summary>Part 027 from the example host: SelectNode reports the node selected before it.</summary>
    public class PlatformNavigatorSelectNodeTests
    {
        [Fact]
        public void SelectNode_SelectionChangedNamesThePreviousNode()
        {
            var r = PlatformNavigatorHostTests.Run(PlatformNavigatorHostTests.platforms, "select Board_1", "select Board_2", "select Board_1");
            // Before the first select nothing is selected, printed as (none).
            Assert.Contains("SelectionChanged: (none) -> Board_1", r.output);
            Assert.Contains("SelectionChanged: Board_1 -> Board_2", r.output);
            Assert.Contains("SelectionChanged: Board_2 -> Board_1", r.output);
        }
    }
}
