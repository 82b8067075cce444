/*
 * Rewrites a hardware topology XML document in place in two passes over entities chosen by their
 * type attribute. The first pass visits Board entities and matches parts of their Name property.
 * For some boards it overwrites two count properties. For names containing DS6311 it reworks the
 * potentials under the ToProvidedElements relation around a chosen connector pin. The second pass
 * visits ChannelSet entities with an exact Name and edits their Functionality list by appending,
 * removing, or handing items to Helper. The IDs of potentials removed in the first pass are kept
 * for the FlexRay 2 case of the second pass, so boards must be handled first.
 */
namespace torneTec.Common.CorePlatformManagement.Operations.MigrationSteps
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;

    using torneTec.CommonOperationsImplementations.ApplicationData;
    using torneTec.CommonOperationsImplementations.DataTransformation;

    /// <summary>
    /// Provides migration methods for the second version of the original hardware topology implementation.
    /// </summary>
    public static class Migration26
    {
        /// <summary>
        /// Migrates items for which the original hardware topology implementation did not provide enough functionality.
        /// </summary>
        /// <param name="documentToMigrate">The hardware topology document to migrate.</param>
        /// <returns>Indicates whether the migration step yielded a migrated hardware topology.</returns>
        public static bool Migrate(XmlDocument documentToMigrate)
        {
            // The step is unconditional: Migrate reports true whatever the document holds,
            // including a document with no boards or channel sets.
            MigrateMissingFunctionality(documentToMigrate);

            return true;
        }

        #region MigrateMissingFunctionality

        private static void MigrateMissingFunctionality(XmlDocument documentToMigrate)
        {
            var boards = documentToMigrate.SelectNodes("//" + XmlNames.ExchangeEntity + "[@" + XmlNames.ExchangeEntityType + "='Board']");
            if (boards == null)
                return;

            // Holds the ID attribute of each potential removed in the VBAT branch below, gathered
            // over all boards of the document and read later by the FlexRay 2 case; the set keeps
            // one entry per ID.
            var vbatConnectorIds = new HashSet<string>();

            foreach (XmlNode board in boards)
            {
                XmlElement productName;
                // Boards without a Name property are left untouched.
                if (Auxiliary.TryGetProperty(board, "Name", out productName))
                {
                    var value = productName.InnerText;
                    // The name checks are substring tests tried in order, so a name containing
                    // several product codes takes only the first matching branch; a name with both
                    // DS6202 and DS6241, for example, gets a wavetable count of 64.
                    if (value.Contains("DS6202"))
                    {
                        XmlElement property;
                        // Existing count properties are overwritten and missing ones are not
                        // created: DS6202 gets 6 and 64 here, and DS6241 below gets 6 and 12.
                        if (Auxiliary.TryGetProperty(board, "SlaveApuCount", out property))
                            property.InnerText = "6";
                        if (Auxiliary.TryGetProperty(board, "WavetableCount", out property))
                            property.InnerText = "64";
                    }
                    else if (value.Contains("DS6241"))
                    {
                        XmlElement property;
                        if (Auxiliary.TryGetProperty(board, "SlaveApuCount", out property))
                            property.InnerText = "6";
                        if (Auxiliary.TryGetProperty(board, "WavetableCount", out property))
                            property.InnerText = "12";
                    }
                    else if (value.Contains("DS6311"))
                    {
                        XmlElement provided;
                        // A DS6311 board without a ToProvidedElements relation is skipped
                        // entirely.
                        if (Auxiliary.TryGetChildRelation(board, "ToProvidedElements", out provided))
                        {
                            // Local to one board, unlike the set above; it stays empty when no pin
                            // matches.
                            var vbatConnectorId = string.Empty;
                            // Inside each connector, the first pin whose Name contains "31" is
                            // taken and the inner break ends that connector. The outer loop keeps
                            // going, so when several connectors have such a pin, the one from the
                            // last connector wins.
                            foreach (XmlElement connector in Auxiliary.GetChildEntities(provided, "Connector"))
                            {
                                foreach (XmlElement pin in connector.SelectNodes("./" + XmlNames.ExchangeRelation + "/" + XmlNames.ExchangeEntity + "[@" + XmlNames.ExchangeEntityType + "='ConnectorPin']"))
                                {
                                    XmlElement pinName;
                                    if (Auxiliary.TryGetProperty(pin, "Name", out pinName))
                                    {
                                        // A substring match, so names such as "Pin 31" and "131"
                                        // both qualify.
                                        if (pinName.InnerText.Contains("31"))
                                        {
                                            vbatConnectorId = pin.GetAttribute(XmlNames.ExchangeEntityId);
                                            break;
                                        }
                                    }
                                }
                            }

                            // Runs after the pin search so vbatConnectorId is settled before the
                            // AFT03+ and AFT04+ branches use it. The branches are tested in order,
                            // so a name containing VBAT never reaches the AFT checks.
                            foreach (XmlElement potential in Auxiliary.GetChildEntities(provided, "Potential"))
                            {
                                XmlElement potentialName;
                                if (Auxiliary.TryGetProperty(potential, "Name", out potentialName))
                                {
                                    if (potentialName.InnerText.Contains("VBAT"))
                                    {
                                        var potentialId = potential.GetAttribute(XmlNames.ExchangeEntityId);
                                        // The ID is recorded before the element is removed, so the
                                        // FlexRay 2 case can later delete references to this
                                        // potential anywhere in the document.
                                        vbatConnectorIds.Add(potentialId);

                                        provided.RemoveChild(potential);
                                    }
                                    else if (potentialName.InnerText.Contains("AFT03+"))
                                    {
                                        // Only entity references directly under a relation of this
                                        // potential are considered.
                                        var referencedPotentials = potential.SelectNodes("./" + XmlNames.ExchangeRelation + "/" + XmlNames.ExchangeEntityref);

                                        foreach (XmlElement referencedPotential in referencedPotentials)
                                        {
                                            // Drops each reference that points at the chosen pin's
                                            // ID and leaves the potential's other references as
                                            // they are.
                                            if (referencedPotential.GetAttribute(XmlNames.ExchangeEntityrefId) == vbatConnectorId)
                                                referencedPotential.ParentNode?.RemoveChild(referencedPotential);
                                        }
                                    }
                                    else if (potentialName.InnerText.Contains("AFT04+"))
                                    {
                                        // Builds a new ToReferencedElements relation holding one
                                        // entity reference to the chosen pin and appends it as the
                                        // potential's last child; an existing relation of that
                                        // name is not reused.
                                        var referencedPotentials = documentToMigrate.CreateElement(XmlNames.ExchangeRelation);
                                        referencedPotentials.SetAttribute(XmlNames.ExchangeRelationName, "ToReferencedElements");

                                        var referencedPotential = documentToMigrate.CreateElement(XmlNames.ExchangeEntityref);
                                        referencedPotential.SetAttribute(XmlNames.ExchangeEntityrefId, vbatConnectorId);
                                        referencedPotentials.AppendChild(referencedPotential);

                                        potential.AppendChild(referencedPotentials);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Runs after all boards, so vbatConnectorIds is complete here. Channel sets missing
            // either Name or Functionality are skipped. The switch compares the whole Name text
            // exactly, unlike the substring tests used for boards.
            foreach (XmlNode channelSet in documentToMigrate.SelectNodes("//" + XmlNames.ExchangeEntity + "[@" + XmlNames.ExchangeEntityType + "='ChannelSet']"))
            {
                XmlElement productName;
                XmlElement functionalities;
                if (Auxiliary.TryGetProperty(channelSet, "Name", out productName)
                    && Auxiliary.TryGetProperty(channelSet, "Functionality", out functionalities))
                {
                    var value = productName.InnerText;
                    switch (value)
                    {
                        case "Digital In/Out 5":
                            // Appends five items at the end of the Functionality list in this
                            // fixed order, without checking for items already present.
                            var functionality = documentToMigrate.CreateElement(XmlNames.ExchangePropertyItem);
                            functionality.InnerText = "Sent Out";
                            functionalities.AppendChild(functionality);

                            functionality = documentToMigrate.CreateElement(XmlNames.ExchangePropertyItem);
                            functionality.InnerText = "Sent In";
                            functionalities.AppendChild(functionality);

                            functionality = documentToMigrate.CreateElement(XmlNames.ExchangePropertyItem);
                            functionality.InnerText = "Wavetable Out";
                            functionalities.AppendChild(functionality);

                            functionality = documentToMigrate.CreateElement(XmlNames.ExchangePropertyItem);
                            functionality.InnerText = "Encoder Out";
                            functionalities.AppendChild(functionality);

                            functionality = documentToMigrate.CreateElement(XmlNames.ExchangePropertyItem);
                            functionality.InnerText = "Crank Cam Out";
                            functionalities.AppendChild(functionality);
                            break;

                        case "Digital In 1":
                        case "Digital In 3":
                        case "Flexible In 1":
                        case "Flexible In 2":
                        case "Flexible In 3":
                            // Two separate Helper calls; the second works on the list as the first
                            // left it.
                            Helper.MoveFunctionalityAfter(documentToMigrate, functionalities, "Trigger In", "Sent In");
                            Helper.MoveFunctionalityAfter(documentToMigrate, functionalities, "Multi Bit In", "Pulse In");
                            break;

                        case "Analog Out 8":
                        case "Analog Out 9":
                            Helper.MoveFunctionalityBefore(documentToMigrate, functionalities, "Wavetable Out", "Analog Waveform Out");
                            break;

                        case "Flexible Out 1":
                            Helper.MoveFunctionalityBefore(documentToMigrate, functionalities, "Pulse Out", "Current Sink");
                            break;

                        case "Analog In 2":
                            Helper.MoveFunctionalityBefore(documentToMigrate, functionalities, "Analog In", "Analog In Out");
                            break;

                        case "Analog Out 1":
                        case "Analog Out 4":
                            XmlNode knockSignalOut = null;
                            // Scans every item and keeps the last one whose text equals "Knock
                            // Signal Out". Removal happens after the loop so the child list is not
                            // changed during enumeration, and only that one item is removed even
                            // if several match.
                            foreach (XmlNode functionality1 in functionalities.ChildNodes)
                            {
                                if (functionality1.InnerText == "Knock Signal Out")
                                {
                                    knockSignalOut = functionality1;
                                }
                            }

                            if (knockSignalOut != null)
                                functionalities.RemoveChild(knockSignalOut);
                            break;

                        case "Analog Out 2":
                            Helper.MoveFunctionalityBefore(documentToMigrate, functionalities, "Analog Waveform Out", "Voltage Out");
                            break;

                        case "Analog Out 3":
                            XmlNode analogOut = null;
                            XmlNode voltageOut = null;
                            // Same pattern for two names: the last "Analog Out" item and the last
                            // "Voltage Out" item are remembered and removed after the scan, and
                            // either may be absent.
                            foreach (XmlNode functionality1 in functionalities.ChildNodes)
                            {
                                if (functionality1.InnerText == "Analog Out")
                                {
                                    analogOut = functionality1;
                                }
                                else if (functionality1.InnerText == "Voltage Out")
                                {
                                    voltageOut = functionality1;
                                }
                            }

                            if (analogOut != null)
                                functionalities.RemoveChild(analogOut);
                            if (voltageOut != null)
                                functionalities.RemoveChild(voltageOut);
                            break;

                        case "Digital Out 1":
                            Helper.MoveFunctionalityBefore(documentToMigrate, functionalities, "Pulse Out", string.Empty);
                            break;

                        case "FlexRay 2":
                            // The XPath starts with "//", so although it is called on the channel
                            // set, it searches from the document root and returns every entity
                            // reference in the document.
                            var possiblyVbatConnectorPotentialRefs = channelSet.SelectNodes("//" + XmlNames.ExchangeEntityref);

                            // ToList copies the matches first, so removing nodes does not disturb
                            // the enumeration. A reference is dropped when its ID belongs to a
                            // VBAT potential removed above; any later FlexRay 2 channel set finds
                            // nothing left to remove.
                            foreach (XmlElement referencedPotential in possiblyVbatConnectorPotentialRefs.Cast<XmlElement>().ToList())
                            {
                                if (vbatConnectorIds.Contains(referencedPotential.GetAttribute(XmlNames.ExchangeEntityrefId)))
                                    referencedPotential.ParentNode?.RemoveChild(referencedPotential);
                            }
                            break;
                    }
                }
            }
        }

        #endregion MigrateMissingFunctionality
    }
}
