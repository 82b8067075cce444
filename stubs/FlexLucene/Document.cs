// Stand-in for FlexLucene.Document: documents and their fields, handing on to Lucene.Net.
using LuceneField = Lucene.Net.Documents.Field;

namespace FlexLucene.Document
{
    public enum FieldStore
    {
        YES,
        NO
    }

    public class FieldType
    {
        internal readonly Lucene.Net.Documents.FieldType Inner;

        internal FieldType(Lucene.Net.Documents.FieldType inner)
        {
            Inner = inner;
        }

        public FieldType(FieldType other)
        {
            Inner = new Lucene.Net.Documents.FieldType(other.Inner);
        }

        /// <summary>
        /// This also marks the field as indexed, because Lucene.Net 4.8 keeps indexing as a flag
        /// apart from the index options. The library, like Lucene 5 and later, reads indexing from
        /// the options alone.
        /// </summary>
        public void SetIndexOptions(FlexLucene.Index.IndexOptions options)
        {
            Inner.IsIndexed = true;
            Inner.IndexOptions = (Lucene.Net.Index.IndexOptions)options;
        }

        public void SetTokenized(bool b_tokenized)
        {
            Inner.IsTokenized = b_tokenized;
        }

        public void SetOmitNorms(bool b_omit_norms)
        {
            Inner.OmitNorms = b_omit_norms;
        }
    }

    public class Field
    {
        internal readonly LuceneField Inner;

        internal Field(LuceneField inner)
        {
            Inner = inner;
        }

        public Field(string str_name, string str_value, FieldType type)
        {
            Inner = new LuceneField(str_name, str_value, type.Inner);
        }

        public void SetBoost(float f_boost)
        {
            Inner.Boost = f_boost;
        }

        public string StringValue()
        {
            return Inner.GetStringValue();
        }

        internal static LuceneField.Store Store(FieldStore store)
        {
            return store == FieldStore.YES ? LuceneField.Store.YES : LuceneField.Store.NO;
        }
    }

    public class TextField : Field
    {
        public static readonly FieldType TYPE_STORED = new FieldType(Lucene.Net.Documents.TextField.TYPE_STORED);

        public TextField(string str_name, string str_value, FieldStore store)
            : base(new Lucene.Net.Documents.TextField(str_name, str_value, Store(store)))
        {
        }
    }

    public class StringField : Field
    {
        public static readonly FieldType TYPE_NOT_STORED = new FieldType(Lucene.Net.Documents.StringField.TYPE_NOT_STORED);

        public StringField(string str_name, string str_value, FieldStore store)
            : base(new Lucene.Net.Documents.StringField(str_name, str_value, Store(store)))
        {
        }
    }

    public class Document
    {
        internal readonly Lucene.Net.Documents.Document Inner;

        public Document()
        {
            Inner = new Lucene.Net.Documents.Document();
        }

        internal Document(Lucene.Net.Documents.Document inner)
        {
            Inner = inner;
        }

        public void Add(Field field)
        {
            Inner.Add(field.Inner);
        }

        /// <summary>Returns null when the document has no stored field of that name.</summary>
        public Field GetField(string str_name)
        {
            LuceneField field = Inner.GetField(str_name) as LuceneField;
            return field == null ? null : new Field(field);
        }

        public string Get(string str_name)
        {
            return Inner.Get(str_name);
        }
    }
}
