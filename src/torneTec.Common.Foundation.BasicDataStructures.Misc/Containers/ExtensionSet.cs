using System.Collections;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures.Containers
{
    /// <summary>A set that may hold null as a member.</summary>
    public class SetSupportingNull<T> : Set<T>
    {
        public SetSupportingNull(IEqualityComparer<T> comparer)
            : base(comparer)
        {
        }

        public static SetSupportingNull<T> Create(IEqualityComparer<T> comparer)
        {
            return new SetSupportingNull<T>(comparer);
        }
    }

    /// <summary>
    /// A set of TE seen through a set of TS: a member of the set is converted by ToExtension (a
    /// member that can't be converted is left out), and an object is in it when FromExtension
    /// converts it to a member. The filter, where given, leaves out members of the set.
    /// </summary>
    public class ExtensionSet<TE, TS> : IReadSet<TE>
    {
        private readonly IReadSet<TS> m_Set;
        private readonly Functor<TS, bool> m_Filter;
        private readonly FunctorO<TS, TE, bool> m_FromExtension;
        private readonly FunctorO<TE, TS, bool> m_ToExtension;
        private readonly VoidFunctor<IReadSet<TS>, ReadSetChangedEventArgs<TS>> m_Handler;
        private event VoidFunctor<IReadSet<TE>, ReadSetChangedEventArgs<TE>> m_Changed;

        public ExtensionSet(IEqualityComparer<TE> comparer, IReadSet<TS> set, Functor<TS, bool> filter,
            FunctorO<TS, TE, bool> fromExtension, FunctorO<TE, TS, bool> toExtension)
        {
            m_Set = set;
            m_Filter = filter;
            m_FromExtension = fromExtension;
            m_ToExtension = toExtension;
            m_Handler = (s, eA) => m_Changed?.Invoke(this, null);
        }

        public IEnumerable<TE> Set
        {
            get
            {
                foreach (TS s in m_Set.Set)
                {
                    TE e;
                    if ((m_Filter == null || m_Filter(s)) && m_ToExtension(out e, s))
                    {
                        yield return e;
                    }
                }
            }
        }

        public int Count { get { return Set.Count(); } }

        public bool IsIn(TE t)
        {
            TS s;
            return m_FromExtension(out s, t) && m_Set.IsIn(s) && (m_Filter == null || m_Filter(s));
        }

        public event VoidFunctor<IReadSet<TE>, ReadSetChangedEventArgs<TE>> Changed
        {
            add { if (m_Changed == null) m_Set.Changed += m_Handler; m_Changed += value; }
            remove { m_Changed -= value; if (m_Changed == null) m_Set.Changed -= m_Handler; }
        }

        public IEnumerator<TE> GetEnumerator()
        {
            return Set.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
