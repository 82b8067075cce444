using System;
using System.IO;
using Xunit;
using torneTec.Tests.PlatformNavigator;

namespace torneTec.Tests.GuiExamples
{
    /// <summary>Part 027's context menu from the example host: a click runs an enabled top-level item, also with the default entry first.</summary>
    public class PlatformNavigatorContextMenuTests
    {
        [Fact]
        public void WithTheDefaultEntryFirst_TopLevelItemsRun()
        {
            // The default node's "Properties" is the menu's first entry: as default it comes first with its separator.
            var r = PlatformNavigatorHostTests.Run(PlatformNavigatorHostTests.platforms, "select Board_1", "default Properties", "click Load application", "click Properties");
            Assert.Contains("Menu: Load application on Board_1", r.output);
            Assert.Contains("Menu: Properties on", r.output);
        }

        [Fact]
        public void ADisabledItem_DoesNothing()
        {
            string file = Path.Combine(Path.GetTempPath(), "G8Platforms" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file, "<Platforms><Platform Name='RackA' Type='Platform' HardwareType='MpSystem'><Menu Text='Erase' Enabled='false'/><Menu Text='Flash'/></Platform></Platforms>");
            try
            {
                var r = PlatformNavigatorHostTests.Run(file, "select RackA", "click Erase", "click Flash");
                Assert.DoesNotContain("Menu: Erase", r.output);
                Assert.Contains("Menu: Flash on RackA", r.output);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
