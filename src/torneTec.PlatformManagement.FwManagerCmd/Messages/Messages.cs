using torneTec.Common.MessageHandler;


namespace torneTec.PlatformManagement.FwManagerCmd.Messages
{
    /// <summary>
    /// The command istance option string that is appended to the Command Line.
    /// </summary>
    public class CmdLineInputInfo : BaseMessage
    {
        /// <param name="cmdLineString">The command instance option string. e.g., -ds1005 0</param>
        public CmdLineInputInfo(string cmdLineString)
            : base(Severity.INFORMATION)
        {
            // MessageCode, together with the module and submodule numbers, identifies each message
            // in this file. Codes in use are 1, 3, 4, 12, 13, 18, 21 and 23 to 34, so a new
            // message needs an unused code.
            this.ModuleName = "FwManagerCmd";
            this.MainModuleNumber = (int)MessageModules.CommandLineTools;
            this.SubModuleNumber = (int)MessageSubmodules.CLTFwManager;
            this.MessageCode = 1;
            this.DialogFormat = DialogFormat.MSG_TYPE3;
            // The command-line string is attached as the message's only parameter.
            this.AddParameter(cmdLineString);
        }
    }

    /// <summary>
    /// INVALID_ARG_FOUND : Press the key for the acting of next step.
    /// </summary>
    public class InvalidArgFoundError : BaseMessage
    {
        /// <param name="invalidOptionsString">The invalid parameter. </param>
        public InvalidArgFoundError(string invalidOptionsString)
            : base(Severity.ERROR)
        {
            // ERROR severity. While check-error detection is on, a message of this severity
            // reaching OnNewMessageReceived sets the flag returned by CheckErrorDetectedAnyError.
            this.ModuleName = "FwManagerCmd";
            this.MainModuleNumber = (int)MessageModules.CommandLineTools;
            this.SubModuleNumber = (int)MessageSubmodules.CLTFwManager;
            this.MessageCode = 3;
            this.DialogFormat = DialogFormat.MSG_TYPE0;
            this.AddParameter(invalidOptionsString);
        }
    }

    /// <summary>
    /// HELP_OPTION_FOUND : Press the key for the acting of next step.
    /// </summary>
    public class HelpOptionFoundInfo : BaseMessage
    {
        public HelpOptionFoundInfo()
            : base(Severity.INFORMATION)
        {
            // Carries no parameter; only the code identifies the text.
            this.ModuleName = "FwManagerCmd";
            this.MainModuleNumber = (int)MessageModules.CommandLineTools;
            this.SubModuleNumber = (int)MessageSubmodules.CLTFwManager;
            this.MessageCode = 4;
            this.DialogFormat = DialogFormat.MSG_TYPE0;
        }
    }

    /// <summary>
    /// INSTANTIATING_PLATFORM_MANAGEMENT : Press the key for the acting of next step.
    /// </summary>
    public class InstantiatingPlatformManagementInfo : BaseMessage
    {
        public InstantiatingPlatformManagementInfo()
            : base(Severity.INFORMATION)
        {
            this.ModuleName = "FwManagerCmd";
            this.MainModuleNumber = (int)MessageModules.CommandLineTools;
            this.SubModuleNumber = (int)MessageSubmodules.CLTFwManager;
            this.MessageCode = 12;
            this.DialogFormat = DialogFormat.MSG_TYPE0;
        }
    }

    /// <summary>
    /// CONNECTING_PLATFORM_MANAGEMENT : Press the key for the acting of next step.
    /// </summary>
    public class ConnectingPlatformManagementInfo : BaseMessage
    {
        public ConnectingPlatformManagementInfo()
            : base(Severity.INFORMATION)
        {
            this.ModuleName = "FwManagerCmd";
            this.MainModuleNumber = (int)MessageModules.CommandLineTools;
            this.SubModuleNumber = (int)MessageSubmodules.CLTFwManager;
            this.MessageCode = 13;
            this.DialogFormat = DialogFormat.MSG_TYPE0;
        }
    }

    /// <summary>
    /// ABORT : Press the key for the acting of next step.
    /// </summary>
    public class AbortingError : BaseMessage
    {
        /// <param name="productName">The product name.</param>
        public AbortingError(string productName)
            : base(Severity.ERROR)
        {
            // The product name is attached as the only parameter.
            this.ModuleName = "FwManagerCmd";
            this.MainModuleNumber = (int)MessageModules.CommandLineTools;
            this.SubModuleNumber = (int)MessageSubmodules.CLTFwManager;
            this.MessageCode = 18;
            this.DialogFormat = DialogFormat.MSG_TYPE0;
            this.AddParameter(productName);
        }
    }

    /// <summary>
    /// EXCEPTION_CAUGHT : Press the key for the acting of next step.
    /// </summary>
    public class ExceptionCaughtError : BaseMessage
    {
        /// <param name="productName">The exception.</param>
        public ExceptionCaughtError(object productName)
            : base(Severity.ERROR)
        {
            // Any object is accepted and passed to AddParameter as is.
            this.ModuleName = "FwManagerCmd";
            this.MainModuleNumber = (int)MessageModules.CommandLineTools;
            this.SubModuleNumber = (int)MessageSubmodules.CLTFwManager;
            this.MessageCode = 21;
            this.DialogFormat = DialogFormat.MSG_TYPE0;
            this.AddParameter(productName);
        }
    }

    /// <summary>
    /// ONLY_PARAMATER_MESSAGE : Press the key for the acting of next step.
    /// </summary>
    public class OnlyParameterMessageInfo : BaseMessage
    {
        /// <param name="param1">The parameter.</param>
        public OnlyParameterMessageInfo(object param1)
            : base(Severity.INFORMATION)
        {
            // INFORMATION severity with a single free parameter, so the caller supplies the whole
            // content.
            this.ModuleName = "FwManagerCmd";
            this.MainModuleNumber = (int)MessageModules.CommandLineTools;
            this.SubModuleNumber = (int)MessageSubmodules.CLTFwManager;
            this.MessageCode = 23;
            this.DialogFormat = DialogFormat.MSG_TYPE0;
            this.AddParameter(param1);
        }
    }
    /// <summary>
    /// VALUE_OPTION_NOT_FOUND : The value of the option is not found.
    /// </summary>
    public class ValueOfTheOptionNotFoundError : BaseMessage
    {
        /// <param name="param1">The value of the option.</param>
        public ValueOfTheOptionNotFoundError(string param1)
            : base(Severity.INFORMATION)
        {
            // Severity is INFORMATION despite the Error suffix, so it does not set the check-error
            // flag.
            this.ModuleName = "FwManagerCmd";
            this.MainModuleNumber = (int)MessageModules.CommandLineTools;
            this.SubModuleNumber = (int)MessageSubmodules.CLTFwManager;
            this.MessageCode = 24;
            this.DialogFormat = DialogFormat.MSG_TYPE0;
            this.AddParameter(param1);
        }
    }

    /// <summary>
    /// NO_ARC_AVAILABLE
    /// </summary>
    public class NO_ARC_AVAILABLE : BaseMessage
    {
        public NO_ARC_AVAILABLE()
            : base(Severity.ERROR)
        {
            this.ModuleName = "FwManagerCmd";
            this.MainModuleNumber = (int)MessageModules.CommandLineTools;
            this.SubModuleNumber = (int)MessageSubmodules.CLTFwManager;
            // Codes 25 to 34 run consecutively; insert new ones after 34 to keep them unique.
            this.MessageCode = 25;
            //Because of no parameter the dialog format has a simple message...
            this.DialogFormat = DialogFormat.NONE;
        }
    }
    /// <summary>
    /// EXIT_WITHOUT_CHANGES
    /// </summary>
    public class EXIT_WITHOUT_CHANGES : BaseMessage
    {
        public EXIT_WITHOUT_CHANGES()
            : base(Severity.INFORMATION)
        {
            this.ModuleName = "FwManagerCmd";
            this.MainModuleNumber = (int)MessageModules.CommandLineTools;
            this.SubModuleNumber = (int)MessageSubmodules.CLTFwManager;
            this.MessageCode = 26;
            //Because of no parameter the dialog format has a simple message...
            this.DialogFormat = DialogFormat.NONE;
        }
    }
    /// <summary>
    /// FWUPD_DLL_INIT_ERROR
    /// </summary>
    public class FWUPD_DLL_INIT_ERROR : BaseMessage
    {
        public FWUPD_DLL_INIT_ERROR()
            : base(Severity.ERROR)
        {
            this.ModuleName = "FwManagerCmd";
            this.MainModuleNumber = (int)MessageModules.CommandLineTools;
            this.SubModuleNumber = (int)MessageSubmodules.CLTFwManager;
            this.MessageCode = 27;
            //Because of no parameter the dialog format has a simple message...
            this.DialogFormat = DialogFormat.NONE;
        }
    }
    /// <summary>
    /// ARC_HANDLING_ERROR
    /// </summary>
    public class ARC_HANDLING_ERROR : BaseMessage
    {
        public ARC_HANDLING_ERROR()
            : base(Severity.ERROR)
        {
            this.ModuleName = "FwManagerCmd";
            this.MainModuleNumber = (int)MessageModules.CommandLineTools;
            this.SubModuleNumber = (int)MessageSubmodules.CLTFwManager;
            this.MessageCode = 28;
            // ERROR severity with DialogFormat NONE and no parameter.
            this.DialogFormat = DialogFormat.NONE;
        }
    }
    /// <summary>
    /// ARC_FORMAT_ERROR
    /// </summary>
    public class ARC_FORMAT_ERROR : BaseMessage
    {
        public ARC_FORMAT_ERROR()
            : base(Severity.ERROR)
        {
            this.ModuleName = "FwManagerCmd";
            this.MainModuleNumber = (int)MessageModules.CommandLineTools;
            this.SubModuleNumber = (int)MessageSubmodules.CLTFwManager;
            this.MessageCode = 29;
            this.DialogFormat = DialogFormat.NONE;
        }
    }
    /// <summary>
    /// ARC_NOT_FOUND_ERROR
    /// </summary>
    public class ARC_NOT_FOUND_ERROR : BaseMessage
    {
        public ARC_NOT_FOUND_ERROR()
            : base(Severity.ERROR)
        {
            this.ModuleName = "FwManagerCmd";
            this.MainModuleNumber = (int)MessageModules.CommandLineTools;
            this.SubModuleNumber = (int)MessageSubmodules.CLTFwManager;
            this.MessageCode = 30;
            // Unlike its neighbours, this one uses MSG_TYPE0 even though it adds no parameter.
            this.DialogFormat = DialogFormat.MSG_TYPE0;
        }
    }
    /// <summary>
    /// ARC_AND_PLATFORM_MISMATCH
    /// </summary>
    public class ARC_AND_PLATFORM_MISMATCH : BaseMessage
    {
        public ARC_AND_PLATFORM_MISMATCH()
            : base(Severity.ERROR)
        {
            this.ModuleName = "FwManagerCmd";
            this.MainModuleNumber = (int)MessageModules.CommandLineTools;
            this.SubModuleNumber = (int)MessageSubmodules.CLTFwManager;
            this.MessageCode = 31;
            this.DialogFormat = DialogFormat.NONE;
        }
    }
    /// <summary>
    /// INITIALIZATION_ERROR
    /// </summary>
    public class INITIALIZATION_ERROR : BaseMessage
    {
        public INITIALIZATION_ERROR()
            : base(Severity.ERROR)
        {
            this.ModuleName = "FwManagerCmd";
            this.MainModuleNumber = (int)MessageModules.CommandLineTools;
            this.SubModuleNumber = (int)MessageSubmodules.CLTFwManager;
            this.MessageCode = 32;
            this.DialogFormat = DialogFormat.NONE;
        }
    }
    /// <summary>
    /// FW_VERSIONS_DISPLAY_ERROR
    /// </summary>
    public class FW_VERSIONS_DISPLAY_ERROR : BaseMessage
    {
        public FW_VERSIONS_DISPLAY_ERROR()
            : base(Severity.ERROR)
        {
            this.ModuleName = "FwManagerCmd";
            this.MainModuleNumber = (int)MessageModules.CommandLineTools;
            this.SubModuleNumber = (int)MessageSubmodules.CLTFwManager;
            this.MessageCode = 33;
            this.DialogFormat = DialogFormat.NONE;
        }
    }
    /// <summary>
    /// FW_PROGRAM_ERROR
    /// </summary>
    public class FW_PROGRAM_ERROR : BaseMessage
    {
        public FW_PROGRAM_ERROR()
            : base(Severity.ERROR)
        {
            this.ModuleName = "FwManagerCmd";
            this.MainModuleNumber = (int)MessageModules.CommandLineTools;
            this.SubModuleNumber = (int)MessageSubmodules.CLTFwManager;
            this.MessageCode = 34;
            this.DialogFormat = DialogFormat.NONE;
        }
    }
}
