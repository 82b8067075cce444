// Stand-in for FlexLucene.Index: index writer and reader, terms; the work is done by Lucene.Net.
using System.Linq;

namespace FlexLucene.Index
{
    /// <summary>
    /// Only this one option is defined. Its value is Lucene.Net's member of the same name, so the
    /// cast in FieldType.SetIndexOptions maps it directly; the library's other index options are
    /// missing here.
    /// </summary>
    public enum IndexOptions
    {
        DOCS_AND_FREQS_AND_POSITIONS_AND_OFFSETS = Lucene.Net.Index.IndexOptions.DOCS_AND_FREQS_AND_POSITIONS_AND_OFFSETS
    }

    public class Term
    {
        internal readonly Lucene.Net.Index.Term Inner;

        public Term(string str_field, string str_text)
        {
            Inner = new Lucene.Net.Index.Term(str_field, str_text);
        }

        internal Term(Lucene.Net.Index.Term inner)
        {
            Inner = inner;
        }

        public string Field()
        {
            return Inner.Field;
        }

        public string Text()
        {
            return Inner.Text;
        }
    }

    /// <summary>Named by the search engine only; the terms of a field are read through LuceneDictionary.</summary>
    public abstract class Terms
    {
    }

    public class IndexWriterConfig
    {
        internal readonly Lucene.Net.Index.IndexWriterConfig Inner;

        public IndexWriterConfig(FlexLucene.Analysis.Analyzer analyzer)
        {
            Inner = new Lucene.Net.Index.IndexWriterConfig(FlexLucene.Util.Version.Current, analyzer.Inner);
        }
    }

    public class IndexWriter
    {
        private readonly Lucene.Net.Index.IndexWriter m_writer;

        public IndexWriter(FlexLucene.Store.Directory dir, IndexWriterConfig config)
        {
            m_writer = new Lucene.Net.Index.IndexWriter(dir.Inner, config.Inner);
        }

        public void AddDocument(FlexLucene.Document.Document doc)
        {
            m_writer.AddDocument(doc.Inner);
        }

        public void DeleteDocuments(params FlexLucene.Search.Query[] queries)
        {
            m_writer.DeleteDocuments(queries.Select(q => q.Inner).ToArray());
        }

        public void Commit()
        {
            m_writer.Commit();
        }

        public void ForceMerge(int i_max_segments)
        {
            m_writer.ForceMerge(i_max_segments);
        }

        public void Close()
        {
            m_writer.Dispose();
        }
    }

    public abstract class IndexReader
    {
        internal Lucene.Net.Index.IndexReader Inner;

        public void Close()
        {
            Inner.Dispose();
        }
    }

    public class DirectoryReader : IndexReader
    {
        public static DirectoryReader Open(FlexLucene.Store.Directory dir)
        {
            DirectoryReader reader = new DirectoryReader();
            reader.Inner = Lucene.Net.Index.DirectoryReader.Open(dir.Inner);
            return reader;
        }
    }
}
