/*
 * Reports whether a product code belongs to an installation set that is not active, using a
 * session manager created and initialized in the constructor. Each check overwrites LogMessage
 * with its result or error text.
 */
using System;

using torneTec.SetupGen.MasterSetup.Helper.Interfaces;
using torneTec.SessionManager;
using torneTec.SessionManagerInterfaces;

namespace torneTec.SetupGen.MasterSetup.SessionManagerAdapter
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets callers in another AppDomain use it through a proxy.
    /// </summary>
    public class InstallationSetConnector : MarshalByRefObject, IInstallationSetConnector
    {
        public string LogMessage { get; set; }

        private ISessionManager InstallationManager { get; set; }
        public InstallationSetConnector()
        {
            InstallationManager = new torneTec.SessionManager.InstallationSetServer();
            InstallationManager.Initialize();
        }

        public bool IsInActiveInstallationSet(Guid mainProductCode)
        {
            bool isInActivedeSet = false;
            try
            {
                foreach (IInstallationSet item in InstallationManager.InstallationSets)
                {
                    // A GUID string that cannot be parsed throws here, and the catch then ends the
                    // search.
                    Guid guidValue = new Guid(item.GUID);
                    if (guidValue.Equals(mainProductCode))
                    {
                        // Gives true only when the matching set is inactive; if nothing matches,
                        // the result stays false.
                        isInActivedeSet = !item.IsActive;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex.InnerException != null)
                    LogMessage = "Could not check active installation! Reason: " + ex.Message + ". Reason: " + ex.InnerException.Message;
                else
                    LogMessage = "Could not check active installation! Reason: " + ex.Message + ".";
                // An error returns false, the same result as an active or missing set.
                return false;
            }
            LogMessage = string.Format("Ok - Returning inactive = {0}", isInActivedeSet);
            return isInActivedeSet;
        }
    }
}
