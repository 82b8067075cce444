// Stand-in for FlexLucene.Util: the Lucene version marker and BytesRef, handing on to Lucene.Net.
using LuceneVersion = Lucene.Net.Util.LuceneVersion;

namespace FlexLucene.Util
{
    /// <summary>The Lucene version that this stand-in hands on to (Lucene.Net 4.8).</summary>
    public sealed class Version
    {
        internal const LuceneVersion Current = LuceneVersion.LUCENE_48;
    }

    public class BytesRef
    {
        internal readonly Lucene.Net.Util.BytesRef Inner;

        internal BytesRef(Lucene.Net.Util.BytesRef inner)
        {
            Inner = Lucene.Net.Util.BytesRef.DeepCopyOf(inner);
        }

        public string Utf8ToString()
        {
            return Inner.Utf8ToString();
        }
    }
}
