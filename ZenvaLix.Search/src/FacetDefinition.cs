/*
 * Holds facet settings for one field and is built fluently. Range appends a labelled bucket, and
 * AutoRanges switches on automatic ranges with a count and precision; each returns the same
 * instance for chaining.
 */
using System.Collections.Generic;
using ZenvaLix.Search.Facets;

namespace ZenvaLix.Search
{
    public class FacetDefinition<T> : IFacetDefinition
    {
        private readonly FieldDefinition<T> _field;

        public bool AutomaticRanges { get; set; }
        public List<Range> Ranges { get; set; } = new List<Range>();
        public uint AutomaticRangePrecision { get; set; } = 10;
        public uint AutomaticRangeCount { get; set; } = 5;

        public FacetDefinition(FieldDefinition<T> field)
        {
            _field = field;
        }

        public FacetDefinition<T> Range(string label)
        {
            Ranges.Add(new Range(label));
            return this;
        }

        /// <summary>
        /// Labels already in Ranges are left in place, so both settings can be present at once.
        /// </summary>
        public FacetDefinition<T> AutoRanges(uint count = 5, uint precision = 10)
        {
            AutomaticRanges = true;
            AutomaticRangePrecision = precision;
            AutomaticRangeCount = count;
            return this;
        }

        public IFieldDefinition Field => _field;
    }
}
