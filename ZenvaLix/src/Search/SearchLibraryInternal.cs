using System.Collections.Generic;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Runtime;
using ZenvaLix.Search.Facets;

namespace ZenvaLix.Search
{
	/// <summary>
	/// Every method is a virtual placeholder. The list methods return empty lists and the others
	/// return null, so callers must handle null.
	/// </summary>
	public class SearchLibraryInternal
	{
		/// <summary>
		/// Returns the products for the category.
		/// </summary>
		public virtual IList<ZenvaLix.Documents.Product> GetProductsFor(Category category, IList<Facet> facets)
		{
			return new List<ZenvaLix.Documents.Product>();
		}

		public virtual IList<Facet> GetFacetsFor(Category category, IList<Facet> facets)
		{
			return new List<Facet>();
		}

		/// <summary>
		/// Entry point for just about any search based query, begins a faceted search.
		/// </summary>
		public virtual IFacetedQueryable<ZenvaLix.Documents.Product> FacetedQuery()
		{
			return null;
		}

		public virtual IList<ZenvaLix.Documents.Product> GetProductsByName(string productName)
		{
			return null;
		}

		public virtual IList<string> GetProductNameSuggestions(string searchTerm)
		{
			return null;
		}
	}
}
