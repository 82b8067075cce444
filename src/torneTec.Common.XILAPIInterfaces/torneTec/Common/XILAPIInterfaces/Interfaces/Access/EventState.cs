namespace torneTec.Common.XILAPIInterfaces.Interfaces.Access;

/// <summary>
/// An event of a capture run. The capture messages of the real-time system (RTC_CAP_MSG_*), their
/// one-letter short names (evt*) and the trigger events of the XIL capture result name the same
/// events; each alias stands for the value it is set to.
/// </summary>
public enum EventState
{
    NoEvent,
    RTC_CAP_MSG_ACTIVATE,
    RTC_CAP_MSG_DATASTART,
    RTC_CAP_MSG_PRE_TRIGGER,
    RTC_CAP_MSG_POST_TRIGGER,
    RTC_CAP_MSG_STOP,
    RTC_CAP_MSG_POST_STOP,
    RTC_CAP_MSG_DATASTOP,
    RTC_CAP_MSG_DATA_LOSS,
    RTC_CAP_MSG_DEACTIVATE,
    StartTriggerTimeoutOccured,
    StopTriggerTimeoutOccured,
    Error,

    evtE = RTC_CAP_MSG_ACTIVATE,
    evtS = RTC_CAP_MSG_DATASTART,
    evtB = RTC_CAP_MSG_PRE_TRIGGER,
    evtT = RTC_CAP_MSG_POST_TRIGGER,
    StartTriggerOccured = RTC_CAP_MSG_POST_TRIGGER,
    evtO = RTC_CAP_MSG_STOP,
    StopTriggerOccured = RTC_CAP_MSG_STOP,
    evtQ = RTC_CAP_MSG_POST_STOP,
    evtF = RTC_CAP_MSG_DATASTOP,
    DataStopSampleCountReached = RTC_CAP_MSG_DATASTOP,
    evtD = RTC_CAP_MSG_DEACTIVATE,
    Deactivate = RTC_CAP_MSG_DEACTIVATE,
}
