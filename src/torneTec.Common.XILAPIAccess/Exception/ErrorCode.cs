namespace torneTec.Common.XILAPIAccess.Exception
{
    /// <summary>
    /// Specifies access error codes
    /// </summary>
    public enum ErrorCode
    {
        /// <summary>
        /// Access error 'WrongState'
        /// </summary>
        WrongState = 0,
        /// <summary>
        /// Access error 'UnexpectedConfigurationError'
        /// </summary>
        UnexpectedConfigurationError = 1,
        /// <summary>
        /// Access error 'StartSimulationFailed'
        /// </summary>
        StartSimulationFailed = 2,
        /// <summary>
        /// Access error 'StopSimulationFailed'
        /// </summary>
        StopSimulationFailed = 3,
        /// <summary>
        /// Access error 'ExpectedConfigurationError'
        /// </summary>
        ExpectedConfigurationError = 4,
        /// <summary>
        /// Access error 'ConfigurationIsNotEqual'
        /// </summary>
        ConfigurationIsNotEqual = 5,
        /// <summary>
        /// Access error 'InitializeMaPort'
        /// </summary>
        InitializeMaPort = 6,
        /// <summary>
        /// Access error 'NoCaptureStarted'
        /// </summary>
        NoCaptureStarted = 7,
        /// <summary>
        /// Access error 'ReadVariableFailed'
        /// </summary>
        ReadVariableFailed = 8,
        /// <summary>
        /// Access error 'WriteVariableFailed'
        /// </summary>
        WriteVariableFailed = 9,
        /// <summary>
        /// Access error 'FetchResultFailed'
        /// </summary>
        FetchResultFailed = 10,
        /// <summary>
        /// Access error 'FatalFetchResultFailed'
        /// </summary>
        FatalFetchResultFailed = 11,
        /// <summary>
        /// Access error 'InitialCapturingFailed'
        /// </summary>
        InitialCapturingFailed = 12,
        /// <summary>
        /// Access error 'StartCapturingFailed'
        /// </summary>
        StartCapturingFailed = 13,
        /// <summary>
        /// Access error 'StopCapturingFailed'
        /// </summary>
        StopCapturingFailed = 14,
        /// <summary>
        /// Access error 'SubElementMeasurementNotSupported'
        /// </summary>
        SubElementMeasurementNotSupported = 15,
        /// <summary>
        /// Access error 'TargetTimeNotSupported'
        /// </summary>
        TargetTimeNotSupported = 16,
        /// <summary>
        /// Access error 'CreateVendorSpecificTestbench'
        /// </summary>
        CreateVendorSpecificTestbench = 17,
        /// <summary>
        /// Access error 'AvailablePortTypes'
        /// </summary>
        AvailablePortTypes = 18,
        /// <summary>
        /// Access error 'CaptureStartedOutsideMeasurement'
        /// </summary>
        CaptureStartedOutsideMeasurement = 19,
        /// <summary>
        /// Access error 'UserAbortion'
        /// </summary>
        UserAbortion = 20,
        /// <summary>
        /// Access error 'ERR_AUTOMATION_EXCEPTION'
        /// </summary>
        ERR_AUTOMATION_EXCEPTION = 21,

        // The names the port wrapper uses for the codes above.
        CANNOT_PARSE_CONFIGURATION = UnexpectedConfigurationError,
        CHECK_FAILED = AvailablePortTypes,
        CREATE_TESTBENCH_FAILED = CreateVendorSpecificTestbench,
        NO_IMPLEMENTATION_OF_XIL = InitializeMaPort,
        START_OF_SIMULATION_FAILED = StartSimulationFailed,
        STOP_OF_SIMULATION_FAILED = StopSimulationFailed,
        TARGET_TIME_ERROR = TargetTimeNotSupported,
        XIL_API_CAPTURE_FETCH_ERROR = FetchResultFailed,
        XIL_API_CAPTURE_FETCH_FAILED = FatalFetchResultFailed,
        XIL_API_CAPTURE_INIT_FAILED = InitialCapturingFailed,
        XIL_API_CAPTURE_START_FAILED = StartCapturingFailed,
        XIL_API_CAPTURE_STOP_FAILED = StopCapturingFailed,
        XIL_API_READ_VARIABLE_FAILED = ReadVariableFailed,
        ReadFailed = ReadVariableFailed,
        WriteFailed = WriteVariableFailed
    }
}
