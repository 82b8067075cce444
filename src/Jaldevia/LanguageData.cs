/*
 * Picks a Lucene analyzer by analyzer name and language code, feeding in custom stop words and
 * stemming exclusions read from a folder. The constructor scans the folder once, groups files by
 * the language code in their names into LanguageSpecificDataForAnalyzer entries and has each entry
 * load its word lists. SelectAnalyzer then builds a new analyzer on every call, using the loaded
 * sets when the language has them and the library defaults otherwise.
 */
using System;
using System.IO;

using System.Collections.Generic;

using Analyzer = FlexLucene.Analysis.Analyzer;
using CharArraySet = FlexLucene.Analysis.Util.CharArraySet;


using StandardAnalyzer = FlexLucene.Analysis.Standard.StandardAnalyzer;
using SimpleAnalyzer = FlexLucene.Analysis.Core.SimpleAnalyzer;
using WhitespaceAnalyzer = FlexLucene.Analysis.Core.WhitespaceAnalyzer;
using GermanAnalyzer = FlexLucene.Analysis.De.GermanAnalyzer;
using EnglishAnalyzer = FlexLucene.Analysis.En.EnglishAnalyzer;
using FrenchAnalyzer = FlexLucene.Analysis.Fr.FrenchAnalyzer;
using SpanishAnalyzer = FlexLucene.Analysis.Es.SpanishAnalyzer;
using ItalianAnalyzer = FlexLucene.Analysis.It.ItalianAnalyzer;
using JapaneseAnalyzer = FlexLucene.Analysis.Ja.JapaneseAnalyzer;

using CJKAnalyzer = FlexLucene.Analysis.Cjk.CJKAnalyzer;

using RussianAnalyzer = FlexLucene.Analysis.Ru.RussianAnalyzer;

using UserDictionary = FlexLucene.Analysis.Ja.Dict.UserDictionary;

using JapaneseTokenizer = FlexLucene.Analysis.Ja.JapaneseTokenizer;



namespace Jaldevia
{
    /// <summary>
    /// The loaded word sets are built only in the constructor; later changes to the folder are not
    /// seen.
    /// </summary>
    class LanguageData
    {
        /// <summary>
        /// File name prefixes, compared case-insensitively; the remainder of the name without its
        /// extension is the language code.
        /// </summary>
        const String mstr_stopwords_prefix = "stopwords_";
        const String mstr_stemming_excludes_prefix = "stemming_excludes_";

        /// <summary>
        /// Keyed by the lower-cased language code taken from file names, for example "de-de".
        /// </summary>
        private Dictionary<string, LanguageSpecificDataForAnalyzer> mmap_language_data = new Dictionary<string, LanguageSpecificDataForAnalyzer>();

        String mstr_lastErrorMessage = "";
        String mstr_folder_with_language_data_files = "";

        /// <summary>
        /// With a null or empty folder nothing is read, and every language gets the analyzer's
        /// built-in defaults.
        /// </summary>
        public LanguageData(String str_folder_with_language_data_files)
        {
            if (!string.IsNullOrEmpty(str_folder_with_language_data_files))
            {
                mstr_folder_with_language_data_files = str_folder_with_language_data_files;
                // All file names must be collected before any file is read, because the stop-word
                // and exclusion files for one language may show up at any point in the listing.
                ReadFilesInDirectory();

                foreach (KeyValuePair<string, LanguageSpecificDataForAnalyzer> kvp in mmap_language_data)
                {
                    kvp.Value.ReadDataFromFiles();
                }

            }

        }


        /// <summary>
        /// Nothing in the class sets this, so it returns the empty string.
        /// </summary>
        public String GetLastErrorMessage()
        {
            return mstr_lastErrorMessage;
        }

        //
        // SelectAnalyzer
        //
        // Returns a specific analyzer instance; if language-specific stop words are available these are used.
        //
        // For the language based analyzer, languages without an own analyzer use the "StandardAnalyzer";
        // Chinese and Korean use the CJKAnalyzer.
        //
        public Analyzer SelectAnalyzer(string str_language, string str_wanted_analyzer)
        {
            // available analyzers:
            // - StandardAnalyzer
            // - GermanAnalyzer
            // - EnglishAnalyzer
            // - FrenchAnalyzer
            // - SpanishAnalyzer
            // - ItalianAnalyzer
            // - JapaneseAnalyzer
            // - RussianAnalyzer

            // - CJKAnalyzer

            if (str_wanted_analyzer == Indexer.STANDARD_ANALYZER)
            {
                // The first three names ignore the language and any loaded word lists.
                return new StandardAnalyzer();
            }
            else if (str_wanted_analyzer == Indexer.SIMPLE_ANALYZER)
            {
                return new SimpleAnalyzer();
            }
            else if (str_wanted_analyzer == Indexer.WHITESPACE_ANALYZER)
            {
                return new WhitespaceAnalyzer();
            }
            else if (str_wanted_analyzer == Indexer.LANGUAGE_BASED_ANALYZER)
            {
                // Language codes are compared case-sensitively with the lower-case literals below
                // and with the lower-cased keys of mmap_language_data, so a caller passing "de-DE"
                // falls to the StandardAnalyzer branch and finds no own word lists.
                Boolean b_has_own_stopwords = HasOwnStopWords(str_language);
                Boolean b_has_own_stem_excludes = HasOwnStemExcludes(str_language);

                if (str_language == "de-de")
                {
                    // Stemming exclusions are used only together with own stop words; a language
                    // with an exclusion file but no stop-word file gets the default analyzer.
                    if (b_has_own_stopwords && b_has_own_stem_excludes)
                    {
                        return new GermanAnalyzer(GetOwnStopWords(str_language), GetOwnStemExcludes(str_language));
                    }
                    else if (b_has_own_stopwords)
                    {
                        return new GermanAnalyzer(GetOwnStopWords(str_language));
                    }
                    else
                        return new GermanAnalyzer();
                }
                else if (str_language == "en-us")
                {
                    if (b_has_own_stopwords && b_has_own_stem_excludes)
                    {
                        return new EnglishAnalyzer(GetOwnStopWords(str_language), GetOwnStemExcludes(str_language));
                    }
                    else if (b_has_own_stopwords)
                    {
                        return new EnglishAnalyzer(GetOwnStopWords(str_language));
                    }
                    else
                        return new EnglishAnalyzer();

                }
                else if (str_language == "fr-fr")
                {
                    if (b_has_own_stopwords && b_has_own_stem_excludes)
                    {
                        return new FrenchAnalyzer(GetOwnStopWords(str_language), GetOwnStemExcludes(str_language));
                    }
                    else if (b_has_own_stopwords)
                    {
                        return new FrenchAnalyzer(GetOwnStopWords(str_language));
                    }
                    else
                        return new FrenchAnalyzer();

                }
                else if (str_language == "es-es")
                {
                    if (b_has_own_stopwords && b_has_own_stem_excludes)
                    {
                        return new SpanishAnalyzer(GetOwnStopWords(str_language), GetOwnStemExcludes(str_language));
                    }
                    else if (b_has_own_stopwords)
                    {
                        return new SpanishAnalyzer(GetOwnStopWords(str_language));
                    }
                    else
                        return new SpanishAnalyzer();

                }
                else if (str_language == "it-it")
                {
                    if (b_has_own_stopwords && b_has_own_stem_excludes)
                    {
                        return new ItalianAnalyzer(GetOwnStopWords(str_language), GetOwnStemExcludes(str_language));
                    }
                    else if (b_has_own_stopwords)
                    {
                        return new ItalianAnalyzer(GetOwnStopWords(str_language));
                    }
                    else
                        return new ItalianAnalyzer();

                }
                else if (str_language == "ja-jp")
                {

                    // Builds the user dictionary from an empty reader, so only the stop words
                    // differ from the default Japanese setup, and the default stop tags are kept.
                    java.io.Reader r = new java.io.StringReader("");

                    if (b_has_own_stopwords)
                        return new JapaneseAnalyzer(UserDictionary.Open(r), JapaneseTokenizer.DEFAULT_MODE, GetOwnStopWords(str_language), JapaneseAnalyzer.GetDefaultStopTags());
                    else
                        return new JapaneseAnalyzer();

                }
                else if (str_language == "zh-cn")
                {
                   // Chinese and Korean share the CJKAnalyzer, differing only in which stop-word
                   // set is loaded.
                   if (b_has_own_stopwords)
                    {
                       return new CJKAnalyzer(GetOwnStopWords(str_language));

                    }
                    else
                        return new CJKAnalyzer();

                }
                else if (str_language == "ko-kr")
                {
                    if (b_has_own_stopwords)
                    {
                        return new CJKAnalyzer(GetOwnStopWords(str_language));

                    }
                    else
                        return new CJKAnalyzer();

                }

                else if (str_language == "ru-ru")
                {
                    if (b_has_own_stopwords && b_has_own_stem_excludes)
                    {
                        return new RussianAnalyzer(GetOwnStopWords(str_language), GetOwnStemExcludes(str_language));
                    }
                    else if (b_has_own_stopwords)
                    {
                        return new RussianAnalyzer(GetOwnStopWords(str_language));
                    }
                    else
                        return new RussianAnalyzer();

                }
                else // for all other languages the StandardAnalyzer is used, with own stop words if available
                {
                    // Any other code, including an empty one, gets a StandardAnalyzer, still with
                    // own stop words if a file such as "stopwords_nl-nl.txt" was found.
                    if (b_has_own_stopwords)
                    {
                        return new StandardAnalyzer(GetOwnStopWords(str_language));
                    }
                    else
                        return new StandardAnalyzer();
                }
            }
            else
                return new StandardAnalyzer();
        }

        //
        //HasOwnStemExcludes
        //
        //

        Boolean HasOwnStemExcludes(String str_language)
        {
            // False both when the language has no entry and when its exclusion file was missing or
            // never listed, since the set stays null then.
            if (mmap_language_data.ContainsKey(str_language))
            {
                return mmap_language_data[str_language].StemmingExcludes != null;
            }

            return false;
        }

        Boolean HasOwnStopWords(String str_language)
        {
            if (mmap_language_data.ContainsKey(str_language))
            {
                // Non-null only if the stop-word file existed when ReadDataFromFiles ran.
                return mmap_language_data[str_language].StopWords != null;
            }

            return false;
        }

        /// <summary>
        /// Looks up by indexer and throws for an unknown language, so callers check HasOwnStopWords
        /// first, as SelectAnalyzer does.
        /// </summary>
        CharArraySet GetOwnStopWords(String str_language)
        {
            return mmap_language_data[str_language].StopWords;
        }

        CharArraySet GetOwnStemExcludes(String str_language)
        {
            // Same precondition as GetOwnStopWords, checked through HasOwnStemExcludes.
            return mmap_language_data[str_language].StemmingExcludes;
        }


        //
        // ReadFilesInDirectory()
        // 
        //
        void ReadFilesInDirectory()
        {
            // Lists only files directly in the folder, not in subfolders, and throws if the folder
            // does not exist; the constructor does not catch that.
            String[] str_arr_filenames = Directory.GetFiles(mstr_folder_with_language_data_files);

            foreach (String str_filename in str_arr_filenames)
            {

                if (Path.GetFileName(str_filename).StartsWith(mstr_stopwords_prefix, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    // For "StopWords_DE-DE.txt" the name becomes "stopwords_de-de", and cutting
                    // the ten-character prefix leaves the key "de-de".
                    String str_with_extension_removed = Path.GetFileNameWithoutExtension(str_filename).ToLower();

                    String str_language = str_with_extension_removed.Substring(mstr_stopwords_prefix.Length);

                    // One entry per language collects both file paths, whichever file is met first
                    // creating it.
                    if (!mmap_language_data.ContainsKey(str_language))
                    {
                        mmap_language_data.Add(str_language, new LanguageSpecificDataForAnalyzer());
                    }

                    // If two files map to the same code, for example ".txt" and ".bak" versions,
                    // the one listed later wins.
                    mmap_language_data[str_language].StopWordsFile = str_filename;

                }

                if (Path.GetFileName(str_filename).StartsWith(mstr_stemming_excludes_prefix, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    String str_with_extension_removed = Path.GetFileNameWithoutExtension(str_filename).ToLower();

                    String str_language = str_with_extension_removed.Substring(mstr_stemming_excludes_prefix.Length);

                    if (!mmap_language_data.ContainsKey(str_language))
                    {
                        mmap_language_data.Add(str_language, new LanguageSpecificDataForAnalyzer());
                    }

                    mmap_language_data[str_language].StemmingExcludesFile = str_filename;
                }
            }


        }
    }

    /// <summary>
    /// Carries the file paths found for a language and the sets loaded from them; the sets stay
    /// null until ReadDataFromFiles finds the files.
    /// </summary>
    class LanguageSpecificDataForAnalyzer
    {
        public LanguageSpecificDataForAnalyzer()
        {
            StopWords = null;
            StemmingExcludes = null;
        }

        public CharArraySet StopWords
        {
            get;
            set;
        }

        public CharArraySet StemmingExcludes
        {
            get;
            set;
        }

        public String StopWordsFile
        {
            get;
            set;
        }

        public String StemmingExcludesFile
        {
            get;
            set;
        }

        /// <summary>
        /// Builds each set with ignoreCase true, one entry per file line, with the set sized to the
        /// line count; a missing or unset file leaves that set null, which SelectAnalyzer treats as
        /// no own data.
        /// </summary>
        public void ReadDataFromFiles()
        {
            if (!string.IsNullOrEmpty(StopWordsFile))
            {
                if (File.Exists(StopWordsFile))
                {
                    String[] str_arr_stop_words = File.ReadAllLines(StopWordsFile);
                    // Lines are read with the default encoding detection of File.ReadAllLines, and
                    // each whole line, including blank ones, becomes one entry.
                    StopWords = new CharArraySet(str_arr_stop_words.Length, true);

                    foreach (String str_word in str_arr_stop_words)
                    {
                        StopWords.Add(str_word);
                    }
                }
            }

            if (!string.IsNullOrEmpty(StemmingExcludesFile))
            {
                if (File.Exists(StemmingExcludesFile))
                {
                    String[] str_arr_stop_words = File.ReadAllLines(StemmingExcludesFile);
                    StemmingExcludes = new CharArraySet(str_arr_stop_words.Length, true);

                    foreach (String str_word in str_arr_stop_words)
                    {
                        StemmingExcludes.Add(str_word);
                    }
                }
            }
        }

    }
}
