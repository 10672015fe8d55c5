/*
 * Counts facets for a drill-sideways search in which some dimensions are numeric ranges rather
 * than taxonomy categories. At construction it reads the facet definitions from the deserializer.
 * For each range facet that has no ranges but allows automatic ones, it runs the query once,
 * sorted descending, to find the largest value and passes that value to RangeCalculator. When
 * results are built, range dimensions are counted with DoubleRangeFacetCounts, using a value
 * source chosen from the field's CLR type. All other dimensions get taxonomy counts, and
 * everything is combined in a MultiFacets.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using Lucene.Net.Search;
using Lucene.Net.Facet;
using Lucene.Net.Facet.Range;
using Lucene.Net.Facet.Taxonomy;
using Lucene.Net.Facet.Taxonomy.WriterCache;
using Lucene.Net.Queries.Function;
using Lucene.Net.Queries.Function.ValueSources;
using ZenvaLix.Search.Extensions;
using ZenvaLix.Search.Facets;
using ZenvaLix.Search.Lucene.Extensions;
using Range = ZenvaLix.Search.Facets.Range;

namespace ZenvaLix.Search.Lucene
{
    public class DrillRangesSideways : DrillSideways
    {
        /// <summary>
        /// Facet definitions keyed by dimension name; for range entries, EnsureFacetRanges may fill
        /// in Ranges in place.
        /// </summary>
        private readonly Dictionary<string, IFacetDefinition> _definitionFacets;
        
        public DrillRangesSideways(Query resultingQuery, IDeserializer deserializer, IndexSearcher s, TaxonomyReader tr) : base(s, deserializer.FacetsConfig, tr)
        {
            _definitionFacets = deserializer.GetFacets();
            // Runs after the base constructor has set m_searcher, which the automatic range lookup
            // searches with, so ranges are in place before BuildFacetsResult reads them.
            EnsureFacetRangesOnAllRangeFacets(resultingQuery);
        }

        
        /// <summary>
        /// Rebuilt from _definitionFacets on every access, so each sideways collector in
        /// BuildFacetsResult filters the dictionary again.
        /// </summary>
        private List<string> DefinedRangeFacets => _definitionFacets.Where(x => x.Value.IsRangeFacet())
            .Select(x => x.Key)
            .ToList();
        
        protected override global::Lucene.Net.Facet.Facets BuildFacetsResult(FacetsCollector drillDownCollector, FacetsCollector[] drillSidewaysCollectors, string[] drillSidewaysFacets)
        {
            var facetResults = 
                new Dictionary<string, global::Lucene.Net.Facet.Facets>();
            // Taxonomy counts over the drill-down hits; serves as the fallback for any dimension
            // missing from facetResults, and is returned alone when there are no range facets and
            // no sideways collectors.
            global::Lucene.Net.Facet.Facets drillDownResult = new FastTaxonomyFacetCounts(m_taxoReader, m_config,
                drillDownCollector);
            foreach (var keyValue in _definitionFacets.Where(x => x.Value.IsRangeFacet()))
            {
                // Both ends are inclusive, so a value equal to a boundary shared by two adjacent
                // ranges is counted in both.
                var doubleRanges = keyValue.Value.Ranges.Select(x => new DoubleRange(x.Label, x.From, true, x.To, true));
                ValueSource valueSource =  GetValueSource(keyValue.Key, keyValue.Value.Field.Type);


                
                DoubleRangeFacetCounts drfc =
                    new DoubleRangeFacetCounts(keyValue.Key, valueSource, drillDownCollector, doubleRanges.ToArray());
                // Range dimensions are first counted on the drill-down hits; a sideways collector
                // for the same dimension replaces this entry below.
                facetResults[keyValue.Key] = drfc;
            }

            if (drillSidewaysCollectors != null)
            {
                
                // drillSidewaysFacets[i] names the dimension that collector i was gathered for, so
                // counts for that dimension ignore its own drill-down restriction.
                for (int i = 0; i < drillSidewaysCollectors.Length; i++)
                {
                    
                    if ( // Is defined RangeFacet
                        DefinedRangeFacets.Contains(drillSidewaysFacets[i]) 
                        // Found range facet definition
                        && _definitionFacets.TryGetValue(drillSidewaysFacets[i], out var rangeFacetDefinition))
                    {
                        var doubleRanges = rangeFacetDefinition.Ranges.Select(x => new DoubleRange(x.Label, x.From, true, x.To, true));
                        var valueSource =  GetValueSource(drillSidewaysFacets[i], rangeFacetDefinition.Field.Type);
                        facetResults[drillSidewaysFacets[i]] = new DoubleRangeFacetCounts(drillSidewaysFacets[i],
                            valueSource,
                           drillSidewaysCollectors[i], doubleRanges.ToArray());
                    }
                    else
                    {
                        // Non-range dimensions get taxonomy counts from their own sideways
                        // collector.
                        facetResults[drillSidewaysFacets[i]] = new FastTaxonomyFacetCounts(m_taxoReader, m_config,
                            drillSidewaysCollectors[i]);
                    }
                }
            }

            if (!facetResults.Any())
            {
                return drillDownResult;
            }

            // Dimensions in facetResults use their own counts; any other requested dimension falls
            // through to drillDownResult.
            return new MultiFacets(facetResults, drillDownResult);
        }

        /// <summary>
        /// Fills facetDefinition.Ranges in place only when it is empty and AutomaticRanges is set;
        /// otherwise the definition is left untouched.
        /// </summary>
        protected virtual void EnsureFacetRanges(Query query, string fieldName, IFacetDefinition facetDefinition)
        {
            // If the developer has defined ranges, do not overwrite
            if (facetDefinition.Ranges.Any())
            {
                return;
            }

            if (!facetDefinition.AutomaticRanges)
            {
                return;
            }

            facetDefinition.Ranges = ExtractFacetRanges(query,
                fieldName,
                facetDefinition.Field.Type, facetDefinition.AutomaticRangePrecision,
                facetDefinition.AutomaticRangeCount);
        }

        protected virtual void EnsureFacetRangesOnAllRangeFacets(Query query)
        {
            foreach (var facet in _definitionFacets.Where(x => x.Value.IsRangeFacet()))
            {
                var sw = Stopwatch.StartNew();

                EnsureFacetRanges(query, facet.Key, facet.Value);
                sw.Stop();


            }
        }
        

        /// <summary>
        /// Finds the highest value of the field among the query's hits and turns it into ranges.
        /// The sort is reversed (descending), so a search for one hit returns the document with the
        /// maximum. Decimal fields are sorted as strings on a companion field with a _sort suffix,
        /// but the value is read from the stored field itself. If nothing matches, or the top
        /// document has no stored field of that name, max stays 0 and RangeCalculator receives 0.
        /// </summary>
        protected virtual List<Range> ExtractFacetRanges(Query query, string fieldName, Type fieldType, uint precision, uint count)
        {
            SortField CreateSortField(string s, Type type)
            {
                var sortField = fieldType == typeof(decimal) ? new SortField(s+"_sort", FindSortFieldType(type), true
                    // We will only ever sort on one field for number range calculation.
                    ) : new SortField(s, FindSortFieldType(type), true
                    // We will only ever sort on one field for number range calculation.
                );

                return sortField;
            }

            double max = 0;
            var topFieldDocs = m_searcher.Search(query, 1, new Sort(CreateSortField(fieldName, fieldType)));
            if (topFieldDocs.TotalHits > 0)
            {
                if (m_searcher.Doc(topFieldDocs.ScoreDocs[0].Doc).TryGetField(fieldName, out var luceneField))
                {
                    max = GetFieldValue(luceneField, fieldType);
                }
            }

            return new RangeCalculator().CalculateRanges(max, precision, count);
        }

        /// <summary>
        /// Converts the top document's stored value to double according to the declared CLR type;
        /// nullable forms map like their underlying type, and any other type throws.
        /// </summary>
        private double GetFieldValue(global::Lucene.Net.Index.IIndexableField field, Type fieldType)
        {
            switch (fieldType)
            {
                case var _ when fieldType == typeof(int) || fieldType == typeof(int?):
                    return field.GetInt32ValueOrDefault();
                case var _ when fieldType == typeof(long) || fieldType == typeof(long?):
                    return field.GetInt64ValueOrDefault();
                case var _ when fieldType == typeof(float) || fieldType == typeof(float?):
                    return field.GetSingleValueOrDefault();
                case var _ when fieldType == typeof(double) || fieldType == typeof(double?):
                    return field.GetDoubleValueOrDefault();
                case var _ when fieldType == typeof(decimal) || fieldType == typeof(decimal?):
                    return Convert.ToDouble(GetDecimalOrDefault(field));
                default:
                    throw new NotSupportedException("This type is not supported for automatic facet range calculation");
            }
        }

        /// <summary>
        /// Parses the stored string with DecimalFormatter; a null field, a null value or any
        /// exception during parsing yields defaultValue, which is 0 unless given.
        /// </summary>
        private decimal GetDecimalOrDefault(global::Lucene.Net.Index.IIndexableField field, decimal defaultValue = 0)
        {
            try
            {
                var value = field?.GetStringValue();
                return value == null ? defaultValue : DecimalFormatter.ParseDecimal(value);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Decimal maps to STRING sorting to match the string-based _sort field used in
        /// ExtractFacetRanges; any type outside the five numerics and their nullable forms throws.
        /// </summary>
        protected virtual SortFieldType FindSortFieldType(Type m)
        {
            switch (m)
            {
                case var _ when m == typeof(int) || m == typeof(int?):
                    return SortFieldType.INT32;
                case var _ when m == typeof(long) || m == typeof(long?):
                    return SortFieldType.INT64;
                case var _ when m == typeof(float) || m == typeof(float?):
                    return SortFieldType.SINGLE;
                case var _ when m == typeof(double) || m == typeof(double?):
                    return SortFieldType.DOUBLE;
                case var _ when m == typeof(decimal)|| m == typeof(decimal?):
                    return SortFieldType.STRING;
                default:
                    throw new NotSupportedException("This type is not supported for sorting");
            }
        }

        /// <summary>
        /// Chooses how DoubleRangeFacetCounts reads per-document values of the field named key,
        /// with decimal read as a double field. For a list the element type decides, and for a
        /// dictionary the value type, by recursing on that generic argument: List&lt;long&gt;
        /// resolves to Int64FieldSource, and Dictionary&lt;string,int&gt; to Int32FieldSource.
        /// Recursion continues until a numeric type matches or the exception is reached.
        /// </summary>
        protected virtual ValueSource GetValueSource(string key, Type facetFieldType)
        {
            switch (facetFieldType)
            {
                case var intType when intType == typeof(int)|| intType == typeof(int?):
                    return new Int32FieldSource(key);
                case var longType when longType == typeof(long) || longType == typeof(long?):
                    return new Int64FieldSource(key);
                case var doubType when doubType == typeof(double) || doubType == typeof(double?):
                    return new DoubleFieldSource(key);
                case var decType when decType == typeof(decimal) || decType == typeof(decimal?):
                    return new DoubleFieldSource(key);
                case var floatType when floatType == typeof(float) || floatType == typeof(float?):
                    return new SingleFieldSource(key);
                case var type when type.IsList():
                    return GetValueSource(key, type.GetGenericArguments()[0]);
                case var type when type.IsDictionary():
                    return GetValueSource(key, type.GetGenericArguments()[1]);
                default:
                    throw new NotSupportedException($"The type {facetFieldType.Name} is not supported for range facets!");
            }
        }
    }
}
