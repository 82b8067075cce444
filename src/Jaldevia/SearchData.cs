using System;
using FlexLucene.Search;

namespace Jaldevia
{
    //Class for storing and transaction of important search data
    class SearchData
    {
        //Types of searches
        public enum SearchTypes
        {
            /// <summary>
            /// Normal search for search string
            /// </summary>
            NormalSearch,

            /// <summary>
            /// Empty search which returns all available results ordered by document date
            /// results are not sorted by score but by document date!
            /// </summary>
            EmptySearch
        }

        //members

        public IndexSearcher Searcher { get; set; }
        /// <summary>
        /// Scored hits for the current page, with at most MaxHits entries.
        /// </summary>
        public ScoreDoc[] Hits { get; set; }
        public int TotalHits { get; set; }
        public int MaxHits { get; set; }
        public Query Query { get; set; }
        public String IndexPath { get; set; }
        /// <summary>
        /// Kept so that facet queries and LastError can be taken from the same builder later.
        /// </summary>
        public QueryBuilder QueryBuilder { get; set; }
        public SearchTypes SearchType { get; set; }
        public string WantedAnalyzer { get; set; }
        public Boolean MatchSimilarWords { get; set; }


        public SearchData()
        {
        }
    }
}
