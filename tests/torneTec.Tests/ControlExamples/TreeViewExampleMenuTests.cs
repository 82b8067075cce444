using System.IO;
using Xunit;

namespace torneTec.Tests.ControlExamples
{
    /// <summary>The example's "--menu" reaches an item of a submenu that is filled when it opens (057's Filter Mode menu of the script).</summary>
    public class TreeViewExampleMenuTests
    {
        [Fact]
        public void MenuAction_FilterModeMaximal_FromTheScriptsSubmenu()
        {
            string script = Path.GetTempFileName();
            File.WriteAllText(script, "<Script><TreeViewChangeColumnFilters IncludeSwitchFilterModeMenu='true'/></Script>");
            try
            {
                var r = TreeViewExampleProcess.Run("--script", script, "--filter", "Name=Harbor", "--print-rows", "--menu", "Harbor@Name:Filter Mode/Maximal", "--print-rows");
                Assert.True(r.exitCode == 0, r.error);
                Assert.Contains("Menu: Filter Mode/Maximal", r.output);
                var blocks = TreeViewExampleProcess.RowBlocks(r.output);
                Assert.Equal(new[] { "Harbor" }, blocks[0]);
                Assert.Equal(new[] { "Harbor", "Hall 1", "Hall 2" }, blocks[1]);
            }
            finally
            {
                File.Delete(script);
            }
        }
    }
}
