/*
 * Holds the user's custom MATLAB folders and the set-to-MATLAB integrations in two in-memory
 * lists, which are filled from the settings file when the manager is built. Every method that
 * changes these lists then rewrites the whole file from them and raises PropertyChanged with a
 * MatlabIntegrationChangedEventArgs. Facts about a MATLAB folder, such as its version, validity
 * and hook, are never cached: each query reads the folder again through InstallService.Create.
 * Paths are matched only through SamePath, so differences in case, slash direction or a trailing
 * slash do not create separate entries. Adding or removing the hook edits the installation's
 * startup.m directly and leaves the settings file untouched.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using torneTec.SessionManager;
using torneTec.SessionManager.EventArgs;
using torneTec.SessionManagerInterfaces;

namespace torneTec.Common.Matlab
{
    /// <summary>
    /// Keeps which MATLAB installations the installation sets are integrated with: the custom
    /// installations that the user added, the integrations of set and MATLAB, and each set's
    /// preferred MATLAB. They are saved in
    /// <c>&lt;common application data&gt;/torneTec/Matlab/MatlabIntegration.xml</c>:
    /// <c>&lt;MatlabIntegration&gt;&lt;CustomInstallation Path=/&gt;&lt;Integration InstallationSet= Matlab= Preferred=/&gt;&lt;/MatlabIntegration&gt;</c>.
    /// Changes raise PropertyChanged: "InstallationAdded", "InstallationRemoved", "Integration".
    /// </summary>
    public class MatlabIntegrationManager : INotifyPropertyChanged, IMatlabIntegrationInfo
    {
        /// <summary>
        /// The oldest MATLAB version (R2007b) that can be integrated.
        /// </summary>
        public const string MinimalMatlabVersion = "7.5";

        /// <summary>
        /// Read only by MatlabCanBeIntegrated, to check that an installation set is one the session
        /// manager knows.
        /// </summary>
        private readonly ISessionManager sessionManager;

        /// <summary>
        /// Root folders are kept as first given. The add method skips any folder that SamePath
        /// matches, but Load takes the file's entries as they are.
        /// </summary>
        private readonly List<string> customInstallations = new List<string>();

        /// <summary>
        /// Add methods call Find first, so through this class each set and MATLAB pair appears
        /// once. SetPreferredMatlabInstallationAndSave clears a set's other flags, so a set has at
        /// most one preferred entry.
        /// </summary>
        private readonly List<Integration> integrations = new List<Integration>();

        /// <summary>
        /// Private, so instances come only from CreateInstance. Loading here means a missing or
        /// unreadable file leaves both lists empty instead of failing construction.
        /// </summary>
        private MatlabIntegrationManager(ISessionManager sessionManager)
        {
            this.sessionManager = sessionManager;
            this.Load();
        }

        /// <summary>
        /// Both OnPropertyChanged overloads raise this event with a
        /// MatlabIntegrationChangedEventArgs, so listeners can cast the args to read the extra
        /// flags.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every instance uses this path. Save writes only this instance's lists, so it replaces
        /// whatever another instance saved after this one loaded.
        /// </summary>
        public static string SettingsFilePath => Path.Combine(InstallationSetServer.CommonApplicationDataFolder, "torneTec", "Matlab", "MatlabIntegration.xml");

        /// <summary>Gets the root folder of the installation added last.</summary>
        public string InstallationAdded { get; private set; }

        /// <summary>Gets the root folder of the installation removed last.</summary>
        public string InstallationRemoved { get; private set; }

        /// <summary>
        /// Each call builds a new manager that reads the settings file again.
        /// </summary>
        public static MatlabIntegrationManager CreateInstance(ISessionManager sessionManager)
        {
            return new MatlabIntegrationManager(sessionManager);
        }

        /// <summary>
        /// Takes nothing from this manager, so the custom installations are not part of what it
        /// sees.
        /// </summary>
        public IMatlabQuery CreateMatlabQuery()
        {
            return new MatlabQuery();
        }

        /// <summary>
        /// Gets the installation of the folder; null where the folder holds no MATLAB installation.
        /// </summary>
        public IInstallService CreateInstallService(string matlabRootPath)
        {
            // The folder counts as local unless it matches a custom entry. For example,
            // "C:\MATLAB\R2023a\" matches a stored "c:/matlab/R2023a" and gives false.
            return InstallService.Create(matlabRootPath, !this.customInstallations.Any(custom => SamePath(custom, matlabRootPath)));
        }

        /// <summary>
        /// Gets the local and the custom installations that pass the filter.
        /// </summary>
        public List<string> GetMatlabInstallations(MatlabPlatformFilter filter)
        {
            var roots = new MatlabQuery().GetLocalMatlabInstallations(filter);
            // Custom folders already found locally are skipped, and the rest must pass the same
            // filter, read with isLocal false. Local results therefore come first.
            roots.AddRange(this.customInstallations.Where(custom => !roots.Any(root => SamePath(root, custom)) && MatlabQuery.Matches(InstallService.Create(custom, false), filter)));
            return roots;
        }

        public void AddMatlabInstallationAndSave(string matlabRootPath)
        {
            // A folder already present is neither added nor saved again. The event below is still
            // raised.
            if (!this.customInstallations.Any(custom => SamePath(custom, matlabRootPath)))
            {
                this.customInstallations.Add(matlabRootPath);
                this.Save();
            }

            this.InstallationAdded = matlabRootPath;
            this.OnPropertyChanged(nameof(this.InstallationAdded));
        }

        /// <summary>
        /// Forgets the custom installation and its integrations.
        /// </summary>
        public void RemoveMatlabInstallationAndSave(string matlabRootPath)
        {
            // Integrations of this MATLAB are dropped for every set, preferred ones included. The
            // file is saved and the event raised even when nothing matched.
            this.customInstallations.RemoveAll(custom => SamePath(custom, matlabRootPath));
            this.integrations.RemoveAll(integration => SamePath(integration.Matlab, matlabRootPath));
            this.Save();
            this.InstallationRemoved = matlabRootPath;
            this.OnPropertyChanged(nameof(this.InstallationRemoved));
        }

        public bool IsDsMatlabHookInstalled(string matlabRootPath)
        {
            // A folder without VersionInfo.xml gives null, and the comparison with true turns that
            // into false.
            return InstallService.Create(matlabRootPath, true)?.IsDSMatlabHookInstalled == true;
        }

        /// <summary>
        /// The hook can be added to a valid installation that lacks it.
        /// </summary>
        public bool CanAddDsMatlabHook(string matlabRootPath)
        {
            var installation = InstallService.Create(matlabRootPath, true);
            return installation != null && installation.VerifyMatlabInstallation() && !installation.IsDSMatlabHookInstalled;
        }

        /// <summary>
        /// Only the hook's presence counts here. Unlike adding, removal does not require a valid
        /// installation.
        /// </summary>
        public bool CanRemoveDsMatlabHook(string matlabRootPath)
        {
            return this.IsDsMatlabHookInstalled(matlabRootPath);
        }

        /// <summary>
        /// Appends the hook to the installation's startup file: MATLAB then runs
        /// <c>torneTecStartup</c> of the preferred set's <c>Matlab</c> folder when it starts.
        /// </summary>
        public void AddDsMatlabHook(string matlabRootPath)
        {
            // Nothing here checks for an existing hook, so a second call appends a second block.
            // CanAddDsMatlabHook reports whether one is present.
            var installation = InstallService.Create(matlabRootPath, true) ?? throw new ArgumentException($"'{matlabRootPath}' is no MATLAB installation.", nameof(matlabRootPath));
            // Creates toolbox/local if it is missing. AppendAllLines then creates startup.m when
            // it does not exist.
            Directory.CreateDirectory(Path.GetDirectoryName(installation.StartupFilePath));
            File.AppendAllLines(installation.StartupFilePath, new[]
            {
                InstallService.HookBegin,
                "if exist('torneTecStartup', 'file'), torneTecStartup; end",
                InstallService.HookEnd
            });
            SessionManagerLogging.WriteInfoLogEntry(this.GetType(), $"Hook added to '{installation.StartupFilePath}'.", nameof(this.AddDsMatlabHook));
            // This event carries no MATLAB path, because the string overload passes null.
            this.OnPropertyChanged("Integration");
        }

        /// <summary>
        /// Removes the hook's lines from the startup file; the other lines stay.
        /// </summary>
        public void RemoveDsMatlabHook(string matlabRootPath)
        {
            // A missing startup.m makes ReadAllLines throw, since there is no File.Exists check.
            var installation = InstallService.Create(matlabRootPath, true) ?? throw new ArgumentException($"'{matlabRootPath}' is no MATLAB installation.", nameof(matlabRootPath));
            var kept = new List<string>();
            bool inHook = false;
            foreach (string line in File.ReadAllLines(installation.StartupFilePath))
            {
                // inHook turns on at a begin marker and off at an end marker. For lines A, Begin,
                // X, End, B: A is kept, Begin and X are dropped, End is dropped by the test below,
                // and B is kept. Every block is removed, and any stray end marker goes too.
                inHook = (inHook || line == InstallService.HookBegin) && line != InstallService.HookEnd;
                if (!inHook && line != InstallService.HookEnd)
                {
                    kept.Add(line);
                }
            }

            // The file is rewritten whole, with the kept lines joined by the environment's
            // newline.
            File.WriteAllLines(installation.StartupFilePath, kept);
            SessionManagerLogging.WriteInfoLogEntry(this.GetType(), $"Hook removed from '{installation.StartupFilePath}'.", nameof(this.RemoveDsMatlabHook));
            this.OnPropertyChanged("Integration");
        }

        /// <summary>
        /// Gets the integrations of this manager.
        /// </summary>
        public IMatlabIntegrationInfo MatlabIntegrationInfo => this;

        /// <summary>
        /// Gets the MATLAB installations that the set is integrated with.
        /// </summary>
        public List<string> GetAssociatedMatlabInstallations(string installationSetRoot)
        {
            // Preferred and non-preferred entries alike, in stored order.
            return this.integrations.Where(integration => SamePath(integration.InstallationSet, installationSetRoot)).Select(integration => integration.Matlab).ToList();
        }

        /// <summary>
        /// Gets the installation sets integrated with the MATLAB installation.
        /// </summary>
        public List<string> GetAssociatedInstallationsSets(string matlabRootPath)
        {
            return this.integrations.Where(integration => SamePath(integration.Matlab, matlabRootPath)).Select(integration => integration.InstallationSet).ToList();
        }

        /// <summary>
        /// Rereads the integrations and preferences from the settings file.
        /// </summary>
        public void ReInitializePreferredMatlab()
        {
            // Both lists are cleared first because Load appends to them. Without this, every entry
            // would appear twice.
            this.integrations.Clear();
            this.customInstallations.Clear();
            this.Load();
            // With a null path and both preferred flags set, listeners must refresh everything.
            // Nothing is saved here.
            this.OnPropertyChanged(new MatlabIntegrationChangedEventArgs("Integration", null) { PreferredAdded = true, PreferredRemoved = true });
        }

        public bool IsIntegrated(string installationSetRoot, string matlabRootPath)
        {
            return this.Find(installationSetRoot, matlabRootPath) != null;
        }

        public void AddIntegratedAndSave(string installationSetRoot, string matlabRootPath)
        {
            // An existing pair is not duplicated, but IntegrationAdded is still reported as true.
            if (this.Find(installationSetRoot, matlabRootPath) == null)
            {
                this.integrations.Add(new Integration { InstallationSet = installationSetRoot, Matlab = matlabRootPath });
                this.Save();
            }

            this.OnPropertyChanged(new MatlabIntegrationChangedEventArgs("Integration", matlabRootPath) { IntegrationAdded = true });
        }

        /// <summary>
        /// Ends the integration; with <paramref name="clearPreferred"/> a preference for this MATLAB goes too.
        /// </summary>
        public void ClearIntegratedAndSave(string installationSetRoot, string matlabRootPath, bool clearPreferred)
        {
            var integration = this.Find(installationSetRoot, matlabRootPath);
            // A preferred entry is kept unless clearPreferred is set. For example, a preferred
            // pair with clearPreferred false gives removed false, and nothing changes.
            bool removed = integration != null && (clearPreferred || !integration.Preferred);
            if (removed)
            {
                this.integrations.Remove(integration);
                this.Save();
            }

            // The && stops integration.Preferred from being read when Find returned null. The
            // removed object still holds its flag, so PreferredRemoved is correct.
            this.OnPropertyChanged(new MatlabIntegrationChangedEventArgs("Integration", matlabRootPath) { IntegrationRemoved = removed, PreferredRemoved = removed && integration.Preferred });
        }

        public bool IsPreferredMatlabInstallation(string installationSetRoot, string matlabRootPath)
        {
            return this.Find(installationSetRoot, matlabRootPath)?.Preferred == true;
        }

        /// <summary>
        /// The MATLAB becomes the set's one preferred (and integrated) MATLAB.
        /// </summary>
        public void SetPreferredMatlabInstallationAndSave(string installationSetRoot, string matlabRootPath)
        {
            // Clears every flag of the set before setting the chosen one, which keeps at most one
            // preferred entry. An existing pair is reused, so no duplicate appears.
            this.integrations.Where(integration => SamePath(integration.InstallationSet, installationSetRoot)).ToList().ForEach(integration => integration.Preferred = false);
            var preferred = this.Find(installationSetRoot, matlabRootPath);
            if (preferred == null)
            {
                this.integrations.Add(preferred = new Integration { InstallationSet = installationSetRoot, Matlab = matlabRootPath });
            }

            preferred.Preferred = true;
            this.Save();
            this.OnPropertyChanged(new MatlabIntegrationChangedEventArgs("Integration", matlabRootPath) { IntegrationAdded = true, PreferredAdded = true, PreferredRemoved = true });
        }

        /// <summary>
        /// A set known to the session manager can be integrated with a valid MATLAB from 7.5 on.
        /// </summary>
        public bool MatlabCanBeIntegrated(string installationSetRoot, string matlabRootPath)
        {
            // Both the set's root and the MATLAB folder are matched with SamePath, and the MATLAB
            // is read with isLocal true.
            return this.sessionManager.InstallationSets.Any(set => SamePath(set.RootDirectory, installationSetRoot))
                && MatlabQuery.Matches(InstallService.Create(matlabRootPath, true), MatlabPlatformFilter.IsValidAndCandidate);
        }

        /// <summary>
        /// ... and, at the moment, only where the MATLAB carries the hook.
        /// </summary>
        public bool MatlabCanCurrentlyBeIntegrated(string installationSetRoot, string matlabRootPath)
        {
            return this.MatlabCanBeIntegrated(installationSetRoot, matlabRootPath) && this.IsDsMatlabHookInstalled(matlabRootPath);
        }

        /// <summary>
        /// MATLAB from 7.5 on is supported, older ones not; Unknown where the folder holds no valid installation.
        /// </summary>
        public MatlabVersionSupport GetMatlabVersionSupport(InstallationSet installationSet, IInstallService installService)
        {
            // This overload checks pre-release before version. It then maps Supported to Official
            // and everything else to NotSupported, including Unknown from the second overload,
            // which reads the folder again by its full path.
            if (installService == null || !installService.VerifyMatlabInstallation())
            {
                return MatlabVersionSupport.Unknown;
            }

            if (installationSet.IsPreRelease)
            {
                return MatlabVersionSupport.PreRelease;
            }

            return this.GetMatlabVersionSupport(installationSet.RootDirectory, installService.MatlabRootFullPath) == MatlabVersionSupport.Supported ? MatlabVersionSupport.Official : MatlabVersionSupport.NotSupported;
        }

        public MatlabVersionSupport GetMatlabVersionSupport(string installationSetRoot, string matlabRootPath)
        {
            var installation = InstallService.Create(matlabRootPath, true);
            if (installation == null || !installation.VerifyMatlabInstallation())
            {
                return MatlabVersionSupport.Unknown;
            }

            // Only major.minor is compared. R2007b's "7.5" equals the minimum, so with >= it
            // counts as Supported.
            return MatlabQuery.Parse(installation.MatlabVersionShort) >= MatlabQuery.Parse(MinimalMatlabVersion) ? MatlabVersionSupport.Supported : MatlabVersionSupport.NotSupported;
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new MatlabIntegrationChangedEventArgs(propertyName, null));
        }

        protected virtual void OnPropertyChanged(MatlabIntegrationChangedEventArgs args)
        {
            this.PropertyChanged?.Invoke(this, args);
        }

        private static bool SamePath(string first, string second)
        {
            // Both "C:\MATLAB\R2023a\" and "c:/matlab/r2023a" become the same string, compared
            // ignoring case, and null equals empty. Relative parts such as ".." are not resolved.
            string Normalize(string path) => (path ?? string.Empty).Replace('\\', '/').TrimEnd('/');
            return string.Equals(Normalize(first), Normalize(second), StringComparison.OrdinalIgnoreCase);
        }

        private Integration Find(string installationSetRoot, string matlabRootPath)
        {
            // Gives the first matching entry, or null when there is none. IsIntegrated, the add
            // methods and ClearIntegratedAndSave all rely on that null.
            return this.integrations.FirstOrDefault(integration => SamePath(integration.InstallationSet, installationSetRoot) && SamePath(integration.Matlab, matlabRootPath));
        }

        private void Load()
        {
            try
            {
                if (File.Exists(SettingsFilePath))
                {
                    XElement root = XElement.Load(SettingsFilePath);
                    // A CustomInstallation element without Path adds a null entry.
                    this.customInstallations.AddRange(root.Elements("CustomInstallation").Select(element => (string)element.Attribute("Path")));
                    // A missing or false Preferred attribute reads as false.
                    this.integrations.AddRange(root.Elements("Integration").Select(element => new Integration
                    {
                        InstallationSet = (string)element.Attribute("InstallationSet"),
                        Matlab = (string)element.Attribute("Matlab"),
                        Preferred = (bool?)element.Attribute("Preferred") == true
                    }));
                }
            }
            catch (Exception exception)
            {
                // Errors are logged and swallowed, so the manager goes on with whatever was read.
                SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.Load));
            }
        }

        private void Save()
        {
            // Save has no catch, so a write error reaches the calling method after its in-memory
            // change has already been made.
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFilePath));
            new XElement("MatlabIntegration",
                this.customInstallations.Select(custom => new XElement("CustomInstallation", new XAttribute("Path", custom))),
                this.integrations.Select(integration => new XElement("Integration",
                    new XAttribute("InstallationSet", integration.InstallationSet),
                    new XAttribute("Matlab", integration.Matlab),
                    new XAttribute("Preferred", integration.Preferred)))).Save(SettingsFilePath);
        }

        /// <summary>
        /// A mutable class: Preferred is changed in place on the object held in the list, and Save
        /// picks the change up from there.
        /// </summary>
        private class Integration
        {
            public string InstallationSet { get; set; }

            public string Matlab { get; set; }

            public bool Preferred { get; set; }
        }
    }
}
