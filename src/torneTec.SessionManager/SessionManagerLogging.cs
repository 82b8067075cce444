/*
 * Passes every entry on to the LogItemServer singleton as info, error or exception. The overloads
 * that take a type or a method name put a prefix built by Prefix before the message.
 */
using System;
using torneTec.SessionManager.Logging;

namespace torneTec.SessionManager
{
    /// <summary>
    /// Writes entries to the session manager's log (<see cref="LogItemServer"/>), prefixed with the
    /// calling type and method where they are given.
    /// </summary>
    public static class SessionManagerLogging
    {
        public static void WriteInfoLogEntry(string message)
        {
            LogItemServer.Instance.LogInfo(message);
        }

        public static void WriteInfoLogEntry(Type type, string message)
        {
            LogItemServer.Instance.LogInfo(Prefix(type, null) + message);
        }

        public static void WriteInfoLogEntry(Type type, string message, string methodName)
        {
            LogItemServer.Instance.LogInfo(Prefix(type, methodName) + message);
        }

        public static void WriteErrorLogEntry(string message)
        {
            LogItemServer.Instance.LogError(message);
        }

        public static void WriteErrorLogEntry(Type type, string message)
        {
            LogItemServer.Instance.LogError(Prefix(type, null) + message);
        }

        public static void WriteErrorLogEntry(Type type, string message, string methodName)
        {
            LogItemServer.Instance.LogError(Prefix(type, methodName) + message);
        }

        public static void WriteExceptionLogEntry(bool error, string message, Exception exception)
        {
            LogItemServer.Instance.LogException(error, message, exception);
        }

        public static void WriteExceptionLogEntry(Type type, bool error, Exception exception)
        {
            // A null type still gives a message, "An error occurred at ." with nothing between the
            // words and the period.
            LogItemServer.Instance.LogException(error, "An error occurred at " + (type == null ? string.Empty : type.FullName) + ".", exception);
        }

        public static void WriteExceptionLogEntry(Type type, bool error, Exception exception, string methodName)
        {
            // TrimEnd strips the ": " that Prefix appends, so type A.B with method M reads "An
            // error occurred at method A.B.M.".
            LogItemServer.Instance.LogException(error, "An error occurred at method " + Prefix(type, methodName).TrimEnd(' ', ':') + ".", exception);
        }

        public static void WriteExceptionLogEntry(Type type, bool error, string message, Exception exception, string methodName = null)
        {
            // Without a method name, the prefix is the type alone, e.g. "A.B: message".
            LogItemServer.Instance.LogException(error, Prefix(type, methodName) + message, exception);
        }

        /// <summary>
        /// "Type.Method: ", "Type: " or nothing.
        /// </summary>
        private static string Prefix(Type type, string methodName)
        {
            string prefix = type == null ? string.Empty : type.FullName;
            if (!string.IsNullOrEmpty(methodName))
            {
                // The method name is added to the type name with a dot, e.g. "A.B" and "Run" give
                // "A.B.Run". A method name alone is used as it stands.
                prefix = prefix.Length == 0 ? methodName : prefix + "." + methodName;
            }

            // The separator is only added when some prefix exists, so a call with neither a type
            // nor a method name leaves the message unchanged.
            return prefix.Length == 0 ? string.Empty : prefix + ": ";
        }
    }
}
