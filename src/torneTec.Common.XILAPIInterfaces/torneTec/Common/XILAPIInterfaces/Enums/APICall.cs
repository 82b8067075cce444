namespace torneTec.Common.XILAPIInterfaces.Enums;

/// <summary>
/// The calls into an XIL API implementation whose synchronization the vendor settings can set
/// (by name, case ignored). APICallCount counts them and stands for "no call".
/// </summary>
public enum APICall
{
    CONFIGURE,
    DISCONNECT,
    DISPOSE,
    Fetch,
    GET_API_STATE_INTERNAL,
    GET_TARGET_TIME_EX,
    GET_TASK_INFOS,
    GetErrorText,
    GetStatus,
    GetStatusCount,
    GetVariables,
    InitialCapturing,
    ReadArrayElement,
    ReadMatrixElement,
    ReadMetaDataFromFile,
    ReadValue,
    ReadVectorElement,
    ReadermessageAppendNameSpace,
    ReadermessageAppendVarName,
    RequestStatus,
    START_SIMULATION,
    STOP_SIMULATION,
    SaveDownloadedVariables,
    SetInstrumentData,
    StartCapture,
    StopCapture,
    TimeSpanSinceMeasurementStopped,
    TimeStampUTC,
    VariableNames,
    WriteMatrixElement,
    WriteValue,
    APICallCount,
}
