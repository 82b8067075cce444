using System;
using System.Collections.Generic;

namespace torneTec.Common.GUI.VirtualTreeListControlInterfaces.Utils
{
    /// <summary>
    /// Defines methods to support the comparison of objects for equality.
    /// </summary>
    /// <typeparam name="T">The type of the Object to compare</typeparam>
    public class ObjectEqualityComparer<T> : System.Collections.Generic.IEqualityComparer<T>
    {
        #region IEqualityComparer Members

        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <param name="valueX">The first object of type <typeparamref name="T"/> to compare.</param>
        /// <param name="valueY">The second object of type <typeparamref name="T"/> to compare.</param>
        /// <returns><c>true</c> if the specified objects are equal; otherwise, <c>false</c>.</returns>
        public bool Equals(T valueX, T valueY)
        {
            // Two nulls count as equal, and a null never equals a non-null value.
            if (valueX == null)
            {
                return (valueY == null);
            }

            if (valueY == null)
            {
                return false;
            }

            // Uses the type's own Equals, so reference types without an override are compared by
            // identity.
            return valueX.Equals(valueY);
        }

        /// <summary>
        /// Returns a hash code for the specified object.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"></see> for which a hash code is to be returned.</param>
        /// <returns>A hash code for the specified object.</returns>
        /// <exception cref="T:System.ArgumentNullException">The type of <paramref name="obj"/> is a reference type and <paramref name="obj"/> is null.</exception>
        public int GetHashCode(T obj)
        {
            // Throws NullReferenceException for a null reference, although Equals accepts null.
            return obj.GetHashCode();
        }

        #endregion
    }
}
