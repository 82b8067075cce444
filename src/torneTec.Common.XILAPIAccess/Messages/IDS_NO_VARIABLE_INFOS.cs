/*
 * Defines a parameterless Warning-severity message with code 26 under main module 6 and submodule
 * 1847, in DialogFormatA. It has no parameters to fill into its text.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.Common.XILAPIAccess.Messages
{
    public class IDS_NO_VARIABLE_INFOS : BaseMessage
    {
        #region Constructors

        public IDS_NO_VARIABLE_INFOS() : base(Severity.Warning)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 26;

            DialogFormat = DialogFormat.DialogFormatA;
        }

        #endregion Constructors
    }
}
