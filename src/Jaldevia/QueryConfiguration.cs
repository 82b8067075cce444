/*
 * Reads the query settings from an XML file into four sections: language weighting, facet fields,
 * extra metadata fields for full-text search, and the switches and boosts for contents, title and
 * breadcrumb title. The constructor gives each section its defaults; ReadFromFile loads the
 * document and passes it to each section's ReadFromXML. Each reader finds its own element with a
 * "//" XPath anywhere in the document and changes only the values present there, so a missing
 * element keeps its defaults. QueryBuilder then reads the sections when it builds the field, facet
 * and language clauses.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Globalization;

namespace Jaldevia
{
    /// <summary>
    /// Query weights and switches read from the XML configuration; defaults apply to every section
    /// that is missing.
    /// </summary>
    class QueryConfiguration
    {
        //lists------------------------------
        public LanguageSettings QC_LanguageSettings { get; private set; }
        public AcFacets  QC_Facets { get; private set; }
        public AcMetaValues QC_FulltextMetaValues { get; private set; }
        public CobriliDefaultMetaValues QC_CobriliDefaultMetaValues { get; private set; }

        /// <summary>
        /// Every section is created with usable defaults here, so a configuration works even if
        /// ReadFromFile is never called or returns false.
        /// </summary>
        public QueryConfiguration()
        {
            QC_LanguageSettings = new LanguageSettings();
            QC_Facets = new AcFacets();
            QC_FulltextMetaValues = new AcMetaValues();
            QC_CobriliDefaultMetaValues = new CobriliDefaultMetaValues();
        }

        /// <summary>
        /// Returns false for an empty path and throws if the file is missing; malformed XML or
        /// numbers throw from the section readers.
        /// </summary>
        public Boolean ReadFromFile(String str_file_with_query_configuration)
        {
            // A null or empty path skips loading and returns false, leaving every section at its
            // current values.
            if (!String.IsNullOrEmpty(str_file_with_query_configuration))
            {
                if (File.Exists(str_file_with_query_configuration))
                {
                    //Read file
                    XmlDocument xDocument = new XmlDocument();
                    // Blocks resolving external DTDs and entities while loading.
                    xDocument.XmlResolver = null;
                    xDocument.Load(str_file_with_query_configuration);

                    //Read all single query configurations
                    QC_LanguageSettings.ReadFromXML(xDocument);
                    // The readers run in sequence. If one throws, the sections read before it keep
                    // their new values and the later ones keep their old ones.
                    QC_Facets.ReadFromXML(xDocument);
                    QC_FulltextMetaValues.ReadFromXML(xDocument);
                    QC_CobriliDefaultMetaValues.ReadFromXML(xDocument);
                    // Reached only after all four readers finished without throwing.
                    return true;
                }
                else
                {
                    throw new Exception("File with query configuration does not exist: " + str_file_with_query_configuration);
                }
            }
            return false;
        }
    }

    #region Structure of query-configuration
    /// <summary>
    /// Defaults search every language, with the main and other languages weighted equally at 1.
    /// </summary>
    class LanguageSettings
    {
        public LanguageSettings()
        {
            SearchInAllLanguages = true;
            BoostFactorForMainLanguage = 1f;
            BoostFactorForOtherLanguages = 1f;
        }

        public void ReadFromXML(XmlDocument xDocumentWithSettings)
        {

            // The leading "//" matches the first Language element at any depth, not only a child
            // of the root.
            XmlNode xmlLanguageSettings = xDocumentWithSettings.SelectSingleNode("//Language");
            if (xmlLanguageSettings != null)
            {
                //SearchInAllLanguages
                XmlNode searchInAllLanguagesNode = xmlLanguageSettings.SelectSingleNode("SearchInAllLanguages");
                if (searchInAllLanguagesNode != null)
                {
                    String strSearchInAllLanguages = searchInAllLanguagesNode.InnerText;
                    // Only the exact text "true", in any letter case, gives true. " true " with
                    // surrounding spaces, "yes" or "1" all give false, because InnerText is
                    // compared as it stands.
                    SearchInAllLanguages = strSearchInAllLanguages.Equals("true", StringComparison.InvariantCultureIgnoreCase);
                }
                //BoostFactorForMainLanguage
                XmlNode boostFactorForMainLanguageNode = xmlLanguageSettings.SelectSingleNode("BoostFactorForMainLanguage");
                if (boostFactorForMainLanguageNode != null)
                {
                    String strBoostFactorForMainLanguage = boostFactorForMainLanguageNode.InnerText;
                    // The invariant culture makes "1.5" parse the same way on every system locale.
                    BoostFactorForMainLanguage = float.Parse(strBoostFactorForMainLanguage, CultureInfo.InvariantCulture);
                }

                //BoostFactorForOtherLanguages
                XmlNode boostFactorForOtherLanguagesNode = xmlLanguageSettings.SelectSingleNode("BoostFactorForOtherLanguages");
                if (boostFactorForOtherLanguagesNode != null)
                {
                    String strBoostFactorForOtherLanguages = boostFactorForOtherLanguagesNode.InnerText;
                    // Empty or non-numeric text throws FormatException, which reaches the caller
                    // of ReadFromFile.
                    BoostFactorForOtherLanguages = float.Parse(strBoostFactorForOtherLanguages, CultureInfo.InvariantCulture);
                }
            }
        }

        public bool SearchInAllLanguages { get; set; }
        public float BoostFactorForMainLanguage { get; set; }
        public float BoostFactorForOtherLanguages { get; set; }

    }

    /// <summary>
    /// Defaults search all three built-in fields, each with boost 1. ReadFromXML only switches
    /// fields off or changes their boosts.
    /// </summary>
    class CobriliDefaultMetaValues
    {
        public CobriliDefaultMetaValues()
        {
            UseContentsForSearch = true;
            UseTitleForSearch = true;
            UseBreadCrumbTitleForSearch = true;
            BoostFactorForContents = 1f;
            BoostFactorForTitle = 1f;
            BoostFactorForBreadCrumbTitle = 1f;
        }

        public void ReadFromXML(XmlDocument xDocumentWithSettings)
        {
            XmlNode xmlDefaultMetaValues = xDocumentWithSettings.SelectSingleNode("//CobriliDefaultMetaValues");
            if (xmlDefaultMetaValues != null)
            {
                XmlNodeList xmlMetaValues = xmlDefaultMetaValues.SelectNodes("DefaultMetaValue");
                if (xmlMetaValues != null)
                {
                    // A DefaultMetaValue with no name attribute throws NullReferenceException,
                    // because the attribute indexer returns null for a missing attribute.
                    foreach (XmlNode xmlMetaValue in xmlMetaValues)
                    {
                        //DefaultMetaValue name
                        String strMetaValueKey = xmlMetaValue.Attributes["name"].Value;

                        //SearchUseatt
                        if (xmlMetaValue.Attributes["useForSearch"] != null)
                        {
                            String strUseForSearch = xmlMetaValue.Attributes["useForSearch"].Value;
                            // An empty useForSearch attribute is treated like a missing one, so
                            // the field stays enabled.
                            if (!String.IsNullOrEmpty(strUseForSearch))
                            {
                                // Exact, case-sensitive match, so "False" leaves the field
                                // enabled.
                                if (strUseForSearch == "false") //Default value is true! --> Only if "false" is specified we have to anything
                                {
                                    switch (strMetaValueKey)
                                    {
                                        case "contents":
                                            UseContentsForSearch = false;
                                            break;
                                        case "title":
                                            UseTitleForSearch = false;
                                            break;
                                        case "breadcrumb_title":
                                            UseBreadCrumbTitleForSearch = false;
                                            break;
                                        // Unknown names are ignored silently.
                                        default:
                                            break;
                                    }
                                }
                            }
                        }

                        //BoostFactor
                        if (xmlMetaValue.HasChildNodes)
                        {
                            // If several DefaultMetaValue elements share a name, the last
                            // BoostFactor read wins.
                            if (xmlMetaValue.SelectSingleNode("BoostFactor") != null)
                            {
                                String strBoostFactor = xmlMetaValue.SelectSingleNode("BoostFactor").InnerText;
                                // Unlike useForSearch, a known name with an unparsable BoostFactor
                                // throws FormatException.
                                float fBoostFactor = float.Parse(strBoostFactor, CultureInfo.InvariantCulture);
                                // The number is parsed before this switch, so a malformed
                                // BoostFactor throws even under a name that no case handles.
                                switch (strMetaValueKey)
                                {
                                    case "contents":
                                        BoostFactorForContents = fBoostFactor;
                                        break;
                                    case "title":
                                        BoostFactorForTitle = fBoostFactor;
                                        break;
                                    case "breadcrumb_title":
                                        BoostFactorForBreadCrumbTitle = fBoostFactor;
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }
                }
            }
        }

        // properties
        public bool UseContentsForSearch { get; private set; }
        /// <summary>
        /// Only ReadFromXML in this class can change these values after construction.
        /// </summary>
        public bool UseTitleForSearch { get; private set; }
        public bool UseBreadCrumbTitleForSearch { get; private set; }
        public float BoostFactorForContents { get; private set; }
        public float BoostFactorForTitle { get; private set; }
        public float BoostFactorForBreadCrumbTitle { get; private set; }
    }

    /// <summary>
    /// Extra metadata fields that are searched in full text, each with its own boost.
    /// </summary>
    class AcMetaValues
    {
        /// <summary>
        /// Keyed by MetaKey. QueryBuilder parses the search text once for each entry, using the key
        /// as the default field and adding the result as an OR alternative to the built-in fields.
        /// </summary>
        public Dictionary<String, AcMetaValue> AllMetaValues;
        public AcMetaValues()
        {
            AllMetaValues = new Dictionary<string, AcMetaValue>();
        }

        public void ReadFromXML(XmlDocument xDocumentWithSettings)
        {
            XmlNode xmlLanguageSettings = xDocumentWithSettings.SelectSingleNode("//MetaValuesForFulltextSearch");
            if (xmlLanguageSettings != null)
            {
                XmlNodeList xmlMetaValues = xmlLanguageSettings.SelectNodes("MetaValue");
                if (xmlMetaValues != null)
                {
                    // A MetaValue without a MetaKey child throws NullReferenceException. An empty
                    // MetaKey element gives an empty key.
                    foreach (XmlNode xmlMetaValue in xmlMetaValues)
                    {
                        //MetaKey
                        String strMetaKey = xmlMetaValue.SelectSingleNode("MetaKey").InnerText;

                        //BoostFactor
                        float fBoostFactor = 1f; //default
                        if (xmlMetaValue.SelectSingleNode("BoostFactor") != null)
                        {
                            String strBoostFactor = xmlMetaValue.SelectSingleNode("BoostFactor").InnerText;
                            // A missing BoostFactor keeps 1, but a present, empty or non-numeric
                            // one throws FormatException.
                            fBoostFactor = float.Parse(strBoostFactor, CultureInfo.InvariantCulture);
                        }

                        //All single data
                        AcMetaValue metaValue = new AcMetaValue();
                        metaValue.MetaKey = strMetaKey;
                        // A second MetaValue with the same MetaKey makes the Add below throw
                        // ArgumentException. The entries added before it stay in the dictionary.
                        metaValue.BoostFactor = fBoostFactor;

                        //Add singledata to list
                        AllMetaValues.Add(strMetaKey, metaValue);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fields that can be filtered as facets; only keys listed here take effect in the facet query.
    /// </summary>
    class AcFacets
    {
        /// <summary>
        /// Keyed by MetaKey. QueryBuilder applies a selected facet value only if its key is found
        /// here, and it gives each facet TermQuery this entry's boost.
        /// </summary>
        public Dictionary<String, Facet> AllFacets;
        public AcFacets()
        {
            AllFacets = new Dictionary<string, Facet>();
        }

        public void ReadFromXML(XmlDocument xDocumentWithSettings)
        {
            XmlNode xmlLanguageSettings = xDocumentWithSettings.SelectSingleNode("//Facets");
            if (xmlLanguageSettings != null)
            {
                XmlNodeList xmlFacets = xmlLanguageSettings.SelectNodes("Facet");
                if (xmlFacets != null)
                {
                    // The same rules as for MetaValuesForFulltextSearch apply: a missing MetaKey
                    // throws NullReferenceException, and a malformed BoostFactor throws
                    // FormatException.
                    foreach (XmlNode xmlFacet in xmlFacets)
                    {
                        //MetaKey
                        String strMetaKey = xmlFacet.SelectSingleNode("MetaKey").InnerText;

                        //BoostFactor
                        float fBoostFactor = 1f; //default
                        if (xmlFacet.SelectSingleNode("BoostFactor") != null)
                        {
                            String strBoostFactor = xmlFacet.SelectSingleNode("BoostFactor").InnerText;
                            fBoostFactor = float.Parse(strBoostFactor, CultureInfo.InvariantCulture);
                        }

                        //All single data
                        Facet facet = new Facet();
                        facet.MetaKey = strMetaKey;
                        // A repeated MetaKey makes the Add below throw ArgumentException, so each
                        // facet key may appear only once across all Facet elements.
                        facet.BoostFactor = fBoostFactor;

                        //Add singledata to list
                        AllFacets.Add(strMetaKey, facet);
                    }
                }
            }
        }
    }
    #endregion Structure of query-configuration ##################################################


    #region classes for MetaValues for fulltext search and for facets

    /// <summary>
    /// Holds one full-text metadata field with its boost. The empty key and boost 1 are only the
    /// starting values, and ReadFromXML always sets both.
    /// </summary>
    class AcMetaValue
    {
        public AcMetaValue()
        {
            MetaKey = "";
            BoostFactor = 1;
        }
        public String MetaKey { get; set; }
        public float BoostFactor { get; set; }
    }

    /// <summary>
    /// Holds one facet field with the boost given to each of its selected values. It has the same
    /// shape and defaults as AcMetaValue, and it is filled by AcFacets.ReadFromXML.
    /// </summary>
    class Facet
    {
        public Facet()
        {
            MetaKey = "";
            BoostFactor = 1;
        }

        public String MetaKey { get; set; }
        public float BoostFactor { get; set; }
    }
    # endregion
}
