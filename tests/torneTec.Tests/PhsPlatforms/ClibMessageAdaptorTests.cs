/*
 * Subscribes two simulated boards with the message dispatcher and gathers what it delivers into a
 * sink: a networked DS1401 running an application, and a bus DS1005 marked unplugged. The test
 * polls until messages and an error arrive, then checks which messages came through and how often.
 * It next adds a stored message to the board's message module and checks that only that message
 * arrives on later polls. The dispatcher is reached through static calls, so the subscriptions and
 * the sink are removed in finally even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Foundation.MessageHandling;
using torneTec.PlatformManagement.MessageHandling;
using torneTec.Simulation;
using Xunit;

namespace torneTec.Tests.PhsPlatforms
{
    /// <summary>
    /// 012's Clib adaptor, as a platform subscribes its board with the dispatcher: it polls the
    /// message modules of the simulated boards and hands new messages on, once each.
    /// </summary>
    [Collection("Data kernels")]
    public class ClibMessageAdaptorTests
    {
        internal class Sink : IPlatformMessageSink
        {
            public readonly List<IPlatformMessage> Messages = new List<IPlatformMessage>();

            public readonly List<object> Errors = new List<object>();

            public void ProcessErrors(IEnumerable<object> errors) => Errors.AddRange(errors);

            /// <summary>
            /// Only messages of the Clib platform family are kept, so any other family's messages
            /// reaching the same sink leave the counted list untouched.
            /// </summary>
            public void ProcessMessages(IEnumerable<IPlatformMessage> messages) => Messages.AddRange(messages.Where(m => m.PlatformInfo.Family == MessagePlatformInfo.ClibPlatformInfo));
        }

        /// <summary>
        /// Registers one board as a Clib platform under its name, with the board index as
        /// connection info, and returns the id that unsubscribing needs. A return code other than
        /// OK fails the test at once.
        /// </summary>
        internal static Guid Subscribe(string name, string type, string interfaceType, int boardIndex)
        {
            var result = MessageDispatcher.SubscribePlatform(new MessagePlatformInfo { Family = MessagePlatformInfo.ClibPlatformInfo, ConnectionInfo = boardIndex.ToString(), InterfaceTypeInfo = interfaceType, MessageAlias = name, PlatformName = name, PlatformType = type }, out Guid id);
            Assert.Equal(MessageDispatcherReturnCode.OK, result.ReturnCode);
            return id;
        }

        internal static void CollectUntil(Sink sink, Func<bool> done)
        {
            // Polls at most 200 times with 100 ms pauses, about 20 seconds in all, and stops as
            // soon as done holds. It returns without failing, so the assertions after it report a
            // timeout.
            for (var i = 0; i < 200 && !done(); i++)
            {
                Thread.Sleep(100);
                MessageDispatcher.CollectPlatformMessages();
            }
        }

        [Fact]
        public void RunningApplicationsMessagesReachTheSinkOnceAndAnUnpluggedBoardIsUnreachable()
        {
            var file = Path.Combine(Path.GetTempPath(), "PhsPlatformsClib" + Guid.NewGuid().ToString("N"), "SimulatedHardware.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            new XElement("SimulatedHardware",
                new XElement("Board", new XAttribute("Type", "DS1401"), new XAttribute("Name", "mabx"), new XAttribute("Address", "127.0.0.1"), new XAttribute("BootState", "GoldenCode"),
                    new XElement("Application", new XAttribute("Name", "app"), new XAttribute("State", "Running"), new XAttribute("Started", DateTime.UtcNow.ToString("o")),
                        new XElement("Message", new XAttribute("Severity", 3), new XAttribute("AfterSeconds", 0), "overrun"),
                        new XElement("Message", new XAttribute("Severity", 2), new XAttribute("AfterSeconds", 3600), "later"))),
                new XElement("Board", new XAttribute("Type", "DS1005"), new XAttribute("Name", "ds1005"), new XAttribute("BusIndex", "0"), new XAttribute("Plugged", "false"))).Save(file);
            Environment.SetEnvironmentVariable("TORNETEC_SIMULATED_HARDWARE", file);
            var sink = new Sink();
            MessageDispatcher.AddMessageSink(sink);
            var mabx = Subscribe("mabx", "DS1401", "net", 0);
            var ds1005 = Subscribe("ds1005", "DS1005", "bus", 0);
            try
            {
                // The wait ends when at least two Clib messages (the overrun and the golden code
                // notice) have arrived and the unplugged DS1005 has produced an error.
                CollectUntil(sink, () => sink.Messages.Count >= 2 && sink.Errors.Count > 0);
                Assert.Contains(sink.Messages, m => m.MessageText == "overrun" && m.ErrorClass == MessageErrorClass.ConnectorError && m.PlatformInfo.PlatformName == "mabx");
                Assert.Single(sink.Messages, m => m.MessageText.Contains("golden code"));
                // The later message is due 3600 seconds after the start, so it must not arrive
                // during these few seconds of polling.
                Assert.DoesNotContain(sink.Messages, m => m.MessageText == "later");
                Assert.Contains("Platform ds1005 is unreachable", sink.Errors);

                SimulatedHardware.Update(d => d.Root.Element("Board").Add(new XElement("MessageModule", new XElement("Message", new XAttribute("Severity", 0), new XAttribute("Time", DateTime.UtcNow.ToString("o")), "stored"))));
                sink.Messages.Clear();
                CollectUntil(sink, () => sink.Messages.Any(m => m.MessageText == "stored"));
                // Once stored has arrived, a further wait and poll must bring nothing new, which
                // shows that each message is handed on once and earlier ones are not repeated.
                Thread.Sleep(3000);
                MessageDispatcher.CollectPlatformMessages();
                Assert.Equal(new[] { "stored" }, sink.Messages.Select(m => m.MessageText));
                Assert.Equal(MessageDisplayMode.Store, sink.Messages[0].DisplayMode);
            }
            finally
            {
                MessageDispatcher.UnsubscribePlatform(mabx);
                MessageDispatcher.UnsubscribePlatform(ds1005);
                MessageDispatcher.RemoveMessageSink(sink);
            }
        }
    }
}
