/*
 * Defines a parameterless Warning-severity message with code 25 under main module 6 and submodule
 * 1847, shown in DialogFormatA, so its text has no inserted values.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.Common.XILAPIAccess.Messages
{
    public class IDS_NO_TASK_INFOS : BaseMessage
    {
        #region Constructors

        public IDS_NO_TASK_INFOS() : base(Severity.Warning)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 25;

            DialogFormat = DialogFormat.DialogFormatA;
        }

        #endregion Constructors
    }
}
