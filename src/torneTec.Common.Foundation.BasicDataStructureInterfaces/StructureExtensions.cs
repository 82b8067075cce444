using System.Collections.Generic;

namespace torneTec.Common.Foundation.BasicDataStructureInterfaces
{
    public static class StructureExtensions
    {
        /// <summary>The information of a property under a name (from its IAdditionalInformation); null: none.</summary>
        public static object AdditionalInformation<O, V>(this IProperty<O, V> property, string name)
        {
            var a = property as IAdditionalInformation;
            return a == null ? null : a.AdditionalInformation(name);
        }

        /// <summary>For each path whether it has no children.</summary>
        public static IEnumerable<bool> IsLeaf<T>(this ISeqForest<T> forest, IEnumerable<IEnumerable<T>> paths)
        {
            foreach (IEnumerable<T> path in paths)
            {
                yield return forest.IsLeaf(path);
            }
        }

        /// <summary>
        /// The value of the key as text, where the function has one that the predicate accepts; else the
        /// fallback (as for settings read back from storage).
        /// </summary>
        public static string Apply(this IFunction<string, object> f, string key, Functor<object, bool> accept, string fallback)
        {
            if (f == null || (f.PreSet != null && !System.Linq.Enumerable.Contains(f.PreSet, key)))
            {
                return fallback;
            }
            object v = f.Apply(key);
            return v != null && accept(v) ? v.ToString() : fallback;
        }

        /// <summary>Applies the function to each argument, as the result is walked.</summary>
        public static IEnumerable<R> Apply<T, R>(this IFunction<T, R> f, IEnumerable<T> arguments)
        {
            foreach (T t in arguments)
            {
                yield return f.Apply(t);
            }
        }
    }
}
