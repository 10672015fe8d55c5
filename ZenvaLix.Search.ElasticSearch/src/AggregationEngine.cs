/*
 * Builds the NEST query and aggregation objects for faceted search from the selected facet values
 * and the known facet definitions. Selected values become terms filters or numeric range filters,
 * wrapped in a nested query when the facet key has a dot. CompileDrillDownQuery combines all of
 * them with must so that hits match every selection. CompileDrillSideways adds one filter
 * aggregation per facet, and it uses the per-facet filters from CompileAggregationFilters. Each
 * facet's counts are filtered by every selection except its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nest;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Facets;

namespace ZenvaLix.Search.ElasticSearch
{
    public class AggregationEngine
    {
        private readonly FacetDictionary _facets;
        private readonly Dictionary<string, IFacetDefinition> _facetDefinitions;

        internal AggregationEngine(FacetDictionary facets, Dictionary<string, IFacetDefinition> facetDefinitions)
        {
            _facets = facets;
            _facetDefinitions = facetDefinitions;
        }

        /// <summary>
        /// For each definition, the filter keeps every entry in filters whose key differs from this
        /// facet. With color and size selected, the color aggregation is filtered only by size, so
        /// the other color options still get counts. When no other filters remain, a raw empty bool
        /// query is used as the filter.
        /// </summary>
        internal AggregationContainerDescriptor<T> CompileDrillSideways<T>(
            AggregationContainerDescriptor<T> aggs,
            Dictionary<string, IFacetDefinition> facetDefinitions,
            Dictionary<string, QueryContainer> filters
            )
            where T : class
        {
            foreach (KeyValuePair<string, IFacetDefinition> facetDefinition in facetDefinitions)
            {
                IEnumerable<QueryContainer> otherFacetsFilters = filters.Where(x => !x.Key.Equals(facetDefinition.Key)).Select(f => f.Value);
                QueryContainer queryFilter = otherFacetsFilters.Any() ? new BoolQuery { Must = otherFacetsFilters } : new RawQuery { Raw = "{\"bool\":{}}" };

                aggs.Filter(facetDefinition.Key, filteredAggregation => new FilterAggregation(facetDefinition.Key)
                {
                    Filter = queryFilter,
                    Aggregations = CompileAggregation(facetDefinition)
                });
            }

            return aggs;
        }

        /// <summary>
        /// Returns one filter per selected facet, keyed by facet key, for use by
        /// CompileDrillSideways. A selected key with no definition throws NotSupportedException
        /// through GetFacetDefinition.
        /// </summary>
        internal Dictionary<string, QueryContainer> CompileAggregationFilters()
        {
            var filters = new Dictionary<string, QueryContainer>();
            foreach (var selectedFacet in _facets)
            {
                filters.Add(selectedFacet.Key, GetFacetDefinition(selectedFacet.Key).IsRangeFacet() ? CompileRangeFilter(selectedFacet) : CompileTermsFilter(selectedFacet));
            }
            return filters;
        }

        private QueryContainer CompileTermsFilter(KeyValuePair<string, IEnumerable<string>> selectedFacet)
        {
            var terms = new TermsQuery
            {
                Field = selectedFacet.Key,
                Terms = selectedFacet.Value
            };
            QueryContainer nestedFilter = terms;
            return CompileNestedFilter(nestedFilter, selectedFacet.Key);
        }

        /// <summary>
        /// A key such as "variants.color" splits into two parts and is wrapped in a NestedQuery,
        /// with the path taken from DecomposeFacetKey; a key without a dot is returned unchanged.
        /// </summary>
        private QueryContainer CompileNestedFilter(QueryContainer query, string aggregationKey)
        {
            var isNested = aggregationKey.Split(new[] { '.' }).Length > 1;
            if (!isNested)
            {
                return query;
            }
            var nestedPath = aggregationKey.DecomposeFacetKey().Item2;
            query = new NestedQuery
            {
                Path = nestedPath,
                Query = query
            };
            return query;
        }
        
        /// <summary>
        /// The range aggregation is used only for a range facet that has at least one configured
        /// range; a range facet with an empty Ranges list falls back to a terms aggregation. A
        /// dotted key wraps the result in a NestedAggregation, the same way CompileNestedFilter
        /// does.
        /// </summary>
        private AggregationBase CompileAggregation(KeyValuePair<string, IFacetDefinition> facetDefinition)
        {
            AggregationBase aggregation = (facetDefinition.Value.IsRangeFacet() && facetDefinition.Value.Ranges.Count > 0)
                ? CompileRangeAggregation(facetDefinition)
                : CompileTermsAggregation(facetDefinition);
            var isNested = facetDefinition.Key.Split(new[] { '.' }).Length > 1;
            if (!isNested)
            {
                return aggregation;
            }
            var nestedPath = facetDefinition.Key.DecomposeFacetKey().Item2;
            var nestedAggregation = new NestedAggregation(facetDefinition.Key)
            {
                Path = nestedPath,
                Aggregations = aggregation
            };
            return nestedAggregation;
        }

        private AggregationBase CompileTermsAggregation(KeyValuePair<string, IFacetDefinition> facetDefinition)
        {
            return new TermsAggregation(facetDefinition.Key)
            {
                Field = facetDefinition.Key,
                Size = int.MaxValue
            };
        }

        private AggregationBase CompileRangeAggregation(KeyValuePair<string, IFacetDefinition> facetDefinition)
        {
            var aggregationRanges = ExtractAggregationRanges(facetDefinition.Value.Ranges);

            return new RangeAggregation(facetDefinition.Key)
            {
                Field = facetDefinition.Key,
                Ranges = aggregationRanges
            };
        }

        private IEnumerable<AggregationRange> ExtractAggregationRanges(List<Facets.Range> ranges)
        {
            return ranges.Select(range => new AggregationRange
            {
                From = range.From,
                To = range.To
            }).ToList();
        }

        /// <summary>
        /// Each label is parsed into a range and becomes a query with From inclusive and To
        /// exclusive. Several labels are combined with should, so a hit in any selected range
        /// matches. Any label that cannot be parsed throws, which stops the whole filter build.
        /// </summary>
        private QueryContainer CompileRangeFilter(KeyValuePair<string, IEnumerable<string>> selectedFacet)
        {
            var queryContainers = new List<QueryContainer>();
            Facets.Range parsedRange;
            foreach (var label in selectedFacet.Value)
            {
                if (Facets.Range.TryParseLabel(label.ToString(), out parsedRange))
                {
                    var queryRange = new NumericRangeQuery
                    {
                        Field = selectedFacet.Key,
                        GreaterThanOrEqualTo = parsedRange.From,
                        LessThan = parsedRange.To
                    };
                    QueryContainer nestedFilter = queryRange;
                    queryContainers.Add(CompileNestedFilter(nestedFilter, selectedFacet.Key));
                }
                else
                {
                    throw new NotSupportedException(string.Format("The facet: {0} with provided value: {1} is not a range facet, check the facet configuration.", selectedFacet.Key, label));
                }
            }

            return new BoolQuery
            {
                Should = queryContainers
            };
        }

        private IFacetDefinition GetFacetDefinition(string definitionKey)
        {
            IFacetDefinition definition;
            if (!_facetDefinitions.TryGetValue(definitionKey, out definition))
            {
                throw new NotSupportedException("The facet: " + definitionKey + " is not known. Did you set it up in the IndexDefinition?");
            }
            return definition;
        }

        /// <summary>
        /// Unknown facet keys throw the same NotSupportedException as GetFacetDefinition. Every
        /// selected facet filter goes into must, so results satisfy all selections at once.
        /// </summary>
        internal BoolQuery CompileDrillDownQuery()
        {
            var filters = new List<QueryContainer>();
            foreach (var selectedFacet in _facets)
            {
                IFacetDefinition definition;
                if (!_facetDefinitions.TryGetValue(selectedFacet.Key, out definition))
                {
                    throw new NotSupportedException("The facet: " + selectedFacet.Key + " is not known. Did you set it up in the IndexDefinition?");
                }

                filters.Add(definition.IsRangeFacet() ? CompileRangeFilter(selectedFacet) : CompileTermsFilter(selectedFacet));
            }

            return new BoolQuery { Must = filters };
        }
    }
}
