/*
 * Loads the direct children of one category in a single batched round trip, together with their
 * properties, descriptions, definition fields and relations, and product relations. Six futures
 * are registered, and enumerating the first through ToList runs them all. The fetch-join queries
 * fill collections on the same Category instances, so the returned categories need no further
 * loads for those collections.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
	public class ChildCategoryQuery : ICannedQuery<Category>
	{
		private readonly int _categoryId;
		/// <summary>
		/// The lock is static, so Execute is serialized across every instance of this query, not
		/// only within one instance.
		/// </summary>
		private static readonly object _lock = new object();

		public ChildCategoryQuery(int categoryId)
		{
			_categoryId = categoryId;
		}

		public IEnumerable<Category> Execute(ISession session)
		{
			lock (_lock)
			{
				var cacheRegion = Constants.Cache.Regions.CatalogFoundation;
				// Deleted children are not filtered out here.
				var categories = session.CreateQuery(@"select c 
					from Category c 
					where c.ParentCategory.CategoryId = :categoryId")
			        .SetParameter("categoryId", _categoryId)
			        .SetCacheable(true)
					.SetCacheRegion(cacheRegion)
			        .Future<Category>();

				// Each future binds its own parameter name, though all of them carry the same
				// category id.
				session.CreateQuery(@"select c 
					from Category c 
					left outer join fetch c.CategoryProperties 
					where c.ParentCategory.CategoryId = :categoryId1")
					.SetParameter("categoryId1", _categoryId)
					.SetCacheable(true)
					.SetCacheRegion(cacheRegion)
					.Future<Category>();

				session.CreateQuery(@"select c 
					from Category c 
					left outer join fetch c.CategoryDescriptions 
					where c.ParentCategory.CategoryId = :categoryId2")
					.SetParameter("categoryId2", _categoryId)
					.SetCacheable(true)
					.SetCacheRegion(cacheRegion)
					.Future<Category>();

				session.CreateQuery(@"select c 
					from Category c 
					left outer join fetch c.Definition d
					left outer join fetch d.DefinitionFields
					where c.ParentCategory.CategoryId = :categoryId3")
					.SetParameter("categoryId3", _categoryId)
					.SetCacheable(true)
					.SetCacheRegion(cacheRegion)
					.Future<Category>();

				session.CreateQuery(@"select c 
					from Category c 
					left outer join fetch c.Definition d
					left outer join fetch d.DefinitionRelations
					where c.ParentCategory.CategoryId = :categoryId4")
					.SetParameter("categoryId4", _categoryId)
					.SetCacheable(true)
					.SetCacheRegion(cacheRegion)
					.Future<Category>();

				session.CreateQuery(@"select c
					from Category c 
					left outer join fetch c.CategoryProductRelations relation
					left outer join fetch relation.Product
					where c.ParentCategory.CategoryId = :categoryId5")
					.SetParameter("categoryId5", _categoryId)
					.SetCacheable(true)
					.SetCacheRegion(cacheRegion)
					.Future<Category>();

				// ToList enumerates inside the lock, so the whole batch runs before the lock is
				// released.
				return categories.ToList();
			}
		}
	}
}
