/*
 * Holds the constant strings the receiver shares: the four command-line switches, the registry key
 * names and values for the URL protocol, and the log and error messages. The switches are lower
 * case because ProtocolRegistrator lower-cases the argument before it compares them.
 */
namespace torneTec.Common.Help.HelpAbsLayerReceiver
{
    public class ReceiverSettings
    {
        public const string ProtocolInstall = "-install";
        public const string ProtocolSilentInstall = "-silentinstall";
        public const string ProtocolUninstall = "-uninstall";
        public const string ProtocolSilentUninstall = "-silentuninstall";

        /// <summary>
        /// Windows replaces %1 in the open command with the launched URL, which then becomes the
        /// receiver's single command-line argument.
        /// </summary>
        public const string ProtocolReceiverArgumentName = "%1";
        public const string ProtocolRegistrySubKey = "DSHelpDesk";
        public const string ProtocolRegistrySubKeyValueDefault = "URL:DSHelpDesk Protocol";
        public const string ProtocolRegistrySubKeyNameProtocoKey = "URL Protocol";
        /// <summary>
        /// The open command key sits under ProtocolRegistrySubKey, so deleting that key tree on
        /// uninstall removes it as well.
        /// </summary>
        public const string ProtocolRegistrySubKeyPath = "DSHelpDesk\\shell\\open\\command";

        /// <summary>
        /// Concatenated at compile time from ProtocolRegistrySubKey, so the message ends with the
        /// protocol key name followed by a backslash.
        /// </summary>
        public const string RegisterSuccess = "Successfully registered DsHelpDesk protocol at HKEY_CLASSES_ROOT" + @"\" + ProtocolRegistrySubKey + @"\";
        public const string RegisterFailed = "Failed to register DsHelpDesk protocol to registry.";
        public const string UnregisterSuccess = "Successfully unregistered DsHelpDesk protocol from HKEY_CLASSES_ROOT" + @"\" + ProtocolRegistrySubKey + @"\";
        public const string UnregisterFailed = "Failed to unregister DsHelpDesk protocol.";

        /// <summary>
        /// ProtocolRegistrator logs this message when its argument array is null, and
        /// ArgumentValidator logs it for an empty first argument.
        /// </summary>
        public const string ErrorEmptyArgument = "Argument given is null or empty.";
        public const string ErrorHandlerExecutableDirectoryInvalid = "The HelpAbsLayerHandler executable directory does not exists or the path is invalid.";
        public const string ErrorHandlerExecutableFilenameSettingNullOrEmpty = "The value of the HelpAbsLayerHandler.exe in the settings should not be null or empty.";
        public const string ErrorHandlerExecutableNotFound = "The HelpAbsLayerHandler.exe does not exists or the path is invalid.";
        public const string ErrorNullArgument = "Argument given is null.";
        public const string ErrorPortNamedEvent = "The named port event does not exist.";
        public const string ErrorReceiverSynchronizationFailed = "The synchronization between HelpAbsLayerReceiver processes failed.";
        public const string ErrorReceiverHandlerPortSynchronizationFailed = "Unable to get free port. Stopped sending call to Handler.";
        public const string ErrorUnableToAccessHandlerStartEvent = "Unable to access Handler start event before time-out run out.";
        public const string ErrorUnableToAcquireReceiverMutex = "Unable to acquire Receiver mutex before time-out run out.";
        public const string ErrorInvalidProtocol = "Invalid protocol.";
        public const string ErrorWrongArgumentCount = "Wrong number of arguments in commandline.";
    }
}
