/*
 * Parameterless Error with code 26 in LogAndTextOnly format. Like every CmdLoader message shown
 * here, it is fixed to main module 6 and sub module 1826.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class ErrorWhileLoadingApplication : BaseMessage
    {
        public ErrorWhileLoadingApplication() : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 26;
            this.DialogFormat = DialogFormat.LogAndTextOnly;
        }
    }
}
