using System.Collections.Generic;
using ZenvaLix.Documents;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Search;
using ZenvaLix.Search.Facets;
using Category = ZenvaLix.EntitiesV2.Category;
using Product = ZenvaLix.Documents.Product;

namespace ZenvaLix.Api
{
  
    /// <summary>
    /// Static facade over the search operations; each call resolves SearchLibraryInternal from
    /// ObjectFactory and delegates to it unchanged.
    /// </summary>
    public static class SearchLibrary
    {
        private static SearchLibraryInternal SearchLibraryInternal
        {
            // Resolved on every access, not cached, so whatever lifetime the container registers
            // for SearchLibraryInternal applies to each call here.
            get { return ObjectFactory.Instance.Resolve<SearchLibraryInternal>(); }
        }

        #region Product ops
        /// <summary>
        /// Gets products from the search index using category and facets.
        /// By assigning categories and facets to products, you assign them to groups you can later search in.
        /// </summary>
        /// <param name="category"></param>
        /// <param name="facets"></param>
        /// <returns></returns>
        public static IList<Product> GetProductsFor(Category category, IList<Facet> facets)
        {
            // The category and facets are passed through as given; any filtering and null handling
            // happen in the resolved instance.
            return SearchLibraryInternal.GetProductsFor(category, facets);
        }

        /// <summary>
        /// Gets list of facets using category and given facets values.
        /// </summary>
        /// <param name="category"></param>
        /// <param name="facets"></param>
        /// <returns></returns>
        public static IList<Facet> GetFacetsFor(Category category, IList<Facet> facets)
        {
            return SearchLibraryInternal.GetFacetsFor(category, facets);
        }

        /// <summary>
        /// Gets the faceted queryable.
        /// </summary>
        /// <returns></returns>
        public static IFacetedQueryable<Product> FacetedQuery()
        {
            // Returns a faceted queryable over Product that callers can compose further before it
            // runs.
            return SearchLibraryInternal.FacetedQuery();
        }

        /// <summary>
        /// Performs a full text search on the search index and returns a list of Documents.Product.
        /// </summary>
        /// <param name="productName">The product name.</param>
        /// <returns></returns>
        public static IList<Product> GetProductsByName(string productName)
        {
           // The result is the Documents.Product type from the search index, not the EntitiesV2
           // entity, because the Documents namespace is the one imported here.
           return SearchLibraryInternal.GetProductsByName(productName);
        }
        #endregion

        #region Correcting search terms
        /// <summary>
        /// Gets list of products names from search index similar to given parameter.
        /// </summary>
        /// <param name="searchTerm"></param>
        /// <returns></returns>
        public static IList<string> GetProductNameSuggestions(string searchTerm)
        {
            // Suggestions are product names taken from the search index, so names that have not
            // been indexed are never suggested.
            return SearchLibraryInternal.GetProductNameSuggestions(searchTerm);
        }
        #endregion

    }
}
