/*
 * Checks that PortFileReader falls back to the default Receiver-to-Handler port when no Handler
 * has written a port file.
 */
using torneTec.Common.Help.HelpAbsLayerHelper.Communication;
using torneTec.Common.Help.HelpAbsLayerHelper.Communication.Port;
using torneTec.Common.Help.HelpAbsLayerHelper.Communication.Synchronization;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
using Xunit;

namespace torneTec.Tests.HelpDeskChain
{
    /// <summary>
    /// How the Receiver finds the Handler's port.
    /// </summary>
    public class PortFileTests
    {
        [Fact]
        public void NoHandlerPortFile_GivesTheDefaultPort()
        {
            var logger = new FileLogger("HELP_TEST_NO_LOG", false);
            // Resets the port-written signal and deletes the port file first, so nothing left by
            // another run gives the reader a different port.
            new SignalWriter(logger, CommunicationSettings.EventGuidPortFileWritten).Reset();
            new PortFileWriter(logger).DeletePortFile();

            Assert.Equal(CommunicationSettings.DefaultPortNumberReceiverToHandler, new PortFileReader(logger).Read());
        }
    }
}
