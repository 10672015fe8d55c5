/*
 * Builds and runs Lucene searches for a document type from a fluent chain. Skip, Take, PriceGroup,
 * Where and OrderBy only store paging, price-group, predicate, facet and sort state on this same
 * instance; nothing runs until ToList, ToFacets, Count, ToSuggestions or a First/Single helper is
 * called. At that point the stored predicates become a BooleanQuery, unless a raw query was given
 * to the constructor, and selected facets are layered on as a drill-down query. A searcher and
 * taxonomy pair is acquired from the manager and released in a finally block. Predicate pieces are
 * turned into Lucene queries by pairing a field-side partial query with a value-side one in Merge.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using ZenvaLix.Extensions;
using Lucene.Net.Analysis;
using Lucene.Net.Facet;
using Lucene.Net.Facet.Taxonomy;
using Lucene.Net.Index;
using Lucene.Net.Search;
using Lucene.Net.Search.Spell;
using Lucene.Net.Search.Suggest;
using Lucene.Net.Search.Suggest.Analyzing;
using Lucene.Net.Store;
using Lucene.Net.Util;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Facets;
using ZenvaLix.Search.Lucene.Extensions;
using ZenvaLix.Search.Lucene.Queries;
using Range = ZenvaLix.Search.Facets.Range;


namespace ZenvaLix.Search.Lucene
{
    public partial class LuceneSearch<T> : ISearch<T>, IRawSearch<T>
    {
        /// <summary>
        /// Predicates added by Where(expression). CompileAllWhereClauses turns each one, in
        /// insertion order, into its own clause of the top-level BooleanQuery.
        /// </summary>
        private readonly IList<Expression<Func<T, bool>>> _whereClauses;
        /// <summary>
        /// Starts with relevance score as the only sort key. The first OrderBy or OrderByDescending
        /// removes it, so explicit fields replace score ordering, and later calls append secondary
        /// keys.
        /// </summary>
        private readonly IList<global::Lucene.Net.Search.SortField> _sortFields = new List<global::Lucene.Net.Search.SortField>() { global::Lucene.Net.Search.SortField.FIELD_SCORE };
        /// <summary>
        /// Selected facet values keyed by facet name. Where(FacetDictionary) replaces this whole
        /// dictionary rather than merging into it.
        /// </summary>
        private FacetDictionary _facets;
        private readonly ILuceneIndexReader _indexReader;
        private readonly SearcherTaxonomyManager _manager;
        private readonly ILoggingService _log;
        /// <summary>
        /// _skip and _take select the window of sorted hits that is turned into documents. For
        /// example, skip 20 and take 10 yield hits 20 to 29.
        /// </summary>
        private uint _skip;
        private uint _take = 100;
        /// <summary>
        /// When set, this query is used instead of compiling _whereClauses, so predicates added by
        /// Where(expression) only show up in the log.
        /// </summary>
        private readonly Query _rawQuery;
        /// <summary>
        /// Price field name, used both to find the highest price and as the field behind the price
        /// range facet. While it is null, no price ranges are computed.
        /// </summary>
        private string _priceGroup;
        public LuceneSearch(ILuceneIndexReader indexReader, SearcherTaxonomyManager manager, ILoggingService log)
        {
            // Only the index reader is checked here; manager and log are stored as given.
            _indexReader = indexReader ?? throw new ArgumentNullException("indexReader");
            _manager = manager;
            _log = log;
            _whereClauses = new List<Expression<Func<T, bool>>>();
            _facets = new FacetDictionary();
        }

        public LuceneSearch(ILuceneIndexReader indexReader, SearcherTaxonomyManager manager, Query q, ILoggingService log) : this(indexReader, manager, log)
        {
            // Paging, sorting, facets and price group still apply on top of this query.
            _rawQuery = q;
        }

        public IRawSearch<T> Skip(uint skip)
        {
            // Mutates this instance and returns it, so a later Skip call overwrites the earlier
            // one.
            _skip = skip;
            return this;
        }

        public IRawSearch<T> Take(uint take)
        {
            // Also overwritten by First, FirstOrDefault, Single and SingleOrDefault, which then
            // stays in effect for later calls on this instance.
            _take = take;
            return this;
        }

        public IRawSearch<T> PriceGroup(string priceGroup)
        {
            _priceGroup = priceGroup;
            return this;
        }

        public ISearch<T> Where(Expression<Func<T, bool>> predicate)
        {
            // Appends rather than replaces. How the clause combines with the others is decided
            // from its compiled operator in CompileAllWhereClauses.
            _whereClauses.Add(predicate);
            return this;
        }

        public IRawSearch<T> OrderBy<TKey>(Expression<Func<T, TKey>> selector)
        {
            string fieldName = CompileOrderBy(selector);
            // Decimal properties are sorted through a companion field with a "_sort" suffix, which
            // FindSortFieldType sorts as a string. For example, Price sorts on "Price_sort".
            if (selector.ReturnType == typeof(decimal))
            {
                fieldName = fieldName + "_sort";
            }
            // Only the first OrderBy call finds the score entry; after that this removal does
            // nothing.
            _sortFields.Remove(global::Lucene.Net.Search.SortField.FIELD_SCORE);
            // The false reverse flag gives ascending order.
            _sortFields.Add(new global::Lucene.Net.Search.SortField(fieldName, FindSortFieldType(selector.ReturnType), false));
            return this;
        }

        public IRawSearch<T> OrderByDescending<TKey>(Expression<Func<T, TKey>> selector)
        {
            string fieldName = CompileOrderBy(selector);
            if (selector.ReturnType == typeof(decimal))
            {
                fieldName = fieldName + "_sort";
            }
            _sortFields.Remove(global::Lucene.Net.Search.SortField.FIELD_SCORE);
            // The true reverse flag gives descending order; the rest matches OrderBy.
            _sortFields.Add(new global::Lucene.Net.Search.SortField(fieldName, FindSortFieldType(selector.ReturnType), true));
            return this;
        }

        public IRawSearch<T> Where(FacetDictionary facets)
        {
            _facets = facets;
            return this;
        }

        private bool HasNoPositiveTerms(Query q)
        {
            // Enumerable.All is true for an empty clause list. A query built from no where clauses
            // therefore counts as having no positive terms, and CompileQuery gives it a match-all
            // clause.
            return q is BooleanQuery && ((BooleanQuery)q).Clauses.All(c => c.Occur == Occur.MUST_NOT);
        }

        /// <summary>
        /// Runs the query once through the drill-sideways helper, which yields both the hits and
        /// the facet counts. Matching documents are materialized only when includeResults is true;
        /// the total and the facets are returned either way.
        /// </summary>
        public FacetResultSet<T> ToFacets(bool includeResults = true)
        {
            SearchCounter.Hit();
            // The pair acquired here is released in the finally block inside the measured lambda,
            // after the lock is exited.
            var searcherAndTaxonomy = _manager.Acquire();
            return _log.Measure(timedLog =>
            {
                // The price ranges below are set on the index's shared facet options, so searches on
                // one index take turns until their facets are counted.
                Monitor.Enter(_indexReader.GetFacetsOptions());
                try
                {
                    timedLog.Log($"Running ToFacets() query on index at: {_indexReader.Location}");
                    timedLog.Log("- Where clauses: " + string.Join(", ", _whereClauses.Select(c => c.ToString())));
                    Sort sort = new Sort();
                    // With no OrderBy calls, this sorts by score alone.
                    sort.SetSort(_sortFields.ToArray());
                    // The raw constructor query takes precedence over compiled predicates.
                    var query = _rawQuery ?? CompileQuery();
                    timedLog.Log($"- Native query: {query}");
                    // Add Price Range Facet
                    if (_indexReader.HasPrices(out var priceKey) && _priceGroup != null)
                    {
                        // Ranges come from the base query before the facet drill-down is added, so
                        // the price buckets reflect every match rather than only the
                        // facet-filtered ones.
                        List<Range> priceRanges = ExtractPriceFacetRanges(searcherAndTaxonomy.Searcher, query);
                        // This write goes into the index-wide options object, which is why the
                        // whole method body runs under the lock on it.
                        _indexReader.GetFacetsOptions()[priceKey].Ranges = priceRanges;
                        timedLog.Log("- Add Price Range Facet");
                    }

                    // A drill-down query is built even when no facets are selected; in that case
                    // it only wraps the base query.
                    var drillDownQuery = CompileDrillDownQuery(query);
                    timedLog.Log($"- Drill Down query: {drillDownQuery}");
                  
                    // Asks for up to Int32.MaxValue sorted hits, so every match is returned and
                    // paging happens in memory below.
                    var result = new DrillSidewaysHelper(_indexReader, searcherAndTaxonomy.Searcher,searcherAndTaxonomy.TaxonomyReader, _priceGroup).Search(drillDownQuery, null, null, Int32.MaxValue, sort, true, false);

                    timedLog.Log("- Done searching");

                    var hits = result.Hits;
                    var facets = ExtractFacets(result.Facets);

                    timedLog.Log("- Extracted facets");

                    var hitsList = new List<T>();
                    if (includeResults)
                    {
                        // Clamps the page to the hit count. For example, 35 hits with skip 30 and
                        // take 10 give min(35, 40) = 35, so hits 30 to 34 are read; a skip at or
                        // past the total reads nothing.
                        var upperLimit = Math.Min(hits.TotalHits, _skip + _take);
                        for (var i = _skip; i < upperLimit; i++)
                        {
                            // The index is always within ScoreDocs, because every hit was
                            // requested and i stays below TotalHits.
                            var scoreDoc = hits.ScoreDocs[(int)i];
                            var document = searcherAndTaxonomy.Searcher.Doc(scoreDoc.Doc);
                            var designDocument = _indexReader.UnwrapDocument<T>(document);
                            hitsList.Add(designDocument);
                        }

                        timedLog.Log($"= Hits: {hitsList.Count} of {hits.TotalHits} total.");
                    }
                    // The total counts all matches, independent of the page returned.
                    return new FacetResultSet<T>(hitsList, (uint)hits.TotalHits, facets);
                }
                finally
                {
                    Monitor.Exit(_indexReader.GetFacetsOptions());
                    _manager.Release(searcherAndTaxonomy);
                }
            }
            );
        }

        /// <summary>
        /// Keeps up to 100 labels per dimension, drops null or zero-count dimensions, and orders
        /// the rest by dimension name. Label counts are converted to unsigned values.
        /// </summary>
        private List<Facet> ExtractFacets(global::Lucene.Net.Facet.Facets facets)
        {
            var finalFacetsCollection = new List<Facet>();
            foreach (FacetResult f in facets.GetAllDims(100).Where(x => x != null && x.Value > 0).OrderBy(x => x.Dim))
            {
                var facet = new Facet
                {
                    Name = f.Dim,
                    TotalCount = (uint)f.Value,
                    FacetValues = f.LabelValues.Select(x => new FacetValue { Value = x.Label, Count = Convert.ToUInt32(x.Value) }).ToList()
                };
                finalFacetsCollection.Add(facet);
            }
            return finalFacetsCollection;
        }

        /// <summary>
        /// Finds the highest price among the base query's matches by taking the single top hit
        /// sorted on the price field, highest first. If there are no hits, or that document has no
        /// stored price field, the maximum stays zero and no ranges are produced.
        /// </summary>
        private List<Range> ExtractPriceFacetRanges(IndexSearcher searcher, Query baseQuery)
        {
            var maxUnitPrice = 0m;
            var maxUnitPriceQuery = searcher.Search(baseQuery, 1, new Sort(new global::Lucene.Net.Search.SortField(_priceGroup, global::Lucene.Net.Search.SortFieldType.DOUBLE, true)));
            if (maxUnitPriceQuery.TotalHits > 0 && searcher.Doc(maxUnitPriceQuery.ScoreDocs[0].Doc).TryGetField(_priceGroup, out var priceField))
            {
                // The stored value is read as text and parsed with DecimalFormatter.
                maxUnitPrice = DecimalFormatter.ParseDecimal(priceField.GetStringValue());
            }
            return CalculateRanges(maxUnitPrice);
        }

        /// <summary>
        /// Splits 0 to maxPrice into up to five equal buckets, with the width rounded up to a
        /// multiple of 10 and labels of the form "from - to". For 237, 237/5 = 47.4 rounds to 50,
        /// giving "0 - 50" up to "200 - 250". For 12, the width is 10, and after "10 - 20" the next
        /// start, 20, exceeds 12, so only two buckets are made.
        /// </summary>
        private List<Range> CalculateRanges(decimal maxPrice)
        {
            var priceRanges = new List<Range>();
            if (maxPrice == decimal.Zero)
            {
                // A zero maximum leaves the price facet with no ranges at all.
                return priceRanges;
            }

            var rawRange = maxPrice / 5;
            var range = RoundToTenth(rawRange);
            var start = 0;
            for(var i = 0; i < 5; i++)
            {
                var label = string.Format("{0} - {1}", start, start + range);
                priceRanges.Add(new Range(label));

                start = start + range;
                if (start > maxPrice)
                {
                    break;
                }
            }
            return priceRanges;
        }

        /// <summary>
        /// Rounds up to the next multiple of 10: 47.4 becomes 50, and 40 stays 40.
        /// </summary>
        private int RoundToTenth(decimal num)
        {
            return (int)(Math.Ceiling(num / 10) * 10);
        }

        /// <summary>
        /// Converts each selected facet into drill-down constraints on the base query, using the
        /// index's facet options to tell range facets from plain ones. Values added for the same
        /// dimension are ORed by DrillDownQuery, while different dimensions are ANDed.
        /// </summary>
        private DrillDownQuery CompileDrillDownQuery(Query baseQuery)
        {
            var options = _indexReader.GetFacetsOptions();
            var drillDownQuery = new DrillDownQuery(_indexReader.FacetsConfig, baseQuery);
            foreach (var facet in _facets)
            {
                if (options.TryGetValue(facet.Key, out var option))
                {
                    if (option.IsRangeFacet())
                    {
                        string facetKey;
                        // The price facet is registered under priceKey but searched on the current
                        // price group field. Its drill-down dimension stays facet.Key while the
                        // range query targets _priceGroup.
                        if (_indexReader.HasPrices(out var priceKey) && priceKey == facet.Key)
                        {
                            facetKey = _priceGroup;
                        }
                        else
                        {
                            facetKey = facet.Key;
                        }
                        var rangeQuery = CompileFacetQuery(facetKey, facet.Value, option);
                        drillDownQuery.Add(facet.Key, rangeQuery);
                    }
                    else
                    {
                        // Each plain value is added as its own label under the dimension.
                        facet.Value.ForEach(facetValue => drillDownQuery.Add(facet.Key, facetValue));
                    }
                }
                else
                {
                    // Every selected facet name must exist in the index's facet options, or the
                    // whole search fails here.
                    throw new NotSupportedException($"The facet: {facet.Key} is not known. Did you set it up in the IndexDefinition?");
                }
            }
            return drillDownQuery;
        }

        /// <summary>
        /// Parses each selected value as a range label such as "0 - 50" and turns it into a numeric
        /// range query of the facet's field type. The queries are optional clauses, so a document
        /// in any selected bucket matches. Values that do not parse are skipped; if none parse, the
        /// returned BooleanQuery has no clauses.
        /// </summary>
        private Query CompileFacetQuery(string facetKey, IEnumerable<string> facetValues, FacetOptions value)
        {
            // The true argument disables coordination scoring, so matching several buckets does
            // not change the score weighting.
            var orQuery = new BooleanQuery(true);
            // One Range value is reused by reference across all iterations; each successful parse
            // overwrites it.
            Range range = default(Range);
            foreach (var facetValue in facetValues)
            {
                if (Range.TryParseLabel(facetValue, ref range))
                {
                    var query =  new PartialNumericRangeQuery
                    {
                        MinValue = Expression.Constant(range.From),
                        MaxValue = Expression.Constant(range.To)
                    }.GetNumericRangeQuery(facetKey, value.FacetFieldType);
                    orQuery.Add(query, Occur.SHOULD);
                }
            }
            return orQuery;
        }

        /// <summary>
        /// Looks up up to _take completions for the value, first in the stored suggestions index.
        /// If that finds nothing, it builds a temporary infix suggester from the field's terms.
        /// With fuzzySuggestions, up to _take fuzzy matches are appended, and Distinct removes
        /// repeats, so at most twice _take suggestions are returned.
        /// </summary>
        public SuggestionResultSet<T> ToSuggestions(string field, string value, bool fuzzySuggestions = false)
        {
            return _log.Measure(timedLog =>
            {
                LuceneSuggesterUtility luceneSuggesterUtility = _indexReader.GetAnalyzerUtility();
                var searcherAndTaxonomy = _manager.Acquire();
                try
                {
                    List<string> suggestions = new List<string>();
                    IList<Lookup.LookupResult> suggesttionResult;
                    // Enumerates the terms of the given field from the acquired reader. It feeds
                    // both the in-memory fallback and the fuzzy suggester.
                    LuceneDictionary dict = new LuceneDictionary(searcherAndTaxonomy.Searcher.IndexReader, field);
                    try
                    {
                        // First search the suggestions index
                        suggesttionResult = luceneSuggesterUtility.GetAnalyzingInfixSuggester()
                                                    .DoLookup(value, (int)_take, true, false);
                        timedLog.Log($"Found {suggesttionResult.Count} suggestions in the SuggestionsDirectory");
                    }
                    finally
                    {
                        // Remove the locked file
                        luceneSuggesterUtility.ClearLock();
                    }
                    
                    // Fallback: If no suggestion in the suggestionsIndex was found, then create suggestions in memory
                    if (!suggesttionResult.Any()) 
                    {
                        // The RAM directory is disposed with the suggester, so the fallback index
                        // is rebuilt from the whole dictionary on every call that needs it.
                        using (var analyzingSuggester = luceneSuggesterUtility.GetAnalyzingInfixSuggester(new RAMDirectory()))
                        {
                            analyzingSuggester.Build(dict);

                            suggesttionResult = analyzingSuggester.DoLookup(value, (int)_take, true, false);
                            timedLog.Log($"Found {suggesttionResult.Count} suggestions in the main index");
                        }
                    }

                    suggestions.AddRange(suggesttionResult.Select(x => x.Key));

                    if (fuzzySuggestions)
                    {
                        var fuzzySuggester = luceneSuggesterUtility.GetFuzzySuggester();
                        // Built from the full field dictionary on each fuzzy request.
                        fuzzySuggester.Build(dict);
                        suggesttionResult = fuzzySuggester.DoLookup(value, false, (int)_take);
                        timedLog.Log($"Found {suggesttionResult.Count} fuzzy suggestions");

                        suggestions.AddRange(suggesttionResult.Select(x => x.Key));
                    }

                    // Distinct keeps the first occurrence of each key, so infix results stay ahead
                    // of fuzzy ones.
                    return new SuggestionResultSet<T>(suggestions.Distinct());
                }
                finally
                {
                    _manager.Release(searcherAndTaxonomy);
                }
            }
            );
        }

        /// <summary>
        /// Runs the query and materializes one page of documents without counting facets. Selected
        /// facets act only as a filter. The two stopwatches add up, across the loop, the time spent
        /// loading stored documents and the time spent converting them.
        /// </summary>
        public ResultSet<T> ToList()
        {
            SearchCounter.Hit();
            var retrieveDocs = new Stopwatch();
            var unwrapDocs = new Stopwatch();
            var searcherAndTaxonomy = _manager.Acquire();
            return _log.Measure(timedLog =>
            {
                // As in ToFacets, the shared price ranges are set and read by one search at a time.
                Monitor.Enter(_indexReader.GetFacetsOptions());
                try
                {
                    Sort sort = new Sort();
                    timedLog.Log($"Running ToList() query on index at: {_indexReader.Location}");
                    timedLog.Log("- Where clauses: " + string.Join(", ", _whereClauses.Select(c => c.ToString())));
                    sort.SetSort(_sortFields.ToArray());
                    var query = _rawQuery ?? CompileQuery();
                    timedLog.Log($"- Native query: {query}");
                    // Add Price Range Facet
                    if (_indexReader.HasPrices(out var priceKey) && _priceGroup != null)
                    {
                        // Recomputed as in ToFacets, so the shared options hold ranges derived
                        // from this query's matches.
                        List<Range> priceRanges = ExtractPriceFacetRanges(searcherAndTaxonomy.Searcher, query);
                        _indexReader.GetFacetsOptions()[priceKey].Ranges = priceRanges;
                        timedLog.Log("- Add Price Range Facet");
                    }

                    // Include facets if any
                    if (_facets.Any())
                    {
                        // The query is only wrapped in a drill-down when facets are selected;
                        // otherwise the plain query runs.
                        query = CompileDrillDownQuery(query);
                        timedLog.Log($"- Native query with facets: {query}");
                    }

                    var docs = new List<T>();
                    // Fetches every match in sort order with document scores computed but no
                    // maximum score.
                    var hits = searcherAndTaxonomy.Searcher.Search(query, null, Int32.MaxValue, sort, true, false);
                    timedLog.Log("- Done searching");
                    // Uses the same clamped window as ToFacets.
                    var upperLimit = Math.Min(hits.TotalHits, _skip + _take);
                    for (var i = _skip; i < upperLimit; i++)
                    {
                        retrieveDocs.Start();
                        var scoreDoc = hits.ScoreDocs[(int)i];
                        var document = searcherAndTaxonomy.Searcher.Doc(scoreDoc.Doc);
                        retrieveDocs.Stop();
                        unwrapDocs.Start();
                        var designDocument = _indexReader.UnwrapDocument<T>(document);
                        unwrapDocs.Stop();
                        docs.Add(designDocument);
                    }

                    timedLog.Log($"= Hits: {docs.Count} of {hits.TotalHits} total.");
                    timedLog.Log($"= Spent {retrieveDocs.ElapsedMilliseconds:G} msecs retrieving docs");
                    timedLog.Log($"= Spent {unwrapDocs.ElapsedMilliseconds:G} msecs unwrapping docs");
                    // As with ToFacets, the total is the full match count, not the page size.
                    return new ResultSet<T>(docs, (uint)hits.TotalHits);
                }
                finally
                {
                    Monitor.Exit(_indexReader.GetFacetsOptions());
                    _manager.Release(searcherAndTaxonomy);
                }
            }
            );
        }

        /// <summary>
        /// Counts matches of the compiled or raw query, with facets applied. It takes no lock and
        /// computes no price ranges.
        /// </summary>
        public int Count()
        {
            SearchCounter.Hit();
            var searcherAndTaxonomy = _manager.Acquire();
            return _log.Measure(timedLog =>
            {
                try
                {
                    timedLog.Log($"Running Count() query on index at: {_indexReader.Location}");
                    timedLog.Log("- Where clauses: " + string.Join(", ", _whereClauses.Select(c => c.ToString())));
                    var query = _rawQuery ?? CompileQuery();
                    if (_facets.Any())
                    {
                        query = CompileDrillDownQuery(query);
                    }
                    timedLog.Log($"- Native query: {query}");
                    // Only TotalHits is used, although up to Int32.MaxValue hits are requested.
                    var hits = searcherAndTaxonomy.Searcher.Search(query, Int32.MaxValue);
                    timedLog.Log($"= Hits: {hits.TotalHits} total.");
                    return hits.TotalHits;
                }
                finally
                {
                    _manager.Release(searcherAndTaxonomy);
                }
            }
            );
        }

        public T First()
        {
            // Take(1) overwrites this instance's _take before the search runs.
            return Take(1).ToList().First();
        }

        public T FirstOrDefault()
        {
            return Take(1).ToList().FirstOrDefault();
        }

        public T Single()
        {
            // Fetches two documents so that a second match is visible to Single; with only one
            // fetched, a duplicate would go unseen.
            return Take(2).ToList().Single();
        }

        public T SingleOrDefault()
        {
            // Takes two for the same reason as Single.
            return Take(2).ToList().SingleOrDefault();
        }

        /// <summary>
        /// Produces the top-level query from all stored predicates, guaranteeing that it can match
        /// something when every clause is negative.
        /// </summary>
        private BooleanQuery CompileQuery()
        {
            var query = CompileAllWhereClauses();

            // A boolean query needs at least one positive clause, so a fully negated query starts from all documents.
            if (HasNoPositiveTerms(query))
            {
                query.Add(new MatchAllDocsQuery(), Occur.MUST);
            }
            return query;

        }

        private BooleanQuery CompileAllWhereClauses()
        {
            // All predicates share this one BooleanQuery. Once any MUST clause is present, Lucene
            // treats SHOULD clauses as optional, so they affect scoring but do not widen the
            // matches.
            var query = new BooleanQuery();
            foreach (var clause in _whereClauses)
            {
                var tuple = CompileExpression(clause);
                var compiledExpression = tuple.Item1;
                var @operator = tuple.Item2;
                // A null compiled query means the expression shape was not recognized, and the
                // whole search is rejected.
                if (compiledExpression != null)
                {
                    Occur occur;
                    switch (@operator)
                    {
                        // Both NotEqual and Not become MUST_NOT, Or becomes SHOULD, and every
                        // other operator is required.
                        case Operator.NotEqual:
                            occur = Occur.MUST_NOT;
                            break;
                        case Operator.Not:
                            occur = Occur.MUST_NOT;
                            break;
                        case Operator.Or:
                            occur = Occur.SHOULD;
                            break;
                        default:
                            occur = Occur.MUST;
                            break;
                    }
                    query.Add(compiledExpression, occur);
                }
                else
                {
                    throw new NotSupportedException("The where clause contains an unsupported syntax.");
                }
            }
            return query;
        }

        /// <summary>
        /// Compiles both sides of an &amp;&amp; or || expression into a two-clause BooleanQuery.
        /// Each side's occurrence is chosen from its operator and the node type.
        /// </summary>
        private Query Concatenate(BinaryExpression e)
        {
            var luceneExpression = CompileExpression(e.Left);
            var rightExpression  = CompileExpression(e.Right);
            var query = new BooleanQuery
                {
                    {luceneExpression.Item1, luceneExpression.Item2.ToOccur(e.NodeType)},
                    {rightExpression.Item1, rightExpression.Item2.ToOccur(e.NodeType)}
                };

            //? If there are no positive terms, we need to append extra queries
            if (HasNoPositiveTerms(query))
            {
                // When both sides are negative, AndAlso adds a required match-all clause, so the
                // result is every document excluding both. OrElse instead wraps the negative query
                // beside a match-all clause, both optional.
                switch (e.NodeType)
                {
                    case ExpressionType.AndAlso:
                        query.Add(new MatchAllDocsQuery(), Occur.MUST);
                        break;
                    case ExpressionType.OrElse:
                        var booleanQuery = new BooleanQuery
                        {
                            { query, Occur.SHOULD },
                            { new MatchAllDocsQuery(), Occur.SHOULD }
                        };
                        return booleanQuery;
                }
            }
            return query;
        }

        /// <summary>
        /// Turns the value side of a numeric comparison into a range held as expressions. A method
        /// call supplies min and max from its first two arguments and inclusivity from the next two
        /// only when there are at least four, so a three-argument call behaves like two. Any other
        /// value becomes the inclusive range from that value to itself, for example [18, 18].
        /// </summary>
        private PartialNumericRangeQuery CompileNumericPartialQuery(Expression expression)
        {
            if (expression is MethodCallExpression mcExpression)
            {
                return new PartialNumericRangeQuery
                {
                    MinValue = mcExpression.Arguments[0],
                    MaxValue = mcExpression.Arguments[1],
                    IncludeMin = mcExpression.Arguments.Count >= 4 ? mcExpression.Arguments[2] : Expression.Constant(true),
                    IncludeMax = mcExpression.Arguments.Count >= 4 ? mcExpression.Arguments[3] : Expression.Constant(true)
                };
            }
            else if (expression is UnaryExpression || expression is BinaryExpression || expression is MemberExpression)
            {
                // Evaluates the expression now, so captured variables and computed values become
                // constants.
                var value = expression.EvaluateExpressionOrDefault<object>();
                return new PartialNumericRangeQuery
                {
                    MinValue = Expression.Constant(value),
                    MaxValue = Expression.Constant(value),
                    IncludeMin = Expression.Constant(true),
                    IncludeMax = Expression.Constant(true)
                };
            }
            else if (expression is ConstantExpression constantExpression)
            {
                return new PartialNumericRangeQuery
                {
                    MinValue = constantExpression,
                    MaxValue = constantExpression,
                    IncludeMin = Expression.Constant(true),
                    IncludeMax = Expression.Constant(true)
                };
            }
            // Unrecognized shapes return null and leave the decision to the caller.
            return null;
        }

        /// <summary>
        /// Handles an indexer call on a dictionary property. The receiver is compiled too, so it
        /// must itself be a supported expression, but only the key's compiled value names the
        /// field. A null key gives an empty field name.
        /// </summary>
        public Query GenerateDictionaryPartialQuery(MethodCallExpression expression)
        {
            var propertyBeingCalled = (PartialQuery)CompileExpression(expression.Object).Item1;
            var indexerValue = (PartialQuery)CompileExpression(expression.Arguments[0]).Item1;
            return new PartialQuery
            {
                FieldName = indexerValue.FieldValue?? "",
                ReturnType = expression.Type
            };
        }

        /// <summary>
        /// Handles a user-defined property, reached either as a method call whose first argument is
        /// the key or as a member whose inner expression is the key. The field's type comes from
        /// the index's field type map when the key is listed there, and otherwise from the
        /// expression's own type.
        /// </summary>
        public Query GenerateUserDefinedPropertiesQuery(Expression expression)
        {
            PartialQuery propertyExpression;
            if (expression is MethodCallExpression methodCallExpression)
            {
                propertyExpression = (PartialQuery)CompileExpression(methodCallExpression.Arguments[0]).Item1;
            }
            else if (expression is MemberExpression memberExpression)
            {
                propertyExpression = (PartialQuery)CompileExpression(memberExpression.Expression).Item1;
            }
            else
            {
                throw new NotSupportedException();
            }

            var fieldTypes = _indexReader.GetFieldTypes();
            Type type;
            var returnType = fieldTypes.TryGetValue(propertyExpression.FieldValue, out type) ? type : expression.Type;
            return new PartialQuery
            {
                FieldName = propertyExpression.FieldValue ?? "",
                ReturnType = returnType
            };
        }

        private (Query, Operator) Boost((Query, Operator) tuple, Expression boostExpression)
        {
            // Evaluates the boost expression now and sets it on the compiled query; the operator
            // passes through unchanged.
            var boost = boostExpression.EvaluateExpressionOrDefault<float>();
            tuple.Item1.Boost = boost;
            return tuple;
        }

        /// <summary>
        /// Combines the two compiled sides of a comparison into one concrete query. The recursive
        /// calls reorder the pair so the value-side query comes first and the field-side
        /// PartialQuery second. For x.Name == "abc", the left side carries the field name and the
        /// right side the value, so they are swapped and become a TermQuery on Name for "abc".
        /// </summary>
        private Query Merge(Query a, Query b, Expression context)
        {
            switch (a)
            {
                case PartialQuery partialLeftQuery:
                    switch (b)
                    {
                        case FuzzyQuery fuzzyRightQuery:
                            return Merge(fuzzyRightQuery, partialLeftQuery, context);
                        case WildcardQuery wildcardRightQuery:
                            return Merge(wildcardRightQuery, partialLeftQuery, context);
                        case PartialNumericRangeQuery numericRangeRightQuery:
                            return Merge(numericRangeRightQuery, partialLeftQuery, context);
                        case PartialNullableQuery nullableRightQuery:
                            return Merge(nullableRightQuery, partialLeftQuery, context);
                        case PartialListQuery listRightQuery:
                            return Merge(listRightQuery, partialLeftQuery, context);
                        case BoolQuery boolRightQuery:
                            return Merge(boolRightQuery, partialLeftQuery, context);
                        case PartialQuery partialRightQuery:
                            // A full-text value on the left is swapped to the right, so the next
                            // branch handles both orders.
                            if (partialLeftQuery is PartialFullTextQuery leftFullTextQuery && partialRightQuery.FieldName != null && leftFullTextQuery.FieldValue != null)
                            {
                                return Merge(partialRightQuery, leftFullTextQuery, context);
                            }
                            if (partialRightQuery is PartialFullTextQuery rightFullTextQuery && partialLeftQuery.FieldName != null && rightFullTextQuery.FieldValue != null)
                            {
                                // Full-text matching targets the field's "_ft_" companion with the
                                // requested slop, and keeps the full-text side's boost.
                                return _indexReader.CreateFullTextQuery(partialLeftQuery.FieldName + "_ft_", rightFullTextQuery.FieldValue, (int)rightFullTextQuery.Slop)
                                    .Tap(fullTextQuery => fullTextQuery.Boost = rightFullTextQuery.Boost);
                            }
                            if (partialLeftQuery.FieldName != null && partialRightQuery.FieldValue != null)
                            {
                                return Merge(partialRightQuery, partialLeftQuery, context);
                            }
                            // A value on the left and a field on the right give an exact term
                            // match, with the boost taken from whichever side set one.
                            if (partialRightQuery.FieldName != null && partialLeftQuery.FieldValue != null)
                            {
                                return new TermQuery(new Term(partialRightQuery.FieldName, partialLeftQuery.FieldValue))
                                {
                                    Boost = CalculateBoost(partialLeftQuery, partialRightQuery)
                                };
                            }
                            if (partialRightQuery.FieldName != null && partialLeftQuery.FieldName != null)
                            {
                                throw new NotSupportedException("A property on both sides of the equals sign is not supported");
                            }
                            if (partialRightQuery.FieldValue != null && partialLeftQuery.FieldValue != null)
                            {
                                throw new NotSupportedException("A value on both sides of the equals sign is not supported");
                            }
                            // Any pairing not handled above falls through to the exception at the
                            // end of the method.
                            break;
                    }
                    break;
                case FuzzyQuery fuzzyLeftQuery:
                    if (b is PartialQuery fuzzyFieldQuery)
                    {
                        // Rebuilds the fuzzy query on the named field, keeping its term text, edit
                        // distance and boost.
                        return new FuzzyQuery(new Term(fuzzyFieldQuery.FieldName, fuzzyLeftQuery.Term.Bytes), fuzzyLeftQuery.MaxEdits)
                        {
                            Boost = fuzzyLeftQuery.Boost
                        };
                    }
                    break;
                case WildcardQuery wildcardLeftQuery:
                    if (b is PartialQuery wildcardFieldQuery)
                    {
                        return new WildcardQuery(new Term(wildcardFieldQuery.FieldName, wildcardLeftQuery.Term.Bytes))
                        {
                            Boost = wildcardLeftQuery.Boost
                        };
                    }
                    break;
                case PartialNumericRangeQuery numericRangeLeftQuery:
                    switch (b)
                    {
                        case PartialQuery numericFieldQuery:
                            // The comparison node type decides which end of the range is opened;
                            // the range's own boost is copied.
                            return MergeNumericRangeQuery(numericFieldQuery, numericRangeLeftQuery, context.NodeType)
                                .Tap(rangeQuery => rangeQuery.Boost = numericRangeLeftQuery.Boost);
                        case PartialEnumQuery enumRightQuery:
                            // An enum compared with a number becomes an exact term match on the
                            // text of MinValue.
                            return new TermQuery(new Term(enumRightQuery.FieldName, numericRangeLeftQuery.MinValue.ToString()))
                                .Tap(termQuery => termQuery.Boost = enumRightQuery.Boost);
                    }
                    break;
                case PartialNullableQuery nullableLeftQuery:
                    switch (b)
                    {
                        case PartialQuery nullableFieldQuery:
                            // The node type is passed on, so the nullable query can tell an
                            // equality from an inequality.
                            return nullableLeftQuery.GetNullableQuery(nullableFieldQuery.FieldName, context.NodeType);
                        case BoolQuery boolValueRightQuery:
                            return Merge(boolValueRightQuery, nullableLeftQuery, context);
                    }
                    break;
                case PartialListQuery listLeftQuery:
                    if (b is PartialQuery listFieldQuery)
                    {
                        return listLeftQuery.GetListQuery(listFieldQuery.FieldName);
                    }
                    break;
                case BoolQuery boolLeftQuery:
                    switch (b)
                    {
                        case PartialQuery boolValueQuery:
                            // A boolean field is matched as a term, using the other side's value
                            // text.
                            return new TermQuery(new Term(boolLeftQuery.FieldName, boolValueQuery.FieldValue))
                            {
                                Boost = CalculateBoost(boolLeftQuery, boolValueQuery)
                            };
                        case PartialNullableQuery nullableRightQuery:
                            return nullableRightQuery.GetNullableQuery(boolLeftQuery.FieldName, context.NodeType);
                    }
                    break;
                case PartialEnumQuery enumLeftQuery:
                    if (b is PartialNumericRangeQuery enumRangeRightQuery)
                    {
                        return Merge(enumRangeRightQuery, enumLeftQuery, context);
                    }
                    break;
            }

            // Reached whenever neither pairing produced a query. Exactly one side must reference a
            // property and the other must hold a constant or a variable.
            throw new NotSupportedException("There must be a property on one side of the equals sign, and a value on the other side. " +
                                            $"In this expression:\n{context}\nI was looking for an one expression that references a property on a {typeof(T).Name}, " +
                                             "and one expression with a constant or a variable.");
        }

        /// <summary>
        /// Keeps whichever boost differs from the default of 1, preferring q1. For example, 1 and
        /// 2.5 give 2.5, 3 and 2 give 3, and two defaults give 1.
        /// </summary>
        private float CalculateBoost(Query q1, Query q2)
        {
            var defaultBoost = 1f;
            if (q1.Boost == defaultBoost)
            {
                return q2.Boost;
            }
            return q1.Boost;
        }

        /// <summary>
        /// The value side arrives as a single-value range such as [18, 18], and the comparison
        /// opens one end to the type's extreme. For example, x.Age &gt; 18 becomes 18, exclusive,
        /// up to the type's maximum. Equality and other node types leave the range unchanged.
        /// </summary>
        private Query MergeNumericRangeQuery(PartialQuery pq, PartialNumericRangeQuery npq, ExpressionType expressionType)
        {
            var maxValue = pq.ReturnType.GetTypeMaxValue();
            var minValue = pq.ReturnType.GetTypeMinValue();

            switch (expressionType)
            {
                case ExpressionType.GreaterThan:
                    npq.MaxValue = Expression.Constant(maxValue);
                    npq.IncludeMin = Expression.Constant(false);
                    break;
                case ExpressionType.GreaterThanOrEqual:
                    npq.MaxValue = Expression.Constant(maxValue);
                    npq.IncludeMin = Expression.Constant(true);
                    break;
                case ExpressionType.LessThan:
                    npq.MinValue = Expression.Constant(minValue);
                    npq.IncludeMax = Expression.Constant(false);
                    break;
                case ExpressionType.LessThanOrEqual:
                    npq.MinValue = Expression.Constant(minValue);
                    npq.IncludeMax = Expression.Constant(true);
                    break;
            }
            return npq.GetNumericRangeQuery(pq.FieldName,pq.ReturnType);
        }

        /// <summary>
        /// Reduces a sort selector to an index field name. A lambda is unwrapped, a dictionary
        /// indexer yields its evaluated key, and a member access yields the member name. For
        /// example, x =&gt; x.Name gives "Name", x =&gt; x.Props["color"] gives "color", and x.A.B
        /// gives "B"; any other shape throws.
        /// </summary>
        private string CompileOrderBy(Expression expression)
        {
            switch (expression)
            {
                case LambdaExpression lambdaExpression:
                    return CompileOrderBy(lambdaExpression.Body);
                case MethodCallExpression methodCallExpression when methodCallExpression.Method.DeclaringType.IsDictionary():
                    // The receiver is walked so that an unsupported shape inside it still throws,
                    // but its result is not used.
                    CompileOrderBy(methodCallExpression.Object);
                    return methodCallExpression.Arguments[0].EvaluateExpressionOrDefault<string>() ?? "";
                case MemberExpression memberExpression:
                    return memberExpression.Member.Name;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Maps a selector's return type to a Lucene sort type. Decimal is sorted as a string,
        /// matching the "_sort" companion field chosen in OrderBy. Any other type, including the
        /// nullable forms of those listed, throws.
        /// </summary>
        private global::Lucene.Net.Search.SortFieldType FindSortFieldType(Type m)
        {
            switch (m)
            {
                case var _ when m == typeof(string):
                    return global::Lucene.Net.Search.SortFieldType.STRING;
                case var _ when m == typeof(int):
                    return global::Lucene.Net.Search.SortFieldType.INT32;
                case var _ when m == typeof(long):
                    return global::Lucene.Net.Search.SortFieldType.INT64;
                case var _ when m == typeof(float):
                    return global::Lucene.Net.Search.SortFieldType.SINGLE;
                case var _ when m == typeof(double):
                    return global::Lucene.Net.Search.SortFieldType.DOUBLE;
                case var _ when m == typeof(decimal):
                    return global::Lucene.Net.Search.SortFieldType.STRING;
                default:
                    throw new NotSupportedException("This type is not supported for sorting");
            }
        }
    }

}
