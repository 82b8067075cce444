using System.Collections.Generic;
using System.Linq;

namespace torneTec.Common.A2lAddressReplacerApplication
{
    /// <summary>
    /// Describes possible command line switch types.
    /// </summary>
    internal enum CommandLineSwitchType
    {
        /// <summary>
        /// Command line switch for showing A2lAdressReplacer version info.
        /// </summary>
        Version,

        /// <summary>
        /// Command line switch for setting input file name.
        /// </summary>
        InputFile,

        /// <summary>
        /// Command line switch for setting output file.
        /// </summary>
        OutputFile,

        /// <summary>
        /// Command line switch for setting mapx file name.
        /// </summary>
        MapxFile,

        /// <summary>
        /// Command line switch for setting configuration file name.
        /// </summary>
        ConfigFile
    }

    /// <summary>
    /// Parses the command line arguments.
    /// </summary>
    internal sealed class CommandLineParser
    {
        /// <summary>
        /// Holds every argument lower-cased, with at most one leading "-" or "/" stripped, so "-I",
        /// "/i" and "i" all match the same switch.
        /// </summary>
        private readonly List<string> arguments = new List<string>();

        /// <summary>
        /// Holds every argument as given, for the values: file names keep their case and a leading "/".
        /// </summary>
        private readonly List<string> givenArguments = new List<string>();

        /// <summary>
        /// Parses the command line elements for switches.
        /// </summary>
        /// <param name="args">The command line elements.</param>
        public CommandLineParser(IEnumerable<string> args)
        {
            foreach (var commandLineArg in args)
            {
                givenArguments.Add(commandLineArg);
                var argument = commandLineArg.ToLowerInvariant();
                if (ParamSeparators.Any(separator => argument.StartsWith(separator, System.StringComparison.OrdinalIgnoreCase)))
                {
                    // Only the first separator character is removed, so "--i" is stored as "-i"
                    // and never matches a switch.
                    argument = argument.Remove(0, 1);
                }

                arguments.Add(argument);
            }
        }

        /// <summary>
        /// Checks if command line switch is set.
        /// </summary>
        /// <param name="switchType">Type of command line switch.</param>
        /// <param name="optionalValue">Read command line value, <see cref="string.Empty"/> in case
        /// there is no optional value specified</param>
        /// <returns><c>true</c> if switch is set and value is readable as optional value, otherwise <c>false</c></returns>
        public bool IsSwitchSet(CommandLineSwitchType switchType, out string optionalValue)
        {
            optionalValue = string.Empty;
            var switchText = CommandLineSwitches[switchType];
            // Only the first occurrence counts; a repeated switch is ignored. A value that happens
            // to equal a switch name, such as a file called "o", is also found here.
            var switchIndex = this.arguments.IndexOf(switchText);
            if (switchIndex < 0)
            {
                return false;
            }

            // The version switch takes no value, so it is reported as set even when it is the last
            // argument.
            if (switchType == CommandLineSwitchType.Version)
            {
                return true;
            }

            // A value switch given as the last argument has no value and counts as not set.
            // Example: "-i" alone yields false.
            if (switchIndex + 1 >= this.arguments.Count)
            {
                return false;
            }

            // The following argument is taken without checking it, so "-i -o out" sets the input
            // file to "-o".
            optionalValue = this.givenArguments[switchIndex + 1];
            return true;
        }

        /// <summary>
        /// Switch texts must be lower case, since the stored arguments are lower-cased before
        /// lookup.
        /// </summary>
        private static readonly Dictionary<CommandLineSwitchType, string> CommandLineSwitches = new Dictionary<CommandLineSwitchType, string>
        {
            { CommandLineSwitchType.InputFile, "i" },
            { CommandLineSwitchType.OutputFile, "o" },
            { CommandLineSwitchType.ConfigFile, "c" },
            { CommandLineSwitchType.MapxFile, "m" },
            { CommandLineSwitchType.Version, "version" },
        };

        private static readonly string[] ParamSeparators = new string[] { "-", "/" };
    }
}
