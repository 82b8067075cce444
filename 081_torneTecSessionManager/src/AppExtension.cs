using System.Xml.Linq;
using torneTec.SessionManagerInterfaces;

namespace torneTec.SessionManager
{
    /// <summary>
    /// An application extension of an installation set: <c>&lt;AppExtension Name= Version= Path=&gt;</c>.
    /// </summary>
    public class AppExtension : IAppExtension
    {
        internal AppExtension(XElement element)
        {
            this.Name = InstallationSet.Attribute(element, "Name");
            this.Version = InstallationSet.Attribute(element, "Version");
            this.Path = InstallationSet.Attribute(element, "Path");
        }

        public string Name { get; }

        public string Version { get; }

        public string Path { get; }
    }
}
