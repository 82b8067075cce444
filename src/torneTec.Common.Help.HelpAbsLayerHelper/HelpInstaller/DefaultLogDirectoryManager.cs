/*
 * Keeps the default log directory in the machine-level variable DS_HELP_LOG_DIR. ProcessArgument
 * writes or clears it from the parsed installer options, and DefaultLogDirectoryEnabled tells
 * whether it holds a value. GetDefaultLogDirectory returns it, or falls back to a folder under the
 * common application data folder. Every read and write goes through GetMachineVariable and
 * SetMachineVariable. These pick the registry key on Unix and the machine environment elsewhere,
 * so all three public methods see the same store.
 */
using System;
using System.IO;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
using Microsoft.Win32;

namespace torneTec.Common.Help.HelpInstaller
{
    /// <summary>
    /// Class to manage the default log directory.
    /// </summary>
    public class DefaultLogDirectoryManager
    {
        private readonly ILogger logger;
        private readonly HelpInstallerOptions helpInstallerOptions;

        /// <summary>
        /// Default ctor
        /// </summary>
        public DefaultLogDirectoryManager(ILogger logger, HelpInstallerOptions helpInstallerOptions)
        {
            this.logger = logger;
            this.helpInstallerOptions = helpInstallerOptions;
        }

        /// <summary>
        /// Reads the parsed help installer options.
        /// </summary>
        /// <returns></returns>
        public bool ProcessArgument()
        {
            try
            {
                if (this.helpInstallerOptions == null)
                {
                    this.logger.Log("Unable to process: HelpInstallerOptions are null.", MessageType.Error);
                    return false;
                }

                // Disabling is checked first, so when both options are given the variable is
                // cleared and EnableDefaultLogDir is ignored. An empty value counts as disabled,
                // since DefaultLogDirectoryEnabled and GetDefaultLogDirectory both test with
                // IsNullOrEmpty.
                if (this.helpInstallerOptions.DisableDefaultLogDir)
                {
                    SetMachineVariable(string.Empty);
                    this.logger.Log($"Environment variable 'DS_HELP_LOG_DIR' set with value '{string.Empty}'", MessageType.Info);
                    return true;
                }

                if (string.IsNullOrEmpty(this.helpInstallerOptions.EnableDefaultLogDir))
                {
                    this.logger.Log("Default logging directory is null or empty.", MessageType.Error);
                    return false;
                }

                // Any exception from the write, on either store, lands in the catch below and
                // turns into false.
                SetMachineVariable(this.helpInstallerOptions.EnableDefaultLogDir);
                this.logger.Log($"Environment variable 'DS_HELP_LOG_DIR' set with value '{this.helpInstallerOptions.EnableDefaultLogDir}'", MessageType.Info);

                return true;
            }
            catch (Exception e)
            {
                this.logger.Log("Unable to set environment variable for the default logging directory. Error: " + e.Message + " ", MessageType.Error);
                return false;
            }
        }

        /// <summary>
        /// Determines whether the default log directory enabled.
        /// </summary>
        public bool DefaultLogDirectoryEnabled()
        {
            try
            {
                // True for any non-empty value; the path is not checked for existence.
                return !string.IsNullOrEmpty(GetMachineVariable());
            }
            catch (Exception e)
            {
                this.logger.Log("Unable to read default logging directory environment variable. Error: " + e.Message + " ", MessageType.Error);
                return false;
            }
        }

        /// <summary>
        /// Mono keeps no machine-level variables; there the variable is kept in the registry key
        /// where Windows keeps machine variables.
        /// </summary>
        private const string MachineEnvironmentKey = @"SYSTEM\CurrentControlSet\Control\Session Manager\Environment";

        private static bool IsUnix => Environment.OSVersion.Platform == PlatformID.Unix;

        /// <summary>
        /// Returns null when the variable, or on Unix the registry key, does not exist.
        /// </summary>
        private static string GetMachineVariable() => IsUnix
            ? Registry.LocalMachine.OpenSubKey(MachineEnvironmentKey)?.GetValue("DS_HELP_LOG_DIR") as string
            : Environment.GetEnvironmentVariable("DS_HELP_LOG_DIR", EnvironmentVariableTarget.Machine);

        private static void SetMachineVariable(string value)
        {
            // On Unix the key is created if missing and the value is stored as given, so clearing
            // leaves an empty string there. Environment.SetEnvironmentVariable with an empty value
            // removes the variable instead.
            if (IsUnix)
            {
                Registry.LocalMachine.CreateSubKey(MachineEnvironmentKey).SetValue("DS_HELP_LOG_DIR", value);
                return;
            }
            Environment.SetEnvironmentVariable("DS_HELP_LOG_DIR", value, EnvironmentVariableTarget.Machine);
        }

        /// <summary>
        /// Gets the default log directory.
        /// </summary>
        public string GetDefaultLogDirectory()
        {
            try
            {
                var installDir = GetMachineVariable();
                // An unset or empty variable falls back to a fixed subfolder of the common
                // application data folder, which is created here if it does not exist yet.
                if (string.IsNullOrEmpty(installDir))
                {
                    var programData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                    programData = Path.Combine(programData, "torneTec", "38033EBA-3AB8-4483-B347-FFAF55D0B520");

                    if (!Directory.Exists(programData))
                    {
                        Directory.CreateDirectory(programData);
                    }

                    installDir = programData;
                    // The fallback is logged at Error level even though a usable path is returned.
                    this.logger?.Log("Unable to read default logging directory environment variable. Using fallback: " + programData, MessageType.Error);
                }

                return installDir;
            }
            catch (Exception e)
            {
                this.logger?.Log("Unable to read default logging directory environment variable. Error: " + e.Message, MessageType.Error);
                // On any exception a fixed absolute path is returned without checking or creating
                // the folder.
                return Path.GetFullPath(@"C:\ProgramData\torneTec\38033EBA-3AB8-4483-B347-FFAF55D0B520");
            }
        }
    }
}
