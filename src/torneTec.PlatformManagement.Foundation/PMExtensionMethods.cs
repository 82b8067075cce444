/*
 * Flattens a forest, given as top items plus a function for each item's children, into one lazy
 * depth-first sequence in which each item comes before its descendants; Flatten passes its work on
 * to Flatten2.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.PlatformManagement.Foundation
{
    public static class PMExtensionMethods
    {
        /// <summary>
        /// The items and, depth first after each, all their descendants.
        /// </summary>
        public static IEnumerable<T> Flatten<T>(this IEnumerable<T> source, Func<T, IEnumerable<T>> children) => Flatten2(source, children);

        public static IEnumerable<T> Flatten2<T, TEnumerable>(this IEnumerable<T> source, Func<T, TEnumerable> children)
            where TEnumerable : IEnumerable<T>
        {
            foreach (var item in source)
            {
                yield return item;
                var descendants = children(item);
                // A null child list marks a leaf. For example, A with children [B] and B with
                // children [C] yields A, B, C.
                if (descendants != null)
                {
                    foreach (var descendant in Flatten2(descendants, children))
                    {
                        yield return descendant;
                    }
                }
            }
        }
    }
}
