using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.Foundation.BasicDataStructures.Containers
{
    /// <summary>
    /// A dictionary whose missing keys get the value of a default function (without one,
    /// default(V), or KeyNotFoundException when made to throw); with
    /// CacheCaculatedValue that value is stored under the key.
    /// </summary>
    public class ExtendedDictionary<K, V> : Dictionary<K, V>, IFunction<K, V>
    {
        private Functor<K, V> m_DefaultFunction;

        public ExtendedDictionary()
        {
        }

        public ExtendedDictionary(IEqualityComparer<K> comparer)
            : base(comparer)
        {
        }

        /// <summary>A dictionary with a default function; without one a missing key throws only with throwOnMissingKey, else it gives default(V).</summary>
        public ExtendedDictionary(IEqualityComparer<K> comparer, Functor<K, V> defaultFunction, bool cacheCalculatedValue, bool throwOnMissingKey)
            : base(comparer ?? EqualityComparer<K>.Default)
        {
            m_DefaultFunction = defaultFunction;
            CacheCaculatedValue = cacheCalculatedValue;
            m_ThrowOnMissingKey = throwOnMissingKey;
        }

        private bool m_ThrowOnMissingKey;

        public bool CacheCaculatedValue { get; set; }

        /// <summary>The default function as a function (setting it sets the default function).</summary>
        public IFunction<K, V> DefaultFunction
        {
            get { return m_DefaultFunction == null ? null : new DefaultFunctionWrapper(m_DefaultFunction); }
            set { m_DefaultFunction = value == null ? (Functor<K, V>)null : value.Apply; }
        }

        private sealed class DefaultFunctionWrapper : IFunction<K, V>
        {
            private readonly Functor<K, V> m_F;
            public DefaultFunctionWrapper(Functor<K, V> f) { m_F = f; }
            public V Apply(K k) { return m_F(k); }
            public IEnumerable<K> PreSet => null;
            public IEnumerable<V> PostSet => null;
            public Bool3 IsIn(K k, V v) { return new Bool3(Equals(m_F(k), v)); }
            public IEnumerable<V> GetRelatedForward(K k) { return new[] { m_F(k) }; }
            public IEnumerable<K> GetRelatedBackward(V v) { return null; }
        }

        public IEnumerable<K> PreSet => Keys;

        public IEnumerable<V> PostSet => Values;

        public Bool3 IsIn(K k, V v)
        {
            V x;
            return new Bool3(TryGetValue(k, out x) && EqualityComparer<V>.Default.Equals(x, v));
        }

        public IEnumerable<V> GetRelatedForward(K k)
        {
            return new[] { this[k] };
        }

        public IEnumerable<K> GetRelatedBackward(V v)
        {
            return this.Where(p => EqualityComparer<V>.Default.Equals(p.Value, v)).Select(p => p.Key);
        }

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
                    if (!m_ThrowOnMissingKey)
                    {
                        return default(V);
                    }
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

        /// <summary>
        /// A handler that hands the object to the function without keeping it alive: once the
        /// object is collected, the handler marks itself invalid and does nothing.
        /// </summary>
        public static VoidFunctor<TSender, TArgs> Create<TSender, TArgs, TObject>(
            VoidFunctor<TSender, TArgs, TObject> function, TObject obj) where TObject : class
        {
            var weakObject = new System.WeakReference(obj);
            return (sender, eA) =>
            {
                var target = (TObject)weakObject.Target;
                if (target == null)
                {
                    eventHandlerInvalid = true;
                    return;
                }
                function(sender, eA, target);
            };
        }
    }
}
