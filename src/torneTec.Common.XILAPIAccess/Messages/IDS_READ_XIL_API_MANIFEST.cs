/*
 * Defines an Error-severity message with code 19 under main module 6 and submodule 1847, in
 * DialogFormatA. Its two string parameters are appended in argument order and keep those
 * positions.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.Common.XILAPIAccess.Messages
{
    public class IDS_READ_XIL_API_MANIFEST : BaseMessage
    {
        #region Constructors

        public IDS_READ_XIL_API_MANIFEST(string param1, string param2) : base(Severity.Error)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 19;

            DialogFormat = DialogFormat.DialogFormatA;
            this.AddParameter(param1);
            this.AddParameter(param2);
        }

        #endregion Constructors
    }
}
