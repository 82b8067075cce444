/*
 * Defines a Warning-severity message with code 37 under main module 6 and submodule 1847, in
 * DialogFormatA, with one string parameter. Severity and code are fixed by the constructor.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.Common.XILAPIAccess.Messages
{
    public class IDS_STATE_EXCEPTION : BaseMessage
    {
        #region Constructors

        public IDS_STATE_EXCEPTION(string param1) : base(Severity.Warning)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 37;

            DialogFormat = DialogFormat.DialogFormatA;
            this.AddParameter(param1);
        }

        #endregion Constructors
    }
}
