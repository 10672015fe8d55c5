/*
 * Builds a Lucene query from LINQ-style where clauses, facet selections, sort keys and paging
 * recorded on a fluent object, then runs it against a searcher and taxonomy reader taken from a
 * SearcherTaxonomyManager. Builder calls such as Where, OrderBy, Skip and Take only store state in
 * fields, and nothing touches the index until ToList, ToFacets, Count or ToSuggestions runs. Each
 * of those terminal calls either compiles the recorded predicates or uses a raw query passed to
 * the constructor, wraps it in a facet drill-down query where needed, collects every hit, and
 * deserializes only the requested page. TranslateToLuceneQuery maps the library's own query types
 * onto Lucene queries: integer terms become numeric ranges, and date and decimal terms become text
 * terms. Every terminal call acquires a searcher and releases it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using Lucene.Net.Facet;
using Lucene.Net.Facet.Taxonomy;
using Lucene.Net.Index;
using Lucene.Net.Queries;
using Lucene.Net.Search;
using Lucene.Net.Search.Spell;
using Lucene.Net.Search.Suggest;
using Lucene.Net.Search.Suggest.Analyzing;
using Lucene.Net.Store;
using Lucene.Net.Util;
using Lucene.Net.Util.Fst;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Facets;
using ZenvaLix.Search.Lucene.Queries;
using ZenvaLix.Search.NonGeneric;
using ZenvaLix.Search.Queries;
using ZenvaLix.Search.Queries.Ranges;
using FuzzyQuery = ZenvaLix.Search.Queries.FuzzyQuery;
using Operator = ZenvaLix.Search.Queries.Operator;
using TermQuery = ZenvaLix.Search.Queries.TermQuery;
using WildcardQuery = ZenvaLix.Search.Queries.WildcardQuery;
using Query = Lucene.Net.Search.Query;
using Occur = Lucene.Net.Search.Occur;
using NumericRangeQuery = Lucene.Net.Search.NumericRangeQuery;

namespace ZenvaLix.Search.Lucene
{
    /// <summary>
    /// Builder methods change and return this same instance rather than a copy, so every later call
    /// on it sees the settings made by earlier calls.
    /// </summary>
    public class Search<T> : ISearch<T>, IRawSearch<T>
            where T : class
    {
        /// <summary>
        /// Each predicate becomes one clause of the top-level BooleanQuery, in the order it was
        /// added; CompileAllWhereClauses decides its Occur from the compiled operator.
        /// </summary>
        private readonly IList<Expression<Func<T, bool>>> _whereClauses;        
        /// <summary>
        /// Relevance score is the only sort key at first; the first OrderBy or OrderByDescending
        /// removes it, so explicit ordering replaces score ordering instead of following it.
        /// </summary>
        private readonly IList<SortField> _sortFields = new List<SortField> { SortField.FIELD_SCORE };
        /// <summary>
        /// Maps facet names to the chosen values; when it is empty, ToList and Count skip the
        /// drill-down wrapper entirely.
        /// </summary>
        private FacetDictionary _facets;
        /// <summary>
        /// Page size defaults to 64 and the offset to 0; both are applied in memory after the full
        /// hit list has been collected.
        /// </summary>
        private uint _take = 64, _skip;
        private readonly IIndexDefinition _indexDefinition;
        private readonly IDeserializer _deserializer;
        private readonly SearcherTaxonomyManager _manager;
        private readonly ILoggingService _log;
        /// <summary>
        /// When set, this query replaces the compiled where clauses in every terminal call, and
        /// recorded Where predicates are ignored.
        /// </summary>
        private readonly Query _rawQuery;

        private readonly CultureInfo _cultureInfo;

        public Search(IIndexDefinition indexDefinition, IDeserializer deserializer, SearcherTaxonomyManager manager, ILoggingService log, CultureInfo cultureInfo)
        {
            _cultureInfo = cultureInfo;
            _indexDefinition = indexDefinition;
            // Only the deserializer is null-checked; every terminal call uses it for the index
            // location, facet configuration and turning documents back into T.
            _deserializer = deserializer ?? throw new ArgumentNullException(nameof(deserializer));
            _manager = manager;
            _log = log;
            _whereClauses = new List<Expression<Func<T, bool>>>();
            _facets = new FacetDictionary();
        }

        /// <summary>
        /// Terminal calls use the given Lucene query instead of compiling _whereClauses, but facet
        /// drill-down, sorting and paging still apply to it.
        /// </summary>
        public Search(IIndexDefinition indexDefinition, IDeserializer deserializer, SearcherTaxonomyManager manager, Query q, ILoggingService log, CultureInfo cultureInfo) : this(indexDefinition, deserializer, manager, log, cultureInfo)
        {
            _rawQuery = q;
        }

        /// <summary>
        /// Sets how many sorted hits are passed over; when it is at least the total hit count, the
        /// page comes back empty.
        /// </summary>
        public IRawSearch<T> Skip(uint skip)
        {
            _skip = skip;
            return this;
        }

        /// <summary>
        /// Sets the page size; ToSuggestions also uses it as the maximum number of results each
        /// suggester lookup returns.
        /// </summary>
        public IRawSearch<T> Take(uint take)
        {
            _take = take;
            return this;
        }

        /// <summary>
        /// Each document holds its prices in every price group (UnitPrices.NAME), and a range facet names the
        /// field it counts, so the price group changes nothing here.
        /// </summary>
        public IRawSearch<T> PriceGroup(string priceGroup)
        {
            return this;
        }

        /// <summary>
        /// Predicates accumulate, so calling Where twice adds two clauses rather than replacing the
        /// first.
        /// </summary>
        public ISearch<T> Where(Expression<Func<T, bool>> predicate)
        {
            _whereClauses.Add(predicate);
            return this;
        }

        /// <summary>
        /// Resolves the selector through SearchCompiler to an optional prefix and a field name,
        /// then appends an ascending sort key. Example: prefix "P" and a decimal field "Amount"
        /// give the sort field "P.Amount_sort", sorted as a string because FindSortFieldType maps
        /// decimal to STRING.
        /// </summary>
        public IRawSearch<T> OrderBy<TKey>(Expression<Func<T, TKey>> selector)
        {
            var result = new SearchCompiler<T>(_indexDefinition).CompileOrderByExpression(selector);
            var prefix = result.Item1;
            var fieldName = result.Item2;

            if (prefix != null)
            {
                fieldName = prefix + "." + fieldName;
            }
            
            // Decimal values are sorted on a companion field with a _sort suffix, not on the field
            // itself.
            if (selector.ReturnType == typeof(decimal))
            {
                fieldName += "_sort";
            }

            // After the first call the score key is already gone and Remove does nothing, so a
            // second OrderBy adds a secondary key behind the first one.
            _sortFields.Remove(SortField.FIELD_SCORE);
            // FindSortFieldType throws for any type it does not list, such as nullable or short
            // values, so an unsupported selector fails here while the query is being built.
            _sortFields.Add(new SortField(fieldName, FindSortFieldType(selector.ReturnType), false));

            return this;
        }

        /// <summary>
        /// Resolves the field exactly as OrderBy does, but the reverse flag on the SortField is
        /// true, which gives descending order.
        /// </summary>
        public IRawSearch<T> OrderByDescending<TKey>(Expression<Func<T, TKey>> selector)
        {
            var result = new SearchCompiler<T>(_indexDefinition).CompileOrderByExpression(selector);
            var prefix = result.Item1;
            var fieldName = result.Item2;

            if (prefix != null)
            {
                fieldName = prefix + "." + fieldName;
            }

            if (selector.ReturnType == typeof(decimal))
            {
                fieldName += "_sort";
            }

            _sortFields.Remove(SortField.FIELD_SCORE);
            _sortFields.Add(new SortField(fieldName, FindSortFieldType(selector.ReturnType), true));

            return this;
        }

        /// <summary>
        /// Replaces the whole facet selection instead of merging with it, unlike Where with a
        /// predicate.
        /// </summary>
        public IRawSearch<T> Where(FacetDictionary facets)
        {
            _facets = facets;
            return this;
        }

        /// <summary>
        /// True only for a BooleanQuery whose clauses are all MUST_NOT, which includes one with no
        /// clauses, since All is true on an empty list; any other query type yields false.
        /// </summary>
        private bool HasNoPositiveTerms(Query q)
        {
            return (q as BooleanQuery)?.Clauses.All(c => c.Occur == Occur.MUST_NOT) == true;
        }

        /// <summary>
        /// Returns facet counts and, when includeResults is true, the requested page of entities.
        /// The total in the result set is the full hit count even when no documents are loaded.
        /// </summary>
        public FacetResultSet<T> ToFacets(bool includeResults = true)
        {
            SearchCounter.Hit();

            // Acquired before logging starts and released in the finally block inside the measured
            // delegate, so one searcher and taxonomy pair serves the whole call.
            var searcherTaxonomy = _manager.Acquire();
            return _log.Measure(timedLog =>
            {
                try
                {
                    timedLog.Log($"Running ToFacets() query on index at: {_deserializer.Location}");
                    timedLog.Log("- Where clauses: " + string.Join(", ", _whereClauses.Select(c => c.ToString())));

                    var sort = new Sort();
                    // Sort keys are copied in list order, so the first OrderBy call gives the
                    // primary key.
                    sort.SetSort(_sortFields.ToArray());

                    var compiledQuery = _rawQuery ?? CompileQuery();

                    timedLog.Log($"- Native query: {compiledQuery}");

                    // Unlike ToList and Count, the drill-down wrapper is built even when no facets
                    // are selected, because the sideways search takes a DrillDownQuery; with no
                    // selections it adds no constraint to the base query.
                    var drillDownQuery = CompileDrillDownQuery(compiledQuery);

                    timedLog.Log($"- Drill Down query: {drillDownQuery}");

                    // The base query is passed in alongside the drill-down query; the search below
                    // returns both the sorted hits and a Facets object that ExtractFacets reads.
                    var drillRangeSideways = new DrillRangesSideways(compiledQuery, _deserializer, searcherTaxonomy.Searcher, searcherTaxonomy.TaxonomyReader);
                    // Asks for up to int.MaxValue hits, so every match is collected and sorted,
                    // and the page is cut out below in memory.
                    var sideways = drillRangeSideways.Search(
                        drillDownQuery,
                        null,
                        null,
                        int.MaxValue,
                        sort,
                        true,
                        false);

                    timedLog.Log("- Done searching");

                    var hits = sideways.Hits;

                    var facets = ExtractFacets(sideways.Facets);

                    timedLog.Log("- Extracted facets");

                    var docs = new List<T>();
                    if (includeResults)
                    {
                        // Math.Min compares the int total with the uint sum of skip and take.
                        // Example: 10 hits, skip 8 and take 64 give takeUntil 10, so i runs over 8
                        // and 9 and two entities are returned; with skip 12 the loop never runs.
                        var takeUntil = Math.Min(hits.TotalHits, _skip + _take);

                        for (var i = _skip; i < takeUntil; ++i)
                        {
                            // All hits were requested, so ScoreDocs holds every match and index i
                            // always stays below its length.
                            var scoreDoc = hits.ScoreDocs[(int)i];

                            var doc = searcherTaxonomy.Searcher.Doc(scoreDoc.Doc);
                            var entity = _deserializer.Deserialize<T>(doc);
                            docs.Add(entity);
                        }
                        timedLog.Log($"= Hits: {docs.Count} of {hits.TotalHits} total.");
                    }

                    // Facets are returned even when includeResults is false, together with the
                    // full hit count cast to uint.
                    return new FacetResultSet<T>(docs, (uint)hits.TotalHits, facets);
                }
                finally
                {
                    _manager.Release(searcherTaxonomy);
                }
            });
        }

        /// <summary>
        /// Converts Lucene facet results into the library's Facet objects, one per dimension,
        /// sorted by dimension name.
        /// </summary>
        private List<Facet> ExtractFacets(global::Lucene.Net.Facet.Facets facets)
        {
            var destFacets = new List<Facet>();
            // Passing int.MaxValue asks each dimension for all of its child labels; null entries
            // are dropped before sorting.
            foreach (var f in facets.GetAllDims(int.MaxValue).Where(x => x != null).OrderBy(x => x.Dim))
            {
                var facet = new Facet
                {
                    Name = f.Dim,
                    TotalCount = (uint)f.Value,
                    DisplayName = _indexDefinition.GetFieldDefinition(f.Dim).GetDisplayName(_cultureInfo.Name)
                };

                // Each label keeps its count converted to uint, in the order Lucene returned the
                // labels.
                facet.FacetValues = f.LabelValues
                    .Select(x => new FacetValue
                    {
                        Value = x.Label,
                        Count = Convert.ToUInt32(x.Value)
                    })
                    .ToList();
                destFacets.Add(facet);
            }
            return destFacets;
        }

        /// <summary>
        /// Wraps the base query in a DrillDownQuery and adds constraints for each selected facet.
        /// In a Lucene DrillDownQuery, values added under the same dimension are OR'd, and
        /// different dimensions are AND'd with each other and with the base query.
        /// </summary>
        private DrillDownQuery CompileDrillDownQuery(Query baseQuery)
        {
            // Facet definitions keyed by facet name; a selected key that is not among them stops
            // compilation with NotSupportedException.
            var definitions = _deserializer.GetFacets();

            var drillDownQuery = new DrillDownQuery(_deserializer.FacetsConfig, baseQuery);
            foreach (var facet in _facets)
            {
                IFacetDefinition facetDefinition;
                if (definitions.TryGetValue(facet.Key, out facetDefinition))
                {
                    // A range facet becomes one nested query made of numeric ranges; any other
                    // facet is matched by its exact label.
                    if (facetDefinition.IsRangeFacet())
                    {
                        Query facetQuery = CompileFacetQuery(facet.Key, facet.Value, facetDefinition);
                        drillDownQuery.Add(facet.Key, facetQuery);
                    }
                    else
                    {
                        // Each value is added separately under the same dimension, so several
                        // values for one facet widen the match rather than narrow it.
                        facet.Value.ForEach(facetValue =>
                        {
                            var realValue = facetValue.ToString();
                            // Only the first value of the facet decides whether the values are
                            // dates. DateTime values become the same millisecond DateTools text
                            // used for date terms elsewhere in this class, a 17-digit
                            // yyyyMMddHHmmssfff string.
                            if (facet.Value.First().GetType() == typeof(DateTime))
                            {
                                realValue = DateTools.DateToString((DateTime)(object)facetValue, DateResolution.MILLISECOND);
                            }
                            drillDownQuery.Add(facet.Key, new[] { realValue });
                        });
                    }
                }
                else
                {
                    throw new NotSupportedException("The facet: " + facet.Key + " is not known. Did you set it up in the IndexDefinition?");
                }
            }

            return drillDownQuery;
        }

        /// <summary>
        /// Builds a BooleanQuery with one SHOULD clause for each value whose label parses as a
        /// range, so a document inside any chosen bucket matches. The true argument disables coord
        /// scoring. Labels that do not parse are skipped, and if none parse the query has no
        /// clauses.
        /// </summary>
        private Query CompileFacetQuery(string facetKey, IEnumerable<object> facetValues, IFacetDefinition value)
        {
            var booleanQuery = new BooleanQuery(true);
            ZenvaLix.Search.Facets.Range range = default;
            
            foreach(var facetValue in facetValues)
            {
                if (ZenvaLix.Search.Facets.Range.TryParseLabel(facetValue.ToString(), out range))
                {
                    // The parsed bounds are wrapped as constant expressions and handed to the
                    // library's NumericRangeQuery helper, together with the field type from the
                    // facet definition.
                    var query = new Queries.NumericRangeQuery()
                    {
                        MinValue = Expression.Constant(range.From),
                        MaxValue = Expression.Constant(range.To),
                    }.GetNumericRangeQuery(facetKey, value.Field.Type);
                    booleanQuery.Add(query, Occur.SHOULD);
                }
            }

            return booleanQuery;
        }

        /// <summary>
        /// Returns completion strings for value from one index field. The prebuilt analyzing infix
        /// suggester is tried first; only when it finds nothing is a temporary suggester built in
        /// memory from the field's terms. Fuzzy matches are appended when requested, and duplicates
        /// are removed before returning.
        /// </summary>
        public SuggestionResultSet<T> ToSuggestions(string field, string value, bool fuzzySuggestions = false)
        {
            return _log.Measure(timedLog =>
            {
                var utility = _deserializer.GetAnalyzerUtility();
                var searcherTaxonomy = _manager.Acquire();
                try
                {
                    var suggestions = new List<string>();

                    IList<Lookup.LookupResult> results;
                    // Enumerates the indexed terms of field; it feeds both the fallback infix
                    // suggester and the fuzzy suggester.
                    var documentDictionary = new LuceneDictionary(searcherTaxonomy.Searcher.IndexReader, field);
                    using (var analyzingSuggester = utility.GetAnalyzingInfixSuggester())
                    {
                        // allTermsRequired means every word in value must be matched; highlighting
                        // is off, so Key holds the plain suggestion text. _take caps the number of
                        // results.
                        results = analyzingSuggester.DoLookup(value, (int)_take, allTermsRequired: true, doHighlight: false);
                        timedLog.Log(string.Format("Found {0} suggestions in the SuggestionsDirectory", results.Count));
                    }
                    if (!results.Any())
                    {
                        using (
                            var analyzingSuggester = utility.GetAnalyzingInfixSuggester(new RAMDirectory())
                        )
                        {
                            analyzingSuggester.Build(documentDictionary);
                            results = analyzingSuggester.DoLookup(value, (int)_take, allTermsRequired: true, doHighlight: false);
                            timedLog.Log(string.Format("Found {0} suggestions in the main index", results.Count));
                        }
                    }

                    suggestions.AddRange(results.Select(x => x.Key));

                    if (fuzzySuggestions)
                    {
                        // The fuzzy suggester is rebuilt from the whole field dictionary on every
                        // call that sets fuzzySuggestions.
                        var fuzzySuggester = utility.GetFuzzySuggester();
                        fuzzySuggester.Build(documentDictionary);
                        results = fuzzySuggester.DoLookup(value, false, (int)_take);
                        timedLog.Log(string.Format("Found {0} fuzzy suggestions", results.Count));
                        suggestions.AddRange(results.Select(x => x.Key));
                    }

                    // At most two lookups of _take results each contribute, so up to twice _take
                    // suggestions remain after Distinct removes keys that both lookups returned.
                    return new SuggestionResultSet<T>(suggestions.Distinct());
                }
                finally
                {
                    _manager.Release(searcherTaxonomy);
                }
            });
        }

        /// <summary>
        /// Runs the query, narrowed by any selected facets, and returns the requested page of
        /// entities with the total hit count.
        /// </summary>
        public ResultSet<T> ToList()
        {
            SearchCounter.Hit();

            // Each stopwatch is started and stopped around every loop step, so it adds up time
            // over the whole page, keeping index reads apart from deserialization.
            var retrieveDocs = new Stopwatch();
            var unwrapDocs = new Stopwatch();

            var searcherTaxonomy = _manager.Acquire();
            return _log.Measure(timedLog =>
            {

                try
                {
                    var sort = new Sort();
                    timedLog.Log($"Running ToList() query on index at: {_deserializer.Location}");
                    timedLog.Log("- Where clauses: " + string.Join(", ", _whereClauses.Select(c => c.ToString())));
                    sort.SetSort(_sortFields.ToArray());

                    var compiledQuery = _rawQuery ?? CompileQuery();

                    timedLog.Log($"- Native query: {compiledQuery}");

                    // Facets narrow the hits here through a plain drill-down query; no facet
                    // counts are computed, unlike ToFacets.
                    if (_facets.Any())
                    {
                        compiledQuery = CompileDrillDownQuery(compiledQuery);
                        timedLog.Log($"- Native query with facets: {compiledQuery}");
                    }


                    var docs = new List<T>();

                    // n is int.MaxValue, so every match is collected and sorted; doDocScores keeps
                    // scores filled even when sorting by a field.
                    var hits = searcherTaxonomy.Searcher.Search(compiledQuery, filter: null, n: int.MaxValue, sort: sort, doDocScores: true, doMaxScore: false);

                    timedLog.Log("- Done searching");

                    // Same paging rule as ToFacets: the loop covers indexes from _skip up to the
                    // smaller of the total and _skip plus _take.
                    var takeUntil = Math.Min(hits.TotalHits, _skip + _take);

                    for (var i = _skip; i < takeUntil; ++i)
                    {
                        retrieveDocs.Start();
                        var scoreDoc = hits.ScoreDocs[(int)i];
                        var doc = searcherTaxonomy.Searcher.Doc(scoreDoc.Doc);
                        retrieveDocs.Stop();

                        unwrapDocs.Start();
                        var entity = _deserializer.Deserialize<T>(doc);
                        unwrapDocs.Stop();
                        docs.Add(entity);
                    }


                    timedLog.Log($"= Hits: {docs.Count} of {hits.TotalHits} total.");
                    timedLog.Log($"= Spent {retrieveDocs.ElapsedMilliseconds:G} msecs retrieving docs");
                    timedLog.Log($"= Spent {unwrapDocs.ElapsedMilliseconds:G} msecs unwrapping docs");
                    return new ResultSet<T>(docs, (uint)hits.TotalHits);
                }
                finally
                {
                    _manager.Release(searcherTaxonomy);
                }

            });
        }

        /// <summary>
        /// Returns the number of matches for the compiled query with any facet drill-down applied;
        /// no sort is set and no documents are loaded.
        /// </summary>
        public int Count()
        {
            SearchCounter.Hit();

            var searcherTaxonomy = _manager.Acquire();
            return _log.Measure(timedLog =>
            {
                try
                {
                    timedLog.Log($"Running Count() query on index at: {_deserializer.Location}");
                    timedLog.Log("- Where clauses: " + string.Join(", ", _whereClauses.Select(c => c.ToString())));

                    var compiledQuery = _rawQuery ?? CompileQuery();
                    if (_facets.Any())
                    {
                        compiledQuery = CompileDrillDownQuery(compiledQuery);
                    }

                    timedLog.Log($"- Native query: {compiledQuery}");

                    var hits = searcherTaxonomy.Searcher.Search(compiledQuery, n: int.MaxValue);

                    timedLog.Log($"= Hits: {hits.TotalHits} total.");

                    return hits.TotalHits;
                }
                finally
                {
                    _manager.Release(searcherTaxonomy);
                }

            });
        }

        /// <summary>
        /// Take(1) sets this instance's page size before running, so it stays 1 for later calls on
        /// the same object, while _skip still applies. Enumerable.First throws when the page is
        /// empty.
        /// </summary>
        public T First()
        {
            return Take(1).ToList().First();
        }

        /// <summary>
        /// Returns null for an empty page instead of throwing; Take(1) changes the page size as it
        /// does in First.
        /// </summary>
        public T FirstOrDefault()
        {
            return Take(1).ToList().FirstOrDefault();
        }

        /// <summary>
        /// Fetches two entities so that Enumerable.Single can throw when a second match exists,
        /// which fetching only one would hide; an empty page also throws.
        /// </summary>
        public T Single()
        {
            return Take(2).ToList().Single();
        }

        public T SingleOrDefault()
        {
            // Returns null for an empty page, but still throws when two entities come back.
            return Take(2).ToList().SingleOrDefault();
        }

        /// <summary>
        /// Adds a MatchAllDocsQuery MUST clause when no clause is positive, because a Lucene
        /// BooleanQuery made only of MUST_NOT clauses matches nothing. With no Where calls at all,
        /// the query is therefore just match-all.
        /// </summary>
        protected virtual BooleanQuery CompileQuery()
        {
            BooleanQuery bq = CompileAllWhereClauses();

            if (HasNoPositiveTerms(bq))
                bq.Add(new MatchAllDocsQuery(), Occur.MUST);

            return bq;
        }

        /// <summary>
        /// Compiles each predicate with one shared SearchCompiler and adds the translated query to
        /// a single flat BooleanQuery.
        /// </summary>
        protected virtual BooleanQuery CompileAllWhereClauses()
        {
            var compiler = new SearchCompiler<T>(_indexDefinition);
            var bq = new BooleanQuery();
            foreach (var expression in _whereClauses)
            {
                var result = compiler.CompileExpression(expression);
                var q = result.Item1;
                var op = result.Item2;
                // A null query means the compiler could not handle the predicate; the whole
                // compilation stops instead of dropping that clause.
                if (q == null)
                    throw new NotSupportedException("The where clause contains an unsupported syntax.");

                // Not and AndNot become MUST_NOT, Or becomes SHOULD, and every other operator
                // becomes MUST. In Lucene, SHOULD clauses next to any MUST clause only affect
                // scoring, so an Or predicate widens the match only when no predicate compiles to
                // MUST.
                var occurOfQuery = op == Operator.Not || op == Operator.AndNot ? Occur.MUST_NOT : op == Operator.Or ? Occur.SHOULD : Occur.MUST;
                bq.Add(TranslateToLuceneQuery(q), occurOfQuery);
            }

            return bq;
        }

        /// <summary>
        /// Maps each library query type onto a Lucene query, recursing through composite clauses
        /// and exists queries, and copies the boost onto the result. Unknown types throw
        /// NotSupportedException naming the type and field.
        /// </summary>
        protected virtual Query TranslateToLuceneQuery(ZenvaLix.Search.Queries.Query q)
        {

            switch (q)
            {
                case AllDocsQuery a:
                    return new MatchAllDocsQuery();

                case CompositeQuery cq:
                    // Nested clauses go through TranslateClauses, which calls back into this
                    // method for each child query.
                    return new BooleanQuery
                    {
                        Boost = cq.Boost
                    }.Tap(luceneBq => luceneBq.Clauses.AddRange(TranslateClauses(cq.Clauses)));

                case BoolTermQuery btq:
                    return new BoolQuery(btq.FieldName, btq.Value)
                    {
                        Boost = btq.Boost
                    };

                // Date and decimal ranges are compared as text terms; see CreateDateTimeRangeQuery
                // and CreateDecimalRangeQuery.
                case ZenvaLix.Search.Queries.Ranges.DateTimeRange dateTimeRange:
                    return CreateDateTimeRangeQuery(dateTimeRange);

                case ZenvaLix.Search.Queries.Ranges.DecimalRange decimalRange:
                    return CreateDecimalRangeQuery(decimalRange);

                case ZenvaLix.Search.Queries.Ranges.DoubleRange doubleRange:
                    return NumericRangeQuery.NewDoubleRange(
                            doubleRange.FieldName,
                            doubleRange.From,
                            doubleRange.To,
                            doubleRange.IncludeFrom,
                            doubleRange.IncludeTo)
                        .Tap(dest =>
                        {
                            dest.Boost = doubleRange.Boost;
                        });

                case ZenvaLix.Search.Queries.Ranges.Int16Range int16Range:
                    // Short bounds are widened to int and searched with a 32-bit numeric range; a
                    // null bound stays open.
                    return NumericRangeQuery.NewInt32Range(
                            int16Range.FieldName,
                            int16Range.From.HasValue ? (int?)int16Range.From : null,
                            int16Range.To.HasValue ? (int?)int16Range.To : null,
                            int16Range.IncludeFrom,
                            int16Range.IncludeTo)
                        .Tap(dest =>
                        {
                            dest.Boost = int16Range.Boost;
                        });

                case ZenvaLix.Search.Queries.Ranges.Int32Range int32Range:
                    return NumericRangeQuery.NewInt32Range(
                            int32Range.FieldName,
                            int32Range.From,
                            int32Range.To,
                            int32Range.IncludeFrom,
                            int32Range.IncludeTo)
                        .Tap(dest =>
                        {
                            dest.Boost = int32Range.Boost;
                        });

                case ZenvaLix.Search.Queries.Ranges.Int64Range int64Range:
                    return NumericRangeQuery.NewInt64Range(
                            int64Range.FieldName,
                            int64Range.From,
                            int64Range.To,
                            int64Range.IncludeFrom,
                            int64Range.IncludeTo)
                        .Tap(dest =>
                        {
                            dest.Boost = int64Range.Boost;
                        });

                case ZenvaLix.Search.Queries.Ranges.SingleRange singleRange:
                    return NumericRangeQuery.NewSingleRange(
                            singleRange.FieldName,
                            singleRange.From,
                            singleRange.To,
                            singleRange.IncludeFrom,
                            singleRange.IncludeTo)
                        .Tap(dest =>
                        {
                            dest.Boost = singleRange.Boost;
                        });

                case ZenvaLix.Search.Queries.Ranges.StringRange stringRange:
                    // Both bounds are turned into UTF-8 BytesRef values, so the range compares raw
                    // term bytes.
                    return new TermRangeQuery(stringRange.FieldName,
                            new BytesRef(stringRange.From),
                            new BytesRef(stringRange.To),
                            stringRange.IncludeFrom,
                            stringRange.IncludeTo)
                        {
                            Boost = stringRange.Boost
                        };

                case FullTextQuery fullTextQuery:
                    // Parsing of the text is left to the deserializer, which receives the field,
                    // the term's string form and the slop.
                    return _deserializer.CreateFullTextQuery(
                        fullTextQuery.FieldName,
                        fullTextQuery.Term.ToString(),
                        fullTextQuery.Slop)
                        .Tap(dest =>
                        {
                            dest.Boost = fullTextQuery.Boost;
                        });

                case FuzzyQuery fuzzyQuery:
                    // MaxEdits is the edit distance Lucene's FuzzyQuery allows; Lucene rejects
                    // values above 2.
                    return new global::Lucene.Net.Search.FuzzyQuery(
                        new Term(fuzzyQuery.FieldName, fuzzyQuery.Term.ToString()),
                        fuzzyQuery.MaxEdits)
                    {
                        Boost = fuzzyQuery.Boost
                    };

                case ZenvaLix.Search.Queries.WildcardQuery wildcardQuery:

                    return new global::Lucene.Net.Search.WildcardQuery(
                        new Term(wildcardQuery.FieldName, wildcardQuery.Term.ToString()))
                    {
                        Boost = wildcardQuery.Boost
                    };

                case ExistsQuery ex:
                    // The exists query is rewritten into a composite of range or wildcard queries
                    // and then translated like any other query.
                    return TranslateToLuceneQuery(TransformExistsQuery(ex));

                case TermQuery tq:

                    // Term types are checked in order: DateTime and decimal become text terms, int
                    // and short become exact numeric ranges, long becomes a 64-bit range, and
                    // anything else is matched by its ToString text.
                    if (tq.Term is DateTime d)
                    {
                        return new global::Lucene.Net.Search.TermQuery(new Term(tq.FieldName, DateTools.DateToString(d, DateResolution.MILLISECOND)))
                        {
                            Boost = tq.Boost
                        };
                    }
                    if (tq is TermQuery term && term.Term is decimal pound)
                    {
                        return new global::Lucene.Net.Search.TermQuery(new Term(term.FieldName, pound.FormatDecimal()))
                        {
                            Boost = term.Boost
                        };
                    }
                    // Example: an int term 5 gives NewInt32Range(field, 5, 5, true, true), an
                    // inclusive range with equal bounds that matches exactly 5 on a numerically
                    // indexed field.
                    if (tq.Term is int || tq.Term is short)
                    {
                        return NumericRangeQuery.NewInt32Range(tq.FieldName, Convert.ToInt32(tq.Term), Convert.ToInt32(tq.Term), true, true)
                            .Tap(dest =>
                            {
                                dest.Boost = tq.Boost;
                            });
                    }
                    if (tq.Term is long)
                    {
                        return NumericRangeQuery.NewInt64Range(tq.FieldName, (long)tq.Term, (long)tq.Term, true, true)
                            .Tap(dest =>
                            {
                                dest.Boost = tq.Boost;
                            });
                    }

                    // Any remaining term type, including float, double and bool values, is matched
                    // as its ToString text.
                    return new global::Lucene.Net.Search.TermQuery(new Term(tq.FieldName, tq.Term.ToString()))
                    {
                        Boost = tq.Boost
                    };

                default:
                    throw new NotSupportedException(string.Format("Unsupported {0} expression for field {1}.", q.GetType(), q.FieldName));
            }
        }

        /// <summary>
        /// Builds a query for documents that have a value in the field when ShouldExist is true, or
        /// lack one when it is false. Numeric and date fields use a range with both bounds open,
        /// other fields a wildcard query.
        /// </summary>
        protected virtual ZenvaLix.Search.Queries.Query TransformExistsQuery(ExistsQuery source)
        {
            var occ = source.ShouldExist ? ZenvaLix.Search.Queries.Occur.Must : ZenvaLix.Search.Queries.Occur.MustNot;
            var composite = new CompositeQuery();

            // A negative exists query needs a positive clause to subtract from, since a Lucene
            // BooleanQuery holding only a MUST_NOT clause matches nothing.
            if (occ == ZenvaLix.Search.Queries.Occur.MustNot)
            {
                composite.Add(new AllDocsQuery(), ZenvaLix.Search.Queries.Occur.Must);
            }

            var definition = _indexDefinition.GetFieldDefinition(source.FieldName);

            if (definition.Type.IsNumericOrDateTime())
            {
                ZenvaLix.Search.Queries.Query typedQuery;
                switch (definition.Type)
                {
                    // Short fields use Int32Range, matching how short ranges and terms are
                    // translated above.
                    case var type when type == typeof(short) || type == typeof(short?):
                        typedQuery = new Int32Range(source.FieldName, null, null, true, true);
                        break;
                    case var type when type == typeof(int) || type == typeof(int?):
                        typedQuery = new Int32Range(source.FieldName, null, null, true, true);
                        break;
                    case var type when type == typeof(long) || type == typeof(long?):
                        typedQuery = new Int64Range(source.FieldName, null, null, true, true);
                        break;
                    case var type when type == typeof(float) || type == typeof(float?):
                        typedQuery = new SingleRange(source.FieldName, null, null, true, true);
                        break;
                    case var type when type == typeof(double) || type == typeof(double?):
                        typedQuery = new DoubleRange(source.FieldName, null, null, true, true);
                        break;
                    case var type when type == typeof(decimal) || type == typeof(decimal?):
                        // Open decimal and DateTime ranges are later handled by
                        // CreateDecimalRangeQuery and CreateDateTimeRangeQuery, which fill the
                        // missing bounds with the type's extreme values.
                        typedQuery = new DecimalRange(source.FieldName ?? "", null, null, true, true);
                        break;
                    case var type when type == typeof(DateTime) || type == typeof(DateTime?):
                        typedQuery = new DateTimeRange(source.FieldName, null, null, true, true);
                        break;
                    default:
                        // Any field type not matched above throws, naming the type.
                        throw new NotSupportedException($"The type {definition.Type} is not supported for range matching");
                }

                composite.Add(typedQuery, occ);
            }
            else
            {
                var wildcardQuery = new WildcardQuery(source.FieldName, WildcardQuery.WILDCARD_STRING);
                composite.Add(wildcardQuery, occ);
            }

            return composite;
        }

        /// <summary>
        /// Decimals are searched as text: both bounds are formatted with FormatDecimal and compared
        /// as a term range, so the result follows numeric order only if FormatDecimal's strings
        /// sort that way. A missing bound becomes decimal.MinValue or decimal.MaxValue.
        /// </summary>
        protected virtual TermRangeQuery CreateDecimalRangeQuery(DecimalRange source)
        {
            var minValue = source.From ?? decimal.MinValue;
            var maxValue = source.To ?? decimal.MaxValue;

            return TermRangeQuery.NewStringRange(source.FieldName, minValue.FormatDecimal(),
                maxValue.FormatDecimal(), source.IncludeFrom, source.IncludeTo);
        }


        /// <summary>
        /// Dates become DateTools millisecond strings, whose fixed-width yyyyMMddHHmmssfff layout
        /// sorts in time order, so a term range works on them. A missing From becomes the string
        /// for DateTime.MinValue and a missing To the string for DateTime.MaxValue.
        /// </summary>
        protected virtual TermRangeQuery CreateDateTimeRangeQuery(DateTimeRange source)
        {
            var minValue = source.From ?? DateTime.MinValue;
            var maxValue = source.To ?? DateTime.MaxValue;

            return TermRangeQuery.NewStringRange(source.FieldName, DateTools.DateToString(minValue, DateResolution.MILLISECOND),
                DateTools.DateToString(maxValue, DateResolution.MILLISECOND), source.IncludeFrom, source.IncludeTo);
        }

        /// <summary>
        /// The Select is lazy: TranslateToLuceneQuery runs for each clause only when AddRange
        /// enumerates the result.
        /// </summary>
        protected virtual IEnumerable<BooleanClause> TranslateClauses(IList<Clause> bqClauses)
        {
            return bqClauses.Select(TranslateClause);
        }

        protected virtual BooleanClause TranslateClause(Clause arg)
        {
            return new BooleanClause(TranslateToLuceneQuery(arg.Query), TranslateOccur(arg.Occur));
        }

        /// <summary>
        /// Maps the library's Occur onto Lucene's one to one; an undefined enum value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        protected virtual Occur TranslateOccur(ZenvaLix.Search.Queries.Occur occur)
        {
            switch (occur)
            {
                case ZenvaLix.Search.Queries.Occur.Must:
                    return Occur.MUST;
                case ZenvaLix.Search.Queries.Occur.MustNot:
                    return Occur.MUST_NOT;
                case ZenvaLix.Search.Queries.Occur.Should:
                    return Occur.SHOULD;
                default:
                    throw new ArgumentOutOfRangeException(String.Format("Unknown value '{0}' for enum Occur.", occur));
            }
        }

        /// <summary>
        /// Only exact non-nullable types are listed. Decimal sorts as STRING because OrderBy points
        /// it at the text _sort field. Anything else, including short, bool, DateTime and nullable
        /// types, throws NotSupportedException.
        /// </summary>
        protected virtual SortFieldType FindSortFieldType(Type m)
        {
            switch (m)
            {
                case Type _ when m == typeof(string):
                    return SortFieldType.STRING;
                case Type _ when m == typeof(int):
                    return SortFieldType.INT32;
                case Type _ when m == typeof(long):
                    return SortFieldType.INT64;
                case Type _ when m == typeof(float):
                    return SortFieldType.SINGLE;
                case Type _ when m == typeof(double):
                    return SortFieldType.DOUBLE;
                case Type _ when m == typeof(decimal):
                    return SortFieldType.STRING;
                default:
                    throw new NotSupportedException("This type is not supported for sorting");

            }
        }
    }
}
