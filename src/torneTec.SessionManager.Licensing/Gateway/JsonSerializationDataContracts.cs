using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.SessionManager.Licensing.Gateway
{
    /// <summary>
    /// Implements the generic error message structure returned by the cdm gateway webmethods
    /// </summary>
    public class JsonMessage
    {
        /// <summary>
        /// Stays null when the reply carries no ReturnMessage, so callers must check it before
        /// reading the return code.
        /// </summary>
        public JsonReturnMessage ReturnMessage;

        public class JsonReturnMessage
        {
            public Int32 ReturnCode { get; set; }
            public string ErrorText { get; set; }
            public string InternalErrorCode { get; set; }
            public string InternalErrorText { get; set; }
            public string Version { get; set; }

            /// <summary>
            /// Flattens every field into one line for logging or exception text; null fields show
            /// as empty after the equals sign.
            /// </summary>
            public string GenerateMessageString()
            {
                return $"ReturnCode={ReturnCode}, ErrorText={ErrorText}, InternalErrorCode={InternalErrorCode}, InternalErrorText={InternalErrorText}, Version={Version}";
            }
        }
    }

    /// <summary>
    /// Mapping of the reply message for the cmdGatewayAccessSimulation method
    /// </summary>
    public class JsonGatewayAccessSimulation : JsonMessage
    {
        /// <summary>
        /// Plain string result; this reply carries no structured payload beyond the shared
        /// ReturnMessage.
        /// </summary>
        public string Result { get; set; }
    }

    /// <summary>
    /// Mapping of the reply message for the performDongleMigration method
    /// </summary>
    public class JsonPerformDongleMigration : JsonMessage
    {
        public JsonPerformDongleMigrationResult Result { get; set; }

        /// <summary>
        /// Data structure to hold information provided from the json reply message.
        /// </summary>
        public class JsonPerformDongleMigrationResult
        {
            /// <summary>
            /// Entries carry an OrderIndex, so consumers should apply updates by that index rather
            /// than by list position.
            /// </summary>
            public List<ContainerUpdate> ContainerUpdates { get; set; }
        }

        public class ContainerUpdate
        {
            /// <summary>
            /// Public fields rather than properties; the JSON serializer used must be able to map
            /// fields for these to be filled.
            /// </summary>
            public Int32 OrderIndex;
            public string SerialNo;
            public string TicketNo;
            public string UpdateContext;
            /// <summary>
            /// Unsigned, so a negative length in the reply fails deserialization instead of
            /// producing a negative value.
            /// </summary>
            public UInt32 Length;
            public string MD5;
        }
    }

    /// <summary>
    /// Mapping of the reply message for the getTicketsForActivationNumber method
    /// </summary>
    public class JsonGetTicketsForActivationNumber : JsonMessage
    {
        public JsonGetTicketsForActivationNumberResult Result { get; set; }

        /// <summary>
        /// Data structure that holds the tickets for activation number information
        /// </summary>
        public class JsonGetTicketsForActivationNumberResult
        {
            public string ActivationNo { get; set; }
            public List<string> TicketNos { get; set; }
        }
    }

    /// <summary>
    /// Mapping of the reply message for the confirmWibuKeyInvalidation method
    /// </summary>
    public class JsonConfirmWibuKeyInvalidation : JsonMessage
    {
        /// <summary>
        /// Result is a field here while some siblings use properties; both forms must stay readable
        /// by the deserializer.
        /// </summary>
        public JsonConfirmWibuKeyInvalidationResult Result;
        
        public class JsonConfirmWibuKeyInvalidationResult
        {
            public bool Status;
        }
    }

    /// <summary>
    /// Mapping of the reply message for the getWibuKeyUpdateContext method
    /// </summary>
    public class JsonGetWibuKeyUpdateContext : JsonMessage
    {
       /// <summary>
       /// Named after the dummy entry method but mapped to the update context reply; the shape is
       /// the same update context, length and hash trio.
       /// </summary>
       public JsonGetDummyWibuKeyEntryResult Result;

        /// <summary>
        /// Data structure that holds the cmdGatewayGetDummyWibuKeyEntry information
        /// </summary>
        public class JsonGetDummyWibuKeyEntryResult
        {
            public string UpdateContext { get; set; }
            /// <summary>
            /// Signed int here, unlike the UInt32 Length in the other update context results.
            /// </summary>
            public int Length { get; set; }
            public string Md5 { get; set; }
        }
    }

    /// <summary>
    /// Mapping of the reply message for the cmdGatewayGetTicketInformation and managementGetTicketInformation method
    /// </summary>
    [Serializable]
    public class JsonGetTicketInformation : JsonMessage
    {
        /// <summary>
        /// Public field so XmlSerializer writes it in Save and restores it in Load.
        /// </summary>
        public JsonGetTicketInformationResult Result;

        /// <summary>
        /// Save this instance of TicketInformation to the given file path
        /// </summary>
        public static void Save(JsonGetTicketInformation value, string filePath)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(JsonGetTicketInformation), "Start.", nameof(Save));

            try
            {
                // XmlSerializer needs a public parameterless constructor on every nested type;
                // adding a constructor with parameters alone breaks Save and Load.
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(JsonGetTicketInformation));
                // The using block flushes and closes the file before the End entry is logged.
                using (System.IO.TextWriter writer = new System.IO.StreamWriter(filePath))
                {
                    serializer.Serialize(writer, value);
                }
            }
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(JsonGetTicketInformation), true, ex, nameof(Save));
                SessionManagerLogging.WriteInfoLogEntry(typeof(JsonGetTicketInformation), "Exception will now be rethrown.", nameof(Save));
                throw;
            }

            SessionManagerLogging.WriteInfoLogEntry(typeof(JsonGetTicketInformation), "End.", nameof(Save));
        }

        /// <summary>
        /// Load the ticket information from the given file path 
        /// </summary>
        public static JsonGetTicketInformation Load(string filePath)
        {
            SessionManagerLogging.WriteInfoLogEntry(typeof(JsonGetTicketInformation), "Start.", nameof(Load));
            
            JsonGetTicketInformation value;
            try
            {
                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(JsonGetTicketInformation));
                using (System.IO.FileStream stream = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                {
                    // The cast is safe only because the serializer was built for this same type.
                    value = (JsonGetTicketInformation)serializer.Deserialize(stream);
                }
            } 
            catch (Exception ex)
            {
                SessionManagerLogging.WriteExceptionLogEntry(typeof(JsonGetTicketInformation), true, ex, nameof(Load));
                SessionManagerLogging.WriteInfoLogEntry(typeof(JsonGetTicketInformation), "Exception will now be rethrown.", nameof(Load));
                throw;
            }

            SessionManagerLogging.WriteInfoLogEntry(typeof(JsonGetTicketInformation), "End.", nameof(Load));
            return value;
        }

		/// <summary>
		/// Data structure that holds the ticket information returned by the gateway method managementGetTicketInformation
		/// </summary>
		[Serializable]
        public class JsonGetTicketInformationResult
        {
            /// <summary>
            /// Fields stay as strings, dates included, so they round-trip through XML without
            /// format conversion.
            /// </summary>
            public string TicketIdentification;
            public string CustomerIdentification;
            public string ClientIdentification;
            public string CreationDate;
            public bool TempBlocked;
            public string OrderIdentification;
            public Int64 OrderId;
            /// <summary>
            /// Arrays rather than lists; a missing element in the reply leaves this null, not
            /// empty.
            /// </summary>
            public JsonTicketLicense[] TicketLicense;
            /// <summary>
            /// Count as sent by the service; it is not checked against TicketLicense length.
            /// </summary>
            public Int32 TicketLicenseCount;

            [Serializable]
            public class JsonTicketLicense
            {
                public Int32 TicketLicenseId;
                public string Name;
                public string ItemIdentification;
                public bool ReturnAllowed;
                public string ReturnType;
                public bool SplitAllowed;
                public string ActivationType;
                public Int32 ActivationCountCurrent;
                public string NextActivation;
                public JsonLicensingSystem[] LicensingSystem;
                public JsonActivation[] Activation;
                public Int32 SplitLicenseQuantity;
                public bool LicensingSystemSwitchAllowed;
                public bool CanBeActivated;
                public JsonAdditionalInformation[] AdditionalInformation;

                [Serializable]
                public class JsonActivation
                {
                    public Int32 ActivationId;
                    public string ActivationStatus;
                    public string CmBoxSerial;
                    public string Comment;
                    /// <summary>
                    /// FirmCode is unsigned, matching the CodeMeter firm code range.
                    /// </summary>
                    public UInt32 FirmCode;
                    public string ActivationDate;
                    public string Kind;
                }

				/// <summary>
				/// Defines the newer entitlment information returned since wibu cm 6.3
				/// </summary>
				[Serializable]
                public class JsonLicensingSystem
                {
                    public Int32 Id;
                    public string Name;                  
                    public UInt32 FirmCode;
                    public Int32 ActivationCountMax;
                    public string TelephoneId;
                    public Int32 ActivationCountCurrent;
                    public JsonActivationScheme[] ActivationScheme;
                    /// <summary>
                    /// String here, while the license level CanBeActivated is bool; the reply
                    /// shapes differ.
                    /// </summary>
                    public string CanBeActivated;

                    [Serializable]
                    public class JsonActivationScheme 
                    {
                        public string Name;
                        public string CmActId;
                        public string ActivationMethod;
                        public string[] OperatingSystem;
                    }
                }

                [Serializable]
                public class JsonAdditionalInformation
                {
                    /// <summary>
                    /// Properties with public getters and setters so both the JSON and the XML
                    /// serializers can fill them.
                    /// </summary>
                    public string Key { get; set; }
                    public string Value { get; set; }
                }
            }
        }
    }

    /// <summary>
    /// Mapping of the reply message for the cmdGatewayGetTicketsInformation method
    /// </summary>
    public class JsonGetTicketsInformation : JsonMessage
    {
        /// <summary>
        /// Reuses the full ticket information type per entry, so each item holds its own
        /// ReturnMessage.
        /// </summary>
        public JsonGetTicketInformation[] Result;
    }

    /// <summary>
    /// Mapping of the reply message for the cmdGatewayGetLicenses method
    /// </summary>
    public class JsonGetLicenses : JsonMessage
    {
        public JsonGetLicensesResult Result;

        /// <summary>
        /// Data structure that holds the contents of the cmdGetLicenses method
        /// </summary>
        public class JsonGetLicensesResult
        {
            public string UpdateContext;
            public string Md5;
            /// <summary>
            /// Length and Md5 come with the update context so the receiver can check the payload
            /// before applying it.
            /// </summary>
            public UInt32 Length;
        }
    }

    /// <summary>
    /// Mapping of the reply message for the cmdGatewayReturnLicenses method
    /// </summary>
    public class JsonReturnLicenses : JsonMessage
    {
        public JsonReturnLicensesResult Result;

        /// <summary>
        /// Data structure that holds the cmdGatewayReturnLicenses method
        /// </summary>
        public class JsonReturnLicensesResult
        {
            public string UpdateContext;
            public string Md5;
            public UInt32 Length;
        }
    }

    /// <summary>
    /// Mapping of the reply message for the cmdGatewayConfirmLicenseUpdate method
    /// </summary>
    public class JsonConfirmLicenseUpdate : JsonMessage
    {
        public JsonConfirmLicenseUpdateResult Result;

        /// <summary>
        /// Data structure that holds the cmdGatewayConfirmLicenseUpdate method infromation
        /// </summary>
        public class JsonConfirmLicenseUpdateResult
        {
            public bool Status;
        }
    }

    /// <summary>
    /// Mapping of the reply message for the cmdGatewayGetLicenseInformationFile method
    /// </summary>
    public class JsonGetLicenseInformationFile : JsonMessage
    {
        public JsonGetLicenseInformationFileResult Result;

        /// <summary>
        /// Data structure that holds the cmdGatewayGetLicenseInformationFile method content
        /// </summary>
        public class JsonGetLicenseInformationFileResult
        {
            /// <summary>
            /// Will be the contents of the xml zip of the dongle info.
            /// </summary>
            public string LicenseInformationFile;
            public string Md5;
            /// <summary>
            /// Length and Md5 describe LicenseInformationFile, letting the caller check the
            /// payload.
            /// </summary>
            public UInt32 Length;
        }
    }

    /// <summary>
    /// Mapping of the reply message for the cmdGatewayGetLicenseUpdateAgain method
    /// </summary>
    public class JsonGetLicenseUpdateAgain : JsonMessage
    {
        public JsonGetLicenseUpdateAgainResult Result;

        /// <summary>
        /// Data structure that holds the cmdGatewayGetLicenseUpdateAgain method content
        /// </summary>
        public class JsonGetLicenseUpdateAgainResult
        {
            public string UpdateContext;
            public string Md5;
            public UInt32 Length;
        }
    }

    /// <summary>
    /// Mapping of the reply message for the ManagementGetServiceStatus method
    /// </summary>
    public class JsonGetServiceStatus : JsonMessage
    {
        public JsonGetServiceStatusResult Result;

        /// <summary>
        /// Data structure that holds the ManagementGetServiceStatus method content
        /// </summary>
        public class JsonGetServiceStatusResult
        {
            public bool TicketService { get; set; }
            public bool WibuBoxInvalidationService { get; set; }
            public bool ActivationNoService { get; set; }
            /// <summary>
            /// Each flag reports one gateway sub-service; a false value means that part is
            /// unavailable.
            /// </summary>
            public bool torneTecLicenseGateway { get; set; }
        }
    }

	/// <summary>
	/// Mapping of the reply message for the ManagementGetInvalidationStatus method.
	/// Can be used to identify if dongles are invalidated and making use of an FBC payload.
	/// </summary>
	public class JsonGetInvalidationStatus : JsonMessage
    {
        public JsonGetInvalidationStatusResult Result;

        /// <summary>
        ///  Data structure that holds the ManagementGetInvalidationStatus method content
        /// </summary>
        public class JsonGetInvalidationStatusResult
        {
            public bool CanInvalidate { get; set; }
            public bool HasdSPACEEntry { get; set; }
            public bool IsInvalidated { get; set; }
            public string SerialNo { get; set; }
            public string Dongle { get; set; }
        }
    }

	/// <summary>
	/// Mapping of the reply message for the getConstraintInformation method. Holds the return data for one ticket license
	/// </summary>
	public class JsonGetConstraintInformation : JsonMessage
    {
        public JsonGetConstraintInformationResult Result;

        /// <summary>
        /// Information for each constraint per license
        /// </summary>
        public class JsonConstraint
        {
            public int OrderIndex { get; set; }
            public string Name { get; set; }
            public string ConjunctionType { get; set; }
            /// <summary>
            /// Property name is spelled ContraintType, and it must match the reply key to be
            /// filled.
            /// </summary>
            public string ContraintType { get; set; }
            public string Description { get; set; }
            /// <summary>
            /// Unsigned to match the CodeMeter product code range.
            /// </summary>
            public UInt32 ProductCode { get; set; }
        }

        /// <summary>
        /// Contraint information per license
        /// </summary>
        public class JsonConstraintInfo
        {
            public List<JsonConstraint> Constraints { get; set; }
            public int TicketLicenseId { get; set; }
        }

		/// <summary>
		/// Constraints for all licenses of one ticket
		/// </summary>
        public class JsonGetConstraintInformationResult
        {
            public string TicketNo { get; set; }
            public List<JsonConstraintInfo> LicenseConstraints { get; set; }
        }
    }

    /// <summary>
    /// Mapping of the reply messages to the cmdGatewayGetTicketsByContext method
    /// Gets a list of tickets (current and archived) by license context information
    /// </summary>
    public class JsonGetTicketsByContext : JsonMessage
    {
        public JsonGetTicketsByContextResult Result;

        public class JsonGetTicketsByContextResult
        {
            public string SerialNo;
            public List<string> TicketNos;
        }
    }

	/// <summary>
	/// Mapping of the reply messages to the cmdGatewayGetContextInformation method
	/// </summary>
	public class JsonGetContextInformation : JsonMessage
    {
        public JsonGetContextInformationResult Result;

		/// <summary>
		/// Result data includes the firm code, cm act id and cm container serial number of the license context
		/// </summary>
        public class JsonGetContextInformationResult
        {
            /// <summary>
            /// Firm code and CmActId are unsigned and fit the CodeMeter ranges.
            /// </summary>
            public uint FirmCode;
            public uint CmActId;
            public string Serial;
        }
    }

    /// <summary>
    /// Mapping of the reply messages to the cmdGatewayGetTicketForIdTornetec method.
    /// Returns the ticket number based on the name of the license file on the tornetec card
    /// </summary>
    public class JsonGetTicketForIdTornetec : JsonMessage
    {
        public JsonGetTicketForIdTornetecResult Result;

        public class JsonGetTicketForIdTornetecResult
        {
            public string TicketNo;
        }
    }

    /// <summary>
    /// Mapping of the reply message for the cmdGatewayMigrateToUniversalFirmCode method.
    /// </summary>
    public class JsonMigrateToUniversalFirmCode : JsonMessage
    {
        public JsonMigrateToUniversalFirmCodeResult Result;

        public class JsonMigrateToUniversalFirmCodeResult
        {
            public string SerialNo;
            public string TicketNo;
        }
    }

    /// <summary>
    /// Mapping of the reply message for the legacy installation files request.
    /// </summary>
    public class JsonGetLegacyInstallationFiles : JsonMessage
    {
        public JsonGetLegacyInstallationFilesResult Result;
        /// <summary>
        /// Data structure to hold information provided from the json reply message.
        /// </summary>
        public class JsonGetLegacyInstallationFilesResult
        {
            public string Keys;
            public string License;
            /// <summary>
            /// The decoded arrays are not set by any code shown here and stay null after
            /// deserialization unless set elsewhere.
            /// </summary>
            public byte[] KeysDecoded;
            public byte[] LicenseDecoded;
        }
    }
}
