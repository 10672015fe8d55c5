/*
 * Serves the search library's product queries from RavenDB by delegating to three injected
 * services: faceted search, full-text search by name, and search-term suggestions. The category
 * methods start a faceted product query, keep products whose CategoryIds contain the category's
 * id, and apply the caller's facet selections. One returns the matching products; the other
 * returns the facets for that same filtered set. Name search and suggestions pass their string
 * straight through and copy the results into a list.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Documents;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Search;
using ZenvaLix.Search.Facets;
using Category = ZenvaLix.EntitiesV2.Category;
using Product = ZenvaLix.Documents.Product;

namespace ZenvaLix.RavenDB30.Search
{
    public class SearchLibraryInternalRaven : SearchLibraryInternal
    {
        readonly IFacetedSearch _facetedSearch;
        readonly IFullTextSearchProductsByName _fullTextSearchProductsByName;
        readonly ISuggestOtherSearchTerms _suggestOtherSearchTerms;

        public SearchLibraryInternalRaven(IFacetedSearch facetedSearch, IFullTextSearchProductsByName fullTextSearchProductsByName, ISuggestOtherSearchTerms suggestOtherSearchTerms)
        {
            _facetedSearch = facetedSearch;
            _fullTextSearchProductsByName = fullTextSearchProductsByName;
            _suggestOtherSearchTerms = suggestOtherSearchTerms;
        }

        public override IList<Product> GetProductsFor(Category category, IList<ZenvaLix.Search.Facets.Facet> facets)
        {
            // A product matches if any of its CategoryIds equals category.CategoryId, so a product
            // listed under several categories appears in each.
            return _facetedSearch.Query<Product>()
                .Where(x => x.CategoryIds.Any(y => y==category.CategoryId))
                .WithFacets(facets).ToList();
        }

        public override IList<ZenvaLix.Search.Facets.Facet> GetFacetsFor(Category category, IList<ZenvaLix.Search.Facets.Facet> facets)
        {
            // Uses the same filter as GetProductsFor but ends with ToFacets, so the facets
            // returned describe exactly the products that method would return.
            return _facetedSearch.Query<Product>()
                .Where(x => x.CategoryIds.Any(y => y == category.CategoryId))
                .WithFacets(facets).ToFacets().ToList();
        }

        public override IFacetedQueryable<Product> FacetedQuery()
        {
            // Returns the bare query with no category or facet filter, leaving callers to compose
            // their own.
            return _facetedSearch.Query<Product>();
        }

        public override IList<Product> GetProductsByName(string productName)
        {
            return _fullTextSearchProductsByName.SearchByName(productName).ToList();
        }

        public override IList<string> GetProductNameSuggestions(string searchTerm)
        {
            return _suggestOtherSearchTerms.GetSuggestions(searchTerm).ToList();
        }
    }
}
