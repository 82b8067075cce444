using System;
using System.IO;
using System.Security.Principal;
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
