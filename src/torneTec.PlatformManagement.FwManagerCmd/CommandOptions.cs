using System.Collections.Generic;
using System.Linq;

namespace torneTec.PlatformManagement.FwManagerCmd
{
    /// <summary>
    /// The options of one command line as CommandLineHelper sets them: a command (view, update,
    /// program, repair, restore boot firmware, support info), its attributes and the target.
    /// </summary>
    class CommandOptions
    {
        /// <summary>
        /// The options that validCheck tells apart: the commands, the attributes and the targets
        /// given.
        /// </summary>
        internal enum Options
        {
            None,
            CmdView,
            CmdUpdate,
            CmdProgram,
            CmdRepair,
            CmdRestoreBfw,
            CmdSupportInfo,
            PlatformStringSet,
            PlatformTypeSet,
            ArchiveFileNameSet,
            NetClientSet,
            PortAddressSet,
            SerialNumberSet,
            AttribArchive,
            AttribHardware,
            AttribSelect,
            AttribAllowPartial,
            AttribSilent,
            AttribSupersilent,
            AttribOverwriteCustom,
            AttribPreserveCustom,
            AttribList,
            AttribRepair,
            AttribArcSelect,
        }

        /// <summary>The option's name on the command line, as the messages name it.</summary>
        private static readonly Dictionary<Options, string> optionNames = new Dictionary<Options, string>
        {
            { Options.CmdView, "view" },
            { Options.CmdUpdate, "update" },
            { Options.CmdProgram, "program" },
            { Options.CmdRepair, "repair" },
            { Options.CmdRestoreBfw, "restore_bfw" },
            { Options.CmdSupportInfo, "supportinfo" },
            { Options.PlatformStringSet, "platform" },
            { Options.PlatformTypeSet, "platform_type" },
            { Options.ArchiveFileNameSet, "arcfile" },
            { Options.NetClientSet, "ip_address" },
            { Options.PortAddressSet, "port_address" },
            { Options.SerialNumberSet, "serial_number" },
            { Options.AttribArchive, "archive" },
            { Options.AttribHardware, "hardware" },
            { Options.AttribSelect, "select" },
            { Options.AttribAllowPartial, "allow_partial" },
            { Options.AttribSilent, "silent" },
            { Options.AttribSupersilent, "supersilent" },
            { Options.AttribOverwriteCustom, "overwrite_custom" },
            { Options.AttribPreserveCustom, "preserve_custom" },
            { Options.AttribList, "list" },
            { Options.AttribRepair, "all" },
            { Options.AttribArcSelect, "arcselect" },
        };

        internal bool IsValid;
        internal bool HelpRequired;
        internal bool HelpShortRequired;
        internal bool PlatformConnectionRequired;
        internal bool PlatformTypeUserSelect;

        internal bool CmdView;
        internal bool CmdUpdate;
        internal bool CmdProgram;
        internal bool CmdRepair;
        internal bool CmdRestoreBfw;
        internal bool CmdSupportInfo;

        internal bool AttribArchive;
        internal bool AttribHardware;
        internal bool AttribSelect;
        internal bool AttribAllowPartial;
        internal bool AttribSilent;
        internal bool AttribSupersilent;
        internal bool AttribOverwriteCustom;
        internal bool AttribPreserveCustom;
        internal bool AttribList;
        internal bool AttribRepair;
        internal bool AttribArcSelect;

        /// <summary>The platform name (-pl); null when not given.</summary>
        internal string PlatformString;

        /// <summary>The platform type (-pt); null when not given.</summary>
        internal string PlatformType;

        /// <summary>The archive file (-f); null when not given.</summary>
        internal string ArchiveFileName;

        /// <summary>The IP address of the board (-ip); null when not given.</summary>
        internal string NetClient;

        /// <summary>The port address of the board (-pa); null when not given.</summary>
        internal string PortAddress;

        /// <summary>The serial number of the board (-sn); null when not given.</summary>
        internal string SerialNumber;

        internal bool PlatformStringSet => PlatformString != null;

        internal bool PlatformTypeSet => PlatformType != null;

        internal bool ArchiveFileNameSet => ArchiveFileName != null;

        internal bool NetClientSet => NetClient != null;

        internal bool PortAddressSet => PortAddress != null;

        internal bool SerialNumberSet => SerialNumber != null;

        /// <summary>Whether the option is set.</summary>
        private bool IsSet(Options option)
        {
            switch (option)
            {
                case Options.CmdView: return CmdView;
                case Options.CmdUpdate: return CmdUpdate;
                case Options.CmdProgram: return CmdProgram;
                case Options.CmdRepair: return CmdRepair;
                case Options.CmdRestoreBfw: return CmdRestoreBfw;
                case Options.CmdSupportInfo: return CmdSupportInfo;
                case Options.PlatformStringSet: return PlatformStringSet;
                case Options.PlatformTypeSet: return PlatformTypeSet;
                case Options.ArchiveFileNameSet: return ArchiveFileNameSet;
                case Options.NetClientSet: return NetClientSet;
                case Options.PortAddressSet: return PortAddressSet;
                case Options.SerialNumberSet: return SerialNumberSet;
                case Options.AttribArchive: return AttribArchive;
                case Options.AttribHardware: return AttribHardware;
                case Options.AttribSelect: return AttribSelect;
                case Options.AttribAllowPartial: return AttribAllowPartial;
                case Options.AttribSilent: return AttribSilent;
                case Options.AttribSupersilent: return AttribSupersilent;
                case Options.AttribOverwriteCustom: return AttribOverwriteCustom;
                case Options.AttribPreserveCustom: return AttribPreserveCustom;
                case Options.AttribList: return AttribList;
                case Options.AttribRepair: return AttribRepair;
                case Options.AttribArcSelect: return AttribArcSelect;
                default: return false;
            }
        }

        /// <summary>
        /// Null where only the allowed options are set, else the name of the first other option
        /// that is set.
        /// </summary>
        internal string validCheck(Options[] allowed)
        {
            Options other = optionNames.Keys.FirstOrDefault(option => IsSet(option) && !allowed.Contains(option));
            return other == Options.None ? null : optionNames[other];
        }
    }
}
