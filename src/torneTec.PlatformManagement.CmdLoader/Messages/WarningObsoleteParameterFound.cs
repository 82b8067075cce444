/*
 * The only Warning among the shown CmdLoader messages, with code 25, carrying the obsolete
 * parameters string. At output levels 3 and 4, WriteToLogAndConsole prints this message.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class WarningObsoleteParameterFound : BaseMessage
    {
        public WarningObsoleteParameterFound(string obsoleteParams) : base(Severity.Warning)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 25;
            this.DialogFormat = DialogFormat.Description;
            this.AddParameter(obsoleteParams);
        }
    }
}
