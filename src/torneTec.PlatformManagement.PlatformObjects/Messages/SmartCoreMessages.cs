using torneTec.Common.MessageHandler;

namespace torneTec.PlatformManagement.PlatformObjects.Messages
{
    /// <summary>
    /// Core platform message 20 of module 6/1828: "Automation call '%1'." The context of an
    /// automation client's call, which collects the messages that the call raises.
    /// </summary>
    public class InfoPmAutomationContextMessage : BaseMessage
    {
        public InfoPmAutomationContextMessage(string callName)
            : base(Severity.Information)
        {
            this.ModuleName = "PlatformManagement";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1828;
            this.MessageCode = 20;
            this.DialogFormat = DialogFormat.Inform;
            this.AddParameter(callName);
        }
    }

    /// <summary>
    /// Core platform message 21 of module 6/1828: "%1" An error whose text is given, shown with OK.
    /// </summary>
    public class ErrorPlaceholderDialogOK : BaseMessage
    {
        public ErrorPlaceholderDialogOK(string text)
            : base(Severity.Error)
        {
            this.ModuleName = "PlatformManagement";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1828;
            this.MessageCode = 21;
            this.DialogFormat = DialogFormat.OK;
            this.AddParameter(text);
        }
    }
}
