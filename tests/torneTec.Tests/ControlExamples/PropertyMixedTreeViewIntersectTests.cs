/*
 * Writes a small tree with two roots of different kinds to a temporary file and runs the tree
 * example on it. One node is selected and the Mixed tab is printed. The file is deleted in
 * finally, even when an assertion fails.
 */
using System.IO;
using Xunit;

namespace torneTec.Tests.ControlExamples
{
    /// <summary>Part 034's old mixed view in Intersect, from the tree example's tab Mixed.</summary>
    public class PropertyMixedTreeViewIntersectTests
    {
        [Fact]
        public void Intersect_OneSelectedNode_RootsOfOtherKindsStayApart()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<Tree><Site name=\"Harbor\" id=\"1\"><Hall name=\"Hall\" id=\"2\"/></Site>"
                + "<Yard name=\"Depot\" id=\"3\"><Pump name=\"Pump\" count=\"7\" id=\"4\"/></Yard></Tree>");
            try
            {
                var r = TreeGrid.TreeViewExampleTests.Run(file, "--select", "Depot/Pump", "--tab", "Mixed", "--print-mixed");
                Assert.Equal(0, r.exitCode);
                // Carriage returns are removed so the expected text can use plain \n line ends.
                string output = r.output.Replace("\r", "");
                // Each row ends with a tab and children are indented two spaces. Both roots keep
                // their own subtrees even though only Depot/Pump is selected.
                Assert.Contains("Mixed: Harbor\t\nMixed:   Hall\t\nMixed: Depot\t\nMixed:   Pump\t\n", output);
                Assert.DoesNotContain("instances of type", output);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
