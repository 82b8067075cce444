using System;

namespace torneTec.SessionManager.Licensing
{
    /// <summary>
    /// One borrow of a licence, as the transfer history of the borrow source (or of the target
    /// container) records it.
    /// </summary>
    internal class CmBorrowedLicenseInfo
    {
        private readonly CodeMeter.CmLtHistory wrappedItem;

        internal CmBorrowedLicenseInfo(CodeMeter.CmLtHistory historyEntry)
        {
            this.wrappedItem = historyEntry;
        }

        internal CodeMeter.CmLtHistory WrappedItem => this.wrappedItem;

        /// <summary>
        /// In the same hex form as CmLicenseEntry.TransferId, so the two can be compared.
        /// </summary>
        internal string TransferId => ExtensionMethods.ToHexString(this.wrappedItem.TransferId);

        /// <summary>
        /// The container that holds the borrowed licence, as "mask-serial".
        /// </summary>
        internal string ContainerSerial => this.wrappedItem.BoxMask.ToSerialNumber(this.wrappedItem.SerialNumber);

        internal DateTime BorrowDateTime => this.wrappedItem.TransferTime.GetDateTime().ToLocalTime();

        internal DateTime ExpirationDateTime => this.wrappedItem.ExpirationTime.GetDateTime().ToLocalTime();

        internal bool IsExpired => this.wrappedItem.Status == CodeMeter.CmLtHistory.HistoryStatus.CmLtHistoryExpired;

        /// <summary>The licence is still out on loan.</summary>
        internal bool IsBorrowed => this.wrappedItem.Status == CodeMeter.CmLtHistory.HistoryStatus.CmLtHistoryActive;

        /// <summary>The licence came back before it expired.</summary>
        internal bool IsReturned => !this.IsBorrowed && !this.IsExpired;
    }
}
