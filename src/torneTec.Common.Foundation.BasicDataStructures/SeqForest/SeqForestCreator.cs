using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.Misc;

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
            var r = new FunctorSeqForest<T>(path =>
            {
                using (var e = path.GetEnumerator())
                {
                    return e.MoveNext() ? forest.Children(e.Current) : forest.TopNodes;
                }
            });
            VoidFunctor<object, ForestChangedEventArgs<T>> h = (s, eA) => r.RaiseEvent(eA == null ? null : new SimpleSeqForestChangedEventArgs<T>(new SimpleFunction<IEnumerable<T>, bool>(path =>
            {
                using (var e = path.GetEnumerator())
                {
                    return e.MoveNext() ? eA.ChildrenChanged == null || eA.ChildrenChanged.Apply(e.Current) : eA.TopNodesChanged;
                }
            })));
            r.ChangedWrapper.SetConnectFunctors(c => forest.Changed += h, c => forest.Changed -= h);
            return r;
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
            var r = new FunctorSeqForest<T>(path => baseForest.Children(path).Where(c => !path.Contains(c, comparer)));
            VoidFunctor<ISeqForest<T>, SeqForestChangedEventArgs<T>> h = (s, eA) => r.RaiseEvent(eA);
            r.ChangedWrapper.SetConnectFunctors(c => baseForest.Changed += h, c => baseForest.Changed -= h);
            return r;
        }

        /// <summary>
        /// Keeps the children whose path (the child, then the parent's path) the filter's getter
        /// accepts; a change of the filter changes all.
        /// </summary>
        public static ISeqForest<T> CreateFiltered<T>(ISeqForest<T> forest, IProperty<IEnumerable<T>, bool> filter)
        {
            var r = new FunctorSeqForest<T>(path => forest.Children(path).Where(c => filter.GetterFunction.Apply(new[] { c }.Concat(path))));
            VoidFunctor<ISeqForest<T>, SeqForestChangedEventArgs<T>> h = (s, eA) => r.RaiseEvent(eA);
            VoidFunctor<object, PropertyChangedEventArgs<IEnumerable<T>, bool>> hF = (s, eA) => r.RaiseEvent(null);
            r.ChangedWrapper.SetConnectFunctors(
                c => { forest.Changed += h; filter.Changed += hF; },
                c => { forest.Changed -= h; filter.Changed -= hF; });
            return r;
        }

        private sealed class FunctorSeqForest<T> : BasicSeqForest<T>
        {
            private readonly Functor<IEnumerable<T>, IEnumerable<T>> m_Children;

            internal FunctorSeqForest(Functor<IEnumerable<T>, IEnumerable<T>> children)
            {
                m_Children = children;
            }

            public override IEnumerable<T> Children(IEnumerable<T> path)
            {
                return m_Children(path ?? new T[0]) ?? new T[0];
            }
        }
    }

    /// <summary>Base of the path forests: Children is to be written; Changed is raised through RaiseEvent.</summary>
    public abstract class BasicSeqForest<T> : DisposableBase, ISeqForest<T>
    {
        public EventWrapper<ISeqForest<T>, SeqForestChangedEventArgs<T>> ChangedWrapper;

        public abstract IEnumerable<T> Children(IEnumerable<T> path);

        public virtual bool IsLeaf(IEnumerable<T> path)
        {
            return !Children(path).Any();
        }

        public event VoidFunctor<ISeqForest<T>, SeqForestChangedEventArgs<T>> Changed
        {
            add { ChangedWrapper.Event += value; }
            remove { ChangedWrapper.Event -= value; }
        }

        /// <summary>Raises Changed; null arguments mean that all may have changed.</summary>
        public virtual void RaiseEvent(SeqForestChangedEventArgs<T> eA)
        {
            ChangedWrapper.RaiseEvent(this, eA);
        }

        public override void Dispose()
        {
            ChangedWrapper.Dispose();
            base.Dispose();
        }
    }

    /// <summary>Path forest change arguments made of the function of the changed paths.</summary>
    public class SimpleSeqForestChangedEventArgs<T> : SeqForestChangedEventArgs<T>
    {
        private readonly IFunction<IEnumerable<T>, bool> m_ChildrenChanged;

        public SimpleSeqForestChangedEventArgs(IFunction<IEnumerable<T>, bool> childrenChanged)
        {
            m_ChildrenChanged = childrenChanged;
        }

        public override IFunction<IEnumerable<T>, bool> ChildrenChanged => m_ChildrenChanged;
    }

    /// <summary>
    /// Gathers path forest changes until they are handled: the combined change holds every path
    /// that one of them changed, and is null (all changed) when one of them was. Reading the
    /// combined change starts a new gathering.
    /// </summary>
    public class SeqForestChangedEventArgsGatherer<T>
    {
        private readonly List<SeqForestChangedEventArgs<T>> m_Gathered = new List<SeqForestChangedEventArgs<T>>();
        private bool m_AllChanged;

        public int NumberOfGatheredEventArgs
        {
            get
            {
                lock (m_Gathered)
                {
                    return m_AllChanged ? m_Gathered.Count + 1 : m_Gathered.Count;
                }
            }
        }

        public void Add(SeqForestChangedEventArgs<T> eA)
        {
            lock (m_Gathered)
            {
                if (eA == null || eA.ChildrenChanged == null)
                {
                    m_AllChanged = true;
                    m_Gathered.Clear();
                }
                else if (!m_AllChanged)
                {
                    m_Gathered.Add(eA);
                }
            }
        }

        public SeqForestChangedEventArgs<T> CombinedSeqEventArgs
        {
            get
            {
                lock (m_Gathered)
                {
                    var all = m_AllChanged;
                    var gathered = m_Gathered.ToArray();
                    m_AllChanged = false;
                    m_Gathered.Clear();
                    if (all)
                    {
                        return null;
                    }
                    return new SimpleSeqForestChangedEventArgs<T>(new SimpleFunction<IEnumerable<T>, bool>(
                        path => gathered.Any(g => g.ChildrenChanged.Apply(path))));
                }
            }
        }
    }
}
