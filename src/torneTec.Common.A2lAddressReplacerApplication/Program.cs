using System;
using System.Diagnostics;
using System.Reflection;

namespace torneTec.Common.A2lAddressReplacerApplication
{
    /// <summary>
    /// Command line interface for A2lAddressReplacer, describes entry point of the application
    /// </summary>
    internal static class Program
    {
        private const int ParametersInvalid = -1;
        private const int ErrorInApplication = -2;
        private const int AddressError = -3;

        /// <summary>
        /// Entry point of the A2lAddressReplacer.
        /// Supported command line options:
        /// -i [filename] => sets input A2l file name
        /// -o [filename] => sets output A2l file name
        /// -c [filename] => sets configuration file name
        /// -m [filename] => sets map file name
        /// -version => shows version of the application
        /// </summary>
        /// <param name="args">Command line arguments</param>
        public static int Main(string[] args)
        {
            var commandLineParser = new CommandLineParser(args);
            // Version is checked first, so "-version" wins over any other switches and returns 0
            // without touching files.
            if (commandLineParser.IsSwitchSet(CommandLineSwitchType.Version, out string _))
            {
                ShowVersion();
                return 0;
            }

            // check all switches and parameters
            if (!commandLineParser.IsSwitchSet(CommandLineSwitchType.InputFile, out string inputFile))
            {
                // Any missing or value-less switch shows the usage text and returns -1; the order
                // of checks only decides which one fails first.
                ShowUsage();
                return ParametersInvalid;
            }
            if (!commandLineParser.IsSwitchSet(CommandLineSwitchType.OutputFile, out string outputFile))
            {
                ShowUsage();
                return ParametersInvalid;
            }
            if (!commandLineParser.IsSwitchSet(CommandLineSwitchType.ConfigFile, out string configFile))
            {
                ShowUsage();
                return ParametersInvalid;
            }
            if (!commandLineParser.IsSwitchSet(CommandLineSwitchType.MapxFile, out string mapxFile))
            {
                ShowUsage();
                return ParametersInvalid;
            }

            A2lAddressReplacer.A2lAddressReplacer addressReplacer;
            try
            {
                // instance of object must be constructed, no need for disposable stuff here
                addressReplacer = new A2lAddressReplacer.A2lAddressReplacer(mapxFile, configFile, inputFile, outputFile);
            }
            catch (Exception ex)
            {
                // Failures while constructing the replacer, for example from bad file arguments,
                // are treated as invalid parameters (-1) rather than application errors.
                Console.WriteLine(ex.ToString());
                return ParametersInvalid;
            }

            try
            {
                // A false result means some addresses could not be replaced; the count and output
                // file are printed, and the exit code is -3.
                if (!addressReplacer.ReplaceAddresses(out var failed))
                {
                    Console.WriteLine(Properties.Resources.ErrorsOccurred, failed, outputFile);
                    return AddressError;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                // Any exception during replacement is printed in full and mapped to -2, keeping it
                // distinct from address failures.
                return ErrorInApplication;
            }
            return 0;
        }

        private static void ShowVersion()
        {
            var versionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            Console.WriteLine(Properties.Resources.Version, versionInfo.FileVersion);
        }

        private static void ShowUsage()
        {
            Console.WriteLine(Properties.Resources.Usage);
        }
    }
}
