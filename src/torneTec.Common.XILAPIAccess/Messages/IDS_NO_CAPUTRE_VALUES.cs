/*
 * Defines an Error-severity message with code 32 under main module 6 and submodule 1847, in
 * DialogFormatA, with one string parameter. Code and severity are the same for every instance.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.Common.XILAPIAccess.Messages
{
    public class IDS_NO_CAPUTRE_VALUES : BaseMessage
    {
        #region Constructors

        public IDS_NO_CAPUTRE_VALUES(string param1) : base(Severity.Error)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 32;

            DialogFormat = DialogFormat.DialogFormatA;
            this.AddParameter(param1);
        }

        #endregion Constructors
    }
}
