/*
 * Defines an Information-severity message with code 38 under main module 6 and submodule 1847, in
 * DialogFormatA, with two string parameters in argument order. Its severity is Information, not
 * Error.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.Common.XILAPIAccess.Messages
{
    public class IDS_EXCEPTION_ON_TASK_THREAD : BaseMessage
    {
        #region Constructors

        public IDS_EXCEPTION_ON_TASK_THREAD(string param1, string param2) : base(Severity.Information)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 38;

            DialogFormat = DialogFormat.DialogFormatA;
            this.AddParameter(param1);
            this.AddParameter(param2);
        }

        #endregion Constructors
    }
}
