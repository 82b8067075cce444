using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace torneTec.Common.Foundation.BasicDataStructures.Misc
{
    public class ReferenceEqualityComparer<T> : IEqualityComparer<T>
    {
        public bool Equals(T x, T y)
        {
            return ReferenceEquals(x, y);
        }

        public int GetHashCode(T obj)
        {
            // Null values share hash 11; the hash combines the object's identity hash with its type, and
            // equality is by reference only.
            if (obj == null)
            {
                return 11;
            }
            return 13 * RuntimeHelpers.GetHashCode(obj) + obj.GetType().GetHashCode();
        }
    }
}
