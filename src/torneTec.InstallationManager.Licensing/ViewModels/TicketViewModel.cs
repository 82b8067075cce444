using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using torneTec.SessionManager;
using torneTec.SessionManager.Licensing;

namespace torneTec.InstallationManager.Licensing.ViewModels
{
   /// <summary>
   /// Equality compares the wrapped CmTicket, so two view models of the same ticket count as equal.
   /// </summary>
   public class TicketViewModel : INotifyPropertyChanged, IEqualityComparer<TicketViewModel>
   {
      CmTicket wrappedItem;

      CmTicketLicenseEntry licenseEntry;

      List<TargetContainerViewModel> supportedTargetContainers;
      TargetContainerViewModel targetContainer;

      bool isChecked;

      bool isSelected;

      public string ServerAddress { get; internal set; } = string.Empty;

      public string CustomInfo { get; internal set; } = string.Empty;

      internal TicketViewModel (CmTicket wrappedItem)
      {
         this.wrappedItem = wrappedItem;
         Initialize ();
      }

      /// <summary>
      /// Also called from Refresh. Exceptions are logged and not rethrown, so construction and
      /// Refresh continue even when reading the license entry fails.
      /// </summary>
      private void Initialize ()
      {
         try
         {
            licenseEntry = WrappedItem.MainLicense;
            // The first supported container is the default. A container whose CmActId is "2100"
            // replaces it, and if several match, the last one wins.
            if (SupportedTargetContainers.Count > 0)
            {
               targetContainer = SupportedTargetContainers[0];
               foreach (var supportedTargetContainer in SupportedTargetContainers)
               {
                  if (supportedTargetContainer.CmActId == "2100")
                  {
                     targetContainer = supportedTargetContainer;
                  }
               }
            }
         }
         catch (Exception ex)
         {
            SessionManagerLogging.WriteExceptionLogEntry (GetType (), true, ex, nameof (Initialize));
         }
      }

      public string Identification => wrappedItem.Identification;

      public string LicenseName
      {
         get { return licenseEntry.WrappedItem.GetName (); }
      }

      /// <summary>
      /// The order matters. A deleted ticket reports "Deleted" even if it is also activated. The
      /// explicit activated and deactivated flags come before the fallback on which transfer the
      /// ticket applies to.
      /// </summary>
      public string LicenseState
      {
         get
         {
            if (WrappedItem.IsDeleted ())
            {
               return "Deleted";
            }

            var isActivated = WrappedItem.IsActivated ();
            if (isActivated)
            {
               return "Activated";
            }

            var isDeactivated = WrappedItem.IsDeactivated ();
            if (isDeactivated)
            {
               return "Not activated";
            }

            // AppliesToActivation is also true for reactivation tickets, so those report "Not
            // activated" here.
            if (AppliesToActivation)
            {
               return "Not activated";
            }

            if (AppliesToUpdate)
            {
               return "Activated";
            }

            if (AppliesToDeactivation)
            {
               return "Activated";
            }

            // should not occur...
            return "n/a";
         }
      }

      /// <summary>
      /// Returns the text describing the ticket's capability that hast to be
      /// supported by a server.
      /// </summary>
      public string SupportedLicenseTransfer
      {
         get
         {
            // Reactivation is checked before activation because AppliesToActivation is also true
            // for reactivation. Swapping the two would never show "Reactivation".
            if (AppliesToReactivation)
            {
               return "Reactivation";
            }
            if (AppliesToActivation)
            {
               return "Activation";
            }
            if (AppliesToUpdate)
            {
               return "Update";
            }
            if (AppliesToDeactivation)
            {
               return "Deactivation";
            }
            return "None";
         }
      }

      /// <summary>
      /// True only for the ContainerLocked confirmation state.
      /// </summary>
      public bool HasUnconfirmedState => WrappedItem.GetConfirmationState () == torneTec.SessionManager.Licensing.ConfirmationState.ContainerLocked;

      public string ConfirmationState => WrappedItem.GetConfirmationState ().ToString ();

      public string RequiredWibuKeyId
      {
         get
         {
            // Scans every license of the ticket and returns the first required key id.
            // HasRequiredWibuKeyId looks only at the main license.
            foreach (var licenseEntry in wrappedItem.Licenses)
            {
               if (licenseEntry.ConstraintInformation.HasWibuKeyIdRequiredConstraint)
               {
                  return licenseEntry.ConstraintInformation.RequiredWibuKeyId;
               }
            }
            return string.Empty;
         }
      }

      public bool HasRequiredWibuKeyId => 
         wrappedItem.MainLicense?.ConstraintInformation?.HasWibuKeyIdRequiredConstraint ?? false;

      /// <summary>
      /// Gets or sets a (one-sided) target container that can be used to filter tickets from 
      /// a ticket file.
      /// </summary>
      /// <remarks>
      /// The data can be displayed in the GUI.
      /// </remarks>
      public TargetContainerViewModel TargetContainer
      {
         get { return targetContainer; }
         set
         {
            // TargetContainerTypeName derives from this value, so it is notified as well.
            targetContainer = value;
            OnPropertyChanged (nameof (TargetContainer));
            OnPropertyChanged (nameof (TargetContainerTypeName));
         }
      }
       
      /// <summary>
      /// Gets the type of target container.
      /// </summary>
      public string TargetContainerTypeName
      {
         get
         {
            if (TargetContainer != null)
            {
               return TargetContainer.Name;
            }

            return string.Empty;
         }
      }

      /// <summary>
      /// Names are joined with line breaks, and TrimEnd drops the final one. For example, "A" and
      /// "B" give "A" + NewLine + "B". With no containers the result is empty.
      /// </summary>
      public string SupportedTargetContainerTypeNames
      {
         get
         {
            string answer = string.Empty;
            foreach (var supportedTargetContainer in SupportedTargetContainers)
            {
               answer += supportedTargetContainer.Name;
               answer += Environment.NewLine;
            }
            answer = answer.TrimEnd ();
            return answer;
         }
      }

      /// <summary>
      /// Gets the supported target containers that are listed in the license entry.
      /// </summary>
      /// <remarks>
      /// This data is static.
      /// </remarks>
      public List<TargetContainerViewModel> SupportedTargetContainers 
      {
         get
         {
            // Built once on first access and then cached. Initialize and Refresh do not clear the
            // cache.
            if (supportedTargetContainers == null)
            {
               supportedTargetContainers = new List<TargetContainerViewModel> ();
               foreach (var supportedTargetContainer in licenseEntry.TargetContainers)
               {
                  supportedTargetContainers.Add (new TargetContainerViewModel (supportedTargetContainer));
               }
            }
            return supportedTargetContainers;
         }
      }

      /// <summary>
      /// Gets or sets a flag choosing the ticket for a certain operation.
      /// </summary>
      public bool IsChecked
      {
         get { return isChecked; }
         set
         {
            isChecked = value;
            OnPropertyChanged (nameof (IsChecked));
         }
      }

      /// <summary>
      /// Gets if the ticket is activated.
      /// </summary>
      /// <remarks>
      /// This data can be displayed in the GUI.
      /// </remarks>
      public bool IsActivated => wrappedItem.IsActivated ();

      /// <summary>
      /// Gets if the ticket applies to an activation.
      /// </summary>
      /// <remarks>
      /// This data can be displayed in the GUI.
      /// </remarks>
      public bool AppliesToActivation =>
         wrappedItem.AppliesToActivation () || wrappedItem.AppliesToReactivation ();

      /// <summary>
      /// Gets if the ticket applies to a reactivation.
      /// </summary>
      /// <remarks>
      /// This data can be displayed in the GUI.
      /// </remarks>
      public bool AppliesToReactivation => wrappedItem.AppliesToReactivation ();

      /// <summary>
      /// Gets if the ticket applies to a deactivation.
      /// </summary>
      /// <remarks>
      /// This data can be displayed in the GUI.
      /// </remarks>
      public bool AppliesToDeactivation => wrappedItem.AppliesToDeactivation ();

      /// <summary>
      /// Gets if the ticket applies to an update.
      /// </summary>
      /// <remarks>
      /// This data can be displayed in the GUI.
      /// </remarks>
      public bool AppliesToUpdate => wrappedItem.AppliesToUpdate ();

      /// <summary>
      /// Gets the serial number of ticket's last container.
      /// </summary>
      /// <remarks>
      /// This data can be displayed in the GUI.
      /// </remarks>
      public string CurrentContainer { get {
            // A null or empty serial is shown as "n/a". RecentContainer and
            // ContainerOfLatestTransfer do the same.
            string answer = wrappedItem.GetCurrentContainerSerial ();
            if (string.IsNullOrEmpty (answer))
            {
               answer = "n/a";
            }

            return answer;
         } }

      /// <summary>
      /// Gets the serial number of the recently returned container stored in the ticket.
      /// </summary>
      /// <remarks>
      /// This data can be displayed in the GUI.
      /// </remarks>
      public string RecentContainer
      {
         get
         {
            string answer = wrappedItem.GetRecentContainerSerial ();
            if (string.IsNullOrEmpty (answer))
            {
               answer = "n/a";
            }

            return answer;
         }
      }

      /// <summary>
      /// Gets the serial number of container related to the last activation / deactivation / update
      /// action.
      /// </summary>
      /// <remarks>
      /// This data can be displayed in the GUI.
      /// </remarks>
      public string ContainerOfLatestTransfer
      {
         get
         {
            string answer = wrappedItem.GetSerialForLatestTransfer ();
            if (string.IsNullOrEmpty (answer))
            {
               answer = "n/a";
            }

            return answer;
         }
      }

      /// <summary>
      /// True while the ticket still applies to an update, or while it is blocked.
      /// </summary>
      public bool IsUpdatePossiblyFailed => AppliesToUpdate || WrappedItem.IsBlocked;

      internal CmTicket WrappedItem => wrappedItem;

      public bool IsSelected
      {
         get
         {
            return isSelected;
         }

         set
         {
            isSelected = value;
            OnPropertyChanged (nameof (IsSelected));
         }
      }

      /// <summary>
      /// Gets the accessibility of the license.
      /// </summary>
      public string Accessibility
      {
         get
         {
            // A missing value gives "n/a", false gives "Floating network", and true gives
            // "Single-user".
            if (licenseEntry.IsLocalLicense.HasValue)
            {
               if (!licenseEntry.IsLocalLicense.Value)
               {
                  return "Floating network";
               }
               return "Single-user";
            }
            return "n/a";
         }
      }
      /// <summary>
      /// Gets the license quantity of the license.
      /// </summary>
      public string LicenseQuantity
      {
         get
         {
            if (licenseEntry.LicenseQuantity.HasValue)
            {
                  return licenseEntry.LicenseQuantity.Value.ToString ();
            }
            return "n/a";
         }
      }
      /// <summary>
      /// Gets the maintenance period for the license.
      /// </summary>
      public string MaintenancePeriodEnd
      {
         get
         {
            if (licenseEntry.MaintenanceEnd.HasValue)
            {
                  return licenseEntry.MaintenanceEnd.Value.ToShortDateString ();
            }
            return "n/a";
         }
      }
      /// <summary>
      /// Gets the product code of the license.
      /// </summary>
      public string ProductCode
      {
         get
         {
            if (licenseEntry.ProductCode.HasValue)
            {
                  return licenseEntry.ProductCode.Value.ToString ();
            }
            return "n/a";
         }
      }
      /// <summary>
      /// Gets the linger time of the license.
      /// </summary>
      public string LingerTime
      {
         get
         {
            if (licenseEntry.LingerTime.HasValue)
            {
                  return licenseEntry.LingerTime.Value.ToString ();
            }
            return "n/a";
         }
      }
      /// <summary>
      /// Gets the expiration date of the license.
      /// </summary>
      public string ExpirationDate
      {
         get
         {
            if (licenseEntry.ExpirationDate.HasValue)
            {
                  return licenseEntry.ExpirationDate.Value.ToShortDateString ();
            }
            return "n/a";
         }
      }
      /// <summary>
      /// Gets the usage period of the license.
      /// </summary>
      public string UsagePeriod
      {
         get
         {
            if (licenseEntry.UsagePeriod.HasValue)
            {
                  return licenseEntry.UsagePeriod.Value.ToString ();
            }
            return "n/a";
         }
      }
      /// <summary>
      /// Gets the component identifier of the license.
      /// </summary>
      public string Id
      {
         get
         {
            if (string.IsNullOrEmpty (licenseEntry.ComponentIdentifier))
            {
                  return "n/a";
            }
            return licenseEntry.ComponentIdentifier;
         }
      }

      public event PropertyChangedEventHandler PropertyChanged;

      protected virtual void OnPropertyChanged ([CallerMemberName] string propertyName = null)
      {
         PropertyChanged?.Invoke (this, new PropertyChangedEventArgs (propertyName));
      }

      /// <summary>
      /// Refreshed the underlying ticket context with the currently attached container.
      /// </summary>
      internal void Refresh ()
      {
         // The ticket is refreshed before Initialize so that the license entry and target
         // container are read from the refreshed data. The empty property name then makes every
         // binding read its value again.
         wrappedItem.Refresh ();
         Initialize ();

         OnPropertyChanged (string.Empty);
      }

      public bool Equals (TicketViewModel x, TicketViewModel y)
      {
         // Two nulls are equal, and a null and a non-null are not.
         var answer = x == null && y == null;
         if (x != null && y != null)
         {
            answer = x.WrappedItem.Equals (y.WrappedItem);
         }

         return answer;
      }

      public int GetHashCode (TicketViewModel obj)
      {
         // Uses the same CmTicket as Equals, so equal view models give equal hash codes.
         return obj.WrappedItem.GetHashCode ();
      }
   }
}
