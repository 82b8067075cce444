using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.Foundation.BasicDataStructures.Containers
{
    /// <summary>
    /// A dictionary whose missing keys get the value of a default function; with
    /// CacheCaculatedValue that value is stored under the key.
    /// </summary>
    public class ExtendedDictionary<K, V> : Dictionary<K, V>
    {
        private Functor<K, V> m_DefaultFunction;

        public ExtendedDictionary()
        {
        }

        public ExtendedDictionary(IEqualityComparer<K> comparer)
            : base(comparer)
        {
        }

        public bool CacheCaculatedValue { get; set; }

        public void SetDefaultFunction(Functor<K, V> defaultFunction)
        {
            m_DefaultFunction = defaultFunction;
        }

        public new V this[K key]
        {
            get
            {
                V v;
                if (TryGetValue(key, out v))
                {
                    return v;
                }
                if (m_DefaultFunction == null)
                {
                    throw new KeyNotFoundException("Key not found: " + key);
                }
                v = m_DefaultFunction(key);
                if (CacheCaculatedValue)
                {
                    base[key] = v;
                }
                return v;
            }
            set { base[key] = value; }
        }

        public V Apply(K key)
        {
            return this[key];
        }
    }

    /// <summary>
    /// A handler that finds itself no longer valid sets eventHandlerInvalid while it runs;
    /// EventWrapper.RaiseEvent then drops it.
    /// </summary>
    public static class EventHandlerHelper
    {
        [System.ThreadStatic]
        public static bool eventHandlerInvalid;
    }
}
