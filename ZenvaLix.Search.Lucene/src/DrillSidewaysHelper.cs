/*
 * Computes facet counts for a drill-sideways search, mixing taxonomy counts with numeric range
 * counts. The constructor loads the configured facet options once. BuildFacetsResult, called by
 * the base DrillSideways during a search, counts taxonomy facets from the drill-down collector and
 * adds a range count for every option that IsRangeFacet marks. It then builds one result per
 * sideways dimension from that dimension's own collector. GetValueSource picks the Lucene field
 * reader for a range facet from its CLR type.
 */
using Lucene.Net.Facet;
using Lucene.Net.Facet.Range;
using Lucene.Net.Facet.Taxonomy;
using Lucene.Net.Queries.Function;
using Lucene.Net.Queries.Function.ValueSources;
using Lucene.Net.Search;
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Search.Extensions;

namespace ZenvaLix.Search.Lucene
{
    public class DrillSidewaysHelper : DrillSideways
    {
        private readonly ILuceneIndexReader _indexReader;
        private readonly string _priceGroupName;

        private readonly Dictionary<string, ZenvaLix.Search.Facets.FacetOptions> _definitionFacets;

        /// <summary>
        /// Rebuilt from _definitionFacets on every read, which includes once per pass of the
        /// sideways loop in BuildFacetsResult.
        /// </summary>
        private List<string> DefinedRangeFacets =>
            (from x in _definitionFacets.Where(x => x.Value.IsRangeFacet()) select x.Key).ToList();

        public DrillSidewaysHelper(ILuceneIndexReader indexReader, IndexSearcher s, TaxonomyReader tr, string priceGroupName) 
            : base(s, indexReader.FacetsConfig, tr)
        {
            _indexReader = indexReader;
            _priceGroupName = priceGroupName;

            _definitionFacets = indexReader.GetFacetsOptions();
        }

        protected override global::Lucene.Net.Facet.Facets BuildFacetsResult(FacetsCollector drillDownCollector, FacetsCollector[] drillSidewaysCollectors,
            string[] drillSidewaysFacets)
        {
            IDictionary<string, global::Lucene.Net.Facet.Facets> drillSidewaysFacetsResults = new Dictionary<string, global::Lucene.Net.Facet.Facets>();

            // Serves as the MultiFacets fallback for any dimension that has no entry in
            // drillSidewaysFacetsResults.
            global::Lucene.Net.Facet.Facets drillDownFacets = new FastTaxonomyFacetCounts(m_taxoReader, m_config, drillDownCollector);

            foreach (var definitionFacet in _definitionFacets.Where(x => x.Value.IsRangeFacet()))
            {
                // Both bounds are inclusive, so a value equal to a shared boundary, such as 100 in
                // ranges 0–100 and 100–200, is counted in both ranges.
                var facetRanges = definitionFacet.Value.Ranges.Select(x => new DoubleRange(x.Label, x.From, true, x.To, true));
                string fieldName;

                // When HasPrices reports true and its field name equals this facet key, values are
                // read from the field named by the price group given at construction instead of
                // from the key.
                var valueSource = _indexReader.HasPrices(out fieldName) && definitionFacet.Key == fieldName
                    ? new DoubleFieldSource(_priceGroupName)
                    : GetValueSource(definitionFacet.Key, definitionFacet.Value.FacetFieldType);

                var drillDownFacetCounts = new DoubleRangeFacetCounts(
                    definitionFacet.Key,
                    valueSource,
                    drillDownCollector,
                    facetRanges.ToArray());

                // This entry uses the drill-down collector; a sideways entry for the same key
                // below overwrites it, so a dimension being drilled into is counted without its
                // own constraint.
                drillSidewaysFacetsResults[definitionFacet.Key] = drillDownFacetCounts;
            }

            if (drillSidewaysCollectors != null)
            {
                // drillSidewaysCollectors and drillSidewaysFacets are indexed in parallel: entry i
                // is the collector for dimension i.
                for (var index = 0; index < drillSidewaysCollectors.Length; index++)
                {
                    // Range dimensions are counted over their sideways collector; every other
                    // dimension falls back to taxonomy counts.
                    if (DefinedRangeFacets.Contains(drillSidewaysFacets[index])
                        && _definitionFacets.TryGetValue(drillSidewaysFacets[index], out var facetOptions))
                    {
                        var facetRanges = facetOptions.Ranges.Select(x => new DoubleRange(x.Label, x.From, true, x.To, true));
                        string fieldName;

                        var valueSource = _indexReader.HasPrices(out fieldName) && fieldName == drillSidewaysFacets[index]
                            ? new DoubleFieldSource(_priceGroupName)
                            : GetValueSource(drillSidewaysFacets[index], facetOptions.FacetFieldType);

                        drillSidewaysFacetsResults[drillSidewaysFacets[index]] = new DoubleRangeFacetCounts(
                            drillSidewaysFacets[index],
                            valueSource,
                            drillSidewaysCollectors[index],
                            facetRanges.ToArray());
                    }
                    else
                    {
                        drillSidewaysFacetsResults[drillSidewaysFacets[index]] =
                            new FastTaxonomyFacetCounts(m_taxoReader, m_config, drillSidewaysCollectors[index]);
                    }
                }
            }

            // With no range facets and no sideways dimensions, the plain taxonomy counts are
            // returned directly.
            if (!drillSidewaysFacetsResults.Any()) return drillDownFacets;
            return new MultiFacets(drillSidewaysFacetsResults, drillDownFacets);
        }

        /// <summary>
        /// Types accepted by IsList resolve through their first generic argument and those accepted
        /// by IsDictionary through their second, the value type. Decimal maps to a double source.
        /// </summary>
        private ValueSource GetValueSource(string key, Type facetFieldType)
        {
            switch (facetFieldType)
            {
                case Type t when t == typeof(int):
                    return new Int32FieldSource(key);
                case Type t when t == typeof(long):
                    return new Int64FieldSource(key);
                case Type t when t == typeof(double):
                    return new DoubleFieldSource(key);
                case Type t when t == typeof(decimal):
                    return new DoubleFieldSource(key);
                case Type t when t == typeof(float):
                    return new SingleFieldSource(key);
                case Type t when t.IsList():
                    return GetValueSource(key, t.GetGenericArguments()[0]);
                case Type t when t.IsDictionary():
                    return GetValueSource(key, t.GetGenericArguments()[1]);
                default:
                    // Any other type, including a collection whose element type is unsupported,
                    // ends here and fails the whole facet build.
                    throw new NotSupportedException("The type " + facetFieldType.Name + " is not supported for range facets!");
            }
        }
    }
}
