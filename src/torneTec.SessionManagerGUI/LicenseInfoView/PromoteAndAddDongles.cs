/*
 * Selectable row for one license ID; the ID is fixed at construction, and IsSelected is a plain
 * settable flag.
 */
using torneTec.SessionManagerInterfaces;

namespace torneTec.SessionManagerGUI.LicenseInfoView
{
    public class PromoteAndAddDongles
    {
        internal PromoteAndAddDongles(string licenseID)
        {
            LicenseID = licenseID;
        }

        public bool IsSelected { get; set; }
        public string LicenseID { get; private set; }
    }
}
