/*
 * Command-line switches of the handler process, bound by the CommandLine parser: -q hides the
 * console, -l sets the log file and turns on logging, and -t marks autostart mode.
 */
using CommandLine;

namespace torneTec.Common.Help.HelpInstallerHandler
{
    public class HelpInstallerHandlerOptions
    {

        [Option('q', "quiet", Required = false, HelpText = "Activate quiet mode to hide console window.")]
        public bool Quiet { get; set; }

        [Option('l', "logfile", Required = false, HelpText = "Enables logging and sets the path to the log file.")]
        public string LogFile { get; set; }

        [Option('t', "autostart", Required = false, HelpText = "The HelpInstallerHandler autostart mode.")]
        public bool Autostart { get; set; }
    }
}
