/*
 * Reads an XML string into a map from each meta key to its list of meta values, which QueryBuilder
 * turns into facet filters. The constructor starts with an empty map, and ReadFromString only adds
 * to it, so calling it twice appends the second string's values to the first.
 */
using System;
using System.Collections.Generic;
using java;
using System.Xml;

namespace Jaldevia
{
    class QueryExtraData
    {
        /// <summary>
        /// Values keep their document order and duplicates are kept; QueryBuilder may replace the
        /// whole dictionary.
        /// </summary>
        public Dictionary<String, List<String>> Dict_MetaKey_MetaValues;
        public QueryExtraData()
        {
            Dict_MetaKey_MetaValues = new Dictionary<string, List<string>>();
        }

        public void ReadFromString(String str_extra_query_data_as_xml_string)
        {
            if (!String.IsNullOrEmpty(str_extra_query_data_as_xml_string))
            {
                //Create XDocument from XML-String
                XmlDocument xDocument = new XmlDocument();
                xDocument.XmlResolver = null;
                // Malformed XML throws here and is not caught in this method; QueryBuilder's
                // constructor stores the message in LastError.
                xDocument.LoadXml(str_extra_query_data_as_xml_string);

                //Read metadata
                XmlNode xmlMetadata = xDocument.SelectSingleNode("//MetaData");
                // "//MetaData" takes the first such element anywhere in the document; if there is
                // none, the map stays unchanged.
                if (xmlMetadata != null)
                {
                    //get all metaEntries
                    XmlNodeList xmlMetaEntries = xmlMetadata.SelectNodes("MetaEntry");
                    if (xmlMetaEntries != null)
                    {
                        // A key seen in two entries is merged: entries "topic" with "a" and
                        // "topic" with "b" give topic → [a, b].
                        foreach (XmlNode xmlMetaEntry in xmlMetaEntries)
                        {
                            //get metakey
                            String strMetaKey = xmlMetaEntry.SelectSingleNode("MetaKey").InnerXml;

                            //get metavalues and memorize them in list
                            List<String> list_metaValues = new List<String>();
                            XmlNodeList xmlMetaValues = xmlMetaEntry.SelectNodes("MetaValue");
                            if (xmlMetaValues != null)
                            {
                                foreach (XmlNode xmlMetaValue in xmlMetaValues)
                                {
                                    // InnerText decodes entity escapes, so "&amp;" becomes
                                    // the plain character.
                                    String strMetaValue = xmlMetaValue.InnerText;

                                    FlexLucene.Search.BooleanClauseOccur booleanClauseOccur = FlexLucene.Search.BooleanClauseOccur.MUST;

                                    list_metaValues.Add(strMetaValue);
                                }
                            }

                            //memorize MetaKey and MetaValues
                            if (Dict_MetaKey_MetaValues.ContainsKey(strMetaKey)) Dict_MetaKey_MetaValues[strMetaKey].AddRange(list_metaValues);
                            else Dict_MetaKey_MetaValues.Add(strMetaKey, list_metaValues);
                        }
                    }
                }
            }
            else
            {
                /* Do nothing. Sometimes there is no extra data */
            }
        }
    }
}
