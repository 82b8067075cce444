/*
 * Runs whole requests across separate Mono processes on a HelpLayout temp installation, and judges
 * the outcome only by exit codes and by lines the programs write to their logs. The factory tests
 * instead call HelpDeskFactory in this process, which needs the layout's environment variables set
 * on this process for the duration of the call. Disposing each layout ends the processes named in
 * its signal files and deletes its folder.
 */
using System;
using System.Diagnostics;
using torneTec.Common.Help;
using Xunit;

namespace torneTec.Tests.HelpDeskChain
{
    /// <summary>
    /// Whole help requests: Receiver, Handler and Viewer run as programs on a help installation in
    /// a temp folder, and their logs tell what they did.
    /// </summary>
    public class HelpChainTests
    {
        [Fact]
        public void Receiver_OpenRequest_ViewerOpensTheMappedChmTopic()
        {
            using (var layout = new HelpLayout())
            {
                using (Process receiver = layout.Start("HelpAbsLayerReceiver.exe", "dshelpdesk://me@localhost/Open?Caller=FirmwareManager&ProductVersionMajor=3&ProductVersionMinor=2&Domain=FirmwareManager&Context=100"))
                {
                    // Allows 60 s for the Receiver to hand the request on, then expects exit code
                    // 0.
                    Assert.True(receiver.WaitForExit(60000));
                    Assert.Equal(0, receiver.ExitCode);
                }

                // The Handler's log must show the document id that the mapping gives for Context
                // 100.
                Assert.True(layout.WaitForLog("handler", "HelpDocId: fm_update.htm"));
                // The viewer's log line joins the help set folder and the file name with a forward
                // slash.
                Assert.True(layout.WaitForLog("viewers", "Opening: '" + layout.HelpSet + "/FirmwareManager.chm'. With path, topic ID, nav=true."));

                // The same viewer takes the next request and opens a second help window.
                using (Process search = layout.Start("HelpAbsLayerReceiver.exe", "dshelpdesk://me@localhost/Search?Caller=FirmwareManager&ProductVersionMajor=3&ProductVersionMinor=2&Domain=FirmwareManager&SearchText=flash"))
                    Assert.True(search.WaitForExit(60000));
                // With times set to 2, the text must occur at least twice across the viewer logs:
                // once for the first open and once for the search.
                Assert.True(layout.WaitForLog("viewers", "Added opened CHM", 2));
            }
        }

        [Fact]
        public void Receiver_RequestLongerThanOneRead_ReachesTheViewer()
        {
            using (var layout = new HelpLayout())
            {
                // A search text of 5000 characters makes the request longer than one read. The
                // test passes only if the viewer still gets the whole request.
                using (Process search = layout.Start("HelpAbsLayerReceiver.exe", "dshelpdesk://me@localhost/Search?Caller=FirmwareManager&ProductVersionMajor=3&ProductVersionMinor=2&Domain=FirmwareManager&SearchText=" + new string('f', 5000)))
                    Assert.True(search.WaitForExit(60000));
                Assert.True(layout.WaitForLog("viewers", "Added opened CHM"));
            }
        }

        [Fact]
        public void Handler_WithoutMappingFile_ExitsWithItsCode()
        {
            // With false, the layout copies no mapping file, so the Handler finds none.
            using (var layout = new HelpLayout(false))
            using (Process handler = layout.Start("HelpAbsLayerHandler.exe", string.Empty))
            {
                Assert.True(handler.WaitForExit(60000));
                // Only the low byte of the code is compared, because a Unix process exit status
                // keeps just 8 bits.
                Assert.Equal(ExitCodes.ErrorMappingFileNotFound & 0xFF, handler.ExitCode);
            }
        }

        [Fact]
        public void HelpDeskFactory_Open_ReachesTheCobriliViewer()
        {
            using (var layout = new HelpLayout())
            {
                // Saves each variable's current value, which is null if it is unset, so the
                // finally block can restore it. Setting null removes a variable that did not exist
                // before.
                var saved = new System.Collections.Generic.Dictionary<string, string>();
                foreach (var variable in layout.Environment)
                {
                    saved[variable.Key] = Environment.GetEnvironmentVariable(variable.Key);
                    Environment.SetEnvironmentVariable(variable.Key, variable.Value);
                }

                try
                {
                    // ControlDesk 7.1 with domain ControlDesk and context 200 resolves, through
                    // the sample mapping, to a Cobrili help set and topic.
                    IHelpDesk helpDesk = HelpDeskFactory.CreateHelpDeskAccess("ControlDesk", 7, 1, "localhost", "me");
                    helpDesk.Open("ControlDesk", "200");
                }
                finally
                {
                    foreach (var variable in saved)
                        Environment.SetEnvironmentVariable(variable.Key, variable.Value);
                }

                Assert.True(layout.WaitForLog("viewers", "Helpset Id: ControlDeskGuide, External Id: Topic_cd_layouts"));
                Assert.True(layout.WaitForLog("viewers", "OpenWithParam3: success"));
            }
        }

        [Fact]
        public void HelpDeskFactory_WithoutHelpInstallation_Throws()
        {
            string saved = Environment.GetEnvironmentVariable("TORNETEC_COMMONAPPDATA");
            // A new folder named by a GUID does not exist, so the factory finds no installation
            // sets and must throw.
            Environment.SetEnvironmentVariable("TORNETEC_COMMONAPPDATA", System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            try
            {
                Assert.Throws<HelpDeskException>(() => HelpDeskFactory.CreateHelpDeskAccess("ControlDesk", 7, 1, "localhost", "me"));
            }
            finally
            {
                // Restored in finally so the following tests see the original variable again.
                Environment.SetEnvironmentVariable("TORNETEC_COMMONAPPDATA", saved);
            }
        }
    }
}
