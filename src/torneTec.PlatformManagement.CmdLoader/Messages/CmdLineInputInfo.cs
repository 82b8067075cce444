/*
 * Logs the command line as an Information message with code 1 in LogAndTextOnly format, carrying
 * the whole command-line string as its one parameter.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class CmdLineInputInfo : BaseMessage
    {
        public CmdLineInputInfo(string cmdLineString) : base(Severity.Information)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 1;
            this.DialogFormat = DialogFormat.LogAndTextOnly;
            this.AddParameter(cmdLineString);
        }
    }
}
