/*
 * Drives the message dispatcher in-process against simulated hardware. SmartHardware.Create writes
 * the hardware file and points the process variable at it. SimulatedHardware.Update then edits
 * that file to load and start an application on the first unit. A sink registered with the static
 * MessageDispatcher records what each CollectPlatformMessages call delivers. The "Data kernels"
 * collection keeps this test from running alongside others that share the process variable and the
 * kernel classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Foundation.MessageHandling;
using torneTec.PlatformManagement.MessageHandling;
using torneTec.Simulation;
using Xunit;

namespace torneTec.Tests.SmartPlatforms
{
    /// <summary>012's SmartMessageAdaptor: a started application's messages and an unplugged unit reach the dispatcher's sinks.</summary>
    [Collection("Data kernels")]
    public class SmartMessageAdaptorTests
    {
        /// <summary>
        /// Keeps every delivered message in arrival order and drops errors, so assertions can count
        /// messages and read the last one.
        /// </summary>
        private class Sink : IPlatformMessageSink
        {
            public readonly List<IPlatformMessage> Messages = new List<IPlatformMessage>();

            public void ProcessErrors(IEnumerable<object> errors) { }

            public void ProcessMessages(IEnumerable<IPlatformMessage> messages) => Messages.AddRange(messages);
        }

        /// <summary>
        /// Only the connection address differs between subscriptions, and the name "sx" is what the
        /// delivered message must carry back.
        /// </summary>
        private static MessagePlatformInfo Info(string ip) =>
            new MessagePlatformInfo { Family = PlatformFamily.SmartPlatform, ConnectionInfo = ip, InterfaceTypeInfo = "net", MessageAlias = "sx", PlatformName = "sx", PlatformType = "SCALEXIO" };

        [Fact]
        public void ApplicationMessagesAndTheUnpluggedUnitReachTheSink()
        {
            // Must run before Update, because Create sets the environment variable that names the
            // file Update edits.
            string folder = SmartHardware.Create();
            SimulatedHardware.Update(d =>
            {
                var unit = SmartDevices.Units(d).First();
                // The test expects Load to return null for this application file, which has one
                // Error message with no delay.
                Assert.Null(SmartDevices.Load(unit, System.IO.Path.Combine(folder, "sx1.rta"), false));
                SmartDevices.SetRunning(unit, true);
            });
            var sink = new Sink();
            MessageDispatcher.AddMessageSink(sink);
            try
            {
                Assert.NotEqual(MessageDispatcherReturnCode.OK, MessageDispatcher.SubscribePlatform(Info("10.2.0.9"), out Guid none).ReturnCode);
                Assert.Equal(MessageDispatcherReturnCode.OK, MessageDispatcher.SubscribePlatform(Info("10.2.0.1"), out Guid id).ReturnCode);
                // Collecting twice still yields a single message, so the "Overrun" message is
                // delivered once and not again on the next poll.
                MessageDispatcher.CollectPlatformMessages();
                MessageDispatcher.CollectPlatformMessages();
                var message = Assert.Single(sink.Messages);
                Assert.Equal("Overrun", message.MessageText);
                Assert.Equal(MessageErrorClass.Error, message.ErrorClass);
                Assert.Equal("sx", message.PlatformInfo.PlatformName);

                // Removes the first board, which is the unit at the subscribed address 10.2.0.1.
                // The next collection reports it as unplugged.
                SimulatedHardware.Update(d => d.Root.Elements("Board").First().Remove());
                MessageDispatcher.CollectPlatformMessages();
                Assert.Contains("unplugged", sink.Messages.Last().MessageText);
                Assert.Equal(MessageDispatcherReturnCode.OK, MessageDispatcher.UnsubscribePlatform(id).ReturnCode);
            }
            finally
            {
                // The dispatcher is static, so a sink left registered would keep receiving
                // messages from later tests.
                MessageDispatcher.RemoveMessageSink(sink);
            }
        }
    }
}
