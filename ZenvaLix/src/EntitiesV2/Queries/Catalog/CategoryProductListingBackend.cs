/*
 * Loads a category's products in sort order, along with their definition, descriptions and price
 * group prices. It uses three cached future queries that NHibernate batches when the result is
 * first enumerated. The later two queries fill collections on the same session-tracked products.
 */
using NHibernate.Linq;

namespace ZenvaLix.EntitiesV2.Queries.Catalog {
	using System.Collections.Generic;
	using NHibernate;

	public class CategoryProductListingBackend : ICannedQuery<Product> {
		private readonly Category _category;

		public CategoryProductListingBackend(Category category) {
			_category = category;
		}

		public IEnumerable<Product> Execute(ISession session) {
            bool cacheQuery = true;
			string cacheRegion = Constants.Cache.Regions.CatalogFoundation;
            var category = _category;

            var products = session
                .CreateQuery(
                    @"
				select p from Product p
				inner join fetch p.ProductDefinition
				inner join p.CategoryProductRelations r
				where r.Category = :category
				order by r.SortOrder")
                .SetParameter("category", category)
                .SetCacheable(cacheQuery)
                .SetCacheRegion(cacheRegion)
                .Future<Product>();

            // Each collection gets its own query so description and price rows don't multiply each
            // other. This result is discarded because the fetched collections attach to the first
            // query's products.
            session.CreateQuery(
                @"
				select p from Product p
				left outer join fetch p.ProductDescriptions description
				inner join p.CategoryProductRelations r
				where r.Category = :category0")
                .SetParameter("category0", category)
                .SetCacheable(cacheQuery)
                .SetCacheRegion(cacheRegion)
                .Future<Product>();

            session.CreateQuery(
                @"
				select p from Product p
				left outer join fetch p.PriceGroupPrices pgp
				left outer join fetch pgp.PriceGroup
				inner join p.CategoryProductRelations r
				where r.Category = :category2")
                .SetParameter("category2", category)
                .SetCacheable(cacheQuery)
                .SetCacheRegion(cacheRegion)
                .Future<Product>();

            // Enumerating this runs all three queries, so the session must still be open then.
            return products;
        }
	}
}
