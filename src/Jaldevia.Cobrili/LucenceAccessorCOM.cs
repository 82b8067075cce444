/*
 * Exposes a Lucene accessor to COM clients by passing each interface call through to one internal
 * LuceneAccessor instance. Init creates that instance and must come first. Every call is wrapped
 * so that no exception crosses the COM boundary; a failure comes back as a fallback value of empty
 * array, 0, false or "ERROR". Search results are flattened into delimited strings so that COM
 * callers receive only plain string arrays.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Jaldevia.Cobrili
{
    [ComVisible(true), Guid("0BE65DDB-743A-40FA-83CE-1846C6C9551A"), ClassInterface(ClassInterfaceType.None), ProgId("Jaldevia.Cobrili.LucenceAccessor64.1")]
    public class LucenceAccessorCOM : ILucenceAccessor
    {
        /// <summary>
        /// Set only by Init and cleared by UnInit. While it is null, each pass-through method
        /// throws NullReferenceException internally and returns its fallback value.
        /// </summary>
        private LuceneAccessor m_accessor;
        /// <summary>
        /// Separates the six fields of one flattened search result, so callers split each result
        /// string on this sequence.
        /// </summary>
        private const string mstr_DATA_FROM_LUCENE_SEARCHRESULT_SEPARATOR = "#!%!#";
        /// <summary>
        /// Follows every single term, including the last, within the matching and not-matching term
        /// fields.
        /// </summary>
        private const string mstr_DATA_FROM_LUCENE_SEARCHRESULT_MATCHING_TERM_SEPARATOR = "|";
        /// <summary>
        /// Fills a term or explain field that has no data, so each result string always has all six
        /// fields.
        /// </summary>
        private const string mstr_DATA_FROM_LUCENE_SEARCHRESULT_NO_CONTENT = "--";

        public void Init(string str_config)
        {
            // If the constructor throws, the exception is discarded and m_accessor keeps its
            // previous value, null on first use. Callers can only notice this through fallback
            // results or the GetLastErrorMessage text.
            try
            {
                m_accessor = new LuceneAccessor(str_config);
            }
            catch (Exception)
            {
            }
        }

        public void UnInit()
        {
            m_accessor = null;
            // Forces a collection right after dropping the only reference this class holds to the
            // accessor.
            System.GC.Collect();
        }

        public string GetLastErrorMessage()
        {
            try
            {
                // Without an accessor there is no stored error to report, so a fixed explanatory
                // text is returned instead.
                if (m_accessor != null)
                    return m_accessor.GetLastErrorMessage();
                else
                    return "No internal lucene accessor is available.";
            }
            catch (Exception exc)
            {
                return "Exception during GetLastErrorMessage: " + exc.Message;
            }
        }

        public string[] GetSuggestions(string str_input, string str_index_dir, string str_languageToSearchIn, string str_languageMetaKey, string str_otherLanguages, string str_extra_query_data_as_xml_string, string str_file_with_query_configuration, string str_prefix, string str_postfix, string str_wanted_analyzer, string str_operator_for_combining_terms, bool b_suggestionsShouldContainCompleteUserInput)
        {
            try
            {
                return m_accessor.GetSuggestions(str_input, str_index_dir, str_languageToSearchIn, str_languageMetaKey, str_otherLanguages, str_extra_query_data_as_xml_string, str_file_with_query_configuration, str_prefix, str_postfix, str_wanted_analyzer, str_operator_for_combining_terms, b_suggestionsShouldContainCompleteUserInput).ToArray();
            }
            catch (Exception)
            {
            }
            // Any failure, including a missing accessor, gives an empty array rather than null, so
            // COM callers can always read the length.
            return (new List<string>()).ToArray();
        }

        public int GetChangeInNumberOfSearchResultsForFacette(double d_searchID, string str_metaKey, string str_metaValue, bool b_add_this_facet, string str_booleanClauseOccur)
        {
            try
            {
                return m_accessor.GetChangeInNumberOfSearchResultsForFacette(d_searchID, str_metaKey, str_metaValue, b_add_this_facet, str_booleanClauseOccur);
            }
            catch (Exception)
            {
            }
            // Zero is also a possible real result, so this fallback cannot be told apart from "no
            // change" without GetLastErrorMessage.
            return 0;
        }

        public bool SearchFor(string str_search_for, string str_extra_query_data_as_xml_string, string str_index_path, int i_max_hits, double d_searchID, string str_file_with_query_configuration, string str_languageMetaKey, string str_languageToSearchIn, string str_otherLanguages, string str_wanted_analyzer, bool b_matchSimilarWords)
        {
            try
            {
                return m_accessor.SearchFor(str_search_for, str_extra_query_data_as_xml_string, str_index_path, i_max_hits, d_searchID, str_file_with_query_configuration, str_languageMetaKey, str_languageToSearchIn, str_otherLanguages, str_wanted_analyzer, b_matchSimilarWords);
            }
            catch (Exception)
            {
            }
            return false;
        }

        public int GetNumberOfHitsFromSearchResults(double d_searchID)
        {
            try
            {
                return m_accessor.GetNumberOfHitsFromSearchResults(d_searchID);
            }
            catch (Exception)
            {
            }
            return 0;
        }

        public string GetUsedQueryAsString(double d_searchID)
        {
            try
            {
                return m_accessor.GetUsedQueryAsString(d_searchID);
            }
            catch (Exception)
            {
            }
            // A literal marker string is returned here instead of null when the query text cannot
            // be obtained.
            return "ERROR";
        }

        public string[] GetSearchResults(double d_searchID, int i_range_start, int i_range_end, bool b_with_explain, bool b_explain_in_html)
        {
            try
            {
                List<LuceneResult> searchResults = m_accessor.GetSearchResults(d_searchID, i_range_start, i_range_end, b_with_explain, b_explain_in_html);

                // The array is sized to the list count and filled in list order, so result
                // positions match the order LuceneAccessor returned them in.
                string[] arr_results = new string[searchResults.Count];
                int i_index = 0;
                foreach (LuceneResult result in searchResults)
                {
                    arr_results[i_index] = BuildStringFromLuceneResult(result);
                    i_index++;
                }
                return arr_results;
            }
            catch (Exception)
            {
            }
            // If building any single result string throws, the whole page is dropped and an empty
            // array is returned.
            return (new List<string>()).ToArray();
        }

        public bool IndexDirectory(string str_source_dir, string str_index_path, string str_path_to_index_settings, string str_language, string str_wanted_analyzer)
        {
            try
            {
                return m_accessor.IndexDirectory(str_source_dir, str_index_path, str_path_to_index_settings, str_language, str_wanted_analyzer);
            }
            catch (Exception)
            {
            }
            return false;
        }

        public bool DeleteDocumentsFromIndex_WithTopicsAsString(string str_topicIDs, string str_index_path)
        {
            try
            {
                return m_accessor.DeleteDocumentsFromIndex_WithTopicsAsString(str_topicIDs, str_index_path);
            }
            catch (Exception)
            {
            }
            return false;
        }

        public string[] GetFacetValues(string str_facetName)
        {
            try
            {
                return m_accessor.GetFacetValues(str_facetName).ToArray();
            }
            catch (Exception)
            {
            }
            return (new List<string>()).ToArray();
        }

        /// <summary>
        /// Flattens one result into TopicID, Score, Content, matching terms, not-matching terms and
        /// Explain, joined by the field separator. For TopicID 12, Score 0.5, Content "abc",
        /// matching terms a and b, no not-matching terms and an empty Explain, the output is
        /// 12#!%!#0.5#!%!#abc#!%!#a|b|#!%!#--#!%!#--.
        /// </summary>
        private string BuildStringFromLuceneResult(LuceneResult result)
        {
            System.Text.StringBuilder sb_result = new System.Text.StringBuilder();
            sb_result.Append(result.TopicID);
            sb_result.Append(mstr_DATA_FROM_LUCENE_SEARCHRESULT_SEPARATOR);
            sb_result.Append(result.Score);
            sb_result.Append(mstr_DATA_FROM_LUCENE_SEARCHRESULT_SEPARATOR);
            sb_result.Append(result.Content);

            // A null term list and an empty one are treated alike and both become the no-content
            // marker.
            if (result.MatchingTerms != null && result.MatchingTerms.Count > 0)
            {
                sb_result.Append(mstr_DATA_FROM_LUCENE_SEARCHRESULT_SEPARATOR);
                foreach (string term in result.MatchingTerms)
                {
                    sb_result.Append(term);
                    sb_result.Append(mstr_DATA_FROM_LUCENE_SEARCHRESULT_MATCHING_TERM_SEPARATOR);
                }
            }
            else
            {
                sb_result.Append(mstr_DATA_FROM_LUCENE_SEARCHRESULT_SEPARATOR);
                sb_result.Append(mstr_DATA_FROM_LUCENE_SEARCHRESULT_NO_CONTENT);
            }
            // Built in the same way as the matching terms, so both term fields keep the trailing
            // term separator.
            if (result.NotMatchingTerms != null && result.NotMatchingTerms.Count > 0)
            {
                sb_result.Append(mstr_DATA_FROM_LUCENE_SEARCHRESULT_SEPARATOR);
                foreach (string term in result.NotMatchingTerms)
                {
                    sb_result.Append(term);
                    sb_result.Append(mstr_DATA_FROM_LUCENE_SEARCHRESULT_MATCHING_TERM_SEPARATOR);
                }
            }
            else
            {
                sb_result.Append(mstr_DATA_FROM_LUCENE_SEARCHRESULT_SEPARATOR);
                sb_result.Append(mstr_DATA_FROM_LUCENE_SEARCHRESULT_NO_CONTENT);
            }

            // Explain is only filled when the search results were requested with explanations.
            // Without them this field is the no-content marker.
            if (!String.IsNullOrEmpty(result.Explain))
            {
                sb_result.Append(mstr_DATA_FROM_LUCENE_SEARCHRESULT_SEPARATOR);
                sb_result.Append(result.Explain);
            }
            else
            {
                sb_result.Append(mstr_DATA_FROM_LUCENE_SEARCHRESULT_SEPARATOR);
                sb_result.Append(mstr_DATA_FROM_LUCENE_SEARCHRESULT_NO_CONTENT);
            }

            return sb_result.ToString();
        }
    }
}
