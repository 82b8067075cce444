// Stand-in for the Windows Installer (msi.dll / its COM object library), which Linux lacks: the
// installed products are kept in an XML file, <Products><Product Code="{...}" VersionString="1.2.3"/>,
// at the path of the environment variable WINDOWSINSTALLER_DATABASE, else
// <common application data>/WindowsInstaller/Products.xml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace WindowsInstaller
{
    public class Installer
    {
        public static string DatabaseFile
        {
            get
            {
                string file = Environment.GetEnvironmentVariable("WINDOWSINSTALLER_DATABASE");
                return string.IsNullOrEmpty(file) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "WindowsInstaller", "Products.xml") : file;
            }
        }

        /// <summary>
        /// The product codes of the installed products.
        /// </summary>
        public IEnumerable<string> Products => ProductElements().Select(p => (string)p.Attribute("Code")).ToList();

        /// <summary>
        /// An attribute of an installed product, such as VersionString; empty when the product
        /// has none. An unknown product is refused, as the Windows Installer does.
        /// </summary>
        public string ProductInfo(string product, string attribute)
        {
            XElement element = ProductElements().FirstOrDefault(p => string.Equals((string)p.Attribute("Code"), product, StringComparison.OrdinalIgnoreCase));
            if (element == null)
            {
                throw new ArgumentException("Unknown product: " + product, nameof(product));
            }

            return (string)element.Attribute(attribute) ?? string.Empty;
        }

        private static IEnumerable<XElement> ProductElements()
        {
            return File.Exists(DatabaseFile) ? XDocument.Load(DatabaseFile).Root.Elements("Product") : Enumerable.Empty<XElement>();
        }
    }
}
