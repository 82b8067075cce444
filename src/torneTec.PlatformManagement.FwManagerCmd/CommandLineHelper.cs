/*
 * Turns the program's command-line arguments into a validated CommandOptions object.
 * GetCommandOptions handles help switches first. Otherwise CreateCommandOptions walks the
 * arguments recursively, setting one flag or value per option token and consuming the value that
 * follows a value-taking option. GetCommandOptions then derives defaults such as the update
 * command and the list attribute, runs CommandOptionsCheck to reject forbidden combinations and
 * malformed values, and normalizes some values in place. Each rejection logs or queues a message
 * and throws CommandOptionException, which GetCommandOptions turns into IsValid false; any other
 * exception passes to the caller.
 */
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.FwManagerCmd.Messages;
using torneTec.PlatformManagement.FwManagerInterface;
using torneTec.PlatformManagement.FwManagerInterface.FwManagerServices;
using torneTec.PlatformManagement.FwManagerInterface.UpdateServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace torneTec.PlatformManagement.FwManagerCmd
{
    /// <summary>
    /// Parsing keeps no state in this class: each call writes only into the CommandOptions instance
    /// and the message list the caller passes in. The one static member is the message handler
    /// accessor below, and none of the parsing methods read it.
    /// </summary>
    internal static class CommandLineHelper
    {
        /// <summary>
        /// Backing store for MsgHandlerAccessor. Because the field is internal, code in this
        /// assembly can also read and write it directly, with the same effect as going through the
        /// property.
        /// </summary>
        internal static MessageHandlerAccessor msgHandlerAccessor;
        public static MessageHandlerAccessor MsgHandlerAccessor 
        { 
            get { return msgHandlerAccessor; }
            set { msgHandlerAccessor = value; }
        }

        /// <summary>
        /// Returns a CommandOptions whose IsValid tells the caller whether to proceed. Help
        /// requests and rejected arguments both give IsValid false, so callers must look at
        /// HelpRequired to tell them apart. Unknown tokens and missing values are queued in
        /// messageList, while duplicate options and the checks in CommandOptionsCheck report
        /// through ConsoleOutput instead.
        /// </summary>
        internal static CommandOptions GetCommandOptions(string[] args, ref List<BaseMessage> messageList)
        {
            CommandOptions commandOptions = new CommandOptions();

            // Help is found by an exact token anywhere in args, before any parsing, so the other
            // arguments are neither parsed nor checked. If both '-?' and '-??' appear, this first
            // branch wins and the full help is chosen.
            if (args.Contains("/?") || args.Contains("-?"))
            {
                commandOptions.IsValid = false;
                commandOptions.HelpRequired = true;
                commandOptions.HelpShortRequired = false;
            }
            else if (args.Contains("/??") || args.Contains("-??"))
            {
                commandOptions.IsValid = false;
                commandOptions.HelpRequired = true;
                commandOptions.HelpShortRequired = true;
            }
            else
            {
                try
                {
                    // Parsing has to finish before the derivations below, because they read the
                    // flags it sets. A CommandOptionException thrown during parsing skips
                    // everything down to the catch, so no defaults are applied to a rejected
                    // command line.
                    CreateCommandOptions(args, ref commandOptions, ref messageList);

                    // Starts false so that only the else-if branch below can require a connection;
                    // supportinfo and restore_bfw never set it.
                    commandOptions.PlatformConnectionRequired = false;
                    // Because && binds tighter than ||, this reads as (view with archive, without
                    // hardware and without a platform string) or restore_bfw. Either case needs no
                    // connection and lets the user pick the platform type instead. Example: '-v
                    // -ar' gets PlatformTypeUserSelect true, while '-v -ar -hw' falls through and
                    // requires a connection.
                    if (commandOptions.CmdView && commandOptions.AttribArchive && commandOptions.AttribHardware == false && commandOptions.PlatformString == null || commandOptions.CmdRestoreBfw == true)
                    {
                        commandOptions.PlatformTypeUserSelect = true;
                    }
                    else if (commandOptions.CmdSupportInfo == false && commandOptions.CmdRestoreBfw == false)
                    {
                        commandOptions.PlatformConnectionRequired = true;
                    }

                    // When no command is named, update is assumed, so '-pl Board1' alone runs an
                    // update. supportinfo is not part of this test, so '-s' alone also gets
                    // CmdUpdate set here; the supportinfo branch of CommandOptionsCheck clears it
                    // again.
                    if (commandOptions.CmdUpdate == false && commandOptions.CmdRestoreBfw == false && commandOptions.CmdProgram == false && commandOptions.CmdView == false && commandOptions.CmdRepair == false)
                    {
                        commandOptions.CmdUpdate = true;
                    }

                    // A command that needs a connection but has no platform string falls back to
                    // listing platforms. Example: '-u' alone ends up with both CmdUpdate and
                    // AttribList true.
                    if (commandOptions.PlatformConnectionRequired == true && commandOptions.CmdRestoreBfw == false)
                    {
                        if ((commandOptions.PlatformString == null) || (commandOptions.PlatformString.Equals("")))
                        {
                            if (commandOptions.AttribList == false)
                            {
                                commandOptions.AttribList = true;
                            }
                        }
                    }

                    // Runs after the defaults above, so an injected CmdUpdate or AttribList is
                    // validated just like user input. This is why the supportinfo branch of
                    // CommandOptionsCheck clears those two flags before it checks anything.
                    CommandOptionsCheck(commandOptions);

                    // Supersilent implies silent, but only after CommandOptionsCheck has run. If
                    // this line moved above the check, every supersilent run would fail the
                    // 'silent and supersilent' conflict test.
                    if (commandOptions.AttribSupersilent == true)
                    {
                        commandOptions.AttribSilent = true;
                    }

                    commandOptions.IsValid = true;
                }
                catch (CommandOptionException)
                {
                    // A rejected option only marks the result invalid. The message was already
                    // logged or queued at the point where the exception was thrown.
                    commandOptions.IsValid = false;
                }
                catch (Exception)
                {
                    // Everything else goes to the caller instead of being reported as an invalid
                    // option.
                    throw;
                }
            }

            return commandOptions;
        }

        /// <summary>
        /// Checks each command that is set against the options it allows, then against pairs of
        /// allowed options that still exclude each other. It throws CommandOptionException on the
        /// first problem, after logging it. The command blocks run one after another on the same
        /// object. Besides checking, it normalizes PlatformType to upper case and, for port-address
        /// restores, replaces PortAddress with a decimal string, so later code sees those forms.
        /// </summary>
        internal static void CommandOptionsCheck(CommandOptions commandOptions)
        {
            string str;

            if (commandOptions.CmdSupportInfo)
            {
                // The defaulting in GetCommandOptions may have turned on CmdUpdate and AttribList.
                // Clearing them here keeps those injected flags from counting against supportinfo,
                // and a list option the user typed is dropped the same way.
                commandOptions.AttribList = false;
                commandOptions.CmdUpdate = false;
                // validCheck receives the options this command allows, and a non-null result means
                // some other option is set. The other blocks put that result into their error
                // message; with a one-element list, supportinfo has to stand alone.
                str = commandOptions.validCheck(new CommandOptions.Options[1] { CommandOptions.Options.CmdSupportInfo });
                if (str != null)
                {
                    ConsoleOutput.errorOutputAndLog("Option 'supportinfo' can not be combined with any other option.");
                    throw new CommandOptionException();
                }
            }

            // program allows archive file, platform, list, select, allow_partial, all, silent,
            // supersilent and arcselect. validCheck rejects anything else, including a second
            // command, and the tests below reject pairs from that set that cannot be used
            // together.
            if (commandOptions.CmdProgram)
            {
                // program mit options check
                str = commandOptions.validCheck(new CommandOptions.Options[10] { CommandOptions.Options.CmdProgram,
                CommandOptions.Options.ArchiveFileNameSet,
                CommandOptions.Options.PlatformStringSet,
                CommandOptions.Options.AttribList,
                CommandOptions.Options.AttribSelect,
                CommandOptions.Options.AttribAllowPartial,
                CommandOptions.Options.AttribRepair,
                CommandOptions.Options.AttribSilent,
                CommandOptions.Options.AttribSupersilent,
                CommandOptions.Options.AttribArcSelect });
                if (str != null)
                {
                    ConsoleOutput.errorOutputAndLog("Option 'program' can not be combined with option '" + str + "'.");
                    throw new CommandOptionException();
                }
                if (commandOptions.PlatformStringSet && commandOptions.AttribList)
                {
                    ConsoleOutput.errorOutputAndLog("Options 'platform' and 'list' can not be combined.");
                    throw new CommandOptionException();
                }
                if (commandOptions.AttribSelect && commandOptions.AttribSilent)
                {
                    ConsoleOutput.errorOutputAndLog("Options 'select' and 'silent' can not be combined.");
                    throw new CommandOptionException();
                }
                if (commandOptions.AttribSelect && commandOptions.AttribSupersilent)
                {
                    ConsoleOutput.errorOutputAndLog("Options 'select' and 'supersilent' can not be combined.");
                    throw new CommandOptionException();
                }
                // 'all' is the user-facing name of the AttribRepair flag, as the -all/-a case in
                // CreateCommandOptions shows.
                if (commandOptions.AttribSelect && commandOptions.AttribRepair)
                {
                    ConsoleOutput.errorOutputAndLog("Options 'select' and 'all' can not be combined.");
                    throw new CommandOptionException();
                }
                if (commandOptions.AttribSelect && commandOptions.AttribAllowPartial)
                {
                    ConsoleOutput.errorOutputAndLog("Options 'select' and 'allow_partial' can not be combined.");
                    throw new CommandOptionException();
                }
                if (commandOptions.AttribSilent && commandOptions.AttribSupersilent)
                {
                    ConsoleOutput.errorOutputAndLog("Options 'silent' and 'supersilent' can not be combined.");
                    throw new CommandOptionException();
                }
                if (commandOptions.AttribArcSelect && commandOptions.ArchiveFileNameSet)
                {
                    ConsoleOutput.errorOutputAndLog("Options 'arcselect' and 'arcfile' can not be combined.");
                    throw new CommandOptionException();
                }
            }

            // repair accepts the same companion options as program, except allow_partial and all.
            if (commandOptions.CmdRepair)
            {
                // Repair mit options check
                str = commandOptions.validCheck(new CommandOptions.Options[8] { CommandOptions.Options.CmdRepair,
                CommandOptions.Options.ArchiveFileNameSet,
                CommandOptions.Options.PlatformStringSet,
                CommandOptions.Options.AttribList,
                CommandOptions.Options.AttribSelect,
                CommandOptions.Options.AttribSilent,
                CommandOptions.Options.AttribSupersilent,
                CommandOptions.Options.AttribArcSelect});
                if (str != null)
                {
                    ConsoleOutput.errorOutputAndLog("Option 'repair' can not be combined with option '" + str + "'.");
                    throw new CommandOptionException();
                }
                if (commandOptions.PlatformStringSet && commandOptions.AttribList)
                {
                    ConsoleOutput.errorOutputAndLog("Options 'platform' and 'list' can not be combined.");
                    throw new CommandOptionException();
                }
                if (commandOptions.AttribSelect && commandOptions.AttribSilent)
                {
                    ConsoleOutput.errorOutputAndLog("Options 'select' and 'silent' can not be combined.");
                    throw new CommandOptionException();
                }
                if (commandOptions.AttribSelect && commandOptions.AttribSupersilent)
                {
                    ConsoleOutput.errorOutputAndLog("Options 'select' and 'supersilent' can not be combined.");
                    throw new CommandOptionException();
                }
                if (commandOptions.AttribSilent && commandOptions.AttribSupersilent)
                {
                    ConsoleOutput.errorOutputAndLog("Options 'silent' and 'supersilent' can not be combined.");
                    throw new CommandOptionException();
                }
                if (commandOptions.AttribArcSelect && commandOptions.ArchiveFileNameSet)
                {
                    ConsoleOutput.errorOutputAndLog("Options 'arcselect' and 'arcfile' can not be combined.");
                    throw new CommandOptionException();
                }
            }

            // update accepts program's companions minus select, allow_partial and all, and adds
            // overwrite_custom and preserve_custom. Because GetCommandOptions may set CmdUpdate by
            // default, this block also runs when no command was typed.
            if (commandOptions.CmdUpdate)
            {
                // update mit options check
                str = commandOptions.validCheck(new CommandOptions.Options[9] { CommandOptions.Options.CmdUpdate,
                CommandOptions.Options.ArchiveFileNameSet,
                CommandOptions.Options.PlatformStringSet,
                CommandOptions.Options.AttribList,
                CommandOptions.Options.AttribSilent,
                CommandOptions.Options.AttribSupersilent,
                CommandOptions.Options.AttribArcSelect,
                CommandOptions.Options.AttribOverwriteCustom,
                CommandOptions.Options.AttribPreserveCustom});
                if (str != null)
                {
                    ConsoleOutput.errorOutputAndLog("Option 'update' can not be combined with option '" + str + "'.");
                    throw new CommandOptionException();
                }
                if (commandOptions.PlatformStringSet && commandOptions.AttribList)
                {
                    ConsoleOutput.errorOutputAndLog("Options 'platform' and 'list' can not be combined.");
                    throw new CommandOptionException();
                }
                if (commandOptions.AttribSelect && commandOptions.AttribSilent)
                {
                    ConsoleOutput.errorOutputAndLog("Options 'select' and 'silent' can not be combined.");
                    throw new CommandOptionException();
                }
                if (commandOptions.AttribSelect && commandOptions.AttribSupersilent)
                {
                    ConsoleOutput.errorOutputAndLog("Options 'select' and 'supersilent' can not be combined.");
                    throw new CommandOptionException();
                }
                if (commandOptions.AttribSilent && commandOptions.AttribSupersilent)
                {
                    ConsoleOutput.errorOutputAndLog("Options 'silent' and 'supersilent' can not be combined.");
                    throw new CommandOptionException();
                }
                if (commandOptions.AttribArcSelect && commandOptions.ArchiveFileNameSet)
                {
                    ConsoleOutput.errorOutputAndLog("Options 'arcselect' and 'arcfile' can not be combined.");
                    throw new CommandOptionException();
                }
            }

            // view accepts platform_type, archive and hardware in addition to the archive-file,
            // platform, list and arcselect options. It allows silent but not supersilent.
            if (commandOptions.CmdView)
            {
                // view mit options check
                str = commandOptions.validCheck(new CommandOptions.Options[9] { CommandOptions.Options.CmdView,
                CommandOptions.Options.ArchiveFileNameSet,
                CommandOptions.Options.PlatformStringSet,
                CommandOptions.Options.AttribList,
                CommandOptions.Options.PlatformTypeSet,
                CommandOptions.Options.AttribArchive,
                CommandOptions.Options.AttribHardware,
                CommandOptions.Options.AttribSilent,
                CommandOptions.Options.AttribArcSelect });
                if (str != null)
                {
                    ConsoleOutput.errorOutputAndLog("Option 'view' can not be combined with option '" + str + "'.");
                    throw new CommandOptionException();
                }
                if (commandOptions.PlatformStringSet && commandOptions.AttribList)
                {
                    ConsoleOutput.errorOutputAndLog("Options 'platform' and 'list' can not be combined.");
                    throw new CommandOptionException();
                }
                if (commandOptions.PlatformTypeSet && commandOptions.AttribHardware)
                {
                    ConsoleOutput.errorOutputAndLog("Options 'platform_type' and 'hardware' can not be combined.");
                    throw new CommandOptionException();
                }
                if (commandOptions.PlatformTypeSet && commandOptions.PlatformStringSet)
                {
                    ConsoleOutput.errorOutputAndLog("Options 'platform_type' and 'platform' can not be combined.");
                    throw new CommandOptionException();
                }
                // Values are compared ignoring case and then stored in upper case, so '-pt
                // scalexio' becomes 'SCALEXIO'. This list is wider than the one restore_bfw
                // accepts below.
                if (commandOptions.PlatformTypeSet)
                {
                    if (!commandOptions.PlatformType.Equals("MABX", StringComparison.InvariantCultureIgnoreCase) &&
                        !commandOptions.PlatformType.Equals("DS1104", StringComparison.InvariantCultureIgnoreCase) &&
                        !commandOptions.PlatformType.Equals("DS1005", StringComparison.InvariantCultureIgnoreCase) &&
                        !commandOptions.PlatformType.Equals("DS1006", StringComparison.InvariantCultureIgnoreCase) &&
                        !commandOptions.PlatformType.Equals("DS1007", StringComparison.InvariantCultureIgnoreCase) &&
                        !commandOptions.PlatformType.Equals("DS1202", StringComparison.InvariantCultureIgnoreCase) &&
                        !commandOptions.PlatformType.Equals("SCALEXIO", StringComparison.InvariantCultureIgnoreCase) &&
                        !commandOptions.PlatformType.Equals("DS1403", StringComparison.InvariantCultureIgnoreCase))
                    {
                        ConsoleOutput.errorOutputAndLog("Invalid value for option 'platform_type': {0}.", commandOptions.PlatformType);
                        throw new CommandOptionException();
                    }

                    commandOptions.PlatformType = commandOptions.PlatformType.ToUpperInvariant();
                }
                // At least one of archive and hardware is required. Together with the rule in
                // GetCommandOptions, archive without hardware and without a platform string lets
                // the user choose the platform type instead of connecting.
                if (commandOptions.AttribHardware == false &&
                    commandOptions.AttribArchive == false)
                {
                    ConsoleOutput.errorOutputAndLog("Option 'view' has to be combined with either option 'archive' or option 'hardware' (or both of them).");
                    throw new CommandOptionException();
                }

                if (commandOptions.AttribArcSelect && commandOptions.ArchiveFileNameSet)
                {
                    ConsoleOutput.errorOutputAndLog("Options 'arcselect' and 'arcfile' can not be combined.");
                    throw new CommandOptionException();
                }
            }

            // restore_bfw allows only IP address, port address, archive file, platform type,
            // serial number and silent; it takes no platform string and no list. The checks that
            // follow depend on the platform type, so the type is checked and required first.
            if (commandOptions.CmdRestoreBfw)
            {
                // RestoreBfw mit options check
                str = commandOptions.validCheck(new CommandOptions.Options[7] { CommandOptions.Options.CmdRestoreBfw,
                    CommandOptions.Options.NetClientSet,
                    CommandOptions.Options.PortAddressSet,
                    CommandOptions.Options.ArchiveFileNameSet,
                    CommandOptions.Options.PlatformTypeSet,
                    CommandOptions.Options.SerialNumberSet,
                    CommandOptions.Options.AttribSilent});
                if (str != null)
                {
                    ConsoleOutput.errorOutputAndLog("Command 'RestoreBfw' can not be combined with option '" + str + "'.");
                    throw new CommandOptionException();
                }
                // Only these four platform types can be restored. The value is upper-cased,
                // although the branch tests below compare ignoring case anyway.
                if (commandOptions.PlatformTypeSet)
                {
                    if (!commandOptions.PlatformType.Equals("MABX", StringComparison.InvariantCultureIgnoreCase) &&
                        !commandOptions.PlatformType.Equals("DS1104", StringComparison.InvariantCultureIgnoreCase) &&
                        !commandOptions.PlatformType.Equals("DS1005", StringComparison.InvariantCultureIgnoreCase) &&
                        !commandOptions.PlatformType.Equals("DS1006", StringComparison.InvariantCultureIgnoreCase))
                    {
                        ConsoleOutput.errorOutputAndLog("Invalid value for option 'platform_type': {0}.", commandOptions.PlatformType);
                        throw new CommandOptionException();
                    }

                    commandOptions.PlatformType = commandOptions.PlatformType.ToUpperInvariant();
                }
                else
                {
                    ConsoleOutput.errorOutputAndLog("Option 'restore_bfw' cannot be used without option 'platform_type'.");
                    throw new CommandOptionException();
                }

                // Each platform type identifies the board differently: DS1104 needs a serial
                // number and no port address; MABX may use an IP address or a serial number, but
                // not both; the remaining accepted types, DS1005 and DS1006, need a port address
                // and no serial number.
                if (commandOptions.PlatformType.Equals("DS1104", StringComparison.InvariantCultureIgnoreCase))
                {
                    if (commandOptions.SerialNumberSet == false)
                    {
                        ConsoleOutput.errorOutputAndLog("For bootfirmware restore of platform {0}, the platform's serial number has to be specified using the 'serial_number' option.", commandOptions.PlatformType);
                        throw new CommandOptionException();
                    }
                    if (commandOptions.PortAddressSet == true)
                    {
                        ConsoleOutput.errorOutputAndLog("Option 'port_address' is invalid for platform {0}.", commandOptions.PlatformType);
                        throw new CommandOptionException();
                    }

                    // The pattern is not anchored, so IsMatch succeeds when the value contains at
                    // least one digit anywhere in it.
                    Regex patternSerialNumber = new Regex("[0-9]+");
                    if (!patternSerialNumber.IsMatch(commandOptions.SerialNumber))
                    {
                        ConsoleOutput.errorOutputAndLog("Invalid serial number: {0}.", commandOptions.SerialNumber);
                        throw new CommandOptionException();
                    }
                }
                else if (commandOptions.PlatformType.Equals("MABX", StringComparison.InvariantCultureIgnoreCase))
                {
                    // For MABX, neither an IP address nor a serial number is mandatory. Only using
                    // both is rejected, and port_address is not checked in this branch.
                    if (commandOptions.NetClientSet == true && commandOptions.SerialNumberSet == true)
                    {
                        ConsoleOutput.errorOutputAndLog("For bootfirmware restore of platform {0}, options 'ip_address' and 'serial_number' cannot be used at the same time.", commandOptions.PlatformType);
                        throw new CommandOptionException();
                    }

                    if (commandOptions.SerialNumberSet == true)
                    {
                        Regex patternSerialNumber = new Regex("[0-9]+");
                        if (!patternSerialNumber.IsMatch(commandOptions.SerialNumber))
                        {
                            ConsoleOutput.errorOutputAndLog("Invalid serial number: {0}.", commandOptions.SerialNumber);
                            throw new CommandOptionException();
                        }
                    }
                }
                else
                {
                    if (commandOptions.PortAddressSet == false)
                    {
                        ConsoleOutput.errorOutputAndLog("For bootfirmware restore of platform {0}, the platform's port address has to be specified using the 'port_address' option.", commandOptions.PlatformType);
                        throw new CommandOptionException();
                    }
                    if (commandOptions.SerialNumberSet == true)
                    {
                        ConsoleOutput.errorOutputAndLog("Option 'serial_number' is invalid for platform {0}.", commandOptions.PlatformType);
                        throw new CommandOptionException();
                    }

                    // Requires '0x' followed by two to four hex digits, the last of which is 0,
                    // and group 1 captures the digits without the prefix. The $ anchor makes the
                    // whole value match: '0x300' matches with group '300', while '0x301' (last
                    // digit not 0), '0x30000' (five digits) and '0X300' (upper-case X, since
                    // matching is case-sensitive) are rejected.
                    Regex patternPortAddress = new Regex("^0x([0-9,A-F,a-f][0-9,A-F,a-f][0-9,A-F,a-f][0]|[0-9,A-F,a-f][0-9,A-F,a-f][0]|[0-9,A-F,a-f][0])$");
                    Match matchPortAddress = patternPortAddress.Match(commandOptions.PortAddress);
                    if (!matchPortAddress.Success)
                    {
                        ConsoleOutput.errorOutputAndLog("Invalid port address: {0}. Format is 0xXYZ0 (where XYZ0 is the port address in hexadecimal format).", commandOptions.PortAddress);
                        throw new CommandOptionException();
                    }
                    // int.Parse with HexNumber does not accept a '0x' prefix, so the captured
                    // digits are parsed on their own. The stored value becomes decimal text:
                    // '0x300' gives '768', '0x2A0' gives '672', and the largest, '0xFFF0', gives
                    // '65520'.
                    int number = int.Parse(matchPortAddress.Groups[1].Value, System.Globalization.NumberStyles.HexNumber);
                    commandOptions.PortAddress = number.ToString();
                }

                // The IP address is checked whatever the platform type is, once restore_bfw is
                // active.
                if (commandOptions.NetClientSet)
                {
                    // The regex demands exactly four dot-separated runs of digits, which excludes
                    // shorter forms that IPAddress.Parse would also accept. IPAddress.Parse then
                    // judges the numbers themselves, and any exception it throws marks the address
                    // invalid. The parsed address is not kept.
                    Regex ipAddressPattern = new Regex("^[0-9]+\\.[0-9]+\\.[0-9]+\\.[0-9]+$");
                    bool invalid = false;
                    if (!ipAddressPattern.IsMatch(commandOptions.NetClient))
                    {
                        invalid = true;
                    }
                    else
                    {
                        try
                        {
                            IPAddress addr = IPAddress.Parse(commandOptions.NetClient);
                        }
                        catch
                        {
                            invalid = true;
                        }
                    }
                    if (invalid)
                    {
                        ConsoleOutput.errorOutputAndLog("Invalid IP address: {0}.", commandOptions.NetClient);
                        throw new CommandOptionException();
                    }
                }
            }
        }

        /// <summary>
        /// Handles only the first element of args, then calls itself on the rest, and stops when
        /// args is null or empty. A value-taking option (platform, platform_type, arcfile,
        /// ip_address, port_address, serial_number) replaces args with a list that starts at its
        /// value, so the shared tail of the method drops the option and its value together.
        /// Example: '-f a.zip -u' sets ArchiveFileName to 'a.zip' and recurses on ['-u'].
        /// </summary>
        private static void CreateCommandOptions(IEnumerable<string> args, ref CommandOptions commandOptions, ref List<BaseMessage> messageList)
        {
            if (args != null && args.Count() > 0)
            {
                string arg = args.FirstOrDefault();

                // Each token reached here must be an option. A bare value means it followed an
                // option that takes none, such as 'x' in '-u x', and it is queued as an invalid
                // argument.
                if ((!arg.StartsWith("-") &&
                     (!arg.StartsWith("/"))))
                {
                    messageList.Add(new InvalidArgFoundError(arg));
                    throw new CommandOptionException();
                }

                // Option names and their short aliases are matched after lower-casing, so
                // '-UPDATE' and '/U' both select update. Values keep their original case.
                switch (arg.ToLower())
                {
                    #region "platform"
                    case "-platform":
                    case "/platform":
                    case "-pl":
                    case "/pl":
                        // Every option may appear only once; in this case and in all the cases
                        // below, a repeat is logged and stops parsing.
                        if (commandOptions.PlatformStringSet)
                        {
                            ConsoleOutput.errorOutputAndLog("Option {0} was used more than once.", arg.ToLower());
                            throw new CommandOptionException();
                        }

                        List<string> newArgsPlatform = new List<string>(args);
                        newArgsPlatform.Remove(newArgsPlatform.FirstOrDefault());

                        // A value must be non-empty and must not start with '-' or '/'. A missing
                        // value, or one that looks like an option, is queued as
                        // ValueOfTheOptionNotFoundError.
                        if (!string.IsNullOrEmpty(newArgsPlatform.FirstOrDefault()) &&
                            !newArgsPlatform.FirstOrDefault().StartsWith("-") &&
                            !newArgsPlatform.FirstOrDefault().StartsWith("/"))
                        {
                            // args now refers to the same list as newArgsPlatform, so the removals
                            // inside the loop below also shorten args. That leaves args starting
                            // at the last platform word, which the tail of the method then drops.
                            args = newArgsPlatform;

                            // Options 'platform' und 'list' wurden nicht kombiniert -> Parameter für platform kann nur der PlatformString sein.
                            commandOptions.PlatformString = args.FirstOrDefault();
                            // Joins the following non-option tokens into one space-separated
                            // platform string. Example: '-pl My Board -u' gives PlatformString 'My
                            // Board' and parsing continues with ['-u'].
                            List<string> newArgsPlatformStringSearch = new List<string>(args);
                            bool PlatformStringEnd = false;

                            do
                            {
                                // The search copy stays one token ahead of newArgsPlatform. When
                                // it reaches the end or another option, the loop stops without
                                // consuming that token.
                                newArgsPlatformStringSearch.Remove(newArgsPlatformStringSearch.FirstOrDefault());

                                if (string.IsNullOrEmpty(newArgsPlatformStringSearch.FirstOrDefault()) ||
                                    newArgsPlatformStringSearch.FirstOrDefault().StartsWith("-") ||
                                    newArgsPlatformStringSearch.FirstOrDefault().StartsWith("/"))
                                {
                                    PlatformStringEnd = true;
                                }
                                else
                                {
                                    commandOptions.PlatformString = commandOptions.PlatformString + " " + newArgsPlatformStringSearch.FirstOrDefault();
                                    newArgsPlatform.Remove(newArgsPlatform.FirstOrDefault());
                                }
                            } while (!PlatformStringEnd);
                        }
                        else
                        {
                            messageList.Add(new ValueOfTheOptionNotFoundError(arg));
                            throw new CommandOptionException();
                        }
                        break;
                    #endregion

                    #region "platform_type"
                    case "-platform_type":
                    case "/platform_type":
                    case "-pt":
                    case "/pt":
                        if (commandOptions.PlatformTypeSet)
                        {
                            ConsoleOutput.errorOutputAndLog("Option {0} was used more than once.", arg.ToLower());
                            throw new CommandOptionException();
                        }

                        List<string> newArgsPlatformType = new List<string>(args);
                        newArgsPlatformType.Remove(newArgsPlatformType.FirstOrDefault());

                        if (!string.IsNullOrEmpty(newArgsPlatformType.FirstOrDefault()) &&
                            !newArgsPlatformType.FirstOrDefault().StartsWith("-") &&
                            !newArgsPlatformType.FirstOrDefault().StartsWith("/"))
                        {
                            // Stores the type as typed. Checking and upper-casing happen only in
                            // the view and restore_bfw blocks of CommandOptionsCheck.
                            args = newArgsPlatformType;

                            commandOptions.PlatformType = args.FirstOrDefault();
                            if (commandOptions.PlatformType.Equals("DS1403"))
                            {
                                commandOptions.PlatformType = "DS1403";

                            }
                        }
                        else
                        {
                            messageList.Add(new ValueOfTheOptionNotFoundError(arg));
                            throw new CommandOptionException();
                        }
                        break;
                    #endregion


                    #region "arcselect"
                    case "-arcselect":
                    case "/arcselect":
                    case "-as":
                    case "/as":
                        if (commandOptions.AttribArcSelect)
                        {
                            ConsoleOutput.errorOutputAndLog("Option {0} was used more than once.", arg.ToLower());
                            throw new CommandOptionException();
                        }
                        // Flag options like this consume no value, so the next token is parsed as
                        // an option of its own.
                        commandOptions.AttribArcSelect = true;
                        break;
                    #endregion

                    #region "arcfile"
                    case "-arcfile":
                    case "/arcfile":
                    case "-f":
                    case "/f":
                        if (commandOptions.ArchiveFileNameSet)
                        {
                            ConsoleOutput.errorOutputAndLog("Option {0} was used more than once.", arg.ToLower());
                            throw new CommandOptionException();
                        }

                        List<string> newArgsArcFileName = new List<string>(args);
                        newArgsArcFileName.Remove(newArgsArcFileName.FirstOrDefault());

                        // Because a value starting with '/' is taken for an option, an archive
                        // path beginning with '/' cannot be given here.
                        if (!string.IsNullOrEmpty(newArgsArcFileName.FirstOrDefault()) &&
                            !newArgsArcFileName.FirstOrDefault().StartsWith("-") &&
                            !newArgsArcFileName.FirstOrDefault().StartsWith("/"))
                        {
                            args = newArgsArcFileName;

                            commandOptions.ArchiveFileName = args.FirstOrDefault();
                        }
                        else
                        {
                            messageList.Add(new ValueOfTheOptionNotFoundError(arg));
                            throw new CommandOptionException();
                        }
                        break;
                    #endregion

                    #region "view"
                    case "-view":
                    case "/view":
                    case "-v":
                    case "/v":
                        if (commandOptions.CmdView)
                        {
                            ConsoleOutput.errorOutputAndLog("Option {0} was used more than once.", arg.ToLower());
                            throw new CommandOptionException();
                        }
                        // Commands set during parsing are not compared with each other here;
                        // combinations are judged later in CommandOptionsCheck.
                        commandOptions.CmdView = true;
                        break;
                    #endregion

                    #region "supportinfo"
                    case "-supportinfo":
                    case "/supportinfo":
                    case "-s":
                    case "/s":
                        if (commandOptions.CmdSupportInfo)
                        {
                            ConsoleOutput.errorOutputAndLog("Option {0} was used more than once.", arg.ToLower());
                            throw new CommandOptionException();
                        }
                        commandOptions.CmdSupportInfo = true;
                        break;
                    #endregion

                    #region "program"
                    case "-program":
                    case "/program":
                    case "-p":
                    case "/p":
                        if (commandOptions.CmdProgram)
                        {
                            ConsoleOutput.errorOutputAndLog("Option {0} was used more than once.", arg.ToLower());
                            throw new CommandOptionException();
                        }
                        commandOptions.CmdProgram = true;
                        break;
                    #endregion

                    #region "repair"
                    case "-repair":
                    case "/repair":
                    case "-r":
                    case "/r":
                        if (commandOptions.CmdRepair)
                        {
                            ConsoleOutput.errorOutputAndLog("Option {0} was used more than once.", arg.ToLower());
                            throw new CommandOptionException();
                        }
                        commandOptions.CmdRepair = true;
                        break;
                    #endregion

                    #region "update"
                    case "-update":
                    case "/update":
                    case "-u":
                    case "/u":
                        if (commandOptions.CmdUpdate)
                        {
                            ConsoleOutput.errorOutputAndLog("Option {0} was used more than once.", arg.ToLower());
                            throw new CommandOptionException();
                        }
                        // An explicit update is recorded like any other command. When no command
                        // is given, GetCommandOptions sets this flag afterwards.
                        commandOptions.CmdUpdate = true;
                        break;
                    #endregion

                    #region "archive"
                    case "-archive":
                    case "/archive":
                    case "-ar":
                    case "/ar":
                        if (commandOptions.AttribArchive)
                        {
                            ConsoleOutput.errorOutputAndLog("Option {0} was used more than once.", arg.ToLower());
                            throw new CommandOptionException();
                        }
                        commandOptions.AttribArchive = true;
                        break;
                    #endregion

                    #region "hardware"
                    case "-hardware":
                    case "/hardware":
                    case "-hw":
                    case "/hw":
                        if (commandOptions.AttribHardware)
                        {
                            ConsoleOutput.errorOutputAndLog("Option {0} was used more than once.", arg.ToLower());
                            throw new CommandOptionException();
                        }
                        commandOptions.AttribHardware = true;
                        break;
                    #endregion

                    #region "select"
                    case "-select":
                    case "/select":
                    case "-se":
                    case "/se":
                        if (commandOptions.AttribSelect)
                        {
                            ConsoleOutput.errorOutputAndLog("Option {0} was used more than once.", arg.ToLower());
                            throw new CommandOptionException();
                        }
                        commandOptions.AttribSelect = true;
                        break;
                    #endregion

                    #region "allow_partial"
                    case "-allow_partial":
                    case "/allow_partial":
                    case "-ap":
                    case "/ap":
                        if (commandOptions.AttribAllowPartial)
                        {
                            ConsoleOutput.errorOutputAndLog("Option {0} was used more than once.", arg.ToLower());
                            throw new CommandOptionException();
                        }
                        commandOptions.AttribAllowPartial = true;
                        break;
                    #endregion

                    #region "silent"
                    case "-silent":
                    case "/silent":
                    case "-si":
                    case "/si":
                        if (commandOptions.AttribSilent)
                        {
                            ConsoleOutput.errorOutputAndLog("Option {0} was used more than once.", arg.ToLower());
                            throw new CommandOptionException();
                        }
                        commandOptions.AttribSilent = true;
                        break;
                    #endregion

                    #region "overwrite_custom"
                    case "-overwrite_custom":
                    case "/overwrite_custom":
                    case "-oc":
                    case "/oc":
                        if (commandOptions.AttribOverwriteCustom)
                        {
                            ConsoleOutput.errorOutputAndLog("Option {0} was used more than once.", arg.ToLower());
                            throw new CommandOptionException();
                        }
                        commandOptions.AttribOverwriteCustom = true;
                        break;
                    #endregion

                    #region "preserve_custom"
                    case "-preserve_custom":
                    case "/preserve_custom":
                    case "-pc":
                    case "/pc":
                        if (commandOptions.AttribPreserveCustom)
                        {
                            ConsoleOutput.errorOutputAndLog("Option {0} was used more than once.", arg.ToLower());
                            throw new CommandOptionException();
                        }
                        commandOptions.AttribPreserveCustom = true;
                        break;
                    #endregion

                    #region "supersilent"
                    case "-supersilent":
                    case "/supersilent":
                    case "-su":
                    case "/su":
                        if (commandOptions.AttribSupersilent)
                        {
                            ConsoleOutput.errorOutputAndLog("Option {0} was used more than once.", arg.ToLower());
                            throw new CommandOptionException();
                        }
                        // Kept separate from silent here; GetCommandOptions sets silent from it
                        // only after the checks have passed.
                        commandOptions.AttribSupersilent = true;
                        break;
                    #endregion

                    #region "list"
                    case "-list":
                    case "/list":
                    case "-l":
                    case "/l":
                        if (commandOptions.AttribList)
                        {
                            ConsoleOutput.errorOutputAndLog("Option {0} was used more than once.", arg.ToLower());
                            throw new CommandOptionException();
                        }
                        // GetCommandOptions also sets this flag when a connection is required and
                        // no platform string was given.
                        commandOptions.AttribList = true;
                        break;
                    #endregion

                    #region "all"
                    case "-all":
                    case "/all":
                    case "-a":
                    case "/a":
                        if (commandOptions.AttribRepair)
                        {
                            ConsoleOutput.errorOutputAndLog("Option {0} was used more than once.", arg.ToLower());
                            throw new CommandOptionException();
                        }
                        // The 'all' option sets AttribRepair, and conflicts with it are reported
                        // under the name 'all'.
                        commandOptions.AttribRepair = true;
                        break;
                    #endregion

                    #region "restore_bfw"
                    case "-restore_bfw":
                    case "/restore_bfw":
                    case "-rb":
                    case "/rb":
                        if (commandOptions.CmdRestoreBfw)
                        {
                            ConsoleOutput.errorOutputAndLog("Option {0} was used more than once.", arg.ToLower());
                            throw new CommandOptionException();
                        }
                        // Marks the restore command. Which companion options it needs depends on
                        // platform_type and is checked in CommandOptionsCheck.
                        commandOptions.CmdRestoreBfw = true;
                        break;
                    #endregion

                    #region "ip_address"
                    case "-ip_address":
                    case "/ip_address":
                    case "-ip":
                    case "/ip":
                        if (commandOptions.NetClientSet)
                        {
                            ConsoleOutput.errorOutputAndLog("Option {0} was used more than once.", arg.ToLower());
                            throw new CommandOptionException();
                        }

                        List<string> newArgsNetClock = new List<string>(args);
                        newArgsNetClock.Remove(newArgsNetClock.FirstOrDefault());

                        if (!string.IsNullOrEmpty(newArgsNetClock.FirstOrDefault()) &&
                            !newArgsNetClock.FirstOrDefault().StartsWith("-") &&
                            !newArgsNetClock.FirstOrDefault().StartsWith("/"))
                        {
                            args = newArgsNetClock;

                            // Kept as raw text; its format is checked only in the restore_bfw
                            // block of CommandOptionsCheck.
                            commandOptions.NetClient = args.FirstOrDefault();
                        }
                        else
                        {
                            messageList.Add(new ValueOfTheOptionNotFoundError(arg));
                            throw new CommandOptionException();
                        }
                        break;
                    #endregion

                    #region "port_address"
                    case "-port_address":
                    case "/port_address":
                    case "-pa":
                    case "/pa":
                        if (commandOptions.PortAddressSet)
                        {
                            ConsoleOutput.errorOutputAndLog("Option {0} was used more than once.", arg.ToLower());
                            throw new CommandOptionException();
                        }

                        List<string> newArgsPortAddress = new List<string>(args);
                        newArgsPortAddress.Remove(newArgsPortAddress.FirstOrDefault());

                        if (!string.IsNullOrEmpty(newArgsPortAddress.FirstOrDefault()) &&
                            !newArgsPortAddress.FirstOrDefault().StartsWith("-") &&
                            !newArgsPortAddress.FirstOrDefault().StartsWith("/"))
                        {
                            args = newArgsPortAddress;

                            // Stored as the user's hex text here. CommandOptionsCheck later
                            // replaces it with a decimal string for DS1005 and DS1006 restores.
                            commandOptions.PortAddress = args.FirstOrDefault();
                        }
                        else
                        {
                            messageList.Add(new ValueOfTheOptionNotFoundError(arg));
                            throw new CommandOptionException();
                        }
                        break;
                    #endregion

                    #region "serial_number"
                    case "-serial_number":
                    case "/serial_number":
                    case "-sn":
                    case "/sn":
                        if (commandOptions.SerialNumberSet)
                        {
                            ConsoleOutput.errorOutputAndLog("Option {0} was used more than once.", arg.ToLower());
                            throw new CommandOptionException();
                        }

                        List<string> newArgsSerialNumber = new List<string>(args);
                        newArgsSerialNumber.Remove(newArgsSerialNumber.FirstOrDefault());

                        if (!string.IsNullOrEmpty(newArgsSerialNumber.FirstOrDefault()) &&
                            !newArgsSerialNumber.FirstOrDefault().StartsWith("-") &&
                            !newArgsSerialNumber.FirstOrDefault().StartsWith("/"))
                        {
                            args = newArgsSerialNumber;

                            // Kept as typed; the digit check happens only for DS1104 and MABX
                            // restores.
                            commandOptions.SerialNumber = args.FirstOrDefault();
                        }
                        else
                        {
                            messageList.Add(new ValueOfTheOptionNotFoundError(arg));
                            throw new CommandOptionException();
                        }
                        break;
                    #endregion

                    default:
                        // Unrecognized option tokens, such as '-x', are queued as invalid
                        // arguments rather than logged.
                        messageList.Add(new InvalidArgFoundError(arg));
                        throw new CommandOptionException();
                }

                // Drops the token just handled. For a flag option that is the option itself; for a
                // value-taking option it is the value, since args was advanced to the value above.
                List<string> newArgs = new List<string>(args);
                newArgs.Remove(newArgs.FirstOrDefault());

                // Each option adds one recursion level, and each level copies the remaining
                // arguments into a new list.
                CreateCommandOptions(newArgs, ref commandOptions, ref messageList);
            }
        }
    }
}
