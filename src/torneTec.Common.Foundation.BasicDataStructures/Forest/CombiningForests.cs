using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures.Forest
{
    /// <summary>A forest of fixed top nodes without children (the columns of a view).</summary>
    public class StoreTopNodesEnumerableForestBase<T> : BasicForest<T>
    {
        public StoreTopNodesEnumerableForestBase(IEnumerable<T> topNodes)
        {
            TopNodes = topNodes.ToList();
        }

        public override IEnumerable<T> Children(T t)
        {
            return new T[0];
        }
    }

    /// <summary>
    /// The forests added to it as one forest: the top nodes of all of them, and the children that
    /// each of them gives a node. Changed follows theirs.
    /// </summary>
    public class CombineForestsForest<T> : BasicForest<T>
    {
        private readonly List<IForest<T>> m_Forests = new List<IForest<T>>();
        private readonly VoidFunctor<object, ForestChangedEventArgs<T>> m_Handler;
        private readonly Functor<IEnumerable<IEnumerable<T>>, IEnumerable<T>> m_CombineTopNodes;

        public CombineForestsForest()
        {
            m_Handler = (s, eA) => RaiseEvent(eA);
            ChangedWrapper.SetConnectFunctors(
                c => { foreach (var f in m_Forests) f.Changed += m_Handler; },
                c => { foreach (var f in m_Forests) f.Changed -= m_Handler; });
        }

        /// <summary>The top nodes are the ones the functor combines from the forests' top nodes (joined, duplicates dropped, ...).</summary>
        public CombineForestsForest(Functor<IEnumerable<IEnumerable<T>>, IEnumerable<T>> combineTopNodes) : this()
        {
            m_CombineTopNodes = combineTopNodes;
        }

        public void AddForest(IForest<T> forest)
        {
            ChangedWrapper.Disconnect();
            m_Forests.Add(forest);
            ChangedWrapper.EnsureConnected();
            RaiseEvent(null);
        }

        public override IEnumerable<T> TopNodes
        {
            get { return m_CombineTopNodes != null ? m_CombineTopNodes(m_Forests.Select(f => f.TopNodes)).ToList() : m_Forests.SelectMany(f => f.TopNodes).ToList(); }
        }

        public override IEnumerable<T> Children(T t)
        {
            return m_Forests.SelectMany(f => f.Children(t) ?? new T[0]).ToList();
        }
    }

    /// <summary>A forest of generic objects: the children of a node are its children of the given name; it has no top nodes of its own.</summary>
    public class GenericObjectForest<T> : BasicForest<T> where T : IGenericObject
    {
        private readonly string m_ChildrenName;

        public GenericObjectForest(string childrenName)
        {
            m_ChildrenName = childrenName;
        }

        public override IEnumerable<T> Children(T t)
        {
            IEnumerable<object> children = t == null ? null : t.GetChildren(m_ChildrenName);
            return children == null ? new T[0] : children.OfType<T>().ToList();
        }
    }

    /// <summary>
    /// The nodes of a forest that are equal under the comparer folded into one node: the top nodes
    /// are folded, and the children of a folded node are the folded children of the nodes it was
    /// made of (the unfold functor gives them). Folded nodes are made anew on each call: cache the
    /// forest (CacheForest) where the same node must come back. The order comparer sorts the nodes
    /// before they are folded, so the folded siblings come in the order of their first nodes.
    /// </summary>
    public class FoldForest<TR, TS> : BasicForest<TR>
    {
        private readonly IForest<TS> m_Forest;
        private readonly IEqualityComparer<TS> m_Comparer;
        private readonly Functor<IEnumerable<TS>, TR> m_Fold;
        private readonly Functor<TR, IEnumerable<TS>> m_Unfold;
        private readonly VoidFunctor<object, ForestChangedEventArgs<TS>> m_Handler;
        private Comparison<TS> m_OrderComparer;

        public FoldForest(IForest<TS> forest, IEqualityComparer<TS> comparer, Functor<IEnumerable<TS>, TR> fold, Functor<TR, IEnumerable<TS>> unfold)
        {
            m_Forest = forest;
            m_Comparer = comparer ?? EqualityComparer<TS>.Default;
            m_Fold = fold;
            m_Unfold = unfold;
            m_Handler = (s, eA) => RaiseEvent(null);
            ChangedWrapper.SetConnectFunctors(c => m_Forest.Changed += m_Handler, c => m_Forest.Changed -= m_Handler);
        }

        public void SetOrderComparer(Comparison<TS> comparer)
        {
            m_OrderComparer = comparer;
        }

        private IEnumerable<TR> Fold(IEnumerable<TS> nodes)
        {
            if (m_OrderComparer != null)
            {
                // A stable sort, so equal order numbers keep the order of the forest.
                nodes = nodes.Select((s, i) => new KeyValuePair<int, TS>(i, s)).ToList()
                    .OrderBy(p => p.Value, Comparer<TS>.Create(m_OrderComparer)).ThenBy(p => p.Key).Select(p => p.Value).ToList();
            }
            var groups = new List<List<TS>>();
            var index = new Dictionary<TS, List<TS>>(m_Comparer);
            foreach (TS s in nodes)
            {
                List<TS> group;
                if (s == null || !index.TryGetValue(s, out group))
                {
                    group = new List<TS>();
                    groups.Add(group);
                    if (s != null)
                    {
                        index.Add(s, group);
                    }
                }
                group.Add(s);
            }
            return groups.Select(g => m_Fold(g)).ToList();
        }

        public override IEnumerable<TR> TopNodes
        {
            get { return Fold(m_Forest.TopNodes); }
        }

        public override IEnumerable<TR> Children(TR t)
        {
            return Fold((m_Unfold(t) ?? new TS[0]).SelectMany(s => m_Forest.Children(s) ?? new TS[0]));
        }
    }

    /// <summary>
    /// A forest that keeps the top nodes and children it read from the forest it caches until that
    /// forest changes, so the same nodes come back on each call.
    /// </summary>
    public class CacheForest<T> : BasicForest<T>
    {
        private readonly IForest<T> m_Forest;
        private List<T> m_TopNodes;
        private readonly Dictionary<object, List<T>> m_Children = new Dictionary<object, List<T>>();
        private readonly VoidFunctor<object, ForestChangedEventArgs<T>> m_Handler;

        public CacheForest(IForest<T> forest)
        {
            m_Forest = forest;
            m_Handler = (s, eA) => { Clear(); RaiseEvent(eA); };
            m_Forest.Changed += m_Handler;
        }

        private void Clear()
        {
            m_TopNodes = null;
            m_Children.Clear();
        }

        public override IEnumerable<T> TopNodes
        {
            get { return m_TopNodes ?? (m_TopNodes = m_Forest.TopNodes.ToList()); }
        }

        public override IEnumerable<T> Children(T t)
        {
            List<T> children;
            object key = (object)t ?? m_Children;
            if (!m_Children.TryGetValue(key, out children))
            {
                children = (m_Forest.Children(t) ?? new T[0]).ToList();
                m_Children[key] = children;
            }
            return children;
        }

        public override void Dispose()
        {
            m_Forest.Changed -= m_Handler;
            base.Dispose();
        }
    }
}
