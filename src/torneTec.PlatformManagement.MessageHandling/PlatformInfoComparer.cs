using System;
using System.Collections.Generic;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformManagement.MessageHandling
{
    /// <summary>
    /// Compares two Platform Info
    /// </summary>
    public class PlatformInfoComparer : IEqualityComparer<IMessagePlatformInfo>
    {
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="x">An object to compare with this platform info.</param>
        /// <param name="y">An object to compare with this platform info.</param>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        public bool Equals(IMessagePlatformInfo x, IMessagePlatformInfo y)
        {
            // Family must match exactly. ConnectionInfo, InterfaceTypeInfo and PlatformType match
            // ignoring case under the current culture. A null argument throws.
            return (x.Family == y.Family && String.Equals(x.ConnectionInfo, y.ConnectionInfo, StringComparison.CurrentCultureIgnoreCase) && String.Equals(x.InterfaceTypeInfo, y.InterfaceTypeInfo, StringComparison.CurrentCultureIgnoreCase) && String.Equals(x.PlatformType, y.PlatformType, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <param name="obj">An object whose hash code to return.</param>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public int GetHashCode(IMessagePlatformInfo obj)
        {
            // Only Family and ConnectionInfo feed the hash, which keeps it consistent with Equals
            // because equal infos agree on both. A null ConnectionInfo throws
            // ArgumentNullException.
            return obj.Family.GetHashCode() | StringComparer.CurrentCultureIgnoreCase.GetHashCode(obj.ConnectionInfo);
        }
    }
}
