/*
 * Information message with code 38 in Silent format, carrying the platform name first and the net
 * client name second. Among the shown messages, Silent is otherwise used only by the Error with
 * code 36.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class InfoPlatformRegisteredWithEnteredClientName : BaseMessage
    {
        public InfoPlatformRegisteredWithEnteredClientName(string platformName, string netClient) : base(Severity.Information)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 38;
            this.DialogFormat = DialogFormat.Silent;
            this.AddParameter(platformName);
            this.AddParameter(netClient);
        }
    }
}
