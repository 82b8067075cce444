using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using torneTec.SessionManager;
using Tornetec.SetupGen.Logging;

namespace torneTec.SetupGen.Bootstrapper.InternalBSFunctions
{
    /// <summary>
    /// Activates the installation set of an installed product in the session manager's list of
    /// installation sets (InstallationSets.xml).
    /// </summary>
    public class InstallationSetHandler
    {
        /// <summary>
        /// Marks the set with the root directory active; false when the set is not known.
        /// </summary>
        public bool ActivateInstallationSet(string rootDirectory)
        {
            string file = InstallationSetServer.InstallationSetsFilePath;
            if (!File.Exists(file))
            {
                Logger.Instance.LogWarningMessage("No installation sets file <{0}>.", file);
                return false;
            }

            XDocument document = XDocument.Load(file);
            string wanted = Normalize(rootDirectory);
            XElement set = document.Root.Elements("InstallationSet")
                                   .FirstOrDefault(e => string.Equals(Normalize((string)e.Attribute("RootDirectory")), wanted, StringComparison.OrdinalIgnoreCase));
            if (null == set)
            {
                return false;
            }

            set.SetAttributeValue("IsActive", "true");
            document.Save(file);
            Logger.Instance.LogInfoMessage("Activated installation set <{0}>.", rootDirectory);
            return true;
        }

        private static string Normalize(string path)
        {
            return (path ?? string.Empty).Replace('\\', '/').TrimEnd('/');
        }
    }
}
