/*
 * Turns one source file into a search index document, using the matching topic entry in an XML
 * settings document to decide what gets indexed. IndexDocument finds the entry by upper-cased file
 * name and reads either the XML text nodes or the raw file as the main content. It then adds the
 * topic ID, external ID, language, titles and each metadata entry as separate fields before
 * handing the document to the caller's IndexWriter. On failure it returns false and keeps the
 * reason in mstr_lastErrorMessage, which GetLastErrorMessage returns until the next failure
 * overwrites it.
 */
using System;
using System.IO;

using Directory = FlexLucene.Store.Directory;
using IndexReader = FlexLucene.Index.IndexReader;
using IndexSearcher = FlexLucene.Search.IndexSearcher;
using IndexWriter = FlexLucene.Index.IndexWriter;
using BooleanQuery = FlexLucene.Search.BooleanQuery;
using DefaultSimilarity = FlexLucene.Search.Similarities.DefaultSimilarity;
using BooleanClause = FlexLucene.Search.BooleanClause;
using BooleanClauseOccur = FlexLucene.Search.BooleanClauseOccur;
using FlexLuceneVersion = FlexLucene.Util.Version;
using CharArraySet = FlexLucene.Analysis.Util.CharArraySet;
using TermQuery = FlexLucene.Search.TermQuery;
using PhraseQuery = FlexLucene.Search.PhraseQuery;
using InvalidTokenOffsetsException = FlexLucene.Search.Highlight.InvalidTokenOffsetsException;
using TopDocs = FlexLucene.Search.TopDocs;
using Document = FlexLucene.Document.Document;
using FieldType = FlexLucene.Document.FieldType;
using TextField = FlexLucene.Document.TextField;
using StringField = FlexLucene.Document.StringField;
using FieldStore = FlexLucene.Document.FieldStore;
using Field = FlexLucene.Document.Field;
using Terms = FlexLucene.Index.Terms;


using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
namespace Jaldevia
{
    /// <summary>
    /// Holds no state besides the last error text, so one instance can index many files in a row,
    /// as IndexDirectory does.
    /// </summary>
    class Indexer
    {
        //
        // Constructor
        //
        public Indexer()
        {

        }

        /// <summary>
        /// Field and file names shared with the other classes; the analyzer names below are the
        /// values SelectAnalyzer compares against.
        /// </summary>
        public static String INDEX_FIELD_CONTENT = "contents";
        public static String INDEX_FIELD_TITLE = "title";
        public static String INDEX_FIELD_BC_TITLE = "breadcrumb_title";
        public static String INDEX_FIELD_SUGGEST = "suggest_content";
        public static String SUBDIR_FOR_SUGGEST_INDEX = "suggest";
        public static String SUBDIR_FOR_FACETS_INDEX = "facets";
         
        public static String INDEX_FIELD_LANGUAGE = "language";
        public static String FILE_NAME_ANALYZING_SUGGESTER_STORE = "suggestion1.data";
        public static String FILE_NAME_FUZZY_SUGGESTER_STORE = "suggestion2.data";
        public static String FILE_NAME_FREE_TEXT_SUGGESTER_STORE = "suggestion3.data";
        public static String FILE_NAME_ANALYZING_INFIX_SUGGESTER_STORE = "suggestion4.data";
        public static String STANDARD_ANALYZER = "StandardAnalyzer";
        public static String LANGUAGE_BASED_ANALYZER = "LanguageBasedAnalyzer";
        public static String SIMPLE_ANALYZER = "SimpleAnalyzer";
        public static String WHITESPACE_ANALYZER = "WhitespaceAnalyzer";


        public string GetLastErrorMessage()
        {
            return mstr_lastErrorMessage;
        }

        #region XML Helper

        

        /// <summary>
        /// Replaces the five predefined XML entities, with "&amp;amp;" handled last so a
        /// double-escaped value is decoded only one level; for example "&amp;amp;lt;" becomes
        /// "&amp;lt;" rather than "&lt;".
        /// </summary>
        public static String XmlDecode(String value)
        {
            return value.Replace("&lt;", "<").Replace("&gt;", ">")
                .Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&amp;", "&");
        }

        # endregion

        //
        // IndexDocument
        //
        // Inserts the document in the index that resides at str_filename
        //
        //
        //
        public Boolean IndexDocument(ref IndexWriter writer,
                                     string str_filename,
                                     System.Xml.XmlDocument xmlDocumentWithSettings)
        {
            // Stays true when the file has no entry in the settings, so such files are skipped
            // without an error.
            bool b_ret = true;
            try
            {
                if (xmlDocumentWithSettings != null)
                {
                    // Settings entries are matched against the upper-cased bare file name, and
                    // XPath equality is case-sensitive, so the filename values in the settings
                    // must be stored in upper case.
                    String str_filename_upper = Path.GetFileName(str_filename).ToUpper();
                    // The XPath literal is wrapped in whichever quote the name lacks; for
                    // "O'NEIL.XML" the predicate becomes [filename = "O'NEIL.XML"].
                    String str_quote = str_filename_upper.Contains("'") ? "\"" : "'";
                    XmlNode xmlThisDocumentEntry = xmlDocumentWithSettings.SelectSingleNode("/IndexSettings/topics/IndexSettingsTopic[filename = " + str_quote + str_filename_upper + str_quote + "]");
                    if (xmlThisDocumentEntry != null)
                    {

                        Document doc = new Document();

                        // If the entry lacks this child or any other child read with InnerText, a
                        // NullReferenceException is thrown and is reported through the catch block
                        // below.
                        string str_this_document_is_special_index_file = xmlThisDocumentEntry.SelectSingleNode("isSpecialIndexDocument").InnerText;
                        String str_content_of_file = "";

                        // Only the exact text "false" leads to XML parsing; any other value reads
                        // the file as plain UTF-8 text.
                        if (str_this_document_is_special_index_file == "false")
                        {
                            System.Text.StringBuilder sb = new System.Text.StringBuilder();
                            System.Xml.Linq.XDocument document = System.Xml.Linq.XDocument.Load(str_filename);
                            // Collects every text node under any element in document order and
                            // joins them with a space, so words from adjacent elements stay apart.
                            foreach (System.Xml.Linq.XText v in (System.Collections.IEnumerable)document.XPathEvaluate("//*/text()"))
                            {
                                sb.Append(XmlDecode(v.Value));
                                sb.Append(" ");
                            }
                            str_content_of_file = sb.ToString();
                        }
                        else
                        {
                            str_content_of_file = File.ReadAllText(str_filename, System.Text.Encoding.UTF8);
                            
                        }

                        // Add the contents of the file to a field named "contents".

                        FieldType fieldType = new FieldType(TextField.TYPE_STORED);
                        // The content is stored and records term positions and offsets, so the
                        // stored text can be matched to positions of hits.
                        fieldType.SetIndexOptions(FlexLucene.Index.IndexOptions.DOCS_AND_FREQS_AND_POSITIONS_AND_OFFSETS);
                        fieldType.SetTokenized(true);

                        Field field = new Field(INDEX_FIELD_CONTENT, str_content_of_file, fieldType);
                        doc.Add(field);

                        String str_topicID = xmlThisDocumentEntry.SelectSingleNode("topicID").InnerText;
                        // Stored and not tokenized, so the exact string can be read back from hits
                        // and matched by the TermQuery in DeleteDocumentsFromIndex.
                        StringField topicIDField = new StringField("topicID", str_topicID, FieldStore.YES);
                        doc.Add(topicIDField);

                        String str_extTopicID = xmlThisDocumentEntry.SelectSingleNode("externalTopicID").InnerText;
                        // Indexed as one exact term but not stored, so it can be searched and not
                        // read back.
                        StringField extTopicIDField = new StringField("externalTopicID", str_extTopicID, FieldStore.NO);
                        doc.Add(extTopicIDField);

                        string str_language = xmlThisDocumentEntry.SelectSingleNode("language").InnerText;
                        // Hyphens become underscores, so "de-de" is indexed as the term "de_de";
                        // queries on this field must use that form.
                        StringField languageField = new StringField(INDEX_FIELD_LANGUAGE, str_language.Replace("-","_"), FieldStore.NO);
                        doc.Add(languageField);


                        String str_topic_title = xmlThisDocumentEntry.SelectSingleNode("title").InnerText;

                        // Titles are tokenized for full-text search but not stored.
                        TextField topicTitleField = new TextField(INDEX_FIELD_TITLE, str_topic_title, FieldStore.NO);
                        doc.Add(topicTitleField);


                        String str_bc_title = xmlThisDocumentEntry.SelectSingleNode("breadCrumbTitle").InnerText;

                        TextField bcTitleField = new TextField(INDEX_FIELD_BC_TITLE, str_bc_title, FieldStore.NO);
                        doc.Add(bcTitleField);

                        Boolean b_ignore_this_document = false;

                        // Each metadata entry can go in as an exact facet term, as tokenized text,
                        // or both, depending on its useAsFacet and useAsFullText flags.
                        XmlNode xnode_metadata = xmlThisDocumentEntry.SelectSingleNode("metaData");

                        if (xnode_metadata != null)
                        {
                            XmlNodeList xnodelist_metadata_entries = xnode_metadata.SelectNodes("IndexSettingsTopicMetaDataEntry");
                            if (xnodelist_metadata_entries != null)
                            {
                                foreach (XmlNode xnode_metadata_entry in xnodelist_metadata_entries)
                                {
                                    // The name of the metadata entry becomes the field name, so
                                    // two entries with the same name add several values to one
                                    // field.
                                    String str_meta_data_key = xnode_metadata_entry.SelectSingleNode("name").InnerText;
                                    //
                                    // The language is already indexed in its own field above, so the language metakey is skipped here
                                    //
                                    if (INDEX_FIELD_LANGUAGE == str_meta_data_key) continue;

                                    String str_meta_data_value = xnode_metadata_entry.SelectSingleNode("value").InnerText;
                                    String str_use_as_facet = xnode_metadata_entry.SelectSingleNode("useAsFacet").InnerText;
                                    String str_use_as_fulltext = xnode_metadata_entry.SelectSingleNode("useAsFullText").InnerText;
                                    // With a boosting factor the fields get that boost; without
                                    // one they are added with the default weight.
                                    XmlNode xnode_boosting_factor = xnode_metadata_entry.SelectSingleNode("boostingFactor");

                                    if (xnode_boosting_factor != null)
                                    {
                                        String str_boosting_factor = xnode_boosting_factor.InnerText;

                                        str_boosting_factor = str_boosting_factor.Replace(',', '.'); // to be sure the float parsing works, we
                                                                                                     // change all decimal commas to '.'
                                        float f_boosting_factor = 1f;
                                        // Invariant culture parsing accepts "1.5" after the comma
                                        // swap, so "1,5" yields 1.5; text such as "high" fails and
                                        // ends the metadata loop.
                                        if (float.TryParse(str_boosting_factor, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f_boosting_factor))
                                        {
                                            if (str_use_as_facet == "true")
                                            {
                                                // Norms are turned back on for this StringField type
                                                // because an index-time field boost is stored in the
                                                // norms, which StringField omits by default.
                                                FieldType ft_boost_1 = new FieldType(StringField.TYPE_NOT_STORED);
                                                ft_boost_1.SetOmitNorms(false);
                                                Field field_boost_1 = new Field(str_meta_data_key, str_meta_data_value, ft_boost_1);
                                                field_boost_1.SetBoost(f_boosting_factor);

                                                
                                                doc.Add(field_boost_1);
                                            }

                                            if (str_use_as_fulltext == "true")
                                            {
                                                // A full-text field of the same name as the facet
                                                // field is added separately, so a key with both
                                                // flags gets one exact and one tokenized value.
                                                TextField ft_boost_2 = new TextField(str_meta_data_key, str_meta_data_value, FieldStore.NO);

                                                ft_boost_2.SetBoost(f_boosting_factor);

                                                doc.Add(ft_boost_2);
                                            }

                                        }
                                        else
                                        {
                                            // Leaving the loop with b_ret false means the document
                                            // is not added, and IndexDirectory stops at this file.
                                            b_ret = false;
                                            mstr_lastErrorMessage = "Found invalid value for boosting factor: " + xnode_boosting_factor.InnerText;
                                            break;
                                        }


                                    }
                                    else // no boosting factor was defined, so only insert into index if useAsFacet OR useAsFullText is true
                                    {
                                        // Add it as exact values
                                        if (str_use_as_facet == "true")
                                        {
                                            // Exact, unanalyzed term used for facet filtering,
                                            // neither stored nor boosted.
                                            StringField facetField = new StringField(str_meta_data_key, str_meta_data_value, FieldStore.NO);

                                            doc.Add(facetField);
                                        }

                                        //
                                        // Add it for full text search

                                        if (str_use_as_fulltext == "true")
                                        {
                                            TextField fullTextField = new TextField(str_meta_data_key, str_meta_data_value, FieldStore.NO);
                                            doc.Add(fullTextField);
                                        }


                                    }
                                }
                            }
                        }

                        // A document is written only if every metadata entry was processed without
                        // error.
                        if (b_ret) // if not, an error occurred
                        {
                            if (!b_ignore_this_document)
                                writer.AddDocument(doc);
                        }

                    }
                }
                else
                {
                    // Every call fails without settings, so IndexDirectory stops at its first file
                    // when no settings file was given.
                    mstr_lastErrorMessage = "No index settings available!";
                    b_ret = false;
                }
            }
            catch (Exception e)
            {
                // Any exception, including missing settings children or an unreadable file, ends
                // up here and the document is not added.
                mstr_lastErrorMessage = "Exception: " + e.Message + " - StackTrace: " + e.StackTrace;
                b_ret = false;
            }

            return b_ret;

        }

        /// <summary>
        /// Overwritten, not appended, by each failure; success leaves the previous text in place.
        /// </summary>
        private String mstr_lastErrorMessage = "";
    }
}
