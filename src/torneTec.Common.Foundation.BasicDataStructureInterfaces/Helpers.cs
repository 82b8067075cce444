using System;
using System.Linq;
using System.Text;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.Foundation.BasicDataStructureInterfaces
{
    /// <summary>Debug output of objects: their debug id and tag.</summary>
    public static class DebugHelper
    {
        /// <summary>Marks an exception as seen (it is traced), where the code goes on without it.</summary>
        public static void Use(object o)
        {
            System.Diagnostics.Trace.WriteLine("DebugHelper.Use: " + o);
        }

        public static object GetDebugId(object o)
        {
            return (o as IDebug)?.DebugId;
        }

        public static object GetDebugTag(object o)
        {
            return (o as IDebug)?.DebugTag;
        }

        public static void AppendDebugInfo(this object o, StringBuilder sb, bool append_brace)
        {
            var d = o as IDebug;
            if (d == null)
            {
                sb.Append(o == null ? "null" : o.GetType().Name);
                return;
            }
            sb.Append("Id=").Append(d.DebugId);
            if (append_brace && d.DebugTag != null)
            {
                sb.Append(", Tag=").Append(d.DebugTag);
            }
        }
    }

    public static class MessageHandlingHelper
    {
        public static Pair<string, object> Arg(IMessageHandling mH, string name, object value)
        {
            return mH != null ? mH.Arg(name, value) : new Pair<string, object>(name, value);
        }
    }

    /// <summary>A condition that must hold; it throws with the message and the arguments when not.</summary>
    public static class Assertion
    {
        public static void Verify(string staticEnv, bool condition, string message, params Pair<string, object>[] args)
        {
            if (condition)
            {
                return;
            }
            string a = string.Join(", ", (args ?? new Pair<string, object>[0]).Select(p => p.First + "=" + p.Second));
            throw new InvalidOperationException(staticEnv + ": " + message + (a.Length > 0 ? " (" + a + ")" : ""));
        }
    }
}
