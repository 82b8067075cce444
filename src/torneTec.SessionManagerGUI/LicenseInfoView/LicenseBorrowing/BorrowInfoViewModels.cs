using System;
using System.Collections.ObjectModel;
using System.Linq;
using torneTec.SessionManagerGUI.LicenseBorrowing;

namespace torneTec.SessionManagerGUI.LicenseInfoView.LicenseBorrowing
{
    /// <summary>
    /// A row of the borrowing server's usage: who holds which licence on which host, until when.
    /// </summary>
    public class FNLServerUsageInfoViewModel
    {
        /// <summary>
        /// Bound to the view; its change events fire on every Clear and Add, so only RefreshTable
        /// and ClearTable touch it, while PrepareRefreshTable fills the array instead.
        /// </summary>
        private static readonly ObservableCollection<FNLServerUsageInfoViewModel> table = new ObservableCollection<FNLServerUsageInfoViewModel>();
        /// <summary>
        /// Always replaced as a whole and never changed in place, so RefreshTable copies either the
        /// old rows or the new ones, never a mix.
        /// </summary>
        private static FNLServerUsageInfoViewModel[] prepared = new FNLServerUsageInfoViewModel[0];

        public static ObservableCollection<FNLServerUsageInfoViewModel> Table => table;

        public string LicenseName { get; private set; }
        public string HostName { get; private set; }
        public string UserName { get; private set; }
        public DateTime ExpirationDate { get; private set; }

        /// <summary>
        /// Asks the borrowing server for its usage (off the UI thread); RefreshTable then shows it.
        /// </summary>
        internal static bool PrepareRefreshTable()
        {
            if (!LicenseBorrowingServer.Instance.IsValid)
            {
                // The previous rows stay in the array, so a following RefreshTable shows the last
                // usage again.
                return false;
            }
            prepared = LicenseBorrowingServer.Instance.GetFNLServerUsage()
                .Select(user => new FNLServerUsageInfoViewModel { LicenseName = user.LicenseName, HostName = user.Host, UserName = user.UserName, ExpirationDate = user.EndDate })
                .ToArray();
            return true;
        }

        internal static bool RefreshTable()
        {
            table.Clear();
            foreach (FNLServerUsageInfoViewModel row in prepared)
            {
                table.Add(row);
            }
            return true;
        }

        internal static void ClearTable()
        {
            // Emptied along with the table, so a RefreshTable without a new prepare shows nothing.
            prepared = new FNLServerUsageInfoViewModel[0];
            table.Clear();
        }
    }

    /// <summary>
    /// A licence that this computer has borrowed, and until when.
    /// </summary>
    public class LocalBorrowInfoViewModel
    {
        private static readonly ObservableCollection<LocalBorrowInfoViewModel> table = new ObservableCollection<LocalBorrowInfoViewModel>();

        public static ObservableCollection<LocalBorrowInfoViewModel> Table => table;

        public string LicenseName { get; private set; }
        public DateTime ExpirationDate { get; private set; }

        internal static bool RefreshTable()
        {
            // Cleared before the validity check: an invalid server leaves the table empty and
            // returns false.
            table.Clear();
            if (!LicenseBorrowingServer.Instance.IsValid)
            {
                return false;
            }
            foreach (LocalLicBInfo info in LicenseBorrowingServer.Instance.GetLocalBorrowingInfo())
            {
                table.Add(new LocalBorrowInfoViewModel { LicenseName = info.LicenseName, ExpirationDate = info.EndDate });
            }
            return true;
        }
    }
}
