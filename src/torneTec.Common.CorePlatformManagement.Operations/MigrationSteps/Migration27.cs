/*
 * Removes the SlaveApuCount and CylinderMax properties from every Board entity that has them.
 * Then, for the channel sets named exactly in the switch, it has Helper place the Analog Burst In
 * functionality after Analog In. Both passes edit the passed document in place, and the step
 * always reports true.
 */
namespace torneTec.Common.CorePlatformManagement.Operations.MigrationSteps
{
    using System.Xml;

    using torneTec.CommonOperationsImplementations.ApplicationData;
    using torneTec.CommonOperationsImplementations.DataTransformation;

    /// <summary>
    /// Provides migration methods up to the Migration2 hardware topology implementation.
    /// </summary>
    public static class Migration27
    {
        /// <summary>
        /// Migrates the hardware topology according to the hardware I/O board functionality of Migration2.
        /// </summary>
        /// <param name="documentToMigrate">The hardware topology document to migrate.</param>
        /// <returns>Indicates whether the migration step yielded a migrated hardware topology.</returns>
        public static bool Migrate(XmlDocument documentToMigrate)
        {
            MigrateHardwareTopology(documentToMigrate);

            return true;
        }

        #region MigrateHardwareTopology

        private static void MigrateHardwareTopology(XmlDocument documentToMigrate)
        {
            var boards = documentToMigrate.SelectNodes("//" + XmlNames.ExchangeEntity + "[@" + XmlNames.ExchangeEntityType + "='Board']");
            if (boards == null)
                return;

            foreach (XmlNode board in boards)
            {
                // Both lookups finish before either removal, so the second lookup sees the board
                // unchanged; a board with only one of the properties loses just that one.
                var hasSlaveApuCount = Auxiliary.TryGetProperty(board, "SlaveApuCount", out var slaveApuCount);
                var hasCylinderMax = Auxiliary.TryGetProperty(board, "CylinderMax", out var cylinderMax);

                if (hasSlaveApuCount) board.RemoveChild(slaveApuCount);
                if (hasCylinderMax) board.RemoveChild(cylinderMax);
            }

            var channelSets = documentToMigrate.SelectNodes("//" + XmlNames.ExchangeEntity + "[@" + XmlNames.ExchangeEntityType + "='ChannelSet']");

            foreach (XmlNode channelSet in channelSets)
            {
                XmlElement productName;
                XmlElement functionalities;
                // Channel sets lacking a Name or a Functionality property are skipped. The Name
                // must equal a case label exactly, so "Analog In 2", for example, is left alone.
                if (Auxiliary.TryGetProperty(channelSet, "Name", out productName)
                    && Auxiliary.TryGetProperty(channelSet, "Functionality", out functionalities))
                {
                    var value = productName.InnerText;
                    switch (value)
                    {
                        case "Flexible In 1":
                        case "Flexible In 2":
                        case "Flexible In 3":
                        case "Analog In 1":
                        case "Analog In 4":
                        case "Analog In 6":
                            // The same single move is applied to all six listed channel sets.
                            Helper.MoveFunctionalityAfter(documentToMigrate, functionalities, "Analog Burst In", "Analog In");
                            break;
                    }
                }
            }
        }

        #endregion MigrateHardwareTopology
    }
}
