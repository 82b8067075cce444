/*
 * Extension helpers for CodeMeter containers, license tickets and their gateway JSON results, plus
 * text, Base64 and CSV utilities. Most ticket questions are answered on the wrapped
 * JsonGetTicketInformationResult. GetLatestTransferredItem picks the license whose first transfer
 * entry has the newest date, and the activation, deactivation, reactivation and update checks are
 * built on that choice and on the "D#" delete-item marker. The confirmation state comes from the
 * transfer's status text. The CmTicket and List<CmTicket> overloads delegate to the result-level
 * checks. CSV export serializes a report to XML and flattens selected attributes into rows, and
 * CSV import reads the identification column back.
 */
namespace torneTec.SessionManager.Licensing {

  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.IO;
  using System.Linq;
  using System.Text;
  using System.Text.RegularExpressions;
  using System.Xml;
  using torneTec;
  using torneTec.SessionManager.Licensing;
  using torneTec.SessionManager.Licensing.Gateway;
  using torneTec.SessionManager.Licensing.Report;
  using torneTec.SessionManager.Licensing.Report.Licenses;
  using torneTec.SessionManager.Licensing.Report.Tickets;
  using JsonGetTicketInformationResult = torneTec.SessionManager.Licensing.Gateway.JsonGetTicketInformation.JsonGetTicketInformationResult;
  using JsonTicketLicense = torneTec.SessionManager.Licensing.Gateway.JsonGetTicketInformation.JsonGetTicketInformationResult.JsonTicketLicense;

  internal static class ExtensionMethods {
    /// <summary>
    /// Formats the license id as decimal followed by hex, e.g. 1234 gives "1234 (0x4D2)". Any
    /// exception while reading or formatting is logged and an empty string is returned instead.
    /// </summary>
    internal static string GetLicenseIdAsString(this WibuBox wibuBox) {
      try {
        string hexRepresentation = wibuBox.LicenseId.ToString("X");
        return wibuBox.LicenseId + " (0x" + hexRepresentation + ")";
      } catch (Exception ex) {
        SessionManagerLogging.WriteExceptionLogEntry(wibuBox.GetType(), true, "Property will return an empty string.", ex, nameof(GetLicenseIdAsString));
      }
      return string.Empty;
    }

    internal static bool HasUfcWibuKeyId(this CmContainer container) {
      return container.UfcWibuKeyIdItem != null;
    }

    /// <summary>
    /// Same decimal-plus-hex format as GetLicenseIdAsString, but only when HasWibuKeyId is true;
    /// otherwise, or after a logged exception, the result is an empty string.
    /// </summary>
    internal static string GetWibuKeyIdAsString(this CmContainer container) {
      try {
        if (container.HasWibuKeyId) {
          uint value = container.WibuKeyId;
          string hexRepresentation = value.ToString("X");
          return value + " (0x" + hexRepresentation + ")";
        }
      } catch (Exception ex) {
        SessionManagerLogging.WriteExceptionLogEntry(typeof(ExtensionMethods), true, "Property will return an empty string.", ex, nameof(GetWibuKeyIdAsString));
      }
      return string.Empty;
    }

    /// <summary>
    /// True only when a pre-UFC item exists and has no usage period. Exactly one of this and
    /// HasPreUfcWibuKeyIdWithUsagePeriod is true when the item exists, and both are false when it
    /// is null or reading it throws.
    /// </summary>
    internal static bool HasPreUfcWibuKeyIdWithoutUsagePeriod(this CmContainer container) {
      bool result = false;
      try {
        if (container.PreUfcWibuKeyIdItem != null && !container.PreUfcWibuKeyIdItem.UsagePeriodDefined) {
          result = true;
        }
      } catch (Exception ex) {
        SessionManagerLogging.WriteExceptionLogEntry(typeof(ExtensionMethods), true, ex, nameof(HasPreUfcWibuKeyIdWithoutUsagePeriod));
      }
      return result;
    }

    internal static bool HasPreUfcWibuKeyIdWithUsagePeriod(this CmContainer container) {
      bool result = false;
      try {
        if (container.PreUfcWibuKeyIdItem != null && container.PreUfcWibuKeyIdItem.UsagePeriodDefined) {
          result = true;
        }
      } catch (Exception ex) {
        SessionManagerLogging.WriteExceptionLogEntry(typeof(ExtensionMethods), true, ex, nameof(HasPreUfcWibuKeyIdWithUsagePeriod));
      }
      return result;
    }

    /// <summary>
    /// Builds "BoxMask-SerialNumber" through ToSerialNumber. IsContained compares containers by the
    /// same two fields.
    /// </summary>
    internal static string SerialNumber(this CmContainerInfo value) {
      return ToSerialNumber(value.BoxMask, value.SerialNumber);
    }

    /// <summary>
    /// Minor version is padded to two digits, so major 6 and minor 5 give "6.05".
    /// </summary>
    internal static string Version(this CmContainerInfo value) {
      return value.MajorVersion.ToString(CultureInfo.InvariantCulture) + "." + value.MinorVersion.ToString("D2", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Invariant culture keeps the digits free of group separators, e.g. mask 3 and serial 1234567
    /// give "3-1234567".
    /// </summary>
    internal static string ToSerialNumber(this ushort value, uint serial) {
      return value.ToString(CultureInfo.InvariantCulture) + "-" + serial.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Unlike the reactivation, deactivation and update checks below, this overload does not test
    /// IsBlocked itself; only the result's TempBlocked flag is tested downstream.
    /// </summary>
    internal static bool AppliesToActivation(this CmTicket value, bool checkConfirmationState = true) {
      return AppliesToActivation(value.WrappedItem.Result, checkConfirmationState);
    }

    /// <summary>
    /// A ticket applies to a given container only when it is activatable in general and the
    /// container's ActId is among the target CmActIds of its main license. Those ids come only from
    /// licensing-system entries with the configured firm code.
    /// </summary>
    internal static bool AppliesToActivationOnContainer(this CmTicket value, CmContainer container, bool checkConfirmationState) {
      if (AppliesToActivation(value, checkConfirmationState)) {
        JsonTicketLicense license = value.GetMainLicense();
        if (license != null && CanBeActivated(license, checkConfirmationState)) {
          return license.GetTargetCmActIds().Contains(container.ActId);
        }
      }
      return false;
    }

    internal static bool AppliesToReactivation(this CmTicket value, bool checkConfirmationState = true) {
      return !value.IsBlocked && AppliesToReactivation(value.WrappedItem.Result, checkConfirmationState);
    }

    internal static bool AppliesToDeactivation(this CmTicket value, bool checkConfirmationState = true) {
      return !value.IsBlocked && AppliesToDeactivation(value.WrappedItem.Result, checkConfirmationState);
    }

    /// <summary>
    /// Requires the ticket to be deactivatable and its latest activation to have been made on this
    /// container, matched by serial number. A ticket with no current activation never matches.
    /// </summary>
    internal static bool AppliesToDeactivationOnContainer(this CmTicket value, CmContainer container, bool checkConfirmationState) {
      if (AppliesToDeactivation(value, checkConfirmationState)) {
        JsonTicketLicense.JsonActivation activation = value.GetLatestActivation();
        if (activation != null) {
          if (container.SerialNumber == activation.CmBoxSerial) {
            return true;
          }
        }
      }
      return false;
    }

    internal static bool AppliesToUpdate(this CmTicket value, bool checkConfirmationState = true) {
      return !value.IsBlocked && AppliesToUpdate(value.WrappedItem.Result, checkConfirmationState);
    }

    /// <summary>
    /// Same container match as AppliesToDeactivationOnContainer, but gated on the update check
    /// instead of the deactivation check.
    /// </summary>
    internal static bool AppliesToUpdateOnContainer(this CmTicket value, CmContainer container, bool checkConfirmationState) {
      if (AppliesToUpdate(value, checkConfirmationState)) {
        JsonTicketLicense.JsonActivation activation = value.GetLatestActivation();
        if (activation != null) {
          if (container.SerialNumber == activation.CmBoxSerial) {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Every license entry must support the configured firm code. A ticket with no license entries
    /// passes.
    /// </summary>
    internal static bool AppliesToSupportedFirmCode(this CmTicket value) {
      foreach (JsonTicketLicense license in value.WrappedItem.Result.TicketLicense) {
        if (!license.SupportsFirmCode()) {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Like the overload above, but checks a caller-supplied firm code; a license with no
    /// licensing-system entries fails.
    /// </summary>
    internal static bool AppliesToSupportedFirmCode(this CmTicket value, uint desiredFirmCode) {
      foreach (JsonTicketLicense license in value.WrappedItem.Result.TicketLicense) {
        if (!license.SupportsFirmCode(desiredFirmCode)) {
          return false;
        }
      }
      return true;
    }

    internal static bool IsActivated(this CmTicket value) {
      return value.GetLatestActivation() != null;
    }

    internal static bool IsDeactivated(this CmTicket value) {
      return value.GetLastDeactivation() != null;
    }

    /// <summary>
    /// Counts as deleted only when the main license entry is a "D#" delete item and that entry is
    /// already activated. An activatable but not yet activated delete item does not count.
    /// </summary>
    internal static bool IsDeleted(this CmTicket value) {
      CmTicketLicenseEntry licenseItem = value.MainLicense;
      if (licenseItem != null) {
        if (licenseItem.WrappedItem.IsDeleteItem()) {
          if (licenseItem.IsActivated) {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>Returns a JsonTicketLicense or null</summary>
    internal static JsonTicketLicense GetMainLicense(this CmTicket value) {
      return value.WrappedItem.Result.GetMainLicense();
    }

    /// <summary>Returns a JsonTicketLicense.JsonActivation or null</summary>
    internal static JsonTicketLicense.JsonActivation GetLatestActivation(this CmTicket value) {
      return value.WrappedItem.Result.GetLatestActivation();
    }

    /// <summary>Returns a JsonTicketLicense.JsonActivation or null</summary>
    internal static JsonTicketLicense.JsonActivation GetLastDeactivation(this CmTicket value) {
      return value.WrappedItem.Result.GetLatestDeactivation();
    }

    /// <summary>Returns a JsonTicketLicense.JsonActivation or null</summary>
    internal static JsonTicketLicense.JsonActivation GetLatestLicenseTransfer(this CmTicket value) {
      return value.WrappedItem.Result.GetLatestLicenseTransfer();
    }

    /// <summary>Returns the CmContainerSerial of the transferred license</summary>
    internal static string GetCurrentContainerSerial(this CmTicket value) {
      // Serial of the container holding the current activation; an empty string when the latest
      // transfer is not an activation.
      JsonTicketLicense.JsonActivation lastTransfer = value.GetLatestActivation();
      if (lastTransfer != null) {
        return lastTransfer.CmBoxSerial;
      }
      return string.Empty;
    }

    /// <summary>Returns the CmContainerSerial of the transferred license</summary>
    internal static string GetRecentContainerSerial(this CmTicket value) {
      // Uses the latest deactivation, so this is the container the license was last returned from,
      // or an empty string.
      JsonTicketLicense.JsonActivation lastTransfer = value.GetLastDeactivation();
      if (lastTransfer != null) {
        return lastTransfer.CmBoxSerial;
      }
      return string.Empty;
    }

    /// <summary>Returns the CmContainerSerial of the transferred license</summary>
    internal static string GetSerialForLatestTransfer(this CmTicket value) {
      // Unlike the two methods above, any kind of latest transfer counts here.
      JsonTicketLicense.JsonActivation lastTransfer = value.GetLatestLicenseTransfer();
      if (lastTransfer != null) {
        return lastTransfer.CmBoxSerial;
      }
      return string.Empty;
    }

    internal static List<int> GetTicketLicenseIdsForActivation(this CmTicket value) {
      return value.WrappedItem.Result.GetTicketLicenseIdsForActivation();
    }

    internal static List<int> GetTicketLicenseIdsForReactivation(this CmTicket value) {
      return value.WrappedItem.Result.GetTicketLicenseIdsForReactivation();
    }

    internal static List<int> GetTicketLicenseIds(this CmTicket value) {
      return value.WrappedItem.Result.GetTicketLicenseIds();
    }

    internal static List<int> GetTicketLicenseIdsForDeactivation(this CmTicket value) {
      return value.WrappedItem.Result.GetTicketLicenseIdsForDeactivation();
    }

    /// <summary>
    /// Scans from the last entry down and stops at the first non-delete license with ReturnAllowed
    /// set. Delete items never make a return allowed.
    /// </summary>
    internal static bool ReturnAllowed(this CmTicket value) {
      int licenseItemCount = value.WrappedItem.Result.TicketLicenseCount;
      for (int i = licenseItemCount - 1; i >= 0; --i) {
        JsonTicketLicense license = value.WrappedItem.Result.TicketLicense[i];
        if (license != null && license.ReturnAllowed) {
          if (!license.IsDeleteItem()) {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Based on the latest transfer of any kind; a ticket with no transfer reports None.
    /// </summary>
    internal static ConfirmationState GetConfirmationState(this CmTicket value) {
      JsonTicketLicense.JsonActivation lastActivation = value.WrappedItem.Result.GetLatestLicenseTransfer();
      if (lastActivation != null) {
        return lastActivation.GetConfirmationState();
      }
      return ConfirmationState.None;
    }

    /// <summary>
    /// Activation is ruled out when the ticket is temporarily blocked or already qualifies for
    /// update or reactivation, so the three operations do not overlap. The main license must then
    /// be activatable, counting an unconfirmed activation only when checkConfirmationState is set,
    /// and its ActivationCountCurrent must be at most 1. A higher count is handled as reactivation
    /// instead.
    /// </summary>
    internal static bool AppliesToActivation(this JsonGetTicketInformationResult value, bool checkConfirmationState) {
      if (value.TempBlocked) {
        return false;
      }
      if (value.AppliesToUpdate(checkConfirmationState)) {
        return false;
      }
      if (value.AppliesToReactivation(checkConfirmationState)) {
        return false;
      }
      JsonTicketLicense license = value.GetMainLicense();
      if (license != null) {
        if (CanBeActivated(license, checkConfirmationState)) {
          if (license.ActivationCountCurrent <= 1) {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// The license under test is the non-delete item whose latest transfer is an activation. Its
    /// CanBeActivated flag alone is enough. Otherwise, with checkConfirmationState, it needs an
    /// unconfirmed activation and an ActivationCountCurrent above 1.
    /// </summary>
    internal static bool AppliesToReactivation(this JsonGetTicketInformationResult value, bool checkConfirmationState) {
      if (value.TempBlocked) {
        return false;
      }
      JsonTicketLicense license = value.GetLatestActivatedLicense();
      if (license != null) {
        if (license.CanBeActivated) {
          return true;
        }
        if (checkConfirmationState) {
          return CanBeActivated(license, checkConfirmationState) && license.ActivationCountCurrent>1;
        }
      }
      return false;
    }

    /// <summary>
    /// After ruling out block, update and reactivation: if a license is currently activated, its
    /// deactivation is judged with checkConfirmationState forced to false, so an existing
    /// unconfirmed return does not count. If nothing is activated, an unconfirmed latest return
    /// still counts, but only when checkConfirmationState is set.
    /// </summary>
    internal static bool AppliesToDeactivation(this JsonGetTicketInformationResult value, bool checkConfirmationState) {
      if (value.TempBlocked) {
        return false;
      }
      if (value.AppliesToUpdate(checkConfirmationState)) {
        return false;
      }
      if (value.AppliesToReactivation(checkConfirmationState)) {
        return false;
      }
      JsonTicketLicense license = value.GetLatestActivatedLicense();
      if (license != null) {
        return license.CanBeDeactivated(false);
      }
      if (checkConfirmationState) {
        JsonTicketLicense.JsonActivation deactivation = value.GetLatestDeactivation();
        return deactivation != null && deactivation.IsUnconfirmed();
      }
      return false;
    }

    /// <summary>
    /// An update needs at least one activatable delete item, no pending reactivation, and a
    /// non-delete license whose activation is confirmed.
    /// </summary>
    internal static bool AppliesToUpdate(this JsonGetTicketInformationResult value, bool checkConfirmationState) {
      if (value.TempBlocked) {
        return false;
      }
      if (value.HasDeleteItems(checkConfirmationState) == false) {
        return false;
      }
      if (value.AppliesToReactivation(checkConfirmationState)) {
        return false;
      }
      return value.HasActivatedLicense();
    }

    /// <summary>Returns a JsonTicketLicense.JsonActivation or null</summary>
    internal static JsonTicketLicense.JsonActivation GetLatestActivation(this JsonGetTicketInformationResult value) {
      // The result is the first Activation entry of the latest activated license, so it is null
      // whenever the newest transfer is a return or belongs to a delete item.
      JsonTicketLicense license = value.GetLatestActivatedLicense();
      if (license != null) {
        return license.GetActivation();
      }
      return null;
    }

    /// <summary>Returns a JsonTicketLicense or null</summary>
    internal static JsonTicketLicense GetLatestActivatedLicense(this JsonGetTicketInformationResult value) {
      // Only the newest transferred item is looked at. If that item is a delete item or was
      // returned, the result is null even when an older item is still activated.
      JsonTicketLicense license = value.GetLatestTransferredItem();
      if (license != null) {
        if (!license.IsDeleteItem()) {
          JsonTicketLicense.JsonActivation transfer = license.GetTransfer();
          if (transfer != null) {
            if (transfer.Kind == "Activation") {
              return license;
            }
          }
        }
      }
      return null;
    }

    /// <summary>Returns a JsonTicketLicense.JsonActivation or null</summary>
    internal static JsonTicketLicense.JsonActivation GetLatestLicenseTransfer(this JsonGetTicketInformationResult value) {
      JsonTicketLicense license = value.GetLatestTransferredLicense();
      if (license != null) {
        return license.GetTransfer();
      }
      return null;
    }

    /// <summary>Returns a JsonTicketLicense or null</summary>
    internal static JsonTicketLicense GetLatestTransferredItem(this JsonGetTicketInformationResult value) {
      // The 1900-01-01 start value means an entry is picked only when its date parses to something
      // later. A date that fails to parse becomes DateTime.MinValue and is never picked. Parsing
      // uses the current culture.
      JsonTicketLicense result = null;
      DateTime latest = new DateTime(1900, 1, 1);
      int licenseItemCount = value.TicketLicenseCount;
      // all transfers
      if (licenseItemCount > 0) {
        // Walks from the last index down and replaces only on a strictly later date, so on equal
        // dates the entry with the highest index wins.
        for (int i = licenseItemCount - 1; i >= 0; --i) {
          JsonTicketLicense license = value.TicketLicense[i];
          if (license != null) {
            JsonTicketLicense.JsonActivation transfer = license.GetTransfer();
            if (transfer != null) {
              DateTime.TryParse(transfer.ActivationDate, out DateTime current);
              if (latest < current) {
                latest = current;
                result = license;
              }
            }
          }
        }
      }
      return result;
    }

    /// <summary>Returns a JsonTicketLicense or null</summary>
    internal static JsonTicketLicense GetLatestTransferredLicense(this JsonGetTicketInformationResult value) {
      JsonTicketLicense license = value.GetLatestTransferredItem();
      if (license != null) {
        return license;
      }
      return null;
    }

    /// <summary>Returns a JsonTicketLicense.JsonActivation or null</summary>
    internal static JsonTicketLicense.JsonActivation GetLatestDeactivation(this JsonGetTicketInformationResult value) {
      JsonTicketLicense license = value.GetLatestDeactivatedLicense();
      if (license != null) {
        return license.GetDeactivation();
      }
      return null;
    }

    /// <summary>Returns a JsonTicketLicense or null</summary>
    internal static JsonTicketLicense GetLatestDeactivatedLicense(this JsonGetTicketInformationResult value) {
      // Mirror of GetLatestActivatedLicense: returns the newest transferred non-delete item only
      // when its first transfer is a "Return". An item whose newest transfer is an activation
      // yields null.
      JsonTicketLicense license = value.GetLatestTransferredItem();
      if (license != null) {
        if (!license.IsDeleteItem()) {
          JsonTicketLicense.JsonActivation transfer = license.GetTransfer();
          if (transfer != null) {
            if (transfer.Kind == "Return") {
              return license;
            }
            else {
              return null;
            }
          }
        }
      }
      return null;
    }

    /// <summary>Returns a JsonTicketLicense or null</summary>
    internal static JsonTicketLicense GetMainLicense(this JsonGetTicketInformationResult value) {
      // While a reactivation is pending, the activated license is the main one and the selection
      // below is skipped.
      if (value.AppliesToReactivation(true)) {
        return value.GetLatestActivatedLicense();
      }
      int licenseItemCount = value.TicketLicenseCount;
      if (licenseItemCount > 0) {
        List<JsonTicketLicense> licenses = new List<JsonTicketLicense>(value.TicketLicense);
        // remove delete items
        List<JsonTicketLicense> nonDeleteItems = new List<JsonTicketLicense>();
        // A license is kept only when it is not itself a delete item and no delete item with "D#"
        // plus its identification exists. With items "A", "D#A" and "B", only "B" survives.
        foreach (JsonTicketLicense license in licenses) {
          if (!license.IsDeleteItem()) {
            bool notContainedDeleteItem = false;
            string id = license.ItemIdentification;
            string idComp = "D#" + id;
            foreach (JsonTicketLicense licenseComp in licenses) {
              if (licenseComp.ItemIdentification == idComp) {
                notContainedDeleteItem = true;
                break;
              }
            }
            if (!notContainedDeleteItem) {
              nonDeleteItems.Add(license);
            }
          }
        }
        // Every license was removed or is a delete item, e.g. the items are just "A" and "D#A".
        // The first activatable delete item is returned; failing that, the last delete item in
        // list order.
        if (nonDeleteItems.Count == 0) {
          // it was only a delete item
          List<JsonTicketLicense> containedDeleteItems = new List<JsonTicketLicense>();
          foreach (JsonTicketLicense license in licenses) {
            if (license.IsDeleteItem()) {
              if (license.CanBeActivated) {
                // delete item which can be activated is better then block item which can't be activated
                return license;
              }
              else {
                containedDeleteItems.Add(license);
              }
            }
          }
          // delete item
          if (containedDeleteItems.Count > 0) {
            return containedDeleteItems[containedDeleteItems.Count - 1];
          }
          else {
            return null;
          }
        }
        else {
          if (nonDeleteItems.Count == 1) {
            // exactly one possible license
            return nonDeleteItems[0];
          }
          else {
            // because we have a multi license ticket, get first one which can be activated
            foreach (JsonTicketLicense license in nonDeleteItems) {
              if (license.CanBeActivated) {
                return license;
              }
            }
            if (nonDeleteItems.Count > 0) {
              return nonDeleteItems[0];
            }
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Collects distinct TicketLicenseIds of all entries that are activatable, counting an
    /// unconfirmed activation, in list order. Delete items are not excluded.
    /// </summary>
    internal static List<int> GetTicketLicenseIdsForActivation(this JsonGetTicketInformationResult value) {
      List<int> result = new List<int>();
      foreach (JsonTicketLicense license in value.TicketLicense) {
        if (CanBeActivated(license, true)) {
          if (!result.Contains(license.TicketLicenseId)) {
            result.Add(license.TicketLicenseId);
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Like GetTicketLicenseIdsForActivation, but restricted to entries whose first transfer is an
    /// activation.
    /// </summary>
    internal static List<int> GetTicketLicenseIdsForReactivation(this JsonGetTicketInformationResult value) {
      List<int> result = new List<int>();
      foreach (JsonTicketLicense license in value.TicketLicense) {
        if (license.GetActivation() != null) {
          if (CanBeActivated(license, true)) {
            if (!result.Contains(license.TicketLicenseId)) {
              result.Add(license.TicketLicenseId);
            }
          }
        }
      }
      return result;
    }

    internal static List<int> GetTicketLicenseIds(this JsonGetTicketInformationResult value) {
      List<int> result = new List<int>();
      foreach (JsonTicketLicense license in value.TicketLicense) {
        if (!result.Contains(license.TicketLicenseId)) {
          result.Add(license.TicketLicenseId);
        }
      }
      return result;
    }

    /// <summary>
    /// At most one id: that of the main license, when it can be deactivated with an unconfirmed
    /// return also accepted.
    /// </summary>
    internal static List<int> GetTicketLicenseIdsForDeactivation(this JsonGetTicketInformationResult value) {
      List<int> result = new List<int>();
      JsonTicketLicense license = value.GetMainLicense();
      if (license != null) {
        if (license.CanBeDeactivated(true)) {
          result.Add(license.TicketLicenseId);
        }
      }
      return result;
    }

    /// <summary>
    /// Only delete items that can be activated count; a delete item that is already finished does
    /// not trigger an update.
    /// </summary>
    internal static bool HasDeleteItems(this JsonGetTicketInformationResult value, bool checkConfirmationState) {
      int licenseItemCount = value.TicketLicenseCount;
      for (int i = licenseItemCount - 1; i >= 0; --i) {
        JsonTicketLicense license = value.TicketLicense[i];
        if (license != null) {
          if (license.IsDeleteItem()) {
            if (CanBeActivated(license, checkConfirmationState)) {
              return true;
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Looks for any non-delete entry whose first transfer is a confirmed activation, regardless of
    /// which entry was transferred last.
    /// </summary>
    internal static bool HasActivatedLicense(this JsonGetTicketInformationResult value) {
      int licenseItemCount = value.TicketLicenseCount;
      // transferred item
      for (int i = licenseItemCount - 1; i >= 0; --i) {
        JsonTicketLicense license = value.TicketLicense[i];
        if (license != null) {
          if (!license.IsDeleteItem()) {
            if (license.GetActivation() != null) {
              if (license.GetActivation().IsConfirmed()) {
                return true;
              }
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// The "D#" prefix on ItemIdentification marks a delete item; GetMainLicense pairs it with the
    /// plain identification.
    /// </summary>
    internal static bool IsDeleteItem(this JsonTicketLicense value) {
      return value.ItemIdentification.StartsWith("D#");
    }

    /// <summary>
    /// Strips the same "D#" prefix from the display name, e.g. "D#Pro" becomes "Pro".
    /// </summary>
    internal static string GetName(this JsonTicketLicense value) {
      string name = value.Name;
      if (name.StartsWith("D#")) {
        name = name.Substring(2);
      }
      return name;
    }

    /// <summary>
    /// Only the first Activation entry is inspected. A license whose first entry is a "Return" has
    /// no activation here, even if later entries are activations.
    /// </summary>
    internal static JsonTicketLicense.JsonActivation GetActivation(this JsonTicketLicense value) {
      if (value != null) {
        int transferInfoCount = value.Activation.Length;
        if (transferInfoCount > 0) {
          JsonTicketLicense.JsonActivation lastActivation = value.Activation[0];
          if (lastActivation.Kind == "Activation") {
            return lastActivation;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Counterpart of GetActivation for the "Return" kind, again looking at the first entry only.
    /// </summary>
    internal static JsonTicketLicense.JsonActivation GetDeactivation(this JsonTicketLicense value) {
      if (value != null) {
        int transferInfoCount = value.Activation.Length;
        if (transferInfoCount > 0) {
          JsonTicketLicense.JsonActivation lastDeactivation = value.Activation[0];
          if (lastDeactivation.Kind == "Return") {
            return lastDeactivation;
          }
        }
      }
      return null;
    }


    internal static JsonTicketLicense.JsonActivation GetTransfer(this JsonTicketLicense value) {
      if (value != null) {
        int transferInfoCount = value.Activation.Length;
        if (transferInfoCount > 0) {
          return value.Activation[0];
        }
      }
      return null;
    }

    /// <summary>
    /// Deactivation requires ReturnAllowed and a license that is not currently activatable, with an
    /// unconfirmed activation counting as activatable here. A confirmed return blocks it. An
    /// unconfirmed return allows it only when checkConfirmationState is set, and a license with no
    /// return allows it.
    /// </summary>
    internal static bool CanBeDeactivated(this JsonTicketLicense value, bool checkConfirmationState) {
      if (value.ReturnAllowed == false) {
        return false;
      }
      if (CanBeActivated(value, true)) {
        return false;
      }
      JsonTicketLicense.JsonActivation deactivation = value.GetDeactivation();
      if (deactivation != null) {
        if (deactivation.IsConfirmed()) {
          return false;
        }
        return checkConfirmationState ? deactivation.IsUnconfirmed() : false;
      }
      return true;
    }

    /// <summary>
    /// The CanBeActivated property wins outright. Otherwise, when checkConfirmationState is set, an
    /// activation that was delivered but not confirmed is treated as still activatable, so it can
    /// be repeated.
    /// </summary>
    internal static bool CanBeActivated(this JsonTicketLicense value, bool checkConfirmationState) {
      if (value.CanBeActivated) {
        return true;
      }
      if (checkConfirmationState) {
        JsonTicketLicense.JsonActivation activation = value.GetActivation();
        return activation != null ? activation.IsUnconfirmed() : false;
      }
      return false;
    }

    internal static bool SupportsFirmCode(this JsonTicketLicense value) {
      return value.SupportsFirmCode(Constants.FirmCode);
    }

    internal static bool SupportsFirmCode(this JsonTicketLicense value, uint desiredFirmCode) {
      if (value.LicensingSystem.Any()) {
        foreach (JsonTicketLicense.JsonLicensingSystem cm in value.LicensingSystem) {
          if (cm.FirmCode == desiredFirmCode) {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Collects the distinct CmActIds from activation schemes of licensing-system entries whose
    /// firm code equals the configured one. The result is empty for a null license or when no entry
    /// matches.
    /// </summary>
    internal static List<string> GetTargetCmActIds(this JsonTicketLicense value) {
      List<string> result = new List<string>();
      if (value != null) {
        if (value.LicensingSystem != null) {
          foreach (JsonTicketLicense.JsonLicensingSystem cm in value.LicensingSystem) {
            if (cm.ActivationScheme != null) {
              if (cm.ActivationScheme.Length > 0) {
                if (cm.FirmCode == Constants.FirmCode) {
                  foreach (JsonTicketLicense.JsonLicensingSystem.JsonActivationScheme activationScheme in cm.ActivationScheme) {
                    if (!result.Contains(activationScheme.CmActId)) {
                      result.Add(activationScheme.CmActId);
                    }
                  }
                }
              }
            }
          }
        }
      }
      return result;
    }

    internal static ConfirmationState GetConfirmationState(this JsonTicketLicense.JsonActivation value) {
      // The "confirmed" test runs before "delivered", so a status containing both words maps to
      // Confirmed. A status containing neither maps to None.
      if (value.ActivationStatus.ToLower().Contains("confirmed")) {
        return ConfirmationState.Confirmed;
      }
      if (value.ActivationStatus.ToLower().Contains("delivered")) {
        return ConfirmationState.Unconfirmed;
      }
      return ConfirmationState.None;
    }

    internal static bool IsConfirmed(this JsonTicketLicense.JsonActivation value) {
      return value.GetConfirmationState() == ConfirmationState.Confirmed;
    }

    internal static bool IsUnconfirmed(this JsonTicketLicense.JsonActivation value) {
      return value.GetConfirmationState() == ConfirmationState.Unconfirmed;
    }

    /// <summary>
    /// Replaces each container's UpdateContext in place with its UTF-8 decoded text. It must run
    /// only once per response, because a second call would try to Base64-decode text that is
    /// already decoded.
    /// </summary>
    internal static void DecodeBase64(this JsonPerformDongleMigration value) {
      if (value != null) {
        if (value.Result != null) {
          if (value.Result.ContainerUpdates != null) {
            foreach (JsonPerformDongleMigration.ContainerUpdate result in value.Result.ContainerUpdates) {
              if (result.UpdateContext != null) {
                result.UpdateContext = result.UpdateContext.FromBase64String();
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Decodes UpdateContext in place, with the same run-once rule as the other DecodeBase64
    /// overloads.
    /// </summary>
    internal static void DecodeBase64(this JsonGetWibuKeyUpdateContext value) {
      if (value != null) {
        if (value.Result != null) {
          if (value.Result.UpdateContext != null) {
            value.Result.UpdateContext = value.Result.UpdateContext.FromBase64String();
          }
        }
      }
    }

    internal static void DecodeBase64(this JsonGetLicenses value) {
      if (value != null) {
        if (value.Result != null) {
          if (value.Result.UpdateContext != null) {
            value.Result.UpdateContext = value.Result.UpdateContext.FromBase64String();
          }
        }
      }
    }

    /// <summary>
    /// Unlike the other overloads, this keeps the encoded strings and stores raw bytes in the
    /// separate Decoded properties, so repeated calls are harmless.
    /// </summary>
    internal static void DecodeBase64(this JsonGetLegacyInstallationFiles value) {
      if (value != null) {
        if (value.Result != null) {
          if (value.Result.Keys != null) {
            value.Result.KeysDecoded = Convert.FromBase64String(value.Result.Keys);
          }
          if (value.Result.License != null) {
            value.Result.LicenseDecoded = Convert.FromBase64String(value.Result.License);
          }
        }
      }
    }

    internal static void DecodeBase64(this JsonReturnLicenses value) {
      if (value != null) {
        if (value.Result != null) {
          if (value.Result.UpdateContext != null) {
            value.Result.UpdateContext = value.Result.UpdateContext.FromBase64String();
          }
        }
      }
    }

    /// <summary>
    /// Joins "mask-serial" values with ", " and trims the trailing separator, e.g. (3,100) and
    /// (3,200) give "3-100, 3-200". An empty list gives an empty string.
    /// </summary>
    internal static string GetCommaSeperatedSerialNumbers(this List<CmContainerInfo> value) {
      string result = string.Empty;
      foreach (CmContainerInfo container in value) {
        result += SerialNumber(container) + ", ";
      }
      result = result.TrimEnd(new char[] { ',', ' ' });
      return result;
    }

    internal static bool IsContained(this List<CmContainerInfo> value, CmContainerInfo item) {
      foreach (CmContainerInfo container in value) {
        if (container.BoxMask == item.BoxMask && container.SerialNumber == item.SerialNumber) {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Identifiers joined with ";" and without a trailing separator, e.g. "T1;T2". The filtered
    /// variants below use the same format.
    /// </summary>
    internal static string GetSemicolonSeparatedIdentifiers(this List<CmTicket> value) {
      string result = string.Empty;
      foreach (CmTicket ticket in value) {
        result += ticket.Identification + ";";
      }
      result = result.TrimEnd(new char[] { ';' });
      return result;
    }

    internal static string GetSemicolonSeperatedIdentifiersForBlockedTickets(this List<CmTicket> value) {
      string result = string.Empty;
      foreach (CmTicket ticket in value) {
        if (ticket.IsBlocked) {
          result += ticket.Identification + ";";
        }
      }
      result = result.TrimEnd(new char[] { ';' });
      return result;
    }

    /// <summary>
    /// Passes checkConfirmationState as true, whereas the list-level AppliesToActivationOnContainer
    /// passes false. An unconfirmed activation therefore keeps a ticket out of this list even when
    /// the overall check fails.
    /// </summary>
    internal static string GetSemicolonSeperatedIdentifiersForNonActivatableTickets(this List<CmTicket> value, CmContainer container) {
      string result = string.Empty;
      foreach (CmTicket ticket in value) {
        if (!ticket.AppliesToActivationOnContainer(container, true)) {
          result += ticket.Identification + ";";
        }
      }
      result = result.TrimEnd(new char[] { ';' });
      return result;
    }

    internal static string GetSemicolonSeperatedIdentifiersForNonDeactivatableTickets(this List<CmTicket> value, CmContainer container) {
      string result = string.Empty;
      foreach (CmTicket ticket in value) {
        if (!ticket.AppliesToDeactivationOnContainer(container, true)) {
          result += ticket.Identification + ";";
        }
      }
      result = result.TrimEnd(new char[] { ';' });
      return result;
    }

    internal static bool IsBlocked(this List<CmTicket> value) {
      foreach (CmTicket ticket in value) {
        if (ticket.IsBlocked) {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// All tickets must apply to the container with confirmation states ignored; an empty list
    /// returns true.
    /// </summary>
    internal static bool AppliesToActivationOnContainer(this List<CmTicket> value, CmContainer container) {
      foreach (CmTicket ticket in value) {
        if (!ticket.AppliesToActivationOnContainer(container, false)) {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// True as soon as any ticket qualifies; an empty list returns false.
    /// </summary>
    internal static bool AppliesToReactivation(this List<CmTicket> value, bool checkConfirmationState) {
      foreach (CmTicket ticket in value) {
        if (ticket.AppliesToReactivation(checkConfirmationState)) {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Merges the per-ticket ids and keeps the first occurrence of each, in ticket order.
    /// </summary>
    internal static List<int> GetTicketLicenseIdsForActivation(this List<CmTicket> value) {
      List<int> result = new List<int>();
      foreach (CmTicket ticket in value) {
        List<int> licenseIds = ticket.GetTicketLicenseIdsForActivation();
        foreach (int licenseId in licenseIds) {
          if (!result.Contains(licenseId)) {
            result.Add(licenseId);
          }
        }
      }
      return result;
    }

    internal static List<int> GetTicketLicenseIdsForReactivation(this List<CmTicket> value) {
      List<int> result = new List<int>();
      foreach (CmTicket ticket in value) {
        List<int> licenseIds = ticket.GetTicketLicenseIdsForReactivation();
        foreach (int licenseId in licenseIds) {
          if (!result.Contains(licenseId)) {
            result.Add(licenseId);
          }
        }
      }
      return result;
    }

    internal static List<int> GetTicketLicenseIdsForDeactivation(this List<CmTicket> value) {
      List<int> result = new List<int>();
      foreach (CmTicket ticket in value) {
        List<int> licenseIds = ticket.GetTicketLicenseIdsForDeactivation();
        foreach (int licenseId in licenseIds) {
          if (!result.Contains(licenseId)) {
            result.Add(licenseId);
          }
        }
      }
      return result;
    }

    internal static bool AppliesToDeactivationOnContainer(this List<CmTicket> value, CmContainer container) {
      foreach (CmTicket ticket in value) {
        if (!ticket.AppliesToDeactivationOnContainer(container, false)) {
          return false;
        }
      }
      return true;
    }

    internal static bool AppliesToUpdateOnContainer(this List<CmTicket> value, CmContainer container) {
      foreach (CmTicket ticket in value) {
        if (!ticket.AppliesToUpdateOnContainer(container, false)) {
          return false;
        }
      }
      return true;
    }

    /// <summary>Returns the CmContainerSerial of the transferred licenses or String.Empty if licenses are differently transferred</summary>
    internal static string GetCurrentContainerSerial(this List<CmTicket> value) {
      // Returns a serial only when every ticket's current activation is on the same container,
      // e.g. S1, S1, S1 gives S1, while S1, S2 gives an empty string. An empty list also gives an
      // empty string, as does a first ticket that is not activated.
      string result = string.Empty;
      bool different = false;
      CmTicket[] tickets = value.ToArray();
      if (tickets.Length > 0) {
        string currentSerial = tickets[0].GetCurrentContainerSerial();
        if (!string.IsNullOrEmpty(currentSerial)) {
          for (int i = 1; i < tickets.Length; ++i) {
            if (currentSerial != tickets[i].GetCurrentContainerSerial()) {
              different = true;
              break;
            }
          }
          if (!different) {
            result = currentSerial;
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Uses each ticket's latest transfer, so both unconfirmed activations and unconfirmed returns
    /// count.
    /// </summary>
    internal static bool AnyTicketIsUnconfirmed(this List<CmTicket> value) {
      foreach (CmTicket ticket in value) {
        if (ticket.GetConfirmationState() == ConfirmationState.Unconfirmed) {
          return true;
        }
      }
      return false;
    }

    internal static string GetCommaSeparatedValues(this List<uint> value) {
      string result = string.Empty;
      foreach (uint item in value) {
        result += item + ", ";
      }
      result = result.TrimEnd(new char[] { ',', ' ' });
      return result;
    }

    /// <summary>
    /// Uses "; " between items and trims the trailing separator, e.g. 1, 2, 3 give "1; 2; 3".
    /// </summary>
    internal static string GetSemicolonSeparatedValues(this List<int> value) {
      string result = string.Empty;
      foreach (int item in value) {
        result += item + "; ";
      }
      result = result.TrimEnd(new char[] { ';', ' ' });
      return result;
    }

    /// <summary>
    /// Each item is wrapped in single quotes before joining, e.g. a and b give "'a', 'b'".
    /// </summary>
    internal static string GetSingleQuotedCommaSeparatedStrings(this List<string> value) {
      string result = string.Empty;
      foreach (string item in value) {
        result = result + "'" + item + "', ";
      }
      result = result.TrimEnd(new char[] { ',', ' ' });
      return result;
    }

    internal static string GetDoubleQuotedCommaSeparatedStrings(this List<string> value) {
      string result = string.Empty;
      foreach (string item in value) {
        result = result + "\"" + item + "\", ";
      }
      result = result.TrimEnd(new char[] { ',', ' ' });
      return result;
    }

    /// <summary>
    /// The file must exist, and the path must end with one of the two CodeMeter remote-context
    /// extensions. EndsWith is case-sensitive, so a differently cased extension is rejected.
    /// </summary>
    internal static bool IsPathToCodeMeterRemoteContextFile(this string value) {
      if (File.Exists(value) == false) {
        return false;
      }
      if (value.EndsWith(".WibuCmRaC") || value.EndsWith(".WibuCmRaM")) {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Round-trips with FromBase64String through UTF-8 bytes; FromBase64String throws a
    /// FormatException on input that is not valid Base64.
    /// </summary>
    internal static string ToBase64String(this string value) {
      return Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
    }

    internal static string FromBase64String(this string value) {
      return Encoding.UTF8.GetString(Convert.FromBase64String(value));
    }

    internal static string GetCommaSeparatedStrings(this string[] value) {
      string result = string.Empty;
      foreach (string item in value) {
        result = result + item + ", ";
      }
      return result;
    }

    internal static CodeMeter.CmTime ToCmTime(this DateTime value) {
      // convert to UTC time
      value = value.ToUniversalTime();
      CodeMeter.CmTime target = new CodeMeter.CmTime();
      target.Year = (ushort)value.Year;
      target.Month = (ushort)value.Month;
      target.Day = (ushort)value.Day;
      target.Hours = (ushort)value.Hour;
      target.Minutes = (ushort)value.Minute;
      target.Seconds = (ushort)value.Second;
      // Set last because GetTime is computed from the date and time fields assigned just above.
      target.SecondsSince01_01_2000 = target.GetTime();
      return target;
    }

    internal static string ToHexString(this byte[] value) {
      // The result is "n/a" for null or when the first four bytes read as zero. Otherwise it is
      // all bytes as uppercase hex without dashes. BitConverter.ToUInt32 needs at least four
      // bytes.
      string result = "n/a";
      if (value != null) {
        uint numericValue = BitConverter.ToUInt32(value, 0);
        if (numericValue != 0) {
          result = BitConverter.ToString(value).Replace("-", string.Empty);
        }
      }
      return result;
    }

    /// <summary>
    /// Unknown is shown as "n/a"; every other value uses its enum name.
    /// </summary>
    internal static string ToDisplayString(this BorrowType value) {
      if (value != BorrowType.Unknown) {
        return value.ToString();
      }
      return "n/a";
    }

    internal static bool SaveToCsvFile(this TicketReport value, string targetFilePath, out Exception exception) {
      exception = null;
      bool result = false;
      try {
        // The column dictionary itself is the first row, so the write loop looks up its own keys
        // in it and emits the header values as the header line.
        List<Dictionary<string, string>> ticketRows = new List<Dictionary<string, string>>();
        ticketRows.Add(ReportAccess.CsvTicketColumns);
        StringBuilder sb = new StringBuilder();
        // The culture's list separator is used, e.g. ";" on many European locales, so the file
        // matches what LoadFromCsvFile expects on the same machine.
        string separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        string report = value.Serialize();
        XmlDocument document = new XmlDocument();
        document.LoadXml(report);
        if (document.DocumentElement != null) {
          XmlNodeList ticketElements = document.DocumentElement.GetElementsByTagName("Ticket");
          if (ticketElements.Count > 0) {
            foreach (XmlNode ticketElement in ticketElements) {
              Dictionary<string, string> ticketRow = new Dictionary<string, string>();
              if (ticketElement.Attributes != null) {
                foreach (XmlAttribute ticketAttribute in ticketElement.Attributes) {
                  if (ReportAccess.CsvTicketColumns.ContainsKey(ticketAttribute.Name)) {
                    // Only attributes named as keys in CsvTicketColumns are kept. The same name on
                    // both Ticket and License makes Dictionary.Add throw, which is caught below
                    // and makes the method return false.
                    ticketRow.Add(ticketAttribute.Name, ticketAttribute.Value);
                  }
                }
                XmlNode licenseElement = ticketElement.SelectSingleNode("License");
                if (licenseElement != null) {
                  if (licenseElement.Attributes != null) {
                    foreach (XmlAttribute licenseAttribute in licenseElement.Attributes) {
                      if (ReportAccess.CsvTicketColumns.ContainsKey(licenseAttribute.Name)) {
                        ticketRow.Add(licenseAttribute.Name, licenseAttribute.Value);
                      }
                    }
                  }
                }
              }
              ticketRows.Add(ticketRow);
            }
            // Every column is followed by the separator, including the last, and missing values
            // become empty fields. Values are written without quoting.
            foreach (Dictionary<string, string> ticketRow in ticketRows) {
              foreach (string columnTitle in ReportAccess.CsvTicketColumns.Keys) {
                string columnValue;
                ticketRow.TryGetValue(columnTitle, out columnValue);
                sb.Append(string.IsNullOrEmpty(columnValue) ? string.Empty : columnValue);
                sb.Append(separator);
              }
              sb.AppendLine();
            }
            // Nothing is written and false is returned when the report has no Ticket elements.
            File.WriteAllText(targetFilePath, sb.ToString());
            result = true;
          }
        }
      } catch (Exception ex) {
        SessionManagerLogging.WriteExceptionLogEntry(typeof(ExtensionMethods), true, ex, nameof(SaveToCsvFile));
        exception = ex;
      }
      return result;
    }

    internal static bool SaveToCsvFile(this LicenseReport value, string targetFilePath, out Exception exception) {
      exception = null;
      bool result = false;
      try {
        // Same flattening as the ticket export, but rows come from License elements merged with
        // their CurrentContainer child, and columns come from CsvLicenseColumns.
        List<Dictionary<string, string>> licenseRows = new List<Dictionary<string, string>>();
        licenseRows.Add(ReportAccess.CsvLicenseColumns);
        StringBuilder sb = new StringBuilder();
        string separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        string report = value.Serialize();
        XmlDocument document = new XmlDocument();
        document.LoadXml(report);
        if (document.DocumentElement != null) {
          XmlNodeList licenseElements = document.DocumentElement.GetElementsByTagName("License");
          if (licenseElements.Count > 0) {
            foreach (XmlNode licenseElement in licenseElements) {
              Dictionary<string, string> licenseRow = new Dictionary<string, string>();
              if (licenseElement.Attributes != null) {
                foreach (XmlAttribute licenseAttribute in licenseElement.Attributes) {
                  if (ReportAccess.CsvLicenseColumns.ContainsKey(licenseAttribute.Name)) {
                    licenseRow.Add(licenseAttribute.Name, licenseAttribute.Value);
                  }
                }
                XmlNode currentContainerElement = licenseElement.SelectSingleNode("CurrentContainer");
                if (currentContainerElement != null) {
                  if (currentContainerElement.Attributes != null) {
                    foreach (XmlAttribute currentContainerAttribute in currentContainerElement.Attributes) {
                      if (ReportAccess.CsvLicenseColumns.ContainsKey(currentContainerAttribute.Name)) {
                        licenseRow.Add(currentContainerAttribute.Name, currentContainerAttribute.Value);
                      }
                    }
                  }
                }
              }
              licenseRows.Add(licenseRow);
            }
            foreach (Dictionary<string, string> licenseRow in licenseRows) {
              foreach (string columnTitle in ReportAccess.CsvLicenseColumns.Keys) {
                string columnValue;
                licenseRow.TryGetValue(columnTitle, out columnValue);
                sb.Append(string.IsNullOrEmpty(columnValue) ? string.Empty : columnValue);
                sb.Append(separator);
              }
              sb.AppendLine();
            }
            File.WriteAllText(targetFilePath, sb.ToString());
            result = true;
          }
        }
      } catch (Exception ex) {
        SessionManagerLogging.WriteExceptionLogEntry(typeof(ExtensionMethods), true, ex, nameof(SaveToCsvFile));
        exception = ex;
      }
      return result;
    }

    internal static bool LoadFromCsvFile(this FileInfo value, out List<string> identifiers, out string errorInfo) {
      identifiers = new List<string>();
      errorInfo = string.Empty;
      try {
        string separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        // The expected header is the display title stored under "Identification", matching the
        // header row that SaveToCsvFile writes.
        string columnTitle = ReportAccess.CsvTicketColumns["Identification"];
        int columnIndex = -1;
        if (value.Exists == false) {
          errorInfo = "The file '" + value.FullName + "' does not exist.";
          SessionManagerLogging.WriteErrorLogEntry(typeof(ExtensionMethods), errorInfo, nameof(LoadFromCsvFile));
          return false;
        }
        string[] lines = File.ReadAllLines(value.FullName);
        if (lines.Length < 1) {
          errorInfo = "The file '" + value.FullName + "' contains zero lines.";
          SessionManagerLogging.WriteErrorLogEntry(typeof(ExtensionMethods), errorInfo, nameof(LoadFromCsvFile));
          return false;
        }
        // The culture list separator is passed to Regex.Split as a pattern, and the header
        // comparison ignores case.
        string[] columnTitles = Regex.Split(lines[0], separator);
        for (int i = 0; i < columnTitles.Length; ++i) {
          if (string.Equals(columnTitles[i], columnTitle, StringComparison.InvariantCultureIgnoreCase)) {
            columnIndex = i;
            break;
          }
        }
        if (columnIndex < 0) {
          errorInfo = "The file '" + value.FullName + "' does not contain the required column '" + columnTitle + "'.";
          SessionManagerLogging.WriteErrorLogEntry(typeof(ExtensionMethods), errorInfo, nameof(LoadFromCsvFile));
          return false;
        }
        if (columnIndex >= 0) {
          // Data starts at the second line. A row too short to reach the identification column
          // throws, is logged and skipped, so the method can still return true with fewer
          // identifiers.
          for (int i = 1; i < lines.Length; ++i) {
            try {
              string[] values = Regex.Split(lines[i], separator);
              identifiers.Add(values[columnIndex]);
            } catch (Exception ex) {
              SessionManagerLogging.WriteExceptionLogEntry(typeof(ExtensionMethods), true, ex, nameof(LoadFromCsvFile));
            }
          }
        }
      } catch (Exception ex) {
        // Missing files, empty files and a missing column return false with errorInfo set; any
        // other failure is logged and rethrown to the caller.
        SessionManagerLogging.WriteExceptionLogEntry(typeof(ExtensionMethods), true, ex, nameof(LoadFromCsvFile));
        throw;
      }
      return true;
    }
  }
}
