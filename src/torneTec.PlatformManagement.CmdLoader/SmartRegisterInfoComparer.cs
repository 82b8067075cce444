using System;
using System.Collections.Generic;
using torneTec.InterfaceDefinitions.PlatformManagement;

namespace torneTec.PlatformManagement.CmdLoader
{
    /// <summary>
    /// Two register infos stand for one smart unit when type and address are the same.
    /// </summary>
    internal class SmartRegisterInfoComparer : IEqualityComparer<IPlatformRegisterInfo>
    {
        public bool Equals(IPlatformRegisterInfo x, IPlatformRegisterInfo y)
        {
            if (x == null || y == null)
            {
                return x == y;
            }

            return string.Equals(x.PlatformType, y.PlatformType, StringComparison.OrdinalIgnoreCase) && string.Equals(x.IPAddress, y.IPAddress);
        }

        public int GetHashCode(IPlatformRegisterInfo obj)
        {
            return (obj.PlatformType ?? string.Empty).ToUpperInvariant().GetHashCode() ^ (obj.IPAddress ?? string.Empty).GetHashCode();
        }
    }
}
