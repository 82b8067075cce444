// Stand-in for FlexLucene's classic query parser, handing on to Lucene.Net.QueryParser.
namespace FlexLucene.Queryparser.Classic
{
    public class QueryParser
    {
        private readonly Lucene.Net.QueryParsers.Classic.QueryParser m_parser;

        public QueryParser(string str_default_field, FlexLucene.Analysis.Analyzer analyzer)
        {
            m_parser = new Lucene.Net.QueryParsers.Classic.QueryParser(FlexLucene.Util.Version.Current, str_default_field, analyzer.Inner);
        }

        public void SetAllowLeadingWildcard(bool b_allow)
        {
            m_parser.AllowLeadingWildcard = b_allow;
        }

        /// <summary>
        /// A malformed query makes Lucene.Net's ParseException come out of Parse here, not the
        /// library's own exception type.
        /// </summary>
        public FlexLucene.Search.Query Parse(string str_query)
        {
            return new FlexLucene.Search.Query(m_parser.Parse(str_query));
        }
    }
}
