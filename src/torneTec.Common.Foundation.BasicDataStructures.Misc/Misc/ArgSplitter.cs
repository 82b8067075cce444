using System.Collections;

namespace torneTec.Common.Foundation.BasicDataStructures.Misc
{
    /// <summary>Reads typed arguments out of an untyped argument list.</summary>
    public static class ArgSplitter
    {
        /// <summary>True when args has an entry at index that is a T; t gets it, else default.</summary>
        public static bool GetAt<T>(this IList args, int index, out T t)
        {
            if (args != null && index >= 0 && index < args.Count && args[index] is T)
            {
                t = (T)args[index];
                return true;
            }
            t = default(T);
            return false;
        }

        /// <summary>As GetAt, but a null entry counts too (t is then default).</summary>
        public static bool GetAtAllowNull<T>(this IList args, int index, out T t)
        {
            if (args != null && index >= 0 && index < args.Count && args[index] == null)
            {
                t = default(T);
                return true;
            }
            return GetAt(args, index, out t);
        }

        /// <summary>True when the first entry is a T1; more entries may follow.</summary>
        public static bool Separate<T1>(this IList args, out T1 t1)
        {
            return GetAt(args, 0, out t1);
        }

        /// <summary>True when the first two entries are a T1 and a T2; more may follow.</summary>
        public static bool Separate<T1, T2>(this IList args, out T1 t1, out T2 t2)
        {
            t2 = default(T2);
            return GetAt(args, 0, out t1) && GetAt(args, 1, out t2);
        }
    }
}
