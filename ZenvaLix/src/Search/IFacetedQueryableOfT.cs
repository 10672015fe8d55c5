using System.Linq;

namespace ZenvaLix.Search
{
    /// <summary>
    /// A query over T that carries its chosen facets (see FacetedQueryable&lt;T&gt; and its extensions).
    /// </summary>
    public interface IFacetedQueryable<T> : IFacetedQueryable, IOrderedQueryable<T>
    {
    }
}
