using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Misc;

namespace torneTec.Common.Foundation.BasicDataStructures.Forest
{
    /// <summary>
    /// Base of the forests: the top nodes are kept (none at first) unless TopNodes is overridden,
    /// Children is to be written, and a node is a leaf when it has no children.
    /// </summary>
    public abstract class BasicForest<T> : DisposableBase, IForest<T>
    {
        public EventWrapper<object, ForestChangedEventArgs<T>> ChangedWrapper;

        private IEnumerable<T> m_TopNodes = new T[0];

        public virtual IEnumerable<T> TopNodes
        {
            get { return m_TopNodes; }
            set
            {
                m_TopNodes = value ?? new T[0];
                var eA = new SimpleForestChangedEventArgs<T>();
                eA.SetChildrenChanged(new Function.ConstantFunction<T, bool>(false));
                RaiseEvent(eA);
            }
        }

        public abstract IEnumerable<T> Children(T t);

        public virtual bool IsLeaf(T t)
        {
            return !Children(t).Any();
        }

        public event VoidFunctor<object, ForestChangedEventArgs<T>> Changed
        {
            add { ChangedWrapper.Event += value; }
            remove { ChangedWrapper.Event -= value; }
        }

        /// <summary>Raises Changed; null arguments mean that all may have changed.</summary>
        public virtual void RaiseEvent(ForestChangedEventArgs<T> eA)
        {
            ChangedWrapper.RaiseEvent(this, eA);
        }

        /// <summary>Raises Changed for the whole forest.</summary>
        public void RaiseEvent()
        {
            RaiseEvent(null);
        }

        public override void Dispose()
        {
            ChangedWrapper.Dispose();
            base.Dispose();
        }
    }

    /// <summary>A forest whose top nodes and children come from functors (no children without ChildNodesFunctor).</summary>
    public class FunctorBasedForest<T> : BasicForest<T>
    {
        public FunctorBasedForest(Functor<IEnumerable<T>> topNodesFunctor)
        {
            TopNodesFunctor = topNodesFunctor;
        }

        public Functor<IEnumerable<T>> TopNodesFunctor { get; set; }

        public Functor<T, IEnumerable<T>> ChildNodesFunctor { get; set; }

        public override IEnumerable<T> TopNodes
        {
            get { return TopNodesFunctor == null ? new T[0] : TopNodesFunctor(); }
            set { throw new NotSupportedException("The top nodes of a functor based forest come from its functor."); }
        }

        public override IEnumerable<T> Children(T t)
        {
            return ChildNodesFunctor == null ? new T[0] : ChildNodesFunctor(t) ?? new T[0];
        }
    }

    /// <summary>
    /// A forest that shows the forest it decorates (none: an empty forest). Its Changed follows the
    /// decorated forest's while it has listeners; replacing the decorated forest raises Changed.
    /// </summary>
    public class DecoratorForest<T> : BasicForest<T>
    {
        private IForest<T> m_Decorated;

        public DecoratorForest()
            : this(null)
        {
        }

        public DecoratorForest(IForest<T> decorated)
        {
            m_Decorated = decorated;
            ChangedWrapper.SetConnectFunctors(
                c => { if (m_Decorated != null) m_Decorated.Changed += DecoratedChanged; },
                c => { if (m_Decorated != null) m_Decorated.Changed -= DecoratedChanged; });
        }

        public IForest<T> Decorated
        {
            get { return m_Decorated; }
            set
            {
                ChangedWrapper.Disconnect();
                m_Decorated = value;
                ChangedWrapper.EnsureConnected();
                RaiseEvent(null);
            }
        }

        public override IEnumerable<T> TopNodes
        {
            get { return m_Decorated == null ? new T[0] : m_Decorated.TopNodes; }
            set { throw new NotSupportedException("The top nodes of a decorator forest come from the forest it decorates."); }
        }

        public override IEnumerable<T> Children(T t)
        {
            return m_Decorated == null ? new T[0] : m_Decorated.Children(t);
        }

        public override bool IsLeaf(T t)
        {
            var b = m_Decorated as BasicForest<T>;
            return b != null ? b.IsLeaf(t) : base.IsLeaf(t);
        }

        private void DecoratedChanged(object sender, ForestChangedEventArgs<T> eA)
        {
            RaiseEvent(eA);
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
