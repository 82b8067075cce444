/*
 * Names used for the job-list XML file: the file name, the XPath that selects jobs, the root and
 * job element names, and the attribute names each job carries.
 */
namespace torneTec.Common.Help.HelpInstallerHandler.Helper
{
    /// <summary>
    /// The xml constants.
    /// </summary>
    public class XmlConstants
    {
        #region Fields

        public const string JobFile = "HelpInstallerJobs.xml";

        /// <summary>
        /// The leading "//" matches Job elements at any depth, not only direct children of the
        /// root.
        /// </summary>
        public const string XpathExpressionJobs = "//Job";

        public const string XmlElementNamesHelpInstallerRoot = "HelpInstallerJobs";
        public const string XmlElementNamesHelpInstallerJob = "Job";

        public const string XmlAttributeNamesState = "State";
        public const string XmlAttributeNamesAdded = "Added";
        public const string XmlAttributeNamesGuid = "Guid";
        public const string XmlAttributeNamesFile = "File";
        public const string XmlAttributeNamesArguments = "Arguments";

        #endregion Fields
    }
}
