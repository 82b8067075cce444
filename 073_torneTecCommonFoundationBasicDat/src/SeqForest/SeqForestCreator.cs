using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures.SeqForest
{
    /// <summary>
    /// Makes path forests (ISeqForest): a path runs from a node up to its top node, and the
    /// children of a path are the children of its first node; the empty path has the top nodes.
    /// </summary>
    public static class SeqForestCreator
    {
        public static ISeqForest<T> CreateForIForest<T>(IForest<T> forest)
        {
            return new FunctorSeqForest<T>(path =>
            {
                using (var e = path.GetEnumerator())
                {
                    return e.MoveNext() ? forest.Children(e.Current) : forest.TopNodes;
                }
            });
        }

        public static ISeqForest<T> CreateForILevelledForest<T>(ILevelledForest<T> forest)
        {
            return CreateForIForest<T>(forest);
        }

        /// <summary>As CreateForIForest, but a child that is already on its path is left out, so a cyclic forest ends.</summary>
        public static ISeqForest<T> CreateForIForestNoRepetitions<T>(IForest<T> forest, IEqualityComparer<T> comparer)
        {
            var baseForest = CreateForIForest(forest);
            comparer = comparer ?? EqualityComparer<T>.Default;
            return new FunctorSeqForest<T>(path => baseForest.Children(path).Where(c => !path.Contains(c, comparer)));
        }

        /// <summary>Keeps the children whose path (the child, then the parent's path) the filter's getter accepts.</summary>
        public static ISeqForest<T> CreateFiltered<T>(ISeqForest<T> forest, IProperty<IEnumerable<T>, bool> filter)
        {
            return new FunctorSeqForest<T>(path => forest.Children(path).Where(c => filter.GetterFunction.Apply(new[] { c }.Concat(path))));
        }

        private sealed class FunctorSeqForest<T> : ISeqForest<T>
        {
            private readonly Functor<IEnumerable<T>, IEnumerable<T>> m_Children;

            internal FunctorSeqForest(Functor<IEnumerable<T>, IEnumerable<T>> children)
            {
                m_Children = children;
            }

            public IEnumerable<T> Children(IEnumerable<T> path)
            {
                return m_Children(path ?? new T[0]) ?? new T[0];
            }
        }
    }
}
