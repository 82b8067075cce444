/*
 * Runs ProtocolRegistrator twice with one fake path manager: first with an install argument, then
 * with a silent uninstall. After each run it reads HKEY_CLASSES_ROOT for the DSHelpDesk keys that
 * send help addresses to the Receiver.
 */
using Microsoft.Win32;
using torneTec.Common.Help.HelpAbsLayerHelper.Interfaces;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
using torneTec.Common.Help.HelpAbsLayerReceiver;
using Xunit;

namespace torneTec.Tests.HelpDeskChain
{
    public class ReceiverRegistrationTests
    {
        /// <summary>
        /// Only the directory and the Receiver path are set, and these are the values the
        /// registration writes into the command key.
        /// </summary>
        private sealed class ReceiverPath : IPathManager
        {
            public bool Initialized => true;
            public string PathToHelpAbsLayerDirectory => "/opt/help/bin";
            public string PathToReceiver => "/opt/help/bin/HelpAbsLayerReceiver.exe";
            public string PathToHandler => null;
            public string PathToViewer => null;
            public System.Collections.Generic.IList<string> HelpInstallationPaths => null;
            public System.Collections.Generic.IList<string> HelpMappingPaths => null;

            public void Initialize()
            {
            }
        }

        [Fact]
        public void InstallAndUninstall_WriteAndDeleteTheProtocolKeys()
        {
            var registrator = new ProtocolRegistrator(new FileLogger("HELP_TEST_NO_LOG", false), new ReceiverPath());

            // The same registrator is reused, so its arguments must be set before each Process
            // call.
            registrator.CommandLineArguments = new[] { "-Install" };
            registrator.Process();
            Assert.True(registrator.ProcessingSuccess);
            using (RegistryKey protocol = Registry.ClassesRoot.OpenSubKey("DSHelpDesk"))
            using (RegistryKey command = Registry.ClassesRoot.OpenSubKey(@"DSHelpDesk\shell\open\command"))
            {
                Assert.Equal("URL:DSHelpDesk Protocol", protocol.GetValue(string.Empty));
                // An empty "URL Protocol" value is the Windows marker that makes the key a URL
                // scheme handler.
                Assert.Equal(string.Empty, protocol.GetValue("URL Protocol"));
                // The quoted Receiver path is followed by %1, which the shell replaces with the
                // clicked address.
                Assert.Equal("\"/opt/help/bin/HelpAbsLayerReceiver.exe\" %1", command.GetValue(string.Empty));
            }

            registrator.CommandLineArguments = new[] { "-silentuninstall" };
            registrator.Process();
            Assert.True(registrator.ProcessingSuccess);
            // The uninstall removes the whole DSHelpDesk key, not just its values.
            Assert.Null(Registry.ClassesRoot.OpenSubKey("DSHelpDesk"));
        }
    }
}
