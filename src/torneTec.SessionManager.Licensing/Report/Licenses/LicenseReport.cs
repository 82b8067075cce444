/*
 * Defines the XML-serializable classes of the licence report: the root's attributes, a list of
 * licence entries, and for each entry its current container, borrow information and the borrows it
 * lent out. Serialize and Deserialize share one XmlSerializer for the root type, and SaveToFile
 * and LoadFromFile wrap them with file reads and writes. A value attribute that has a bool
 * ...Specified twin is written only when the twin is true, so a caller setting such a value must
 * set its flag as well.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace torneTec.SessionManager.Licensing.Report.Licenses
{
    /// <summary>
    /// The licence report (LicenseReport.xsd): the licences of the containers at hand.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class LicenseReport
    {
        /// <summary>
        /// Built on first use by Serializer and reused after that by every report instance.
        /// </summary>
        private static XmlSerializer serializer;

        /// <summary>
        /// A new report starts with an empty list, so code that adds licences doesn't have to
        /// create it first.
        /// </summary>
        public LicenseReport()
        {
            this.Licenses = new List<LicenseReportLicense>();
        }

        /// <summary>
        /// Each entry becomes a License element inside a Licenses wrapper element.
        /// </summary>
        [XmlArrayItem("License", IsNullable = false)]
        public List<LicenseReportLicense> Licenses { get; set; }

        [XmlAttribute]
        public SchemaVersion SchemaVersion { get; set; }

        /// <summary>
        /// XmlSerializer writes this as xs:dateTime: a Local value carries its UTC offset, a Utc
        /// value ends in Z, and an Unspecified value has neither.
        /// </summary>
        [XmlAttribute]
        public DateTime Date { get; set; }

        [XmlAttribute(DataType = "normalizedString")]
        public string User { get; set; }

        [XmlAttribute]
        public string IPAddress { get; set; }

        /// <summary>
        /// Held as text, so the digits are passed through as they are and are not checked as a
        /// number here.
        /// </summary>
        [XmlAttribute(DataType = "nonNegativeInteger")]
        public string FirmCode { get; set; }

        /// <summary>
        /// Serialize and Deserialize both go through this one instance.
        /// </summary>
        private static XmlSerializer Serializer => serializer ?? (serializer = new XmlSerializer(typeof(LicenseReport)));

        /// <summary>
        /// Virtual, so SaveToFile writes whatever text an override returns.
        /// </summary>
        public virtual string Serialize()
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                Serializer.Serialize(memoryStream, this);
                // Rewinds the stream after writing, or ReadToEnd would start at the end and return
                // an empty string.
                memoryStream.Seek(0, SeekOrigin.Begin);
                using (StreamReader streamReader = new StreamReader(memoryStream))
                {
                    return streamReader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Malformed XML, or a root element other than LicenseReport, makes the serializer throw,
        /// and nothing here catches it.
        /// </summary>
        public static LicenseReport Deserialize(string xml)
        {
            using (StringReader stringReader = new StringReader(xml))
            {
                return (LicenseReport)Serializer.Deserialize(XmlReader.Create(stringReader));
            }
        }

        /// <summary>
        /// Failure is reported through the return value and the out exception instead of being
        /// thrown. A newline is added after the XML, and an existing file is overwritten.
        /// </summary>
        public virtual bool SaveToFile(string fileName, out Exception exception)
        {
            // Set before the try so the out parameter is null on the success path.
            exception = null;
            try
            {
                File.WriteAllText(fileName, Serialize() + Environment.NewLine);
                return true;
            }
            catch (Exception e)
            {
                exception = e;
                return false;
            }
        }

        /// <summary>
        /// Unlike SaveToFile, errors from reading the file or parsing it propagate to the caller.
        /// </summary>
        public static LicenseReport LoadFromFile(string fileName)
        {
            return Deserialize(File.ReadAllText(fileName));
        }
    }

    [Serializable]
    [XmlType(AnonymousType = true)]
    public class LicenseReportLicense
    {
        public Container CurrentContainer { get; set; }

        public LicenseReportLicenseBorrowInfo BorrowInfo { get; set; }

        /// <summary>
        /// No constructor creates this list, so on a new entry it stays null until it is set.
        /// </summary>
        [XmlArrayItem("BorrowedItem", IsNullable = false)]
        public List<LicenseReportLicenseBorrowedItem> BorrowedItems { get; set; }

        [XmlAttribute(DataType = "normalizedString")]
        public string Name { get; set; }

        [XmlAttribute(DataType = "normalizedString")]
        public string TicketID { get; set; }

        [XmlAttribute(DataType = "normalizedString")]
        public string LicenseIdentifier { get; set; }

        [XmlAttribute(DataType = "normalizedString")]
        public string ComponentIdentifier { get; set; }

        [XmlAttribute(DataType = "nonNegativeInteger")]
        public string ProductCode { get; set; }

        [XmlAttribute(DataType = "nonNegativeInteger")]
        public string LicenseQuantity { get; set; }

        [XmlAttribute(DataType = "normalizedString")]
        public string Type { get; set; }

        [XmlAttribute(DataType = "normalizedString")]
        public string FeatureMap { get; set; }

        [XmlAttribute(DataType = "normalizedString")]
        public string LingerTime { get; set; }

        [XmlAttribute]
        public bool IsLocal { get; set; }

        /// <summary>
        /// Decides whether IsLocal is written. When reading, the serializer sets it to true if the
        /// attribute is present. Every ...Specified property below works the same way for its
        /// value.
        /// </summary>
        [XmlIgnore]
        public bool IsLocalSpecified { get; set; }

        [XmlAttribute]
        public DateTime ActivationTime { get; set; }

        [XmlIgnore]
        public bool ActivationTimeSpecified { get; set; }

        [XmlAttribute]
        public DateTime ExpirationTime { get; set; }

        [XmlIgnore]
        public bool ExpirationTimeSpecified { get; set; }

        [XmlAttribute]
        public DateTime MaintenancePeriodStart { get; set; }

        [XmlIgnore]
        public bool MaintenancePeriodStartSpecified { get; set; }

        [XmlAttribute]
        public DateTime MaintenancePeriodEnd { get; set; }

        [XmlIgnore]
        public bool MaintenancePeriodEndSpecified { get; set; }

        [XmlAttribute]
        public DateTime UsagePeriodStartTime { get; set; }

        [XmlIgnore]
        public bool UsagePeriodStartTimeSpecified { get; set; }

        [XmlAttribute]
        public DateTime UsagePeriodEndTime { get; set; }

        [XmlIgnore]
        public bool UsagePeriodEndTimeSpecified { get; set; }

        [XmlAttribute]
        public bool IsBorrowable { get; set; }

        [XmlIgnore]
        public bool IsBorrowableSpecified { get; set; }

        [XmlAttribute]
        public bool IsBorrowed { get; set; }

        [XmlIgnore]
        public bool IsBorrowedSpecified { get; set; }
    }

    /// <summary>
    /// Where a borrowed licence comes from and until when it is borrowed.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class LicenseReportLicenseBorrowInfo
    {
        [XmlAttribute(DataType = "normalizedString")]
        public string BorrowID { get; set; }

        [XmlAttribute(DataType = "normalizedString")]
        public string SourceContainer { get; set; }

        [XmlAttribute]
        public DateTime ExpirationTime { get; set; }

        [XmlIgnore]
        public bool ExpirationTimeSpecified { get; set; }

        [XmlAttribute]
        public bool Expired { get; set; }

        [XmlIgnore]
        public bool ExpiredSpecified { get; set; }
    }

    /// <summary>
    /// One borrow of a licence that a borrow server lent out.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class LicenseReportLicenseBorrowedItem
    {
        [XmlAttribute(DataType = "normalizedString")]
        public string BorrowID { get; set; }

        [XmlAttribute(DataType = "normalizedString")]
        public string Container { get; set; }

        /// <summary>
        /// Has no Specified twin, so it is always written, even when left at DateTime.MinValue.
        /// </summary>
        [XmlAttribute]
        public DateTime BorrowTime { get; set; }

        [XmlAttribute]
        public DateTime ExpirationTime { get; set; }

        [XmlIgnore]
        public bool ExpirationTimeSpecified { get; set; }
    }

    /// <summary>
    /// The container that holds a licence, and the server it is reached on.
    /// </summary>
    [Serializable]
    public class Container
    {
        /// <summary>
        /// Both are strings, so a null value is left out of the XML.
        /// </summary>
        [XmlAttribute(DataType = "normalizedString")]
        public string Serial { get; set; }

        [XmlAttribute]
        public string IPAddress { get; set; }
    }
}
