/*
 * Defines an error-severity message with code 8 in main module 6, submodule 1840, shown as an
 * OK/Cancel dialog, carrying the caller's text as a parameter.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.FirmwareManager.Gui.Messages
{
    public class UniversalError : BaseMessage
    {
        public UniversalError(string message)
            : base(Severity.Error)
        {
            ModuleName = "Firmware Manager";
            MainModuleNumber = 6;
            SubModuleNumber = 1840;
            MessageCode = 8;

            DialogFormat = DialogFormat.OkCancel;

            AddParameter(message);
        }
    }
}
