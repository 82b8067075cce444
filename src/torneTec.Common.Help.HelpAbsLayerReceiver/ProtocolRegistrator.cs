/*
 * Registers or removes a custom URL protocol under HKEY_CLASSES_ROOT when the first command-line
 * argument is one of the install or uninstall switches. Process lower-cases that argument,
 * dispatches to Register or Unregister, and stores the outcome in ProcessingSuccess, which the
 * caller reads afterwards. Register creates the protocol key with its URL marker value and a
 * shell\open\command key that launches the receiver with the clicked URL as its argument. Any
 * other first argument, such as a protocol URL, leaves ProcessingSuccess true so the caller can
 * carry on.
 */
namespace torneTec.Common.Help.HelpAbsLayerReceiver
{
    using Common.Help.HelpAbsLayerHelper.Interfaces;
    using Common.Help.HelpAbsLayerHelper.Logging;
    using Common.Help.HelpAbsLayerReceiver.Interfaces;
    using Microsoft.Win32;
    using System;

    public class ProtocolRegistrator : IProtocolRegistrator
    {
        public ProtocolRegistrator(ILogger logger, IPathManager pathManager)
        {
            Logger = logger;
            PathManager = pathManager;
        }

        private ILogger Logger { get; }
        private IPathManager PathManager { get; }
        public string[] CommandLineArguments { get; set; }
        public bool ProcessingSuccess { get; private set; } = false;

        public void Process()
        {
            try
            {
                // Only a null array is caught here. An empty array throws on index 0 below, and
                // the catch block then also sets ProcessingSuccess to false.
                if (CommandLineArguments == null)
                {
                    Logger.Log(ReceiverSettings.ErrorEmptyArgument, MessageType.Warn);
                    ProcessingSuccess = false;
                    return;
                }

                // An argument that is not a switch counts as success; Register and Unregister
                // set their own result.
                ProcessingSuccess = true;

                // Lower-casing lets "-INSTALL" match "-install", because every switch constant is
                // written in lower case.
                switch (CommandLineArguments[0].ToLower())
                {
                    case ReceiverSettings.ProtocolInstall:
                    case ReceiverSettings.ProtocolSilentInstall:
                        ProcessingSuccess = Register();
                        break;

                    case ReceiverSettings.ProtocolUninstall:
                    case ReceiverSettings.ProtocolSilentUninstall:
                        ProcessingSuccess = Unregister();
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, MessageType.Error);
                ProcessingSuccess = false;
            }
        }

        private bool Register()
        {
            try
            {
                // Example: a receiver path C:\x\r.exe gives the command "\"C:\x\r.exe\" %1".
                var protocolReceiverValue = @"""" + PathManager.PathToReceiver + @""" " + ReceiverSettings.ProtocolReceiverArgumentName;
                Registry.ClassesRoot.CreateSubKey(ReceiverSettings.ProtocolRegistrySubKey);

                var protocolRegistry = Registry.ClassesRoot.OpenSubKey(ReceiverSettings.ProtocolRegistrySubKey, true);
                if (protocolRegistry != null)
                {
                    // The empty value name writes the key's default value, which serves as the
                    // protocol's display name. The empty "URL Protocol" value marks the key as a
                    // URL protocol handler.
                    protocolRegistry.SetValue(string.Empty, ReceiverSettings.ProtocolRegistrySubKeyValueDefault);
                    protocolRegistry.SetValue(ReceiverSettings.ProtocolRegistrySubKeyNameProtocoKey, string.Empty);
                }

                // One CreateSubKey call builds all three nested levels of the open command path
                // under the protocol key.
                Registry.ClassesRoot.CreateSubKey(ReceiverSettings.ProtocolRegistrySubKeyPath);
                protocolRegistry = Registry.ClassesRoot.OpenSubKey(ReceiverSettings.ProtocolRegistrySubKeyPath, true);
                // The null-conditional skips the write when OpenSubKey returned null, and Register
                // still returns true in that case.
                protocolRegistry?.SetValue(string.Empty, protocolReceiverValue);

                Logger.Log(ReceiverSettings.RegisterSuccess);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, MessageType.Error);
            }

            // Reached only after an exception, so the failure message is logged right after the
            // exception itself.
            Logger.Log(ReceiverSettings.RegisterFailed, MessageType.Error);
            return false;
        }

        private bool Unregister()
        {
            try
            {
                // Opening the key first acts as an existence check. Uninstalling when nothing is
                // registered therefore skips DeleteSubKeyTree and still returns true.
                var protocolRegistry = Registry.ClassesRoot.OpenSubKey(ReceiverSettings.ProtocolRegistrySubKey, true);
                if (protocolRegistry != null)
                {
                    Registry.ClassesRoot.DeleteSubKeyTree(ReceiverSettings.ProtocolRegistrySubKey);
                }

                Logger.Log(ReceiverSettings.UnregisterSuccess);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, MessageType.Error);
            }

            Logger.Log(ReceiverSettings.UnregisterFailed, MessageType.Error);
            return false;
        }
    }
}
