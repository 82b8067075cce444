/*
 * Presents one returned borrowed license for display, taking name and id from a LicenseViewModel
 * and the container serial from a CmBorrowedLicenseInfo. BorrowReturnState prefers the info object
 * and falls back to the license view model only when no info was given. That is the reverse of the
 * priority BorrowedLicenseViewModel uses.
 */
using System.ComponentModel.Composition;
using torneTec.SessionManager.Licensing;
using System;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    public class ReturnedBorrowedLicenseViewModel
    {
        private CmBorrowedLicenseInfo wrappedItem;
        private LicenseViewModel borrowedLicense;

        internal ReturnedBorrowedLicenseViewModel(LicenseViewModel borrowedLicense, CmBorrowedLicenseInfo wrappedItem)
        {
            this.wrappedItem = wrappedItem;
            this.borrowedLicense = borrowedLicense;
        }

        #region Properties

        public string Name
        {
            get
            {
                // There is no null check here, so borrowedLicense must be set for Name and Id,
                // though BorrowResultMessage and BorrowReturnState handle null.
                return borrowedLicense.Name;
            }
        }

        public string Id
        {
            get
            {
                return borrowedLicense.Id;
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

        public string BorrowResultMessage
        {
            get
            {
                if (borrowedLicense == null || borrowedLicense.BorrowResult == null || borrowedLicense.BorrowResult.Type == CallResultType.None)
                {
                    return string.Empty;
                }
                return borrowedLicense.BorrowResult.Message;
            }
        }

        public string BorrowReturnState
        {
            get
            {
                // With neither object set, the text stays "Not Returned". A non-null info object
                // decides alone, even when its IsReturned is false.
                string returnValue = "Not Returned";
                if (wrappedItem != null)
                {
                    if (wrappedItem.IsReturned)
                    {
                        returnValue = "Returned";
                    }
                }
                else if (borrowedLicense != null)
                {
                    if (borrowedLicense.IsReturnedBorrowed)
                    {
                        returnValue = "Returned";
                    }
                }
                return returnValue;
            }
        }

        #endregion Properties
    }
}
