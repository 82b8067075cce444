/*
 * Defines the XML-serializable classes for a ticket's main licence in the ticket report and for
 * the containers it is on. Optional value attributes are paired with a ...Specified flag that
 * decides whether XmlSerializer writes them. IsActivated and the three Can... flags have no such
 * flag, so they are always written. This Container holds only a serial and is a separate type from
 * the licence report's Container.
 */
using System;
using System.Xml.Serialization;

namespace torneTec.SessionManager.Licensing.Report.Tickets
{
    /// <summary>
    /// The main licence of a ticket in the ticket report (TicketReport.xsd).
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class TicketReportTicketLicense
    {
        /// <summary>
        /// Written as a child element, and left out when null, as RecentContainer is too.
        /// </summary>
        public Container CurrentContainer { get; set; }

        public Container RecentContainer { get; set; }

        [XmlAttribute(DataType = "normalizedString")]
        public string Name { get; set; }

        [XmlAttribute(DataType = "normalizedString")]
        public string LicenseIdentifier { get; set; }

        [XmlAttribute(DataType = "nonNegativeInteger")]
        public string ProductCode { get; set; }

        [XmlAttribute(DataType = "nonNegativeInteger")]
        public string LicenseQuantity { get; set; }

        [XmlAttribute]
        public bool IsLocal { get; set; }

        [XmlIgnore]
        public bool IsLocalSpecified { get; set; }

        [XmlAttribute]
        public DateTime MaintenancePeriodEnd { get; set; }

        [XmlIgnore]
        public bool MaintenancePeriodEndSpecified { get; set; }

        [XmlAttribute]
        public DateTime ExpirationTime { get; set; }

        [XmlIgnore]
        public bool ExpirationTimeSpecified { get; set; }

        /// <summary>
        /// Kept as a single text value, unlike the separate start and end times of the licence
        /// report.
        /// </summary>
        [XmlAttribute(DataType = "normalizedString")]
        public string UsagePeriod { get; set; }

        [XmlAttribute(DataType = "normalizedString")]
        public string LingerTime { get; set; }

        [XmlAttribute]
        public bool IsActivated { get; set; }

        [XmlAttribute]
        public bool IsConfirmed { get; set; }

        [XmlIgnore]
        public bool IsConfirmedSpecified { get; set; }

        [XmlAttribute]
        public bool CanBeActivated { get; set; }

        [XmlAttribute]
        public bool CanBeDeactivated { get; set; }

        [XmlAttribute]
        public bool CanBeUpdated { get; set; }
    }

    /// <summary>
    /// A container that a ticket's licence is or was activated on.
    /// </summary>
    [Serializable]
    public class Container
    {
        [XmlAttribute(DataType = "normalizedString")]
        public string Serial { get; set; }
    }
}
