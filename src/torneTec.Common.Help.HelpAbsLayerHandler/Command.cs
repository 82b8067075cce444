/*
 * Holds one help request as a mutable set of properties behind ICommand: product identity and
 * version, server and domain data, the help target to open, and a group of error flags. No
 * property is checked when it is set, so any combination can be stored. The three query methods
 * read the current values on each call, so they reflect whatever was assigned last.
 */
using System;
using torneTec.Common.Help.HelpAbsLayerHandler.Interfaces;
using torneTec.Common.Help.HelpAbsLayerHelper;
using static torneTec.Common.Help.HelpAbsLayerHelper.Enums;

namespace torneTec.Common.Help.HelpAbsLayerHandler
{
	public class Command : ICommand
	{
		public string Caller { get; set; }
		public string ProductName { get; set; }
		public string ProductUniqueId { get; set; }
		public string ProductVersion { get; set; }
		public string ProductVersionMajor { get; set; }
		public string ProductVersionMinor { get; set; }
		public string Server { get; set; }
		public string AccessIdentifier { get; set; }
		public string Domain { get; set; }
		public string MultiDomainValue { get; set; }
		public bool IsUsingMultiDomainValue { get; set; }
		public CommandType CommandType { get; set; }
		public string Context { get; set; }
		/// <summary>
		/// Nullable, so besides true and false it can stay unset as null.
		/// </summary>
		public bool? ShowNavigator { get; set; }
		public string SearchText { get; set; }
		public string Scope { get; set; }
		public string Type { get; set; }
		public bool IsValid { get; set; }
		public InternalHelpDeskType InternalHelpDeskType { get; set; }
		public bool OpenMerged { get; set; }
		public string HelpFileName { get; set; }
		public string HelpFilePath { get; set; }
		public string HelpLocation { get; set; }
		public string HelpDocId { get; set; }
		public string HelpTopicTitle { get; set; }
		public bool Show { get; set; }
		
		public string Verb { get; set; }
		public string Url { get; set; }

        public string MasterHelpsetId { get; set; }
        public string HelpsetId { get; set; }
        public string ExternalId { get; set; }
        public string Anchor { get; set; }
        public bool OpenInNewWindow { get; set; }
        public string Release { get; set; }
        public string Language { get; set; }

        /// <summary>
        /// These five flags are the only inputs HasErrors reads, so a flag added here is not
        /// reported unless it is also added there.
        /// </summary>
        public bool ErrorProductFound { get; set; }
        public bool ErrorVersionNotFound { get; set; }
        public bool ErrorDomainNotFound { get; set; }
        public bool ErrorSoftwareIdNotFound { get; set; }
        public bool ErrorProductVersionNotUnique { get; set; }

        /// <summary>
        /// Returns true if at least one error or warning is present. Otherwise false.
        /// </summary>
        public bool HasErrors()
        {
            // Stops at the first flag that is set; with all five false, as on a freshly built
            // Command, it returns false.
            return ErrorProductFound || ErrorVersionNotFound || ErrorProductVersionNotUnique || ErrorDomainNotFound
                || ErrorSoftwareIdNotFound;
        }

		/// <summary>
		/// Returns true if command has a context id. Otherwise false.
		/// </summary>
		public bool HasContextId()
		{
			// Null and empty both count as absent, but a value made only of spaces counts as
			// present.
			return !string.IsNullOrEmpty(Context);
		}

		/// <summary>
		/// Returns true if command has a domain. Otherwise false.
		/// </summary>
		public bool HasDomain()
		{
			// Same test as HasContextId, applied to Domain.
			return !string.IsNullOrEmpty(Domain);
		}
	}
}
