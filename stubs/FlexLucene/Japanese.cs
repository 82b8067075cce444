// Stand-in for the FlexLucene Japanese analyzer (Kuromoji), which no served package has: it splits
// Japanese text into overlapping character bigrams (Lucene.Net's CJK analysis) instead of
// dictionary words, drops the given stop words, and has no part-of-speech tags.
using System.Collections.Generic;
using FlexLucene.Analysis.Ja.Dict;
using FlexLucene.Analysis.Util;

namespace FlexLucene.Analysis.Ja
{
    public class JapaneseAnalyzer : Analyzer
    {
        public JapaneseAnalyzer()
        {
            Inner = new Lucene.Net.Analysis.Cjk.CJKAnalyzer(FlexLucene.Util.Version.Current);
        }

        /// <summary>The user dictionary, mode and stop tags need the dictionary-based tokenizer, which
        /// this stand-in does not have; the stop words apply.</summary>
        public JapaneseAnalyzer(UserDictionary userDictionary, JapaneseTokenizer.Mode mode, CharArraySet stop, ISet<string> stopTags)
        {
            Inner = new Lucene.Net.Analysis.Cjk.CJKAnalyzer(FlexLucene.Util.Version.Current, stop.Inner);
        }

        public static ISet<string> GetDefaultStopTags()
        {
            return new HashSet<string>();
        }
    }

    public class JapaneseTokenizer
    {
        public enum Mode
        {
            SEARCH
        }

        public static readonly Mode DEFAULT_MODE = Mode.SEARCH;
    }
}

namespace FlexLucene.Analysis.Ja.Dict
{
    public class UserDictionary
    {
        private UserDictionary()
        {
        }

        public static UserDictionary Open(java.io.Reader reader)
        {
            return new UserDictionary();
        }
    }
}
