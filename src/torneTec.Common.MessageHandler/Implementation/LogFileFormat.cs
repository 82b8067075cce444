using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace torneTec.Common.MessageHandler.Implementation
{
    /// <summary>
    /// The product log file: UTF-8 text, one record a line, fields separated by tabs (tab, line break and
    /// backslash in a field are escaped as \t, \n, \r and \\). Records:
    /// H utcTicks localTicks processId productName description  (a session starts)
    /// D processId kind value                                   (session metadata)
    /// M utcTicks localTicks processId threadId severity mainModule subModule code moduleName text
    /// T utcTicks localTicks processId description              (the session ends)
    /// </summary>
    internal static class LogFileFormat
    {
        internal const string SessionStart = "H";
        internal const string Metadata = "D";
        internal const string MessageRecord = "M";
        internal const string SessionEnd = "T";

        internal static string Escape(string value)
        {
            return (value ?? string.Empty).Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        internal static string Unescape(string value)
        {
            var text = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                if (c == '\\' && i + 1 < value.Length)
                {
                    char n = value[++i];
                    c = n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n;
                }
                text.Append(c);
            }
            return text.ToString();
        }

        internal static string Join(string kind, params object[] fields)
        {
            return kind + "\t" + string.Join("\t", fields.Select(f => Escape(Convert.ToString(f, CultureInfo.InvariantCulture))));
        }

        internal static string[] Split(string line)
        {
            return line.Split('\t').Select(Unescape).ToArray();
        }

        internal static string Ticks(DateTime time)
        {
            return time.Ticks.ToString(CultureInfo.InvariantCulture);
        }

        internal static DateTime ParseTicks(string value, DateTimeKind kind)
        {
            return new DateTime(long.Parse(value, CultureInfo.InvariantCulture), kind);
        }

        internal static int ParseInt(string value)
        {
            return int.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
