// Stand-in for FlexLucene's suggester dictionary (Lucene.Net.Suggest is not served): it walks
// every indexed term of one field in term order, through Lucene.Net's term enumeration.
using FlexLucene.Util;

namespace FlexLucene.Search.Suggest
{
    public interface InputIterator
    {
        /// <summary>The next term, or null after the last one.</summary>
        BytesRef Next();
    }
}

namespace FlexLucene.Search.Spell
{
    using FlexLucene.Search.Suggest;

    public class LuceneDictionary
    {
        private readonly FlexLucene.Index.IndexReader m_reader;
        private readonly string mstr_field;

        public LuceneDictionary(FlexLucene.Index.IndexReader reader, string str_field)
        {
            m_reader = reader;
            mstr_field = str_field;
        }

        public InputIterator GetEntryIterator()
        {
            Lucene.Net.Index.Terms terms = Lucene.Net.Index.MultiFields.GetTerms(m_reader.Inner, mstr_field);
            return new TermIterator(terms == null ? null : terms.GetEnumerator());
        }

        private class TermIterator : InputIterator
        {
            private readonly Lucene.Net.Index.TermsEnum m_terms;

            internal TermIterator(Lucene.Net.Index.TermsEnum terms)
            {
                m_terms = terms;
            }

            public BytesRef Next()
            {
                if (m_terms == null || !m_terms.MoveNext())
                    return null;
                return new BytesRef(m_terms.Term);
            }
        }
    }
}
