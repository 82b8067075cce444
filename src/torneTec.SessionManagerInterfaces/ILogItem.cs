using System;

namespace torneTec.SessionManagerInterfaces
{
    /// <summary>
    /// One entry of the session manager's log.
    /// </summary>
    public interface ILogItem
    {
        DateTime Time { get; }

        bool IsError { get; }

        string Message { get; }
    }
}
