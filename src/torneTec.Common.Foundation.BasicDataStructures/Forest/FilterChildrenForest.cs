using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures.Forest
{
    /// <summary>
    /// The top nodes of another forest, and of the children of a node the ones that the functor
    /// keeps (it is given the parent and its children). Changed follows the forest's.
    /// </summary>
    public class FilterChildrenForest<T> : BasicForest<T>
    {
        private readonly IForest<T> m_Forest;
        private readonly Functor<T, IEnumerable<T>, IEnumerable<T>> m_Filter;
        private readonly VoidFunctor<object, ForestChangedEventArgs<T>> m_Handler;

        public FilterChildrenForest(IForest<T> forest, Functor<T, IEnumerable<T>, IEnumerable<T>> filter)
        {
            m_Forest = forest;
            m_Filter = filter;
            m_Handler = (s, eA) => RaiseEvent(eA);
            ChangedWrapper.SetConnectFunctors(c => m_Forest.Changed += m_Handler, c => m_Forest.Changed -= m_Handler);
        }

        public override IEnumerable<T> TopNodes
        {
            get { return m_Forest.TopNodes; }
        }

        public override IEnumerable<T> Children(T t)
        {
            return m_Filter(t, m_Forest.Children(t) ?? new T[0]) ?? new T[0];
        }
    }
}
