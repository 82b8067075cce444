/*
 * Builds a throwaway machine under the temp folder for the installation manager tests. It points
 * the common application data variable at a ProgramData folder inside that tree, then writes the
 * installation sets file at InstallationSetServer.InstallationSetsFilePath. The variable is always
 * set before that path is read. Tests call Server for a running session server over this layout,
 * Set to look a set up by its root folder, and IsActiveInFile to read back what was saved. Dispose
 * puts the variable back and deletes the tree.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using torneTec.SessionManager;

namespace torneTec.Tests.InstallationManagerCore
{
    /// <summary>
    /// A temp machine with three installation sets: Active and Other of one type (Active is
    /// active, Other has factory settings), Encrypted of another type with an encrypted archive.
    /// </summary>
    internal sealed class MachineLayout : IDisposable
    {
        /// <summary>
        /// Read during field initialisation, before the constructor changes the variable, so
        /// Dispose can restore it; if the variable was unset this is null, and writing null back
        /// removes it again.
        /// </summary>
        private readonly string originalSetting = Environment.GetEnvironmentVariable(InstallationSetServer.CommonApplicationDataVariable);

        internal MachineLayout()
        {
            // The "N" format gives 32 hex digits with no dashes, so each instance gets a folder of
            // its own.
            this.Root = Path.Combine(Path.GetTempPath(), "InstallationManagerCore-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable(InstallationSetServer.CommonApplicationDataVariable, Path.Combine(this.Root, "ProgramData"));
            // Only Other gets a FactorySettings/Config/app.ini; no folder is created here for
            // Active.
            Directory.CreateDirectory(Path.Combine(this.SetRoot("Other"), "InstallationSet", "FactorySettings", "Config"));
            File.WriteAllText(Path.Combine(this.SetRoot("Other"), "InstallationSet", "FactorySettings", "Config", "app.ini"), "factory");
            Directory.CreateDirectory(Path.Combine(this.SetRoot("Encrypted"), "Archives"));
            // The archive is a plain text file; the tests only need a file at ArchivePath.
            File.WriteAllText(this.ArchivePath, "encrypted");
            // Creates the sets file's parent folder so the Save at the end of the constructor can
            // write the file.
            Directory.CreateDirectory(Path.GetDirectoryName(InstallationSetServer.InstallationSetsFilePath));
            // RootDirectory is SetRoot(name), the same path Set(server, name) later looks up.
            // XAttribute writes the bool as "true" or "false", which is the text IsActiveInFile
            // compares against.
            XElement Set(string name, string type, bool active, params XElement[] products) => new XElement(
                "InstallationSet",
                new XAttribute("Type", type),
                new XAttribute("DisplayName", name),
                new XAttribute("RootDirectory", this.SetRoot(name)),
                new XAttribute("Release", "2026-A"),
                new XAttribute("Version", "1.2.3"),
                new XAttribute("IsActive", active),
                products);
            // Active is the only set marked active. Encrypted's TL product maps ArchivePath to the
            // target folder Encrypted/TL.
            new XElement(
                "InstallationSets",
                Set("Active", "ControlDesk", true, new XElement("Product", new XAttribute("UniqueName", "CD"), new XAttribute("Version", "7.1.0"))),
                Set("Other", "ControlDesk", false),
                Set("Encrypted", "TargetLink", false, new XElement(
                    "Product",
                    new XAttribute("UniqueName", "TL"),
                    new XAttribute("Version", "5.0.0"),
                    new XElement("EncryptedArchive", new XAttribute("SourcePath", this.ArchivePath), new XAttribute("TargetFolderPath", Path.Combine(this.SetRoot("Encrypted"), "TL")))))).Save(InstallationSetServer.InstallationSetsFilePath);
        }

        internal string Root { get; }

        internal string ArchivePath => Path.Combine(this.SetRoot("Encrypted"), "Archives", "TL.dsar");

        /// <summary>
        /// For example, SetRoot("Active") is Root/Active; the name is not checked, so an unknown
        /// name still gives a path.
        /// </summary>
        internal string SetRoot(string name) => Path.Combine(this.Root, name);

        /// <summary>The session manager as the installation manager starts it.</summary>
        internal InstallationSetServer Server()
        {
            // Each call builds a new server, so the MATLAB tests call Server again to see only
            // what was saved.
            var server = new InstallationSetServer();
            server.Initialize(true);
            return server;
        }

        internal InstallationSet Set(InstallationSetServer server, string name) => server.GetInstallationSet(this.SetRoot(name));

        /// <summary>
        /// Single throws if no set, or more than one set, has this DisplayName; the raw attribute
        /// text must be exactly "true".
        /// </summary>
        internal bool IsActiveInFile(string name) => XElement.Load(InstallationSetServer.InstallationSetsFilePath).Elements("InstallationSet")
            .Single(element => (string)element.Attribute("DisplayName") == name).Attribute("IsActive").Value == "true";

        public void Dispose()
        {
            // The variable is restored before the delete, so it comes back even if the delete
            // throws.
            Environment.SetEnvironmentVariable(InstallationSetServer.CommonApplicationDataVariable, this.originalSetting);
            try
            {
                // Deletes recursively; an IOException is ignored so it cannot fail the test, but
                // other exceptions still propagate.
                Directory.Delete(this.Root, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
