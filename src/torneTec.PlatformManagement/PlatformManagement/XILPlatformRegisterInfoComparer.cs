/*
 * Treats two register infos as equal when they have the same platform type and equal VendorName,
 * ProductName, ProductVersion and XILVersion configuration entries.
 */
using System;
using System.Collections.Generic;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformManagement
{
    /// <summary>
    /// This comparer is used with HardwareDescriptions. It is there to be able to avoid
    /// writing duplicated items to the recent hardware list.
    /// </summary>
    public class XILPlatformRegisterInfoComparer : IEqualityComparer<IPlatformRegisterInfo>
    {
        /// <inheritdoc />
        public bool Equals(IPlatformRegisterInfo x, IPlatformRegisterInfo y)
        {
            var isEqual = true;

            // Two nulls are equal and a single null is unequal, and this is settled before any
            // member is read.
            if (x == null || y == null)
                return x == y;

            if (x.PlatformType != y.PlatformType)
                return false;

            // object.Equals accepts null operands, so entries that are null on both sides compare
            // equal.
            if (!object.Equals(x.Configuration["VendorName"], y.Configuration["VendorName"]))
                return false;

            if (!object.Equals(x.Configuration["ProductName"], y.Configuration["ProductName"]))
                return false;

            if (!object.Equals(x.Configuration["ProductVersion"], y.Configuration["ProductVersion"]))
                return false;

            if (!object.Equals(x.Configuration["XILVersion"], y.Configuration["XILVersion"]))
                return false;

            return isEqual;
        }

        /// <inheritdoc />
        public int GetHashCode(IPlatformRegisterInfo obj)
        {
            // Hashes only the platform type, which is one of the members Equals compares; a null
            // platform type gives 0.
            if (obj.PlatformType != null)
                return obj.PlatformType.GetHashCode();

            return 0;
        }
    }
}
