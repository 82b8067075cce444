using torneTec.CommonOperationsImplementations.ApplicationData;
using torneTec.CommonOperationsImplementations.DataTransformation;
using System.Xml;

namespace torneTec.Common.CorePlatformManagement.Operations.MigrationSteps
{
    /// <summary>
    /// Migration step from model version 1.9 to 1.10.
    /// </summary>
    public static class Migration19
    {
        /// <summary>
        /// Executes the migration step.
        /// </summary>
        /// <param name="documentToMigrate">To be changed instance of an XmlDocument which contains hardware data.</param>
        /// <returns>Indicates if a change of the given document took place.</returns>
        public static bool Migrate(XmlDocument documentToMigrate)
        {
            // Always reports a change, even when no EthernetAdapterSet exists.
            MigrateEthernetAdapterSets(documentToMigrate);

            return true;
        }

        /// <summary>
        /// Migrates all ethernet adapter sets to the newer model version.
        /// </summary>
        /// <param name="documentToMigrate">To be migrated file content.</param>
        private static void MigrateEthernetAdapterSets(XmlDocument documentToMigrate)
        {
            // Every adapter set gets the same fixed Name and ChannelType, no matter what values it
            // had before.
            XmlNodeList ethernetAdapterSets = documentToMigrate.SelectNodes(
                "//" + XmlNames.ExchangeEntity + "[@" + XmlNames.ExchangeEntityType + "='EthernetAdapterSet']");

            if (ethernetAdapterSets == null)
                return;

            foreach (XmlElement ethernetAdapterSet in ethernetAdapterSets)
            {
                if (Auxiliary.TryGetProperty(ethernetAdapterSet, "Name", out XmlElement nameProperty))
                {
                    nameProperty.InnerText = "Ethernet Adapter 1 (Onboard)";
                }

                if (Auxiliary.TryGetProperty(ethernetAdapterSet, "ChannelType", out XmlElement channelTypeProperty))
                {
                    channelTypeProperty.InnerText = "Ethernet Adapter 1";
                }
            }
        }
    }
}
