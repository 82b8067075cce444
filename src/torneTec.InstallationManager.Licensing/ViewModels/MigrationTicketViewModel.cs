/*
 * Wraps a CmTicket so it can be shown as a selectable row: the ticket's identification and main
 * license name are passed through read-only, and a selection flag raises PropertyChanged when set
 * so bound views refresh. Code inside the assembly gets the ticket back through WrappedItem.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using torneTec.SessionManager.Licensing;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
    public class MigrationTicketViewModel : INotifyPropertyChanged
    {
        private CmTicket wrappedItem;
        private Boolean isSelected;
        internal MigrationTicketViewModel(CmTicket wrappedItem)
        {
            this.wrappedItem = wrappedItem;
        }

        public string Identification
        {
            get
            {
                return wrappedItem.Identification;
            }
        }

        public string LicenseName
        {
            get
            {
                // Read from the ticket on every get, with no change notification.
                return wrappedItem.MainLicense.Name;
            }
        }

        public Boolean IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                isSelected = value;
                // CallerMemberName fills in "IsSelected" as the property name; the event fires
                // even when the value is unchanged.
                OnPropertyChanged();
            }
        }

        internal CmTicket WrappedItem
        {
            get
            {
                return wrappedItem;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The null-conditional call skips raising when nothing has subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        } 
    }
}
