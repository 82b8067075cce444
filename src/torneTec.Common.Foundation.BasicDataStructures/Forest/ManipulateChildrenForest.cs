using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures.Forest
{
    /// <summary>
    /// Another forest whose top nodes and children of each node come through EnumerableFunctor
    /// (sorted, regrouped, ...; without it as they are). Changed follows the forest's.
    /// </summary>
    public class ManipulateChildrenForest<T> : BasicForest<T>
    {
        private readonly IForest<T> m_Forest;
        private readonly VoidFunctor<object, ForestChangedEventArgs<T>> m_Handler;

        public ManipulateChildrenForest(IForest<T> forest)
        {
            m_Forest = forest;
            m_Handler = (s, eA) => RaiseEvent(eA);
            ChangedWrapper.SetConnectFunctors(c => m_Forest.Changed += m_Handler, c => m_Forest.Changed -= m_Handler);
        }

        public Functor<IEnumerable<T>, IEnumerable<T>> EnumerableFunctor { get; set; }

        private IEnumerable<T> Manipulate(IEnumerable<T> nodes)
        {
            nodes = nodes ?? new T[0];
            return EnumerableFunctor == null ? nodes : EnumerableFunctor(nodes);
        }

        public override IEnumerable<T> TopNodes
        {
            get { return Manipulate(m_Forest.TopNodes); }
        }

        public override IEnumerable<T> Children(T t)
        {
            return Manipulate(m_Forest.Children(t));
        }
    }
}
