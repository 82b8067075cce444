/*
 * Builds a small help search index for tests. The constructor writes five topic pages, three
 * English and two German, under Root/en and Root/de. It then writes an index settings file with
 * one entry per topic and a query configuration, and indexes both language folders into one index
 * folder with LanguageBasedAnalyzer. Tests take an accessor from Open, run Search under a numeric
 * id, and read the hits with TopicIds under that same id. Dispose deletes the whole folder.
 */
using System;
using System.IO;
using Jaldevia.Cobrili;

namespace torneTec.Tests.HelpSearch
{
    /// <summary>
    /// Help topics in two languages, their index settings and a query configuration, written to a
    /// temp folder and indexed through LucenceAccessorCOM as the help viewer does it.
    /// </summary>
    public sealed class HelpSearchIndex : IDisposable
    {
        /// <summary>
        /// The GUID in "N" form (32 hex digits) gives each instance its own folder, so instances
        /// never share pages or an index; every path below hangs off Root.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "h3_" + Guid.NewGuid().ToString("N"));
        public string IndexPath => Path.Combine(Root, "index");
        public string Settings => Path.Combine(Root, "IndexSettings.xml");
        public string QueryConfig => Path.Combine(Root, "QueryConfiguration.xml");

        /// <summary>
        /// Columns: folder, file name, topic ID, language code, title, category, body text. The
        /// category becomes a facet and the body becomes the searchable paragraph.
        /// </summary>
        static readonly string[][] Topics =
        {
            new[] { "en", "printing.htm", "1", "en-us", "Printing a report", "Reports", "Choose Print. The printer dialog shows the paper tray." },
            new[] { "en", "firmware.htm", "2", "en-us", "Updating the firmware", "Devices", "Start the firmware update. The tray holds paper; the update keeps it." },
            new[] { "en", "licence.htm", "3", "en-us", "Activating a licence", "Setup", "Enter the licence key in the activation dialog." },
            new[] { "de", "drucken.htm", "11", "de-de", "Einen Bericht drucken", "Reports", "Wählen Sie Drucken. Der Dialog zeigt das Papierfach." },
            new[] { "de", "geraet.htm", "12", "de-de", "Die Firmware aktualisieren", "Devices", "Verbinden Sie das Gerät und starten Sie die Firmware." },
        };

        public HelpSearchIndex(bool b_search_in_all_languages = false)
        {
            // Collects one IndexSettingsTopic element per topic; the loop wraps them into the
            // settings file after all pages are written.
            string str_settings = "";
            foreach (string[] t in Topics)
            {
                Directory.CreateDirectory(Path.Combine(Root, t[0]));
                // The title goes into an h1 and the body into a p, e.g.
                // "<html><body><h1>Activating a licence</h1><p>Enter the licence key
                // ...</p></body></html>".
                File.WriteAllText(Path.Combine(Root, t[0], t[1]), "<html><body><h1>" + t[4] + "</h1><p>" + t[6] + "</p></body></html>");
                // The file name is upper-cased ("printing.htm" becomes "PRINTING.HTM") and the
                // external ID is "x" plus the topic ID, e.g. "x11". The category is marked as a
                // facet and not as full text.
                str_settings += "<IndexSettingsTopic><filename>" + t[1].ToUpper() + "</filename><isSpecialIndexDocument>false</isSpecialIndexDocument>"
                    + "<topicID>" + t[2] + "</topicID><externalTopicID>x" + t[2] + "</externalTopicID><language>" + t[3] + "</language>"
                    + "<title>" + t[4] + "</title><breadCrumbTitle>" + t[4] + "</breadCrumbTitle><metaData><IndexSettingsTopicMetaDataEntry>"
                    + "<name>category</name><value>" + t[5] + "</value><useAsFacet>true</useAsFacet><useAsFullText>false</useAsFullText>"
                    + "</IndexSettingsTopicMetaDataEntry></metaData></IndexSettingsTopic>";
            }
            File.WriteAllText(Settings, "<IndexSettings><topics>" + str_settings + "</topics></IndexSettings>");
            // The flag is written as lowercase "true" or "false". The one facet key, category,
            // matches the metadata name given to every topic.
            File.WriteAllText(QueryConfig, "<QueryConfiguration><Language><SearchInAllLanguages>" + (b_search_in_all_languages ? "true" : "false")
                + "</SearchInAllLanguages></Language><Facets><Facet><MetaKey>category</MetaKey></Facet></Facets></QueryConfiguration>");

            LucenceAccessorCOM indexer = Open();
            // Both language folders go into the same IndexPath, each with its own language code.
            // Because || short-circuits, a failed English run skips the German one, and the
            // exception carries the accessor's last error message.
            if (!indexer.IndexDirectory(Path.Combine(Root, "en"), IndexPath, Settings, "en-us", "LanguageBasedAnalyzer")
                || !indexer.IndexDirectory(Path.Combine(Root, "de"), IndexPath, Settings, "de-de", "LanguageBasedAnalyzer"))
                throw new InvalidOperationException(indexer.GetLastErrorMessage());
            // Ends the indexer's use once both folders are indexed; searches go through new
            // accessors from Open.
            indexer.UnInit();
        }

        /// <summary>A new accessor, as the viewer creates it for the index.</summary>
        public LucenceAccessorCOM Open()
        {
            LucenceAccessorCOM accessor = new LucenceAccessorCOM();
            // Init takes the index path followed by a "|" character.
            accessor.Init(IndexPath + "|");
            return accessor;
        }

        public bool Search(LucenceAccessorCOM accessor, string str_text, double d_id, string str_language = "en-us", bool b_similar = false, string str_extra = "", string str_other_languages = "")
        {
            // d_id labels the search, so TopicIds can fetch its results later with the same
            // number. The limit 50, the field name "language" and the analyzer name are passed as
            // they stand.
            return accessor.SearchFor(str_text, str_extra, IndexPath, 50, d_id, QueryConfig, "language", str_language, str_other_languages, "LanguageBasedAnalyzer", b_similar);
        }

        /// <summary>The topic IDs of the first page of results, in result order.</summary>
        public static string[] TopicIds(LucenceAccessorCOM accessor, double d_id)
        {
            // Keeps the part of each result before the first "#!%!#". A result without that marker
            // gives IndexOf -1, and Substring then throws ArgumentOutOfRangeException.
            return Array.ConvertAll(accessor.GetSearchResults(d_id, 0, 0, false, false), r => r.Substring(0, r.IndexOf("#!%!#")));
        }

        public void Dispose()
        {
            // Only IOException is swallowed; any other failure while deleting reaches the test.
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }
}
