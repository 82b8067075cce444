/*
 * One usage row from the borrowing server, built by GetFNLServerUsage from the accessor's
 * lmstat-based data. It records who holds which license, from which host, between which start and
 * end dates, and any error text. All values are fixed at construction.
 */
using System;

namespace torneTec.SessionManagerGUI.LicenseBorrowing
{
    internal class UserConfig
    {
        public UserConfig(string userName, string host, string licenseName, DateTime startDate, DateTime endDate, string flexError)
        {
            UserName = userName;
            Host = host;
            LicenseName = licenseName;
            StartDate = startDate;
            EndDate = endDate;
            FlexError = flexError;
        }

        public string UserName { get; private set; }
        public string Host { get; private set; }
        public string LicenseName { get; private set; }
        public DateTime StartDate { get; private set; }
        public DateTime EndDate { get; private set; }
        public string FlexError { get; private set; }

    }
}
