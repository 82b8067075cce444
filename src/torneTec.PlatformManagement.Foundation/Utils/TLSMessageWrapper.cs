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

        /// <summary>A wrapper whose module numbers and name <see cref="Initialize"/> sets.</summary>
        public TLSMessageWrapper()
            : base(0, 0, string.Empty)
        {
        }

        public void Initialize(long mainModuleNumber, long subModuleNumber, string moduleName)
        {
            MainModuleNumber = (int)mainModuleNumber;
            SubModuleNumber = (int)subModuleNumber;
            ModuleName = moduleName;
        }
    }
}
