/*
 * Describes a port identity with vendor, product and version strings, and compares identities by
 * equality or by product.
 */
using System;

namespace torneTec.Common.XILAPIInterfaces.Interfaces.Model;

public interface IMAPortIdentifier : IEquatable<IMAPortIdentifier>
{
    string ProductName { get; }

    string ProductVersion { get; }

    string VendorName { get; }

    string Version { get; }

    bool IsSameProduct(IMAPortIdentifier apiInfo);
}
