/*
 * Calls listing, reports, licence transfer and gateway queries directly, without the shell. Each
 * test instance gets its own temporary folder, created in the constructor and deleted with its
 * contents in Dispose; report files are written there and read back. Tickets come from a fixed
 * JSON reply and the container from fixed box info, so expected messages can name it "130-12345".
 * Gateway queries run inside a RefusingGateway using block with JsonCall.UrlBase pointed at it,
 * and after the block a call to the same URL is expected to fail on the client side.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web.Script.Serialization;
using LicenseGateway;
using torneTec.SessionManager.Licensing;
using torneTec.SessionManager.Licensing.Gateway;
using torneTec.SessionManager.Licensing.Report;
using Xunit;

namespace torneTec.Tests.Licensing
{
    /// <summary>
    /// 039's jobs as the licence GUI calls them, against the CodeMeter stand-in (no container, every
    /// request refused) and the refusing loopback gateway.
    /// </summary>
    public class LicensingTests : IDisposable
    {
        /// <summary>
        /// One licence named "Calibration" in ticket "T-4711"; the ticket report test looks for
        /// that name and identification in the written files.
        /// </summary>
        private const string TicketJson =
            "{\"ReturnMessage\":{\"ReturnCode\":0},\"Result\":{\"TicketIdentification\":\"T-4711\",\"CreationDate\":\"2026-01-02T03:04:05\"," +
            "\"TicketLicenseCount\":1,\"TicketLicense\":[{\"TicketLicenseId\":7,\"Name\":\"Calibration\",\"ItemIdentification\":\"42\",\"CanBeActivated\":true," +
            "\"LicensingSystem\":[],\"Activation\":[],\"AdditionalInformation\":[]}]}}";

        /// <summary>
        /// A new GUID per test instance, so tests never meet each other's report files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "l1-" + Guid.NewGuid().ToString("N"));

        public LicensingTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private static CmTicket Ticket()
        {
            return new CmTicket(new JavaScriptSerializer().Deserialize<JsonGetTicketInformation>(TicketJson));
        }

        private static CmContainer Container()
        {
            var box = new CodeMeter.CmBoxInfo { BoxMask = 130, SerialNumber = 12345 };
            return new CmContainer(new CmContainerInfo(box, CmContainerType.Act, CmContainerLocation.Local));
        }

        [Fact]
        public void Listing_FindsNoContainerAndNoServer()
        {
            Assert.Empty(CmContainer.GetLocalDongles());
            Assert.Empty(CmContainer.GetLocalActContainers());
            Assert.Empty(CmContainer.GetLanDongles());
            Assert.Empty(CmContainer.GetLanActContainers());
            Assert.Empty(CmServer.GetServerAddresses());
        }

        [Fact]
        public void LicenseReport_IsWrittenAsValidXml_AndCsvNeedsLicenses()
        {
            string xml = Path.Combine(dir, "licenses.xml");
            string csv = Path.Combine(dir, "licenses.csv");
            // GetLicenseEntries over no containers, so the report holds no licences.
            var licenses = CmContainer.GetLicenseEntries(new List<CmContainer>());

            ReportAccess.GenerateLicenseReport(licenses, xml);
            // The same licences written to a .csv path; the last assertion shows that no CSV file
            // is written for an empty licence list, while the XML one is.
            ReportAccess.GenerateLicenseReport(licenses, csv);

            Assert.True(ReportAccess.IsLicenseReport(xml, out string error), error);
            Assert.False(ReportAccess.IsTicketReport(xml, out _));
            // An empty licence report still parses, and its ticket list is empty.
            Assert.True(ReportAccess.GetTicketsFromReport(xml, out List<string> tickets, out _));
            Assert.Empty(tickets);
            Assert.False(File.Exists(csv));
        }

        [Fact]
        public void TicketReport_XmlAndCsv_GiveTheTicketsBack()
        {
            string xml = Path.Combine(dir, "tickets.xml");
            string csv = Path.Combine(dir, "tickets.csv");

            ReportAccess.GenerateTicketReport(new List<CmTicket> { Ticket() }, xml);
            // Ticket reports do write CSV, and reading either form gives back the one ticket
            // identification.
            ReportAccess.GenerateTicketReport(new List<CmTicket> { Ticket() }, csv);

            Assert.True(ReportAccess.IsTicketReport(xml, out string error), error);
            Assert.Contains("Name=\"Calibration\"", File.ReadAllText(xml));
            Assert.True(ReportAccess.GetTicketsFromReport(xml, out List<string> fromXml, out _));
            Assert.Equal(new[] { "T-4711" }, fromXml);
            Assert.True(ReportAccess.GetTicketsFromReport(csv, out List<string> fromCsv, out _));
            Assert.Equal(new[] { "T-4711" }, fromCsv);
        }

        [Fact]
        public void Report_ThatBreaksTheSchema_IsNotSupported()
        {
            string file = Path.Combine(dir, "other.xml");
            // A ticket report whose SchemaVersion the reader rejects; the error text names that
            // attribute.
            File.WriteAllText(file, "<TicketReport SchemaVersion=\"9.9\" Date=\"2026-01-01T00:00:00\" FirmCode=\"1\" />");

            Assert.False(ReportAccess.IsTicketReport(file, out string error));
            Assert.Contains("SchemaVersion", error);
            Assert.False(ReportAccess.GetTicketsFromReport(file, out List<string> tickets, out _));
            Assert.Empty(tickets);
            // A path that doesn't exist is reported as unsupported instead of throwing.
            Assert.False(ReportAccess.IsSupportedReport(Path.Combine(dir, "missing.xml")));
        }

        [Fact]
        public void Activation_Update_AndBorrow_AreRefused()
        {
            CmContainer container = Container();
            var tickets = new List<CmTicket> { Ticket() };

            CallResult activation = LicenseTransfer.ActivateLicenses(container, tickets, false);
            Assert.Equal(CallResultType.CodeMeterError, activation.Type);
            // The message names the container as BoxMask-SerialNumber, here 130 and 12345.
            Assert.Equal("Failed to generate a remote context buffer for the Code Meter container '130-12345'.", activation.Message);

            CallResult update = LicenseTransfer.UpdateLicenses(container, tickets);
            Assert.Equal(CallResultType.ClientError, update.Type);
            Assert.Contains("can not be applied for a license update", update.Message);

            var license = new CmLicenseEntry(container, new CodeMeter.CmBoxEntry2 { FirmCode = 6000107, ProductCode = 1000 });
            CallResult borrow = container.BorrowLicense(license, 3600);
            Assert.Equal(CallResultType.ClientError, borrow.Type);
            Assert.StartsWith("Failed to borrow license", borrow.Message);

            Assert.Equal(string.Empty, CmContainer.CreateCmActContainer(Constants.CmActIdActDefault));
        }

        [Fact]
        public void GatewayQueries_AreRefusedByTheGateway()
        {
            using (var gateway = new RefusingGateway())
            {
                JsonCall.UrlBase = gateway.Url;

                CallResult query = new JsonCall().GetTicketInformation("T-4711", out JsonGetTicketInformation information);
                // A reply carrying an error code maps to ServerReportedError, with the gateway's
                // text as Message and its return code in JsonMessage.
                Assert.Equal(CallResultType.ServerReportedError, query.Type);
                Assert.Equal(RefusingGateway.RefusedText, query.Message);
                Assert.Equal(RefusingGateway.RefusedReturnCode, query.JsonMessage.ReturnMessage.ReturnCode);

                CallResult offline = LicenseTransfer.ActivateOrUpdateLicenses("context", new List<CmTicket> { Ticket() }, out string update);
                Assert.NotEqual(CallResultType.Ok, offline.Type);
                Assert.Equal(string.Empty, update);
                // At least two requests reached the gateway: the ticket query and at least one
                // from the offline activation.
                Assert.True(gateway.RequestCount >= 2);
            }

            // The gateway is gone but UrlBase still points at it, so the call cannot connect and
            // is classed as a client error.
            CallResult unreachable = new JsonCall().GetServiceStatus(out _);
            Assert.Equal(CallResultType.ClientError, unreachable.Type);
        }
    }
}
