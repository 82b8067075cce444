/*
 * Defines an information message with code 5 in main module 6, submodule 1840, shown as a Yes/No
 * dialog.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.FirmwareManager.Gui.Messages
{
    public class InfoFwMgrStarted : BaseMessage
    {
        public InfoFwMgrStarted()
            : base(Severity.Information)
        {
            ModuleName = "Firmware Manager";
            MainModuleNumber = 6;
            SubModuleNumber = 1840;
            MessageCode = 5;

            DialogFormat = DialogFormat.YesNo;
        }
    }
}
