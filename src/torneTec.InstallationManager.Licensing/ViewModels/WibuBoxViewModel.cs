/*
 * Wraps a WibuBox for display and selection in the GUI. Missing data becomes display text such as
 * "n/a", and the view model derives whether the box can be deactivated or migrated. IsSelected is
 * the only state of its own and raises PropertyChanged when set; every other property reads the
 * wrapped box on each access. Only Serial, LicenseIdAsString and LicenseId check for a null box.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using torneTec.InstallationManager.Licensing.Properties;
using torneTec.SessionManager.Licensing;
using WibuBox = torneTec.SessionManager.Licensing.WibuBox;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
   public class WibuBoxViewModel : INotifyPropertyChanged
   {
      /// <summary>
      /// Set only in the constructor; it may be null, which Serial, LicenseIdAsString and LicenseId
      /// map to fallback values.
      /// </summary>
      readonly WibuBox wrappedItem;

      bool isSelected;

      internal WibuBoxViewModel (WibuBox wrappedItem)
      {
         this.wrappedItem = wrappedItem;
      }

      /// <summary>
      /// Gets the serial number of the Wibu Box.
      /// </summary>
      /// <remarks>
      /// This data can be displayed in the GUI.
      /// </remarks>
      public string Serial => 
         wrappedItem is not null ? wrappedItem.SerialNumber : "n/a";

      /// <summary>
      /// Gets the license identifier of the Wibu Box.
      /// </summary>
      /// <remarks>
      /// This data can be displayed in the GUI.
      /// </remarks>
      public string LicenseIdAsString => 
         wrappedItem is not null && wrappedItem.LicenseIdDefined
         ? wrappedItem.GetLicenseIdAsString ()
         : "n/a";

      /// <summary>
      /// Gives 0 when no box is wrapped; otherwise the box's value is returned even when
      /// LicenseIdDefined is false.
      /// </summary>
      public int LicenseId => wrappedItem is not null ? wrappedItem.LicenseId : 0;
      public bool IsSelected {
         get {
            return isSelected;
         }
         set
         {
            isSelected = value;
            // Raised on every set, even when the value is unchanged.
            OnPropertyChanged (nameof (IsSelected));
         }
      }

      internal WibuBox WrappedItem => wrappedItem;

      public string InfoWibuBoxDeactivation
      {
         get
         {
            if (!CanBeDeactivated)
            {
               // The message depends on LicenseIdDefined: a box with a license id gets
               // WibuBoxCanNotBeDisabled, a box without one gets WibuBoxIsAlreadyDisabled.
               return wrappedItem.LicenseIdDefined ? torneTec.InstallationManager.Licensing.Properties.Resources.WibuBoxViewModel_WibuBoxCanNotBeDisabled : torneTec.InstallationManager.Licensing.Properties.Resources.WibuBoxViewModel_WibuBoxIsAlreadyDisabled;
            }
            return string.Empty;
         }
      }

      public bool CanBeDeactivated
      {
         // An unknown (null) deactivation capability counts as false.
         get { return wrappedItem.CanBeDeactivated ?? false; }
      }

      public string InfoWibuBoxToUfcMigration
      {
         get
         {
            if (!CanBeDeactivated)
            {
               // Same test and same texts as InfoWibuBoxDeactivation.
               return wrappedItem.LicenseIdDefined ? torneTec.InstallationManager.Licensing.Properties.Resources.WibuBoxViewModel_WibuBoxCanNotBeDisabled : torneTec.InstallationManager.Licensing.Properties.Resources.WibuBoxViewModel_WibuBoxIsAlreadyDisabled;
            }
            return string.Empty;
         }
      }

      public bool SupportsWibuBoxToUfcMigration
      {
         // True for a box without a license id, or one that can be deactivated; for example
         // LicenseIdDefined true with CanBeDeactivated null gives false.
         get { return !WrappedItem.LicenseIdDefined || CanBeDeactivated; }
      }

      public event PropertyChangedEventHandler PropertyChanged;

      protected virtual void OnPropertyChanged ([CallerMemberName] string propertyName = null)
      {
         PropertyChanged?.Invoke (this, new PropertyChangedEventArgs (propertyName));
      }
   }
}
