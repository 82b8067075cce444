/*
 * Adds or removes a value under the HKLM Run key so that the handler executable, found next to the
 * running assembly, starts at logon with "--autostart --quiet". It also reports whether that value
 * exists. ProcessArgument first checks that the handler file exists, then opens or creates the Run
 * key, then acts on EnableAutostart before DisableAutostart, so when both flags are set only the
 * enable branch runs. It returns true only when a registry write or delete succeeded.
 * AutostartEnabled reads the same key and value name, so both methods agree on what counts as
 * enabled.
 */
using System;
using System.IO;
using System.Reflection;
using torneTec.Common.Help.HelpAbsLayerHelper.Logging;
using Microsoft.Win32;

namespace torneTec.Common.Help.HelpInstaller
{
    public class AutostartManager
    {
        private readonly ILogger logger;
        /// <summary>
        /// Supplies the EnableAutostart and DisableAutostart flags that ProcessArgument acts on.
        /// </summary>
        private readonly HelpInstallerOptions helpInstallerOptions;

        private const string RegistryKeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// ProcessArgument writes or deletes this value name and AutostartEnabled tests for it;
        /// renaming it leaves any value already written under the old name in place.
        /// </summary>
        private const string RegistryKeyName = "torneTec HelpInstallerHandler Autostart";

        /// <summary>
        /// Looked up in the directory of the executing assembly;
        /// HelpInstallerClient.StartHelpInstallerHandler hard-codes the same file name.
        /// </summary>
        private const string ExecutableNameHelpInstallerHandler = "HelpInstallerHandler.exe";

        public AutostartManager(ILogger logger, HelpInstallerOptions helpInstallerOptions)
        {
            this.logger = logger;
            this.helpInstallerOptions = helpInstallerOptions;
        }

        public bool ProcessArgument()
        {
            // A null or empty directory ends the method with false before any registry access.
            var startDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (string.IsNullOrEmpty(startDir))
            {
                logger.Log("Unable to read location from executing assembly.", MessageType.Error);
                return false;
            }

            // Example: an assembly at C:\Tools\HelpInstaller.exe gives
            // C:\Tools\HelpInstallerHandler.exe.
            var handlerExe = Path.Combine(startDir, ExecutableNameHelpInstallerHandler);
            // Checked before the registry is touched, so enabling never registers a path to a
            // missing file; a missing file also makes a disable request fail.
            if (!File.Exists(handlerExe))
            {
                logger.Log("Unable to find HelpInstallerHandler.exe at: " + handlerExe, MessageType.Error);
                return false;
            }

            // 64 bit reg (on 64 bit Windows)
            RegistryKey key64;
            try
            {
                // Opening HKLM for writing needs administrator rights; without them this throws
                // and the method returns false. Windows always has the Run key; Mono's emulated
                // registry starts empty, so the key is created where it is missing.
                key64 = Registry.LocalMachine.CreateSubKey(RegistryKeyPath);
            }
            catch (Exception e)
            {
                logger.Log($"Unable to read autostart key from registry. Error: {e.Message} ", MessageType.Error);
                return false;
            }

            // CreateSubKey reports some failures by returning null instead of throwing, so both
            // outcomes end in false.
            if (key64 == null)
            {
                logger.Log(
                    $@"Unable to read autostart key from registry at: {RegistryKeyPath} ",
                    MessageType.Error);
                return false;
            }


            // Loading key succesfull. Add to autostart
            if (helpInstallerOptions.EnableAutostart)
            {
                // Quoting keeps a directory with spaces as one argument, e.g. "C:\Program
                // Files\X\HelpInstallerHandler.exe" --autostart --quiet.
                var value = $"\"{handlerExe}\" --autostart --quiet";
                try
                {
                    // SetValue overwrites an existing value of the same name, so enabling again
                    // updates the path instead of adding a second entry.
                    key64.SetValue(RegistryKeyName, value, RegistryValueKind.String);
                    logger.Log(
                        $"Autostart registry key value set at '{key64.Name}' with value '{value}' ",
                        MessageType.Info);
                    return true;
                }
                catch (Exception e)
                {
                    logger.Log(
                        $"Unable to set autostart key to registry. Error: {e.Message} ",
                        MessageType.Error);

                    return false;
                }
            }

            // Loading key succesfull. Remove from autostart
            if (helpInstallerOptions.DisableAutostart)
            {
                // Reached only when EnableAutostart is false; DeleteValue with false does not
                // throw for an absent value, so disabling an already disabled autostart still
                // returns true.
                try
                {
                    key64.DeleteValue(RegistryKeyName, false);
                    logger.Log(
                        $"Autostart registry key value deleted from '{key64.Name}' with value '{RegistryKeyName}' ",
                        MessageType.Info);
                    return true;
                }
                catch (Exception e)
                {
                    logger.Log(
                        $"Unable to delete autostart key from registry. Error: {e.Message} ",
                        MessageType.Error);

                    return false;
                }
            }

            // Neither flag set means nothing changed, reported as false; Controller calls this
            // method only when one of the flags is set.
            return false;
        }

        /// <summary>
        /// Any failure, including a missing key, is reported as false, so callers cannot tell "not
        /// enabled" apart from "could not read".
        /// </summary>
        public bool AutostartEnabled()
        {
            try
            {
                // 64 bit
                var key64 = Registry.LocalMachine.OpenSubKey(RegistryKeyPath, false);
                // Unlike ProcessArgument, the key is opened without write access, and a missing
                // key comes back as null instead of being created.
                if (key64 == null)
                {
                    logger.Log(
                        $@"Unable to read autostart key from registry at: {RegistryKeyPath} ",
                        MessageType.Error);

                    return false;
                }

                // Only the presence of the value counts; its content is not compared with the
                // current handler path.
                return key64.GetValue(RegistryKeyName) != null;
            }
            catch (Exception e)
            {
                logger.Log(
                    $"Unable to read autostart key from registry. Error: {e.Message} ",
                    MessageType.Error);

                return false;
            }
        }
    }
}
