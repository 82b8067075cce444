/*
 * Exercises the search accessor against a small help index that HelpSearchIndex builds for each
 * test, covering indexing, searches, result fields, suggestions, facet counts, deletion and the
 * state after UnInit. Each test opens its own index in a using block, so it is disposed after the
 * test, and help.Open hands out an accessor over that index. A search is stored under a numeric
 * search ID, and hit count, results and used query are read back by the same ID. An ID can be
 * stored once only. Failing calls return false, zero, an empty array or ERROR, and leave their
 * reason for GetLastErrorMessage.
 */
using System.IO;
using System.Linq;
using Jaldevia.Cobrili;
using Xunit;

namespace torneTec.Tests.HelpSearch
{
    /// <summary>
    /// Index building: the fixture's single index answers a German query with topic 12 as well as
    /// English queries, so both languages end up in one index.
    /// </summary>
    public class HelpSearch_IndexDirectoryTests
    {
        [Fact]
        public void IndexDirectory_WritesOneIndexForBothLanguages()
        {
            using (HelpSearchIndex help = new HelpSearchIndex())
            {
                // A Lucene index folder holds segments files, so finding any shows the fixture
                // wrote an index there.
                Assert.NotEmpty(Directory.GetFiles(help.IndexPath, "segments*"));
                LucenceAccessorCOM accessor = help.Open();
                // German text goes through the umlaut replacement and the German analyzer.
                Assert.True(help.Search(accessor, "Gerät", 1, "de-de"));
                // TopicIds lists the topic IDs of search 1; only topic 12 holds the German word.
                Assert.Equal(new[] { "12" }, HelpSearchIndex.TopicIds(accessor, 1));
                // The test expects the category facet values in this order: Devices, Reports,
                // Setup.
                Assert.Equal(new[] { "Devices", "Reports", "Setup" }, accessor.GetFacetValues("category"));
            }
        }

        [Fact]
        public void IndexDirectory_MissingSettingsFile_FailsWithReason()
        {
            using (HelpSearchIndex help = new HelpSearchIndex())
            {
                LucenceAccessorCOM accessor = help.Open();
                // The arguments are the source folder, index folder, settings file, language and
                // analyzer name; a settings path that does not exist makes the call return false
                // and leaves its reason as the last error.
                Assert.False(accessor.IndexDirectory(Path.Combine(help.Root, "en"), help.IndexPath, Path.Combine(help.Root, "none.xml"), "en-us", "LanguageBasedAnalyzer"));
                Assert.Contains("File with index settings does not exist", accessor.GetLastErrorMessage());
            }
        }
    }

    /// <summary>
    /// Searches: hit counts, result fields, operators, phrases, similar words, facets, language
    /// settings and error returns.
    /// </summary>
    public class HelpSearch_SearchForTests
    {
        [Fact]
        public void SearchFor_CountsHitsAndReturnsResultsWithTermsAndQuery()
        {
            using (HelpSearchIndex help = new HelpSearchIndex())
            {
                LucenceAccessorCOM accessor = help.Open();
                // The search is stored under ID 1, and the calls below read it back by that ID.
                Assert.True(help.Search(accessor, "paper tray", 1));
                Assert.Equal(2, accessor.GetNumberOfHitsFromSearchResults(1));
                // The used query carries the field prefix contents:, so the words are matched
                // against the contents field.
                Assert.Contains("contents:paper", accessor.GetUsedQueryAsString(1));
                // Each result is one string of six fields joined by the #!%!# separator; the test
                // checks field 2 for the word, field 3 for the matched terms and field 5 for HTML
                // with a list.
                string[] arr_results = accessor.GetSearchResults(1, 0, 0, true, true);
                Assert.Equal(2, arr_results.Length);
                string[] arr_fields = arr_results[0].Split(new[] { "#!%!#" }, System.StringSplitOptions.None);
                Assert.Equal(6, arr_fields.Length);
                Assert.Contains("paper", arr_fields[2]);
                // The terms are the analyzed forms: tray appears stemmed as trai, and splitting on
                // '|' also leaves one empty entry, which sorts first.
                Assert.Equal(new[] { "", "paper", "trai" }, arr_fields[3].Split('|').OrderBy(s => s));
                Assert.Contains("<ul>", arr_fields[5]);
            }
        }

        [Fact]
        public void SearchFor_PhraseWildcardAndNot_FindWhatTheyShould()
        {
            using (HelpSearchIndex help = new HelpSearchIndex())
            {
                LucenceAccessorCOM accessor = help.Open();
                // Quoted words must occur as a phrase: only topic 1 has paper tray in sequence,
                // while the unquoted search found two topics.
                Assert.True(help.Search(accessor, "\"paper tray\"", 1));
                Assert.Equal(new[] { "1" }, HelpSearchIndex.TopicIds(accessor, 1));
                // licen* matches any word starting with licen, found only in topic 3.
                Assert.True(help.Search(accessor, "licen*", 2));
                Assert.Equal(new[] { "3" }, HelpSearchIndex.TopicIds(accessor, 2));
                // paper alone hits topics 1 and 2; the minus drops topic 2, which holds firmware.
                Assert.True(help.Search(accessor, "paper -firmware", 3));
                Assert.Equal(new[] { "1" }, HelpSearchIndex.TopicIds(accessor, 3));
            }
        }

        [Fact]
        public void SearchFor_WordBeforeAnExcludedPhrase_IsRequired()
        {
            using (HelpSearchIndex help = new HelpSearchIndex())
            {
                LucenceAccessorCOM accessor = help.Open();
                // The excluded phrase must not make paper optional: only topic 1 comes back, not
                // every topic that lacks the phrase.
                Assert.True(help.Search(accessor, "paper -\"firmware update\"", 1));
                Assert.Equal(new[] { "1" }, HelpSearchIndex.TopicIds(accessor, 1));
            }
        }

        [Fact]
        public void SearchFor_GroupedOrBeforeAnExcludedWord_KeepsTheOr()
        {
            using (HelpSearchIndex help = new HelpSearchIndex())
            {
                LucenceAccessorCOM accessor = help.Open();
                // The grouped OR survives the exclusion: printer or licence, minus firmware, gives
                // topics 1 and 3.
                Assert.True(help.Search(accessor, "(printer OR licence) -firmware", 1));
                Assert.Equal(new[] { "1", "3" }, HelpSearchIndex.TopicIds(accessor, 1).OrderBy(s => s));
            }
        }

        [Fact]
        public void SearchFor_SimilarWords_FindsMisspelledWord()
        {
            using (HelpSearchIndex help = new HelpSearchIndex())
            {
                LucenceAccessorCOM accessor = help.Open();
                Assert.True(help.Search(accessor, "printr", 1));
                // Without similar-word matching the misspelling finds nothing, but the search
                // itself still succeeds with zero hits.
                Assert.Equal(0, accessor.GetNumberOfHitsFromSearchResults(1));
                // b_similar turns on matching of similar words, so printr reaches printer in topic
                // 1.
                Assert.True(help.Search(accessor, "printr", 2, b_similar: true));
                Assert.Contains("1", HelpSearchIndex.TopicIds(accessor, 2));
            }
        }

        [Fact]
        public void SearchFor_FacetAndLanguageSettings_LimitTheHits()
        {
            using (HelpSearchIndex help = new HelpSearchIndex())
            {
                LucenceAccessorCOM accessor = help.Open();
                // Meta data in this XML shape limits the hits to category Devices, so of the two
                // paper topics only topic 2 remains.
                string str_devices = "<MetaData><MetaEntry><MetaKey>category</MetaKey><MetaValue>Devices</MetaValue></MetaEntry></MetaData>";
                Assert.True(help.Search(accessor, "paper", 1, str_extra: str_devices));
                Assert.Equal(new[] { "2" }, HelpSearchIndex.TopicIds(accessor, 1));
                // With the fixture's query settings, naming de-de as other language does not bring
                // in the German topic: only topic 2.
                Assert.True(help.Search(accessor, "firmware", 2, str_other_languages: "de-de"));
                Assert.Equal(new[] { "2" }, HelpSearchIndex.TopicIds(accessor, 2));
            }
            // With search in all languages on, the German topic 12 joins the English topic 2.
            using (HelpSearchIndex help = new HelpSearchIndex(b_search_in_all_languages: true))
            {
                LucenceAccessorCOM accessor = help.Open();
                Assert.True(help.Search(accessor, "firmware", 1, str_other_languages: "de-de"));
                Assert.Equal(new[] { "12", "2" }, HelpSearchIndex.TopicIds(accessor, 1).OrderBy(s => s));
            }
        }

        [Fact]
        public void SearchFor_LanguageSectionWithoutSearchInAllLanguages_KeepsTheDefault()
        {
            using (HelpSearchIndex help = new HelpSearchIndex())
            {
                // Overwriting the query settings with a Language section that only sets a boost
                // makes this search return German topic 12 as well, unlike the fixture's settings
                // above.
                File.WriteAllText(help.QueryConfig, "<QueryConfiguration><Language><BoostFactorForMainLanguage>2</BoostFactorForMainLanguage></Language></QueryConfiguration>");
                LucenceAccessorCOM accessor = help.Open();
                Assert.True(help.Search(accessor, "firmware", 1, str_other_languages: "de-de"));
                Assert.Equal(new[] { "12", "2" }, HelpSearchIndex.TopicIds(accessor, 1).OrderBy(s => s));
            }
        }

        [Fact]
        public void SearchFor_ErrorPaths_AreReported()
        {
            using (HelpSearchIndex help = new HelpSearchIndex())
            {
                LucenceAccessorCOM accessor = help.Open();
                // An empty query is stored as an empty search with no hits.
                Assert.True(help.Search(accessor, "", 1));
                Assert.Equal(0, accessor.GetNumberOfHitsFromSearchResults(1));
                Assert.Empty(accessor.GetSearchResults(1, 0, 0, false, false));
                // The used query of an empty search is an empty string, while after UnInit it
                // reads ERROR.
                Assert.Equal("", accessor.GetUsedQueryAsString(1));
                // A search ID can be used once only.
                Assert.False(help.Search(accessor, "paper", 1));
                Assert.Contains("Could not save search data.", accessor.GetLastErrorMessage());
                // A search ID never used.
                Assert.Equal(0, accessor.GetNumberOfHitsFromSearchResults(99));
                Assert.Contains("No data found for searchID '99'", accessor.GetLastErrorMessage());
                Assert.Empty(accessor.GetSearchResults(99, 0, 0, false, false));
            }
        }

        [Fact]
        public void SearchFor_IndexFolderThatDoesNotExist_Fails()
        {
            // No fixture here: Init gets a folder name with a trailing '|', and the folder is
            // never created.
            LucenceAccessorCOM accessor = new LucenceAccessorCOM();
            string str_missing = Path.Combine(Path.GetTempPath(), "h3_missing_" + System.Guid.NewGuid().ToString("N"));
            accessor.Init(str_missing + "|");
            Assert.False(accessor.SearchFor("paper", "", str_missing, 10, 1, "", "language", "en-us", "", "LanguageBasedAnalyzer", false));
            // The failure text names an exception, and afterwards the facet values are empty.
            Assert.Contains("Exception", accessor.GetLastErrorMessage());
            Assert.Empty(accessor.GetFacetValues("category"));
        }
    }

    /// <summary>
    /// Suggestions and facet counts read from the index.
    /// </summary>
    public class HelpSearch_SuggestionsAndFacetsTests
    {
        [Fact]
        public void GetSuggestions_AndFacetChange_ComeFromTheIndex()
        {
            using (HelpSearchIndex help = new HelpSearchIndex())
            {
                LucenceAccessorCOM accessor = help.Open();
                // Suggestions for the prefix prin come from the index; every one must start with
                // it when compared in lower case.
                string[] arr_suggestions = accessor.GetSuggestions("prin", help.IndexPath, "en-us", "language", "", "", help.QueryConfig, "", "*", "LanguageBasedAnalyzer", "", true);
                Assert.NotEmpty(arr_suggestions);
                Assert.DoesNotContain(arr_suggestions, s => !s.ToLower().StartsWith("prin"));

                Assert.True(help.Search(accessor, "paper", 1));
                Assert.Equal(2, accessor.GetNumberOfHitsFromSearchResults(1));
                // The expected values are the hit count with the facet value minus the count
                // without: paper has 2 hits, Devices keeps 1 (topic 2), giving -1; Setup keeps
                // none, giving -2.
                Assert.Equal(-1, accessor.GetChangeInNumberOfSearchResultsForFacette(1, "category", "Devices", true, ""));
                Assert.Equal(-2, accessor.GetChangeInNumberOfSearchResultsForFacette(1, "category", "Setup", true, ""));
            }
        }
    }

    public class HelpSearch_DeleteTests
    {
        [Fact]
        public void DeleteDocuments_RemovesTopicsFromLaterResults()
        {
            using (HelpSearchIndex help = new HelpSearchIndex())
            {
                LucenceAccessorCOM accessor = help.Open();
                // Topics are passed as one ';'-separated string; 1 and 3 are removed here.
                Assert.True(accessor.DeleteDocumentsFromIndex_WithTopicsAsString("1;3", help.IndexPath));
                // A non-numeric topic ID makes the call return false with that ID named in the
                // error, and topic 2 is still found afterwards.
                Assert.False(accessor.DeleteDocumentsFromIndex_WithTopicsAsString("2;x", help.IndexPath));
                Assert.Contains("Found invalid topicID: x", accessor.GetLastErrorMessage());

                // A new accessor is opened so the search reads the index as it is after the
                // deletions.
                accessor = help.Open();
                Assert.True(help.Search(accessor, "paper", 1));
                Assert.Equal(new[] { "2" }, HelpSearchIndex.TopicIds(accessor, 1));
            }
        }

        [Fact]
        public void DeleteDocuments_IndexThatCannotBeOpened_Fails()
        {
            using (HelpSearchIndex help = new HelpSearchIndex())
            {
                // Passing the settings file path instead of an index folder makes deletion fail.
                Assert.False(help.Open().DeleteDocumentsFromIndex_WithTopicsAsString("1", help.Settings));
            }
        }
    }

    /// <summary>
    /// After UnInit each call falls back to an empty or error value.
    /// </summary>
    public class HelpSearch_UnInitTests
    {
        [Fact]
        public void UnInit_LeavesEmptyValuesAndTellsWhy()
        {
            using (HelpSearchIndex help = new HelpSearchIndex())
            {
                LucenceAccessorCOM accessor = help.Open();
                Assert.True(help.Search(accessor, "paper", 1));
                // UnInit drops the internal accessor: a new search fails, and even search 1,
                // stored before, now reports no hits, no results, the query ERROR and no facets.
                accessor.UnInit();
                Assert.False(help.Search(accessor, "paper", 2));
                Assert.Equal(0, accessor.GetNumberOfHitsFromSearchResults(1));
                Assert.Empty(accessor.GetSearchResults(1, 0, 0, false, false));
                Assert.Equal("ERROR", accessor.GetUsedQueryAsString(1));
                Assert.Empty(accessor.GetFacetValues("category"));
                Assert.Equal("No internal lucene accessor is available.", accessor.GetLastErrorMessage());
            }
        }
    }
}
