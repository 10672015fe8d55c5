/*
 * Translates a chained search (Where predicates, ordering, paging, facet drill-downs) into
 * Elasticsearch requests through NEST and runs them against the read alias of a culture-specific
 * index. A search holds one of three query sources: a caller-built SearchDescriptor, a raw JSON
 * query string, or Where predicates. SearchCompiler turns the predicates into the library's Query
 * tree, and TranslateToElastic and GetQuery map that tree to NEST queries, wrapping
 * dictionary-typed fields in nested queries. The builder methods change the instance and return
 * it, so they must come before a terminal call (ToList, Count, First, Single, ToFacets,
 * ToSuggestions), each of which sends at least one request. Facet searches first run a size-0 max
 * aggregation to work out automatic ranges, then search with aggregations and a post filter, and
 * read the buckets back into Facet objects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using Elasticsearch.Net;
using Nest;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Search.ElasticSearch.Extensions;
using ZenvaLix.Search.ElasticSearch.Extensions.ESMappings;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Facets;
using ZenvaLix.Search.NonGeneric;
using ZenvaLix.Search.Queries;
using ZenvaLix.Search.Queries.Ranges;
using FacetValue = ZenvaLix.Search.Facets.FacetValue;
using Operator = ZenvaLix.Search.Queries.Operator;

namespace ZenvaLix.Search.ElasticSearch
{
    /// <summary>
    /// Mutable search builder: every builder call writes to the private fields below, and each
    /// terminal method reads them when it runs, so one instance reflects all calls made on it so
    /// far.
    /// </summary>
    public class Search<T> : ISearch<T> , IRawSearch<T> where T : class
    {
        /// <summary>
        /// Defaults to 0, so results start at the first hit unless Skip is called.
        /// </summary>
        private uint _skip;
        private readonly IIndexDefinition _definition;
        private readonly IndexLocation _indexLocation;
        private readonly ILoggingService _log;
        /// <summary>
        /// Set only by the string constructor; checked after _nestQuery, so it is used only when no
        /// descriptor was given.
        /// </summary>
        private readonly string _rawQuery;
        /// <summary>
        /// Set only by the descriptor constructor; the terminal methods check it before anything
        /// else.
        /// </summary>
        private readonly SearchDescriptor<T> _nestQuery;
        /// <summary>
        /// Kept in call order; GetSortDescriptor adds them in this order, so the first OrderBy is
        /// the primary sort key.
        /// </summary>
        private readonly List<Sorting> _sortings = new List<Sorting>();
        private FacetDictionary _facets;
        /// <summary>
        /// Page size used when Take is never called.
        /// </summary>
        private uint _take = 64;
        private readonly List<Expression<Func<T, bool>>> _predicates = new List<Expression<Func<T, bool>>>(10);

        /// <summary>
        /// The culture is applied to the index location once here, and every request afterwards
        /// reads from its ReadAlias.
        /// </summary>
        public Search(ElasticClient client, IIndexDefinition definition, IndexLocation location, ILoggingService log, CultureInfo cultureInfo)
        {
            Client = client;
            _definition = definition;
            _facets = new FacetDictionary();
            _definition = definition;
            _indexLocation = location.Culture(cultureInfo);
            _log = log;
        }

        /// <summary>
        /// Runs the base constructor first, so the raw JSON string is stored alongside the shared
        /// setup.
        /// </summary>
        public Search(ElasticClient client, IIndexDefinition definition, IndexLocation location, ILoggingService log, CultureInfo cultureInfo, string q) : this( client,  definition, location,  log,  cultureInfo)
        {

            _rawQuery = q;
            
        }

        /// <summary>
        /// Runs the base constructor first; the descriptor is kept as given and only changed when a
        /// terminal method runs.
        /// </summary>
        public Search(ElasticClient client, IIndexDefinition definition, IndexLocation location, ILoggingService log, CultureInfo cultureInfo, SearchDescriptor<T> q) : this(client, definition, location, log, cultureInfo)
        {

            _nestQuery = q;
        }



        /// <summary>
        /// Uses the same source priority as ToList (descriptor, then raw string, then compiled
        /// predicates) but sends only a query, so skip, take, sorting and facet drill-downs do not
        /// change the count.
        /// </summary>
        public int Count()
        {
            _log.Debug<Search<T>>("Using index named {ReadAlias}", _indexLocation.ReadAlias);
            
            // Only the Query part of the caller's descriptor is taken through the ISearchRequest
            // cast; its paging and sorting are left out of the count request. The long count is
            // cast to int.
            return (int)Client.Count<T>(s => s
                .Index(_indexLocation.ReadAlias)
                .Query(_ => _nestQuery != null ? ((ISearchRequest)_nestQuery).Query
                    : _rawQuery != null ? (QueryContainer)new RawQuery(_rawQuery) : CompileQuery()))
                .Count;

        }

        /// <summary>
        /// Virtual so a subclass can supply a different client; every request in this class goes
        /// through it.
        /// </summary>
        protected virtual ElasticClient Client { get; }

        /// <summary>
        /// Compiles each stored predicate separately into a (query, operator) pair and wraps it in
        /// its own bool query holding exactly one clause.
        /// </summary>
        protected virtual QueryContainer CompileQuery(){
            var pg = new QueryContainerDescriptor<T>();

            var compiler = new SearchCompiler<T>(_definition);

            var boolTranslatedPredicates = new List<QueryContainer>();

            foreach (var predicate in _predicates){
                var subQuery = new BoolQueryDescriptor<T>();

                // Item1 is the library Query tree for the predicate and Item2 the operator that
                // decides which bool clause it lands in.
                var tuple = compiler.CompileExpression(predicate);

                var left = tuple.Item1;
                var op = tuple.Item2;

   
                switch(op){
                    case Operator.And:
                        subQuery.Must(TranslateToElastic(left)); break;
                    case Operator.Not:
                        // Not and AndNot both map to MustNot, so the two give the same
                        // query here.
                        subQuery.MustNot(TranslateToElastic(left)); break;
                    case Operator.Or:
                        subQuery.Should(TranslateToElastic(left)); break;
                    case Operator.AndNot:
                        subQuery.MustNot(TranslateToElastic(left)); break;
                    default:
                        throw new NotSupportedException($"Unexpected operator {op}");
                }

                // pg.Bool turns the descriptor into a QueryContainer. For example, Where(a) then a
                // Not predicate b gives bool{must:[bool{must:[a]}, bool{must_not:[b]}]}.
                boolTranslatedPredicates.Add(pg.Bool(_ => subQuery));
            }

            // Each predicate becomes its own bool wrapper and all wrappers are required, so
            // separate Where calls AND together. An Or predicate alone in its wrapper has no
            // sibling Must clause, so it still has to match.
            return new BoolQuery() {Must  = boolTranslatedPredicates};
        }

        /// <summary>
        /// A field name may be a facet key that also carries a tag; DecomposeFacetKey splits it,
        /// and only the field part is used to look up the definition and as the nested path.
        /// </summary>
        protected virtual QueryContainer TranslateToElastic(Query q)
        {
            // Queries with no field (match-all, composite) cannot be nested on a path, so they go
            // straight to GetQuery.
            if (q.FieldName == null){
                return GetQuery(q);
            }

            var fieldNameAndFacetTag = q.FieldName.DecomposeFacetKey();

            var nameToLookup = fieldNameAndFacetTag.IsFacetKey ? fieldNameAndFacetTag.FieldName : q.FieldName;

            var fieldDef = _definition.GetFieldDefinition(nameToLookup);
            // Unknown fields and fields whose type is not a dictionary are queried directly.
            if (fieldDef == null || !fieldDef.Type.IsDictionary())
            {
                return GetQuery(q);
            }
            else
            {
               // Dictionary fields are indexed as nested objects. The inner query keeps the full
               // field name, and the path is only the field part, e.g. a key for field
               // "Attributes" gets path "Attributes".
               return new NestedQuery(){
                    Path = nameToLookup,
                    Query = GetQuery(q)
               };
            }
        }

        /// <summary>
        /// Maps each library query type to a NEST query. Case order matters: the ExistsQuery cases
        /// with a null field must be tested before the general ShouldExist cases, which would
        /// otherwise also match them.
        /// </summary>
        protected virtual QueryContainer GetQuery(Query q)
        {
            switch(q){
                case AllDocsQuery p:
                    return new MatchAllQuery();
                case CompositeQuery cq:
                    // Each composite clause goes back through TranslateToElastic, not GetQuery, so
                    // dictionary fields inside a composite still get their nested wrapper.
                    var musts1 = from c in cq.Clauses 
                               where c.Occur == Occur.Must  
                               select TranslateToElastic(c.Query);

                    var shoulds1 = from c in cq.Clauses 
                               where c.Occur == Occur.Should  
                               select TranslateToElastic(c.Query);

                    var mustNots1 = from c in cq.Clauses 
                               where c.Occur == Occur.MustNot  
                               select TranslateToElastic(c.Query);

                    return new BoolQuery(){
                         Must = musts1,
                         Should = shoulds1,
                         MustNot = mustNots1
                    };

                // Bool values are sent as the strings "true" or "false" through
                // TranslateBoolValue.
                case BoolTermQuery t:
                    return new Nest.TermQuery()
                    {
                        Field = t.FieldName, 
                        Value = TranslateBoolValue(t.Value), 
                        Boost = t.Boost
                    };


                // Dates use a date range and decimal, double and single use a numeric range; the
                // SetBoundaries extension copies the bounds from the library range onto the NEST
                // query.
                case DateTimeRange dt:
                    return new DateRangeQuery() { Field = dt.FieldName, Boost = dt.Boost }.Tap(range => range.SetBoundaries(dt));
                case DecimalRange dec:
                    return new NumericRangeQuery() { Field = dec.FieldName, Boost = dec.Boost }.Tap(range => range.SetBoundaries(dec));
                case ZenvaLix.Search.Queries.Ranges.DoubleRange dou:
                    return new NumericRangeQuery() { Field = dou.FieldName, Boost = dou.Boost }.Tap(range => range.SetBoundaries(dou));
                // All integer widths share a long range query, so Int16 and Int32 bounds are
                // widened to long.
                case Int16Range int16:
                    return new LongRangeQuery() { Field = int16.FieldName, Boost = int16.Boost }.Tap(range => range.SetBoundaries(int16));
                case Int32Range int32:
                    return new LongRangeQuery() { Field = int32.FieldName, Boost = int32.Boost }.Tap(range => range.SetBoundaries(int32));
                case Int64Range int64:
                    return new LongRangeQuery() { Field = int64.FieldName, Boost = int64.Boost }.Tap(range => range.SetBoundaries(int64));
                case SingleRange sin:
                    return new NumericRangeQuery() { Field = sin.FieldName, Boost = sin.Boost }.Tap(range => range.SetBoundaries(sin));
                case StringRange sr:
                    // The initializer sets exclusive From and To bounds first; SetBoundaries runs
                    // afterwards through Tap, so anything it sets on the same properties wins.
                    return new TermRangeQuery() { Field = sr.FieldName, GreaterThan = sr.From, LessThan = sr.To, Boost = sr.Boost }.Tap(range => range.SetBoundaries(sr));
                // Searches the ".analyzed" subfield with match_phrase_prefix: the last term
                // matches as a prefix, and Slop allows that many positions between terms.
                case FullTextQuery fts:
                    return new MatchPhrasePrefixQuery()
                    { 
                        Field = fts.FieldName + ".analyzed",
                        Query = fts.Term.ToString(),
                        Boost = fts.Boost,
                        Slop = fts.Slop
                    };
                // MaxEdits becomes the fixed edit distance, so MaxEdits 1 matches terms one
                // insert, delete or substitution away.
                case ZenvaLix.Search.Queries.FuzzyQuery fuz:
                    return new Nest.FuzzyQuery() 
                    { 
                        Field = fuz.FieldName, 
                        Value = fuz.Term.ToString(), 
                        Fuzziness = Fuzziness.EditDistance(fuz.MaxEdits), 
                        Boost = fuz.Boost
                    };

                case ZenvaLix.Search.Queries.WildcardQuery wil:
                    return new Nest.WildcardQuery() 
                    { 
                        Field = wil.FieldName, 
                        Value = wil.Term, 
                        Boost = wil.Boost
                    };
                // An exists check with no field and ShouldExist set matches every document.
                case ZenvaLix.Search.Queries.ExistsQuery req when req.FieldName == null && req.ShouldExist:
                    return new MatchAllQuery();
                // With no field and ShouldExist unset, must_not match_all matches no document.
                case ZenvaLix.Search.Queries.ExistsQuery req when req.FieldName == null && !req.ShouldExist:
                    return new BoolQuery(){
                        MustNot = new QueryContainer[]{new MatchAllQuery()}
                    };
                case ZenvaLix.Search.Queries.ExistsQuery req when req.ShouldExist:
                    return new BoolQuery(){
                        Must =  new QueryContainer[]{new Nest.ExistsQuery{ Field = req.FieldName }}
                    };
                case ZenvaLix.Search.Queries.ExistsQuery req when !req.ShouldExist:
                    return new BoolQuery()
                    {
                        MustNot =  new QueryContainer[]{new Nest.ExistsQuery{ Field = req.FieldName }}
                    };
                case ZenvaLix.Search.Queries.TermQuery tq:
                    // An empty-string term is marked verbatim because NEST otherwise treats a term
                    // query with an empty value as conditionless and leaves it out of the request;
                    // verbatim keeps it so it matches empty values.
                    return new Nest.TermQuery() { Field = tq.FieldName, Value = TranslateBoolValue(tq.Term), IsVerbatim = tq.Term.Equals(string.Empty), Boost = tq.Boost};
 
                default:
                    // Any other Query subtype is rejected, and the message names the type and
                    // field.
                    throw new NotSupportedException(string.Format("Unsupported {0} expression for field {1}.", q.GetType(), q.FieldName));
                  
            }
        }

        /// <summary>
        /// Only bool values change: true becomes "true" and false becomes "false"; a value such as
        /// 5 or "abc" is returned unchanged.
        /// </summary>
        protected virtual object TranslateBoolValue(object sourceValue)
        {
            return sourceValue is bool ? (bool)sourceValue ? "true" : "false" : sourceValue;
        }

        /// <summary>
        /// CompileOrderByExpression gives the field name and an optional prefix, which
        /// GetSortDescriptor uses as a nested path; each call adds another key after the earlier
        /// ones.
        /// </summary>
        public IRawSearch<T> OrderBy<TKey>(Expression<Func<T, TKey>> selector)
        {
            var (name, prefix) = new SearchCompiler<T>(_definition).CompileOrderByExpression(selector);
            
            _sortings.Add(new Sorting(name, prefix, SortDirection.Ascending));

            return this;
        }

        public IRawSearch<T> OrderByDescending<TKey>(Expression<Func<T, TKey>> selector)
        {
            // Same compilation as OrderBy, recorded with descending direction.
            var (name, prefix) = new SearchCompiler<T>(_definition).CompileOrderByExpression(selector);
            _sortings.Add(new Sorting(name, prefix, SortDirection.Descending));

            return this;
        }

        /// <summary>
        /// Replaces the previous value instead of adding to it: Skip(10).Skip(5) skips 5.
        /// </summary>
        public IRawSearch<T> Skip(uint skip)
        {
            _skip = skip;
            return this;
        }

        /// <summary>
        /// Replaces the previous page size; the last call wins.
        /// </summary>
        public IRawSearch<T> Take(uint take)
        {
            _take = take;
            return this;
        }

        /// <summary>
        /// Each document holds its prices in every price group (UnitPrices), so the price group changes nothing here.
        /// </summary>
        public IRawSearch<T> PriceGroup(string priceGroup)
        {
            return this;
        }

        /// <summary>
        /// Runs inside _log.Measure so every Log line carries timing. A caller's descriptor is used
        /// first, then a raw string, and only for compiled predicates are the facet drill-downs
        /// applied and the response checked with IsValid.
        /// </summary>
        public ResultSet<T> ToList()
        {
            return _log.Measure(withTiming =>
            {
                withTiming.Log($"Using index named {_indexLocation.ReadAlias}");

                if(_nestQuery != null){

                    // Serializes the descriptor with the client's source serializer only to write
                    // it to the log.
                    withTiming.Log("\"Raw ES query\": " + Client.SourceSerializer.SerializeToString(_nestQuery, formatting: SerializationFormatting.Indented));

                    return ExecuteNestQuery(_nestQuery);
                }

                if(_rawQuery != null){

                    withTiming.Log("\"Raw ES query\": " + _rawQuery);

                    return ExecuteStringQuery(_rawQuery);
                }

                var searchDescriptor = GetSearchDescriptor();
                withTiming.Log("Converted BOLT query to Nest query");

                // A post filter narrows the returned hits after the query has run; no aggregations
                // are requested here, so it acts purely as a filter.
                if (_facets.Any())
                {
                    var aggregationEngine = new AggregationEngine(_facets, _definition.GetFacets());
                    searchDescriptor.PostFilter(q => aggregationEngine.CompileDrillDownQuery());
                }

                var request = Client.Search<T>(s => searchDescriptor);
                if (!request.IsValid)
                {
                    // QueryException carries the whole response, so the server error is available
                    // to the caller.
                    throw new QueryException(request);
                }
                withTiming.Log($"ES returned {request.Hits.Count} of {request.Total} total hits.");


                // The total hit count is cast to uint and returned with the current page of
                // documents.
                return new ResultSet<T>(request.Documents.ToList(), (uint)request.Total);

            });
        }

        /// <summary>
        /// The JSON string goes in unchanged through q.Raw, while paging and sorting still come
        /// from the builder's Skip, Take and OrderBy calls.
        /// </summary>
        protected virtual ResultSet<T> ExecuteStringQuery(string query)
        {
            var request = Client.Search<T>(s => 
                s.Index(_indexLocation.ReadAlias)
                .Query(q => q.Raw(query))
                .Skip((int)_skip)
                .Size((int)_take)
                .Sort(GetSortDescriptor));
            
            return new ResultSet<T>(request.Documents.ToList(), (uint)request.Total);
        }

        /// <summary>
        /// NEST descriptors change in place, so the index, skip, size and sort set here replace any
        /// the caller put on the same descriptor object.
        /// </summary>
        protected virtual ResultSet<T> ExecuteNestQuery(SearchDescriptor<T> query)
        {
            var request = Client.Search<T>(s => 
                query.Index(_indexLocation.ReadAlias)
                .Skip((int)_skip)
                .Size((int)_take)
                .Sort(GetSortDescriptor));
            
            return new ResultSet<T>(request.Documents.ToList(), (uint)request.Total);
        }

        /// <summary>
        /// take overrides the stored page size; SearchFirst passes 1 or 2. The sort descriptor is
        /// created once and filled by GetSortDescriptor.
        /// </summary>
        protected virtual SearchDescriptor<T> GetSearchDescriptor(int? take = null)
        {
            var result = new SortDescriptor<T>();
          

            return new SearchDescriptor<T>()
                .Index(_indexLocation.ReadAlias)
                .Query(a => CompileQuery())
                .Skip((int)_skip)
                .Take(take ?? (int)_take)
                .Sort(a => GetSortDescriptor(result));
        }

        /// <summary>
        /// Folds _sortings into the given descriptor in list order. Also passed as a method group
        /// to Sort, where NEST supplies a fresh descriptor.
        /// </summary>
        protected virtual SortDescriptor<T> GetSortDescriptor(SortDescriptor<T> result)
        {
            return _sortings
                .Aggregate(result, (acc, sorting) =>
                {
                    FieldSortDescriptor<T> fsd;
                    // A prefix marks a sort on a nested field: Sorting("Price", "Variants",
                    // Descending) sorts on "Variants.Price" with nested path "Variants".
                    if (sorting.Prefix != null)
                    {
                         fsd = new FieldSortDescriptor<T>()
                            .Field($"{sorting.Prefix}.{sorting.FieldName}")
                            .Nested(n => n.Path(sorting.Prefix));
                        
                        
                    }
                    else
                    {
                        fsd = new FieldSortDescriptor<T>().Field(sorting.FieldName);
                    }

                    if(sorting.Direction == SortDirection.Ascending)
                    {
                        fsd = fsd.Ascending();
                    }
                    else
                    {
                        fsd = fsd.Descending();
                    }


                    // Field appends a sort key, so keys keep the order of the OrderBy calls.
                    return acc.Field(_ => fsd);
                });
        }

        /// <summary>
        /// Scans the entire index to find the maximum values for targeted range facets. It then automatically
        /// infers suitable ranges from the min-max results. Only range facets declared "AutomaticRanges" will be
        /// subject to this process, all other facets remain untouched.
        /// </summary>
        protected virtual Dictionary<string, IFacetDefinition> EnsureFacetRangesOnAllRangeFacets(Dictionary<string, IFacetDefinition> facetDefinitions)
        {
            var aggregations = new AggregationDictionary();
            // Lazy query over the same dictionary; both loops below enumerate it, and only Ranges
            // is reassigned, so both see the same facets.
            var rangeFacetsWithAutomatedRanges = facetDefinitions.Where(x=>x.Value.AutomaticRanges);

            foreach (var range in rangeFacetsWithAutomatedRanges)
            {
                // Each aggregation is named by its facet key, which is also how the result is read
                // back below.
                aggregations.Add(range.Key, BuildMaxAggregations(range.Key));
            }
            
            // One size-0 request covers all automatic-range facets at once.
            var maxValues = FindMaxValues(aggregations);

            foreach (var range in rangeFacetsWithAutomatedRanges)
            {
                // Reads the top-level max aggregate first and, if that is null, the max inside the
                // nested aggregation of the same key.
                var maxAggregate = maxValues.Aggregations.Max(range.Key) ?? maxValues.Aggregations.Children(range.Key).Max(range.Key);
                // With no values in the index the max is null and GetValueOrDefault passes 0;
                // precision and count come from the facet definition. The dictionary entry is
                // changed in place.
                facetDefinitions[range.Key].Ranges = new RangeCalculator().CalculateRanges(maxAggregate.Value.GetValueOrDefault(), range.Value.AutomaticRangePrecision, range.Value.AutomaticRangeCount);
            }
            return facetDefinitions;
        }

        /// <summary>
        /// The max aggregation uses the facet key as both its name and its field. Only keys that
        /// decompose into field and tag get a nested wrapper, with the field part as path.
        /// </summary>
        private AggregationBase BuildMaxAggregations(string facetKey)
        {
            var fieldNameAndFacetTag = facetKey.DecomposeFacetKey();
            var isNested = fieldNameAndFacetTag.IsFacetKey;
            var nameToSearch = fieldNameAndFacetTag.FieldName;

            var rootAggregation = new MaxAggregation(facetKey, facetKey);

            if (! isNested)
            {
                return rootAggregation;
            }

            var nestedAggregation = new NestedAggregation(facetKey){
                Path = nameToSearch, 
                Aggregations = rootAggregation
            };
            return nestedAggregation;
        }

        /// <summary>
        /// No query is set, so the max covers every document in the read alias; Size(0) returns
        /// aggregations without any hits.
        /// </summary>
        private ISearchResponse<T> FindMaxValues(AggregationDictionary aggregations)
        {
            return Client.Search<T>(x => 
                x.Index(_indexLocation.ReadAlias)
                .Aggregations(f=> new AggregationContainer{Aggregations = aggregations}).Size(0));
        }

        /// <summary>
        /// Needs the compiled or raw-string query; a caller's descriptor is rejected because its
        /// aggregations would have to be built by hand.
        /// </summary>
        public FacetResultSet<T> ToFacets(bool includeResults = true)
        {
            return _log.Measure(withTiming =>
            {
                withTiming.Log($"Using index named {_indexLocation.ReadAlias}");

                // Built even when there is no raw string; it is used below only when _rawQuery is
                // non-empty, otherwise the compiled predicates are used.
                var rawStringQuery = new RawQuery(_rawQuery);
                var query = CompileQuery();
                withTiming.Log("Converted BOLT query to Nest query.");

                Dictionary<string, IFacetDefinition> _facetDefinitions;

                if (_nestQuery != null)
                {
                    throw new NotSupportedException("Nest raw queries are not supported in ToFacets, if you want to use faceted search with raw queries consider using JSON, otherwise specify aggregations yourself as a part of the query.");
                }
                else
                {
                    _facetDefinitions = EnsureFacetRangesOnAllRangeFacets(_definition.GetFacets());
                    withTiming.Log("Determined automatic ranges.");
                    // The drill-down query becomes the post filter, which narrows the returned
                    // hits but not the aggregations; the aggregation filters go into
                    // CompileDrillSideways together with the definitions that hold the computed
                    // ranges.
                    var aggregationEngine = new AggregationEngine(_facets, EnsureFacetRangesOnAllRangeFacets(_definition.GetFacets()));
                    var compiledDrillDown = aggregationEngine.CompileDrillDownQuery();

                    var compiledFilters = aggregationEngine.CompileAggregationFilters();


                    var request = Client.Search<T>(s => s
                        .Index(_indexLocation.ReadAlias)
                        .Query(x => !string.IsNullOrEmpty(_rawQuery) ? rawStringQuery : query)
                        .Skip((int)_skip)
                        .Size((int)_take)
                        .Sort(GetSortDescriptor)
                        .Aggregations(aggregations => aggregationEngine.CompileDrillSideways<T>(aggregations, _facetDefinitions, compiledFilters))
                        .PostFilter(x => compiledDrillDown)
                        .Size((int)_take)
                    );

                    withTiming.Log($"ES returned {request.Hits.Count} of {request.Total} total hits. ES itself took {request.Took}ms ");

                    // With includeResults false no documents are returned, but the total hit count
                    // and the facets still are.
                    var queryMatchingDocuments = includeResults ? request.Documents.ToList() : new List<T>();

                    // With no aggregations in the response, the result carries documents and total
                    // but an empty facet list.
                    if (!request.Aggregations.Any())
                        return new FacetResultSet<T>(
                            queryMatchingDocuments, 
                            (uint)request.Total, 
                            new List<Facet>());

                    // The culture name picks each facet's display name.
                    var facets = ExtractFacets(request, _facetDefinitions, _indexLocation.CultureInfo.Name);
                    withTiming.Log("Extracted facets");

                    return new FacetResultSet<T>(queryMatchingDocuments, (uint)request.Total, facets);
                }
            });
        }

        /// <summary>
        /// data is dynamic because range and terms aggregates are both passed here and only their
        /// Buckets are read.
        /// </summary>
        private Facet ExtractFacet(dynamic data, IFacetDefinition facetDefinition, string cultureCode)
        {
            var facetValues = new List<FacetValue>();

            foreach (var bucket in data.Buckets)
            {
                // Buckets with a null or empty key are dropped, so they add neither a value nor to
                // the total.
                if (!string.IsNullOrEmpty(bucket.Key))
                {
                    facetValues.Add(new FacetValue()
                    {
                        Count = (uint)bucket.DocCount,
                        Value = bucket.Key
                    });
                }

            }

            if (!facetValues.Any())
            {
                // Null tells ExtractFacets to omit a facet with no usable buckets.
                return null;
            }

            return new Facet()
            {
                Name = facetDefinition.Field.Name,
                DisplayName = facetDefinition.Field.GetDisplayName(cultureCode),
                FacetValues = facetValues,
                TotalCount = (uint)facetValues.Sum(x => x.Count)
            };
        }

        /// <summary>
        /// Walks the definitions in the dictionary's order, so facets come back in that order,
        /// skipping any ExtractFacet returns null for.
        /// </summary>
        private List<Facet> ExtractFacets(ISearchResponse<T> request, IDictionary<string, IFacetDefinition> facetDefinitions, string cultureCode)
        {
            var facets = new List<Facet>();

            foreach(var facet in facetDefinitions){

                if(facet.Value.IsRangeFacet()){
                    // Range facets are read as range aggregates, first directly under the facet's
                    // child bucket and otherwise from a nested aggregation with the same key.
                    var aggregation = request.Aggregations.Children(facet.Key).Range(facet.Key)
                        ?? request.Aggregations.Children(facet.Key).Nested(facet.Key).Range(facet.Key);
                    var foundFacet = ExtractFacet(aggregation, facet.Value, cultureCode);

                    if (foundFacet != null)
                    {
                        facets.Add(foundFacet);
                    }

                }else{
                    // All other facets are read as terms aggregates, using the same
                    // direct-then-nested lookup.
                    var aggregation = request.Aggregations.Children(facet.Key).Terms(facet.Key)
                        ?? request.Aggregations.Children(facet.Key).Nested(facet.Key).Terms(facet.Key);
                    var foundFacet = ExtractFacet(aggregation, facet.Value, cultureCode);

                    if (foundFacet != null)
                    {
                        facets.Add(foundFacet);
                    }
                }

            }

            return facets;
        }

        /// <summary>
        /// Fetches one hit; Enumerable.First throws when nothing matches.
        /// </summary>
        public T First()
        {
            var searchResponse = this.SearchFirst();

            return searchResponse.Documents.First();
        }

        /// <summary>
        /// Always builds the request from the compiled predicates with GetSearchDescriptor, so a
        /// raw string, a caller's descriptor and facet drill-downs play no part here.
        /// </summary>
        protected virtual ISearchResponse<T> SearchFirst(int take = 1)
        {
            var request = Client.Search<T>(a => this.GetSearchDescriptor(take));

            if (!request.IsValid)
            {
                throw new QueryException(request);
            }

            return request;
        }

        /// <summary>
        /// Same one-hit request as First, but returns default instead of throwing when nothing
        /// matches.
        /// </summary>
        public T FirstOrDefault()
        {
            var searchResponse = this.SearchFirst();

            return searchResponse.Documents.FirstOrDefault();
        }

        /// <summary>
        /// Fetches two hits so that Single can see a second match and throw; with one hit fetched a
        /// duplicate would go unnoticed.
        /// </summary>
        public T Single()
        {
            var searchResponse = this.SearchFirst(take : 2);

            return searchResponse.Documents.Single();
        }

        /// <summary>
        /// Two hits again: none gives default, one gives that document, two make SingleOrDefault
        /// throw.
        /// </summary>
        public T SingleOrDefault()
        {
            var searchResponse = this.SearchFirst(take : 2);

            return searchResponse.Documents.SingleOrDefault();
        }

        /// <summary>
        /// Sets the facets to drill down on.
        /// </summary>
        /// <param name="facets">Already drilled facets</param>
        /// <returns>The same search object, with the facets applied.</returns>
        public IRawSearch<T> Where(FacetDictionary facets)
        {
            // Replaces any earlier facet selection instead of merging with it.
            _facets = facets;
            return this;
        }

        /// <summary>
        /// Performs a suggestions search. This search optionally triggers a fuzzy match. Normally, your query will
        /// include more than just a search for suggestions (name, description, match on variant sku etc). In those cases, use
        /// regular Search to obtain more than 1 field.
        /// </summary>
        /// <param name="field">The primary/analyzed field you which to match against. Documents matching on this field will be
        /// included.</param>
        /// <param name="value">The value used by the match query.</param>
        public SuggestionResultSet<T> ToSuggestions(string field, string value, bool fuzzySuggestions = false)
        {
            return _log.Measure(withTiming =>
            {
                withTiming.Log($"Using index named {_indexLocation.ReadAlias}");

                // Searches the ".suggest" subfield of the given field; Where predicates, sorting
                // and facets are not used here.
                var query = SelectSuggestionsQuery(field, value, fuzzySuggestions);

                // Hits are read as their fields by name, not as T, so the field can be looked up by name (the abstract
                // Models.Model can't be made from a hit).
                var request = Client.Search<Dictionary<string, object>>(s => s
                    .Index(_indexLocation.ReadAlias)
                    .Query(q => query)
                    .Skip((int)_skip)
                    .Size((int)_take)
                );

                withTiming.Log($"ES returned {request.Hits.Count} of {request.Total} total hits in {request.Took} ms.");


                // The returned terms come from the stored field value in each hit, not from the
                // suggest subfield, and duplicates are removed.
                var terms = request.Documents.ToList().Select(x => x[field].ToString()).Distinct();

                return new SuggestionResultSet<T>(terms);
            });
        }

        /// <summary>
        /// Without fuzzy matching, match_phrase_prefix treats the last word as a prefix, so "red
        /// sh" matches "red shoes"; the fuzzy query sets no fuzziness of its own.
        /// </summary>
        private QueryContainer SelectSuggestionsQuery(string field, string value, bool fuzzySuggestions)
        {
            var fieldToSearch = field + ".suggest";

            if (fuzzySuggestions)
                return new Nest.FuzzyQuery() { Field = fieldToSearch, Value = value };
            else
                return new MatchPhrasePrefixQuery()
                {
                    Field = fieldToSearch,
                    Query = value
                };
        }

        /// <summary>
        /// Only stored here; the predicate is compiled when a terminal method runs, so an
        /// unsupported expression throws there and not at this call.
        /// </summary>
        public ISearch<T> Where(Expression<Func<T, bool>> predicate)
        {
            _predicates.Add( predicate);

            return this;
        }
    }
}
