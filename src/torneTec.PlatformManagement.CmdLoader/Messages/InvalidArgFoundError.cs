/*
 * Error with code 3 in Description format, carrying one string parameter, the invalid options
 * text. Its module numbers 6 and 1826 mark it as a CmdLoader message for the accessor's
 * own-message filter.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Properties;

namespace torneTec.PlatformManagement.CmdLoader.Messages
{
    public class InvalidArgFoundError : BaseMessage
    {
        public InvalidArgFoundError(string invalidOptionsString) : base(Severity.Error)
        {
            this.ModuleName = "CmdLoader";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1826;
            this.MessageCode = 3;
            this.DialogFormat = DialogFormat.Description;
            this.AddParameter(invalidOptionsString);
        }
    }
}
