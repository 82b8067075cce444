/*
 * Tests the message handler. Submitting a message with parameters and a child fills in text and
 * title from the catalog, sets module names and parent links, raises MessagesSubmitted for both
 * messages and writes both to the product log. The factory throws when no implementation is set,
 * and a code missing from the catalog gets a fallback text. In Error creation mode warnings stay
 * out of the log. DisplayMessages returns None when there is no display service or the display
 * mode is NoDisplay; otherwise it returns the service's result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.Implementation;
using Xunit;

namespace torneTec.Tests.MessageHandling
{
    [Collection("MessageHandler")]
    public class MessageHandlerSubmitTests
    {
        [Fact]
        public void SubmitMessage_WithParametersAndChild_TextLogAndEvent()
        {
            using (var environment = new TestEnvironment())
            {
                var handler = environment.CreateHandler("Product1");
                var submitted = new List<IMessage>();
                // The event is subscribed on a handler created with the same numbers 6/1847 but
                // another module name; because it receives Product1's messages, the test expects
                // handlers for the same numbers to share this event.
                MessageHandlerFactory.CreateMessageHandler(6, 1847, "Other").MessagesSubmitted += messages => submitted.AddRange(messages);

                var data = new BaseMessage(40, Severity.Error, DialogFormat.OK, new ParameterListItem("T1"), new ParameterListItem("Bench"));
                // The child names its own module, which is kept, while the parent gets the
                // handler's "Product1".
                data.AddChild(new BaseMessage(41, Severity.Warning) { ModuleName = "XILAPIAccess" });
                handler.ProductInfo.WriteProductLogHeader("Product1 1.0", false);
                IMessage message = handler.SubmitMessage(data);

                // The text for code 40 takes the two parameters in order: T1, then Bench.
                Assert.Equal("Task T1 failed on Bench.", message.GetMessageText());
                Assert.Equal("Task", message.GetTitle());
                Assert.Equal("Product1", message.ModuleName);
                IMessage child = Assert.Single(message.Children);
                Assert.Same(message, child.Parent);
                Assert.Equal("XILAPIAccess", child.ModuleName);
                // The child has no parameters, so %1 stays in its text as is, and the log holds it
                // the same way.
                Assert.Equal("Cause: %1", child.GetMessageText());
                // The event gets the parent first, then the child.
                Assert.Equal(new[] { message, child }, submitted);

                string log = File.ReadAllText(Path.Combine(environment.LogFilePath, "Product1.log"));
                Assert.Contains("Task T1 failed on Bench.", log);
                Assert.Contains("Cause: %1", log);
            }
        }

        [Fact]
        public void CreateMessageHandler_BeforeImplementationIsSet_Throws()
        {
            // With no implementation set, CreateMessageHandler throws InvalidOperationException
            // instead of returning a handler.
            MessageHandlerFactoryAdapter.FactoryImplementation = null;
            Assert.Throws<InvalidOperationException>(() => MessageHandlerFactory.CreateMessageHandler(6, 1, "Module"));
        }

        [Fact]
        public void GetMessageText_MissingCatalogEntry_NamesModuleCodeAndParameters()
        {
            using (var environment = new TestEnvironment())
            {
                var handler = environment.CreateHandler("Product2");
                IMessage message = handler.SubmitChildMessage(99, Severity.Info, DialogFormat.OK, new[] { new ParameterListItem(42) });

                // The fallback text is built from the module name, the numbers 6/1847, the code 99
                // and the parameter values; the title is empty.
                Assert.Equal("No message text found for module Product2 (6/1847), message code 99. Parameters: 42", message.GetMessageText());
                Assert.Equal(string.Empty, message.GetTitle());
            }
        }

        [Fact]
        public void MessageCreationMode_ErrorOnly_LeavesWarningsOutOfTheLog()
        {
            using (var environment = new TestEnvironment())
            {
                var handler = environment.CreateHandler("Product3");
                // With Error mode, the Warning is kept out of the log while the SevereError is
                // written.
                handler.ProductInfo.MessageCreationMode = MessageCreateMode.Error;
                handler.SubmitChildMessage(41, Severity.Warning, DialogFormat.OK, new[] { new ParameterListItem("warned") });
                handler.SubmitChildMessage(41, Severity.SevereError, DialogFormat.OK, new[] { new ParameterListItem("failed") });

                string log = File.ReadAllText(Path.Combine(environment.LogFilePath, "Product3.log"));
                Assert.DoesNotContain("warned", log);
                Assert.Contains("failed", log);
            }
        }

        [Fact]
        public void DisplayMessages_WithoutServiceOrWithDisplayModeNone_ShowsNothing()
        {
            using (var environment = new TestEnvironment())
            {
                var handler = environment.CreateHandler("Product4");
                IMessage message = handler.SubmitChildMessage(40, Severity.Error, DialogFormat.OK);
                Assert.Equal(DialogResultCode.None, handler.DisplayMessages(message));

                var service = new RecordingDisplayService();
                handler.SetDisplayService(service);
                // A service is set, but NoDisplay still returns None without calling it.
                handler.ProductInfo.DisplayMode = DisplayMode.NoDisplay;
                Assert.Equal(DialogResultCode.None, handler.DisplayMessages(message));
                handler.ProductInfo.DisplayMode = DisplayMode.DialogsOnly;
                // DialogsOnly goes to the service, which returns Yes and records the caption it
                // was given.
                Assert.Equal(DialogResultCode.Yes, handler.DisplayMessages(message, null, "Caption"));
                Assert.Equal("Caption", service.Caption);
            }
        }

        /// <summary>
        /// Stands in for a display service: it records the caption and always answers Yes; the
        /// browser dialog does nothing.
        /// </summary>
        private sealed class RecordingDisplayService : torneTec.Common.MessageHandler.Extensions.IMessageDisplayService
        {
            internal string Caption { get; private set; }

            public DialogResultCode DisplayMessages(IntPtr ownerWindowHandle, IMessage mainMessage, IEnumerable<IMessage> detailsMessages, string caption)
            {
                Caption = caption;
                return DialogResultCode.Yes;
            }

            public void DisplayMessageBrowserDialog(IntPtr ownerWindowHandle, IEnumerable<IMessage> messages, string caption)
            {
            }
        }
    }
}
