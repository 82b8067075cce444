/*
 * Declares the mutable help request that the parser and the other handler interfaces share.
 * ProtocolParser.Parse writes the server, access identifier, command type and query values into
 * it, and the mapping reader, resolver, XML serializer and viewers each take an ICommand as input.
 * Every property is read-write, so any stage can overwrite what an earlier one set.
 */
namespace torneTec.Common.Help.HelpAbsLayerHandler.Interfaces
{
    using torneTec.Common.Help.HelpAbsLayerHelper;
    using static torneTec.Common.Help.HelpAbsLayerHelper.Enums;

    public interface ICommand
    {
        #region Properties

        /// <summary>
        /// ProtocolParser copies the one Caller query value into Caller, ProductName and
        /// ProductUniqueId alike.
        /// </summary>
        string Caller { get; set; }

        string ProductName { get; set; }

        string ProductUniqueId { get; set; }

        string ProductVersion { get; set; }
        /// <summary>
        /// Kept as text; the parser stores the query value without checking that it is numeric.
        /// </summary>
        string ProductVersionMajor { get; set; }

        string ProductVersionMinor { get; set; }

        string Server { get; set; }

        string AccessIdentifier { get; set; }

        string Domain { get; set; }

        string MultiDomainValue { get; set; }

        bool IsUsingMultiDomainValue { get; set; }

        CommandType CommandType { get; set; }

        string Context { get; set; }

        /// <summary>
        /// The parser sets null when the ShowNavigator query value is empty, contains a comma or is
        /// not a bool.
        /// </summary>
        bool? ShowNavigator { get; set; }

        string SearchText { get; set; }

        string Scope { get; set; }

        string Type { get; set; }

        bool IsValid { get; set; }

        InternalHelpDeskType InternalHelpDeskType { get; set; }

        bool OpenMerged { get; set; }

        string HelpFileName { get; set; }

        string HelpFilePath { get; set; }

        string HelpLocation { get; set; }

        string HelpDocId { get; set; }

        string HelpTopicTitle { get; set; }

        bool Show { get; set; }

        string Verb { get; set; }

        string Url { get; set; }

        string MasterHelpsetId { get; set; }

        string HelpsetId { get; set; }

        string ExternalId { get; set; }

        string Anchor { get; set; }

        bool OpenInNewWindow { get; set; }

        string Release { get; set; }

        string Language { get; set; }
        bool ErrorProductFound { get; set; }

        bool ErrorVersionNotFound { get; set; }

        bool ErrorProductVersionNotUnique { get; set; }

        bool ErrorDomainNotFound { get; set; }
        bool ErrorSoftwareIdNotFound { get; set; }

        #endregion

        #region Methods

        bool HasErrors();

        bool HasContextId();

        bool HasDomain();

        #endregion
    }
}
