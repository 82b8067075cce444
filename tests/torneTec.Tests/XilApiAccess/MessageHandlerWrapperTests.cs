/*
 * Checks that the wrapper gathers child messages, that ShowMessageTree hangs them in order under
 * the given parent, and that it then empties its collection so the next tree starts without
 * children.
 */
using System.Linq;
using torneTec.Common.XILAPIAccess.Messages;
using Xunit;

namespace torneTec.Tests.XilApiAccess
{
    [Collection("MessageHandler")]
    public class MessageHandlerWrapperTests
    {
        [Fact]
        public void ShowMessageTree_HangsTheCollectedMessagesUnderTheParent_AndStartsAnewAfterwards()
        {
            using (var bench = new SimulatedBench())
            {
                var wrapper = bench.MessageHandlerWrapper;
                wrapper.AddChildMessage(new IDS_XIL_API_IMPLEMENTATION_FOUND("A 1.0"));
                wrapper.AddChildMessage(new IDS_NO_TASK_INFOS());
                Assert.True(wrapper.ContainsChildMessages);

                // The returned parent carries the two children in the order they were added.
                MessageResult result = wrapper.ShowMessageTree(new IDS_CHECK_XIL_API_MAPORT_IMPLEMENTATIONS());

                Assert.False(wrapper.ContainsChildMessages);
                Assert.Equal("Checking the XIL API MAPort implementations.", result.Message.GetMessageText());
                Assert.Equal(new[] { "XIL API implementation found: A 1.0", "The model has no tasks." },
                    result.Message.Children.Select(child => child.GetMessageText()));
                // A second call right after has nothing left to attach.
                Assert.Empty(wrapper.ShowMessageTree(new IDS_CHECK_XIL_API_MAPORT_IMPLEMENTATIONS()).Message.Children);
            }
        }
    }
}
