/*
 * Defines a Warning-severity message with code 22 under main module 6 and submodule 1847, in
 * DialogFormatA, with a single string parameter. Severity and code are fixed for every instance.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.Common.XILAPIAccess.Messages
{
    public class IDS_DOWNSAMPLING_NOT_SUPPORTED : BaseMessage
    {
        #region Constructors

        public IDS_DOWNSAMPLING_NOT_SUPPORTED(string param1) : base(Severity.Warning)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 22;

            DialogFormat = DialogFormat.DialogFormatA;
            this.AddParameter(param1);
        }

        #endregion Constructors
    }
}
