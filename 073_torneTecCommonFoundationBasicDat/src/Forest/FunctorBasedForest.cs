using System;
using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Misc;

namespace torneTec.Common.Foundation.BasicDataStructures.Forest
{
    /// <summary>A forest whose top nodes and children come from functors (no children without ChildNodesFunctor).</summary>
    public class FunctorBasedForest<T> : IForest<T>
    {
        public EventWrapper<object, ForestChangedEventArgs<T>> ChangedWrapper;

        public FunctorBasedForest(Functor<IEnumerable<T>> topNodesFunctor)
        {
            TopNodesFunctor = topNodesFunctor;
        }

        public Functor<IEnumerable<T>> TopNodesFunctor { get; set; }

        public Functor<T, IEnumerable<T>> ChildNodesFunctor { get; set; }

        public IEnumerable<T> TopNodes => TopNodesFunctor == null ? new T[0] : TopNodesFunctor();

        public IEnumerable<T> Children(T t)
        {
            return ChildNodesFunctor == null ? new T[0] : ChildNodesFunctor(t) ?? new T[0];
        }

        public event VoidFunctor<object, ForestChangedEventArgs<T>> Changed
        {
            add { ChangedWrapper.Event += value; }
            remove { ChangedWrapper.Event -= value; }
        }
    }

    /// <summary>Forest change arguments filled by setters; a null function means that everything may have changed.</summary>
    public class SimpleForestChangedEventArgs<T> : ForestChangedEventArgs<T>
    {
        private bool m_TopNodesChanged = true;
        private IFunction<T, bool> m_ChildrenChanged;
        private IFunction<T, bool> m_MetaDataChanged;

        public override bool TopNodesChanged => m_TopNodesChanged;

        public override IFunction<T, bool> ChildrenChanged => m_ChildrenChanged;

        public override IFunction<T, bool> MetaDataChanged => m_MetaDataChanged;

        public void SetTopNodesChanged(bool changed)
        {
            m_TopNodesChanged = changed;
        }

        public void SetChildrenChanged(IFunction<T, bool> changed)
        {
            m_ChildrenChanged = changed;
        }

        public void SetMetaDataChanged(IFunction<T, bool> changed)
        {
            m_MetaDataChanged = changed;
        }
    }
}
