// Stand-in for the Windows Installer (msi.dll / its COM object library), which Linux lacks: the
// installed products are kept in an XML file, <Products><Product Code="{...}" VersionString="1.2.3"/>,
// at the path of the environment variable WINDOWSINSTALLER_DATABASE, else
// <common application data>/WindowsInstaller/Products.xml; changes inside a transaction are
// written at its commit. An MSI package is an XML file whose elements are the rows of its tables
// (element name = table, attributes = columns), e.g. <Property Property="ProductCode" Value="{...}"/>;
// an embedded transform is a _Storages row whose child elements are the rows that it sets, e.g.
// <_Storages Name="instance4"><Property Property="ProductCode" Value="{...}"/></_Storages>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace WindowsInstaller
{
    /// <summary>
    /// An opened package: its table rows.
    /// </summary>
    public class Database
    {
        private readonly XElement root;

        internal Database(XElement root)
        {
            this.root = root;
        }

        /// <summary>
        /// The rows of the table, each a column-to-value map.
        /// </summary>
        public IList<IDictionary<string, string>> Table(string name)
        {
            return root.Elements(name)
                       .Select(row => (IDictionary<string, string>)row.Attributes().ToDictionary(a => a.Name.LocalName, a => a.Value))
                       .ToList();
        }

        /// <summary>
        /// A value of the Property table, or null.
        /// </summary>
        public string GetProperty(string name)
        {
            return Table("Property").Where(r => r["Property"] == name).Select(r => r["Value"]).FirstOrDefault();
        }

        /// <summary>
        /// The package with its embedded transform applied, or null when it has none of that name:
        /// each row of the transform replaces the row of its table with the same key (first column).
        /// </summary>
        public Database Transform(string name)
        {
            XElement storage = root.Elements("_Storages").FirstOrDefault(s => (string)s.Attribute("Name") == name);
            if (null == storage)
            {
                return null;
            }

            var transformed = new XElement(root);
            foreach (XElement row in storage.Elements())
            {
                XAttribute key = row.Attributes().First();
                transformed.Elements(row.Name).Where(r => (string)r.Attribute(key.Name) == key.Value).Remove();
                transformed.Add(new XElement(row));
            }

            return new Database(transformed);
        }
    }

    /// <summary>
    /// The installer: packages, installed products, transactions and the log.
    /// </summary>
    public class Installer
    {
        public const uint Success = 0;
        public const uint UnknownProduct = 1605;
        public const uint SourceAbsent = 1612;
        public const uint AlreadyRunning = 1618;
        public const uint PackageOpenFailed = 1619;
        public const uint PackageInvalid = 1620;
        public const uint TransformFailed = 1624;
        public const uint RebootRequired = 3010;

        private static readonly Dictionary<uint, string> Messages = new Dictionary<uint, string>
        {
            { Success, "The action completed successfully." },
            { UnknownProduct, "This action is only valid for products that are currently installed." },
            { SourceAbsent, "The installation source for this product is not available." },
            { AlreadyRunning, "Another installation is already in progress." },
            { PackageOpenFailed, "This installation package could not be opened." },
            { PackageInvalid, "This installation package is not a valid Windows Installer package." },
            { TransformFailed, "Error applying transforms. Verify that the specified transform paths are valid." },
            { RebootRequired, "A restart is required to complete the install." },
        };

        private static XDocument pending;
        private static string logFile;

        public static string Version => "5.0.0";

        public static string DatabaseFile
        {
            get
            {
                string file = Environment.GetEnvironmentVariable("WINDOWSINSTALLER_DATABASE");
                return string.IsNullOrEmpty(file) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "WindowsInstaller", "Products.xml") : file;
            }
        }

        public static Database OpenDatabase(string packagePath)
        {
            return new Database(XElement.Load(packagePath));
        }

        public static string GetErrorMessage(uint code)
        {
            string message;
            return Messages.TryGetValue(code, out message) ? message : "Error " + code + ".";
        }

        public static uint EnableLog(string file, bool append)
        {
            logFile = file;
            if (!append && File.Exists(file))
            {
                File.Delete(file);
            }

            return Success;
        }

        public static uint BeginTransaction(string name, out uint transactionId)
        {
            transactionId = 0;
            if (null != pending)
            {
                return AlreadyRunning;
            }

            pending = LoadProducts();
            transactionId = 1;
            Log("Begin transaction " + name);
            return Success;
        }

        /// <summary>
        /// Writes the changes of the transaction (commit) or drops them (rollback).
        /// </summary>
        public static uint EndTransaction(bool commit)
        {
            if (null == pending)
            {
                return Success;
            }

            if (commit)
            {
                SaveProducts(pending);
            }

            Log(commit ? "Transaction committed" : "Transaction rolled back");
            pending = null;
            return Success;
        }

        /// <summary>
        /// Installs the package with the features of ADDLOCAL (all of its features on a first
        /// install without ADDLOCAL) and removes those of REMOVE; a product left without features
        /// is removed. 3010 when the package schedules a restart. TRANSFORMS=":name" applies the
        /// package's embedded transform (an instance transform gives the instance's product code);
        /// MSIINSTANCEGUID names the installed instance that is maintained.
        /// </summary>
        public static uint InstallProduct(string packagePath, string commandLine)
        {
            Database database;
            try
            {
                database = OpenDatabase(packagePath);
            }
            catch (IOException)
            {
                return PackageOpenFailed;
            }
            catch (System.Xml.XmlException)
            {
                return PackageInvalid;
            }

            Dictionary<string, string> properties = ParseCommandLine(commandLine);
            string transform = Get(properties, "TRANSFORMS");
            if (null != transform && transform.StartsWith(":"))
            {
                database = database.Transform(transform.Substring(1));
                if (null == database)
                {
                    return TransformFailed;
                }
            }

            string code = Get(properties, "MSIINSTANCEGUID") ?? database.GetProperty("ProductCode");
            if (string.IsNullOrEmpty(code))
            {
                return PackageInvalid;
            }

            XDocument products = pending ?? LoadProducts();
            XElement product = Find(products, code);
            var features = new HashSet<string>(null == product ? new string[0] : Split(product.Attribute("Features").Value), StringComparer.OrdinalIgnoreCase);
            string add = Get(properties, "ADDLOCAL");
            if (null == product && null == add)
            {
                features.UnionWith(database.Table("Feature").Select(r => r["Feature"]));
            }

            features.UnionWith(Split(add));
            features.ExceptWith(Split(Get(properties, "REMOVE")));
            product?.Remove();
            if (0 != features.Count)
            {
                products.Root.Add(new XElement("Product",
                    new XAttribute("Code", code),
                    new XAttribute("Name", database.GetProperty("ProductName") ?? string.Empty),
                    new XAttribute("VersionString", database.GetProperty("ProductVersion") ?? string.Empty),
                    new XAttribute("Package", Path.GetFullPath(packagePath)),
                    new XAttribute("Features", string.Join(",", features.OrderBy(f => f))),
                    new XAttribute("CommandLine", commandLine ?? string.Empty)));
            }

            if (null == pending)
            {
                SaveProducts(products);
            }

            Log("Installed " + code + " from " + packagePath + ", features: " + string.Join(",", features));
            return database.Table("InstallExecuteSequence").Any(r => r.ContainsKey("Action") && "ScheduleReboot" == r["Action"]) ? RebootRequired : Success;
        }

        /// <summary>
        /// Removes an installed product (absent) or repairs it from its package.
        /// </summary>
        public static uint ConfigureProduct(string productCode, bool absent, string commandLine)
        {
            XDocument products = pending ?? LoadProducts();
            XElement product = Find(products, productCode);
            if (null == product)
            {
                return UnknownProduct;
            }

            if (absent)
            {
                product.Remove();
                Log("Removed " + productCode);
            }
            else
            {
                if (!File.Exists(product.Attribute("Package").Value))
                {
                    return SourceAbsent;
                }

                product.SetAttributeValue("CommandLine", commandLine ?? string.Empty);
                Log("Repaired " + productCode);
            }

            if (null == pending)
            {
                SaveProducts(products);
            }

            return Success;
        }

        /// <summary>
        /// LocalPackage, VersionString, ProductName or Features of an installed product.
        /// </summary>
        public static uint GetProductInfo(string productCode, string property, out string value)
        {
            value = string.Empty;
            XElement product = Find(pending ?? LoadProducts(), productCode);
            if (null == product)
            {
                return UnknownProduct;
            }

            string attribute = "LocalPackage" == property ? "Package" :  "ProductName" == property ? "Name" : property;
            value = (string)product.Attribute(attribute) ?? string.Empty;
            return Success;
        }

        public static uint SourceListSetInfo(string productCode, string property, string value)
        {
            XElement product = Find(pending ?? LoadProducts(), productCode);
            return null == product ? UnknownProduct : Success;
        }

        private static XElement Find(XDocument products, string code)
        {
            return products.Root.Elements("Product").FirstOrDefault(p => string.Equals(p.Attribute("Code").Value, code, StringComparison.OrdinalIgnoreCase));
        }

        private static Dictionary<string, string> ParseCommandLine(string commandLine)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (Match match in Regex.Matches(commandLine ?? string.Empty, "(?<name>[A-Za-z_][\\w.]*)=(\"(?<value>[^\"]*)\"|(?<value>\\S*))"))
            {
                result[match.Groups["name"].Value] = match.Groups["value"].Value;
            }

            return result;
        }

        private static string Get(Dictionary<string, string> properties, string name)
        {
            string value;
            return properties.TryGetValue(name, out value) ? value : null;
        }

        private static IEnumerable<string> Split(string list)
        {
            return (list ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim());
        }

        private static XDocument LoadProducts()
        {
            return File.Exists(DatabaseFile) ? XDocument.Load(DatabaseFile) : new XDocument(new XElement("Products"));
        }

        private static void SaveProducts(XDocument products)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(DatabaseFile)));
            products.Save(DatabaseFile);
        }

        private static void Log(string line)
        {
            if (!string.IsNullOrEmpty(logFile))
            {
                File.AppendAllText(logFile, DateTime.Now.ToString("HH:mm:ss") + " " + line + Environment.NewLine);
            }
        }
    }
}
