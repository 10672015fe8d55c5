/*
 * Loads the top-level, non-deleted categories of one product catalog together with their
 * definitions, descriptions, properties and product relations. Execute registers five NHibernate
 * future queries with the same filter and cache settings, and they run as one batch when the
 * returned sequence is first enumerated. Each query fetch-joins a different association. The
 * session keeps one Category instance per id, so the later queries fill collections on the same
 * objects the first query yields, and only that first future is returned.
 */
using System.Collections.Generic;
using NHibernate;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    public class CategoriesInCatalogQuery : ICannedQuery<Category>
    {
        /// <summary>
        /// The catalog every query compares c.ProductCatalog against. It is bound as an entity
        /// parameter in all five queries.
        /// </summary>
        private readonly ProductCatalog _catalog;

        public CategoriesInCatalogQuery(ProductCatalog catalog)
        {
            _catalog = catalog;
        }

        public IEnumerable<Category> Execute(ISession session)
        {
            // All five queries share these settings, so their results are cached in the same
            // second-level cache region.
            var cacheable = true;
            var cacheRegion = Constants.Cache.Regions.CatalogFoundation;

            var results = session.CreateQuery(@"
				select c from Category c
				where c.ProductCatalog = :productCatalog
				and not c.Deleted
                and c.ParentCategory is null")
                .SetParameter("productCatalog", _catalog)
                .SetCacheable(cacheable)
                .SetCacheRegion(cacheRegion)
                .Future<Category>();

            // The result of this future is discarded. It only loads Definition and its
            // DefinitionFields onto the categories returned by the first query.
            session.CreateQuery(@"
				select c from Category c
				left join fetch c.Definition d
				left join fetch d.DefinitionFields
				where c.ProductCatalog = :productCatalog
				and not c.Deleted
                and c.ParentCategory is null")
                .SetParameter("productCatalog", _catalog)
                .SetCacheable(cacheable)
                .SetCacheRegion(cacheRegion)
                .Future<Category>();

            // The ORDER BY here shapes only this discarded result. The returned sequence follows
            // the first query, which has no ORDER BY.
            session.CreateQuery(@"
					select c from Category c
					left join fetch c.CategoryDescriptions
					where c.ProductCatalog = :productCatalog
    				and not c.Deleted
                    and c.ParentCategory is null
                    order by c.SortOrder")
                .SetParameter("productCatalog", _catalog)
                .SetCacheable(cacheable)
                .SetCacheRegion(cacheRegion)
                .Future<Category>();

            session.CreateQuery(@"
					select c from Category c
					left join fetch c.CategoryProperties
					where c.ProductCatalog = :productCatalog
    				and not c.Deleted
                    and c.ParentCategory is null")
                .SetParameter("productCatalog", _catalog)
                .SetCacheable(cacheable)
                .SetCacheRegion(cacheRegion)
                .Future<Category>();

            // Left outer joins keep categories that have no product relations. Fetching
            // relation.Product loads each related product in the same round trip.
            session.CreateQuery(@"
					select c from Category c
					left outer join fetch c.CategoryProductRelations relation
					left outer join fetch relation.Product
					where c.ProductCatalog = :productCatalog
	    			and not c.Deleted
                    and c.ParentCategory is null")
                .SetParameter("productCatalog", _catalog)
                .SetCacheable(cacheable)
                .SetCacheRegion(cacheRegion)
                .Future<Category>();

            // Nothing runs until this sequence is enumerated, and then all five futures execute
            // together.
            return results;
        }
    }
}
