/*
 * Runs full-text searches against a Lucene index on disk and keeps each search in a concurrent map
 * under a numeric ID chosen by the caller. Later calls use that ID to page through the hits,
 * report hit counts, list the terms to highlight and measure how adding or removing a facet
 * changes the count. SearchFor must run first for an ID; the lookup methods catch their own
 * failures, write LastErrorMessage and return an empty or zero value. The index reader and the
 * query configuration are loaded on first use and then shared by searches, suggestions and facet
 * listing. Suggestions come from splitting the user input into search terms, querying each one and
 * reading highlighted words out of the best-scoring fragments of the matching documents' content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using FlexLucene.Analysis;
using FlexLucene.Analysis.Core;
using FlexLucene.Analysis.Util;
using FlexLucene.Document;
using FlexLucene.Index;
using FlexLucene.Queryparser.Classic;
using FlexLucene.Search;
using FlexLucene.Search.Highlight;
using FlexLucene.Search.Spell;
using FlexLucene.Store;
using FlexLucene.Util;
using java.nio.file;

namespace Jaldevia
{
	partial class Searcher
	{
        /// <summary>
        /// Caps the suggestion list: the loops in InternalFindSuggestions and
        /// BuildSearchTermsAndFindSuggestions stop once this many entries exist. It also scales how
        /// many documents a suggestion query fetches (10 times 10 = 100 in the first round). Being
        /// public and static, a change affects every Searcher instance.
        /// </summary>
        public static int MAX_NUMBER_OF_SUGGESTIONS = 10;
        public static int MAX_NUMBER_OF_HIGHLIGHTS = 20;
        /// <summary>
        /// Length at which result content is cut; the constructor may replace the default of 500
        /// with the number found in the search result template.
        /// </summary>
        public int MAX_NUMBER_OF_CHARACTERS_FOR_TOPIC_CONTENT = 500;

        public LanguageData LanguageDataHelper { get; private set; }
        /// <summary>
        /// Reset to empty only by the constructor. Most failures replace the text, but the "Could
        /// not save search data." case appends to it, so it can still carry a message from an
        /// earlier call.
        /// </summary>
        public string LastErrorMessage { get; private set; }

        public static string VARIABLE_HIGHLIGHTED_TEXT = "###HIGHLIGHTED_CONTENT###";
        /// <summary>
        /// Together with VARIABLE_TOPIC_CONTENT_END this delimits the number read by
        /// AnalyzeSearchResultTemplate, as in TOPIC_CONTENT[500].
        /// </summary>
        public static string VARIABLE_TOPIC_CONTENT_START = "TOPIC_CONTENT[";
        public static string VARIABLE_TOPIC_CONTENT_END = "]";

        /// <summary>
        /// Holds one SearchData per search ID. TryAdd refuses an ID that is already present, so
        /// calling SearchFor again with the same ID returns false and the first search's data stays
        /// in place.
        /// </summary>
        private ConcurrentDictionary<double, SearchData> mmap_searches = new ConcurrentDictionary<double, SearchData>();

        //------------
        public Searcher(string str_directory_with_stoplists, string str_searchResultTemplate)
        {
            // The template is analyzed here so that MAX_NUMBER_OF_CHARACTERS_FOR_TOPIC_CONTENT is
            // set before any result is built.
            LanguageDataHelper = new LanguageData(str_directory_with_stoplists);
            AnalyzeSearchResultTemplate(str_searchResultTemplate);
            LastErrorMessage = "";
        }

        /// <summary>
        /// Opened by whichever of SearchFor, the suggestion path or GetFacetValues runs first,
        /// using the index path given to that call. Once it is open, the path arguments of later
        /// calls no longer choose the index.
        /// </summary>
        private DirectoryReader m_indexReader = null;
        /// <summary>
        /// Read from the configuration file passed on first use and reused afterwards; set back to
        /// null when reading fails, so the next call tries again.
        /// </summary>
        private QueryConfiguration m_query_configuration = null;

        ~Searcher() 
        {
            // Closes the shared index reader when the instance is finalized; a reader that was
            // never opened is left alone.
            if (m_indexReader != null)
            {
                m_indexReader.Close();
            }
        }

        //------------
        /// <summary>
        /// Performs a search
        /// </summary>
        /// <param name="str_file_with_query_configuration">Configuration how to assemble the query</param>
        /// <param name="str_languageMetaKey">The META key of the target language</param>
        /// <param name="str_languageToSearchIn">The language that will be searched in</param>
        public bool SearchFor(string str_search_for, string str_extra_query_data_as_xml_string, string str_index_path, int i_max_hits, double d_searchID, string str_file_with_query_configuration,
                                string str_languageMetaKey, string str_languageToSearchIn, string str_otherLanguages, string str_wanted_analyzer, bool b_matchSimilarWords)
        { 
            // Stays true unless the search data cannot be stored or an exception is caught. The
            // early returns for a bad configuration or a null query return false directly and
            // store nothing for the ID.
            bool b_ret = true;
            try
            {
                // A null or empty input is stored as an EmptySearch with zero hits, so later calls
                // for this ID report 0 hits, an empty query string and no results instead of an
                // error. Input made only of spaces does not take this path; it goes on to
                // MakeValidSearchString, which trims it to an empty string.
                if (string.IsNullOrEmpty(str_search_for))
                {
                    //empty searches search for everything, we do not want this here

                    //saving search
                    SearchData emptySearchData = new SearchData();
                    emptySearchData.SearchType = SearchData.SearchTypes.EmptySearch;
                    emptySearchData.TotalHits = 0;

                    if (!mmap_searches.TryAdd(d_searchID, emptySearchData))
                    {
                        LastErrorMessage += "Could not save search data.";
                        b_ret = false;
                    }
                    return b_ret;
                }

                if (m_indexReader == null)
                {
                    // FSDirectory.Open takes a java.nio Path, so the string is converted first;
                    // the empty array means no further path parts.
                    Path path = Paths.get(str_index_path, new string[0]);
                    FSDirectory directory = FSDirectory.Open(path);
                    m_indexReader = DirectoryReader.Open(directory);
                }
                // A new IndexSearcher wraps the shared reader on each call. It is stored with the
                // search so that later paging and facet counts run against the same searcher.
                IndexSearcher searcher = new IndexSearcher(m_indexReader);

                //loading configuration
                if (m_query_configuration == null)
                {
                    m_query_configuration = new QueryConfiguration();
                    if (!m_query_configuration.ReadFromFile(str_file_with_query_configuration))
                    {
                        LastErrorMessage = "Could not read query configuration file: " + str_file_with_query_configuration;
                        m_query_configuration = null;
                        return false;
                    }
                }

                //find out which analyzer to use ...
                Analyzer analyzer = LanguageDataHelper.SelectAnalyzer(str_languageToSearchIn, str_wanted_analyzer);

                //build the query
                string str_cleaned_search_for = MakeValidSearchString(str_search_for);

                //build query
                QueryBuilder queryBuilder = new QueryBuilder(str_cleaned_search_for, str_extra_query_data_as_xml_string, m_query_configuration, str_languageMetaKey, str_languageToSearchIn, str_otherLanguages, analyzer);
                // The query may be null here. That is checked only after the optional similar-word
                // step, which replaces this query anyway.
                Query query = queryBuilder.GetQuery();

                // Widens the search with every term the query yields. The analysis query is
                // rewritten against the index and its term texts collected, then each text is
                // appended once with * (prefix) and once with ~ (fuzzy). For example, the terms
                // print and setting add " print* print~ setting* setting~" to the cleaned input,
                // and the query is built again from that longer string.
                if (b_matchSimilarWords)
                {
                    //search for similar words than the results we already have

                    List<string> list_terms_search_for = new List<string>();
                    List<string> list_prefixes = new List<string>();
                    List<string> list_phrase = new List<string>();
                    // The builder fills list_phrase with terms kept out of analysis; the loop
                    // below merges them into the term list, skipping texts already present.
                    GetTermsFromQuery(queryBuilder.GetSimpleQueryForQueryAnalysis(list_prefixes, list_phrase), searcher, list_terms_search_for);
                    //get the terms from the skipped analysis
                    foreach(string str in list_phrase)
                    {
                        if (!list_terms_search_for.Contains(str))
                            list_terms_search_for.Add(str);
                    }

                    string str_new_search = "";
                    foreach (string str_term in list_terms_search_for)
                    {
                        //these change the user's query a lot
                        str_new_search += " " + str_term + "*";
                        str_new_search += " " + str_term + "~";
                    }
                    str_cleaned_search_for += str_new_search;

                    queryBuilder = new QueryBuilder(str_cleaned_search_for, str_extra_query_data_as_xml_string, m_query_configuration, str_languageMetaKey, str_languageToSearchIn, str_otherLanguages, analyzer);
                    query = queryBuilder.GetQuery();             
                }

                // A null query means the builder failed. Its LastError is included when it has
                // one, and the message quotes the raw user input rather than the cleaned string.
                if (query == null)
                {
                    if (!string.IsNullOrEmpty(queryBuilder.LastError))
                    {
                        LastErrorMessage = "Error while building query from query string '" + str_search_for + "': " + queryBuilder.LastError;
                    }
                    else
                    {
                        LastErrorMessage = "Error while building query from query string '" + str_search_for + "'.";
                    }
                    return false;
                }

                // Only the top i_max_hits ScoreDocs come back, but TotalHits counts every match,
                // so TotalHits can exceed Hits.Length. GetSearchResults searches again when a
                // later page is asked for.
                TopDocs topDocs = searcher.Search(query, i_max_hits);
                ScoreDoc[] hits = topDocs.ScoreDocs;
                int i_totalHits = topDocs.TotalHits;

                //saving search
                SearchData searchData = new SearchData();
                // Searcher, query and builder are kept so that paging, highlight terms and facet
                // counts can rerun or extend this exact query without parsing the input again.
                searchData.SearchType = SearchData.SearchTypes.NormalSearch;
                searchData.Searcher = searcher;
                searchData.Hits = hits;
                searchData.TotalHits = i_totalHits;
                searchData.MaxHits = i_max_hits;
                searchData.Query = query;
                searchData.QueryBuilder = queryBuilder;
                searchData.IndexPath = str_index_path;
                searchData.WantedAnalyzer = str_wanted_analyzer;
                searchData.MatchSimilarWords = b_matchSimilarWords;

                // The only place a normal search is stored. If the ID is already taken, the
                // message is appended and false returned, although the search itself ran.
                if (!mmap_searches.TryAdd(d_searchID, searchData))
                {
                    LastErrorMessage += "Could not save search data.";
                    b_ret = false;
                }
            }
            catch (Exception e)
            {
                // Any exception, for example from opening the index or parsing the query, is
                // reported with its stack trace and makes the result false.
                LastErrorMessage = "Exception: " + e.Message
                        + " --- StackTrace: " + e.StackTrace;
                b_ret = false;
            }
            return b_ret;
        }

        //-------------
        /// <summary>
        /// Returns an empty list if there has been an error
        /// </summary>
        public List<string> GetHighlightTermsForSearch(double d_searchID)
        {
            // Returns the text of every term of the stored query, expanded against the index, plus
            // the builder's phrase terms, each once; this is the same list GetSearchResults uses
            // for highlighting. An unknown ID throws inside the try, so the caller gets an empty
            // list and LastErrorMessage describes the failure.
            List<string> list_result = new List<string>();
            try
            {
                if (mmap_searches.ContainsKey(d_searchID))
                {
                    SearchData searchData = null;
                    if (mmap_searches.TryGetValue(d_searchID, out searchData))
                    {
                        List<string> list_terms_search_for = new List<string>();
                        List<string> list_prefixes = new List<string>();
                        List<string> list_phrase = new List<string>();
                        GetTermsFromQuery(searchData.QueryBuilder.GetSimpleQueryForQueryAnalysis(list_prefixes, list_phrase), searchData.Searcher, list_terms_search_for);
                        //get the terms from the skipped analysis
                        foreach (string str in list_phrase)
                        {
                            if (!list_terms_search_for.Contains(str))
                                list_terms_search_for.Add(str);
                        }
                        return list_terms_search_for;
                    }
                    else
                    {
                        //error
                        throw (new Exception("No data found for searchID '" + d_searchID + "'."));
                    }
                }
                else
                {
                    //error
                    throw (new Exception("No data found for searchID '" + d_searchID + "'."));
                }
            }
            catch (Exception e)
            {
                LastErrorMessage = "Exception: " + e.Message + " --- StackTrace:" + "\r\n" + e.StackTrace;
            }
            return list_result;
        }

        /// <summary>
        /// Adds the text of every term of the query to the list, once each; wildcard, prefix and
        /// fuzzy parts are first expanded into the terms of the index.
        /// </summary>
        private void GetTermsFromQuery(Query query, IndexSearcher searcher, List<string> list_terms)
        {
            // Rewrite is needed because wildcard, prefix and fuzzy queries hold no terms of their
            // own until they are expanded. Deduplication is by text, not by Term: print in a title
            // field and print in a content field are two Terms in the set but give one "print" in
            // the list.
            HashSet<Term> set_terms = new HashSet<Term>();
            searcher.Rewrite(query).ExtractTerms(set_terms);
            foreach (Term term in set_terms)
            {
                if (!list_terms.Contains(term.Text()))
                    list_terms.Add(term.Text());
            }
        }

        /// <summary>
        /// Sorts the terms of the query by whether the document holds them.
        /// </summary>
        private void GetMatchingTermsFromQuery(Query query, IndexSearcher searcher, int i_doc, List<string> list_terms_matches, List<string> list_terms_not_matches)
        {
            // Each term is tested on its own: a TermQuery for it is explained against document
            // i_doc, and IsMatch decides which list it joins. The same text can land in both lists
            // when it matches the document in one field and not in another.
            HashSet<Term> set_terms = new HashSet<Term>();
            searcher.Rewrite(query).ExtractTerms(set_terms);
            foreach (Term term in set_terms)
            {
                List<string> list_target = searcher.Explain(new TermQuery(term), i_doc).IsMatch() ? list_terms_matches : list_terms_not_matches;
                if (!list_target.Contains(term.Text()))
                    list_target.Add(term.Text());
            }
        }

        /// <summary>
        /// Returns TotalHits, the count of all matches, not only the stored top hits. An empty
        /// search gives 0, and an unknown ID gives 0 with LastErrorMessage set.
        /// </summary>
        public int GetNumberOfHitsFromSearchResults(double d_searchID)
        {
            int i_ret = 0;
            try
            {
                if (mmap_searches.ContainsKey(d_searchID))
                {
                    SearchData searchData = null;
                    if (mmap_searches.TryGetValue(d_searchID, out searchData))
                    {
                        return searchData.TotalHits;
                    }
                    else
                    {
                        //error
                        throw (new Exception("No data found for searchID '" + d_searchID + "'."));
                    }
                }
                else
                {
                    //error
                    throw (new Exception("No data found for searchID '" + d_searchID + "'."));
                }
            }
            catch (Exception e)
            {
                LastErrorMessage = "Exception: " + e.Message + " --- StackTrace:" + "\r\n" + e.StackTrace;
            }
            return i_ret;
        }

        /// <summary>
        /// Returns the stored query's text form for a normal search and an empty string for an
        /// empty search. On failure the returned string is the same text that is written to
        /// LastErrorMessage.
        /// </summary>
        public string GetUsedQueryAsString(double d_searchID)
        {
            string str_ret = "";
            try
            {
                if (mmap_searches.ContainsKey(d_searchID))
                {
                    SearchData searchData = null;
                    if (mmap_searches.TryGetValue(d_searchID, out searchData))
                    {
                        if (searchData.SearchType == SearchData.SearchTypes.NormalSearch)
                        {
                            str_ret = searchData.Query.ToString();
                        }
                        else
                        {
                            str_ret = "";
                        }
                    }
                    else
                    {
                        //error
                        throw (new Exception("No data found for searchID '" + d_searchID + "'."));
                    }
                }
                else
                {
                    //error
                    throw (new Exception("No data found for searchID '" + d_searchID + "'."));
                }
            }
            catch (Exception e)
            {
                LastErrorMessage = "Exception: " + e.Message + " --- StackTrace:" + "\r\n" + e.StackTrace;
                str_ret = LastErrorMessage;
            }
            return str_ret;
        }

        //----------------
        public List<LuceneResult> GetSearchResults(double d_searchID, int i_range_start, int i_range_end, bool b_with_explain, bool b_explain_in_html)
        {
            // Builds one LuceneResult for each hit in the inclusive range i_range_start to
            // i_range_end. Any failure, including an unknown ID or an invalid range, is caught and
            // returns the results gathered so far, usually an empty list, with LastErrorMessage
            // set.
            List<LuceneResult> list_results = new List<LuceneResult>();
            try
            {
                if (!mmap_searches.ContainsKey(d_searchID))
                {
                    //error
                    throw (new Exception("No data found for searchID '" + d_searchID + "'."));
                }

                SearchData searchData = null;
                if (!mmap_searches.TryGetValue(d_searchID, out searchData))
                {
                    //error
                    throw (new Exception("No data found for searchID '" + d_searchID + "'."));
                }

                if (searchData.SearchType == SearchData.SearchTypes.NormalSearch)
                {
                    // A range of 0 to 0 means the whole first page: with MaxHits 50 it becomes 0
                    // to 49. If the search had no hits, the range stays 0 to 0 and is then
                    // rejected as invalid, which gives an empty list.
                    if (i_range_start == 0 && i_range_end == 0 && searchData.TotalHits > 0)
                    {
                        i_range_end = searchData.MaxHits - 1;
                    }

                    // The start must be non-negative and strictly below the end, so a range of a
                    // single position, such as 3 to 3, is rejected.
                    if (i_range_start < i_range_end && i_range_start >= 0)
                    {
                        // When the range reaches past the stored hits, the query runs again for
                        // end + 1 results and the stored Hits are replaced, so later calls see the
                        // longer array. For example, with 50 stored hits a request for 60 to 69
                        // searches for 70.
                        if (i_range_start > searchData.Hits.Length || i_range_end > searchData.Hits.Length)
                        {
                            //try to load more documents
                            int i_maxResults = i_range_end + 1;

                            TopDocs topdocs = searchData.Searcher.Search(searchData.Query, i_maxResults);
                            searchData.Hits = topdocs.ScoreDocs;
                        }

                        // Skip and Take pick positions start to end inclusive, so 10 to 19 gives
                        // ten hits. Near the end of the hits fewer come back, without an error.
                        var collectedHits = searchData.Hits.Skip(i_range_start).Take(i_range_end - i_range_start + 1);

                        //for highlighting use all search words
                        List<string> list_terms_search_for = new List<string>();
                        List<string> list_prefixes = new List<string>();
                        List<string> list_phrase = new List<string>();
                        // These terms come from the whole query, not from one document, and are
                        // the base for both term lists built for each hit below.
                        GetTermsFromQuery(searchData.QueryBuilder.GetSimpleQueryForQueryAnalysis(list_prefixes, list_phrase), searchData.Searcher, list_terms_search_for);
                        //get the terms from the skipped analysis
                        foreach (string str in list_phrase)
                        {
                            if (!list_terms_search_for.Contains(str))
                                list_terms_search_for.Add(str);
                        }

                        //-----------------
                        for (int i_hit = 0; i_hit < collectedHits.Count(); i_hit++)
                        {
                            // A null entry is passed over, so the result list can hold fewer items
                            // than the range.
                            ScoreDoc result = collectedHits.ElementAt(i_hit);
                            if (result != null)
                            {
                                //get document from searcher
                                Document doc = searchData.Searcher.Doc(result.Doc);

                                // Content is cut at MAX_NUMBER_OF_CHARACTERS_FOR_TOPIC_CONTENT
                                // characters and marked with "...". With the limit at 500, a text
                                // of exactly 500 characters also gets the marker, while one of 499
                                // characters stays unchanged.
                                string str_content = doc.GetField(Indexer.INDEX_FIELD_CONTENT).StringValue();
                                if (!string.IsNullOrEmpty(str_content))
                                {
                                    if (str_content.Length >= MAX_NUMBER_OF_CHARACTERS_FOR_TOPIC_CONTENT)
                                    {
                                        str_content = str_content.Substring(0, MAX_NUMBER_OF_CHARACTERS_FOR_TOPIC_CONTENT) + "...";
                                    }
                                }

                                // The topicID field must parse as a double. A hit whose value does
                                // not parse is skipped, so the returned list can be shorter than
                                // the range.
                                string str_topicID = doc.Get("topicID");

                                double d_topicID = 0;
                                if (double.TryParse(str_topicID, out d_topicID))
                                {
                                    //get other search data
                                    LuceneResult luceneResult = new LuceneResult();
                                    // Explain reruns the scoring of the stored query for this
                                    // document. It is computed only when asked for, as HTML or as
                                    // plain text.
                                    if (b_with_explain)
                                    {
                                        if (b_explain_in_html)
                                            luceneResult.Explain = searchData.Searcher.Explain(searchData.Query, result.Doc).ToHtml();
                                        else
                                            luceneResult.Explain = searchData.Searcher.Explain(searchData.Query, result.Doc).ToString();
                                    }

                                    //not matching
                                    List<string> list_terms_not_matches = new List<string>();
                                    //matching
                                    List<string> list_terms_matches = new List<string>();
                                    // Wildcard entries are left out of this query, so matching per
                                    // document is judged only on plain terms. Prefix and fuzzy
                                    // words are handled through the phrase terms and the final
                                    // pass below.
                                    GetMatchingTermsFromQuery(searchData.QueryBuilder.GetSimpleQueryForQueryAnalysisWithoutWildcardEntries(), searchData.Searcher, result.Doc, list_terms_matches, list_terms_not_matches);

                                    foreach (string str_term in list_phrase)
                                    {
                                        //the phrase term is a prefix of a searched term
                                        bool b_isPrefixOrEqual = false;
                                        // Every phrase term was merged into list_terms_search_for
                                        // above, so this search always finds at least the term
                                        // itself. Each phrase term therefore ends up in the
                                        // matching list and is taken out of the not-matching list,
                                        // whatever the document holds.
                                        foreach (string str_prefix in list_terms_search_for)
                                        {
                                            if (str_prefix.StartsWith(str_term))
                                            {
                                                b_isPrefixOrEqual = true;
                                                break;
                                            }
                                        }
                                        if (b_isPrefixOrEqual)
                                        {
                                            if (!list_terms_matches.Contains(str_term))
                                                list_terms_matches.Add(str_term);
                                        }

                                        if (list_terms_not_matches.Contains(str_term))
                                        {
                                            list_terms_not_matches.Remove(str_term);
                                        }
                                    }

                                    //rework term lists: move missing stuff to unmatching lists
                                    foreach (string str_term in list_terms_search_for)
                                    {
                                        // Every search term not already matched goes to the
                                        // not-matching list. Together the two lists cover all
                                        // texts of list_terms_search_for, plus any plain-term
                                        // texts from the per-document check.
                                        if (!list_terms_matches.Contains(str_term))
                                        {
                                            //for missing terms, highlighting does not care (i think). so just add them
                                            if (!list_terms_not_matches.Contains(str_term))
                                            {
                                                list_terms_not_matches.Add(str_term);
                                            }
                                        }
                                    }

                                    //Set data
                                    luceneResult.Score = result.Score;
                                    // The content stored here is the shortened text from above,
                                    // not the full field.
                                    luceneResult.TopicID = d_topicID;
                                    luceneResult.Content = str_content;
                                    luceneResult.MatchingTerms = list_terms_matches;
                                    luceneResult.NotMatchingTerms = list_terms_not_matches;

                                    list_results.Add(luceneResult);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Thrown inside the try, so the caller sees it only as LastErrorMessage
                        // and an empty list.
                        throw (new Exception("Range is invalid. Range start: " + i_range_start + " - range end: " + i_range_end));
                    }
                }
                else if (searchData.SearchType == SearchData.SearchTypes.EmptySearch)
                {
                    //an empty search should give no hits
                }
            }
            catch (Exception e)
            {
                LastErrorMessage = "Exception: " + e.Message + " --- StackTrace:" + "\r\n" + e.StackTrace;
            }
            return list_results;
        }

        /// <summary>
        /// Reports how the hit count would change if a facet were added or removed. The builder
        /// derives a new query from the stored one, which is run for a single hit only to read
        /// TotalHits, and the stored TotalHits is subtracted. For example, 120 stored hits and 45
        /// with the facet added give -75. A null new query or any failure returns 0.
        /// </summary>
        public int GetChangeInNumberOfSearchResultsForFacet(double d_searchID, string str_metaKey, string str_metaValue, bool b_add_this_facet, string str_occur_not_used_anymore)
        {
            int i_ret = 0;
            try
            {
                if (!mmap_searches.ContainsKey(d_searchID))
                {
                    //error
                    throw (new Exception("No data found for searchID '" + d_searchID + "'."));
                }
                SearchData searchData = null;
                if (mmap_searches.TryGetValue(d_searchID, out searchData))
                {
                    //prepare a copy of the old search data query
                    Query new_query = searchData.QueryBuilder.GetQueryWithNewFacet(str_metaKey, str_metaValue, b_add_this_facet);
                    // A null query from the builder leaves the result at 0 without setting an
                    // error message.
                    if (new_query != null)
                    {
                        TopDocs topdocs = searchData.Searcher.Search(new_query, 1);
                        int totalHits = topdocs.TotalHits;
                        i_ret = totalHits - searchData.TotalHits;
                    }
                }
                else
                {
                    //error
                    throw (new Exception("No data found for searchID '" + d_searchID + "'."));
                }
            }
            catch (Exception e)
            {
                LastErrorMessage = "Exception: " + e.Message + " --- StackTrace:" + "\r\n" + e.StackTrace;
            }
            return i_ret;
        }

        //------------------
        //suggestorstuff

        class SuggestSearchTerm
        {
            /// <summary>
            /// A search term for suggestions. IsQuotedTerm marks the whole-input phrase, whose
            /// suggestion is the term itself rather than a word read out of a highlighted fragment.
            /// </summary>
            public SuggestSearchTerm(string term, bool isQuotedTerm)
            {
                IsQuotedTerm = isQuotedTerm;
                Term = term;
            }

            public bool IsQuotedTerm { get; private set; }

            public string Term { get; private set; }
        }

        /// <summary>
        /// Pairs a term with a numeric value for ordering.
        /// </summary>
        private class SuggestionResult
        {
            public SuggestionResult(string term, long l_sorting_value)
            {
                SortingValue = l_sorting_value;
                Term = term;
            }

            public long SortingValue { get; private set; }

            public string Term { get; private set; }
        }

        /// <summary>
        /// Runs the query for up to i_max_number_of_top_docs documents and returns how many came
        /// back, so the caller can tell whether a larger round could find more. For each document
        /// it highlights the content field and adds the words it finds to list_ret until
        /// MAX_NUMBER_OF_SUGGESTIONS entries exist. An exception for one document is swallowed, and
        /// the next document is tried.
        /// </summary>
        private int InternalFindSuggestions(int i_max_number_of_top_docs, IndexSearcher indexSearcher, Query query, string str_languageToSearchIn, string str_wanted_analyzer,
                                             ref List<string> list_ret, SuggestSearchTerm searchFor, string str_searchFor, Highlighter highlighter)
        {
            //this function returns how many "tops" it found
            int i_retTopCount = 0;

            //do search
            TopDocs topdocs = indexSearcher.Search(query, i_max_number_of_top_docs);
            // The count returned is the number of ScoreDocs, which is the smaller of the requested
            // number and the number of matches.
            ScoreDoc[] scoreDocs = topdocs.ScoreDocs;
            i_retTopCount = scoreDocs.Count();

            // Upper-cased copies of the phrases found during this call. A word is taken once per
            // call whatever its case, while list_ret itself is checked case-sensitively, so Print
            // and print found in two different calls can both end up in it.
            List<string> list_foundResults = new List<string>();

            //now get the matching documents to our search
            foreach (ScoreDoc result in scoreDocs)
            {
                try
                {
                    int docId = result.Doc;

                    Document doc = indexSearcher.Doc(docId);
                    string str_content = doc.Get(Indexer.INDEX_FIELD_CONTENT);
                    //with this we can extend the string ssearched for in the document until we can say something special aborut it
                    //sometimes we dont get a match by only searching for a certain word, but we do when there are two words
                    //example: "issue" will only produce fragments in the document which contain the whole text "new issue in setting"
                    //so more words must be contained to read useful fragments
                    int i_maxNumFragmentsRequired = 10;
                    // The fragment limit starts at 10 and is multiplied by 10 when a pass finds
                    // nothing new, so each document gets at most two passes, with 10 and 100
                    // fragments; at 1000 the loop ends.
                    while (i_maxNumFragmentsRequired <= 100)
                    {
                        //---if we have enough suggestions: return...
                        if (list_ret.Count >= Searcher.MAX_NUMBER_OF_SUGGESTIONS)
                        {
                            break;
                        }

                        bool b_found_se_stuff = false;

                        //-------------------
                        Analyzer analyzer = new SimpleAnalyzer();

                        // SimpleAnalyzer splits the content into lower-cased letter tokens for the
                        // highlighter, independent of the analyzer chosen for the query. A fresh
                        // token stream is made on each pass because a pass consumes it.
                        TokenStream tokenStream = analyzer.TokenStream(Indexer.INDEX_FIELD_CONTENT, str_content);

                        //look for Fragments of the content that contain the key
                        TextFragment[] frag = highlighter.GetBestTextFragments(tokenStream, str_content, false, i_maxNumFragmentsRequired);
                        // Only fragments with a positive score hold a highlighted query hit; null
                        // entries and fragments scoring zero are skipped.
                        for (int j = 0; j < frag.Length; j++)
                        {
                            if (frag[j] != null)
                            {
                                if (frag[j].GetScore() > 0)
                                {
                                    string str_foundPhrase = "";
                                    // For the quoted phrase, the suggestion is the search string
                                    // itself. Otherwise it is the first <B>-marked word in the
                                    // fragment, the tag that SimpleHTMLFormatter uses by default.
                                    if (searchFor.IsQuotedTerm)
                                        str_foundPhrase = str_searchFor;
                                    else
                                        str_foundPhrase = ExtractTermFromHighlightedText(frag[j].ToString());

                                    // A phrase counts as new only if its upper-cased form has not
                                    // appeared during this call. A new phrase goes into list_ret
                                    // once and sets the flag that stops the deeper pass.
                                    if (!list_foundResults.Contains(str_foundPhrase.ToUpper()))
                                    {
                                        if (!list_ret.Contains(str_foundPhrase))
                                            list_ret.Add(str_foundPhrase);
                                        list_foundResults.Add(str_foundPhrase.ToUpper());

                                        b_found_se_stuff = true;
                                    }
                                }
                            }
                        }

                        // Nothing new in this pass means the query words may only appear inside
                        // longer fragments, so the limit is raised tenfold and the same content is
                        // tokenized again.
                        if (!b_found_se_stuff)
                        {
                            //go one level deeper
                            i_maxNumFragmentsRequired = i_maxNumFragmentsRequired * 10;
                        }
                        else
                        {
                            break;
                        }
                    }
                    //---if we have not enough suggestions from this topic token: loop again ...
                    if (list_ret.Count >= Searcher.MAX_NUMBER_OF_SUGGESTIONS)
                    {
                        // Stops scanning further documents once the suggestion list is full.
                        break;
                    }
                }
                catch (Exception)
                {
                    //some exception. maybe we did not reach the point where we found enough results. DOnt worry
                }
            }
            return i_retTopCount;
        }

        /// <summary>
        /// Loads the reader and query configuration if needed and turns the input into search
        /// terms. For each term it builds a query and collects suggestions in up to two rounds with
        /// growing document counts. Every failure, including a bad configuration or a null query,
        /// is caught here and leaves only "Exception: " plus the message in LastErrorMessage;
        /// list_ret keeps what was found up to that point.
        /// </summary>
        private void BuildSearchTermsAndFindSuggestions(string str_index_path, string str_input, string str_prefix, string str_postfix, string str_operator_for_combining_terms,
                                                         string str_file_with_query_configuration,
                                                         ref List<string> list_ret,
                                                         string str_extra_query_data_as_xml_string, string str_languageMetaKey, string str_languageToSearchIn, string str_otherLanguages, string str_wanted_analyzer)
        {
            try
            {
                if (m_indexReader == null)
                {
                    Path path = Paths.get(str_index_path, new string[0]);
                    FSDirectory directory = FSDirectory.Open(path);
                    m_indexReader = DirectoryReader.Open(directory);
                }

                //build term search list
                List<SuggestSearchTerm> list_searchTerms = new List<SuggestSearchTerm>();
                // The terms are built before the configuration is loaded. An empty input fails at
                // this step, because reading its last character throws, and the catch below
                // records the error.
                CreateSuggestionSearchTerms(str_input, str_prefix, str_postfix, str_operator_for_combining_terms, list_searchTerms);

                IndexSearcher searcher = new IndexSearcher(m_indexReader);

                //loading configuration
                if (m_query_configuration == null)
                {
                    m_query_configuration = new QueryConfiguration();
                    if (!m_query_configuration.ReadFromFile(str_file_with_query_configuration))
                    {
                        LastErrorMessage = "Could not read query configuration file: " + str_file_with_query_configuration;
                        m_query_configuration = null;
                        throw (new Exception(LastErrorMessage));
                    }
                }

                //go through all explizit search terms and stop if we hit the max number of suggestions
                foreach (SuggestSearchTerm entry in list_searchTerms)
                {
                    // Unquoted terms are skipped once the list is full. A quoted term still runs
                    // its query, but InternalFindSuggestions adds nothing to a full list, and the
                    // check after the first round ends its loop.
                    if (!entry.IsQuotedTerm)
                    {
                        if (list_ret.Count >= MAX_NUMBER_OF_SUGGESTIONS)
                        {
                            break;
                        }
                    }
                    string term = entry.Term;

                    //-----------------
                    QueryBuilder queryBuilder = new QueryBuilder(MakeValidSearchString(term), str_extra_query_data_as_xml_string, m_query_configuration,
                                                                    str_languageMetaKey, str_languageToSearchIn, str_otherLanguages,
                                                                    LanguageDataHelper.SelectAnalyzer(str_languageToSearchIn, str_wanted_analyzer));
                    // Each term goes through the same cleaning and query building as a normal
                    // search, with the same extra query data and the same analyzer choice. A null
                    // query throws, which ends the processing of all remaining terms.
                    Query query = queryBuilder.GetQuery();
                    if (query == null)
                    {
                        if (!string.IsNullOrEmpty(queryBuilder.LastError))
                        {
                            LastErrorMessage = "Error while building query from query string '" + term + "': " + queryBuilder.LastError;
                        }
                        else
                        {
                            LastErrorMessage = "Error while building query from query string '" + term + "'.";
                        }
                        throw (new Exception(LastErrorMessage));
                    }

                    // Rounds grow tenfold from 10, and the loop runs while this value is below
                    // 1000, so at most two rounds run per term.
                    int i_max_number_of_top_docs = 10;

                    SimpleHTMLFormatter htmlFormatter = new SimpleHTMLFormatter();
                    // QueryScorer scores fragments by the terms of this term's query, so the
                    // highlighted words are the ones that query matched.
                    Highlighter highlighter = new Highlighter(htmlFormatter, new QueryScorer(query));

                    //now search different tops in the indexed documents in HTS files and apply the query to their content
                    int i_previousNumberOfFoundDocs = 0;
                    // With MAX_NUMBER_OF_SUGGESTIONS at 10, the rounds request 100 and then 1000
                    // documents. Because the previous count starts at 0, a first round that finds
                    // no documents ends the loop; otherwise a second round runs unless the list is
                    // full. Each round scans its documents from the top again, and list_ret's own
                    // check keeps words found in the first round from being added twice.
                    while (i_max_number_of_top_docs < 1000)
                    {
                        //---search full list of top topic tokens
                        int i_maxNumberOfTopTopFocTokens = Searcher.MAX_NUMBER_OF_SUGGESTIONS * i_max_number_of_top_docs;

                        int i_currentNumberOfFoundDocs = InternalFindSuggestions(i_maxNumberOfTopTopFocTokens, searcher, query, str_languageToSearchIn, str_wanted_analyzer, ref list_ret, entry, term, highlighter);

                        //check when to break: #found suggestions <= max number of suggest terms or number of docs found in last round equals number of docs found in current rounf
                        if (list_ret.Count >= Searcher.MAX_NUMBER_OF_SUGGESTIONS || i_currentNumberOfFoundDocs == i_previousNumberOfFoundDocs)
                            break;

                        i_max_number_of_top_docs *= 10;
                        // The previous count is updated only when another round will follow.
                        if (i_max_number_of_top_docs < 1000)
                            i_previousNumberOfFoundDocs = i_currentNumberOfFoundDocs;
                    }
                }
            }
            catch (Exception e)
            {
                LastErrorMessage = "Exception: " + e.Message;
            }
        }

        /// <summary>
        /// Public entry point for suggestions: it fills a list through
        /// BuildSearchTermsAndFindSuggestions and reshapes it with BuildSuggestionsReturnList. No
        /// status is returned; after a failure the list holds whatever was found before it, and
        /// LastErrorMessage tells what went wrong.
        /// </summary>
        public List<string> GetSuggestions(string str_input, string str_index_path, string str_languageToSearchIn, string str_languageMetaKey, string str_otherLanguages,
                                        string str_extra_query_data_as_xml_string, string str_file_with_query_configuration, string str_prefix, string str_postfix, string str_wanted_analyzer,
                                        string str_operator_for_combining_terms, bool b_suggestionsShouldContainCompleteUserInput)
        {
            List<string> list_ret = new List<string>();

            BuildSearchTermsAndFindSuggestions(str_index_path, str_input, str_prefix, str_postfix, str_operator_for_combining_terms, str_file_with_query_configuration, 
                                                ref list_ret, str_extra_query_data_as_xml_string, str_languageMetaKey, str_languageToSearchIn, str_otherLanguages, str_wanted_analyzer);

            list_ret = BuildSuggestionsReturnList(list_ret, str_input, b_suggestionsShouldContainCompleteUserInput);
            return list_ret;
        }

        /// <summary>
        /// Make the search string valid to what lucene can interpret
        /// </summary>
        private string MakeValidSearchString(string str_search_for)
        {
            // Applies its fixes in order: trimming, dropping trailing characters that would leave
            // an operator dangling, removing empty parentheses, escaping slashes, repairing a
            // leading ~, stripping one-sided parentheses and cutting a leading or trailing AND or
            // OR. For example, "print AND" becomes "print" and "~print" becomes "print~".
            string str_search_for2 = str_search_for.Trim();

            // TrimEnd removes every trailing character in the set, not just one: "print:+("
            // becomes "print". A space before those characters is kept, so "print (" gives "print
            // ".
            str_search_for2 = str_search_for2.TrimEnd(new char[] { ':', '\\', '+', '-', '/', '!', '~', '^', '&', '|', '[', '(', '{' });
            str_search_for2 = str_search_for2.TrimEnd(new char[] { '&', '|' });
            // "()" would leave an empty group, which the classic query parser rejects.
            str_search_for2 = str_search_for2.Replace("()", "");
            str_search_for2 = str_search_for2.Replace("( )", "");

            // The classic query parser reads text between slashes as a regular expression, so each
            // slash is escaped and searched as a plain character.
            str_search_for2 = str_search_for2.Replace("/", "\\/");

            // A ~ needs a term before it, so a leading ~ is moved behind the first word.
            if (str_search_for2.StartsWith("~"))
            {
                //invalid fuzzy search
                string str_search_for2_1 = str_search_for2.Substring(1);
                // first_ws is found in the string without its ~ and then used on the original
                // string. Trace for "~print setting": first_ws is 5, Substring(1, 5) gives
                // "print", then "~ " is added, and Substring(6) gives " setting", so the result is
                // "print~  setting".
                int first_ws = str_search_for2_1.IndexOf(" ");
                if (first_ws == -1)
                {
                    //there is no ws
                    //append a ~
                    str_search_for2_1 += "~";
                }
                else
                {
                    //there is a ws
                    //append a ~ in front of th ws
                    str_search_for2_1 = str_search_for2.Substring(1, first_ws);
                    str_search_for2_1 += "~ ";
                    str_search_for2_1 += str_search_for2.Substring(first_ws + 1);
                }

                str_search_for2 = str_search_for2_1;
            }

            // Only parentheses of a single kind are removed: "(print" loses its bracket, while
            // "((print)" keeps all three as they are.
            if (str_search_for2.Contains('(') && !str_search_for2.Contains(')'))
            {
                str_search_for2 = str_search_for2.Replace("(", "");
            }
            if (str_search_for2.Contains(')') && !str_search_for2.Contains('('))
            {
                str_search_for2 = str_search_for2.Replace(")", "");
            }

            // A lone AND or OR would be read as an operator without operands; lower-cased, it is
            // searched as an ordinary word.
            if (str_search_for2 == "AND")
            {
                str_search_for2 = "and";
            }
            if (str_search_for2 == "OR")
            {
                str_search_for2 = "or";
            }

            if (str_search_for2.Contains("AND"))
            {
                // Only the first, case-sensitive occurrence is examined. "AND print" loses its
                // leading AND, and "print AND" becomes "print" because the index 6 equals the
                // length 9 minus 3.
                int found = str_search_for2.IndexOf("AND");
                if (found == 0)
                {
                    //just cut
                    str_search_for2 = str_search_for2.Substring(3).Trim();
                }
                if (found == str_search_for2.Length - 3)
                {
                    str_search_for2 = str_search_for2.Substring(0, found).Trim();

                }
            }
            // The same cuts are made for OR with its two-character length: "OR print" becomes
            // "print", and so does "print OR", because the index 6 equals 8 minus 2.
            if (str_search_for2.Contains("OR"))
            {
                int found = str_search_for2.IndexOf("OR");
                if (found == 0)
                {
                    //just cut
                    str_search_for2 = str_search_for2.Substring(2).Trim();
                }
                if (found == str_search_for2.Length - 2)
                {
                    str_search_for2 = str_search_for2.Substring(0, found).Trim();
                }
            }
            return str_search_for2;
        }

        /// <summary>
        /// Appends the old and new query of a facet change, with their hit counts, to a fixed log
        /// file; the file is created first if it does not exist.
        /// </summary>
        private void DebugWriteToFile(SearchData searchData, Query new_query, string str_metaKey, string str_metaValue, bool b_add_this_facet, int i_new_totalHits)
        {
            string str_path = @"c:\cobrili\logs\text_change_in_number_of_results.txt";
            if (!System.IO.File.Exists(str_path))
            {
                System.IO.File.WriteAllText(str_path, "DebugWriteToFile");
            }
            using (System.IO.StreamWriter fi = System.IO.File.AppendText(str_path))
            {
                fi.WriteLine("------------------");
                if (b_add_this_facet)
                    fi.WriteLine("Add '" + str_metaKey + "':'" + str_metaValue + " -->");
                else
                    fi.WriteLine("Remove '" + str_metaKey + "':'" + str_metaValue + " -->");
                fi.WriteLine("Query old: " + searchData.Query.ToString() + " --> " + searchData.TotalHits + " hits");
                fi.WriteLine("Query new: " + new_query.ToString() + " --> " + i_new_totalHits + " hits");
                fi.WriteLine("------------------");
            }
        }

        /// <summary>
        /// Returns the text between the first &lt;B&gt; and the first &lt;/B&gt;, so "new
        /// &lt;B&gt;issue&lt;/B&gt; in setting" gives "issue". The tags are compared
        /// case-sensitively, matching the upper-case default tags of SimpleHTMLFormatter. When no
        /// such pair is found in that order, the result is the text "ERROR".
        /// </summary>
        private string ExtractTermFromHighlightedText(string str_fragment)
        {
            string str_start = "<B>";
            int i_start_length = str_start.Length;
            string str_end = "</B>";
            int i_end_length = str_end.Length;

            int index_start = str_fragment.IndexOf(str_start);
            int index_end = str_fragment.IndexOf(str_end);
            if (index_end != -1 && index_start != -1 && index_start < index_end && index_start != index_end)
                return str_fragment.Substring(index_start + i_start_length, index_end - (index_start + i_start_length));
            else
                return "ERROR";
        }

        /// <summary>
        /// Scan for the content size that is to be used for density display and for selecting areas from the content
        /// Search result templates look like: HTML_FOR_ALL_RESULTS_TOPIC_CONTENT[500]HTML_FOR_ALL_RESULTS_END where 500 is the content size that should be used for the density information and for displaying topic content
        /// </summary>
        /// <param name="str_searchResultTemplate"></param>
        private void AnalyzeSearchResultTemplate(string str_searchResultTemplate)
        {
            // The marker is looked up ignoring case, and the closing bracket is the first "]"
            // after it. The text between them must parse as an int; otherwise the limit keeps its
            // previous value. For example, "...TOPIC_CONTENT[300]..." sets the limit to 300.
            int i_value_start_pos = str_searchResultTemplate.IndexOf(Searcher.VARIABLE_TOPIC_CONTENT_START, StringComparison.InvariantCultureIgnoreCase);
            if (i_value_start_pos != -1)
            {
                //found something
                int i_value_end_pos = str_searchResultTemplate.IndexOf(Searcher.VARIABLE_TOPIC_CONTENT_END, i_value_start_pos);
                if (i_value_end_pos != -1)
                {
                    string str_maxTopicContent = str_searchResultTemplate.Substring(i_value_start_pos + Searcher.VARIABLE_TOPIC_CONTENT_START.Length, i_value_end_pos - (i_value_start_pos + Searcher.VARIABLE_TOPIC_CONTENT_START.Length));
                    int i_maxTopicContent = -1;

                    if (int.TryParse(str_maxTopicContent, out i_maxTopicContent))
                    {
                        MAX_NUMBER_OF_CHARACTERS_FOR_TOPIC_CONTENT = i_maxTopicContent;
                    }
                }
            }
        }

        /// <summary>
        /// Lists every distinct indexed term of the given field over the whole index, decoded from
        /// UTF-8. Unlike the other public methods it has no catch, so errors reach the caller as
        /// exceptions.
        /// </summary>
        public List<string> GetFacetValues(string str_facetName, string str_index_path)
        {
            List<string> list_facetValues = new List<string>();
            if (m_indexReader == null)
            {
                Path path = Paths.get(str_index_path, new string[0]);
                FSDirectory directory = FSDirectory.Open(path);
                m_indexReader = DirectoryReader.Open(directory);
            }
            LuceneDictionary dictionary = new LuceneDictionary(m_indexReader, str_facetName);

            FlexLucene.Search.Suggest.InputIterator it = dictionary.GetEntryIterator();
            FlexLucene.Util.BytesRef str;

            // The iterator returns null after the last term, which ends the loop.
            while ((str = it.Next()) != null)
            {
                list_facetValues.Add(str.Utf8ToString());
            }
            return list_facetValues;
        }

        /// <summary>
        /// Turns the raw input into suggestion search terms. One word gives one term. Several words
        /// give either the last word plus the whole input as a quoted phrase, or, when an operator
        /// is configured, one term that joins the words with that operator.
        /// </summary>
        private void CreateSuggestionSearchTerms(string str_input, string str_prefix, string str_postfix, string str_operator_for_combining_terms, List<SuggestSearchTerm> list_searchTerms)
        {
            // Prefix and postfix are added only to a word still being typed; input ending in a
            // space or a quote counts as finished. With an empty prefix and the postfix "*", the
            // input "prin" gives "prin*".
            bool b_addPrefixAndPostfix = true;

            //first check if we should add postfix and suffic
            if (str_input[str_input.Length - 1] == ' ' || str_input[str_input.Length - 1] == '\"')
                b_addPrefixAndPostfix = false;

            //get all search terms words
            List<string> list_words = str_input.Split(' ').ToList();
            // Splitting on single spaces keeps empty entries, so "print " counts as two words,
            // print and an empty last word, and goes to the multi-word branch.
            if (list_words.Count == 1)
            {
                //single term, add that one to suggestion list
                string str_term = list_words.Last();
                if (b_addPrefixAndPostfix)
                {
                    str_term = str_prefix + str_term + str_postfix;
                }

                list_searchTerms.Add(new SuggestSearchTerm(str_term, false));
            }
            else if (list_words.Count > 1)
            {
                //multiple terms
                if (string.IsNullOrEmpty(str_operator_for_combining_terms))
                {
                    //option 1: "dynamic": search for last entry of user input and for the whole input String in quotes
                    // - last entry only for correcting user input while he is typing (single term search) to look which entries he might be interested in
                    // - whole input only for "correcting" the user's input by showing all terms matching his input statement (phrase search)

                    string str_term_lastEntryOnly = list_words.Last();
                    // Without an operator, "find lower sett" gives the term "sett", wrapped in
                    // prefix and postfix, and the phrase find lower sett enclosed in double
                    // quotes.
                    if (b_addPrefixAndPostfix)
                    {
                        str_term_lastEntryOnly = str_prefix + str_term_lastEntryOnly + str_postfix;
                    }
                    list_searchTerms.Add(new SuggestSearchTerm(str_term_lastEntryOnly, false));

                    //combine terms for inputting them in phrase search
                    string str_allTerms = "";
                    // The first word opens the quote and each later word is joined with a space.
                    // Words are used as split, so empty entries from double spaces add extra
                    // spaces to the phrase.
                    foreach (string str_term in list_words)
                    {
                        if (string.IsNullOrEmpty(str_allTerms))
                        {
                            //first word
                            str_allTerms = "\"";
                        }
                        else
                        {
                            //2nd, 3rd etc. word
                            str_allTerms += " ";
                        }
                        str_allTerms += str_term;
                    }
                    str_allTerms += "\"";
                    // Marked as quoted so that a match yields this whole phrase as the suggestion.
                    list_searchTerms.Add(new SuggestSearchTerm(str_allTerms, true));
                }
                else
                {
                    //option 2: "static": search for whole user input with entries combined by the operator in config file
                    //example: user input = "hello world" with config file containing AND: "hello AND world" searches in entries for documents containing 2 words "hello" and "world"
                    //example: user input = "hello world" with config file containing OR: "hello OR world" searches in entries for documents containing the phrase "hello world"
                    //BUT: If the user already inserts multiple terms we should not change that...otherwise everything gets created with a 'quotation mark'
                    if (!str_input.Contains('\"'))
                    {
                        //there are no quotation marks in the search entry: We can add the operator specified in the config file
                        string str_term = "";
                        // With the operator AND, "hello world" gives "hello AND world", with
                        // prefix and postfix around "world" unless the input ends in a space.
                        int i_lastPos = 0;
                        int i_found_ws = str_input.IndexOf(' ');
                        while (i_found_ws != -1)
                        {
                            //put the new part of the term in
                            str_term += str_input.Substring(i_lastPos, i_found_ws - i_lastPos);

                            //put the operator in
                            str_term = str_term + " " + str_operator_for_combining_terms + " ";

                            //set the new last pos
                            i_lastPos = i_found_ws + 1; //ws
                                                        //search next ws after last pos
                            i_found_ws = str_input.IndexOf(' ', i_lastPos);
                        }

                        // The rest after the last space is appended only when at least two
                        // characters remain and the input does not end in a space.
                        if (i_lastPos < str_input.Length - 1)
                        {
                            //there is another letter after the last pos
                            if (str_input[str_input.Length - 1] != ' ')
                            {
                                //the last char of the term is not a white space -> this means that there has to be another term after all...add the rest of the term
                                string str_restOfTerm = str_input.Substring(i_lastPos);

                                //append the prefix and postfix if needed
                                if (b_addPrefixAndPostfix)
                                {
                                    str_term += str_prefix + str_restOfTerm + str_postfix;
                                }
                                else
                                {
                                    str_term += str_restOfTerm;
                                }
                            }
                        }

                        // Input containing a quote adds no term in this branch, so it produces no
                        // suggestions.
                        list_searchTerms.Add(new SuggestSearchTerm(str_term, false));
                    }
                }
            }
        }

        /// <summary>
        /// For multi-word input with b_suggestionsShouldContainCompleteUserInput set, prefixes each
        /// suggestion with all words but the last, so the suggestion completes the word being
        /// typed. For example, the input "find lower sett" and the suggestion "setting" give "find
        /// lower setting". A suggestion equal to one of the leading words, ignoring case, is left
        /// out.
        /// </summary>
        private List<string> BuildSuggestionsReturnList(List<string> list_found_suggestions, string str_user_input, bool b_suggestionsShouldContainCompleteUserInput)
        {
            List<string> list_ret = new List<string>();

            bool b_addUserInputToStringWereDone = false;
            //what we must remember to do: add the user input like it is so the suggestion list is complete and the user does not have to recreate the whole input statement as suggestion
            List<string> list_userInputEntries = str_user_input.Split(' ').ToList();
            if (list_userInputEntries.Count > 1)
            {
                // The last entry is the word being completed, so it is dropped before the
                // remaining words are joined, each followed by a space.
                list_userInputEntries.RemoveAt(list_userInputEntries.Count - 1);
                if (b_suggestionsShouldContainCompleteUserInput)
                {
                    //creates eg "find lower" + " setting" = "find lower setting"
                    string str_userInput = "";
                    foreach (string str_term in list_userInputEntries)
                    {
                        str_userInput = str_userInput + str_term + " ";
                    }

                    foreach (string str_suggestion in list_found_suggestions)
                    {
                        //we dont want existing stuff to appear twice, look if there is another word left after removing a word (else where would be no suggestion)
                        if (!list_userInputEntries.Contains(str_suggestion, StringComparer.InvariantCultureIgnoreCase))
                        {
                            list_ret.Add(str_userInput + str_suggestion);
                            b_addUserInputToStringWereDone = true;
                        }
                    }
                }
            }

            // If nothing was added, because the input is one word, the flag is off or every
            // suggestion was filtered out, the found list itself is returned unchanged.
            if (!b_addUserInputToStringWereDone)
            {
                //no idea what to do, sorry: just take the real list
                list_ret = list_found_suggestions;
            }
            return list_ret;
        }

    }
}
