/*
 * Loads one category by id with its properties, descriptions, definition fields, definition
 * relations, and product relations with their products. Six future queries are registered, and
 * each later one fetch-joins a single association onto the Category instance the first query
 * yields. ToList at the end forces the whole batch to run before the list is returned.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    public class SingleCategoryQuery : ICannedQuery<Category>
    {
        int _categoryId;

        public SingleCategoryQuery(int categoryId)
        {
            _categoryId = categoryId;
        }

        public IEnumerable<Category> Execute(ISession session)
        {
            var cacheRegion = Constants.Cache.Regions.CatalogFoundation;
            // Only this first future is kept. The other five exist solely to initialize
            // collections on the same Category instance.
            var results =
            session.CreateQuery(@"select c 
					from Category c 
					where c.CategoryId = :categoryId")
                .SetParameter("categoryId", _categoryId)
                .SetCacheable(true).SetCacheRegion(cacheRegion)
                .Future<Category>();

            // Each query binds the same id under its own name, from categoryId through
            // categoryId5.
            session.CreateQuery(@"select c 
					from Category c 
					left outer join fetch c.CategoryProperties 
					where c.CategoryId = :categoryId1")
                .SetParameter("categoryId1", _categoryId)
                .SetCacheable(true).SetCacheRegion(cacheRegion)
                .Future<Category>();

            session.CreateQuery(@"select c 
					from Category c 
					left outer join fetch c.CategoryDescriptions 
					where c.CategoryId = :categoryId2")
                .SetParameter("categoryId2", _categoryId)
                .SetCacheable(true).SetCacheRegion(cacheRegion)
                .Future<Category>();

            // The definition is fetched in two queries. Fetching DefinitionFields and
            // DefinitionRelations together would return one row per field–relation pair.
            session.CreateQuery(@"select c 
					from Category c 
					left outer join fetch c.Definition d
					left outer join fetch d.DefinitionFields
					where c.CategoryId = :categoryId3")
                .SetParameter("categoryId3", _categoryId)
                .SetCacheable(true).SetCacheRegion(cacheRegion)
                .Future<Category>();

            session.CreateQuery(@"select c 
					from Category c 
					left outer join fetch c.Definition d
					left outer join fetch d.DefinitionRelations
					where c.CategoryId = :categoryId4")
                .SetParameter("categoryId4", _categoryId)
                .SetCacheable(true).SetCacheRegion(cacheRegion)
                .Future<Category>();

            // The outer joins keep the category even when it has no product relations. Fetching
            // relation.Product loads each related product as well.
            session.CreateQuery(@"select c
					from Category c 
					left outer join fetch c.CategoryProductRelations relation
					left outer join fetch relation.Product
					where c.CategoryId = :categoryId5")
                .SetParameter("categoryId5", _categoryId)
                .SetCacheable(true).SetCacheRegion(cacheRegion)
                .Future<Category>();

            // ToList executes all six futures now. The list is empty when no category has the id.
            return results.ToList();
        }
    }
}
