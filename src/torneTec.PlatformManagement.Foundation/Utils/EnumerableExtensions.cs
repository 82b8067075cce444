/*
 * Extends any sequence with an emptiness test that treats null as empty, so callers need no
 * separate null check.
 */
using System.Collections.Generic;
using System.Linq;

namespace torneTec.PlatformManagement.Foundation.Utils
{
    public static class EnumerableExtensions
    {
        /// <summary>True for null or no items.</summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source) => source == null || !source.Any();
    }
}
