using torneTec.CommonOperationsImplementations.ApplicationData;
using torneTec.CommonOperationsImplementations.DataTransformation;
using System;
using System.Collections.Generic;
using System.Xml;

namespace torneTec.Common.CorePlatformManagement.Operations.MigrationSteps
{
    /// <summary>
    /// Migration step from model version 1.1 to 1.2.
    /// </summary>
    public static class Migration11
    {
        /// <summary>
        /// Executes the migration step.
        /// </summary>
        /// <param name="documentToMigrate">To be changed instance of an XmlDocument which contains hardware data.</param>
        /// <returns>Indicates if a change of the given document took place.</returns>
        public static bool Migrate(XmlDocument documentToMigrate)
        {
            // Several old IO-specific types collapse onto one new name, for example both
            // BackplaneIOBoard and LinkIOBoard become Board.
            Dictionary<string, string> changeTypeDictionary = new Dictionary<string, string>()
            {
                { "BackplaneIOBoard", "Board" },
                { "LinkIOBoard", "Board" },
                { "IocnetRouter", "Router" },
                { "IOUnit", "Unit" },
                { "IOChannelSet", "ChannelSet" },
                { "IOChannel", "Channel" }
            };

            // The type renames run first and their result seeds anyChange, so the step reports a
            // change even if no names contain '/'.
            bool anyChange = Auxiliary.ReplaceEntityTypeNames(documentToMigrate, changeTypeDictionary);

            // Matches only Name properties of WorkingView entities whose text contains '/'. Other
            // entity types keep their slashes.
            string xpath = "//" + XmlNames.ExchangeEntity +
                           "[@" + XmlNames.ExchangeEntityType + "='WorkingView']/" +
                           XmlNames.ExchangeProperty +
                           "[@" + XmlNames.ExchangePropertyName + "='Name' and contains(., '/')]";

            XmlNodeList nodes = documentToMigrate.SelectNodes(xpath);
            if (nodes == null)
                return anyChange;

            // Replace all '/' from the name in all WorkingViews
            foreach (XmlNode node in nodes)
            {
                // Assumes the first child of the property is its text node. For example, "A/B"
                // becomes "A B".
                node.FirstChild.InnerText = node.FirstChild.InnerText.Replace('/', ' ');
                anyChange = true;
            }

            return anyChange;
        }
    }
}
