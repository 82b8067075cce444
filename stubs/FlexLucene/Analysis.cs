// Stand-in for the FlexLucene analyzers: each one hands on to the Lucene.Net analyzer of the same
// language (Lucene.Net.Analysis.Common).
using V = FlexLucene.Util.Version;

namespace FlexLucene.Analysis
{
    /// <summary>
    /// Unlike Lucene's Analyzer, which a subclass extends by overriding createComponents, this one
    /// does no analysis of its own: each subclass sets Inner to a Lucene.Net analyzer in its
    /// constructor. TokenStream then hands the field and text straight to that analyzer.
    /// </summary>
    public abstract class Analyzer
    {
        internal Lucene.Net.Analysis.Analyzer Inner;

        public TokenStream TokenStream(string str_field, string str_text)
        {
            return new TokenStream(Inner.GetTokenStream(str_field, str_text));
        }
    }

    public class TokenStream
    {
        internal readonly Lucene.Net.Analysis.TokenStream Inner;

        internal TokenStream(Lucene.Net.Analysis.TokenStream inner)
        {
            Inner = inner;
        }
    }
}

namespace FlexLucene.Analysis.Util
{
    public class CharArraySet
    {
        internal readonly Lucene.Net.Analysis.Util.CharArraySet Inner;

        public CharArraySet(int i_size, bool b_ignore_case)
        {
            Inner = new Lucene.Net.Analysis.Util.CharArraySet(V.Current, i_size, b_ignore_case);
        }

        public bool Add(string str_word)
        {
            return Inner.Add(str_word);
        }
    }
}

namespace FlexLucene.Analysis.Standard
{
    using FlexLucene.Analysis.Util;

    public class StandardAnalyzer : Analyzer
    {
        public StandardAnalyzer() { Inner = new Lucene.Net.Analysis.Standard.StandardAnalyzer(V.Current); }
        public StandardAnalyzer(CharArraySet stop) { Inner = new Lucene.Net.Analysis.Standard.StandardAnalyzer(V.Current, stop.Inner); }
    }
}

namespace FlexLucene.Analysis.Core
{
    public class SimpleAnalyzer : Analyzer
    {
        public SimpleAnalyzer() { Inner = new Lucene.Net.Analysis.Core.SimpleAnalyzer(V.Current); }
    }

    public class WhitespaceAnalyzer : Analyzer
    {
        public WhitespaceAnalyzer() { Inner = new Lucene.Net.Analysis.Core.WhitespaceAnalyzer(V.Current); }
    }
}

namespace FlexLucene.Analysis.De
{
    using FlexLucene.Analysis.Util;

    public class GermanAnalyzer : Analyzer
    {
        public GermanAnalyzer() { Inner = new Lucene.Net.Analysis.De.GermanAnalyzer(V.Current); }
        public GermanAnalyzer(CharArraySet stop) { Inner = new Lucene.Net.Analysis.De.GermanAnalyzer(V.Current, stop.Inner); }
        public GermanAnalyzer(CharArraySet stop, CharArraySet excl) { Inner = new Lucene.Net.Analysis.De.GermanAnalyzer(V.Current, stop.Inner, excl.Inner); }
    }
}

namespace FlexLucene.Analysis.En
{
    using FlexLucene.Analysis.Util;

    public class EnglishAnalyzer : Analyzer
    {
        public EnglishAnalyzer() { Inner = new Lucene.Net.Analysis.En.EnglishAnalyzer(V.Current); }
        public EnglishAnalyzer(CharArraySet stop) { Inner = new Lucene.Net.Analysis.En.EnglishAnalyzer(V.Current, stop.Inner); }
        public EnglishAnalyzer(CharArraySet stop, CharArraySet excl) { Inner = new Lucene.Net.Analysis.En.EnglishAnalyzer(V.Current, stop.Inner, excl.Inner); }
    }
}

namespace FlexLucene.Analysis.Fr
{
    using FlexLucene.Analysis.Util;

    public class FrenchAnalyzer : Analyzer
    {
        public FrenchAnalyzer() { Inner = new Lucene.Net.Analysis.Fr.FrenchAnalyzer(V.Current); }
        public FrenchAnalyzer(CharArraySet stop) { Inner = new Lucene.Net.Analysis.Fr.FrenchAnalyzer(V.Current, stop.Inner); }
        public FrenchAnalyzer(CharArraySet stop, CharArraySet excl) { Inner = new Lucene.Net.Analysis.Fr.FrenchAnalyzer(V.Current, stop.Inner, excl.Inner); }
    }
}

namespace FlexLucene.Analysis.Es
{
    using FlexLucene.Analysis.Util;

    public class SpanishAnalyzer : Analyzer
    {
        public SpanishAnalyzer() { Inner = new Lucene.Net.Analysis.Es.SpanishAnalyzer(V.Current); }
        public SpanishAnalyzer(CharArraySet stop) { Inner = new Lucene.Net.Analysis.Es.SpanishAnalyzer(V.Current, stop.Inner); }
        public SpanishAnalyzer(CharArraySet stop, CharArraySet excl) { Inner = new Lucene.Net.Analysis.Es.SpanishAnalyzer(V.Current, stop.Inner, excl.Inner); }
    }
}

namespace FlexLucene.Analysis.It
{
    using FlexLucene.Analysis.Util;

    public class ItalianAnalyzer : Analyzer
    {
        public ItalianAnalyzer() { Inner = new Lucene.Net.Analysis.It.ItalianAnalyzer(V.Current); }
        public ItalianAnalyzer(CharArraySet stop) { Inner = new Lucene.Net.Analysis.It.ItalianAnalyzer(V.Current, stop.Inner); }
        public ItalianAnalyzer(CharArraySet stop, CharArraySet excl) { Inner = new Lucene.Net.Analysis.It.ItalianAnalyzer(V.Current, stop.Inner, excl.Inner); }
    }
}

namespace FlexLucene.Analysis.Ru
{
    using FlexLucene.Analysis.Util;

    public class RussianAnalyzer : Analyzer
    {
        public RussianAnalyzer() { Inner = new Lucene.Net.Analysis.Ru.RussianAnalyzer(V.Current); }
        public RussianAnalyzer(CharArraySet stop) { Inner = new Lucene.Net.Analysis.Ru.RussianAnalyzer(V.Current, stop.Inner); }
        public RussianAnalyzer(CharArraySet stop, CharArraySet excl) { Inner = new Lucene.Net.Analysis.Ru.RussianAnalyzer(V.Current, stop.Inner, excl.Inner); }
    }
}

namespace FlexLucene.Analysis.Cjk
{
    using FlexLucene.Analysis.Util;

    public class CJKAnalyzer : Analyzer
    {
        public CJKAnalyzer() { Inner = new Lucene.Net.Analysis.Cjk.CJKAnalyzer(V.Current); }
        public CJKAnalyzer(CharArraySet stop) { Inner = new Lucene.Net.Analysis.Cjk.CJKAnalyzer(V.Current, stop.Inner); }
    }
}
