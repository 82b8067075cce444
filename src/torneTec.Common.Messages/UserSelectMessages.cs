using torneTec.Common.MessageHandler;

namespace torneTec.Common.Messages
{
    /// <summary>
    /// Logs that the user answered a message dialog with none (message handler code 20).
    /// </summary>
    public class UserSelectNone : BaseMessage
    {
        public UserSelectNone()
            : base(20, Severity.Info, DialogFormat.LogFile)
        {
            ModuleName = "MessageHandler";
            MainModuleNumber = 0;
            SubModuleNumber = 0;
        }
    }

    /// <summary>
    /// Logs that the user answered a message dialog with OK (message handler code 21).
    /// </summary>
    public class UserSelectOk : BaseMessage
    {
        public UserSelectOk()
            : base(21, Severity.Info, DialogFormat.LogFile)
        {
            ModuleName = "MessageHandler";
            MainModuleNumber = 0;
            SubModuleNumber = 0;
        }
    }

    /// <summary>
    /// Logs that the user answered a message dialog with Cancel (message handler code 22).
    /// </summary>
    public class UserSelectCancel : BaseMessage
    {
        public UserSelectCancel()
            : base(22, Severity.Info, DialogFormat.LogFile)
        {
            ModuleName = "MessageHandler";
            MainModuleNumber = 0;
            SubModuleNumber = 0;
        }
    }

    /// <summary>
    /// Logs that the user answered a message dialog with Abort (message handler code 23).
    /// </summary>
    public class UserSelectAbort : BaseMessage
    {
        public UserSelectAbort()
            : base(23, Severity.Info, DialogFormat.LogFile)
        {
            ModuleName = "MessageHandler";
            MainModuleNumber = 0;
            SubModuleNumber = 0;
        }
    }

    /// <summary>
    /// Logs that the user answered a message dialog with Retry (message handler code 24).
    /// </summary>
    public class UserSelectRetry : BaseMessage
    {
        public UserSelectRetry()
            : base(24, Severity.Info, DialogFormat.LogFile)
        {
            ModuleName = "MessageHandler";
            MainModuleNumber = 0;
            SubModuleNumber = 0;
        }
    }

    /// <summary>
    /// Logs that the user answered a message dialog with Ignore (message handler code 25).
    /// </summary>
    public class UserSelectIgnore : BaseMessage
    {
        public UserSelectIgnore()
            : base(25, Severity.Info, DialogFormat.LogFile)
        {
            ModuleName = "MessageHandler";
            MainModuleNumber = 0;
            SubModuleNumber = 0;
        }
    }

    /// <summary>
    /// Logs that the user answered a message dialog with Yes (message handler code 26).
    /// </summary>
    public class UserSelectYes : BaseMessage
    {
        public UserSelectYes()
            : base(26, Severity.Info, DialogFormat.LogFile)
        {
            ModuleName = "MessageHandler";
            MainModuleNumber = 0;
            SubModuleNumber = 0;
        }
    }

    /// <summary>
    /// Logs that the user answered a message dialog with No (message handler code 27).
    /// </summary>
    public class UserSelectNo : BaseMessage
    {
        public UserSelectNo()
            : base(27, Severity.Info, DialogFormat.LogFile)
        {
            ModuleName = "MessageHandler";
            MainModuleNumber = 0;
            SubModuleNumber = 0;
        }
    }

    /// <summary>
    /// Logs that the user answered a message dialog with the close button (message handler code 28).
    /// </summary>
    public class UserSelectClose : BaseMessage
    {
        public UserSelectClose()
            : base(28, Severity.Info, DialogFormat.LogFile)
        {
            ModuleName = "MessageHandler";
            MainModuleNumber = 0;
            SubModuleNumber = 0;
        }
    }
}
