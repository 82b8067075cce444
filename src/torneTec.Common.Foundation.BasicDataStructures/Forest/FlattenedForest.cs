using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures.Forest
{
    /// <summary>
    /// A forest without the nodes of another forest that the functor does not keep: such a node
    /// is replaced by its own children (the kept ones, flattened the same way), so the kept nodes
    /// below it move up to its place. Changed follows the forest's.
    /// </summary>
    public class FlattenedForest<T> : BasicForest<T>
    {
        private readonly IForest<T> m_Forest;
        private readonly Functor<T, bool> m_Keep;
        private readonly VoidFunctor<object, ForestChangedEventArgs<T>> m_Handler;

        public FlattenedForest(IForest<T> forest, Functor<T, bool> keep)
        {
            m_Forest = forest;
            m_Keep = keep;
            m_Handler = (s, eA) => RaiseEvent(null);
            ChangedWrapper.SetConnectFunctors(c => m_Forest.Changed += m_Handler, c => m_Forest.Changed -= m_Handler);
        }

        private IEnumerable<T> Flatten(IEnumerable<T> nodes)
        {
            return (nodes ?? new T[0]).SelectMany(n => m_Keep(n) ? new[] { n } : Flatten(m_Forest.Children(n))).ToList();
        }

        public override IEnumerable<T> TopNodes
        {
            get { return Flatten(m_Forest.TopNodes); }
        }

        public override IEnumerable<T> Children(T t)
        {
            return Flatten(m_Forest.Children(t));
        }
    }
}
