using System;

namespace torneTec.SessionManagerInterfaces.Exceptions
{
    /// <summary>
    /// An error of the session manager or of a program that uses it.
    /// </summary>
    [Serializable]
    public class SessionManagerException : Exception
    {
        public SessionManagerException(string message)
            : base(message)
        {
        }

        public SessionManagerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
