using System.Collections.Generic;

using torneTec.SessionManager;
using torneTec.SessionManagerGUI.LicenseInfoView;
using torneTec.SessionManagerGUI.UserMessages;
using torneTec.SessionManagerInterfaces;

namespace torneTec.SessionManagerGUI.LicenseLifeAccessor
{
    /// <summary>
    /// Lazy singleton that is not thread-safe. Initialize must run before Refresh or IsAvailable,
    /// which both depend on the session manager and the map.
    /// </summary>
    public class WibuLifeAccessor
    {
        private static WibuLifeAccessor theInstance = null;
        private ISessionManager sessionManager;

        Dictionary<string, IDongle> map = new Dictionary<string, IDongle>();

        private WibuLifeAccessor()
        {
        }


        public static WibuLifeAccessor Instance
        {
            get
            {
                if (theInstance == null)
                {
                    theInstance = new WibuLifeAccessor();
                }
                return theInstance;
            }
        }

        public void Initialize(ISessionManager manager)
        {
            this.sessionManager = manager;

            Refresh();
        }

        public void Refresh()
        {
            this.sessionManager.RefreshDongleInformation();
            // The map is rebuilt from scratch on each refresh, so dongles no longer reported
            // disappear.
            map.Clear();
            foreach (IDongle dongle in this.sessionManager.Dongles)
            {
                string indexString = dongle.LicenseIdentificationNumber.ToString();
                // Keyed by license identification number as text; the first dongle with a number
                // wins and later ones are only logged.
                if (!map.ContainsKey(indexString))
                {
                    map[indexString] = dongle;
                }
                else
                {
                    // Duplicate wibu key found.
                    // can happen for special legacy wibu keys. If two adapters are connected e.g. USB connected to device (logical no. 1) has always the index of the wibu key (here 7).
                    // Not the case for software based wibu executio keys. Normally there is no possibility to provide two software based execution keys on the same machine.
                    MessageHandler.Instance.WriteToLog(
                        string.Format("Found duplicate dongle with id: {0} - ignoring second: first: {1} second {2}",
                            indexString, map[indexString].SerialLow + map[indexString].SerialHigh,
                            dongle.SerialLow + dongle.SerialHigh), false);
                }
            }
        }

        public bool IsAvailable(RuntimeLicenseViewModel runtimeLicense, out string annotation)
        {
            bool returnValue = true;
            annotation = string.Empty;
            // Matches the license's dongle number string against the keys exactly, so the formats
            // must agree, for example "7" and not "07".
            if (!map.ContainsKey(runtimeLicense.License.DongleNumber))
            {
                annotation = "WIBU execution key not found or invalid.";
                returnValue = false;
            }

            return returnValue;
        }
    }
}
