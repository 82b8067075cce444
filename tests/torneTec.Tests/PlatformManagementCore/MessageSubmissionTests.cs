/*
 * Feeds two platform messages to a MessageSubmission sink and checks what the message handler
 * created for "Platforms" receives. The first is a hardware error with a warning child, and the
 * second has display mode None. Two messages arrive, the parent and its child; the None message is
 * not among them. The parent carries the platform info, and the child's text is built from its
 * parameter.
 */
using System.Collections.Generic;
using torneTec.Common.MessageHandler;
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.PlatformManagement.Foundation.MessageHandling;
using torneTec.PlatformManagement.MessageHandling;
using torneTec.Tests.MessageHandling;
using Xunit;

namespace torneTec.Tests.PlatformManagementCore
{
    /// <summary>
    /// The platform messages that reach the message submission sink go to the message handler.
    /// </summary>
    [Collection("MessageHandler")]
    public class MessageSubmissionTests
    {
        [Fact]
        public void PlatformMessagesAreSubmittedWithTheirChildrenAndPlatformInfo()
        {
            using (var environment = new TestEnvironment())
            {
                var handler = environment.CreateHandler("Platforms");
                var submitted = new List<IMessage>();
                // The event may deliver several messages per call, so they are all appended.
                handler.MessagesSubmitted += messages => submitted.AddRange(messages);

                var platform = new MessagePlatformInfo { Family = PlatformFamily.VEOS, MessageAlias = "Platforms", PlatformName = "veos1" };
                // HardwareError is expected to arrive as Severity.SevereError. MessageAlias
                // "Platforms" matches the handler created above.
                var parent = new EncodedPlatformMessage { PlatformInfo = platform, MainModuleNumber = 6, SubModuleNumber = 1847, MessageId = 41, ErrorClass = MessageErrorClass.HardwareError, DisplayMode = MessageDisplayMode.Store, ParameterList = new List<object> { "board down" } };
                parent.AddChild(new EncodedPlatformMessage { PlatformInfo = platform, MainModuleNumber = 6, SubModuleNumber = 1847, MessageId = 41, ErrorClass = MessageErrorClass.Warning, DisplayMode = MessageDisplayMode.Store, ParameterList = new List<object> { "fan" } });
                // Display mode None, so it is not submitted; this is why the count is 2 and not 3.
                var hidden = new EncodedPlatformMessage { PlatformInfo = platform, MainModuleNumber = 6, SubModuleNumber = 1847, MessageId = 41, DisplayMode = MessageDisplayMode.None };

                // DisplayDialogs returns false, so processing runs without showing any dialog.
                new MessageSubmission { DisplayDialogs = () => false }.ProcessMessages(new IPlatformMessage[] { parent, hidden });

                Assert.Equal(2, submitted.Count);
                // The parent is the only submitted message with no Parent.
                var top = submitted.Find(m => m.Parent == null);
                Assert.Equal(Severity.SevereError, top.Severity);
                // Tag.Data holds the same MessagePlatformInfo instance, not a copy.
                Assert.Same(platform, top.Tag.Data);
                // The child's text is "Cause: " followed by its parameter "fan".
                Assert.Equal("Cause: fan", Assert.Single(top.Children).GetMessageText());
            }
        }
    }
}
