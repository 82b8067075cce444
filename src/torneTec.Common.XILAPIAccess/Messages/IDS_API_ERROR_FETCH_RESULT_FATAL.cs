/*
 * Defines an Error-severity message with code 36 under main module 6 and submodule 1847, in
 * DialogFormatA. It takes two string parameters, which are appended in argument order.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.Common.XILAPIAccess.Messages
{
    public class IDS_API_ERROR_FETCH_RESULT_FATAL : BaseMessage
    {
        #region Constructors

        public IDS_API_ERROR_FETCH_RESULT_FATAL(string param1, string param2) : base(Severity.Error)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 36;

            DialogFormat = DialogFormat.DialogFormatA;
            this.AddParameter(param1);
            this.AddParameter(param2);
        }

        #endregion Constructors
    }
}
