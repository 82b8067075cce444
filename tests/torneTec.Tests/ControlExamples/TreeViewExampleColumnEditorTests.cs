using System.Linq;
using Xunit;

namespace torneTec.Tests.ControlExamples
{
    /// <summary>The example's Columns tab at its default window size: the sequence editor's selected list has a height to show its items.</summary>
    public class TreeViewExampleColumnEditorTests
    {
        [Fact]
        public void SelectedList_HasHeightAtTheDefaultWindowSize()
        {
            var r = TreeViewExampleProcess.Run("--tab", "Columns", "--columns", "refresh");
            Assert.Equal(0, r.exitCode);
            var line = r.output.Split('\n').Last(l => l.StartsWith("Column editor: "));
            Assert.Contains("| selected Name, Count, Weight, Active, Color, Tags, Comment, Id (heights ", line);
            int selected = int.Parse(line.Split(',').Last().Trim(' ', ')'));
            Assert.True(selected >= 40, line);
        }
    }
}
