// Stand-in for FlexLucene.Search: queries, the searcher and its results, handing on to Lucene.Net.
using System.Collections.Generic;
using System.Linq;
using FlexLucene.Index;

namespace FlexLucene.Search
{
    public enum BooleanClauseOccur
    {
        MUST,
        SHOULD,
        MUST_NOT
    }

    /// <summary>Named by the search engine only; clauses are added through BooleanQueryBuilder.</summary>
    public class BooleanClause
    {
        internal static Lucene.Net.Search.Occur ToLucene(BooleanClauseOccur occur)
        {
            switch (occur)
            {
                case BooleanClauseOccur.MUST: return Lucene.Net.Search.Occur.MUST;
                case BooleanClauseOccur.MUST_NOT: return Lucene.Net.Search.Occur.MUST_NOT;
                default: return Lucene.Net.Search.Occur.SHOULD;
            }
        }
    }

    public class Query
    {
        internal readonly Lucene.Net.Search.Query Inner;

        internal Query(Lucene.Net.Search.Query inner)
        {
            Inner = inner;
        }

        /// <summary>Adds the terms of this query to the set; a query with wildcards must be
        /// rewritten by the searcher first.</summary>
        public void ExtractTerms(ISet<Term> set_terms)
        {
            HashSet<Lucene.Net.Index.Term> set_inner = new HashSet<Lucene.Net.Index.Term>();
            Inner.ExtractTerms(set_inner);
            foreach (Lucene.Net.Index.Term term in set_inner)
                set_terms.Add(new Term(term));
        }

        public override string ToString()
        {
            return Inner.ToString();
        }
    }

    public class TermQuery : Query
    {
        public TermQuery(Term term) : base(new Lucene.Net.Search.TermQuery(term.Inner))
        {
        }
    }

    /// <summary>Named by the search engine only; phrases come from the query parser.</summary>
    public class PhraseQuery : Query
    {
        private PhraseQuery() : base(new Lucene.Net.Search.PhraseQuery())
        {
        }
    }

    public class MatchAllDocsQuery : Query
    {
        public MatchAllDocsQuery() : base(new Lucene.Net.Search.MatchAllDocsQuery())
        {
        }
    }

    public class BooleanQuery : Query
    {
        internal BooleanQuery(Lucene.Net.Search.BooleanQuery inner) : base(inner)
        {
        }
    }

    /// <summary>A query whose score is multiplied by the boost; the wrapped query is not changed.</summary>
    public class BoostQuery : Query
    {
        public BoostQuery(Query query, float f_boost) : base(Boosted(query, f_boost))
        {
        }

        /// <summary>
        /// Lucene.Net 4.8 has no BoostQuery, so the boost is set on a clone of the wrapped query
        /// instead of on a separate wrapper. The result is a query of the wrapped kind whose boost
        /// is multiplied; for example, boosting a query of boost 2 by 3 gives a clone of boost 6.
        /// </summary>
        private static Lucene.Net.Search.Query Boosted(Query query, float f_boost)
        {
            Lucene.Net.Search.Query copy = (Lucene.Net.Search.Query)query.Inner.Clone();
            copy.Boost = copy.Boost * f_boost;
            return copy;
        }
    }

    public class BooleanQueryBuilder
    {
        private readonly Lucene.Net.Search.BooleanQuery m_query = new Lucene.Net.Search.BooleanQuery();

        public BooleanQueryBuilder Add(Query query, BooleanClauseOccur occur)
        {
            m_query.Add(query.Inner, BooleanClause.ToLucene(occur));
            return this;
        }

        public BooleanQuery Build()
        {
            return new BooleanQuery((Lucene.Net.Search.BooleanQuery)m_query.Clone());
        }
    }

    public class ScoreDoc
    {
        public int Doc;
        public float Score;
    }

    public class TopDocs
    {
        public ScoreDoc[] ScoreDocs;
        public int TotalHits;
    }

    public class Explanation
    {
        private readonly Lucene.Net.Search.Explanation m_inner;

        internal Explanation(Lucene.Net.Search.Explanation inner)
        {
            m_inner = inner;
        }

        public bool IsMatch()
        {
            return m_inner.IsMatch;
        }

        public string ToHtml()
        {
            return m_inner.ToHtml();
        }

        public override string ToString()
        {
            return m_inner.ToString();
        }
    }

    public class IndexSearcher
    {
        private readonly Lucene.Net.Search.IndexSearcher m_searcher;

        public IndexSearcher(IndexReader reader)
        {
            m_searcher = new Lucene.Net.Search.IndexSearcher(reader.Inner);
        }

        public TopDocs Search(Query query, int i_n)
        {
            Lucene.Net.Search.TopDocs docs = m_searcher.Search(query.Inner, i_n);
            TopDocs result = new TopDocs();
            result.TotalHits = docs.TotalHits;
            result.ScoreDocs = docs.ScoreDocs.Select(d => new ScoreDoc { Doc = d.Doc, Score = d.Score }).ToArray();
            return result;
        }

        public FlexLucene.Document.Document Doc(int i_doc)
        {
            return new FlexLucene.Document.Document(m_searcher.Doc(i_doc));
        }

        public Explanation Explain(Query query, int i_doc)
        {
            return new Explanation(m_searcher.Explain(query.Inner, i_doc));
        }

        /// <summary>Expands wildcard, prefix and fuzzy parts into the terms of the index.</summary>
        public Query Rewrite(Query query)
        {
            return new Query(m_searcher.Rewrite(query.Inner));
        }
    }
}

namespace FlexLucene.Search.Similarities
{
    /// <summary>Named by the search engine only; Lucene.Net's default similarity is used.</summary>
    public class DefaultSimilarity
    {
        private DefaultSimilarity()
        {
        }
    }
}
