// Stand-in for FlexLucene.Search.Highlight, handing on to Lucene.Net.Highlighter.
using System.Linq;

namespace FlexLucene.Search.Highlight
{
    /// <summary>
    /// The constructor is private, so this type is never thrown in this stub. A bad token offset in
    /// GetBestTextFragments comes out as Lucene.Net's own InvalidTokenOffsetsException, which a
    /// catch of this type does not take. This is unlike the library's highlighter, which throws
    /// this type.
    /// </summary>
    public class InvalidTokenOffsetsException : System.Exception
    {
        private InvalidTokenOffsetsException()
        {
        }
    }

    /// <summary>Marks a hit as &lt;B&gt;term&lt;/B&gt;.</summary>
    public class SimpleHTMLFormatter
    {
        internal readonly Lucene.Net.Search.Highlight.SimpleHTMLFormatter Inner = new Lucene.Net.Search.Highlight.SimpleHTMLFormatter();
    }

    public class QueryScorer
    {
        internal readonly Lucene.Net.Search.Highlight.QueryScorer Inner;

        public QueryScorer(Query query)
        {
            Inner = new Lucene.Net.Search.Highlight.QueryScorer(query.Inner);
        }
    }

    public class TextFragment
    {
        private readonly Lucene.Net.Search.Highlight.TextFragment m_inner;

        internal TextFragment(Lucene.Net.Search.Highlight.TextFragment inner)
        {
            m_inner = inner;
        }

        public float GetScore()
        {
            return m_inner.Score;
        }

        public override string ToString()
        {
            return m_inner.ToString();
        }
    }

    public class Highlighter
    {
        private readonly Lucene.Net.Search.Highlight.Highlighter m_highlighter;

        public Highlighter(SimpleHTMLFormatter formatter, QueryScorer scorer)
        {
            m_highlighter = new Lucene.Net.Search.Highlight.Highlighter(formatter.Inner, scorer.Inner);
        }

        public TextFragment[] GetBestTextFragments(FlexLucene.Analysis.TokenStream tokenStream, string str_text, bool b_merge_contiguous, int i_max_fragments)
        {
            return m_highlighter.GetBestTextFragments(tokenStream.Inner, str_text, b_merge_contiguous, i_max_fragments)
                .Select(f => f == null ? null : new TextFragment(f)).ToArray();
        }
    }
}
