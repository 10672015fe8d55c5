/*
 * Loads a category's children, or a catalog's root categories, leaving out deleted ones and
 * ordering by SortOrder. Each method registers two NHibernate future queries over the same rows:
 * one fetches ParentCategory and the other CategoryDescriptions. Both futures run in one batch
 * when the first result is enumerated. Because the session holds one instance per entity, the
 * returned categories carry both fetched associations.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;

namespace ZenvaLix.EntitiesV2
{
    public class CategoryRepository : Repository<Category>
    {
        public CategoryRepository(ISessionProvider sessionProvider) : base(sessionProvider)
        {
        }

        /// <summary>
        /// Throws if category is null, since its CategoryId is read to bind the parameter.
        /// </summary>
        public IList<Category> GetForCategory(Category category)
        {
            var _ = Session
                .CreateQuery(@"
				select c from Category c
				left join fetch c.ParentCategory
				where c.ParentCategoryId = :parentCategoryId
				and not c.Deleted
				order by c.SortOrder")
                .SetParameter("parentCategoryId", category.CategoryId)
                .Future<Category>();

            // The result is discarded. This future must be registered before ToList below so that
            // it runs in the same batch and fills CategoryDescriptions.
            Session
                .CreateQuery(@"
					select c from Category c
					left join fetch c.CategoryDescriptions
					where c.ParentCategoryId = :parentCategoryId1
					and not c.Deleted
					order by c.SortOrder")
                .SetParameter("parentCategoryId1", category.CategoryId)
                .Future<Category>();

            return _.ToList();
        }

        public IList<Category> GetRootCategories(ProductCatalog catalog)
        {
            var _ = Session
                .CreateQuery(@"
				select c from Category c
				left join fetch c.ParentCategory
				where c.ParentCategoryId = null
				and c.ProductCatalogId = :catalogId
				and not c.Deleted
				order by c.SortOrder")
                .SetParameter("catalogId", catalog.ProductCatalogId)
                .Future<Category>();

            Session
                .CreateQuery(@"
					select c from Category c
					left join fetch c.CategoryDescriptions
					where c.ParentCategoryId = null
					and c.ProductCatalogId = :catalogId1
					and not c.Deleted
					order by c.SortOrder")
                .SetParameter("catalogId1", catalog.ProductCatalogId)
                .Future<Category>();

            return _.ToList();
        }
    }
}
