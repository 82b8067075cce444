/*
 * Exposes indexing, deletion and search to the rest of the program through one class, with
 * LuceneResult as the per-hit record. Search, suggestion, facet and result calls all go to one
 * Searcher that is created on first use and kept for the life of the accessor. Indexing and
 * deletion open their own IndexWriter on the index folder, run to the end and close it again.
 * Progress and errors are written to mstr_lastErrorMessage, which GetLastErrorMessage combines
 * with the searcher's own message.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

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
using Analyzer = FlexLucene.Analysis.Analyzer;

namespace Jaldevia
{
    /// <summary>
    /// One hit as handed back by GetSearchResults; TopicID is a double, like the IDs used by
    /// DeleteDocumentsFromIndex.
    /// </summary>
    public class LuceneResult
    {
        public List<String> MatchingTerms
        {
            get;
            set;
        }

        public List<String> NotMatchingTerms
        {
            get;
            set;
        }

        public double Score
        {
            get;
            set;
        }

        public double TopicID
        {
            get;
            set;
        }

        public string Content
        {
            get;
            set;
        }

        public string Explain
        {
            get;
            set;
        }

    }


    /// <summary>
    /// Most public methods pass their arguments through unchanged, so their behaviour and the
    /// meaning of d_searchID are decided by the Searcher.
    /// </summary>
    public class LuceneAccessor
    {
        String mstr_index_directory;

        /// <summary>
        /// Created lazily by GetMySearcher and reused, so results of earlier searches stay
        /// reachable through their search IDs.
        /// </summary>
        Searcher mySearcher = null;

        String mstr_directory_with_stoplists = "";

        //
        // Constructor
        //
        public LuceneAccessor(String str_config)
        {
            // The config holds the index folder and the search result template separated by the
            // first '|'; "C:\idx|tpl" gives "C:\idx" and "tpl", and with no '|' the folder stays
            // null and the template empty.
            if (str_config.Contains('|'))
            {
                int pos = str_config.IndexOf('|');
                mstr_index_directory = str_config.Substring(0, pos);
                mstr_searchResultTemplate = str_config.Substring(pos + 1);
            }


        }
      
        /// <summary>
        /// The folder and template are passed only at creation, so they cannot change for this
        /// accessor afterwards.
        /// </summary>
        private Searcher GetMySearcher()
        {
            if (mySearcher == null)
                mySearcher = new Searcher(mstr_directory_with_stoplists, mstr_searchResultTemplate);

            return mySearcher;
        }

        String mstr_lastErrorMessage = "";
        /// <summary>
        /// The searcher's message is appended on every call, so calling twice without a new error
        /// repeats it in the returned text.
        /// </summary>
        public String GetLastErrorMessage()
        {
            if (!String.IsNullOrEmpty(GetMySearcher().LastErrorMessage))
            {
                mstr_lastErrorMessage = mstr_lastErrorMessage + "\r\n" + GetMySearcher().LastErrorMessage;
            }
            return mstr_lastErrorMessage;
        }

        //
        // GetSuggestions
        //
        // 
        //
        //
        public List<String> GetSuggestions(String str_input, String str_index_dir, String str_languageToSearchIn, 
                                           String str_languageMetaKey, String str_otherLanguages,
                                           String str_extra_query_data_as_xml_string,
                                           String str_file_with_query_configuration, 
                                           String str_prefix, String str_postfix,                                            
                                           String str_wanted_analyzer,
                                           String str_operator_for_combining_terms,
                                           Boolean b_suggestionsShouldContainCompleteUserInput)
        {

            return GetMySearcher().GetSuggestions(str_input, str_index_dir, str_languageToSearchIn, str_languageMetaKey, str_otherLanguages,
                                                  str_extra_query_data_as_xml_string,
                                                  str_file_with_query_configuration,
                                                  str_prefix, str_postfix, 
                                                  str_wanted_analyzer,
                                                  str_operator_for_combining_terms,
                                                  b_suggestionsShouldContainCompleteUserInput);

        }


        //
        // GetChangeInNumberOfSearchResultsForFacette
        //
        // 
        //
        //
        public int GetChangeInNumberOfSearchResultsForFacette(double d_searchID, String str_metaKey, String str_metaValue, Boolean b_add_this_facet, String str_booleanClauseOccur)
        {
            // The flag and the occur string are passed on as they are and not validated here.
            return GetMySearcher().GetChangeInNumberOfSearchResultsForFacet(d_searchID, str_metaKey, str_metaValue, b_add_this_facet, str_booleanClauseOccur);
        }

        String mstr_searchResultTemplate = "";

        //
        //
        // SearchFor
        //
        // Performs a search
        //
        // str_search_for ... the user input search query
        // str_index_path  ... path to the index
        // i_max_hits ... maximum number of hits and search results
        // d_searchID ... identifies the search
        //
        public Boolean SearchFor(String str_search_for,
                                 String str_extra_query_data_as_xml_string,
                                 String str_index_path,
                                int i_max_hits,
                                double d_searchID,
                                String str_file_with_query_configuration,
                                string str_languageMetaKey, string str_languageToSearchIn, string str_otherLanguages,                                
                                string str_wanted_analyzer,
                                Boolean b_matchSimilarWords)
        
        {
            // Returns only success; hits are fetched afterwards with GetSearchResults or
            // GetNumberOfHitsFromSearchResults using the same d_searchID.
            return GetMySearcher().SearchFor(str_search_for, str_extra_query_data_as_xml_string, str_index_path, i_max_hits, d_searchID,
                                             str_file_with_query_configuration, str_languageMetaKey, str_languageToSearchIn, 
                                             str_otherLanguages,
                                             str_wanted_analyzer,
                                             b_matchSimilarWords);
        }

        //
        // GetNumberOfHitsFromSearchResults
        //
        // Returns the total number of hits from a search
        //
        public int GetNumberOfHitsFromSearchResults(double d_searchID)
        {
            return GetMySearcher().GetNumberOfHitsFromSearchResults(d_searchID);
        }


        //
        public String GetUsedQueryAsString(double d_searchID)
        {
            return GetMySearcher().GetUsedQueryAsString(d_searchID);
        }

        //
        // GetHighlightTermsForSearch
        //
        // Returns the highlight terms for a search
        //
        public List<String> GetHighlightTermsForSearch(double d_searchID)
        {
            return GetMySearcher().GetHighlightTermsForSearch(d_searchID);
        }
        

        //
        // GetSearchResults
        //
        // Returns the results of a search
        //
        public List<LuceneResult> GetSearchResults(double d_searchID, int i_range_start, int i_range_end, Boolean b_with_explain, Boolean b_explain_in_html)
        {
            // The range bounds are passed on unchanged; this method does not check them.
            return GetMySearcher().GetSearchResults(d_searchID, i_range_start, i_range_end, b_with_explain, b_explain_in_html);
        }


        //
        // IndexDirectory
        //
        // Indexes all files in the directory
        // str_source_dir ... directory with source files
        // str_index_path ... target directory for index *.cfs file
        // str_path_to_index_settings  ... name of XML file with the meta data that should be used instead of the default meta data
        //
        public Boolean IndexDirectory(String str_source_dir, String str_index_path, String str_path_to_index_settings, string str_language, string str_wanted_analyzer)
        {
            // The analyzer used for writing comes from the searcher's language data, so the same
            // language and analyzer name must be used at search time for terms to match.
            bool b_ret = true;

            IndexWriter writer = null;
            FlexLucene.Store.FSDirectory dir = null;
            try
            {
                mstr_lastErrorMessage = "Start IndexDirectory: " + str_source_dir;

                Analyzer analyzer = GetMySearcher().LanguageDataHelper.SelectAnalyzer(str_language, str_wanted_analyzer);

                FlexLucene.Index.IndexWriterConfig config = new FlexLucene.Index.IndexWriterConfig(analyzer);

                java.nio.file.Path path = java.nio.file.Paths.get(str_index_path);

                dir = FlexLucene.Store.FSDirectory.Open(path);

                // With the default writer config an existing index in the folder is opened and
                // extended rather than replaced.
                writer = new IndexWriter(dir, config);

                Indexer idx = new Indexer();


                System.Xml.XmlDocument xmlIndexerSettings = null;
                if (!String.IsNullOrEmpty(str_path_to_index_settings))
                {
                    // A settings path that does not exist closes the already opened writer and
                    // folder before returning, so no writer lock is left behind.
                    if (File.Exists(str_path_to_index_settings))
                    {
                        xmlIndexerSettings = new System.Xml.XmlDocument();
                        xmlIndexerSettings.Load(str_path_to_index_settings);
                    }
                    else
                    {
                        mstr_lastErrorMessage = "File with index settings does not exist: " + str_path_to_index_settings;
                        writer.Close();
                        dir.Close();
                        return false;
                    }
                }


                // Only files directly in the source folder are indexed, one IndexDocument call
                // each, in the order GetFiles returns them.
                String[] str_arr_file_names = System.IO.Directory.GetFiles(str_source_dir);
                mstr_lastErrorMessage = mstr_lastErrorMessage + "\r\nRead all files in directory: " + str_arr_file_names.Count().ToString() + " files";

                foreach (String str_file_name in str_arr_file_names)
                {


                        // When no settings path was given, xmlIndexerSettings is null and the
                        // first file already fails with "No index settings available!".
                        if (!idx.IndexDocument(ref writer, str_file_name, xmlIndexerSettings))
                        {
                            // This replaces the progress log built so far, so after a failure only
                            // the failing file and its reason are reported.
                            mstr_lastErrorMessage = "IndexDocument '" + str_file_name + "' failed: " + idx.GetLastErrorMessage();
                            b_ret = false;
                            break;
                        }
                    
                }

                // Closing the writer commits the documents added so far, including those before a
                // failing file.
                writer.Close();
                dir.Close();

                mstr_lastErrorMessage = mstr_lastErrorMessage + "\r\nClose on writer done.";


                mstr_lastErrorMessage = mstr_lastErrorMessage + "\r\nFinished, b_ret = " + b_ret.ToString();
                
            }
            catch (Exception e)
            {
                b_ret = false;
                mstr_lastErrorMessage = "Exception: " + e.Message + " --- StackTrace:\r\n" + e.StackTrace;
                // On an exception the writer and folder are closed if they were opened, releasing
                // the index lock.
                if (writer != null)
                    writer.Close();

                if (dir != null)
                    dir.Close();

            }


            return b_ret;
        }

        //
        // DeleteDocumentsFromIndex_WithTopicsAsString
        //
        // Removes all documents from the index which have the specfified topic IDs (separated by ';')
        //
        public Boolean DeleteDocumentsFromIndex_WithTopicsAsString(String str_topicIDs, String str_index_path)
        {
            // Input is a ';'-separated list; empty pieces are skipped, so "12;;34;" deletes topics
            // 12 and 34.
            bool b_ret = true;

            try
            {


                List<double> list_topicIDS = new List<double>();

                // split the string at ;
                foreach (string v in str_topicIDs.Split(';'))
                {
                    if (!string.IsNullOrEmpty(v))
                    {
                        double d_id = 0;
                        // Parsed with the current culture; a piece such as "x" stops the parsing,
                        // sets the error and deletes nothing.
                        if (Double.TryParse(v, out d_id))
                        {
                            list_topicIDS.Add( d_id );
                        }
                        else
                        {
                            mstr_lastErrorMessage = "Found invalid topicID: " + v;
                            b_ret = false;
                            break;
                        }
                    }
                }

                // An empty or all-empty string returns true without opening the index.
                if (b_ret && list_topicIDS.Count > 0)
                {
                    b_ret = DeleteDocumentsFromIndex(list_topicIDS, str_index_path);
                }

            }
            catch (Exception e)
            {
                // After an exception the method returns false.
                b_ret = false;
                mstr_lastErrorMessage = "Exception: " + e.Message + " --- StackTrace:\r\n" + e.StackTrace;
            }

            return b_ret;

        }

        //
        // DeleteDocumentsFromIndex
        //
        // Removes all documents from the index which have the specfified topic IDs
        //
        public Boolean DeleteDocumentsFromIndex(List<double> list_topicIDs, String str_index_path)
        {
            // The analyzer does not affect deletion by exact term, so the StandardAnalyzer is used
            // regardless of how the index was built.
            Analyzer analyzer = new FlexLucene.Analysis.Standard.StandardAnalyzer();
            FlexLucene.Index.IndexWriterConfig config = new FlexLucene.Index.IndexWriterConfig(analyzer);

            
            java.nio.file.Path path = java.nio.file.Paths.get(str_index_path);
            FlexLucene.Store.FSDirectory dir = FlexLucene.Store.FSDirectory.Open(path);

            IndexWriter writer = new IndexWriter(dir, config);


            try
            {
                Boolean b_ret = true;
                foreach (double d_id in list_topicIDs)
                {
                    // F0 prints the ID with no decimals, so 42.0 becomes "42", matching the
                    // untokenized topicID field written by Indexer; a fractional ID like 42.6 is
                    // rounded to "43".
                    writer.DeleteDocuments(new TermQuery(new FlexLucene.Index.Term("topicID", d_id.ToString("F0"))));
                }

                // Commit makes the deletions durable, and ForceMerge(1) then rewrites the index as
                // a single segment, dropping deleted documents from disk.
                writer.Commit();
                writer.ForceMerge(1);
                writer.Close();
                dir.Close();
                

                return b_ret;

            }
            catch (Exception e)
            {
                mstr_lastErrorMessage = "Exception: " + e.Message + " --- StackTrace:\r\n" + e.StackTrace;
                if (writer != null)
                    writer.Close();

                if (dir != null)
                    dir.Close();

            }

            // Reached only after an exception; the success path returns from inside the try.
            return false;
        }

        //
        // GetFacetValues
        //
        // Returns a list of all facet values for a specific metadata key
        //
        public List<String> GetFacetValues(String str_facetName)
        {
            // Uses the index folder taken from the constructor config, not a path argument as the
            // other search calls do.
            return GetMySearcher().GetFacetValues(str_facetName, mstr_index_directory);
        }
    }
}
