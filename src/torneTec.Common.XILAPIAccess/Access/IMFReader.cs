/*
 * Reads the VendorName, ProductName, ProductVersion and XilVersion attributes of one manifest node
 * into a port identifier, and throws when any of the first three is missing.
 */
using System;
using System.Xml;
using torneTec.Common.XILAPIAccess.Wrapper;
using torneTec.Common.XILAPIInterfaces.Interfaces.Model;

namespace torneTec.Common.XILAPIAccess.Access
{
    using Exception = System.Exception;

    /// <summary>
    /// Turns one implementation node from a manifest into a port identifier.
    /// </summary>
    internal static class IMFReader
    {
        public static IMAPortIdentifier CreateMAPortInfo(XmlNode node)
        {
            // Each value stays null unless its attribute is present. A present but empty attribute
            // gives an empty string, which passes the check below.
            string vendorName = null;
            string productName = null;
            string productVersion = null;
            string xilVersion = null;

            // A node with no attribute collection leaves every value null, so it ends in the
            // exception below.
            if (node.Attributes != null)
            {
                var vendorNameAttr = node.Attributes["VendorName"];
                if (vendorNameAttr != null)
                {
                    vendorName = vendorNameAttr.InnerText;
                }
            }

            if (node.Attributes != null)
            {
                var productNameAttr = node.Attributes["ProductName"];
                if (productNameAttr != null)
                {
                    productName = productNameAttr.InnerText;
                }
            }

            if (node.Attributes != null)
            {
                var productVersionAttr = node.Attributes["ProductVersion"];
                if (productVersionAttr != null)
                {
                    productVersion = productVersionAttr.InnerText;
                }
            }

            if (node.Attributes != null)
            {
                var xilVersionAttr = node.Attributes["XilVersion"];
                if (xilVersionAttr != null)
                {
                    xilVersion = xilVersionAttr.InnerText;
                }
            }

            // XilVersion is not checked here and may stay null. Only the other three attributes
            // are required.
            if (vendorName == null || productName == null || productVersion == null)
            {
                // The caller in this program catches this per implementation node, reports it, and
                // goes on with the file's other nodes.
                throw new Exception(Resource.IMFReader_CreateMAPortInfo_IMF_file_is_incomplete__Check_that_the_attributes_VendorName__ProductName__ProductVersion_and_XilVersion_exists_);
            }

            // The identifier gets the attribute text as read, with no trimming or parsing.
            return new MAPortIdentifier(vendorName, productName, productVersion, xilVersion);
        }
    }
}
