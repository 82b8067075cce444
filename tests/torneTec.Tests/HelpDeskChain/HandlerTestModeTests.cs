/*
 * Parses a search address into a Command, shows TestModeDialog for that Command, and reads four of
 * its labels by control name to check the product, major version, command type and domain.
 */
using torneTec.Common.Help;
using torneTec.Common.Help.HelpAbsLayerHandler;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
using Xunit;

namespace torneTec.Tests.HelpDeskChain
{
    public class HandlerTestModeTests
    {
        [Fact]
        public void TestModeDialog_ShowsTheParsedCommand()
        {
            var logger = new FileLogger("HELP_TEST_NO_LOG", false);
            var command = new Command();
            Assert.True(new ProtocolParser(logger).Parse("dshelpdesk://me@host/Search?Caller=FirmwareManager&ProductVersionMajor=3&ProductVersionMinor=2&Domain=Flash", command));

            // The using block disposes the form even when an assertion fails before Close.
            using (var dialog = new TestModeDialog(logger, command))
            {
                dialog.Show();
                // Find with true also searches nested containers, and [0] takes the first label of
                // that name.
                Assert.Equal("FirmwareManager", dialog.Controls.Find("lblValueProduct", true)[0].Text);
                Assert.Equal("3", dialog.Controls.Find("lblValueProductMajorVersion", true)[0].Text);
                Assert.Equal("Search", dialog.Controls.Find("lblValueCommandType", true)[0].Text);
                Assert.Equal("Flash", dialog.Controls.Find("lblValueDomain", true)[0].Text);
                dialog.Close();
            }
        }
    }
}
