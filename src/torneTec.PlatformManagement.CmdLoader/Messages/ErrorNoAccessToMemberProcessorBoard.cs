/*
 * Error with code 45 in Description format, with the IP address as the first parameter and the
 * platform name as the second. This matches the layout of the processing unit message with code
 * 44.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class ErrorNoAccessToMemberProcessorBoard : BaseMessage
    {
        public ErrorNoAccessToMemberProcessorBoard(string ipAddress, string platformName) : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 45;
            this.DialogFormat = DialogFormat.Description;
            this.AddParameter(ipAddress);
            this.AddParameter(platformName);
        }
    }
}
