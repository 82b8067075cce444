/*
 * Defines an information message with code 7 in main module 6, submodule 1840, shown as an
 * OK/Cancel dialog.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.FirmwareManager.Gui.Messages
{
    public class InfoShutdownAborted : BaseMessage
    {
        public InfoShutdownAborted()
            : base(Severity.Information)
        {
            ModuleName = "Firmware Manager";
            MainModuleNumber = 6;
            SubModuleNumber = 1840;
            MessageCode = 7;

            DialogFormat = DialogFormat.OkCancel;
        }
    }
}
