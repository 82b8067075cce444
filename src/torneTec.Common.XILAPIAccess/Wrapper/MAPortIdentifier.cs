namespace torneTec.Common.XILAPIAccess.Wrapper
{
    using System;

    using torneTec.Common.XILAPIInterfaces.Interfaces.Model;

    /// <summary>
    /// Contains information about a MAPort service.
    /// </summary>
    /// <seealso cref="MarshalByRefObject" />
    /// <seealso cref="IMAPortIdentifier" />
    /// <seealso cref="IEquatable{IMAPortIdentifier}" />
    public class MAPortIdentifier : MarshalByRefObject, IMAPortIdentifier, IEquatable<IMAPortIdentifier>
    {
        private readonly string productName;

        private readonly string productVersion;

        private readonly string vendorName;

        private readonly string version;

        /// <summary>
        /// Initializes a new instance of the <see cref="MAPortIdentifier"/> class.
        /// </summary>
        /// <param name="vendorName">Name of the vendor.</param>
        /// <param name="productName">Name of the product.</param>
        /// <param name="productVersion">The product version.</param>
        /// <param name="version">The XIL API version.</param>
        public MAPortIdentifier(string vendorName, string productName, string productVersion, string version)
        {
            this.vendorName = vendorName;
            this.version = version;
            this.productName = productName;
            this.productVersion = productVersion;
        }

        /// <inheritdoc />
        public string ProductName
        {
            get
            {
                return this.productName;
            }
        }

        /// <inheritdoc />
        public string ProductVersion
        {
            get
            {
                return this.productVersion;
            }
        }

        /// <inheritdoc />
        public string VendorName
        {
            get
            {
                return this.vendorName;
            }
        }

        /// <inheritdoc />
        public string Version
        {
            get
            {
                return this.version;
            }
        }

        /// <inheritdoc />
        public bool Equals(IMAPortIdentifier other)
        {
            // Equality requires the same vendor, product and XIL API version, plus the same
            // product version; IsSameProduct alone ignores the product version.
            return this.IsSameProduct(other) && this.productVersion == other.ProductVersion;
        }

        /// <inheritdoc />
        /// <summary>
        /// Determines whether the same product or not.
        /// </summary>
        /// <param name="apiInfo">The API information.</param>
        /// <returns></returns>
        public bool IsSameProduct(IMAPortIdentifier apiInfo)
        {
            // A null argument throws here, and this is also reached through Equals.
            return ProductName == apiInfo.ProductName
                   && VendorName == apiInfo.VendorName
                   && Version == apiInfo.Version;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // For example, vendor "V", product "P", product version "1.0" and version "2.1.0" give
            // "V P 1.0 (XIL API version 2.1.0)".
            return $"{this.vendorName} {this.productName} {this.productVersion} (XIL API version {this.version})";
        }
    }
}
