using System.IO;

namespace torneTec.SessionManager.Licensing.Properties
{
    /// <summary>
    /// The part's resources: the container descriptions, the schemas of the two reports (embedded
    /// from Report/*.xsd) and the templates of the containers that CreateCmActContainer creates.
    /// The templates are licence data that doesn't ship here: they are empty, and creating a
    /// container fails as it does when the licensing system refuses the template.
    /// </summary>
    internal static class Resources
    {
        internal static string CmContainer_Description_CmActIdDongle => "torneTec CmDongle";

        internal static string CmContainer_Description_CmActIdActBorrowTarget => "torneTec borrow container";

        internal static string CmContainer_Description_CmActIdActDefault => "torneTec activation container";

        internal static string CmContainer_Description_CmActIdActArchive => "torneTec archive container";

        internal static string CmContainer_Description_CmActIdActCrypt => "torneTec Crypt Container";

        internal static string LicenseReport => ReadSchema("LicenseReport.xsd");

        internal static string TicketReport => ReadSchema("TicketReport.xsd");

        internal static byte[] torneTec_Activation_Container => new byte[0];

        internal static byte[] torneTec_Activation_Container__HA => new byte[0];

        internal static byte[] torneTec_Activation_Container_TestUfc => new byte[0];

        internal static byte[] torneTec_Activation_Container__HA__TestUfc => new byte[0];

        internal static byte[] torneTec_Borrow_Container => new byte[0];

        internal static byte[] torneTec_Borrow_Container_TestUfc => new byte[0];

        private static string ReadSchema(string name)
        {
            using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("torneTec.SessionManager.Licensing.Report." + name))
            using (StreamReader reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
