/*
 * Returns every Category and, in the same database round trip, preloads the data that callers
 * reach through each category. Eight cacheable futures are queued, and all of them run when the
 * first one is enumerated. The first future supplies the returned list. The other seven
 * fetch-join, onto the same session instances, the properties, descriptions, definition,
 * definition fields and their data types, definition relations, and product relations together
 * with their products.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
	public class AllCategoriesQuery : ICannedQuery<Category>
	{
		public IEnumerable<Category> Execute(ISession session)
		{
			string cacheRegion = Constants.Cache.Regions.CatalogFoundation;
			var startQuery = session.CreateQuery("select c from Category c")
				.SetTimeout(6000)
				.SetCacheable(true)
				.SetCacheRegion(cacheRegion)
				.Future<Category>();

			session.CreateQuery("select c from Category c left outer join fetch c.CategoryProperties")
				.SetTimeout(6000)
				.SetCacheable(true)
				.SetCacheRegion(cacheRegion)
				.Future<Category>();

			session.CreateQuery("select c from Category c left outer join fetch c.CategoryDescriptions")
				.SetTimeout(6000)
				.SetCacheable(true)
				.SetCacheRegion(cacheRegion)
				.Future<Category>();

            // This inner join leaves categories without a Definition out of this batch only; the
            // first query still returns them, without this prefetch.
            session.CreateQuery(@"select c 
					from Category c 
					inner join fetch c.Definition d")
                .SetTimeout(6000)
                .SetCacheable(true)
                .SetCacheRegion(cacheRegion)
                .Future<Category>();


            session
				.CreateQuery(@"select c 
					from Category c 
					inner join fetch c.Definition d
					inner join fetch d.DefinitionFields")
				.SetTimeout(6000)
				.SetCacheable(true)
				.SetCacheRegion(cacheRegion)
				.Future<Category>();

			// The fetch chain reaches three levels deep, from category to definition to field to
			// DataType, so each field's data type is already loaded when a field is read.
			session
				.CreateQuery(@"select c 
					from Category c 
					inner join fetch c.Definition d
					inner join fetch d.DefinitionFields f
					inner join fetch f.DataType")
				.SetTimeout(6000)
				.SetCacheable(true)
				.SetCacheRegion(cacheRegion)
				.Future<Category>();

			session.CreateQuery(@"select c 
					from Category c 
					inner join fetch c.Definition d
					inner join fetch d.DefinitionRelations")
				.SetTimeout(6000)
				.SetCacheable(true)
				.SetCacheRegion(cacheRegion)
				.Future<Category>();

			// Left joins keep categories that have no product relations, and each relation's
			// Product is loaded along with it.
			session.CreateQuery(@"select c
					from Category c 
					left outer join fetch c.CategoryProductRelations relation
					left outer join fetch relation.Product")
				.SetTimeout(6000)
				.SetCacheable(true)
				.SetCacheRegion(cacheRegion)
				.Future<Category>();

			// Enumerating the first future sends all eight queries at once.
			return startQuery.ToList();
		}
	}
}
