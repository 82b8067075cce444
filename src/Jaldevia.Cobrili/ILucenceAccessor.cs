/*
 * Declares the COM contract for a Lucene-backed search service. Callers initialise it with a
 * configuration string, then index directories, delete documents, run searches and fetch
 * suggestions or facet values. SearchFor takes a double search ID, and the hit count, query text,
 * result pages and facet-change methods take the same kind of ID.
 */
using System.Runtime.InteropServices;

namespace Jaldevia.Cobrili
{	
	[ComVisible(true), Guid( "F4A06028-D599-4B18-8BFC-C5847B117FAA")]	
	public interface ILucenceAccessor
	{
        /// <summary>
        /// The fixed DispIds are what late-bound COM callers dispatch on, so renumbering or reusing
        /// one breaks existing callers even if the method names stay the same.
        /// </summary>
        [DispId(1)]
        void Init(string str_config);

        [DispId(2)]
        string GetLastErrorMessage();

        [DispId(3)]
        string[] GetSuggestions(string str_input, string str_index_dir, string str_languageToSearchIn, string str_languageMetaKey, string str_otherLanguages, string str_extra_query_data_as_xml_string, string str_file_with_query_configuration, string str_prefix, string str_postfix, string str_wanted_analyzer, string str_operator_for_combining_terms, bool b_suggestionsShouldContainCompleteUserInput);

        [DispId(4)]
        int GetChangeInNumberOfSearchResultsForFacette(double d_searchID, string str_metaKey, string str_metaValue, bool b_add_this_facet, string str_booleanClauseOccur);

        [DispId(5)]
        bool SearchFor(string str_search_for, string str_extra_query_data_as_xml_string, string str_index_path, int i_max_hits, double d_searchID, string str_file_with_query_configuration, string str_languageMetaKey, string str_languageToSearchIn, string str_otherLanguages, string str_wanted_analyzer, bool b_matchSimilarWords);

        [DispId(6)]
        int GetNumberOfHitsFromSearchResults(double d_searchID);

        [DispId(7)]
        string GetUsedQueryAsString(double d_searchID);

        /// <summary>
        /// The range start and end select a slice of the hits of the given search, and the two
        /// flags ask for explanation text and its HTML form.
        /// </summary>
        [DispId(8)]
        string[] GetSearchResults(double d_searchID, int i_range_start, int i_range_end, bool b_with_explain, bool b_explain_in_html);

        [DispId(9)]
        bool IndexDirectory(string str_source_dir, string str_index_path, string str_path_to_index_settings, string str_language, string str_wanted_analyzer);

        [DispId(10)]
        bool DeleteDocumentsFromIndex_WithTopicsAsString(string str_topicIDs, string str_index_path);

        [DispId(11)]
        string[] GetFacetValues(string str_facetName);

        /// <summary>
        /// Undoes Init, and the other members are not expected to work after it until Init is
        /// called again.
        /// </summary>
        [DispId(12)]
        void UnInit();
	}
}
