/*
 * Runs the Handler's resolving steps in this process on the sample mapping file, without starting
 * any program. Resolve reads the given mapping files through a fake path manager and parses the
 * address into a Command. It then resolves that Command against the mappings and applies the error
 * resolver last, so the tests see the error flags and the redirected error topics. Request
 * serializes the finished Command and reads the XML back as a HelpRequest, so assertions check
 * what the viewer would receive. The malformed-address and sender tests use only ProtocolParser.
 */
using System.Collections.Generic;
using System.IO;
using torneTec.Common.Help;
using torneTec.Common.Help.HelpAbsLayerHandler;
using torneTec.Common.Help.HelpAbsLayerHelper;
using torneTec.Common.Help.HelpAbsLayerHelper.Interfaces;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
using Xunit;

namespace torneTec.Tests.HelpDeskChain
{
    /// <summary>
    /// The Handler's way from a request address to the help request for the viewer: parser,
    /// mapping resolver, error resolver and serializer, as HandlerController joins them.
    /// </summary>
    public class HandlerResolvingTests
    {
        /// <summary>
        /// One logger shared by every helper and test in the class.
        /// </summary>
        private static readonly ILogger Logger = new FileLogger("HELP_TEST_NO_LOG", false);

        /// <summary>
        /// A path manager that reports itself initialized and carries only the mapping file list.
        /// Every other path is null and the installation list is empty, so the reader sees exactly
        /// the files a test passes in.
        /// </summary>
        private sealed class MappingPaths : IPathManager
        {
            public MappingPaths(params string[] mappings)
            {
                // The files keep the order they are given in, so Resolve(uri, Sample, bad) gives
                // the reader the sample first and the broken file second.
                this.HelpMappingPaths = mappings;
            }

            public bool Initialized => true;
            public string PathToHelpAbsLayerDirectory => null;
            public string PathToReceiver => null;
            public string PathToHandler => null;
            public string PathToViewer => null;
            public IList<string> HelpInstallationPaths => new List<string>();
            public IList<string> HelpMappingPaths { get; }

            public void Initialize()
            {
            }
        }

        /// <summary>
        /// The order of steps matters: the reader must have read its files before the mapping
        /// resolver uses it. The error resolver works on the Command that the mapping resolver has
        /// filled.
        /// </summary>
        private static Command Resolve(string uri, params string[] mappings)
        {
            var reader = new HelpMappingReader(Logger, new MappingPaths(mappings));
            reader.Read();
            var command = new Command();
            // Asserting the parse here makes a resolving test fail at the address, not at a later,
            // unrelated assertion.
            Assert.True(new ProtocolParser(Logger).Parse(uri, command));
            new HelpMappingResolver(Logger, reader).ResolveCommand(command);
            new HelpMappingErrorResolver(Logger, command).Resolve();
            return command;
        }

        /// <summary>
        /// Round-trips through XmlSerializer, so a property the serializer drops or renames would
        /// fail the test even if the Command held the right value.
        /// </summary>
        private static HelpRequest Request(Command command)
        {
            string xml = new HelpRequestXmlSerializer(Logger).CreateSerializedXmlHelpRequest(command);
            return (HelpRequest)new System.Xml.Serialization.XmlSerializer(typeof(HelpRequest)).Deserialize(new StringReader(xml));
        }

        /// <summary>
        /// The sample mapping is copied next to the test assembly, under HelpDeskChain/Data.
        /// </summary>
        private static string Sample => Path.Combine(HelpLayout.Data, "HelpDeskMapping.hmap");

        [Fact]
        public void SearchAndClose_BecomeChmSearchAndCloseRequests()
        {
            // FirmwareManager 3.2 maps to a CHM help set: the search text passes through
            // unchanged, and the file path comes from the mapping.
            HelpRequest search = Request(Resolve("dshelpdesk://me@host/Search?Caller=FirmwareManager&ProductVersionMajor=3&ProductVersionMinor=2&Domain=FirmwareManager&SearchText=flash", Sample));
            Assert.Equal(HelpRequest.CommandNames.Search, search.CommandName);
            Assert.Equal(Enums.InternalHelpDeskType.CHM, search.InternalHelpDeskType);
            Assert.Equal("flash", search.SearchText);
            Assert.EndsWith("FirmwareManager.chm", search.FilePath);

            // A Close address with no Domain must still become a CloseDocument request.
            HelpRequest close = Request(Resolve("dshelpdesk://me@host/Close?Caller=FirmwareManager&ProductVersionMajor=3&ProductVersionMinor=2", Sample));
            Assert.Equal(HelpRequest.CommandNames.CloseDocument, close.CommandName);
        }

        [Fact]
        public void UnknownProductVersionOrTopic_EndInTheErrorTopics()
        {
            // The caller is not in the mapping, so the error resolver sets ErrorProductFound and
            // points the command at the torneTecHelpMessages help set and its fixed error topic.
            Command product = Resolve("dshelpdesk://me@host/Open?Caller=Unknown&ProductVersionMajor=1&ProductVersionMinor=0&Domain=X", Sample);
            Assert.True(product.ErrorProductFound);
            Assert.Equal("torneTecHelpMessages", product.HelpsetId);
            Assert.Equal("Topic_6a598d35-541f-40a3-bf1c-fba77760fb0d_--_", product.ExternalId);

            // ControlDesk is mapped, but version 9.9 is not, which gives the version error topic.
            Command version = Resolve("dshelpdesk://me@host/Open?Caller=ControlDesk&ProductVersionMajor=9&ProductVersionMinor=9&Domain=ControlDesk", Sample);
            Assert.True(version.ErrorVersionNotFound);
            Assert.Equal("Topic_ae4d10a7-81b7-4fa8-aa4b-26b731590554_--_", version.ExternalId);

            // ControlDesk 7.1 and its domain are mapped, but Context 999 is not, which gives the
            // software-id error topic.
            Command topic = Resolve("dshelpdesk://me@host/Open?Caller=ControlDesk&ProductVersionMajor=7&ProductVersionMinor=1&Domain=ControlDesk&Context=999", Sample);
            Assert.True(topic.ErrorSoftwareIdNotFound);
            Assert.Equal("Topic_98554c0a-f76a-4465-bbec-fe123cc8ae58_--_", topic.ExternalId);

            // For an unknown domain, the test expects the help file to fall back to the Online
            // help desk CHM in the data folder, not an error topic id.
            Command domain = Resolve("dshelpdesk://me@host/Open?Caller=FirmwareManager&ProductVersionMajor=3&ProductVersionMinor=2&Domain=Nope", Sample);
            Assert.True(domain.ErrorDomainNotFound);
            Assert.Equal(Path.Combine(HelpLayout.Data, "Online", "torneTecHelpDesk.chm"), domain.HelpFilePath);
        }

        [Fact]
        public void MalformedMappingFile_TheOtherMappingsStillResolve()
        {
            // The temp file holds XML that never closes its elements, so reading it must fail.
            string bad = Path.GetTempFileName();
            File.WriteAllText(bad, "<HelpDeskMapping><unclosed>");
            try
            {
                // Context 100 still resolves to fm_update.htm from the sample file listed before
                // the broken one.
                Command command = Resolve("dshelpdesk://me@host/Open?Caller=FirmwareManager&ProductVersionMajor=3&ProductVersionMinor=2&Domain=FirmwareManager&Context=100", Sample, bad);
                Assert.False(command.ErrorProductFound);
                Assert.Equal("fm_update.htm", command.HelpDocId);
            }
            finally
            {
                // Deleted in finally so a failed assertion leaves no temp file behind.
                File.Delete(bad);
            }
        }

        [Fact]
        public void MalformedAddress_IsNotParsed()
        {
            // Parse reports failure through its return value instead of throwing.
            Assert.False(new ProtocolParser(Logger).Parse("not a help address", new Command()));
        }

        [Fact]
        public void SenderAddress_ParsesBackToTheSameRequest()
        {
            // The product name contains a space, which the built address must encode and the
            // parser must decode again.
            var sender = new HelpDeskSender(Logger, null, "Firmware Manager", 3, 2, "host", "me");
            var command = new Command();
            // BuildUri takes name/value pairs. "Flash & Boot" holds both a space and an ampersand,
            // which would otherwise split the query, and "false" must come back as the boolean
            // ShowNavigator.
            Assert.True(new ProtocolParser(Logger).Parse(sender.BuildUri(CommandNames.Open, ParameterNames.Domain, "Flash & Boot", ParameterNames.Context, "100", ParameterNames.ShowNavigator, "false"), command));
            Assert.Equal(CommandType.Open, command.CommandType);
            Assert.Equal("Firmware Manager", command.ProductUniqueId);
            Assert.Equal("3", command.ProductVersionMajor);
            Assert.Equal("2", command.ProductVersionMinor);
            Assert.Equal("Flash & Boot", command.Domain);
            Assert.Equal("100", command.Context);
            Assert.False(command.ShowNavigator);
            // The user part of the address ("me") becomes AccessIdentifier, and the host part
            // becomes Server.
            Assert.Equal("me", command.AccessIdentifier);
            Assert.Equal("host", command.Server);
        }
    }
}
