/*
 * Turns license entries and tickets into report objects, writes them to disk as XML or CSV
 * depending on the target file extension, checks XML report files against embedded schemas, and
 * reads ticket identifiers back out of saved reports. License reports are built by a private
 * builder that both the file writer and the root-element serializer reuse, while ticket reports
 * are built inline in their writer. Both writers check the written file against the matching
 * schema afterwards but only log a mismatch. The two column-name maps are the only shared state
 * and are filled on first read.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.Principal;
using System.Xml.Linq;
using torneTec.SessionManager.Services;
using torneTec.SessionManager.Licensing.Report.Licenses;
using torneTec.SessionManager.Licensing.Report.Tickets;

namespace torneTec.SessionManager.Licensing.Report
{
    /// <summary>
    /// Holds only static helpers, and no state is kept between calls apart from the column-map
    /// caches.
    /// </summary>
    internal static class ReportAccess
    {
        /// <summary>
        /// Caches behind the two column properties; they are null until the first read and then
        /// reused for the life of the process.
        /// </summary>
        static Dictionary<string, string> csvTicketColumns;
        static Dictionary<string, string> csvLicenseColumns;

        /// <summary>
        /// Maps ticket report property names to readable CSV column headers, for example key
        /// "IsLocal" gives header "Is Single-user". The map is built on first access, and each key
        /// must be unique because Dictionary.Add throws ArgumentException on a duplicate during
        /// that first read.
        /// </summary>
        internal static Dictionary<string, string> CsvTicketColumns
        {
            get
            {
                if (csvTicketColumns == null)
                {
                    csvTicketColumns = new Dictionary<string, string>();
                    csvTicketColumns.Add("Name", "License Name");
                    // The ticket's own field is keyed as Identification here, while the license
                    // map uses TicketID; both produce the "Ticket ID" header.
                    csvTicketColumns.Add("Identification", "Ticket ID");
                    csvTicketColumns.Add("LicenseIdentifier", "License ID");
                    csvTicketColumns.Add("ProductCode", "Product Code");
                    csvTicketColumns.Add("LicenseQuantity", "License Quantity");
                    csvTicketColumns.Add("IsLocal", "Is Single-user");
                    csvTicketColumns.Add("MaintenancePeriodEnd", "Maintenance End");
                    csvTicketColumns.Add("ExpirationTime", "Expiration Date");
                    csvTicketColumns.Add("UsagePeriod", "Usage Period");
                    csvTicketColumns.Add("LingerTime", "Linger Time");
                    csvTicketColumns.Add("CurrentContainer", "Current CmContainer");
                    csvTicketColumns.Add("RecentContainer", "Recent CmContainer");
                    csvTicketColumns.Add("IsActivated", "Is Activated");
                    csvTicketColumns.Add("IsConfirmed", "Is Confirmed");
                    csvTicketColumns.Add("CanBeActivated", "Can Be Activated");
                    csvTicketColumns.Add("CanBeDeactivated", "Can Be Deactivated");
                    csvTicketColumns.Add("CanBeUpdated", "Can Be Updated");
                }
                return csvTicketColumns;
            }
        }

        /// <summary>
        /// Same scheme for license report properties. It shares many headers with the ticket map,
        /// adds borrow, unit counter and usage-period columns, and has no recent-container,
        /// activation, confirmation or CanBe columns.
        /// </summary>
        internal static Dictionary<string, string> CsvLicenseColumns
        {
            get
            {
                if (csvLicenseColumns == null)
                {
                    csvLicenseColumns = new Dictionary<string, string>();
                    csvLicenseColumns.Add("Name", "License Name");
                    csvLicenseColumns.Add("TicketID", "Ticket ID");
                    csvLicenseColumns.Add("LicenseIdentifier", "License ID");
                    csvLicenseColumns.Add("ProductCode", "Product Code");
                    csvLicenseColumns.Add("LicenseQuantity", "License Quantity");
                    csvLicenseColumns.Add("IsLocal", "Is Single-user");
                    csvLicenseColumns.Add("MaintenancePeriodEnd", "Maintenance End");
                    csvLicenseColumns.Add("ExpirationTime", "Expiration Date");
                    csvLicenseColumns.Add("UsagePeriod", "Usage Period");
                    csvLicenseColumns.Add("LingerTime", "Linger Time");
                    csvLicenseColumns.Add("CurrentContainer", "Current CmContainer");
                    csvLicenseColumns.Add("IsBorrowable", "Is Borrowable");
                    csvLicenseColumns.Add("IsBorrowed", "Is Borrowed");
                    csvLicenseColumns.Add("MaxBorrowDuration", "Max Borrow Period");
                    csvLicenseColumns.Add("UnitCounter", "Unit Counter");
                    csvLicenseColumns.Add("UsagePeriodStartTime", "Usage Period Start");
                    csvLicenseColumns.Add("UsagePeriodEndTime", "Usage Period End");
                }
                return csvLicenseColumns;
            }
        }

        /// <summary>
        /// Validates an XML file against the given schema text and returns true only when the file
        /// exists and the validator reports no errors. errorMessage is set before the try so every
        /// path assigns it; it stays empty for a missing file or an exception, and holds the
        /// validator's text otherwise.
        /// </summary>
        private static bool IsSupportedReport(string reportFilePath, string schemaContent, out string errorMessage)
        {
            errorMessage = String.Empty;
            try
            {
                // A missing file is not treated as an error here: false comes back with an empty
                // message and nothing is logged.
                if (!File.Exists(reportFilePath))
                {
                    return false;
                }

                // The whole file is read into memory because the validator takes the content as a
                // string.
                string reportContent = File.ReadAllText(reportFilePath);

                XMLValidator validator = new XMLValidator(reportContent, schemaContent);

                if (validator.HasErrors)
                {
                    errorMessage = validator.GetErrorText(reportFilePath);
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any read or validation exception is logged and turned into false, so callers
                // only ever see a boolean.
                SessionManagerLogging.WriteExceptionLogEntry(typeof(ReportAccess), true, ex, "IsSupportedReport");
                return false;
            }
        }

        /// <summary>
        /// Builds the in-memory license report without touching disk: header fields come from the
        /// current machine and Windows user, and each CmLicenseEntry becomes one
        /// LicenseReportLicense. Returns null only when the LicenseReport constructor itself
        /// throws; if a later header step throws, the partly filled report is returned.
        /// </summary>
        private static LicenseReport GenerateLicenseReport(List<CmLicenseEntry> licenses)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(ReportAccess), "Start.", "GenerateLicenseReport");
            LicenseReport newReport = null;

            try
            {
                newReport = new LicenseReport();
                // The report time is stored in UTC; license times below are converted with
                // ToUniversalTime too, except ActivationTime and the borrow times, which are
                // copied as they are.
                newReport.Date = DateTime.UtcNow;
                newReport.FirmCode = Constants.FirmCode.ToString();
                newReport.IPAddress = SystemService.GetLocalIpAddress();
                newReport.User = WindowsIdentity.GetCurrent().Name;
                newReport.SchemaVersion = Licenses.SchemaVersion.Item11;
                newReport.Licenses = new List<LicenseReportLicense>();

                // A null licenses list throws here and lands in the outer handler, so the caller
                // gets a report whose Licenses list is empty.
                foreach (var license in licenses)
                {
                    // Each entry is mapped inside its own try; because Add runs last, an entry
                    // that throws is skipped whole and no half-built entry reaches the report.
                    try
                    {
                        LicenseReportLicense newLicense = new LicenseReportLicense();
                        // Each Specified flag follows the XmlSerializer convention: when it is
                        // false the matching optional value is left out of the XML, so flag and
                        // value have to be set together.
                        newLicense.ActivationTimeSpecified = license.ActivationTimeDefined;
                        if (license.ActivationTimeDefined)
                        {
                            newLicense.ActivationTime = license.ActivationTime;
                        }
                        newLicense.ComponentIdentifier = license.ComponentIdentifier;

                        // Licenses.Container is named in full because the Tickets namespace, also
                        // imported, defines its own Container type.
                        Licenses.Container container = new Licenses.Container();
                        container.Serial = license.Container.SerialNumber;
                        container.IPAddress = license.Container.ServerAddress;
                        newLicense.CurrentContainer = container;

                        newLicense.ExpirationTimeSpecified = license.ExpirationTimeDefined;
                        if (license.ExpirationTimeDefined)
                        {
                            newLicense.ExpirationTime = license.ExpirationTime.ToUniversalTime();
                        }
                        // An undefined feature map or text becomes an empty string rather than
                        // null.
                        newLicense.FeatureMap = license.FeatureMapDefined ? license.FeatureMap.ToString() : String.Empty;
                        newLicense.IsLocal = license.IsLocalLicense;
                        newLicense.IsLocalSpecified = true;
                        newLicense.LicenseIdentifier = license.LicenseIdentifier;
                        newLicense.LicenseQuantity = license.LicenseQuantity.ToString();
                        newLicense.LingerTime = license.LingerTime.ToString();
                        // Maintenance start and end are both gated on the single
                        // MaintenancePeriodDefined flag, so they are written together or not at
                        // all.
                        newLicense.MaintenancePeriodStartSpecified = license.MaintenancePeriodDefined;
                        if (license.MaintenancePeriodDefined)
                        {
                            newLicense.MaintenancePeriodStart = license.MaintenancePeriodStart.ToUniversalTime();
                        }
                        newLicense.MaintenancePeriodEndSpecified = license.MaintenancePeriodDefined;
                        if (license.MaintenancePeriodDefined)
                        {
                            newLicense.MaintenancePeriodEnd = license.MaintenancePeriodEnd.ToUniversalTime();
                        }
                        newLicense.Name = license.TextDefined ? license.Text : String.Empty;
                        newLicense.ProductCode = license.ProductCode.ToString();
                        newLicense.TicketID = license.TicketId;
                        newLicense.Type = license.Type.ToString();
                        newLicense.UsagePeriodEndTimeSpecified = license.UsagePeriodEndTimeDefined;
                        if (license.UsagePeriodEndTimeDefined)
                        {
                            newLicense.UsagePeriodEndTime = license.UsagePeriodEndTime.ToUniversalTime();
                        }
                        newLicense.UsagePeriodStartTimeSpecified = license.UsagePeriodStartTimeDefined;
                        if (license.UsagePeriodStartTimeDefined)
                        {
                            newLicense.UsagePeriodStartTime = license.UsagePeriodStartTime.ToUniversalTime();
                        }
                        // The borrow flags are always marked specified, so IsBorrowable and
                        // IsBorrowed are written even when false.
                        newLicense.IsBorrowableSpecified = true;
                        newLicense.IsBorrowable = license.IsBorrowServer;
                        newLicense.IsBorrowedSpecified = true;
                        newLicense.IsBorrowed = license.IsBorrowClient;
                        // The client side takes precedence: an entry that is both borrow client
                        // and borrow server gets only BorrowInfo and never BorrowedItems.
                        if (license.IsBorrowClient)
                        {
                            newLicense.BorrowInfo = new LicenseReportLicenseBorrowInfo();
                            newLicense.BorrowInfo.BorrowID = license.TransferId;
                            newLicense.BorrowInfo.SourceContainer = license.BorrowSourceCmContainer;
                            newLicense.BorrowInfo.ExpirationTimeSpecified = true;
                            newLicense.BorrowInfo.ExpirationTime = license.BorrowExpirationTime;
                            newLicense.BorrowInfo.ExpiredSpecified = true;
                            newLicense.BorrowInfo.Expired = license.BorrowExpired;
                        }
                        else if (license.IsBorrowServer)
                        {
                            // For a borrow server, one BorrowedItem is listed per transfer; an
                            // empty BorrowedItemsInfo yields an empty list rather than null.
                            newLicense.BorrowedItems = new List<LicenseReportLicenseBorrowedItem>();
                            foreach (var borrowedItem in license.BorrowedItemsInfo)
                            {
                                LicenseReportLicenseBorrowedItem transferItem = new LicenseReportLicenseBorrowedItem();
                                transferItem.BorrowID = borrowedItem.TransferId;
                                transferItem.BorrowTime = borrowedItem.BorrowDateTime;
                                transferItem.ExpirationTime = borrowedItem.ExpirationDateTime;
                                transferItem.ExpirationTimeSpecified = true;
                                transferItem.Container = borrowedItem.ContainerSerial;
                                newLicense.BorrowedItems.Add(transferItem);
                            }
                        }

                        newReport.Licenses.Add(newLicense);
                    }
                    catch (Exception ex)
                    {
                        // The error is logged twice, once with context text and once tagged with
                        // this class and method, and the loop moves on to the next entry.
                        SessionManagerLogging.WriteExceptionLogEntry(true, "An error occurred while iterating the CmLicenseEntry entries. The current CmLicenseEntry may not be contained in the report.", ex);
                        SessionManagerLogging.WriteExceptionLogEntry(typeof(ReportAccess), true, ex, "GenerateLicenseReport");
                        // go to next license
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures outside the per-entry loop are logged and swallowed, and whatever was
                // built so far is returned.
                SessionManagerLogging.WriteExceptionLogEntry(typeof(ReportAccess), true, ex, "GenerateLicenseReport");
            }

            SessionManagerLogging.WriteInfoLogEntry(typeof(ReportAccess), "End.", "GenerateLicenseReport");
            return newReport;
        }

        internal static bool IsLicenseReport(string reportFilePath, out string errorMessage)
        {
            // True when the file validates against the embedded license report schema.
            return IsSupportedReport(reportFilePath, Properties.Resources.LicenseReport, out errorMessage);
        }

        internal static bool IsTicketReport(string reportFilePath, out string errorMessage)
        {
            // True when the file validates against the embedded ticket report schema.
            return IsSupportedReport(reportFilePath, Properties.Resources.TicketReport, out errorMessage);
        }

        /// <summary>
        /// Accepts a file that matches either schema. The ticket check runs first and
        /// short-circuits, so the license check, and a second read of the file, happen only when it
        /// returns false; the error text from both is discarded.
        /// </summary>
        internal static bool IsSupportedReport(string reportFilePath)
        {
            string errorMessage;
            return IsTicketReport(reportFilePath, out errorMessage) || IsLicenseReport(reportFilePath, out errorMessage);
        }

        /// <summary>
        /// Builds a license report and writes it to targetFilePath. A name ending in .csv in any
        /// letter case, for example "out.CSV", goes to SaveToCsvFile, and any other name is written
        /// as XML.
        /// </summary>
        internal static void GenerateLicenseReport(List<CmLicenseEntry> licenses, string targetFilePath)
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(typeof(ReportAccess), "Start.", "GenerateLicenseReport");

                LicenseReport report = GenerateLicenseReport(licenses);

                bool saved;
                Exception exception;
                // Because GenerateLicenseReport returns null only when construction failed, a null
                // report here throws and is logged and rethrown by the handler below.
                if (targetFilePath.EndsWith(".csv", StringComparison.InvariantCultureIgnoreCase))
                {
                    saved = report.SaveToCsvFile(targetFilePath, out exception);
                }
                else
                {
                    saved = report.SaveToFile(targetFilePath, out exception);
                }
                // A failed save that comes with an exception is rethrown; one without an exception
                // is only logged, the method returns normally, and the schema check is skipped
                // because saved is false.
                if (!saved)
                {
                    SessionManagerLogging.WriteErrorLogEntry(typeof(ReportAccess), "An error occurred while trying to write the generated report to the file '" + targetFilePath + "'.", "GenerateLicenseReport");
                    if (exception != null)
                    {
                        throw exception;
                    }
                }

                string errorMessage;
                // After a successful save the file is checked against the license schema, and a
                // mismatch is logged but not thrown.
                if (saved && !IsLicenseReport(targetFilePath, out errorMessage))
                {
                    SessionManagerLogging.WriteErrorLogEntry(typeof(ReportAccess), "The generated report file '" + targetFilePath + "' is not valid. This error occurred: '" + errorMessage + "'.", "GenerateLicenseReport");
                }
            }
            catch (Exception ex)
            {
                // Every failure in this method is logged here and rethrown, so callers have to
                // handle exceptions.
                SessionManagerLogging.WriteExceptionLogEntry(typeof(ReportAccess), true, ex, "GenerateLicenseReport");
                throw;
            }

            SessionManagerLogging.WriteInfoLogEntry(typeof(ReportAccess), "End.", "GenerateLicenseReport");
        }

        /// <summary>
        /// Returns the serialized license report's root element as XML text, or an empty string
        /// when the report is null or serializing or parsing throws. Parsing with XDocument and
        /// taking Root.ToString() leaves out the XML declaration, so only the element and its
        /// content remain.
        /// </summary>
        internal static string GenerateLicenseReportRootElement(List<CmLicenseEntry> licenses)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(ReportAccess), "Start.", "GenerateLicenseReportRootElement");
            string rootElement = String.Empty;
            try
            {
                LicenseReport report = GenerateLicenseReport(licenses);
                if (report != null)
                {
                    string serializedString = report.Serialize();
                    XDocument reportDoc = XDocument.Parse(serializedString);
                    if (reportDoc.Root != null)
                    {
                        rootElement = reportDoc.Root.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so callers can detect failure only through
                // the empty string.
                SessionManagerLogging.WriteExceptionLogEntry(typeof(ReportAccess), true, ex, "GenerateLicenseReportRootElement");
            }
            SessionManagerLogging.WriteInfoLogEntry(typeof(ReportAccess), "End.", "GenerateLicenseReportRootElement");
            return rootElement;
        }

        /// <summary>
        /// Builds a ticket report and writes it the same way as the license writer: CSV for a .csv
        /// name in any case, XML otherwise, then a schema check of the saved file. A null or empty
        /// list still produces and saves a report with no tickets.
        /// </summary>
        internal static void GenerateTicketReport(List<CmTicket> tickets, string targetFilePath)
        {
            try
            {
                SessionManagerLogging.WriteInfoLogEntry(typeof(ReportAccess), "Start.", "GenerateTicketReport");

                TicketReport report = new TicketReport();
                report.Date = DateTime.UtcNow;
                report.FirmCode = Constants.FirmCode.ToString();
                report.IPAddress = SystemService.GetLocalIpAddress();
                report.User = WindowsIdentity.GetCurrent().Name;
                report.SchemaVersion = Tickets.SchemaVersion.Item11;
                report.Description = String.Empty;
                report.Tickets = new List<TicketReportTicket>();

                if (tickets != null && tickets.Count > 0)
                {
                    foreach (CmTicket ticket in tickets)
                    {
                        try
                        {
                            // The constructor already creates a License, which is replaced below
                            // when the ticket has a MainLicense.
                            TicketReportTicket newTicket = new TicketReportTicket();
                            newTicket.Identification = ticket.Identification;
                            try
                            {
                                // DateTime.Parse uses the current culture; if parsing throws, the
                                // error is logged, CreationDate keeps its default
                                // DateTime.MinValue, and the ticket is still reported.
                                DateTime creationDate = DateTime.Parse(ticket.CreationDate);
                                newTicket.CreationDate = creationDate;
                            }
                            catch (Exception ex)
                            {
                                SessionManagerLogging.WriteErrorLogEntry(typeof(ReportAccess), "An error occurred while trying to create a DateTime object for the creation date of the ticket '" + ticket.Identification + "'.", "GenerateTicketReport");
                                SessionManagerLogging.WriteExceptionLogEntry(typeof(ReportAccess), true, ex, "GenerateTicketReport");
                            }

                            CmTicketLicenseEntry licenseInfo = ticket.MainLicense;
                            // A ticket without a MainLicense is logged and left out of the report
                            // entirely.
                            if (licenseInfo != null)
                            {
                                newTicket.License = new TicketReportTicketLicense();

                                newTicket.License.Name = licenseInfo.Name;
                                newTicket.License.IsActivated = licenseInfo.IsActivated;
                                newTicket.License.CanBeActivated = licenseInfo.CanBeActivated;
                                // CanBeDeactivated is taken from CanBeReturned, and CanBeUpdated
                                // is asked of the ticket through AppliesToUpdate(false) rather
                                // than read from the license entry.
                                newTicket.License.CanBeDeactivated = licenseInfo.CanBeReturned;
                                newTicket.License.CanBeUpdated = ticket.AppliesToUpdate(false);
                                // Only the Confirmed state gives true, any other confirmation
                                // state gives false, and the flag is always marked specified.
                                newTicket.License.IsConfirmed = ticket.GetConfirmationState() == ConfirmationState.Confirmed;
                                newTicket.License.IsConfirmedSpecified = true;

                                // Nullable license values are copied only when present: the string
                                // fields stay null when a value is missing, and IsLocal,
                                // MaintenancePeriodEnd and ExpirationTime set their Specified
                                // flags only when a value exists.
                                if (licenseInfo.LicenseQuantity.HasValue)
                                {
                                    newTicket.License.LicenseQuantity = licenseInfo.LicenseQuantity.Value.ToString();
                                }

                                if (licenseInfo.ProductCode.HasValue)
                                {
                                    newTicket.License.ProductCode = licenseInfo.ProductCode.Value.ToString();
                                }

                                if (licenseInfo.IsLocalLicense.HasValue)
                                {
                                    newTicket.License.IsLocal = licenseInfo.IsLocalLicense.Value;
                                    newTicket.License.IsLocalSpecified = true;
                                }

                                if (licenseInfo.MaintenanceEnd.HasValue)
                                {
                                    newTicket.License.MaintenancePeriodEnd = licenseInfo.MaintenanceEnd.Value.ToUniversalTime();
                                    newTicket.License.MaintenancePeriodEndSpecified = true;
                                }

                                if (licenseInfo.ExpirationDate.HasValue)
                                {
                                    newTicket.License.ExpirationTime = licenseInfo.ExpirationDate.Value.ToUniversalTime();
                                    newTicket.License.ExpirationTimeSpecified = true;
                                }

                                if (licenseInfo.LingerTime.HasValue)
                                {
                                    newTicket.License.LingerTime = licenseInfo.LingerTime.Value.ToString();
                                }

                                if (licenseInfo.UsagePeriod.HasValue)
                                {
                                    newTicket.License.UsagePeriod = licenseInfo.UsagePeriod.Value.ToString();
                                }

                                newTicket.License.LicenseIdentifier = licenseInfo.ComponentIdentifier;

                                // Container elements are created only for a non-empty serial, so a
                                // null or empty serial leaves CurrentContainer or RecentContainer
                                // null.
                                string currentContainerSerial = ticket.GetCurrentContainerSerial();
                                if (!String.IsNullOrEmpty(currentContainerSerial))
                                {
                                    newTicket.License.CurrentContainer = new Tickets.Container();
                                    newTicket.License.CurrentContainer.Serial = currentContainerSerial;
                                }

                                string recentContainerSerial = ticket.GetRecentContainerSerial();
                                if (!String.IsNullOrEmpty(recentContainerSerial))
                                {
                                    newTicket.License.RecentContainer = new Tickets.Container();
                                    newTicket.License.RecentContainer.Serial = recentContainerSerial;
                                }

                                report.Tickets.Add(newTicket);
                            }
                            else
                            {
                                SessionManagerLogging.WriteErrorLogEntry(typeof(ReportAccess), "Ticket '" + ticket.Identification + "' could not be added to report.", "GenerateTicketReport");
                            }
                        }
                        catch (Exception ex)
                        {
                            // A ticket that throws while being mapped is logged and skipped, and
                            // the rest of the list is still processed.
                            SessionManagerLogging.WriteExceptionLogEntry(typeof(ReportAccess), true, "Ticket '" + ticket.Identification + "' could not be added to report.", ex, "GenerateTicketReport");
                            continue;
                        }
                    }
                }

                // Saving, rethrowing and validation follow the same rules as the license writer,
                // using the ticket schema for the check.
                bool saved;
                Exception exception;
                if (targetFilePath.EndsWith(".csv", StringComparison.InvariantCultureIgnoreCase))
                {
                    saved = report.SaveToCsvFile(targetFilePath, out exception);
                }
                else
                {
                    saved = report.SaveToFile(targetFilePath, out exception);
                }
                if (!saved)
                {
                    SessionManagerLogging.WriteErrorLogEntry(typeof(ReportAccess), "An error occurred while trying to write the generated report to the file '" + targetFilePath + "'.", "GenerateTicketReport");
                    if (exception != null)
                    {
                        throw exception;
                    }
                }

                string errorMessage;
                if (saved && !IsTicketReport(targetFilePath, out errorMessage))
                {
                    SessionManagerLogging.WriteErrorLogEntry(typeof(ReportAccess), "The generated report file '" + targetFilePath + "' is not valid. This error occurred: '" + errorMessage + "'.", "GenerateTicketReport");
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(ReportAccess), true, ex, "GenerateTicketReport");
                throw;
            }

            SessionManagerLogging.WriteInfoLogEntry(typeof(ReportAccess), "End.", "GenerateTicketReport");
        }

        /// <summary>
        /// Reads ticket identifiers from a report file: CSV files go to a FileInfo extension
        /// method, and XML files are tried first as a ticket report, then as a license report. It
        /// returns true whenever a report was loaded, even one that lists no tickets, and tickets
        /// starts as an empty list and errorInfo as an empty string.
        /// </summary>
        internal static bool GetTicketsFromReport(string reportFilePath, out List<string> tickets, out string errorInfo)
        {
            bool success = false;
            errorInfo = string.Empty;
            tickets = new List<string>();

            try
            {
                SessionManagerLogging.WriteInfoLogEntry(typeof(ReportAccess), "Start.", "GetTicketsFromReport");

                // This extension test is case-sensitive, unlike the writers, so a name such as
                // "a.CSV" takes the XML branch below.
                if (reportFilePath.EndsWith(".csv"))
                {
                    FileInfo file = new FileInfo(reportFilePath);
                    // The loader's outputs replace the empty list and message set above.
                    success = file.LoadFromCsvFile(out tickets, out errorInfo);
                }
                else
                {
                    string ticketErrorMessage;
                    string licenseErrorMessage;

                    // licenseErrorMessage is assigned only when this ticket check returns false,
                    // which is the only branch that reads it.
                    if (IsTicketReport(reportFilePath, out ticketErrorMessage))
                    {
                        TicketReport report = TicketReport.LoadFromFile(reportFilePath);
                        if (report != null)
                        {
                            success = true;
                            if (report.Tickets != null)
                            {
                                foreach (var ticket in report.Tickets)
                                {
                                    // Every ticket's Identification is added as it is, with no
                                    // filtering of empty values, unlike the license branch below.
                                    tickets.Add(ticket.Identification);
                                }
                            }
                        }
                    }
                    else if (IsLicenseReport(reportFilePath, out licenseErrorMessage))
                    {
                        LicenseReport report = LicenseReport.LoadFromFile(reportFilePath);
                        if (report != null)
                        {
                            success = true;
                            if (report.Licenses != null)
                            {
                                foreach (var license in report.Licenses)
                                {
                                    // Licenses without a ticket ID are skipped, and a ticket
                                    // shared by several licenses is added once per license, so
                                    // duplicates are possible.
                                    if (!String.IsNullOrEmpty(license.TicketID))
                                    {
                                        tickets.Add(license.TicketID);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Neither schema matched, so both validator messages are logged, success
                        // stays false, and tickets stays empty.
                        SessionManagerLogging.WriteErrorLogEntry(typeof(ReportAccess), "The file '" + reportFilePath + "' is no supported file. This errors occurred: '" + ticketErrorMessage + "', '" + licenseErrorMessage + "'", "GetTicketsFromReport");
                    }
                }

                SessionManagerLogging.WriteInfoLogEntry(typeof(ReportAccess), "End.", "GetTicketsFromReport");
            }
            catch (Exception ex)
            {
                // Unlike the schema checks, exceptions here are logged and then rethrown to the
                // caller.
                SessionManagerLogging.WriteExceptionLogEntry(typeof(ReportAccess), true, ex, "GetTicketsFromReport");
                throw;
            }

            return success;
        }
    }
}
