using System;

namespace torneTec.SessionManagerGUI.LicenseBorrowing
{
    /// <summary>
    /// A licence that this machine has borrowed from the borrowing server, and for when.
    /// </summary>
    internal class LocalLicBInfo
    {
        public LocalLicBInfo(string licenseName, DateTime startDate, DateTime endDate)
        {
            LicenseName = licenseName;
            StartDate = startDate;
            EndDate = endDate;
        }

        public string LicenseName { get; private set; }
        public DateTime StartDate { get; private set; }
        public DateTime EndDate { get; private set; }
    }
}
