/*
 * Rewrites hardware XML from the 1.2 to the 1.3 layout, walking only the entities provided by the
 * first ResolvedHardwareSystems relation. Boards found directly there only get channel Id rework.
 * Children of units are dispatched by type. Routers on DS2680 units get their DSNumber renamed.
 * Boards holding ToIOChannelSets run four rewrite helpers in a fixed order. Other DS2655 boards
 * gain a UserFpga entity numbered by getNextId. Slot 1 of a DS2680 unit loses a fixed set of pins.
 * Every helper reports whether it changed anything, and that result is OR-ed into anyChange.
 */
using torneTec.CommonOperationsImplementations.ApplicationData;
using torneTec.CommonOperationsImplementations.DataTransformation;
using System;
using System.Collections.Generic;
using System.Xml;

namespace torneTec.Common.CorePlatformManagement.Operations.MigrationSteps
{
    /// <summary>
    /// Migration step from model version 1.2 to 1.3.
    /// </summary>
    public static class Migration12
    {
        /// <summary>
        /// Executes the migration step.
        /// </summary>
        /// <param name="documentToMigrate">To be changed instance of an XmlDocument which contains hardware data.</param>
        /// <param name="getNextId">Gets the next id to be used in the hardware system identification.</param>
        /// <returns>Indicates if a change of the given document took place.</returns>
        public static bool Migrate(XmlDocument documentToMigrate, Func<long> getNextId)
        {
            // The trailing [1] picks the first such relation under each parent, so several can
            // still match; only Item(0) below is used.
            string boardNamesxPath = $"//{XmlNames.ExchangeRelation}[@{XmlNames.ExchangeRelationName}='ResolvedHardwareSystems'][1]";
            XmlNodeList hwSystemIdentifications = documentToMigrate.SelectNodes(boardNamesxPath);
            // A document without this relation is left untouched and reported as unchanged.
            if (hwSystemIdentifications == null || hwSystemIdentifications.Count == 0)
                return false;

            XmlNode hwSystemList = hwSystemIdentifications.Item(0);

            // Relative to the relation: its entities, their ToProvidedElements relation, then
            // every child element of that relation.
            string boardnxPath = $"./{XmlNames.ExchangeEntity}/{XmlNames.ExchangeRelation}[@{XmlNames.ExchangeRelationName}='ToProvidedElements']/*";
            XmlNodeList providedElements = hwSystemList?.SelectNodes(boardnxPath);
            if (providedElements == null)
                return false;

            bool anyChange = false;

            // Only Board and Unit entities are handled; any other type is skipped without change.
            foreach (XmlElement entityEl in providedElements)
            {
                string entityType = entityEl.GetAttribute(XmlNames.ExchangeEntityType);
                if (entityType == "Board")
                {
                    // Non-short-circuit | makes the helper run even when anyChange is already
                    // true; the helper is placed left so it is always evaluated.
                    anyChange = RemoveOldIdentificationOfChannelsAndSetNewOne(documentToMigrate, entityEl) | anyChange;
                }
                else if (entityType == "Unit")
                {
                    // if the unit has child relation to a board then the board needs some adjustments
                    if (Auxiliary.TryGetChildRelation(entityEl, "ToProvidedElements", out XmlElement toProvidedElements))
                    {
                        // A prefix test, so any ProductName starting with DS2680 counts. A unit
                        // without ProductName is treated as not DS2680.
                        bool isDs2680 = false;
                        if (Auxiliary.TryGetProperty(entityEl, "ProductName", out XmlElement productName))
                        {
                            isDs2680 = productName.InnerText.StartsWith("DS2680");
                        }

                        // now start iterating the childs of the identified unit (Slot, Board or Router nodes)
                        foreach (XmlElement childOfUnit in toProvidedElements.ChildNodes)
                        {
                            entityType = childOfUnit.GetAttribute(XmlNames.ExchangeEntityType);
                            // Routers of DS2680 units are never processed further, renamed or not.
                            // A DSNumber already reading DS2680RT no longer matches, so a second
                            // run reports no change here.
                            if (isDs2680 && entityType == "Router")
                            {
                                if (Auxiliary.TryGetProperty(childOfUnit, "DSNumber", out XmlElement dsNumber) &&
                                    dsNumber.InnerText == "DS2680")
                                {
                                    dsNumber.InnerText = "DS2680RT";
                                    anyChange = true;
                                }

                                continue;
                            }

                            if (entityType == "Board")
                            {
                                // The four steps run in this order. Removing ToIOChannelSets first
                                // means the later XPath searches below the board no longer see
                                // anything that was under that relation.
                                if (Auxiliary.TryGetChildRelation(childOfUnit, "ToIOChannelSets", out XmlElement iocns))
                                {
                                    // remove old id representations and add new one to board
                                    anyChange = RemoveOldIdentificationOfBoardAndSetNewOne(documentToMigrate, childOfUnit, iocns) | anyChange;

                                    // remove old id representations and add new one to potentials
                                    anyChange = RemoveOldIdentificationOfPotentialsAndSetNewOne(documentToMigrate, childOfUnit) | anyChange;

                                    // remove child relations to channels from channelsets
                                    anyChange = RemoveOldIdentificationOfChannelSets(childOfUnit) | anyChange;

                                    // remove old id representations and add new ones to channels
                                    anyChange = RemoveOldIdentificationOfChannelsAndSetNewOne(documentToMigrate, childOfUnit) | anyChange;

                                    // Skipping here means the DS2655 branch below is reached only
                                    // by boards without ToIOChannelSets.
                                    continue;
                                }

                                if (Auxiliary.TryGetProperty(childOfUnit, "DSNumber", out XmlElement dsNumber) &&
                                    dsNumber.InnerText == "DS2655")
                                {
                                    // getNextId is invoked before the call, so an id is consumed
                                    // even when the board lacks ToProvidedElements and nothing is
                                    // added.
                                    anyChange = AddUserFpgaDataToDs2655BaseModule(documentToMigrate, childOfUnit, getNextId.Invoke()) | anyChange;
                                }

                                continue;
                            }

                            // The out variable number is reused later for each pin's Number
                            // property.
                            if (isDs2680 && entityType == "Slot" &&
                                Auxiliary.TryGetProperty(childOfUnit, "Number", out XmlElement number) &&
                                number.InnerText == "1")
                            {
                                Action<XmlElement, bool> tbCleanup;

                                // tbCleanup is assigned and used only inside this branch.
                                if (Auxiliary.TryGetChildRelation(childOfUnit, "ToProvidedElements", out XmlElement toProvidedPins))
                                {
                                    // Pin Number values are compared as exact strings against
                                    // these fixed entries.
                                    HashSet<string> boardPinNumbersToBeDeleted = new HashSet<string>() { "2209", "2308", "2407", "2309", "2408", "2307", "2109", "2108", "2208", "2207", "2107", "2508", "2506", "2507" };
                                    List<XmlElement> childToBeRemoved = new List<XmlElement>();
                                    // tbCleanup used to prepare which endpoints shouldn't be cleaned up in BoardPin cleanup
                                    Dictionary<string, XmlElement> tbKeyAdded = new Dictionary<string, XmlElement>();

                                    // Called with append false for a pin about to be deleted, it
                                    // records each ExchangeEntity found under ToEncompassingPort
                                    // of the pin's referenced elements, keyed by entity id; the
                                    // first one seen per id is kept. Called with append true for a
                                    // surviving pin, each ExchangeEntityref whose id was recorded
                                    // is handed to Auxiliary.ReplaceElement together with the
                                    // recorded entity, so that entity reaches a later pin that
                                    // refers to it by id.
                                    tbCleanup = (XmlElement slotPin, bool append) =>
                                    {
                                        if (Auxiliary.TryGetChildRelation(slotPin, "ToReferencedElements", out XmlElement toRef))
                                        {
                                            XmlElement toProvEntity;
                                            foreach (XmlElement toProvPin in toRef)
                                            {
                                                if (!Auxiliary.TryGetChildRelation(toProvPin, "ToEncompassingPort", out toProvEntity))
                                                    continue;

                                                foreach (XmlElement item in toProvEntity)
                                                {
                                                    if (item.Name == XmlNames.ExchangeEntity && !append)
                                                    {
                                                        string piId = item.GetAttribute(XmlNames.ExchangeEntityId);
                                                        if (!tbKeyAdded.ContainsKey(piId))
                                                            tbKeyAdded[piId] = item;
                                                    }
                                                    else if ((item.Name == XmlNames.ExchangeEntityref) && append)
                                                    {
                                                        string piId = item.GetAttribute(XmlNames.ExchangeEntityrefId);
                                                        if (tbKeyAdded.ContainsKey(piId))
                                                        {
                                                            Auxiliary.ReplaceElement(toProvEntity, item, tbKeyAdded[piId]);
                                                            // Dropping the key lets each recorded entity be
                                                            // placed once; later references to the same id stay
                                                            // references. The lambda writes the captured outer
                                                            // anyChange.
                                                            tbKeyAdded.Remove(piId);
                                                            anyChange = true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    };

                                    // One pass in document order. An entity recorded from a
                                    // deleted pin can only be passed to pins that come after it,
                                    // and surviving pins before it are never revisited.
                                    foreach (XmlElement boardPin in toProvidedPins)
                                    {
                                        if (Auxiliary.TryGetProperty(boardPin, "Number", out number))
                                        {
                                            if (boardPinNumbersToBeDeleted.Contains(number.InnerText))
                                            {
                                                tbCleanup(boardPin, false);
                                                // Deletion is deferred to a list because removing
                                                // children of toProvidedPins while enumerating it
                                                // would disturb the enumeration.
                                                childToBeRemoved.Add(boardPin);
                                            }
                                            else if (tbKeyAdded.Count > 0)
                                            {
                                                tbCleanup(boardPin, true);
                                            }
                                        }
                                    }

                                    // Removal happens only after every pin has been scanned, so
                                    // entities were recorded before their pins disappear.
                                    foreach (XmlElement itemToBeRemoved in childToBeRemoved)
                                    {
                                        toProvidedPins.RemoveChild(itemToBeRemoved);
                                        anyChange = true;
                                    }
                                }
                            }

                            // do not process any other elements
                        }
                    }
                }
            }

            return anyChange;
        }

        /// <summary>
        /// Builds a UserFpga entity carrying newId as its id and a fixed set of property values,
        /// then appends it to the board's ToProvidedElements relation. Returns false and adds
        /// nothing when that relation is missing; newId is then unused.
        /// </summary>
        private static bool AddUserFpgaDataToDs2655BaseModule(XmlDocument documentToMigrate, XmlElement ds2655Board, long newId)
        {
            if (Auxiliary.TryGetChildRelation(ds2655Board, "ToProvidedElements", out XmlElement toProvidedEntities))
            {
                XmlElement userFpgaEntity = documentToMigrate.CreateElement(XmlNames.ExchangeEntity);
                userFpgaEntity.SetAttribute(XmlNames.ExchangeEntityType, "UserFpga");
                userFpgaEntity.SetAttribute(XmlNames.ExchangeEntityId, Convert.ToString(newId));
                Auxiliary.AppendNewProperty(documentToMigrate, userFpgaEntity, "Name", "50", true);
                Auxiliary.AppendNewProperty(documentToMigrate, userFpgaEntity, "HardwareFunctionalityType", "50", false);
                Auxiliary.AppendNewProperty(documentToMigrate, userFpgaEntity, "FpgaDevice", "XILINX Kintex-7 160T", false);
                Auxiliary.AppendNewProperty(documentToMigrate, userFpgaEntity, "LogicCells", "162240", false);
                Auxiliary.AppendNewProperty(documentToMigrate, userFpgaEntity, "BlockRam", "11700 kbit", false);
                Auxiliary.AppendNewProperty(documentToMigrate, userFpgaEntity, "DspSlices", "600", false);
                Auxiliary.AppendNewProperty(documentToMigrate, userFpgaEntity, "FpgaUserVersion", "1.6.6", false);
                Auxiliary.AppendNewProperty(documentToMigrate, userFpgaEntity, "ModuleCount", "5", false);
                toProvidedEntities.AppendChild(userFpgaEntity);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Always returns true, because the ToIOChannelSets relation passed in is removed
        /// unconditionally. The DSNumber property, when present, is marked identifying.
        /// </summary>
        private static bool RemoveOldIdentificationOfBoardAndSetNewOne(XmlDocument documentToMigrate, XmlElement board, XmlElement toIoChannelSets)
        {
            board.RemoveChild(toIoChannelSets);

            if (Auxiliary.TryGetProperty(board, "DSNumber", out XmlElement dSNumber))
            {
                dSNumber.SetAttribute(XmlNames.ExchangePropertyIdentifying, XmlNames.ExchangePropertyIdentifyingTrue);
            }

            // The old ToReferencedElements relation stays in place; its children are cloned into a
            // new identifying ToReferencedConnectors relation.
            if (Auxiliary.TryGetChildRelation(board, "ToReferencedElements", out XmlElement toReferencedConnectors))
            {
                XmlElement toReferencedConnectors2 = documentToMigrate.CreateElement(XmlNames.ExchangeRelation);
                toReferencedConnectors2.SetAttribute(XmlNames.ExchangeRelationName, "ToReferencedConnectors");
                toReferencedConnectors2.SetAttribute(XmlNames.ExchangeRelationIdentifying, XmlNames.ExchangeRelationIdentifyingTrue);
                foreach (XmlNode refElement in toReferencedConnectors.ChildNodes)
                {
                    // Clone copies the node with its subtree, so the originals remain under the
                    // old relation.
                    XmlNode toBeInserted = refElement.Clone();
                    toReferencedConnectors2.AppendChild(toBeInserted);
                }

                // The two PrependChild calls run in sequence, so the final order starts with
                // ToEncompassingPort, then ToReferencedConnectors, then the existing children.
                board.PrependChild(toReferencedConnectors2);
            }

            // In the calling path the board sits inside a unit's ToProvidedElements relation. The
            // parent is therefore that relation and the grandparent is the unit, whose id the new
            // ToEncompassingPort reference carries.
            XmlElement encompassingSubHardwareSystem = (XmlElement)board.ParentNode?.ParentNode;
            if (encompassingSubHardwareSystem != null)
            {
                XmlElement toEncomPortRelation = documentToMigrate.CreateElement(XmlNames.ExchangeRelation);
                toEncomPortRelation.SetAttribute(XmlNames.ExchangeRelationName, "ToEncompassingPort");
                toEncomPortRelation.SetAttribute(XmlNames.ExchangeRelationIdentifying, XmlNames.ExchangeRelationIdentifyingTrue);
                XmlElement toEncomPortEntityRef = documentToMigrate.CreateElement(XmlNames.ExchangeEntityref);
                toEncomPortEntityRef.SetAttribute(XmlNames.ExchangeEntityrefId, encompassingSubHardwareSystem.GetAttribute(XmlNames.ExchangeEntityId));
                toEncomPortRelation.AppendChild(toEncomPortEntityRef);
                board.PrependChild(toEncomPortRelation);
            }

            return true;
        }

        /// <summary>
        /// Searches Potential entities at any depth below the board. Each one loses its
        /// ToReferencedPins relation. A Potential whose parent relation is named
        /// ToReferencedElements also gets a prepended identifying ToEncompassingPort reference to
        /// the board's id. Potentials under other relations only lose ToReferencedPins.
        /// </summary>
        private static bool RemoveOldIdentificationOfPotentialsAndSetNewOne(XmlDocument documentToMigrate, XmlElement board)
        {
            string xpathToIoPotentials = $".//{XmlNames.ExchangeEntity}[@{XmlNames.ExchangeEntityType}='Potential']";
            XmlNodeList iocnetPotentials = board.SelectNodes(xpathToIoPotentials);
            if (iocnetPotentials == null)
                return false;

            bool anyChange = false;

            // loop through all potentials to give each of them an encompassing board reference for an unique identification
            foreach (XmlNode iocnetPotential in iocnetPotentials)
            {
                if (Auxiliary.TryGetChildRelation(iocnetPotential, "ToReferencedPins", out XmlElement toIoChannels))
                {
                    iocnetPotential.RemoveChild(toIoChannels);
                    anyChange = true;
                }

                XmlElement parentRef = (XmlElement)iocnetPotential.ParentNode;
                // The parent of a node selected by this XPath is an element, so the cast holds;
                // the name check limits the new reference to potentials held directly by a
                // ToReferencedElements relation.
                if (parentRef != null && parentRef.GetAttribute(XmlNames.ExchangeRelationName) == "ToReferencedElements")
                {
                    anyChange = true;
                    
                    XmlElement toEncomPortRelation = documentToMigrate.CreateElement(XmlNames.ExchangeRelation);
                    toEncomPortRelation.SetAttribute(XmlNames.ExchangeRelationName, "ToEncompassingPort");
                    toEncomPortRelation.SetAttribute(XmlNames.ExchangeRelationIdentifying, XmlNames.ExchangeRelationIdentifyingTrue);
                    XmlElement toEncomPortEntityRef = documentToMigrate.CreateElement(XmlNames.ExchangeEntityref);
                    toEncomPortEntityRef.SetAttribute(XmlNames.ExchangeEntityrefId, board.GetAttribute(XmlNames.ExchangeEntityId));
                    toEncomPortRelation.AppendChild(toEncomPortEntityRef);
                    iocnetPotential.PrependChild(toEncomPortRelation);
                }
            }

            return anyChange;
        }

        /// <summary>
        /// Removes the ToIOChannels relation from each ChannelSet entity still below the board. It
        /// returns true only if at least one relation was removed.
        /// </summary>
        private static bool RemoveOldIdentificationOfChannelSets(XmlElement board)
        {
            bool changed = false;

            string xpathToBoard = $".//{XmlNames.ExchangeEntity}[@{XmlNames.ExchangeEntityType}='ChannelSet']";
            XmlNodeList ioChannelSets = board.SelectNodes(xpathToBoard);
            if (ioChannelSets == null)
                return false;

            foreach (XmlNode ioChannelSet in ioChannelSets)
            {
                if (Auxiliary.TryGetChildRelation(ioChannelSet, "ToIOChannels", out XmlElement ioChannels))
                {
                    ioChannelSet.RemoveChild(ioChannels);
                    changed = true;
                }
            }

            return changed;
        }

        /// <summary>
        /// Handles every Channel or BusIOChannel entity below the given node, including boards that
        /// lie directly under the hardware system. Each one loses ToReferencedPotentials and ends
        /// up with an identifying Id property. The method returns true whenever at least one
        /// channel is found, even if its Id already existed.
        /// </summary>
        private static bool RemoveOldIdentificationOfChannelsAndSetNewOne(XmlDocument documentToMigrate, XmlElement board)
        {
            string xpathToIoChannels = $".//{XmlNames.ExchangeEntity}[@{XmlNames.ExchangeEntityType}='Channel' or @{XmlNames.ExchangeEntityType}='BusIOChannel']";
            XmlNodeList iocnetPotentials = board.SelectNodes(xpathToIoChannels);
            if (iocnetPotentials == null)
                return false;

            bool anyChange = false;

            foreach (XmlNode iocnetPotential in iocnetPotentials)
            {
                if (Auxiliary.TryGetChildRelation(iocnetPotential, "ToReferencedPotentials", out XmlElement toIoChannels))
                {
                    iocnetPotential.RemoveChild(toIoChannels);
                }

                // all ChannelTypes have to get its own id
                if (!Auxiliary.TryGetProperty(iocnetPotential, "Id", out XmlElement idProperty))
                {
                    string theId;

                    // Name text is preferred for the new Id. Without a Name, the Number text is
                    // used: Number 3 gives "Channel 3".
                    if (!Auxiliary.TryGetProperty(iocnetPotential, "Name", out XmlElement nameProperty))
                    {
                        Auxiliary.TryGetProperty(iocnetPotential, "Number", out XmlElement numberProperty);
                        theId = $"Channel " + numberProperty.InnerText;
                    }
                    else
                    {
                        theId = nameProperty.InnerText;
                    }

                    idProperty = documentToMigrate.CreateElement(XmlNames.ExchangeProperty);
                    idProperty.SetAttribute(XmlNames.ExchangePropertyName, "Id");
                    idProperty.InnerText = theId;
                    iocnetPotential.AppendChild(idProperty);
                }

                // An existing Id is only re-marked identifying, so running the step again adds no
                // duplicate Id.
                idProperty.SetAttribute(XmlNames.ExchangePropertyIdentifying, XmlNames.ExchangePropertyIdentifyingTrue);
                
                anyChange = true;
            }

            return anyChange;
        }
    }
}
