/*
 * Defines an Error-severity message with code 35 under main module 6 and submodule 1847, in
 * DialogFormatA. It is the only fetch-result message here that takes three string parameters,
 * appended in argument order.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.Common.XILAPIAccess.Messages
{
    public class IDS_API_ERROR_FETCH_RESULT_NO_MORE_MESSAGES : BaseMessage
    {
        #region Constructors

        public IDS_API_ERROR_FETCH_RESULT_NO_MORE_MESSAGES(string param1, string param2, string param3) : base(Severity.Error)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 35;

            DialogFormat = DialogFormat.DialogFormatA;
            this.AddParameter(param1);
            this.AddParameter(param2);
            this.AddParameter(param3);
        }

        #endregion Constructors
    }
}
