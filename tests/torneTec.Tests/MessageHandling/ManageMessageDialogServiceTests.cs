/*
 * Checks ManageMessageDialogService on a handler. For the LogAndTextOnly and Silent formats,
 * DisplayMessages opens no dialog and returns None. The service's ExpandDetails and ViewStyle are
 * written out with WriteSettings and read into a second instance with ReadSettings.
 */
using torneTec.Common.Configuration;
using torneTec.Common.MessageHandler;
using Xunit;

namespace torneTec.Tests.MessageHandling
{
    [Collection("MessageHandler")]
    public class ManageMessageDialogServiceTests
    {
        [Fact]
        public void Service_BecomesTheDisplayService_ShowsNoDialogForLogOnlyFormats_KeepsItsSettings()
        {
            using (var environment = new TestEnvironment())
            {
                var handler = environment.CreateHandler("Dialogs");
                var service = new ManageMessageDialogService(handler) { ExpandDetails = true, ViewStyle = MessageBrowserViewStyle.Tree };

                // LogAndTextOnly and Silent are meant for the log only, so no dialog opens and the
                // result is None.
                Assert.Equal(DialogResultCode.None, handler.DisplayMessages(handler.SubmitChildMessage(41, Severity.Error, DialogFormat.LogAndTextOnly)));
                Assert.Equal(DialogResultCode.None, handler.DisplayMessages(handler.SubmitChildMessage(41, Severity.Error, DialogFormat.Silent)));

                var writer = new WriteSettings(environment);
                service.WriteSettings(writer);
                // The second service on the same handler starts with its own values; only
                // ReadSettings gives it the ones the first service wrote.
                var restored = new ManageMessageDialogService(handler);
                restored.ReadSettings(new ReadSettings(environment));
                Assert.True(restored.ExpandDetails);
                Assert.Equal(MessageBrowserViewStyle.Tree, restored.ViewStyle);
            }
        }
    }
}
