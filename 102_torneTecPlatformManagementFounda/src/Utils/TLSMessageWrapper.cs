namespace torneTec.PlatformManagement.Foundation.Utils
{
    /// <summary>
    /// The message wrapper of a platform: 078's thread-context message wrapper under the platform
    /// management's name.
    /// </summary>
    public class TLSMessageWrapper : torneTec.Common.MessageHandler.MessageWrapper.TLSMessageWrapper
    {
        public TLSMessageWrapper(int mainModuleNumber, int subModuleNumber, string moduleName)
            : base(mainModuleNumber, subModuleNumber, moduleName)
        {
        }
    }
}
