/*
 * Parameterless Information message with code 12 in Description format. In the numbering it sits
 * just before code 13, the ConnectingPlatformManagementInfo message.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class InstantiatingPlatformManagementInfo : BaseMessage
    {
        public InstantiatingPlatformManagementInfo() : base(Severity.Information)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 12;
            this.DialogFormat = DialogFormat.Description;
        }
    }
}
