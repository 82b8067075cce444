/*
 * Presents one borrowed license as display strings and flags, combining a source LicenseViewModel,
 * a CmBorrowedLicenseInfo and, from the second constructor, a CmLicenseEntry for the borrowed
 * copy. Name, Id and SourceBorrowCmContainer always come from the source license. For expiration,
 * transfer id and the borrow flags, the entry takes precedence over the info object. Text
 * properties fall back to "n/a" when neither object is set.
 */
using System;
using System.ComponentModel.Composition;
using torneTec.SessionManager.Licensing;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    public class BorrowedLicenseViewModel
    {
        /// <summary>
        /// Optional borrow record; when it is null, the properties that depend on it return "n/a"
        /// or false.
        /// </summary>
        private CmBorrowedLicenseInfo wrappedItem;
        private LicenseViewModel sourceLicense;
        /// <summary>
        /// Set only by the three-argument constructor. While it is non-null, it alone decides
        /// ExpirationTime, TransferId, IsReturned, IsBorrowed and BorrowState, without consulting
        /// wrappedItem.
        /// </summary>
        private CmLicenseEntry borrowedLicense;

        internal BorrowedLicenseViewModel(LicenseViewModel sourceLicense, CmBorrowedLicenseInfo wrappedItem)
        {
            this.wrappedItem = wrappedItem;
            this.sourceLicense = sourceLicense;
        }

        internal BorrowedLicenseViewModel(LicenseViewModel sourceLicense, CmBorrowedLicenseInfo wrappedItem, CmLicenseEntry borrowedLicense)
        {
            this.wrappedItem = wrappedItem;
            this.sourceLicense = sourceLicense;
            this.borrowedLicense = borrowedLicense;
        }

        #region Properties

        /// <summary>
        /// Read without a null check, so sourceLicense must be non-null for Name, Id and
        /// SourceBorrowCmContainer; BorrowResultMessage, by contrast, tolerates null.
        /// </summary>
        public string Name
        {
            get
            {
                return sourceLicense.Name;
            }
        }

        public string Id
        {
            get
            {
                return sourceLicense.Id;
            }
        }

        public string ExpirationTime
        {
            get
            {
                if (borrowedLicense != null)
                {
                    // Joins the current culture's short date and long time patterns with one
                    // space, so the text changes with the user's regional settings.
                    return borrowedLicense.BorrowExpirationTime.ToShortDateString() + " " + borrowedLicense.BorrowExpirationTime.ToLongTimeString();
                }
                else if (wrappedItem != null)
                {
                    return wrappedItem.ExpirationDateTime.ToShortDateString() + " " + wrappedItem.ExpirationDateTime.ToLongTimeString();
                }
                else
                {
                    return "n/a";
                }
            }
        }

        public string BorrowTime
        {
            get
            {
                if (wrappedItem != null)
                {
                    // Only the info object carries a borrow time; the entry is not consulted here.
                    return wrappedItem.BorrowDateTime.ToShortDateString() + " " + wrappedItem.BorrowDateTime.ToLongTimeString();
                }
                else
                {
                    return "n/a";
                }
            }
        }

        public string CmContainer
        {
            get
            {
                if (wrappedItem != null)
                {
                    return wrappedItem.ContainerSerial;
                }
                else
                {
                    return "n/a";
                }                
            }
        }

        public string SourceBorrowCmContainer
        {
            get
            {
                return this.sourceLicense.CmContainer;
            }
        }

        public string TransferId
        {
            get
            {
                if (borrowedLicense != null)
                {
                    return borrowedLicense.TransferId;
                }
                else if (wrappedItem != null)
                {
                    return wrappedItem.TransferId;
                }
                else
                {
                    return "n/a";
                }
            }
        }

        public string BorrowResultMessage
        {
            get
            {
                // Returns empty text when there is no source license, no result, or a result of
                // type None; any other result type shows its message.
                if (sourceLicense == null || sourceLicense.BorrowResult == null || sourceLicense.BorrowResult.Type == CallResultType.None)
                {
                    return string.Empty;
                }
                return sourceLicense.BorrowResult.Message;
            }
        }

        public bool IsReturned
        {
            get
            {
                if (borrowedLicense != null)
                {
                    return borrowedLicense.IsReturnedBorrowed;
                }
                else if (wrappedItem != null)
                {
                    return wrappedItem.IsReturned;
                }

                return false;
            }
        }

        public string BorrowState
        {
            get
            {
                // Starts as "Not Borrowed" and changes to "Borrowed" only on a true flag, so the
                // default stays when neither object is set or the deciding flag is false. The text
                // mirrors IsBorrowed.
                string returnValue = "Not Borrowed";
                if (borrowedLicense != null)
                {
                    if (borrowedLicense.IsReturnableBorrowed)
                    {
                        returnValue = "Borrowed";
                    }
                }
                else if (wrappedItem != null)
                {
                    if (wrappedItem.IsBorrowed)
                    {
                        returnValue = "Borrowed";
                    }
                }
                return returnValue;
            }
        }

        public bool IsBorrowed
        {
            get
            {
                if (borrowedLicense != null)
                {
                    return borrowedLicense.IsReturnableBorrowed;
                }
                else if (wrappedItem != null)
                {
                    return wrappedItem.IsBorrowed;
                }
                return false;
            }
        }

        #endregion Properties
    }
}
