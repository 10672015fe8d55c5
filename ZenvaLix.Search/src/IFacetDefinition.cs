using System.Collections.Generic;
using ZenvaLix.Search.Facets;

namespace ZenvaLix.Search
{
    /// <summary>
    /// Facet settings of one field, whatever the model type (see FacetDefinition&lt;T&gt;).
    /// </summary>
    public interface IFacetDefinition
    {
        bool AutomaticRanges { get; }
        List<Range> Ranges { get; set; }
        uint AutomaticRangePrecision { get; }
        uint AutomaticRangeCount { get; }
        IFieldDefinition Field { get; }
    }
}
