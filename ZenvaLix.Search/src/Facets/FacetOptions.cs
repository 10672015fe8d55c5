/*
 * Per-facet settings: multi-value flag, optional numeric ranges, and the field type registration
 * resolves.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Search.Facets
{
    public class FacetOptions
    {
        public Boolean HasMultipleValue { get; set; }

        public List<Range> Ranges { get; set; }

        public Type FacetFieldType { get; set; }
    }
}
