/*
 * Public call outcome codes; a default-initialized value reads as Ok (0), not None (-1).
 */
namespace torneTec.SessionManager.Licensing
{
    public enum CallResultType
    {
        Ok = 0,
        ClientError = 1,
        ServerTemporarilyUnavailable = 2,
        ServerReportedError = 3,
        ResponseTimeoutError = 4,
        ResponseError = 5,
        ResponseFormatError = 6,
        CodeMeterError = 7,
        UnknownError = 8,
        /// <summary>
        /// Success, NoError, OK and ok alias Ok; Error and Failure alias UnknownError.
        /// </summary>
        Success = Ok,
        NoError = Ok,
        OK = Ok,
        ok = Ok,
        Error = UnknownError,
        Failure = UnknownError,
        None = -1,
    }
}
