using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Principal;
using torneTec.SessionManagerInterfaces;
using torneTec.SetupGen.Helpers;

namespace torneTec.SessionManager
{
    /// <summary>
    /// The conditions of this machine that the manager's actions need, read anew on each request:
    /// write access to the installation sets file and to the MATLAB integration settings, the
    /// user's admin rights, and a pending restart (the setups' reboot mark and the file renames
    /// that wait for the next start, in the registry).
    /// </summary>
    public class PreconditionRequest
    {
        private static readonly PreconditionRequest instance = new PreconditionRequest();

        public static PreconditionRequest Instance => instance;

        private readonly ObservableCollection<RestrictionItem> restrictions = new ObservableCollection<RestrictionItem>();

        private ISessionManager sessionManager;

        /// <summary>
        /// Points the request at the session manager whose sets it checks, and refreshes it when asked.
        /// </summary>
        public static PreconditionRequest CreateInstance(ISessionManager sessionManager, bool refresh)
        {
            instance.sessionManager = sessionManager;
            if (refresh)
            {
                instance.Refresh();
            }

            return instance;
        }

        /// <summary>
        /// Gets what the manager cannot do on this machine, found by the last <see cref="Refresh"/>.
        /// </summary>
        public ObservableCollection<RestrictionItem> Restrictions => this.restrictions;

        public bool HasRestrictions => this.restrictions.Count > 0;

        /// <summary>
        /// Gets a value indicating whether the root folders of all installation sets can be written.
        /// </summary>
        public bool HasCurrentInstallationWriteAccess => this.Sets.All(set => CanWriteInto(set.RootDirectory));

        public bool CanModifyRuntimeLicenseFiles => this.LicenseFiles(".lic").All(CanWriteInto);

        public bool CanModifyNetworkLicenseConfigFiles => this.LicenseFiles(".dat").All(CanWriteInto);

        /// <summary>
        /// Gets a value indicating whether a set or one of its products works with MATLAB.
        /// </summary>
        public bool IsTornetecMatlabIntegrationRequired => this.Sets.OfType<InstallationSet>().Any(set => set.DependsOnMatlab()) || this.Sets.SelectMany(set => set.Products).Any(product => product.DependsOnMatlab);

        /// <summary>
        /// Gets a value indicating whether the MATLAB integration has been set up (its settings file exists).
        /// </summary>
        public bool IsTornetecMatlabIntegrationInstalled => File.Exists(Common.Matlab.MatlabIntegrationManager.SettingsFilePath);

        /// <summary>
        /// Finds the restrictions anew: no write access to the installation sets file, to the sets or to their licence
        /// files, a pending reboot.
        /// </summary>
        public void Refresh()
        {
            this.restrictions.Clear();
            if (!this.HasGeneralWriteAccessRight)
            {
                this.restrictions.Add(new RestrictionItem("Installation sets cannot be changed.", "No write access to '" + InstallationSetServer.InstallationSetsFilePath + "'.", "Start the Installation Manager as administrator."));
            }

            if (!this.HasCurrentInstallationWriteAccess)
            {
                this.restrictions.Add(new RestrictionItem("Installation sets cannot be restored.", "No write access to the installation sets' folders.", "Start the Installation Manager as administrator."));
            }

            if (!this.CanModifyRuntimeLicenseFiles || !this.CanModifyNetworkLicenseConfigFiles)
            {
                this.restrictions.Add(new RestrictionItem("License files cannot be changed.", "No write access to the license files.", "Start the Installation Manager as administrator."));
            }

            if (this.IsSystemRebootRequired)
            {
                this.restrictions.Add(new RestrictionItem("Installation sets cannot be changed.", "A reboot of the computer is pending.", "Reboot the computer."));
            }
        }

        private IEnumerable<IInstallationSet> Sets => this.sessionManager?.InstallationSets ?? Enumerable.Empty<IInstallationSet>();

        private IEnumerable<string> LicenseFiles(string extension)
        {
            return this.Sets.SelectMany(set => set.LicenseFilePaths).Where(path => string.Equals(Path.GetExtension(path), extension, StringComparison.OrdinalIgnoreCase)).Select(Path.GetDirectoryName);
        }

        public bool HasGeneralWriteAccessRight => CanWriteInto(Path.GetDirectoryName(InstallationSetServer.InstallationSetsFilePath));

        public bool HasCurrentMatlabIntegrationWriteAccess => CanWriteInto(Path.GetDirectoryName(Common.Matlab.MatlabIntegrationManager.SettingsFilePath));

        public bool HasCurrentMatlabHookWriteAccess => this.HasCurrentMatlabIntegrationWriteAccess;

        public bool HasUserAdminRights
        {
            get
            {
                using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                {
                    return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
                }
            }
        }

        public bool IsSystemRebootRequired => RebootRequired.CheckIsPreviousRebootRequired() || RebootRequired.FindPendingFileRenameOperationsKeyValue();

        /// <summary>
        /// Gets whether the MATLAB integration settings, where they exist, can be read.
        /// </summary>
        public bool IsMatlabIntegrationWorkingProperly
        {
            get
            {
                try
                {
                    string path = Common.Matlab.MatlabIntegrationManager.SettingsFilePath;
                    return !File.Exists(path) || System.Xml.Linq.XElement.Load(path) != null;
                }
                catch (Exception exception)
                {
                    SessionManagerLogging.WriteExceptionLogEntry(this.GetType(), true, exception, nameof(this.IsMatlabIntegrationWorkingProperly));
                    return false;
                }
            }
        }

        /// <summary>
        /// A folder that does not exist yet counts as writable when its nearest existing parent is.
        /// </summary>
        private static bool CanWriteInto(string directory)
        {
            while (!Directory.Exists(directory))
            {
                directory = Path.GetDirectoryName(directory);
                if (string.IsNullOrEmpty(directory))
                {
                    return false;
                }
            }

            try
            {
                string probe = Path.Combine(directory, "~" + Guid.NewGuid().ToString("N") + ".tmp");
                File.WriteAllText(probe, string.Empty);
                File.Delete(probe);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
