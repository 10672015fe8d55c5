/*
 * Loads a category's products in sort order through three NHibernate future queries sent as one
 * batch. The first yields products with their definitions, and the other two fetch descriptions
 * and price-group prices for the same products, filling those collections on the instances the
 * session already holds. Only the first query's results are returned, and nothing runs until they
 * are enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    public class ShallowCategoryProductListingBackendQuery : ICannedQuery<Product> {

        private readonly Category _category;

        public ShallowCategoryProductListingBackendQuery(Category category) {
            _category = category;
        }

        public IEnumerable<Product> Execute(ISession session) {

            // All three queries are cacheable in the same catalog region.
            var cachedResults = true;
            var cacheRegion = Constants.Cache.Regions.CatalogFoundation;

            var normalPriceRunner = session.CreateQuery(@"
				select p from Product p
				inner join fetch p.ProductDefinition
				inner join p.CategoryProductRelations r
				where r.Category = :category
				order by r.SortOrder")
				.SetParameter("category", _category)
				.SetCacheable(cachedResults)
                .SetCacheRegion(cacheRegion)
                .Future<Product>();

            var multiLingualInfoRunner = session.CreateQuery(@"
				select p from Product p
				left outer join fetch p.ProductDescriptions description
				inner join p.CategoryProductRelations r
				where r.Category = :category0")
				.SetParameter("category0", _category)
				.SetCacheable(cachedResults)
                .SetCacheRegion(cacheRegion)
                .Future<Product>();

            // Its results are not returned, but its fetch join is what loads PriceGroupPrices on
            // the returned products.
            var priceGroupPricesRunnner = session.CreateQuery(@"
				select p from Product p
				left outer join fetch p.PriceGroupPrices pgp
				left outer join fetch pgp.PriceGroup
				inner join p.CategoryProductRelations r
				where r.Category = :category2")
				.SetParameter("category2", _category)
				.SetCacheable(cachedResults)
                .SetCacheRegion(cacheRegion)
                .Future<Product>();

            // Enumerating this runs all three pending futures together.
            return normalPriceRunner;
        }
    }
}
