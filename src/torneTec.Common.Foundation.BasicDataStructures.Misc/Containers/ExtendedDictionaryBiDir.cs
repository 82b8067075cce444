using System.Collections.Generic;

namespace torneTec.Common.Foundation.BasicDataStructures.Containers
{
    /// <summary>
    /// A map from keys to values that also finds, for a value, all keys that map to it (such as
    /// the tree nodes that show one object).
    /// </summary>
    public class ExtendedDictionaryBiDir<K, V>
    {
        private readonly Dictionary<K, V> m_Forward;
        private readonly Dictionary<V, List<K>> m_Backward;
        private List<K> m_NullKeys = new List<K>();

        public ExtendedDictionaryBiDir(IEqualityComparer<K> keyComparer, IEqualityComparer<V> valueComparer)
        {
            m_Forward = new Dictionary<K, V>(keyComparer ?? EqualityComparer<K>.Default);
            m_Backward = new Dictionary<V, List<K>>(valueComparer ?? EqualityComparer<V>.Default);
        }

        public int Count => m_Forward.Count;

        public bool ContainsKey(K key)
        {
            return m_Forward.ContainsKey(key);
        }

        /// <summary>The value of the key; throws KeyNotFoundException for an unknown key.</summary>
        public V Apply(K key)
        {
            return m_Forward[key];
        }

        /// <summary>Maps the key to the value, in place of the value it had.</summary>
        public void Set(K key, V value)
        {
            Remove(key);
            m_Forward.Add(key, value);
            KeysOf(value, true).Add(key);
        }

        public bool Remove(K key)
        {
            V old;
            if (!m_Forward.TryGetValue(key, out old))
            {
                return false;
            }
            m_Forward.Remove(key);
            var keys = KeysOf(old, false);
            keys.Remove(key);
            if (keys.Count == 0 && old != null)
            {
                m_Backward.Remove(old);
            }
            return true;
        }

        public void Clear()
        {
            m_Forward.Clear();
            m_Backward.Clear();
            m_NullKeys = new List<K>();
        }

        /// <summary>The keys that map to the value; none for a value that no key has.</summary>
        public IEnumerable<K> Reverse(V value)
        {
            return KeysOf(value, false).ToArray();
        }

        private List<K> KeysOf(V value, bool create)
        {
            if (value == null)
            {
                return m_NullKeys;
            }
            List<K> keys;
            if (!m_Backward.TryGetValue(value, out keys))
            {
                keys = new List<K>();
                if (create)
                {
                    m_Backward.Add(value, keys);
                }
            }
            return keys;
        }
    }
}
