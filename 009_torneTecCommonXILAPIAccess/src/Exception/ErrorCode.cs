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
        AvailablePortTypes = 18
    }
}
