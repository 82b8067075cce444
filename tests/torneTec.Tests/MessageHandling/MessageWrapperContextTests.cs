/*
 * Tests MessageWrapper contexts. Messages submitted inside a context become children of its
 * context message, the worst unreported severity is tracked, and TLSMessageWrapper.GetError finds
 * the error's text. Once the context is disposed, a new message gets no parent. A lazy context
 * submits its own message only when a child arrives.
 */
using torneTec.Common.MessageHandler;
using torneTec.Common.MessageHandler.MessageWrapper;
using Xunit;

namespace torneTec.Tests.MessageHandling
{
    [Collection("MessageHandler")]
    public class MessageWrapperContextTests
    {
        [Fact]
        public void Context_CollectsSubmittedMessages_GetErrorFindsTheError()
        {
            using (var environment = new TestEnvironment())
            {
                // The handler is created first with the same numbers and name that Initialize is
                // then given.
                environment.CreateHandler("Wrapper");
                var wrapper = new MessageWrapper();
                wrapper.Initialize(6, 1847, "Wrapper");

                IMessage contextMessage;
                using (IContext context = wrapper.CreateContext(new BaseMessage(41, Severity.Info, DialogFormat.OK, new ParameterListItem("ctx"))))
                {
                    // The context has no children yet, so there is no error to find.
                    Assert.Null(TLSMessageWrapper.GetError(context.ContextMessage));
                    // Submit returns None here; both the warning and the later error still end up
                    // as children of the context message.
                    Assert.Equal(DialogResultCode.None, wrapper.Submit(new BaseMessage(41, Severity.Warning, DialogFormat.OK, new ParameterListItem("w"))));
                    wrapper.SubmitAndForget(new BaseMessage(41, Severity.Error, DialogFormat.OK, new ParameterListItem("broken")));
                    // The worst severity is the Error submitted through SubmitAndForget, which
                    // ranks above the warning.
                    Assert.Equal(Severity.Error, context.WorstUnreportedSeverity);
                    contextMessage = context.ContextMessage;
                }

                Assert.Equal(2, contextMessage.Children.Count);
                Assert.Equal("Cause: broken", TLSMessageWrapper.GetError(contextMessage));
                // The context has been disposed, so this message is submitted without a parent.
                Assert.Null(wrapper.SubmitAndForget(new BaseMessage(41)).Parent);
            }
        }

        [Fact]
        public void LazyContext_SubmitsItsMessageOnlyWithAChild()
        {
            using (var environment = new TestEnvironment())
            {
                var handler = environment.CreateHandler("Lazy");
                int submitted = 0;
                handler.MessagesSubmitted += messages => submitted += messages.Count;
                var wrapper = new MessageWrapper(6, 1847, "Lazy");

                using (wrapper.CreateLazyContext(new BaseMessage(41)))
                {
                }
                // The lazy context got no child, so nothing was submitted.
                Assert.Equal(0, submitted);

                using (wrapper.CreateLazyContext(new BaseMessage(41)))
                {
                    wrapper.SubmitAndForget(new BaseMessage(41));
                }
                // With one child, both the lazy context's message and the child are submitted: 2
                // messages.
                Assert.Equal(2, submitted);
            }
        }
    }
}
