using System;
using System.Xml.Linq;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerInterfaces.Enums;

namespace torneTec.SessionManager
{
    /// <summary>
    /// A hotfix, patch or service pack of a product: <c>&lt;Extension Kind= Name= Number=&gt;</c>.
    /// </summary>
    public class ProductExtension : IProductExtension
    {
        internal ProductExtension(XElement element)
        {
            this.Kind = (ExtensionKind)Enum.Parse(typeof(ExtensionKind), InstallationSet.Attribute(element, "Kind"), true);
            this.Name = InstallationSet.Attribute(element, "Name");
            int number;
            this.Number = int.TryParse(InstallationSet.Attribute(element, "Number"), out number) ? number : 0;
        }

        public ExtensionKind Kind { get; }

        public string Name { get; }

        public int Number { get; }
    }
}
