using torneTec.Common.MessageHandler;

namespace torneTec.PlatformManagement.Platforms.Messages
{
    /// <summary>Configuration of application failed</summary>
    public class IDS_RELOAD_CONFIGURATION_FAILED : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_RELOAD_CONFIGURATION_FAILED(string param1) : base(Severity.Error)
        {
            // All messages in this file share this module name and main and sub module numbers.
            // Only MessageCode tells them apart, so every class below uses a different code.
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            // The codes in this file are not all consecutive. A new message must use a code that
            // no other class in this file uses.
            MessageCode = 4;
            DialogFormat = DialogFormat.Details;
            // The single parameter fills the first placeholder of the message text.
            AddParameter(param1);
        }
    }

    /// <summary>Disconnect from application failed</summary>
    public class IDS_DISCONNECT_CONFIGURATION_FAILED : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_DISCONNECT_CONFIGURATION_FAILED(string param1) : base(Severity.Error)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            MessageCode = 5;
            DialogFormat = DialogFormat.Details;
            AddParameter(param1);
        }
    }

    /// <summary>Loading of application failed</summary>
    public class IDS_LOAD_CONFIGURATION_FAILED : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_LOAD_CONFIGURATION_FAILED(string param1) : base(Severity.Error)
        {
            // The parameter passed here fills the message's only placeholder.
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            MessageCode = 6;
            DialogFormat = DialogFormat.Details;
            AddParameter(param1);
        }
    }

    /// <summary>Starting simulation failed</summary>
    public class IDS_START_SIMULATION_FAILED : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_START_SIMULATION_FAILED(string param1) : base(Severity.Error)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            MessageCode = 7;
            DialogFormat = DialogFormat.Details;
            AddParameter(param1);
        }
    }

    /// <summary>Stopping simulation failed</summary>
    public class IDS_STOP_SIMULATION_FAILED : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_STOP_SIMULATION_FAILED(string param1) : base(Severity.Error)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            MessageCode = 8;
            DialogFormat = DialogFormat.Details;
            AddParameter(param1);
        }
    }

    /// <summary>Configuration of {0} failed</summary>
    public class IDS_CONFIGURATION_FAILED : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_CONFIGURATION_FAILED(string param1) : base(Severity.Error)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            // The parameter is inserted at the {0} position in "Configuration of {0} failed".
            MessageCode = 10;
            DialogFormat = DialogFormat.Details;
            AddParameter(param1);
        }
    }

    /// <summary>Configuration of successfully configured application on startup failed</summary>
    public class IDS_CONFIGURATION_FAILED_ON_START_UP : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_CONFIGURATION_FAILED_ON_START_UP(string param1) : base(Severity.Warning)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            // This message is a warning, not an error, although it reports a failed configuration
            // on startup.
            MessageCode = 11;
            DialogFormat = DialogFormat.Details;
            AddParameter(param1);
        }
    }

    /// <summary>Exception during initializing XIL-API access failed</summary>
    public class IDS_EXCEPTION_INITIALIZE_XIL_API_ACCESS : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_EXCEPTION_INITIALIZE_XIL_API_ACCESS(string param1) : base(Severity.Error)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            // The parameter fills the message's only placeholder.
            MessageCode = 13;
            DialogFormat = DialogFormat.Details;
            AddParameter(param1);
        }
    }

    /// <summary>Simulation started</summary>
    public class IDS_STATE_CHANGED_SIMULATION_STARTED : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_STATE_CHANGED_SIMULATION_STARTED() : base(Severity.Warning)
        {
            // This state-change notice is raised as a warning and has no parameters.
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            MessageCode = 14;
            DialogFormat = DialogFormat.Details;
        }
    }

    /// <summary>Disconnected</summary>
    public class IDS_STATE_CHANGED_DISCONNECTED : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_STATE_CHANGED_DISCONNECTED() : base(Severity.Warning)
        {
            // Like the other state-change notices, it is a warning with no parameters.
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            MessageCode = 15;
            DialogFormat = DialogFormat.Details;
        }
    }

    /// <summary>Simulation stopped</summary>
    public class IDS_STATE_CHANGED_SIMULATION_STOPPED : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_STATE_CHANGED_SIMULATION_STOPPED() : base(Severity.Warning)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            MessageCode = 16;
            DialogFormat = DialogFormat.Details;
        }
    }

    /// <summary>{0} successful configured</summary>
    public class IDS_CONFIGURE_SUCCESSFUL : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_CONFIGURE_SUCCESSFUL(string param1) : base(Severity.Info)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            // Info severity. The parameter is inserted at {0}, the name of the item that was
            // configured.
            MessageCode = 17;
            DialogFormat = DialogFormat.Details;
            AddParameter(param1);
        }
    }

    /// <summary>Disconnect successful</summary>
    public class IDS_DISCONNECT_SUCCESSFUL : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_DISCONNECT_SUCCESSFUL() : base(Severity.Info)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            MessageCode = 18;
            DialogFormat = DialogFormat.Details;
        }
    }

    /// <summary>Exception on dispose occurred</summary>
    public class IDS_EXCEPTION_ON_DISPOSE : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_EXCEPTION_ON_DISPOSE(string param1) : base(Severity.Error)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            // The parameter fills the message's only placeholder.
            MessageCode = 20;
            DialogFormat = DialogFormat.Details;
            AddParameter(param1);
        }
    }

    /// <summary>Assinging failed because of wrong extension variable &apos;{0}&apos; for modeldesk description &apos;{1}&apos;. XIL API Platform supports *.sdf but not &apos;{2}&apos;</summary>
    public class IDS_ASSIGNMENT_FAILD_WRONG_EXTENSION_VARIABLE_DESCRIPTION : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_ASSIGNMENT_FAILD_WRONG_EXTENSION_VARIABLE_DESCRIPTION(string param1, string param2, string param3)
            : base(Severity.Error)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            MessageCode = 21;
            DialogFormat = DialogFormat.Details;
            // The parameters must be added in this order: AddParameter order is placeholder order.
            // The first is the extension variable ({0}), the second the description ({1}) and the
            // third the rejected extension ({2}).
            AddParameter(param1);
            AddParameter(param2);
            AddParameter(param3);
        }
    }

    /// <summary>System file &apos;{0}&apos; cannot be assigned. The file name extension of system files is not supported.</summary>
    public class IDS_FILE_EXTENSION_NOT_SUPPORTED : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_FILE_EXTENSION_NOT_SUPPORTED(string param1) : base(Severity.Warning)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            // This message is only a warning. The parameter fills the file name placeholder.
            MessageCode = 22;
            DialogFormat = DialogFormat.Details;
            AddParameter(param1);
        }
    }

    /// <summary>Retrieving information from application failed</summary>
    public class IDS_CONFIGURATION_FAILED_ON_REFRESH : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_CONFIGURATION_FAILED_ON_REFRESH(string param1) : base(Severity.Warning)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            // A failed refresh is reported as a warning, not an error.
            MessageCode = 23;
            DialogFormat = DialogFormat.Details;
            AddParameter(param1);
        }
    }

    /// <summary>Processing or removal of recent hardware configurations failed</summary>
    public class IDS_CONFIGURATION_FAILED_ON_MANAGE_RECENT_HARDWARE : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_CONFIGURATION_FAILED_ON_MANAGE_RECENT_HARDWARE(string param1) : base(Severity.Warning)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            // Problems with recent hardware configurations are also reported as warnings.
            MessageCode = 24;
            DialogFormat = DialogFormat.Details;
            AddParameter(param1);
        }
    }

    /// <summary>Dropped object is invalid</summary>
    public class ErrorDroppedObjectInvalid : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public ErrorDroppedObjectInvalid() : base(Severity.Error)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            // This error and the next one (code 26) both take no parameters.
            MessageCode = 25;
            DialogFormat = DialogFormat.Details;
        }
    }

    /// <summary>Several Objects has been dropped</summary>
    public class ErrorSeveralObjectsDropped : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public ErrorSeveralObjectsDropped() : base(Severity.Error)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            MessageCode = 26;
            DialogFormat = DialogFormat.Details;
        }
    }

    /// <summary>XIL-API Implementation &apos;{0}&apos; not found -&gt; undersigned value.</summary>
    public class IDS_XIL_API_IMLEMENTATION_NOT_FOUND : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_XIL_API_IMLEMENTATION_NOT_FOUND(string param1) : base(Severity.Error)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            // The parameter is inserted at {0}, the name of the implementation that was not found.
            MessageCode = 27;
            DialogFormat = DialogFormat.Details;
            AddParameter(param1);
        }
    }

    /// <summary>No XIL-API selected.</summary>
    public class IDS_NO_XIL_API_SELECTED : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_NO_XIL_API_SELECTED() : base(Severity.Error)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            MessageCode = 28;
            DialogFormat = DialogFormat.Details;
        }
    }

    /// <summary>IDS_UNPLUGGED</summary>
    public class IDS_UNPLUGGED : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_UNPLUGGED(string param1) : base(Severity.Warning)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            // Codes 29 and 30 are warnings with one parameter each.
            MessageCode = 29;
            DialogFormat = DialogFormat.Details;
            AddParameter(param1);
        }
    }

    /// <summary>IDS_DISCONNECTED</summary>
    public class IDS_DISCONNECTED : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_DISCONNECTED(string param1) : base(Severity.Warning)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            MessageCode = 30;
            DialogFormat = DialogFormat.Details;
            AddParameter(param1);
        }
    }

    /// <summary>Exception on dispose map port for {0} occurred</summary>
    public class IDS_EXCEPTION_ON_DISPOSE_MAPORT : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_EXCEPTION_ON_DISPOSE_MAPORT(string param1) : base(Severity.Error)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            // Codes 31 to 37 refer to the map port. In each of them, {0} is filled by the single
            // parameter.
            MessageCode = 31;
            DialogFormat = DialogFormat.Details;
            AddParameter(param1);
        }
    }

    /// <summary>Exception on disconnect map port for {0} occurred</summary>
    public class IDS_EXCEPTION_ON_DISCONNECT_MAPORT : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_EXCEPTION_ON_DISCONNECT_MAPORT(string param1) : base(Severity.Error)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            MessageCode = 32;
            DialogFormat = DialogFormat.Details;
            AddParameter(param1);
        }
    }

    /// <summary>Disconnected map port for {0}</summary>
    public class IDS_DISCONNECT_MAPORT : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_DISCONNECT_MAPORT(string param1) : base(Severity.Info)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            // Info severity. The parameter is inserted at {0}.
            MessageCode = 33;
            DialogFormat = DialogFormat.Details;
            AddParameter(param1);
        }
    }

    /// <summary>Configure map port for {0}</summary>
    public class IDS_CONFIGURE_MAPORT : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_CONFIGURE_MAPORT(string param1) : base(Severity.Info)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            MessageCode = 34;
            DialogFormat = DialogFormat.Details;
            AddParameter(param1);
        }
    }

    /// <summary>Start simulation for {0}</summary>
    public class IDS_START_SIMULATION_MAPORT : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_START_SIMULATION_MAPORT(string param1) : base(Severity.Info)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            MessageCode = 35;
            DialogFormat = DialogFormat.Details;
            AddParameter(param1);
        }
    }

    /// <summary>Stop simulation for {0}</summary>
    public class IDS_STOP_SIMULATION_MAPORT : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_STOP_SIMULATION_MAPORT(string param1) : base(Severity.Info)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            MessageCode = 36;
            DialogFormat = DialogFormat.Details;
            AddParameter(param1);
        }
    }

    /// <summary>Reload of configuration for {0}</summary>
    public class IDS_RELOAD_CONFIGURE_MAPORT : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_RELOAD_CONFIGURE_MAPORT(string param1) : base(Severity.Info)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            MessageCode = 37;
            DialogFormat = DialogFormat.Details;
            AddParameter(param1);
        }
    }

    /// <summary>Accessing {0} failed because simulation not started</summary>
    public class IDS_RESTART_SIMULATION : BaseMessage
    {
        /// <summary>Creates an instance of message with following parameters</summary>
        public IDS_RESTART_SIMULATION() : base(Severity.Warning)
        {
            ModuleName = "Platform Management";
            MainModuleNumber = 6;
            SubModuleNumber = 1845;
            // This message takes no parameter.
            MessageCode = 38;
            DialogFormat = DialogFormat.Details;
        }
    }
}
