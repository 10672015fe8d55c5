/*
 * One value of a facet and how many results carry it.
 */
namespace ZenvaLix.Search.Facets
{
    public class FacetValue
    {
        public string Value { get; set; }
        public uint Count { get; set; }
    }
}
