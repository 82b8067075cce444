/*
 * Parameterless Information message with code 13 in Description format. When it is submitted
 * through WriteToLogAndConsole at output level 4, it still prints, because that level skips the
 * severity threshold.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class ConnectingPlatformManagementInfo : BaseMessage
    {
        public ConnectingPlatformManagementInfo() : base(Severity.Information)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 13;
            this.DialogFormat = DialogFormat.Description;
        }
    }
}
