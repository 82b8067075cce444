using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace torneTec.Tests.MasterSetupPages
{
    /// <summary>
    /// The wizard's pages (053) as written: WPF does not run here, so what a page binds is read
    /// from its XAML.
    /// </summary>
    internal static class WizardXaml
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        /// <summary>The page's XAML below 053's src folder, found from the test's folder up.</summary>
        internal static XElement Load(string page)
        {
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string file = Path.Combine(dir.FullName, "src", "torneTec.MasterSetup", page);
                if (File.Exists(file))
                {
                    return XElement.Load(file);
                }
            }

            throw new FileNotFoundException(page);
        }

        internal static XElement Named(this XElement page, string name) => page.Descendants().Single(e => (string)e.Attribute(X + "Name") == name);
    }
}
