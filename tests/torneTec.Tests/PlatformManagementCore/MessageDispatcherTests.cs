/*
 * Tests the static MessageDispatcher against TestMessageAdaptor, which its decorator registers for
 * family 100. A subscription calls the adaptor's SubscribePlatformInternal. The object it returns
 * is kept with the platform info and later handed to collection and to
 * UnsubscribePlatformInternal. CollectPlatformMessages passes the adaptor's messages and errors to
 * every added sink. The dispatcher's state is static, so each test removes its sink and
 * unsubscribes what it subscribed. The xUnit collection keeps these tests from running in parallel
 * with others in "Data kernels".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Foundation.MessageHandling;
using torneTec.PlatformManagement.MessageHandling;
using Xunit;

namespace torneTec.Tests.PlatformManagementCore
{
    /// <summary>
    /// 012's dispatcher layer: a family's adaptor found by its decorator, its messages handed to the
    /// sinks, the error paths of subscription.
    /// </summary>
    [Collection("Data kernels")]
    public class MessageDispatcherTests
    {
        /// <summary>
        /// Cast from 100 so that no real family's adaptor answers for it. The decorator and Info
        /// both use this value, so the dispatcher routes test platforms here.
        /// </summary>
        internal const PlatformFamily TestFamily = (PlatformFamily)100;

        [MessageAdaptorDecorator(TestFamily)]
        public class TestMessageAdaptor : MessageAdaptorBase
        {
            /// <summary>
            /// Static and never cleared, so it collects entries across all tests. Assertions on it
            /// use Contains, not equality.
            /// </summary>
            internal static readonly List<string> Unsubscribed = new List<string>();

            public override PlatformFamily Family => TestFamily;

            protected override void CollectPlatformMessages(ref IList<IPlatformMessage> messageBuffer, ref IList<object> errorBuffer)
            {
                // For each subscription, Item2.Item1 is the platform info. Item2.Item2 is the
                // value SubscribePlatformInternal returned, the platform name, so veos1 yields
                // "tick veos1".
                foreach (var platform in GetSubscribedPlatforms())
                {
                    // A connection of "broken" puts an error string in the error buffer instead of
                    // a message. The dispatcher hands that string to the sinks' ProcessErrors.
                    if (platform.Item2.Item1.ConnectionInfo == "broken")
                    {
                        errorBuffer.Add("Platform " + platform.Item2.Item1.MessageAlias + " is unreachable");
                    }
                    else
                    {
                        messageBuffer.Add(new EncodedPlatformMessage { PlatformInfo = platform.Item2.Item1, MessageText = "tick " + platform.Item2.Item2, ErrorClass = MessageErrorClass.Warning });
                    }
                }
            }

            /// <summary>
            /// The per-platform overload collects nothing; only the general collection pass is
            /// tested.
            /// </summary>
            protected override void CollectPlatformMessages(ref IList<IPlatformMessage> messageBuffer, ref IList<object> errorBuffer, Guid platformId, params object[] additionalInformation)
            {
            }

            protected override object SubscribePlatformInternal(IMessagePlatformInfo info)
            {
                if (info.ConnectionInfo == null)
                {
                    // Throwing here makes SubscribePlatform answer Failed with this exception as
                    // its Error, as the third test checks.
                    throw new SubscribedFailedException("no connection");
                }
                return info.PlatformName;
            }

            protected override void UnsubscribePlatformInternal(object specificPlatformInfo)
            {
                // Receives the name returned at subscription, which is how the first test sees
                // "veos1" here.
                Unsubscribed.Add((string)specificPlatformInfo);
            }
        }

        /// <summary>
        /// Records everything the dispatcher hands over, so assertions can filter by platform.
        /// </summary>
        private class Sink : IPlatformMessageSink
        {
            public readonly List<IPlatformMessage> Messages = new List<IPlatformMessage>();

            public readonly List<object> Errors = new List<object>();

            public void ProcessErrors(IEnumerable<object> errors) => Errors.AddRange(errors);

            public void ProcessMessages(IEnumerable<IPlatformMessage> messages) => Messages.AddRange(messages);
        }

        /// <summary>
        /// Two calls with the same arguments give equal infos, which the AlreadyLoaded test depends
        /// on.
        /// </summary>
        private static MessagePlatformInfo Info(string name, string connection) =>
            new MessagePlatformInfo { Family = TestFamily, ConnectionInfo = connection, InterfaceTypeInfo = "net", MessageAlias = name, PlatformName = name, PlatformType = "VEOS" };

        [Fact]
        public void SubscribedPlatformsMessagesReachTheSinkUntilUnsubscribed()
        {
            var sink = new Sink();
            // Added to the static dispatcher. It is removed in finally so that later tests do not
            // feed it.
            MessageDispatcher.AddMessageSink(sink);
            try
            {
                Assert.Equal(MessageDispatcherReturnCode.OK, MessageDispatcher.SubscribePlatform(Info("veos1", "10.0.0.1"), out Guid first).ReturnCode);
                Assert.Equal(MessageDispatcherReturnCode.OK, MessageDispatcher.SubscribePlatform(Info("veos2", "broken"), out Guid second).ReturnCode);

                MessageDispatcher.CollectPlatformMessages();

                // Filtered by name because other subscriptions may also produce messages in this
                // pass.
                var message = Assert.Single(sink.Messages.Where(m => m.PlatformInfo.PlatformName == "veos1"));
                Assert.Equal("tick veos1", message.MessageText);
                Assert.Contains("Platform veos2 is unreachable", sink.Errors);

                Assert.Equal(MessageDispatcherReturnCode.OK, MessageDispatcher.UnsubscribePlatform(first).ReturnCode);
                Assert.Equal(MessageDispatcherReturnCode.OK, MessageDispatcher.UnsubscribePlatform(second).ReturnCode);
                Assert.Contains("veos1", TestMessageAdaptor.Unsubscribed);
                sink.Messages.Clear();
                MessageDispatcher.CollectPlatformMessages();
                // After the unsubscribe, a new collection pass yields nothing for veos1.
                Assert.DoesNotContain(sink.Messages, m => m.PlatformInfo.PlatformName == "veos1");
            }
            finally
            {
                MessageDispatcher.RemoveMessageSink(sink);
            }
        }

        [Fact]
        public void SecondSubscriptionOfAnEqualPlatformGivesItsIdAsAlreadyLoaded()
        {
            Assert.Equal(MessageDispatcherReturnCode.OK, MessageDispatcher.SubscribePlatform(Info("again", "10.0.0.9"), out Guid id).ReturnCode);
            // The comparer ignores the case of the connection.
            var second = Info("again", "10.0.0.9");
            // A second subscription of an equal platform is not added again. Its out parameter
            // returns the first subscription's id.
            Assert.Equal(MessageDispatcherReturnCode.AlreadyLoaded, MessageDispatcher.SubscribePlatform(second, out Guid again).ReturnCode);
            Assert.Equal(id, again);
            // One unsubscribe with that id is enough to leave no subscription behind.
            Assert.Equal(MessageDispatcherReturnCode.OK, MessageDispatcher.UnsubscribePlatform(id).ReturnCode);
        }

        [Fact]
        public void UnknownFamilyUnknownIdAndRefusedSubscriptionAreReported()
        {
            var unknown = Info("x", "1");
            // 101 has no decorated adaptor, so the dispatcher finds none.
            unknown.Family = (PlatformFamily)101;
            var result = MessageDispatcher.SubscribePlatform(unknown, out Guid id);
            Assert.Equal(MessageDispatcherReturnCode.UnknownPlatform, result.ReturnCode);
            // On failure, the out id is Guid.Empty.
            Assert.Equal(Guid.Empty, id);

            Assert.Equal(MessageDispatcherReturnCode.UnknownPlatform, MessageDispatcher.UnsubscribePlatform(Guid.NewGuid()).ReturnCode);

            // A null connection makes the adaptor throw SubscribedFailedException.
            var refused = MessageDispatcher.SubscribePlatform(Info("noconnection", null), out id);
            Assert.Equal(MessageDispatcherReturnCode.Failed, refused.ReturnCode);
            Assert.IsType<SubscribedFailedException>(refused.Error);
        }
    }
}
