/*
 * Parameterless Information message with code 14 in Description format. All of its fields are
 * constant, so every instance submits the same identity.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class StartingToProceedInfo : BaseMessage
    {
        public StartingToProceedInfo() : base(Severity.Information)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 14;
            this.DialogFormat = DialogFormat.Description;
        }
    }
}
