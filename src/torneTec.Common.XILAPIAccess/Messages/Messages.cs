namespace torneTec.Common.XILAPIAccess.Messages
{
    using torneTec.Common.MessageHandler;

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_EXCEPTION_ON_TASK_INFOS : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_EXCEPTION_ON_TASK_INFOS class
        /// </summary>
        /// <param name="param1" type="System.String">&lt;para&gt;[string] Exception Message&lt;/para&gt;</param>
        public IDS_EXCEPTION_ON_TASK_INFOS(System.String param1) : 
                base(Severity.Error)
        {
            // Each message is identified by the module name together with the main module number,
            // the sub module number and the message code, so these four values must stay unique
            // across all messages.
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            // Every message in this file shares sub module 1847, so only MessageCode tells them
            // apart.
            this.SubModuleNumber = 1847;
            // Message codes in this file run consecutively from 40 to 82, one per class. A new
            // message takes the next free code, and an existing code must not be reused or
            // renumbered.
            this.MessageCode = 40;
            // Error-severity messages with a single parameter use the text box dialog, which shows
            // the passed text as it is.
            this.DialogFormat = DialogFormat.TextBoxDialog;

            // Parameters are added in constructor order, so param1 fills the first placeholder of
            // the message text.
            this.AddParameter(param1);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_CONFIGURATION_FAILED_INFO : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_CONFIGURATION_FAILED_INFO class
        /// </summary>
        public IDS_CONFIGURATION_FAILED_INFO(System.String param1) : 
                base(Severity.Error)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 41;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_XIL_API_CONFIGURED_OTHER_CONFIGURATION_QUESTION : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_XIL_API_CONFIGURED_OTHER_CONFIGURATION_QUESTION class
        /// </summary>
        public IDS_XIL_API_CONFIGURED_OTHER_CONFIGURATION_QUESTION(System.String param1) : 
                base(Severity.Warning)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 42;
            // This is the only message here shown as a yes/no question. The caller can therefore
            // act on the answer, so changing the format changes how the caller's flow proceeds.
            this.DialogFormat = DialogFormat.YesNoQuestion;

            this.AddParameter(param1);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_DAQ_CLOCK_FAILED : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_DAQ_CLOCK_FAILED class
        /// </summary>
        /// <param name="param1" type="System.String">&lt;para&gt;[string] The exception arised when trying to write or read from the description file&lt;/para&gt;</param>
        public IDS_DAQ_CLOCK_FAILED(System.String param1) : 
                base(Severity.Error)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 43;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_STATE_EXCEPTION_NO_MORE_MESSAGES : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_STATE_EXCEPTION_NO_MORE_MESSAGES class
        /// </summary>
        public IDS_STATE_EXCEPTION_NO_MORE_MESSAGES(System.String param1, System.String param2) : 
                base(Severity.Error)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 44;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            // The order of AddParameter calls decides which placeholder each value fills. Swapping
            // these two calls swaps the values in the shown text.
            this.AddParameter(param1);
            this.AddParameter(param2);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_AUTOREPEAD_NOT_SUPPORTED : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_AUTOREPEAD_NOT_SUPPORTED class
        /// </summary>
        /// <param name="param1" type="System.String">&lt;para&gt;[string] Info which function was tried to switch on/off.&lt;/para&gt;</param>
        public IDS_AUTOREPEAD_NOT_SUPPORTED(System.String param1) : 
                base(Severity.Error)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 45;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_XIL_API_NOT_SUPPORTEDIMPLEMENTATION_FOUND : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_XIL_API_NOT_SUPPORTEDIMPLEMENTATION_FOUND class
        /// </summary>
        public IDS_XIL_API_NOT_SUPPORTEDIMPLEMENTATION_FOUND(System.String param1, System.String param2, System.String param3) : 
                base(Severity.Warning)
        {
            // Warning severity: an unsupported implementation is reported without being treated as
            // an error.
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 46;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            // Three parameters, added in order, fill three placeholders of the message text.
            this.AddParameter(param1);
            this.AddParameter(param2);
            this.AddParameter(param3);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_ATTACH_NOT_POSSIBLE : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_ATTACH_NOT_POSSIBLE class
        /// </summary>
        public IDS_ATTACH_NOT_POSSIBLE(System.String param1, System.String param2) : 
                base(Severity.Warning)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 47;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
            this.AddParameter(param2);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_COULD_NOT_DISABLE_CLEAR_CAPTURE_RESULT : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_COULD_NOT_DISABLE_CLEAR_CAPTURE_RESULT class
        /// </summary>
        /// <param name="a1" type="System.String">&lt;para&gt;[string] name of data capture config&lt;/para&gt;</param>
        public IDS_COULD_NOT_DISABLE_CLEAR_CAPTURE_RESULT(System.String a1) : 
                base(Severity.Error)
        {
            // The parameter is named a1 rather than param1, but it is added the same way as the
            // first parameter.
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 48;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(a1);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_APPLICATION_NOT_IN_STATE_SIMULATION_RUNNING_STOPPED : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_APPLICATION_NOT_IN_STATE_SIMULATION_RUNNING_STOPPED class
        /// </summary>
        public IDS_APPLICATION_NOT_IN_STATE_SIMULATION_RUNNING_STOPPED(System.String param1, System.String param2) : 
                base(Severity.Error)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 49;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
            this.AddParameter(param2);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_APPLICATION_NOT_IN_STATE_SIMULATION_RUNNING_DISCONNECTED : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_APPLICATION_NOT_IN_STATE_SIMULATION_RUNNING_DISCONNECTED class
        /// </summary>
        public IDS_APPLICATION_NOT_IN_STATE_SIMULATION_RUNNING_DISCONNECTED(System.String param1, System.String param2) : 
                base(Severity.Error)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 50;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
            this.AddParameter(param2);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_XML_NOT_VALID_NAME : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_XML_NOT_VALID_NAME class
        /// </summary>
        /// <param name="param1" type="System.String">&lt;para&gt;[string] The name of the configuration&lt;/para&gt;</param>
        public IDS_XML_NOT_VALID_NAME(System.String param1) : 
                base(Severity.Error)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 51;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_XML_NOT_VALID_SYNC_TYPE : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_XML_NOT_VALID_SYNC_TYPE class
        /// </summary>
        /// <param name="param1" type="System.String">&lt;para&gt;[string] The synchronisation type&lt;/para&gt;</param>
        public IDS_XML_NOT_VALID_SYNC_TYPE(System.String param1) : 
                base(Severity.Error)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 52;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_XML_WITH_SAME_API_INFO : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_XML_WITH_SAME_API_INFO class
        /// </summary>
        /// <param name="param1" type="System.String">&lt;para&gt;[string] The name of the configuration&lt;/para&gt;</param>
        /// <param name="param2" type="System.String">&lt;para&gt;[string] The name of the configuration with the same API configuration&lt;/para&gt;</param>
        /// <param name="param3" type="System.String">&lt;para&gt;[string] The name&lt;/para&gt;</param>
        /// <param name="param4" type="System.String">&lt;para&gt;[string] The implementation name&lt;/para&gt;</param>
        public IDS_XML_WITH_SAME_API_INFO(System.String param1, System.String param2, System.String param3, System.String param4) : 
                base(Severity.Error)
        {
            // Four parameters: configuration name, the configuration with the same API setup, a
            // name, and the implementation name, in that order.
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 53;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            // The order here must match the placeholder order in the message text.
            this.AddParameter(param1);
            this.AddParameter(param2);
            this.AddParameter(param3);
            this.AddParameter(param4);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_READ_XML : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_READ_XML class
        /// </summary>
        /// <param name="param1" type="System.String">&lt;para&gt;[string] The filename&lt;/para&gt;</param>
        /// <param name="param2" type="System.String">&lt;para&gt;[string] The message&lt;/para&gt;</param>
        public IDS_READ_XML(System.String param1, System.String param2) : 
                base(Severity.Warning)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 54;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
            this.AddParameter(param2);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_SYNC_VARIABLE_OBSERVER_FAILED : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_SYNC_VARIABLE_OBSERVER_FAILED class
        /// </summary>
        /// <param name="param1" type="System.String">&lt;para&gt;[string] The error text&lt;/para&gt;</param>
        public IDS_SYNC_VARIABLE_OBSERVER_FAILED(System.String param1) : 
                base(Severity.Error)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 55;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_VARIABLE_IS_NOT_READABLE : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_VARIABLE_IS_NOT_READABLE class
        /// </summary>
        public IDS_VARIABLE_IS_NOT_READABLE(System.String param1) : 
                base(Severity.Error)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 56;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_NO_CONFIGURATION_FOUND_DEFAULT_USED : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_NO_CONFIGURATION_FOUND_DEFAULT_USED class
        /// </summary>
        public IDS_NO_CONFIGURATION_FOUND_DEFAULT_USED(System.String param1) : 
                base(Severity.Warning)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 57;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_XIL_API_CONFIG_ERROR_ANALYZE_FILES_ON_PATH : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_XIL_API_CONFIG_ERROR_ANALYZE_FILES_ON_PATH class
        /// </summary>
        /// <param name="param1" type="System.String">&lt;para&gt;[string] current application path&lt;/para&gt;</param>
        /// <param name="param2" type="System.String">&lt;para&gt;[string] passed input filenames&lt;/para&gt;</param>
        public IDS_XIL_API_CONFIG_ERROR_ANALYZE_FILES_ON_PATH(System.String param1, System.String param2) : 
                base(Severity.Fatal)
        {
            // Fatal severity: a configuration that cannot be analyzed on the application path is
            // reported at the highest level.
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 58;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
            this.AddParameter(param2);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_LOAD_XIL_API_CONFIG_XML_FAILED_DEFAULT : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_LOAD_XIL_API_CONFIG_XML_FAILED_DEFAULT class
        /// </summary>
        public IDS_LOAD_XIL_API_CONFIG_XML_FAILED_DEFAULT(System.String param1) : 
                base(Severity.Fatal)
        {
            // Fatal severity for a failed load of the configuration XML.
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 59;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_VALIDATE_MAPORT_CONFIG_XML : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_VALIDATE_MAPORT_CONFIG_XML class
        /// </summary>
        /// <param name="param1" type="System.String">&lt;para&gt;[string] The filename&lt;/para&gt;</param>
        /// <param name="param2" type="System.String">&lt;para&gt;[string] The error description&lt;/para&gt;</param>
        public IDS_VALIDATE_MAPORT_CONFIG_XML(System.String param1, System.String param2) : 
                base(Severity.Error)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 60;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
            this.AddParameter(param2);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_VALIDATE_MAPORT_CONFIG_XML_ERRORS : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_VALIDATE_MAPORT_CONFIG_XML_ERRORS class
        /// </summary>
        /// <param name="param1" type="System.String">&lt;para&gt;[string] The error description&lt;/para&gt;</param>
        public IDS_VALIDATE_MAPORT_CONFIG_XML_ERRORS(System.String param1) : 
                base(Severity.Error)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 61;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_NOT_SUPPORTED_CONFIGURATION_VERSION : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_NOT_SUPPORTED_CONFIGURATION_VERSION class
        /// </summary>
        public IDS_NOT_SUPPORTED_CONFIGURATION_VERSION(System.String param1, System.String param2) : 
                base(Severity.Error)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 62;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
            this.AddParameter(param2);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_NOT_SUPPORTED_CONFIGURATION_VERSION_DEFINED : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_NOT_SUPPORTED_CONFIGURATION_VERSION_DEFINED class
        /// </summary>
        /// <param name="param1" type="System.String">&lt;para&gt;[string] Version&lt;/para&gt;</param>
        public IDS_NOT_SUPPORTED_CONFIGURATION_VERSION_DEFINED(System.String param1) : 
                base(Severity.Error)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 63;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_LOAD_XIL_API_CONFIG_XML_FAILED2 : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_LOAD_XIL_API_CONFIG_XML_FAILED2 class
        /// </summary>
        /// <param name="param1" type="System.String">&lt;para&gt;[string] The filename&lt;/para&gt;</param>
        /// <param name="param2" type="System.String">&lt;para&gt;[string] The error description&lt;/para&gt;</param>
        public IDS_LOAD_XIL_API_CONFIG_XML_FAILED2(System.String param1, System.String param2) : 
                base(Severity.Fatal)
        {
            // Same failure as code 59, but this variant also carries the filename alongside the
            // error description.
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 64;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
            this.AddParameter(param2);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_USE_MAPORT_CONFIGURATION : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_USE_MAPORT_CONFIGURATION class
        /// </summary>
        public IDS_USE_MAPORT_CONFIGURATION(System.String param1, System.String param2) : 
                base(Severity.Warning)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 65;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
            this.AddParameter(param2);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_TOO_MANY_ERRORS : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_TOO_MANY_ERRORS class
        /// </summary>
        public IDS_TOO_MANY_ERRORS(System.String param1) : 
                base(Severity.Fatal)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 66;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_SYN_VARIABLE_OBSERVER : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_SYN_VARIABLE_OBSERVER class
        /// </summary>
        /// <param name="param1" type="System.String">&lt;para&gt;[string] The number of errors&lt;/para&gt;</param>
        /// <param name="param2" type="System.String">&lt;para&gt;[string] The error description&lt;/para&gt;</param>
        public IDS_SYN_VARIABLE_OBSERVER(System.String param1, System.String param2) : 
                base(Severity.Error)
        {
            // The error count is passed as a string, so callers format the number themselves.
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 67;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
            this.AddParameter(param2);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_SIMULATION_STOPPED_STOP_CAPTURES : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_SIMULATION_STOPPED_STOP_CAPTURES class
        /// </summary>
        public IDS_SIMULATION_STOPPED_STOP_CAPTURES() : 
                base(Severity.Error)
        {
            // No parameters are added, so the message text must not contain placeholders.
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 68;
            this.DialogFormat = DialogFormat.TextBoxDialog;
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_SIMULATION_STARTED_START_CAPTURES : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_SIMULATION_STARTED_START_CAPTURES class
        /// </summary>
        public IDS_SIMULATION_STARTED_START_CAPTURES() : 
                base(Severity.Error)
        {
            // Parameterless, like code 68.
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 69;
            this.DialogFormat = DialogFormat.TextBoxDialog;
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_XIL_API_NOT_SUPPORTED : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_XIL_API_NOT_SUPPORTED class
        /// </summary>
        /// <param name="param1" type="System.String">&lt;para&gt;[string] XIL API implementation&lt;/para&gt;</param>
        public IDS_XIL_API_NOT_SUPPORTED(System.String param1) : 
                base(Severity.Warning)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 70;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_READ_FAIL_VALUE_IS_NULL : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_READ_FAIL_VALUE_IS_NULL class
        /// </summary>
        public IDS_READ_FAIL_VALUE_IS_NULL(System.String param1) : 
                base(Severity.Fatal)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 71;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_READ_FAIL_VALUE_EXCEPTION : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_READ_FAIL_VALUE_EXCEPTION class
        /// </summary>
        public IDS_READ_FAIL_VALUE_EXCEPTION(System.String param1, System.String param2) : 
                base(Severity.Fatal)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 72;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
            this.AddParameter(param2);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_CHECK_MAPORT_IMPLEMENTATIONS : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_CHECK_MAPORT_IMPLEMENTATIONS class
        /// </summary>
        /// <param name="param1" type="System.String">&lt;para&gt;[string] enabled&lt;/para&gt;</param>
        /// <param name="param2" type="System.String">&lt;para&gt;[string] MAPortImplementation name&lt;/para&gt;</param>
        public IDS_CHECK_MAPORT_IMPLEMENTATIONS(System.String param1, System.String param2) : 
                base(Severity.Fatal)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 73;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
            this.AddParameter(param2);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_XIL_API_IMPLEMENTATION_FOUND_NO_MAPORT : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_XIL_API_IMPLEMENTATION_FOUND_NO_MAPORT class
        /// </summary>
        public IDS_XIL_API_IMPLEMENTATION_FOUND_NO_MAPORT(System.String param1) : 
                base(Severity.Warning)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 74;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_CHECK_XIL_API_MAPORT_IMPLEMENTATIONS : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_CHECK_XIL_API_MAPORT_IMPLEMENTATIONS class
        /// </summary>
        public IDS_CHECK_XIL_API_MAPORT_IMPLEMENTATIONS() : 
                base(Severity.Warning)
        {
            // Parameterless warning.
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 75;
            this.DialogFormat = DialogFormat.TextBoxDialog;
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_EXCEPTION_BY_GET_AVAILABLE_TASKS : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_EXCEPTION_BY_GET_AVAILABLE_TASKS class
        /// </summary>
        public IDS_EXCEPTION_BY_GET_AVAILABLE_TASKS(System.String param1, System.String param2) : 
                base(Severity.Fatal)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 76;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
            this.AddParameter(param2);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_PROPERTY_AVAILABLE_TASKS_NOT_FOUND : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_PROPERTY_AVAILABLE_TASKS_NOT_FOUND class
        /// </summary>
        public IDS_PROPERTY_AVAILABLE_TASKS_NOT_FOUND() : 
                base(Severity.Fatal)
        {
            // Parameterless fatal message.
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 77;
            this.DialogFormat = DialogFormat.TextBoxDialog;
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_NO_TASK_FOUND_FOR_AVAILABLE_TASK : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_NO_TASK_FOUND_FOR_AVAILABLE_TASK class
        /// </summary>
        /// <param name="param1" type="System.String">&lt;para&gt;[string] Available task name&lt;/para&gt;</param>
        /// <param name="param2" type="System.String">&lt;para&gt;[string] MAPort name&lt;/para&gt;</param>
        public IDS_NO_TASK_FOUND_FOR_AVAILABLE_TASK(System.String param1, System.String param2) : 
                base(Severity.Fatal)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 78;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
            this.AddParameter(param2);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_STACK_ID_NOT_FOUND : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_STACK_ID_NOT_FOUND class
        /// </summary>
        public IDS_STACK_ID_NOT_FOUND(System.String param1) : 
                base(Severity.Fatal)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 79;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_DUPLICATE_MAPORT_FOUND : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_DUPLICATE_MAPORT_FOUND class
        /// </summary>
        /// <param name="param1" type="System.String">&lt;para&gt;[string] The name of the configuration&lt;/para&gt;</param>
        /// <param name="param2" type="System.String">&lt;para&gt;[string] The implementation name&lt;/para&gt;</param>
        public IDS_DUPLICATE_MAPORT_FOUND(System.String param1, System.String param2) : 
                base(Severity.Error)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 80;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
            this.AddParameter(param2);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_DIRECTORY_NOT_FOUND : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_DIRECTORY_NOT_FOUND class
        /// </summary>
        /// <param name="param1" type="System.String">&lt;para&gt;[string] The ProgramData directory&lt;/para&gt;</param>
        public IDS_DIRECTORY_NOT_FOUND(System.String param1) : 
                base(Severity.Fatal)
        {
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 81;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
        }
    }

    /// <summary>
    /// Class that represents the domain object for a message
    /// </summary>
    public class IDS_SEARCH_DIRECTORIES_FROM_EXTENSION_FAILED : BaseMessage
    {
        /// <summary>
        /// Initializes a new instance of the IDS_SEARCH_DIRECTORIES_FROM_EXTENSION_FAILED class
        /// </summary>
        /// <param name="param1" type="System.String">&lt;para&gt;[string] The filename&lt;/para&gt;</param>
        public IDS_SEARCH_DIRECTORIES_FROM_EXTENSION_FAILED(System.String param1) : 
                base(Severity.Fatal)
        {
            // Last code used in this file is 82.
            this.ModuleName = "XILAPIAccess";
            this.MainModuleNumber = 6;
            this.SubModuleNumber = 1847;
            this.MessageCode = 82;
            this.DialogFormat = DialogFormat.TextBoxDialog;

            this.AddParameter(param1);
        }
    }
}
