using System.Collections.Generic;
using System;
using FlexLucene.Analysis;
using FlexLucene.Index;
using FlexLucene.Queryparser.Classic;
using FlexLucene.Search;
using System.Xml.Linq;
using java;
using System.Linq;
using FlexLucene.Analysis.De;

namespace Jaldevia
{
    /// <summary>
    /// Builds one Lucene query from the search text, the chosen facets from the extra XML data and
    /// the language settings. A construction failure is never thrown; it lands in LastError and
    /// GetQuery then returns null.
    /// </summary>
    internal class QueryBuilder
    {
        //Members
        private String mstr_search_for { get; set; }
        private String mstr_extra_query_data_as_xml_string { get; set; }
        private String mstr_languageMetaKey { get; set; }
        private String mstr_languageToSearchIn { get; set; }
        private String mstr_otherLanguages { get; set; }
        private Analyzer m_analyzer { get; set; }
        private Query m_query { get; set; }
        private QueryExtraData m_extraData { get; set; }
        private QueryConfiguration m_config { get; set; }

        //For returning errors
        public string LastError { get; private set; } //The error must be temporarly stored here, becaue it must be shown at a specific time in the results page

        //Constructor
        public QueryBuilder(String str_search_for, String str_extra_query_data_as_xml_string, QueryConfiguration query_configuration, String str_languageMetaKey, String str_languageToSearchIn, String str_otherLanguages, Analyzer analyzer)
        {
            // Starts empty so callers can treat a non-empty value as "construction failed".
            LastError = "";

            this.mstr_search_for = str_search_for;
            this.mstr_extra_query_data_as_xml_string = str_extra_query_data_as_xml_string;
            this.m_config = query_configuration;
            this.mstr_languageMetaKey = str_languageMetaKey;
            this.mstr_languageToSearchIn = str_languageToSearchIn;
            this.mstr_otherLanguages = str_otherLanguages;
            this.m_analyzer = analyzer;
            m_extraData = null;

            try
            {
                //Read extra data
                m_extraData = new QueryExtraData();
                // An empty or null XML string leaves the extra data with an empty dictionary, so
                // no facet filter is added.
                if (!String.IsNullOrEmpty(this.mstr_extra_query_data_as_xml_string)) { m_extraData.ReadFromString(this.mstr_extra_query_data_as_xml_string); }

                //Create query
                m_query = CreateQuery(m_extraData);
            }
            catch (Exception ex)
            {
                // Only the message is kept; m_query stays null when parsing or query building
                // throws.
                LastError = ex.Message;
            }
        }

        //Return the query
        public Query GetQuery() { return m_query; }

        //Get a simple query for using for query analysis, without wildcard entries
        public Query GetSimpleQueryForQueryAnalysisWithoutWildcardEntries()
        {
            Query query_for_query_analysis = null;
            QueryParser contentQueryParser = new QueryParser(Indexer.INDEX_FIELD_CONTENT, m_analyzer);
            String str_search_for = mstr_search_for;
            // Wildcard and fuzzy markers are stripped so the analysis query holds plain terms
            // only, e.g. "hous* ~bank?" becomes "hous bank".
            str_search_for = str_search_for.Replace("*", "");
            str_search_for = str_search_for.Replace("~", "");
            str_search_for = str_search_for.Replace("?", "");

            // If only wildcard characters were typed, the string ends up empty and every document
            // matches.
            if (!String.IsNullOrEmpty(str_search_for)) { query_for_query_analysis = contentQueryParser.Parse(str_search_for); }
            else { query_for_query_analysis = new MatchAllDocsQuery(); }

            return query_for_query_analysis;
        }

        //Get a simple query for query analysis: the plain search words without operators, excluded
        //words and wildcard or fuzzy markers. Quoted phrases are not part of it; their analysed terms
        //are put in list_phrase. Words typed as prefixes ("print*") are put in list_prefixes too.
        public Query GetSimpleQueryForQueryAnalysis(List<String> list_prefixes, List<String> list_phrase)
        {
            QueryParser contentQueryParser = new QueryParser(Indexer.INDEX_FIELD_CONTENT, m_analyzer);
            String str_rest = mstr_search_for;
            foreach (System.Text.RegularExpressions.Match match in System.Text.RegularExpressions.Regex.Matches(mstr_search_for, "\"[^\"]*\""))
            {
                str_rest = str_rest.Replace(match.Value, " ");
                HashSet<Term> set_terms = new HashSet<Term>();
                if (match.Value.Trim('\"').Trim().Length > 0) { contentQueryParser.Parse(match.Value).ExtractTerms(set_terms); }
                foreach (Term term in set_terms)
                {
                    if (!list_phrase.Contains(term.Text())) { list_phrase.Add(term.Text()); }
                }
            }

            List<String> list_words = new List<String>();
            bool b_after_not = false;
            foreach (String str_part in str_rest.Replace("\"", " ").Split(new char[] { ' ', '(', ')' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // NOT, "-" and "!" mark words that must not be found, so they are no search terms.
                bool b_excluded = b_after_not || str_part.StartsWith("-") || str_part.StartsWith("!");
                b_after_not = str_part == "NOT";
                if (b_excluded || str_part == "NOT" || str_part == "AND" || str_part == "OR" || str_part == "&&" || str_part == "||") { continue; }

                String str_word = System.Text.RegularExpressions.Regex.Replace(str_part.TrimStart('+'), "[~^][0-9.]*|[*?]", "");
                if (String.IsNullOrEmpty(str_word)) { continue; }
                if (str_part.EndsWith("*") && !list_prefixes.Contains(str_word)) { list_prefixes.Add(str_word); }
                list_words.Add(str_word);
            }

            if (list_words.Count > 0) { return contentQueryParser.Parse(String.Join(" ", list_words)); }
            return new MatchAllDocsQuery();
        }

        /// <summary>
        /// Rebuilds the query as it would look with one facet value added or removed, for example
        /// for facet links. Returns null if the extra data is missing.
        /// </summary>
        public Query GetQueryWithNewFacet(String str_metaKey, String str_metaValue, bool b_add_facet)
        {
            Query query = null;
            if (m_extraData != null)
            {
                Dictionary<String, List<String>> dict_MetaKey_MetaValues = new Dictionary<String, List<String>>();
                // Side effect: the key is added to the stored extra data, with an empty list, and
                // stays there after this call.
                if (!m_extraData.Dict_MetaKey_MetaValues.ContainsKey(str_metaKey))
                {
                    m_extraData.Dict_MetaKey_MetaValues.Add(str_metaKey, new List<String>());
                }

                // Works on copies of the value list for the changed key, so the stored selection
                // itself is not changed. Other keys share their list with the stored data.
                foreach (KeyValuePair<String, List<String>> keyValuePair in m_extraData.Dict_MetaKey_MetaValues)
                {
                    if (keyValuePair.Key == str_metaKey)
                    {
                        List<String> list_to_add = new List<string>();
                        if (keyValuePair.Value.Count > 0)
                        {
                            foreach (String entry in keyValuePair.Value) { list_to_add.Add(entry); } //Add all existing entries
                        }

                        if (b_add_facet)
                        {
                            // Adding a value that is already selected puts a duplicate in the
                            // list; the facet query then gets two equal SHOULD clauses.
                            list_to_add.Add(str_metaValue); //Add new entry
                            dict_MetaKey_MetaValues.Add(keyValuePair.Key, list_to_add);
                        }
                        else
                        {
                            // Removing a value that is not selected drops the whole key, so that
                            // facet filter disappears.
                            if (list_to_add.Contains(str_metaValue))
                            {
                                list_to_add.Remove(str_metaValue); //Remove existing entry
                                // A key with no values left is omitted, so it does not add a MUST
                                // clause that nothing could match.
                                if (list_to_add.Count > 0) { dict_MetaKey_MetaValues.Add(keyValuePair.Key, list_to_add); }//Do not add complete list when all entries are deleted
                            }
                        }
                    }
                    else
                    {
                        dict_MetaKey_MetaValues.Add(keyValuePair.Key, keyValuePair.Value);
                    }
                }

                if (b_add_facet)
                {
                    // Always true here, because the key was inserted into the stored dictionary
                    // above and so the loop already handled it.
                    if (!dict_MetaKey_MetaValues.ContainsKey(str_metaKey))
                    {
                        List<String> list = new List<string>();
                        list.Add(str_metaValue);
                        dict_MetaKey_MetaValues.Add(str_metaKey, list);
                    }
                }


                //Create new extra query data
                QueryExtraData extraQueryData = new QueryExtraData();
                extraQueryData.Dict_MetaKey_MetaValues = dict_MetaKey_MetaValues;

                query = CreateQuery(extraQueryData);
            }

            return query;
        }

        /// <summary>
        /// Structure: MUST (or MUST_NOT) clauses for each search part, a MUST facet clause, and a
        /// MUST language clause. Returns null when no configuration is set.
        /// </summary>
        private Query CreateQuery(QueryExtraData extraData)
        {
            //Create query
            Query query = null;
            BooleanQueryBuilder builderMainQuery = new BooleanQueryBuilder();
            if (m_config != null)
            {
                if (extraData != null)
                {
                    //Factes and content
                    //###############
                    if (!String.IsNullOrEmpty(mstr_search_for))
                    {
                        //Remove accents from query
                        if (m_analyzer.GetType() == typeof(GermanAnalyzer))
                        {
                            // Overwrites the search text field, so later calls, including
                            // GetSimpleQueryForQueryAnalysisWithoutWildcardEntries, see the
                            // replaced letters, e.g. "Größe" becomes "Grosse".
                            mstr_search_for = mstr_search_for.Replace("Ö", "o");
                            mstr_search_for = mstr_search_for.Replace("Ä", "a");
                            mstr_search_for = mstr_search_for.Replace("Ü", "u");
                            mstr_search_for = mstr_search_for.Replace("ö", "o");
                            mstr_search_for = mstr_search_for.Replace("ä", "a");
                            mstr_search_for = mstr_search_for.Replace("ü", "u");
                            mstr_search_for = mstr_search_for.Replace("ß", "ss");
                        }
                        //Create list with querys. The first element can be a normal query or a NOT query.
                        //The keys explain what to search for, the values are the BooleanClauseOccur settings.
                        List<KeyValuePair<String, BooleanClauseOccur>> list_queries = new List<KeyValuePair<String, BooleanClauseOccur>>();
                        //Handle possible NOT queries
                        if (mstr_search_for.Contains(" NOT ") || mstr_search_for.Contains(" -"))
                        {
                            //New behaviour in LuceneAccessor 3.3: Query with NOT entries (or - entries)
                            //The first part of the search is defined by wanted words (no operator before words) or must queries (+ operator before the word). For these queries we can use normal QueryParser.
                            //The second part of the search are the unwanted entries (they start with the NOT or - words). These are parsed separately and added to the main query as MUST NOT queries.
                            //To make things work we use the QueryParser for parsing the main qeury.
                            //Then we search the result of the queryparser if there are parts that we have to add as MUST NOT queries ("-" character).
                            //The single parts are parsed again later with the QueryParser.

                            //Create the query if any content is given --> we use the contents query parser
                            QueryParser contentQueryParser = new QueryParser(Indexer.INDEX_FIELD_CONTENT, m_analyzer);
                            // Leading wildcards such as "*wort" are rejected by the classic
                            // QueryParser unless this is on.
                            contentQueryParser.SetAllowLeadingWildcard(true);
                            Query queryContentsOriginal = null;
                            // Always non-empty here, because the outer check already ensures it.
                            if (!String.IsNullOrEmpty(mstr_search_for)) { queryContentsOriginal = contentQueryParser.Parse(mstr_search_for); }
                            else { queryContentsOriginal = new MatchAllDocsQuery(); } //No search string given. We offer all results.

                            //get query string
                            var mainQueryParsedString = queryContentsOriginal.ToString();

                            //remove the field name from entry [...]
                            mainQueryParsedString = mainQueryParsedString.Replace(Indexer.INDEX_FIELD_CONTENT + ":", "");

                            //create list with queryparser processed items
                            List<String> list_queryparser_items = CreateListWithQueryParts(mainQueryParsedString);

                            //check for negative queries
                            foreach (String queryPart in list_queryparser_items)
                            {
                                // The parsed string marks prohibited clauses with "-" and required
                                // ones with "+". For "haus -garten" the parts are "haus" and
                                // "-garten", giving MUST haus and MUST_NOT garten.
                                if (queryPart.StartsWith("-"))
                                {
                                    list_queries.Add(new KeyValuePair<string, BooleanClauseOccur>(queryPart.Substring(1), BooleanClauseOccur.MUST_NOT));
                                }
                                else if (queryPart.StartsWith("+"))
                                {
                                    list_queries.Add(new KeyValuePair<string, BooleanClauseOccur>(queryPart.Substring(1), BooleanClauseOccur.MUST));
                                }
                                else
                                {
                                    // Plain words are made MUST too, so "a b -c" requires both a
                                    // and b, unlike the parser's default OR.
                                    list_queries.Add(new KeyValuePair<string, BooleanClauseOccur>(queryPart, BooleanClauseOccur.MUST));
                                }
                            }
                        }
                        //If no NOT entry was found, use the whole search string
                        else
                        {
                            // Without NOT terms, the whole text is one MUST clause and is parsed
                            // again for each field below, keeping its own operators.
                            list_queries.Add(new KeyValuePair<string, BooleanClauseOccur>(mstr_search_for, BooleanClauseOccur.MUST));
                        }


                        //Add defined queries
                        foreach (KeyValuePair<String, BooleanClauseOccur> item in list_queries)
                        {
                            String str_search_for = item.Key;
                            BooleanClauseOccur booleanClauseOccur = item.Value;

                            // Each part is matched in any enabled field; the SHOULD clauses form a
                            // per-field OR whose scores are weighted by the configured boosts.
                            BooleanQueryBuilder builderContent = new BooleanQueryBuilder();

                            //default contents
                            if (m_config.QC_CobriliDefaultMetaValues.UseContentsForSearch)
                            {
                                //create the query if any content is given --> we use the contents query parser
                                QueryParser contentQueryParser = new QueryParser(Indexer.INDEX_FIELD_CONTENT, m_analyzer);
                                contentQueryParser.SetAllowLeadingWildcard(true);
                                // The parse is done again per field because the parser's default
                                // field decides where unqualified terms are searched.
                                Query queryContentsOriginal = contentQueryParser.Parse(str_search_for);

                                //Boost for contents
                                Query queryContents = new BoostQuery(queryContentsOriginal, m_config.QC_CobriliDefaultMetaValues.BoostFactorForContents);
                                builderContent.Add(queryContents, BooleanClauseOccur.SHOULD);
                            }


                            //default title
                            if (m_config.QC_CobriliDefaultMetaValues.UseTitleForSearch)
                            {
                                QueryParser contentQueryParser = new QueryParser(Indexer.INDEX_FIELD_TITLE, m_analyzer);
                                contentQueryParser.SetAllowLeadingWildcard(true);
                                Query queryContentsOriginal = contentQueryParser.Parse(str_search_for);

                                //Boost for title
                                Query queryContents = new BoostQuery(queryContentsOriginal, m_config.QC_CobriliDefaultMetaValues.BoostFactorForTitle);
                                builderContent.Add(queryContents, BooleanClauseOccur.SHOULD);
                            }


                            //default breadcrumb title
                            if (m_config.QC_CobriliDefaultMetaValues.UseBreadCrumbTitleForSearch)
                            {
                                QueryParser contentQueryParser = new QueryParser(Indexer.INDEX_FIELD_BC_TITLE, m_analyzer);
                                contentQueryParser.SetAllowLeadingWildcard(true);
                                Query queryContentsOriginal = contentQueryParser.Parse(str_search_for);

                                //Boost for breadcrumb title
                                Query queryContents = new BoostQuery(queryContentsOriginal, m_config.QC_CobriliDefaultMetaValues.BoostFactorForBreadCrumbTitle);
                                builderContent.Add(queryContents, BooleanClauseOccur.SHOULD);
                            }


                            //meta values for fulltext
                            if (m_config.QC_FulltextMetaValues.AllMetaValues.Count > 0)
                            {
                                BooleanQueryBuilder builderTopics = new BooleanQueryBuilder();
                                foreach (KeyValuePair<String, AcMetaValue> keyValuePair in m_config.QC_FulltextMetaValues.AllMetaValues)
                                {
                                    QueryParser queryParser = new QueryParser(keyValuePair.Value.MetaKey, m_analyzer);
                                    queryParser.SetAllowLeadingWildcard(true);
                                    Query queryOrigin = queryParser.Parse(str_search_for);

                                    //Boost for topic
                                    Query query_boosted = new BoostQuery(queryOrigin, keyValuePair.Value.BoostFactor);
                                    // Added to builderContent, not builderTopics, so metadata
                                    // fields share the OR with contents and title.
                                    builderContent.Add(query_boosted, BooleanClauseOccur.SHOULD);
                                }
                            }

                            // If every field is switched off, this is an empty BooleanQuery that
                            // matches nothing, so a MUST part yields no results.
                            Query entryQuery = builderContent.Build();
                            builderMainQuery.Add(entryQuery, booleanClauseOccur);
                        }
                    }

                    //facets
                    //###############
                    if (m_config.QC_Facets.AllFacets.Count > 0)
                    {
                        // The facet clause is added only if at least one configured key has a
                        // value; otherwise an empty MUST would block all hits.
                        bool b_facet_was_added = false;
                        BooleanQueryBuilder builderFacets = new BooleanQueryBuilder();
                        foreach (KeyValuePair<String, List<String>> keyValuePair in extraData.Dict_MetaKey_MetaValues)
                        {
                            String strMetaKeyOrigin = keyValuePair.Key;
                            // Keys in the extra data that are not configured as facets are
                            // ignored.
                            if (m_config.QC_Facets.AllFacets.ContainsKey(strMetaKeyOrigin))
                            {
                                Facet facet = m_config.QC_Facets.AllFacets[strMetaKeyOrigin];
                                BooleanQueryBuilder builder_for_shoud_queries_of_one_metakey = new BooleanQueryBuilder();
                                foreach (String strMetaValueOrigin in keyValuePair.Value)
                                {
                                    // TermQuery is not analyzed, so the value must match the
                                    // indexed term exactly, including case.
                                    Query queryMetaTerm = new BoostQuery(new TermQuery(new Term(strMetaKeyOrigin, strMetaValueOrigin)), facet.BoostFactor);
                                    builder_for_shoud_queries_of_one_metakey.Add(queryMetaTerm, BooleanClauseOccur.SHOULD);
                                    b_facet_was_added = true;
                                }

                                if (keyValuePair.Value.Count > 0)
                                {
                                    // Values of one key are ORed, and different keys are ANDed:
                                    // colour=red|blue AND size=L.
                                    builderFacets.Add(builder_for_shoud_queries_of_one_metakey.Build(), BooleanClauseOccur.MUST);
                                }
                            }
                        }

                        if (b_facet_was_added)
                        {
                            builderMainQuery.Add(builderFacets.Build(), BooleanClauseOccur.MUST);
                        }

                    }
                }

                //search in all languages
                //#######################
                if (m_config.QC_LanguageSettings.SearchInAllLanguages && !String.IsNullOrEmpty(mstr_otherLanguages))
                {
                    BooleanQueryBuilder builder = new BooleanQueryBuilder();
                    // "-" is replaced with "_" to match the language field form, e.g. "de-CH"
                    // becomes "de_CH".
                    Query queryLanguageMainBoosted = new BoostQuery(new TermQuery(new Term(Indexer.INDEX_FIELD_LANGUAGE, mstr_languageToSearchIn.Replace("-", "_"))), m_config.QC_LanguageSettings.BoostFactorForMainLanguage);
                    builder.Add(queryLanguageMainBoosted, BooleanClauseOccur.SHOULD);
                    // The list is split on ';'. An empty entry, e.g. from a trailing ';', yields a
                    // term with an empty value.
                    foreach (String entry in this.mstr_otherLanguages.Split(';'))
                    {
                        Query queryLanguageOtherBoosted = new BoostQuery(new TermQuery(new Term(Indexer.INDEX_FIELD_LANGUAGE, entry.Replace("-", "_"))), m_config.QC_LanguageSettings.BoostFactorForOtherLanguages);
                        builder.Add(queryLanguageOtherBoosted, BooleanClauseOccur.SHOULD);
                    }
                    builderMainQuery.Add(builder.Build(), BooleanClauseOccur.MUST);
                }
                else
                {
                    // Without all-language search, or with no other languages given, results are
                    // limited to the main language only.
                    builderMainQuery.Add(new TermQuery(new Term(Indexer.INDEX_FIELD_LANGUAGE, mstr_languageToSearchIn.Replace("-", "_"))), BooleanClauseOccur.MUST);
                }

                query = builderMainQuery.Build();
            }
            else
            {
            }

            return query;
        }

        //Create List with Query Parts
        private List<String> CreateListWithQueryParts(String str_parsed_query)
        {
            List<string> list_queryparser_items = new List<string>();
            char[] array_delimiter = { ' ', '(', ')' };

            //A group in brackets, such as "(haus garten)" for "(haus OR garten)", must stay one part, or its OR becomes
            //an AND: its spaces, quotes and brackets are masked here and restored at the end
            System.Text.StringBuilder sb_masked = new System.Text.StringBuilder();
            int iGroupDepth = 0;
            bool bInPhrase = false;
            foreach (char c in str_parsed_query)
            {
                if (c == '\"' && iGroupDepth == 0) { bInPhrase = !bInPhrase; }
                if (c == '(' && !bInPhrase) { iGroupDepth++; }
                sb_masked.Append(iGroupDepth > 0 && "\"() ".IndexOf(c) >= 0 ? (char)(c + 0xE000) : c);
                if (c == ')' && !bInPhrase && iGroupDepth > 0) { iGroupDepth--; }
            }
            str_parsed_query = sb_masked.ToString();

            //Has query phrases?
            if (str_parsed_query.Contains("\""))
            {
                //Get phrases and remove them from searchtext, add them to list with query parser items
                int iIndexOfFirstVariable = str_parsed_query.IndexOf('\"');

                //Split the search text before the first phrase into one-word-tokens
                foreach (String entryBeforeFirstVariable in str_parsed_query.Substring(0, iIndexOfFirstVariable).Split(' ').ToList<String>())
                {
                    String strTrimmedEntryBeforeFirstVariable = entryBeforeFirstVariable.Trim(array_delimiter);
                    if (!String.IsNullOrEmpty(strTrimmedEntryBeforeFirstVariable) && strTrimmedEntryBeforeFirstVariable != "-" && strTrimmedEntryBeforeFirstVariable != "+") { list_queryparser_items.Add(strTrimmedEntryBeforeFirstVariable); }
                }

                while (iIndexOfFirstVariable != -1)
                {
                    // An unmatched quote ends the loop. Text after it, and text after the last
                    // phrase, is then not split into parts.
                    int iIndexOfSecondVariable = str_parsed_query.IndexOf('\"', iIndexOfFirstVariable + 1);
                    if (iIndexOfSecondVariable != -1)
                    {
                        //get the phrase
                        int iPhraseStart = iIndexOfFirstVariable;
                        if (iPhraseStart > 0 && (str_parsed_query[iPhraseStart - 1] == '-' || str_parsed_query[iPhraseStart - 1] == '+')) { iPhraseStart--; }
                        string strPhrase = str_parsed_query.Substring(iPhraseStart, iIndexOfSecondVariable - iPhraseStart + 1);

                        //add phrase to searchlist
                        list_queryparser_items.Add(strPhrase);

                        //Search the next variable
                        iIndexOfFirstVariable = str_parsed_query.IndexOf('\"', iIndexOfSecondVariable + 1);

                        if (iIndexOfFirstVariable == -1)
                        {
                            //No variable found anymore. Use the rest of the search text and split it into words
                            String str_rest = str_parsed_query.Substring(iIndexOfSecondVariable + 1);
                            // Only reached after the final phrase, so trailing words are added
                            // once.
                            foreach (String str_one_entry_in_rest in str_rest.Split(' ').ToList<String>())
                            {
                                String strTrimmedOneEntryInRest = str_one_entry_in_rest.Trim(array_delimiter);
                                if (!String.IsNullOrEmpty(strTrimmedOneEntryInRest) && strTrimmedOneEntryInRest != "-" && strTrimmedOneEntryInRest != "+") { list_queryparser_items.Add(strTrimmedOneEntryInRest); }
                            }
                        }
                        else
                        {
                            //There is another variable. Split the real search text into one-word-tokens and add them to tokens list
                            String strFromLastVariableToNextVariable = str_parsed_query.Substring(iIndexOfSecondVariable + 1, iIndexOfFirstVariable - iIndexOfSecondVariable - 1);
                            foreach (String entryInRealSearchText in strFromLastVariableToNextVariable.Split(' ').ToList<String>())
                            {
                                String strTrimmedEntryInRealSearchText = entryInRealSearchText.Trim(array_delimiter);
                                if (!String.IsNullOrEmpty(strTrimmedEntryInRealSearchText) && strTrimmedEntryInRealSearchText != "-" && strTrimmedEntryInRealSearchText != "+") { list_queryparser_items.Add(strTrimmedEntryInRealSearchText); }
                            }
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            //No query phrases
            else
            {
                foreach (String entryInRealSearchText in str_parsed_query.Split(' ').ToList<String>())
                {
                    String strTrimmedEntryInRealSearchText = entryInRealSearchText.Trim(array_delimiter);
                    if (!String.IsNullOrEmpty(strTrimmedEntryInRealSearchText)) { list_queryparser_items.Add(strTrimmedEntryInRealSearchText); }
                }
            }

            return list_queryparser_items.Select(item => new String(item.Select(c => "\uE022\uE028\uE029\uE020".IndexOf(c) >= 0 ? (char)(c - 0xE000) : c).ToArray())).ToList();
        }

    }
}
