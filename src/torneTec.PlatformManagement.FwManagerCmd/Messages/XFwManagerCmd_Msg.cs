/*
 * Defines one message class per condition the firmware command tool can report, each deriving from
 * BaseMessage and doing all its work in its constructor. Every constructor passes a severity to
 * the base constructor and then sets the same module name and the same main and sub module
 * numbers. Only the severity, MessageCode, DialogFormat and an optional string set these classes
 * apart. Message codes run without gaps from 35 to 90 in declaration order, one per class. Four
 * classes take a single string and hand it to AddParameter after the identifying fields are set.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.PlatformManagement.FwManagerCmd.Messages
{
    /// <summary>
    /// Error severity, code 35, Classic dialog, no parameter: the first of a run whose codes climb
    /// by exactly one per class down to 90, so each code in this file belongs to exactly one class.
    /// </summary>
    public class FW_REPAIR_ERROR : BaseMessage
    {
        public FW_REPAIR_ERROR()
            : base(Severity.Error)
        {
            // This string is identical in every class of this file, and the two module numbers are
            // shared too, so within this module only MessageCode tells the messages apart.
            ModuleName = "FwManagerCmd";
            // Main and sub module numbers 6 and 1839 repeat unchanged in every class below.
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            // Code 35 here; codes 36 through 90 follow in the order the classes are declared.
            MessageCode = 35;
            // Classic is used by most classes; Default appears only for codes 54, 55, 59 to 63,
            // 70, 71, 76, 77 and 82 to 90.
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Same setup as the class above, with code 36; the next class takes 37.
    /// </summary>
    public class FW_UPDATE_ERROR : BaseMessage
    {
        public FW_UPDATE_ERROR()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 36;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class BFW_RESTORE_ERROR : BaseMessage
    {
        public BFW_RESTORE_ERROR()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 37;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Codes 38 through 43 belong to six Error classes whose names end in INIT_ERROR, all
    /// parameterless and all Classic.
    /// </summary>
    public class CMD_WIN_INIT_ERROR : BaseMessage
    {
        public CMD_WIN_INIT_ERROR()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 38;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class MSG_HANDLER_INIT_ERROR : BaseMessage
    {
        public MSG_HANDLER_INIT_ERROR()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 39;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class PLATFORM_MGR_INIT_ERROR : BaseMessage
    {
        /// <summary>
        /// Code 40, with the same fields set in the same order as the other classes from 38 to 43.
        /// </summary>
        public PLATFORM_MGR_INIT_ERROR()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 40;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class PROD_CONTEXT_INIT_ERROR : BaseMessage
    {
        public PROD_CONTEXT_INIT_ERROR()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 41;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class TEMP_DIR_INIT_ERROR : BaseMessage
    {
        public TEMP_DIR_INIT_ERROR()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 42;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class TRANSACTION_HELPER_INIT_ERROR : BaseMessage
    {
        public TRANSACTION_HELPER_INIT_ERROR()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 43;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Codes 44 through 48 continue as parameterless Error messages in Classic format.
    /// </summary>
    public class PF_ALLOCATED_ERROR : BaseMessage
    {
        public PF_ALLOCATED_ERROR()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 44;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Code 45, set up exactly like code 44 apart from the code value.
    /// </summary>
    public class FWUPD_DLL_LOAD_ERROR : BaseMessage
    {
        public FWUPD_DLL_LOAD_ERROR()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 45;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Code 46, Error, Classic, no parameter.
    /// </summary>
    public class ARC_INFO_ERROR : BaseMessage
    {
        public ARC_INFO_ERROR()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 46;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class PF_SELECTION_ERROR : BaseMessage
    {
        public PF_SELECTION_ERROR()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 47;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class PF_REGISTER_ERROR : BaseMessage
    {
        public PF_REGISTER_ERROR()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 48;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// First of the four classes taking a string; besides its fixed identifiers, param1 is the only
    /// data it carries.
    /// </summary>
    public class COMMON_ERROR_STRING : BaseMessage
    {
        /// <summary>
        /// param1 goes to AddParameter as given; the constructor makes no null or empty check
        /// before passing it on.
        /// </summary>
        public COMMON_ERROR_STRING(string param1)
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 49;
            DialogFormat = DialogFormat.Classic;
            // AddParameter runs last, after every identifying property is set, so the string is
            // attached to an already identified message.
            AddParameter(param1);
        }
    }

    /// <summary>
    /// Counterpart to code 49: both take one string, and they differ only in severity, Information
    /// here, and in the code, 50.
    /// </summary>
    public class COMMON_INFO_STRING : BaseMessage
    {
        /// <summary>
        /// Information comes through the base constructor; apart from the code, this is the only
        /// setup difference from the class above.
        /// </summary>
        public COMMON_INFO_STRING(string param1)
            : base(Severity.Information)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 50;
            DialogFormat = DialogFormat.Classic;
            // The single string is added in the same position and way as for code 49.
            AddParameter(param1);
        }
    }

    /// <summary>
    /// Codes 51 through 55 are parameterless Information messages; of these only 54 and 55 use the
    /// Default dialog format.
    /// </summary>
    public class ControlDeskNGInstanceFound : BaseMessage
    {
        public ControlDeskNGInstanceFound()
            : base(Severity.Information)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 51;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class FwManagerGuiFound : BaseMessage
    {
        public FwManagerGuiFound()
            : base(Severity.Information)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 52;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class FwManagerCmdFound : BaseMessage
    {
        public FwManagerCmdFound()
            : base(Severity.Information)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 53;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Code 54 is the first class in the file to use the Default dialog format.
    /// </summary>
    public class ControlDeskInstanceFound : BaseMessage
    {
        public ControlDeskInstanceFound()
            : base(Severity.Information)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 54;
            // Default instead of Classic is the only setup difference from code 53 apart from the
            // code value.
            DialogFormat = DialogFormat.Default;
        }
    }

    public class AutomationDeskFound : BaseMessage
    {
        public AutomationDeskFound()
            : base(Severity.Information)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 55;
            DialogFormat = DialogFormat.Default;
        }
    }

    /// <summary>
    /// Information, code 56, Classic and parameterless.
    /// </summary>
    public class UsageOptionInfo : BaseMessage
    {
        public UsageOptionInfo()
            : base(Severity.Information)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 56;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Error severity, as for codes 58 and 78, while the parameterless classes at codes 51 to 55
    /// use Information.
    /// </summary>
    public class MotionDeskInstanceFound : BaseMessage
    {
        public MotionDeskInstanceFound()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 57;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class ModelDeskInstanceFound : BaseMessage
    {
        public ModelDeskInstanceFound()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 58;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Codes 59 through 63 are parameterless Error messages that all use the Default dialog format.
    /// </summary>
    public class ARC_GOLDEN_CODE_AND_SILENT_MODE : BaseMessage
    {
        public ARC_GOLDEN_CODE_AND_SILENT_MODE()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 59;
            DialogFormat = DialogFormat.Default;
        }
    }

    /// <summary>
    /// Code 60, with the same severity and format as code 59.
    /// </summary>
    public class UnsupportedArchiveFormat : BaseMessage
    {
        public UnsupportedArchiveFormat()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 60;
            DialogFormat = DialogFormat.Default;
        }
    }

    public class ArchiveInconsistencyError : BaseMessage
    {
        public ArchiveInconsistencyError()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 61;
            DialogFormat = DialogFormat.Default;
        }
    }

    public class SecuredModeNoRepairError : BaseMessage
    {
        public SecuredModeNoRepairError()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 62;
            DialogFormat = DialogFormat.Default;
        }
    }

    public class CorruptBootFirmwareNoRepairError : BaseMessage
    {
        public CorruptBootFirmwareNoRepairError()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 63;
            DialogFormat = DialogFormat.Default;
        }
    }

    /// <summary>
    /// Code 64 returns to Information severity with the Classic format, which codes 64 through 69
    /// all share.
    /// </summary>
    public class CorruptBootFirmwareIncompleteInventory : BaseMessage
    {
        public CorruptBootFirmwareIncompleteInventory()
            : base(Severity.Information)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 64;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class RestoreBootFwSucceeded : BaseMessage
    {
        public RestoreBootFwSucceeded()
            : base(Severity.Information)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 65;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Takes one string and adds it with AddParameter once the code 66 fields are set.
    /// </summary>
    public class RestoreBootFwSucceededVersionInfo : BaseMessage
    {
        public RestoreBootFwSucceededVersionInfo(string param1)
            : base(Severity.Information)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 66;
            DialogFormat = DialogFormat.Classic;
            // The parameter is added after the identifying properties, in the same order as in the
            // other classes that take a string.
            AddParameter(param1);
        }
    }

    public class PowerCycleAfterRestore : BaseMessage
    {
        public PowerCycleAfterRestore()
            : base(Severity.Information)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 67;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Information severity, code 68, no parameter.
    /// </summary>
    public class RestroeBootFwFailed : BaseMessage
    {
        public RestroeBootFwFailed()
            : base(Severity.Information)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 68;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Takes one string like code 66; the classes with a parameter in this file are codes 49, 50,
    /// 66 and 69.
    /// </summary>
    public class BootFwRestoreConfirmation : BaseMessage
    {
        public BootFwRestoreConfirmation(string param1)
            : base(Severity.Information)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 69;
            DialogFormat = DialogFormat.Classic;
            // Added last, matching the order used for codes 49, 50 and 66.
            AddParameter(param1);
        }
    }

    /// <summary>
    /// Codes 70 and 71 are parameterless Error messages in Default format.
    /// </summary>
    public class CorruptBootFirmwareNoProgramError : BaseMessage
    {
        public CorruptBootFirmwareNoProgramError()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 70;
            DialogFormat = DialogFormat.Default;
        }
    }

    public class ARC_BOOT_FW_CORRUPT_AND_SILENT_MODE : BaseMessage
    {
        public ARC_BOOT_FW_CORRUPT_AND_SILENT_MODE()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 71;
            DialogFormat = DialogFormat.Default;
        }
    }

    /// <summary>
    /// Codes 72 to 75 are the only Warning messages in the file, all Classic and parameterless.
    /// </summary>
    public class SecuredModeViewWarning : BaseMessage
    {
        public SecuredModeViewWarning()
            : base(Severity.Warning)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 72;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class SecuredModeFirmwareUpdateWarning : BaseMessage
    {
        public SecuredModeFirmwareUpdateWarning()
            : base(Severity.Warning)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 73;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Code 74 matches code 73 in every field but the code.
    /// </summary>
    public class SecuredModeFirmwareUpdateWarningDS1007 : BaseMessage
    {
        public SecuredModeFirmwareUpdateWarningDS1007()
            : base(Severity.Warning)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 74;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class SecuredModeViewWarningDS1007 : BaseMessage
    {
        public SecuredModeViewWarningDS1007()
            : base(Severity.Warning)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 75;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Codes 76 and 77 return to Error severity with the Default format.
    /// </summary>
    public class ARC_HANDLING_ACTIVE_RELEASE_NOT_SUPPORTED_ERROR : BaseMessage
    {
        public ARC_HANDLING_ACTIVE_RELEASE_NOT_SUPPORTED_ERROR()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 76;
            DialogFormat = DialogFormat.Default;
        }
    }

    public class ARC_HANDLING_ACTIVE_RELEASE_ARCHIVE_NOT_FOUND_ERROR : BaseMessage
    {
        public ARC_HANDLING_ACTIVE_RELEASE_ARCHIVE_NOT_FOUND_ERROR()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 77;
            DialogFormat = DialogFormat.Default;
        }
    }

    /// <summary>
    /// Error severity, code 78, Classic dialog format, no parameter.
    /// </summary>
    public  class ConfigurationDeskInstanceFound : BaseMessage
    {
        public ConfigurationDeskInstanceFound()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 78;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Codes 79 to 81 are parameterless Information messages in Classic format.
    /// </summary>
    public class SCALEXIOUpdFinishRebootInfo : BaseMessage
    {
        public SCALEXIOUpdFinishRebootInfo()
            : base(Severity.Information)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 79;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class SCALEXIOAccessRebootInfo : BaseMessage
    {
        public SCALEXIOAccessRebootInfo()
            : base(Severity.Information)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 80;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class ARCHIVE_FORMAT_OUTDATED : BaseMessage
    {
        public ARCHIVE_FORMAT_OUTDATED()
            : base(Severity.Information)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 81;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// From code 82 to the last class, code 90, every message is a parameterless Error with the
    /// Default format.
    /// </summary>
    public class ARC_HANDLING_ACTIVE_RELEASE_NOT_SPECIFIED_ERROR : BaseMessage
    {
        public ARC_HANDLING_ACTIVE_RELEASE_NOT_SPECIFIED_ERROR()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 82;
            DialogFormat = DialogFormat.Default;
        }
    }

    public class ARC_HANDLING_PLATFORM_IN_UNDEFINED_STATE_ERROR : BaseMessage
    {
        public ARC_HANDLING_PLATFORM_IN_UNDEFINED_STATE_ERROR()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 83;
            DialogFormat = DialogFormat.Default;
        }
    }

    public class ARC_HANDLING_UPDATE_SERVER_COMMUNICATION_FAILED : BaseMessage
    {
        public ARC_HANDLING_UPDATE_SERVER_COMMUNICATION_FAILED()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 84;
            DialogFormat = DialogFormat.Default;
        }
    }

    /// <summary>
    /// Codes 85 and 86 mirror each other, differing only in the code value.
    /// </summary>
    public class ARC_HANDLING_NO_64BIT_ARCHIVE : BaseMessage
    {
        public ARC_HANDLING_NO_64BIT_ARCHIVE()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 85;
            DialogFormat = DialogFormat.Default;
        }
    }

    public class ARC_HANDLING_NO_32BIT_ARCHIVE : BaseMessage
    {
        public ARC_HANDLING_NO_32BIT_ARCHIVE()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 86;
            DialogFormat = DialogFormat.Default;
        }
    }

    /// <summary>
    /// Codes 87 to 90 share one setup and differ only in MessageCode.
    /// </summary>
    public class PF_HANDLING_PLATFORM_IN_UPDATE_MODE : BaseMessage
    {
        public PF_HANDLING_PLATFORM_IN_UPDATE_MODE()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 87;
            DialogFormat = DialogFormat.Default;
        }
    }

    public class PF_HANDLING_INVENTORY_INCONSISTENT : BaseMessage
    {
        public PF_HANDLING_INVENTORY_INCONSISTENT()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 88;
            DialogFormat = DialogFormat.Default;
        }
    }

    public class PF_HANDLING_PHS_PF_ROOT_INV_LD_ERR : BaseMessage
    {
        public PF_HANDLING_PHS_PF_ROOT_INV_LD_ERR()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 89;
            DialogFormat = DialogFormat.Default;
        }
    }

    /// <summary>
    /// Code 90 closes the run; with each code from 35 to 90 used once, any code outside that range
    /// is still unused in this module.
    /// </summary>
    public class PF_HANDLING_COMMON_ROOT_INV_LD_ERR : BaseMessage
    {
        public PF_HANDLING_COMMON_ROOT_INV_LD_ERR()
            : base(Severity.Error)
        {
            ModuleName = "FwManagerCmd";
            MainModuleNumber = 6;
            SubModuleNumber = 1839;
            MessageCode = 90;
            // As for every Default-format class from code 82 on, no parameter is added.
            DialogFormat = DialogFormat.Default;
        }
    }
}
