/*
 * Error with code 44 that takes an IP address and a platform name, added in that order. The
 * processor board message uses code 45 with the same parameter layout and the same Description
 * format.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class ErrorNoAccessToMemberProcessingUnit : BaseMessage
    {
        public ErrorNoAccessToMemberProcessingUnit(string ipAddress, string platformName) : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 44;
            this.DialogFormat = DialogFormat.Description;
            this.AddParameter(ipAddress);
            this.AddParameter(platformName);
        }
    }
}
