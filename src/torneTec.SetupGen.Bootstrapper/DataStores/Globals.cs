using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using torneTec.SetupGen.Bootstrapper.DataStores.Exceptions;
using torneTec.SetupGen.Bootstrapper.DataStores.Interfaces;
using Tornetec.SetupGen.Logging;

namespace torneTec.SetupGen.Bootstrapper.DataStores
{
    /// <summary>
    /// The data of a bootstrapper run: properties, setup information, features, actions and the
    /// MSI files. An install reads them from the MSI files; the settings are saved per main
    /// product code, and a maintenance run loads them from there.
    /// </summary>
    public static class Globals
    {
        private const string SettingsFileName = "BsGlobals.xml";

        private static readonly InfoStore infoStore = new InfoStore();
        private static readonly FeatureStore features = new FeatureStore();
        private static readonly ActionStore actions = new ActionStore();

        public static PropertyStore Properties
        {
            get { return PropertyStore.GlobalProperties; }
        }

        public static InfoStore InfoStore
        {
            get { return infoStore; }
        }

        public static FeatureStore Features
        {
            get { return features; }
        }

        public static ActionStore Actions
        {
            get { return actions; }
        }

        public static InstallerFileStore InstallerFiles { get; private set; }

        /// <summary>
        /// True once the globals were read from the MSI files or loaded from the saved settings.
        /// </summary>
        public static bool GlobalsInitialized { get; set; }

        /// <summary>
        /// The bootstrapper in the installed bootstrapper folder; the ARP entry points to it.
        /// </summary>
        public static string InstalledBootstrapperPathName
        {
            get { return Path.Combine(Properties.GetProperty("InstalledBootstrapperPath") ?? string.Empty, "BootStrapper.exe"); }
        }

        /// <summary>
        /// Reads the MSI files in the search path, by default the bootstrapper's own folder (the
        /// first in install sequence gives the setup information, bootstrapper properties and
        /// actions) and selects all their features. Nothing is read when the globals are
        /// initialized already.
        /// </summary>
        public static void InitFromMsiFiles(string msiSearchPath)
        {
            if (GlobalsInitialized)
            {
                return;
            }

            if (string.IsNullOrEmpty(msiSearchPath))
            {
                msiSearchPath = AppDomain.CurrentDomain.BaseDirectory;
            }

            InstallerFileStore store = new InstallerFileStore(msiSearchPath, "*.msi");
            InstallerFile first = store.InstallerFiles[0];
            foreach (KeyValuePair<string, string> info in first.InfoStore.Info)
            {
                infoStore.Info[info.Key] = info.Value;
            }

            foreach (KeyValuePair<string, string> property in first.BsProperties)
            {
                Properties.AddProperty(property.Key, property.Value);
            }

            actions.Actions.Clear();
            foreach (BsAction action in first.Actions)
            {
                actions.Actions.Add(action);
            }

            features.Clear();
            foreach (InstallerFileStore.InstallerFileInfo fileInfo in store.InstallerFileInfos)
            {
                for (int i = 0; i < fileInfo.FeatureIds.Count; i++)
                {
                    features.AddFeature(fileInfo.FeatureIds[i], fileInfo.FeatureGuids[i], false).NewSelectionState = true;
                }
            }

            InstallerFiles = store;
            SetDerivedProperties();
            GlobalsInitialized = true;
        }

        /// <summary>
        /// Saves the properties (without the bootstrapper's own run properties), the setup
        /// information, the installed features, the actions and the MSI file list.
        /// </summary>
        public static void SaveGlobalSettings()
        {
            string file = GetSettingsFile(Properties.GetProperty("MAINPRODUCTCODE"));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            var root = new XElement("BsGlobals",
                Properties.All.Where(p => !p.Key.StartsWith("_Bs", StringComparison.OrdinalIgnoreCase))
                          .Select(p => new XElement("Property", new XAttribute("Name", p.Key), new XAttribute("Value", p.Value ?? string.Empty), new XAttribute("Default", Properties.IsDefault(p.Key)))),
                infoStore.Info.Select(i => new XElement("Info", new XAttribute("Name", i.Key), new XAttribute("Value", i.Value ?? string.Empty))),
                features.Features.Select(f => new XElement("Feature", new XAttribute("Id", f.Package.Name), new XAttribute("Guid", f.Package.Guid), new XAttribute("Installed", f.NewSelectionState))),
                actions.Actions.Select(a => new XElement("Action", new XAttribute("Name", a.Name ?? string.Empty), new XAttribute("ExecutePoint", a.ExecutePoint),
                    new XAttribute("Condition", a.Condition ?? string.Empty), new XAttribute("Command", a.Command ?? string.Empty),
                    new XAttribute("Arguments", a.Arguments ?? string.Empty), new XAttribute("Vital", a.Vital))),
                new XElement("InstallerFiles", null == InstallerFiles ? string.Empty : InstallerFiles.InstallerFileInfoListToString()));
            root.Save(file);
            Logger.Instance.LogTraceMessage("Saved the global settings to <{0}>.", file);
        }

        /// <summary>
        /// Loads the saved settings of the installed product; properties of this run keep their
        /// values. Throws when the product has no saved settings.
        /// </summary>
        public static void LoadGlobalSettings(string mainProductCode)
        {
            string file = GetSettingsFile(mainProductCode);
            if (!File.Exists(file))
            {
                throw new KeyStoreInitializationException("No saved settings found for product " + mainProductCode + ": <" + file + ">");
            }

            Logger.Instance.LogTraceMessage("Loading the global settings from <{0}>.", file);
            XElement root = XElement.Load(file);
            foreach (XElement property in root.Elements("Property"))
            {
                string name = (string)property.Attribute("Name");
                if (!Properties.Contains(name))
                {
                    if ((bool)property.Attribute("Default"))
                    {
                        Properties.AddDefaultProperty(name, (string)property.Attribute("Value"));
                    }
                    else
                    {
                        Properties.AddProperty(name, (string)property.Attribute("Value"));
                    }
                }
            }

            infoStore.Info.Clear();
            foreach (XElement info in root.Elements("Info"))
            {
                infoStore.Info[(string)info.Attribute("Name")] = (string)info.Attribute("Value");
            }

            features.Clear();
            foreach (XElement feature in root.Elements("Feature"))
            {
                features.AddFeature((string)feature.Attribute("Id"), (Guid)feature.Attribute("Guid"), (bool)feature.Attribute("Installed"));
            }

            actions.Actions.Clear();
            foreach (XElement action in root.Elements("Action"))
            {
                actions.Actions.Add(new BsAction
                {
                    Name = (string)action.Attribute("Name"),
                    ExecutePoint = (ActionExecutePoint)Enum.Parse(typeof(ActionExecutePoint), (string)action.Attribute("ExecutePoint")),
                    Condition = (string)action.Attribute("Condition"),
                    Command = (string)action.Attribute("Command"),
                    Arguments = (string)action.Attribute("Arguments"),
                    Vital = (bool)action.Attribute("Vital")
                });
            }

            string installerFiles = (string)root.Element("InstallerFiles");
            InstallerFiles = string.IsNullOrEmpty(installerFiles) ? null : new InstallerFileStore(installerFiles);
            SetDerivedProperties();
            GlobalsInitialized = true;
        }

        /// <summary>
        /// Copies the saved settings into the logging folder before an uninstall removes them.
        /// </summary>
        public static void CopyGlobalSettingsToTemp()
        {
            string file = GetSettingsFile(Properties.GetProperty("MAINPRODUCTCODE"));
            if (File.Exists(file))
            {
                File.Copy(file, Path.Combine(Helpers.LoggingDirFullName, SettingsFileName), true);
            }
        }

        /// <summary>
        /// Deletes the saved settings of the product and their copy in the logging folder.
        /// </summary>
        public static void DeleteTemporaryGlobalSettings()
        {
            string file = GetSettingsFile(Properties.GetProperty("MAINPRODUCTCODE"));
            foreach (string path in new[] { file, Path.Combine(Helpers.LoggingDirFullName, SettingsFileName) })
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }

            string dir = Path.GetDirectoryName(file);
            if (Directory.Exists(dir) && !Directory.EnumerateFileSystemEntries(dir).Any())
            {
                Directory.Delete(dir);
            }
        }

        /// <summary>
        /// Where the settings of a main product code are kept.
        /// </summary>
        internal static string GetSettingsFile(string mainProductCode)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "torneTec", "Setup", mainProductCode ?? string.Empty, SettingsFileName);
        }

        private static void SetDerivedProperties()
        {
            Properties.AddProperty("CommonAppDataFolder", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + Path.DirectorySeparatorChar);
            Properties.AddProperty("CLEANMAINPRODUCTCODE", (Properties.GetProperty("MAINPRODUCTCODE") ?? string.Empty).Trim('{', '}'));
        }
    }
}
