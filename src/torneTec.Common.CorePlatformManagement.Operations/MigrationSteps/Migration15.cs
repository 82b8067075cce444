using torneTec.CommonOperationsImplementations.ApplicationData;
using torneTec.CommonOperationsImplementations.DataTransformation;
using System.Xml;

namespace torneTec.Common.CorePlatformManagement.Operations.MigrationSteps
{
    /// <summary>
    /// Migration step from model version 1.5 to 1.6.
    /// </summary>
    public static class Migration15
    {
        /// <summary>
        /// Executes the migration step.
        /// </summary>
        /// <param name="documentToMigrate">To be changed instance of an XmlDocument which contains hardware data.</param>
        /// <returns>Indicates if a change of the given document took place.</returns>
        public static bool Migrate(XmlDocument documentToMigrate)
        {
            return ShortenLongHardwareNames(documentToMigrate);
        }

        /// <summary>
        /// Shortens all hardware names exceeding 32 bytes.
        /// </summary>
        /// <param name="documentToMigrate">To be changed instance of an XmlDocument which contains hardware data.</param>
        /// <returns>Indicates if a change of the given document took place.</returns>
        private static bool ShortenLongHardwareNames(XmlDocument documentToMigrate)
        {
            // Names are shortened for these four entity types only.
            XmlNodeList racks = documentToMigrate.SelectNodes($"//{XmlNames.ExchangeEntity}[@{XmlNames.ExchangeEntityType}='Rack']");
            XmlNodeList units = documentToMigrate.SelectNodes($"//{XmlNames.ExchangeEntity}[@{XmlNames.ExchangeEntityType}='Unit']");
            XmlNodeList boards = documentToMigrate.SelectNodes($"//{XmlNames.ExchangeEntity}[@{XmlNames.ExchangeEntityType}='Board']");
            XmlNodeList rtpcs = documentToMigrate.SelectNodes($"//{XmlNames.ExchangeEntity}[@{XmlNames.ExchangeEntityType}='Rtpc']");

            if (racks == null || units == null || boards == null || rtpcs == null)
                return false;

            bool anyChange = ShortenLongHardwareNamesProperty(racks, "Name");
            anyChange = ShortenLongHardwareNamesProperty(units, "Name") | anyChange;
            anyChange = ShortenLongHardwareNamesProperty(boards, "Name") | anyChange;
            anyChange = ShortenLongHardwareNamesProperty(rtpcs, "Name") | anyChange;
            // MemberOfRack holds a rack name, so it is shortened with the same 32-byte rule to
            // keep matching the shortened rack Names.
            anyChange = ShortenLongHardwareNamesProperty(units, "MemberOfRack") | anyChange;
            anyChange = ShortenLongHardwareNamesProperty(boards, "MemberOfRack") | anyChange;
            anyChange = ShortenLongHardwareNamesProperty(rtpcs, "MemberOfRack") | anyChange;
            // SystemName of Rtpc entities is shortened too, and receives the same treatment.
            anyChange = ShortenLongHardwareNamesProperty(rtpcs, "SystemName") | anyChange;
            return anyChange;
        }

        /// <summary>
        /// Shortens the given property on each entity to at most 32 bytes. Entities without that
        /// property are skipped.
        /// </summary>
        private static bool ShortenLongHardwareNamesProperty(XmlNodeList nodes, string propertyName)
        {
            bool anyChange = false;
            // The buffer is shared across iterations and is only read when ShortenToBytes reports
            // that it shortened the value.
            string shortened = null;
            foreach (XmlElement entityEl in nodes)
            {
                if (Auxiliary.TryGetProperty(entityEl, propertyName, out XmlElement property) &&
                    Auxiliary.ShortenToBytes(property.InnerText, 32, ref shortened))
                {
                    property.InnerText = shortened;
                    anyChange = true;
                }
            }
            return anyChange;
        }
    }
}
