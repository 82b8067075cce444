/*
 * Defines the engine's messages as BaseMessage subclasses, each of whose constructors fixes the
 * module name and numbers, its own message code, its severity and its dialog format. Five of them
 * also take one text parameter. The Information messages use LogAndTextOnly, while the errors and
 * the two warnings use Classic. LogFileHelper builds InfoOutputToLog for its version lines and
 * writes any message as its class name followed by its parameters, so the parameterless ones are
 * logged as their name alone.
 */
using torneTec.Common.MessageHandler;

namespace torneTec.PlatformManagement.FwUpdateManager.Messages
{
    // The messages of the firmware update engine: module 6, submodule 1841; their texts are in
    // MessageCatalog.6.1841.xml (copied to bin/). Messages of severity Information are written to the log only.

    public class InfoOutputToLog : BaseMessage
    {
        /// <summary>
        /// Code 1. LogFileVersionsForUpdateWrite passes one line per command list element, built
        /// from its firmware type, hardware version and archive version.
        /// </summary>
        public InfoOutputToLog(string text)
            : base(Severity.Information)
        {
            // ModuleName and the two module numbers are the same literals in all 33 classes here,
            // so changing one means changing every constructor.
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 1;
            DialogFormat = DialogFormat.LogAndTextOnly;
            // When the message reports parameters, LogFileWrite appends this text after ": ", e.g.
            // "InfoOutputToLog: Firmware A: hardware 1, archive 2".
            AddParameter(text);
        }
    }

    /// <summary>
    /// Differs from InfoOutputToLog only in its code, 2, and its class name, which LogFileWrite
    /// puts at the start of the log line.
    /// </summary>
    public class InfoOutputToLogView : BaseMessage
    {
        public InfoOutputToLogView(string text)
            : base(Severity.Information)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 2;
            DialogFormat = DialogFormat.LogAndTextOnly;
            AddParameter(text);
        }
    }

    /// <summary>
    /// Code 3, an error that carries the caller's text, as PlatformRebootDetectError does; it goes
    /// to the Classic dialog rather than only to the log.
    /// </summary>
    public class ErrorOutputToLogView : BaseMessage
    {
        public ErrorOutputToLogView(string text)
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 3;
            DialogFormat = DialogFormat.Classic;
            AddParameter(text);
        }
    }

    /// <summary>
    /// Codes 4 to 16 are archive errors without parameters, so all a user sees beyond the class is
    /// its catalog text.
    /// </summary>
    public class ArchiveNotFoundError : BaseMessage
    {
        public ArchiveNotFoundError()
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 4;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Code 5, one above ArchiveNotFoundError. Neither takes a parameter, so the catalog text is
    /// all either shows.
    /// </summary>
    public class DefaultArchiveNotFoundError : BaseMessage
    {
        public DefaultArchiveNotFoundError()
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 5;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Code 6. ArchiveFormatOutdated (7) and UnsupportedArchiveFormat (9) are separate classes, so
    /// each reaches the log under its own name.
    /// </summary>
    public class ArchiveFormatError : BaseMessage
    {
        public ArchiveFormatError()
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 6;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Code 7, with Error severity and the Classic dialog like every archive error here.
    /// </summary>
    public class ArchiveFormatOutdated : BaseMessage
    {
        public ArchiveFormatOutdated()
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 7;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Code 8. It has no parameter, so its LogFileWrite line is just the time and the class name.
    /// </summary>
    public class ArchiveConsistencyError : BaseMessage
    {
        public ArchiveConsistencyError()
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 8;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Code 9. The constructor takes nothing, so no detail of the format met can be attached.
    /// </summary>
    public class UnsupportedArchiveFormat : BaseMessage
    {
        public UnsupportedArchiveFormat()
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 9;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Code 10. ArchiveDoesNotSupport32Bit has 11; the two share severity and format and differ
    /// only in code and class.
    /// </summary>
    public class ArchiveDoesNotSupport64Bit : BaseMessage
    {
        public ArchiveDoesNotSupport64Bit()
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 10;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class ArchiveDoesNotSupport32Bit : BaseMessage
    {
        public ArchiveDoesNotSupport32Bit()
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 11;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Code 12, a parameterless Error like its neighbours.
    /// </summary>
    public class ArchivePlatformMismatchError : BaseMessage
    {
        public ArchivePlatformMismatchError()
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 12;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Codes 13 to 15 follow in class order, and their constructors differ only in MessageCode.
    /// </summary>
    public class ArchiveExtractDirectoryError : BaseMessage
    {
        public ArchiveExtractDirectoryError()
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 13;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class ArchiveExtractToolError : BaseMessage
    {
        public ArchiveExtractToolError()
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 14;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class ArchiveExtractToolTimeout : BaseMessage
    {
        public ArchiveExtractToolTimeout()
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 15;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Code 16 ends the run of archive errors that began at 4.
    /// </summary>
    public class CommonArchiveError : BaseMessage
    {
        public CommonArchiveError()
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 16;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Codes 17 and 18 are the BaseFwUpdater errors, both Classic and without parameters.
    /// </summary>
    public class BaseFwUpdaterLoadError : BaseMessage
    {
        public BaseFwUpdaterLoadError()
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 17;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class BaseFwUpdaterVersionMismatchError : BaseMessage
    {
        public BaseFwUpdaterVersionMismatchError()
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 18;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Codes 19 to 22 cover the platform and its inventory, again as parameterless errors.
    /// </summary>
    public class PlatformAccessError : BaseMessage
    {
        public PlatformAccessError()
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 19;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class PlatformInventoryFormatError : BaseMessage
    {
        public PlatformInventoryFormatError()
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 20;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Code 21, with Error severity and the Classic dialog.
    /// </summary>
    public class PlatformInUpdateMode : BaseMessage
    {
        public PlatformInUpdateMode()
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 21;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class InventoryInconsistentError : BaseMessage
    {
        public InventoryInconsistentError()
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 22;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Codes 23 and 24 are the only Warning messages here, yet they keep the Classic dialog the
    /// errors use.
    /// </summary>
    public class InventoryDS1103ApplRunning : BaseMessage
    {
        public InventoryDS1103ApplRunning()
            : base(Severity.Warning)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 23;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Code 24, identical to code 23 except for its code and class name.
    /// </summary>
    public class InventoryDS1103ApplRunningDos : BaseMessage
    {
        public InventoryDS1103ApplRunningDos()
            : base(Severity.Warning)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 24;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Codes 25 to 31 are parameterless errors, one class each, whose texts come from the catalog
    /// alone.
    /// </summary>
    public class ControlDeskNGInstanceFound : BaseMessage
    {
        public ControlDeskNGInstanceFound()
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 25;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class ControlDeskInstanceFound : BaseMessage
    {
        public ControlDeskInstanceFound()
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 26;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class AutomationDeskFound : BaseMessage
    {
        public AutomationDeskFound()
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 27;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class ModelDeskInstanceFound : BaseMessage
    {
        public ModelDeskInstanceFound()
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 28;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class MotionDeskInstanceFound : BaseMessage
    {
        public MotionDeskInstanceFound()
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 29;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Code 30; FwManagerCmdFound follows with 31, the last of this run.
    /// </summary>
    public class FwManagerGuiFound : BaseMessage
    {
        public FwManagerGuiFound()
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 30;
            DialogFormat = DialogFormat.Classic;
        }
    }

    public class FwManagerCmdFound : BaseMessage
    {
        public FwManagerCmdFound()
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 31;
            DialogFormat = DialogFormat.Classic;
        }
    }

    /// <summary>
    /// Code 32 has the same shape as InfoOutputToLog (Information, LogAndTextOnly and one text
    /// parameter) but its own code and class.
    /// </summary>
    public class PlatformRebootGui : BaseMessage
    {
        public PlatformRebootGui(string text)
            : base(Severity.Information)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 32;
            DialogFormat = DialogFormat.LogAndTextOnly;
            AddParameter(text);
        }
    }

    /// <summary>
    /// Code 33 is the highest code used, so a new message would take 34 and a matching catalog
    /// entry.
    /// </summary>
    public class PlatformRebootDetectError : BaseMessage
    {
        public PlatformRebootDetectError(string text)
            : base(Severity.Error)
        {
            ModuleName = "FwUpdateManager";
            MainModuleNumber = 6;
            SubModuleNumber = 1841;
            MessageCode = 33;
            DialogFormat = DialogFormat.Classic;
            // The text is the only parameter, so LogFileWrite logs it after the class name, as
            // "PlatformRebootDetectError: " followed by the text.
            AddParameter(text);
        }
    }
}
