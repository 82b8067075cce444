// Example host of the help search COM class: it does what the outside help viewer does over COM,
// creating LucenceAccessorCOM and calling it, and prints what comes back.
using System;
using Jaldevia.Cobrili;

namespace HelpSearchHost
{
    static class Program
    {
        const string Usage =
            "usage: HelpSearchHost index  INDEX SOURCE_DIR INDEX_SETTINGS LANGUAGE [ANALYZER]\n" +
            "       HelpSearchHost search INDEX QUERY_CONFIG LANGUAGE TEXT [similar] [FACET=VALUE] [ANALYZER]\n" +
            "       HelpSearchHost suggest INDEX QUERY_CONFIG LANGUAGE INPUT [ANALYZER]\n" +
            "       HelpSearchHost facets INDEX NAME\n" +
            "       HelpSearchHost delete INDEX TOPIC_IDS";

        static int Main(string[] args)
        {
            // Verbs facets and delete need three arguments (verb, INDEX, one value) and every
            // other verb needs five. The Length > 0 check keeps args[0] from being read when there
            // are no arguments, and then five are required. For example, "search idx cfg en" has
            // four arguments, so the usage text is printed and the exit code is 2.
            if (args.Length < (args.Length > 0 && (args[0] == "facets" || args[0] == "delete") ? 3 : 5))
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }
            ILucenceAccessor accessor = new LucenceAccessorCOM();
            string str_index = args[1];
            // Init is given the index path followed by "|". The accessor stays initialised until
            // UnInit near the end.
            accessor.Init(str_index + "|");
            bool b_ok = true;
            switch (args[0])
            {
                case "index":
                    // When no sixth argument is given, the analyzer falls back to
                    // "LanguageBasedAnalyzer".
                    b_ok = accessor.IndexDirectory(args[2], str_index, args[3], args[4], args.Length > 5 ? args[5] : "LanguageBasedAnalyzer");
                    Console.WriteLine(b_ok ? "Indexed " + args[2] : "Indexing failed");
                    break;
                case "search":
                    string str_extra = "";
                    string str_analyzer = "LanguageBasedAnalyzer";
                    // Each optional argument from position 5 onward is handled in turn. NAME=VALUE
                    // becomes a MetaEntry, "similar" is skipped, and anything else replaces the
                    // analyzer, so the last one wins. For example, "Product=X similar Stem" gives
                    // one entry and the analyzer "Stem". A value with two '=' splits into three
                    // parts and is taken as an analyzer.
                    for (int i = 5; i < args.Length; i++)
                    {
                        string[] arr_facet = args[i].Split('=');
                        if (arr_facet.Length == 2)
                            str_extra += "<MetaEntry><MetaKey>" + arr_facet[0] + "</MetaKey><MetaValue>" + arr_facet[1] + "</MetaValue></MetaEntry>";
                        else if (args[i] != "similar")
                            str_analyzer = args[i];
                    }
                    // The entries are wrapped in MetaData only when at least one facet was given;
                    // otherwise an empty string is passed.
                    if (str_extra.Length > 0)
                        str_extra = "<MetaData>" + str_extra + "</MetaData>";
                    // IndexOf finds the first "similar", so the flag is set only when that first
                    // occurrence comes after TEXT at position 4.
                    bool b_similar = Array.IndexOf(args, "similar") > 4;
                    b_ok = accessor.SearchFor(args[4], str_extra, str_index, 50, 1, args[2], "language", args[3], "", str_analyzer, b_similar);
                    if (!b_ok)
                        break;
                    Console.WriteLine("Hits: " + accessor.GetNumberOfHitsFromSearchResults(1));
                    Console.WriteLine("Query: " + accessor.GetUsedQueryAsString(1));
                    foreach (string str_result in accessor.GetSearchResults(1, 0, 0, false, false))
                        Console.WriteLine(str_result.Replace("#!%!#", "  |  "));
                    break;
                case "suggest":
                    // The analyzer defaults to "LanguageBasedAnalyzer" here as it does for index.
                    foreach (string str_suggestion in accessor.GetSuggestions(args[4], str_index, args[3], "language", "", "", args[2], "", "*", args.Length > 5 ? args[5] : "LanguageBasedAnalyzer", "", true))
                        Console.WriteLine(str_suggestion);
                    break;
                case "facets":
                    foreach (string str_value in accessor.GetFacetValues(args[2]))
                        Console.WriteLine(str_value);
                    break;
                case "delete":
                    b_ok = accessor.DeleteDocumentsFromIndex_WithTopicsAsString(args[2], str_index);
                    Console.WriteLine(b_ok ? "Deleted " + args[2] : "Delete failed");
                    break;
                default:
                    Console.Error.WriteLine(Usage);
                    return 2;
            }
            // Only a failed verb prints the accessor's last error. UnInit runs for every verb that
            // reaches this point, and the exit code is 1 on failure and 0 on success.
            if (!b_ok)
                Console.Error.WriteLine(accessor.GetLastErrorMessage());
            accessor.UnInit();
            return b_ok ? 0 : 1;
        }
    }
}
