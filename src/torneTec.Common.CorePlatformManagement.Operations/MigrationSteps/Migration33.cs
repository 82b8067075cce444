/*
 * Edits a hardware topology document in place in two passes and always reports true. The board
 * pass numbers PE base carrier boards per grandparent node and writes that number into an
 * identifying Slot property. It then removes the identifying attribute from the Name and blanks
 * BoardName. The channel set pass picks channel sets by exact Name and asks Helper to place one
 * functionality after another, using a different pair per name.
 */
namespace torneTec.Common.CorePlatformManagement.Operations.MigrationSteps
{
    using System;
    using System.Collections.Generic;
    using System.Xml;

    using torneTec.CommonOperationsImplementations.ApplicationData;
    using torneTec.CommonOperationsImplementations.DataTransformation;

    /// <summary>
    /// Provides migration methods for the platform manager desktop, version 2021-A.
    /// </summary>
    public static class Migration33
    {
        /// <summary>
        /// Migrates the plug-in boards and the channel sets.
        /// </summary>
        /// <param name="documentToMigrate">The hardware topology document to migrate.</param>
        /// <returns>Indicates whether the migration step yielded a migrated hardware topology.</returns>
        public static bool Migrate(XmlDocument documentToMigrate)
        {
            MigratePluginBoards(documentToMigrate);

            // Each pass selects its own entity type, boards first, then channel sets.
            MigrateChannelSets(documentToMigrate);

            return true;
        }

        #region MigratePluginBoards

        private static void MigratePluginBoards(XmlDocument documentToMigrate)
        {
            // For the PE boards DS6331-PE Base Carrier, DS6333-PE Base Carrier, and DS6334-PE Base Carrier, set the slot to 1, 2, 3, etc. and remove the label which was previously used instead of the slot identification
            var boards = documentToMigrate.SelectNodes("//" + XmlNames.ExchangeEntity + "[@" + XmlNames.ExchangeEntityType + "='Board']");
            if (boards == null)
                return;

            // Counts matched boards per grandparent node, keyed by node reference, so numbering
            // restarts at 1 for each grandparent and follows document order.
            var peBoards = new Dictionary<XmlNode, int>();

            foreach (XmlElement board in boards)
            {
                if (Auxiliary.TryGetProperty(board, "Name", out var entityName) && !string.IsNullOrEmpty(entityName.InnerText))
                {
                    // Name prefixes select the boards: the DS6333 test requires the "-PE" part,
                    // while DS6331 and DS6334 match any continuation.
                    if (entityName.InnerText.StartsWith("DS6331") || entityName.InnerText.StartsWith("DS6333-PE") || entityName.InnerText.StartsWith("DS6334"))
                    {
                        var pcieDevice = board.ParentNode?.ParentNode;
                        // Boards without a grandparent are skipped and get no slot.
                        if (pcieDevice == null)
                            continue;

                        int boardCount;
                        // TryGetValue leaves boardCount at 0 for an unseen grandparent, so the
                        // first board gets 1. For example, two DS6331 boards under one grandparent
                        // and a DS6334 under another get slots 1, 2 and 1.
                        if (!peBoards.TryGetValue(pcieDevice, out boardCount))
                        {
                            peBoards.Add(pcieDevice, ++boardCount);
                        }
                        else
                        {
                            peBoards[pcieDevice] = ++boardCount;
                        }

                        // A missing Slot is appended with the count. An existing one has its text
                        // overwritten and is marked identifying through the attribute.
                        if (!Auxiliary.TryGetProperty(board, "Slot", out var entitySlot))
                        {
                            Auxiliary.AppendNewProperty(documentToMigrate, board, "Slot", boardCount.ToString(), true);
                        }
                        else
                        {
                            entitySlot.InnerText = boardCount.ToString();
                            entitySlot.SetAttribute(XmlNames.ExchangePropertyIdentifying, XmlNames.ExchangePropertyIdentifyingTrue);
                        }

                        // Once the slot identifies the board, the Name no longer carries the
                        // identifying attribute.
                        entityName.RemoveAttribute(XmlNames.ExchangePropertyIdentifying);

                        // Remove previously added label which is replaced by the slot identification
                        if (Auxiliary.TryGetProperty(board, "BoardName", out var entityBoardName))
                        {
                            // The BoardName element is kept, but its text is cleared.
                            entityBoardName.InnerText = string.Empty;
                        }
                    }
                }
            }
        }
        #endregion MigratePluginBoards

        #region MigrateChannelSets

        private static void MigrateChannelSets(XmlDocument documentToMigrate)
        {
            var channelSets = documentToMigrate.SelectNodes("//" + XmlNames.ExchangeEntity + "[@" + XmlNames.ExchangeEntityType + "='ChannelSet']");

            if (channelSets == null)
                return;

            foreach (XmlNode channelSet in channelSets)
            {
                XmlElement productName;
                XmlElement functionalities;
                // Only channel sets with both a Name and a Functionality property are changed.
                if (Auxiliary.TryGetProperty(channelSet, "Name", out productName)
                    && Auxiliary.TryGetProperty(channelSet, "Functionality", out functionalities))
                {
                    var value = productName.InnerText;
                    // Each case passes the functionality to place first and the anchor second.
                    // Analog In 1 and Analog In 4 place the same item after different anchors, as
                    // do Analog In 2/5 and Analog In 16.
                    switch (value)
                    {
                        case "Analog In 1":
                            Helper.MoveFunctionalityAfter(documentToMigrate, functionalities, "Injection Ignition Extended", "Analog In");
                            break;

                        case "Analog In 4":
                            Helper.MoveFunctionalityAfter(documentToMigrate, functionalities, "Injection Ignition Extended", "Analog Burst In");
                            break;

                        case "Analog In 2":
                        case "Analog In 5":
                            Helper.MoveFunctionalityAfter(documentToMigrate, functionalities, "Voltage In", "Analog In Out");
                            break;

                        case "Analog In 16":
                            Helper.MoveFunctionalityAfter(documentToMigrate, functionalities, "Voltage In", "Analog Burst In");
                            break;

                        case "Flexible In 1":
                        case "Flexible In 2":
                        case "Flexible In 3":
                            Helper.MoveFunctionalityAfter(documentToMigrate, functionalities, "Injection Ignition Extended", "Injection Ignition In");
                            break;

                        case "Flexible In/Out 1":
                            Helper.MoveFunctionalityAfter(documentToMigrate, functionalities, "Sine Encoder In", "Encoder In");
                            break;
                    }
                }
            }
        }
        #endregion MigrateChannelSets
    }
}
