using System;
using System.IO;
using torneTec.SetupGen.Helpers;
using torneTec.SetupGen.MasterSetup.Base.CmdLine;
using Tornetec.SetupGen.Logging;

namespace torneTec.SetupGen.MasterSetup.DataAccess
{
    /// <summary>
    /// What the machine must offer before the master setup starts.
    /// </summary>
    public static class PreConditions
    {
        /// <summary>
        /// The setup's data folder in the temp folder must be writable.
        /// </summary>
        public static bool CheckAllPreconditions()
        {
            try
            {
                string folder = Path.Combine(Path.GetTempPath(), "torneTecMasterSetup");
                Directory.CreateDirectory(folder);
                string probe = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".tmp");
                File.WriteAllText(probe, string.Empty);
                File.Delete(probe);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Logger.Instance.LogErrorMessage("The temp folder is not writable: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 0 no restart pending, 1 a restart, 2 a restart as admin, as a setup marked it; -1 when
        /// one is pending but the command line says to ignore it.
        /// </summary>
        public static int PendingRebootByDs()
        {
            int pending = RebootRequired.CheckIsPreviousRebootRequiredEx();
            return pending > 0 && MsCmdLineStates.Ignorependingreboot ? -1 : pending;
        }

        /// <summary>
        /// False while Windows still has files to rename at the next start.
        /// </summary>
        public static bool CanIgnorePermanentRebootEntry()
        {
            return !RebootRequired.FindPendingFileRenameOperationsKeyValue();
        }
    }
}
