using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.MessageHandler;
using torneTec.PlatformManagement.CmdLoader.Messages;

namespace torneTec.PlatformManagement.CmdLoader
{
    /// <summary>
    /// Turns the raw argument array into CommandOptions plus a list of messages to show.
    /// GetCommandOptions handles the empty and help cases first. CreateCommandOptions then consumes
    /// the arguments recursively, one option (with its value, if any) per call, and Validate checks
    /// that the action and target form an allowed combination. Parse failures add a message and
    /// throw CommandOptionException, which GetCommandOptions turns into IsValid = false, so
    /// Validate never runs after a parse failure. Obsolete options are accepted and reported
    /// together as one warning. The static invalidInputAsPlatformType carries state from parsing
    /// into validation.
    /// </summary>
    static class CommandLineHelper
    {
        /// <summary>
        /// Written only when a "-t" value fails to parse as PlatformTypeInput. Validate reads it to
        /// tell an unparsable type apart from a missing one.
        /// </summary>
        private static string invalidInputAsPlatformType;

        /// <summary>
        /// Parses commmand line arguments. <c>/?</c> for detailed explanation of command line arguments.
        /// </summary>
        /// <param name="args">Command line arguments as stirings.</param>
        /// <returns>Instance of <see cref="CommandOptions"/> with parsed user input.</returns>
        internal static CommandOptions GetCommandOptions(string[] args, ref List<BaseMessage> messageList)
        {
            var commandOptions = new CommandOptions();
            List<string> obsoleteParameters = new List<string>();
            // No arguments is an error, not a help request. Main then prints usage without the
            // banner after showing NoParameterFoundError.
            if (args == null || (args != null && args.Length == 0))
            {
                messageList.Add(new NoParameterFoundError());
                commandOptions.IsValid = false;
                return commandOptions;
            }
            else if (args.Contains("/?") || args.Contains("-?"))
            {
                commandOptions.IsValid = false;
                commandOptions.HelpRequired = true;
                return commandOptions;
            }
            try
            {
                // Validate runs only if parsing completed without throwing. Otherwise IsValid has
                // already been forced to false by the catch block.
                CreateCommandOptions(args, ref commandOptions, ref messageList, ref obsoleteParameters);
                Validate(ref commandOptions, ref messageList);
            }
            catch (CommandOptionException)
            {
                commandOptions.IsValid = false;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // This runs in finally, so the obsolete warning is added even when parsing failed.
                // Tokens keep their input order, each preceded by a space. For example, "-s 5 -l"
                // gives " -s 5 -l".
                if (obsoleteParameters.Count > 0)
                {
                    string al = "";
                    foreach (var item in obsoleteParameters)
                    {
                        al = al + " " + item;
                    }
                    messageList.Add(new WarningObsoleteParameterFound(al));
                }
            }
            return commandOptions;
        }

        /// <summary>
        /// Sets IsValid and ActionAndTargetAreUnique. The options are valid when "-ra" is used
        /// entirely alone, or when exactly one action and exactly one target are given. The action
        /// is an application path, "-start" or "-stop". The target is either a platform name
        /// without "-rnc" or "-t", or a client with a parsed "-t" type and no platform name. For
        /// example, "app.out -p B1" is valid. "-start -stop -p B1" fails with the ambiguous-action
        /// error.
        /// </summary>
        private static void Validate(ref CommandOptions commandOptions, ref List<BaseMessage> messageList)
        {
            // This case is a lone "-ra" with no application, platform, client, start or stop.
            // Flags such as "-q" or "-fl" do not affect it.
            var onlyRegisterPlatform = commandOptions.RegisterAllPlatforms
                                    && String.IsNullOrEmpty(commandOptions.Application)
                                    && String.IsNullOrEmpty(commandOptions.PlatformName)
                                    && String.IsNullOrEmpty(commandOptions.ClientToRegister)
                                    && !commandOptions.StartRTA
                                    && !commandOptions.StopRTA;

            var downloadAppIsUnique = !String.IsNullOrEmpty(commandOptions.Application)
                                        && !commandOptions.StartRTA
                                        && !commandOptions.StopRTA;
            var startRTAIsUnique = String.IsNullOrEmpty(commandOptions.Application)
                                    && commandOptions.StartRTA
                                    && !commandOptions.StopRTA;
            var stopRTAIsUnique = String.IsNullOrEmpty(commandOptions.Application)
                                    && !commandOptions.StartRTA
                                    && commandOptions.StopRTA;

            var dowloadStartStopActionIsUnique = downloadAppIsUnique || startRTAIsUnique || stopRTAIsUnique;

            var registerPlatform = !String.IsNullOrEmpty(commandOptions.PlatformName)
                                    && String.IsNullOrEmpty(commandOptions.ClientToRegister)
                                    && commandOptions.PlatformTypeOfNetClient == PlatformTypeInput.UNKNOWN
                                    && String.IsNullOrEmpty(invalidInputAsPlatformType);
            var registerClient = String.IsNullOrEmpty(commandOptions.PlatformName)
                                    && !String.IsNullOrEmpty(commandOptions.ClientToRegister)
                                    && commandOptions.PlatformTypeOfNetClient != PlatformTypeInput.UNKNOWN;

            var registerIsUnique = registerPlatform || registerClient;

            commandOptions.ActionAndTargetAreUnique = dowloadStartStopActionIsUnique && registerIsUnique;
            if (onlyRegisterPlatform || commandOptions.ActionAndTargetAreUnique)
            {
                commandOptions.IsValid = true;
                return;
            }

            commandOptions.IsValid = false;
            // Errors are added only for the parts that failed. For example, "-start" alone gets
            // only a target error. Each way the action check can fail maps to either the "none
            // given" or the "ambiguous" message.
            if (!dowloadStartStopActionIsUnique)
            {
                if (String.IsNullOrEmpty(commandOptions.Application) && !commandOptions.StartRTA && !commandOptions.StopRTA)
                {
                    messageList.Add(new ErrorNoDownloadStartStopFound());
                }
                else
                {
                    messageList.Add(new ErrorDownloadStartStopAmbigious());
                }
            }

            // The branches below cover every way the target check can fail, so each invalid target
            // gets exactly one message. A client with an unknown type is split into two cases: an
            // unparsable "-t" value versus no "-t" at all.
            if (!registerIsUnique)
            {
                if (String.IsNullOrEmpty(commandOptions.PlatformName) && String.IsNullOrEmpty(commandOptions.ClientToRegister))
                {
                    messageList.Add(new ErrorNeitherPlatformNameNorClientToRegisterFound());
                }
                else if (!String.IsNullOrEmpty(commandOptions.PlatformName) && !String.IsNullOrEmpty(commandOptions.ClientToRegister))
                {
                    messageList.Add(new ErrorAmbigiousTargetPlatformInput());
                }
                else if (String.IsNullOrEmpty(commandOptions.PlatformName) && !String.IsNullOrEmpty(commandOptions.ClientToRegister) && commandOptions.PlatformTypeOfNetClient == PlatformTypeInput.UNKNOWN)
                {
                    if (!String.IsNullOrEmpty(invalidInputAsPlatformType))
                    {
                        messageList.Add(new ErrorInvalidInputAsPlatformType(invalidInputAsPlatformType));
                    }
                    else
                    {
                        messageList.Add(new ErrorNoPlatformTypeForNetClientToRegister());
                    }
                }
                else if (!String.IsNullOrEmpty(commandOptions.PlatformName) && String.IsNullOrEmpty(commandOptions.ClientToRegister))
                {
                    if (commandOptions.PlatformTypeOfNetClient != PlatformTypeInput.UNKNOWN
                        || !String.IsNullOrEmpty(invalidInputAsPlatformType))
                    {
                        messageList.Add(new ErrorCombinationOfPlatformNameAndTypeParameter());
                    }
                }
            }
        }

        private static void CreateCommandOptions(IEnumerable<string> args, ref CommandOptions commandOptions, ref List<BaseMessage> messageList, ref List<string> obsoleteParameters)
        {
            if (args != null && args.Count() > 0)
            {
                var nextOption = args.FirstOrDefault();
                if (!nextOption.StartsWith("-") && !nextOption.StartsWith("/"))
                {
                    // A second positional token, as in "a.out b.out", raises
                    // SeveralAppicationPathFoundError.
                    if (!String.IsNullOrEmpty(commandOptions.Application))
                    {
                        messageList.Add(new SeveralAppicationPathFoundError());
                        throw new CommandOptionException();
                    }
                    commandOptions.Application = nextOption;
                }
                else
                {
                    // Lowercasing makes option names case-insensitive, so "-P" works like "-p".
                    // Values keep their original case.
                    var option = nextOption.ToLower();
                    switch(option)
                    {
                        case @"-?":
                            break;
                        case @"/?":
                            break;
                        // For "-p B1 -q", args becomes ["B1", "-q"], and the removal after the
                        // switch leaves ["-q"] for the next call. A repeated "-p" overwrites the
                        // earlier name.
                        case @"-p":
                        case @"/p":
                            {
                                List<string> modifiedArgs = new List<string>(args);
                                modifiedArgs.Remove(modifiedArgs.FirstOrDefault());

                                String nextParameter = modifiedArgs.FirstOrDefault();

                                if (!String.IsNullOrEmpty(nextParameter) && !nextParameter.StartsWith("-") && !nextParameter.StartsWith("/"))
                                {
                                    args = modifiedArgs;
                                    commandOptions.PlatformName = args.FirstOrDefault();
                                }
                                else
                                {
                                    messageList.Add(new ValueOfTheOptionNotFoundError(nextOption));
                                    throw new CommandOptionException();
                                }
                            } break;
                        case @"-fl":
                        case @"/fl":
                            commandOptions.LoadToFlash = true;
                            break;
                        // A parsed value is clamped by the CheckErrorTime setter to 0..120. For
                        // example, "-go 300" stores 120. A non-numeric value such as "-go abc"
                        // raises CanNotParseAsIntegerError.
                        case @"-go":
                        case @"/go":
                            {
                                List<string> modifiedArgs = new List<string>(args);
                                modifiedArgs.Remove(modifiedArgs.FirstOrDefault());

                                String nextParameter = modifiedArgs.FirstOrDefault();

                                if (!String.IsNullOrEmpty(nextParameter) && !nextParameter.StartsWith("-") && !nextParameter.StartsWith("/"))
                                {
                                    args = modifiedArgs;
                                    Int32 checkTime = 0;
                                    if (Int32.TryParse(args.FirstOrDefault(), out checkTime))
                                    {
                                        commandOptions.CheckErrorTime = checkTime;
                                    }
                                    else
                                    {
                                        messageList.Add(new CanNotParseAsIntegerError(args.FirstOrDefault(), nextOption));
                                        throw new CommandOptionException();
                                    }
                                }
                                else
                                {
                                    messageList.Add(new ValueOfTheOptionNotFoundError(nextOption));
                                    throw new CommandOptionException();
                                }
                            } break;
                        case @"-q":
                        case @"/q":
                            commandOptions.QuietModeOn = true;
                            break;
                        // An integer outside 0..5 is not rejected. SetOutputLevel silently falls
                        // back to the default level.
                        case @"-ol":
                        case @"/ol":
                            {
                                List<string> modifiedArgs = new List<string>(args);
                                modifiedArgs.Remove(modifiedArgs.FirstOrDefault());

                                String nextParameter = modifiedArgs.FirstOrDefault();

                                if (!String.IsNullOrEmpty(nextParameter) && !nextParameter.StartsWith("-") && !nextParameter.StartsWith("/"))
                                {
                                    args = modifiedArgs;
                                    Int32 ol = 0;
                                    if (Int32.TryParse(args.FirstOrDefault(), out ol))
                                    {
                                        commandOptions.SetOutputLevel(ol);
                                    }
                                    else
                                    {
                                        messageList.Add(new CanNotParseAsIntegerError(args.FirstOrDefault(), nextOption));
                                        throw new CommandOptionException();
                                    }
                                }
                                else
                                {
                                    messageList.Add(new ValueOfTheOptionNotFoundError(nextOption));
                                    throw new CommandOptionException();
                                }
                            } break;
                        case @"-ra":
                        case @"/ra":
                            commandOptions.RegisterAllPlatforms = true;
                            break;
                        // Obsolete options are recorded for the warning and otherwise have no
                        // effect. Of these, "-s", "-l", "-b", "-mp" and "-c" may be followed by a
                        // value, which is consumed and recorded if present. A missing value is not
                        // an error for them.
                        case @"-s":
                        case @"/s":
                        case @"-l":
                        case @"/l":
                        case @"-uf":
                        case @"/uf":
                        case @"-dg":
                        case @"/dg":
                        case @"-setwb":
                        case @"/setwb":
                        case @"-r":
                        case @"/r":
                        case @"-rn":
                        case @"/rn":
                        case @"-b":
                        case @"/b":
                        case @"-mp":
                        case @"/mp":
                        case @"-c":
                        case @"/c":
                            {
                                obsoleteParameters.Add(nextOption);

                                switch (nextOption)
                                {
                                    case @"-s":
                                    case @"/s":
                                    case @"-l":
                                    case @"/l":
                                    case @"-b":
                                    case @"/b":
                                    case @"-mp":
                                    case @"/mp":
                                    case @"-c":
                                    case @"/c":
                                        {
                                            List<string> modifiedArgs = new List<string>(args);
                                            modifiedArgs.Remove(modifiedArgs.FirstOrDefault());

                                            String nextParameter = modifiedArgs.FirstOrDefault();

                                            if (!String.IsNullOrEmpty(nextParameter) && !nextParameter.StartsWith("-") && !nextParameter.StartsWith("/"))
                                            {
                                                obsoleteParameters.Add(modifiedArgs.FirstOrDefault());
                                                args = modifiedArgs;
                                            }
                                        } break;
                                }
                            } break;
                        case @"-suppress_start":
                        case @"/suppress_start":
                            commandOptions.SuppressStart = true;
                            break;
                        case @"-stop":
                        case @"/stop":
                            commandOptions.StopRTA = true;
                            break;
                        case @"-start":
                        case @"/start":
                            commandOptions.StartRTA = true;
                            break;
                        case @"-rnc":
                        case @"/rnc":
                            {
                                List<string> modifiedArgs = new List<string>(args);
                                modifiedArgs.Remove(modifiedArgs.FirstOrDefault());

                                String nextParameter = modifiedArgs.FirstOrDefault();

                                if (!String.IsNullOrEmpty(nextParameter) && !nextParameter.StartsWith("-") && !nextParameter.StartsWith("/"))
                                {
                                    args = modifiedArgs;
                                    commandOptions.ClientToRegister = args.FirstOrDefault();
                                }
                                else
                                {
                                    messageList.Add(new ValueOfTheOptionNotFoundError(nextOption));
                                    throw new CommandOptionException();
                                }
                            } break;
                        // Enum.TryParse ignores case here and also accepts numeric text. On
                        // failure, the raw text is kept for Validate's
                        // ErrorInvalidInputAsPlatformType, and the parsed result is stored as-is.
                        case @"-t":
                        case @"/t":
                            {
                                List<string> modifiedArgs = new List<string>(args);
                                modifiedArgs.Remove(modifiedArgs.FirstOrDefault());

                                String nextParameter = modifiedArgs.FirstOrDefault();

                                if (!String.IsNullOrEmpty(nextParameter) && !nextParameter.StartsWith("-") && !nextParameter.StartsWith("/"))
                                {
                                    args = modifiedArgs;
                                    var typeInput = args.FirstOrDefault();
                                    PlatformTypeInput type = PlatformTypeInput.UNKNOWN;
                                    if (!Enum.TryParse<PlatformTypeInput>(typeInput, true, out type))
                                    {
                                        invalidInputAsPlatformType = typeInput;
                                    }
                                    commandOptions.PlatformTypeOfNetClient = type;
                                }
                                else
                                {
                                    messageList.Add(new ValueOfTheOptionNotFoundError(nextOption));
                                    throw new CommandOptionException();
                                }
                            } break;
                        // Any unrecognised option, such as "-x", stops parsing with
                        // InvalidArgFoundError.
                        default:
                            messageList.Add(new InvalidArgFoundError(nextOption));
                            throw new CommandOptionException();
                    }
                }
                // call the method recursively with shorted array
                List<string> argsWithoutFirst = new List<string>(args);
                argsWithoutFirst.Remove(argsWithoutFirst.FirstOrDefault());
                CreateCommandOptions(argsWithoutFirst, ref commandOptions, ref messageList, ref obsoleteParameters);
            }
        }

    }


}
