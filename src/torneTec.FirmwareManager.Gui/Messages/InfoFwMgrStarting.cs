/*
 * Defines an information message with code 4 in main module 6, submodule 1840, shown as a Yes/No
 * dialog.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.FirmwareManager.Gui.Messages
{
    public class InfoFwMgrStarting : BaseMessage
    {
        public InfoFwMgrStarting()
            : base(Severity.Information)
        {
            ModuleName = "Firmware Manager";
            MainModuleNumber = 6;
            SubModuleNumber = 1840;
            MessageCode = 4;

            DialogFormat = DialogFormat.YesNo;
        }
    }
}
