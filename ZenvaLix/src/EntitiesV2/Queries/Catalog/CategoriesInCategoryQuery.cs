/*
 * Loads the non-deleted direct children of one category, ordered by SortOrder, with their parent,
 * definition, descriptions and properties. Three future queries share a filter and a cache region
 * and run as one batch when the returned sequence is first enumerated. The second and third
 * queries only load collections onto the Category objects the first one yields.
 */
using System.Collections.Generic;
using NHibernate;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    public class CategoriesInCategoryQuery : ICannedQuery<Category>
    {
        private Category Category { get; set; }

        public CategoriesInCategoryQuery(Category category)
        {
            Category = category;
        }

        public IEnumerable<Category> Execute(ISession session)
        {
            // The same category is bound in all three queries, under the names parentCategory,
            // parentCategory1 and parentCategory2.
            var categoryTemp = Category;
            var cacheable = true;
            var cacheRegion = Constants.Cache.Regions.CatalogFoundation;

            var results = session.CreateQuery(@"
				select c from Category c
				left join fetch c.ParentCategory
				left join fetch c.Definition
				where c.ParentCategory = :parentCategory
				and not c.Deleted
				order by c.SortOrder")
                .SetParameter("parentCategory", categoryTemp)
                .SetCacheable(cacheable).SetCacheRegion(cacheRegion)
                .Future<Category>();

            // Each collection is fetched in its own query. Joining descriptions and properties
            // together would return one row per description–property pair for every child.
            session.CreateQuery(@"
					select c from Category c
					left join fetch c.CategoryDescriptions
					where c.ParentCategory = :parentCategory1
					and not c.Deleted
					order by c.SortOrder")
                .SetParameter("parentCategory1", categoryTemp)
                .SetCacheable(cacheable).SetCacheRegion(cacheRegion)
                .Future<Category>();

            session.CreateQuery(@"
					select c from Category c
					left join fetch c.CategoryProperties
					where c.ParentCategory = :parentCategory2
					and not c.Deleted
					order by c.SortOrder")
                .SetParameter("parentCategory2", categoryTemp)
                .SetCacheable(cacheable).SetCacheRegion(cacheRegion)
                .Future<Category>();

            // Only the first future is returned. Its rows carry the ParentCategory and Definition
            // fetches plus the collections loaded by the other two queries.
            return results;
        }
    }
}
