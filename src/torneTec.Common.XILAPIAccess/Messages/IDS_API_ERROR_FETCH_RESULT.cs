/*
 * Defines an Error-severity message with code 14 under main module 6 and submodule 1847, shown in
 * DialogFormatA. Its two string parameters are added in argument order.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.Common.XILAPIAccess.Messages
{
    public class IDS_API_ERROR_FETCH_RESULT : BaseMessage
    {
        #region Constructors

        public IDS_API_ERROR_FETCH_RESULT(string param1, string param2) : base(Severity.Error)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 14;

            DialogFormat = DialogFormat.DialogFormatA;
            this.AddParameter(param1);
            this.AddParameter(param2);
        }

        #endregion Constructors
    }
}
