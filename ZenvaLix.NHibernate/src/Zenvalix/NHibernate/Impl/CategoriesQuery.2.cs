/*
 * Pages the non-deleted child categories of one parent within one catalog, ordered by SortOrder.
 * Like the catalog listing, it uses the SortOrder of a marker category to start the next page and
 * caps the page at Limit. It reads through the CatalogFoundation cache region, which the category
 * normalize query evicts.
 */
using System.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.NHibernate;
using NHibernate.Linq;

namespace ZenvaLix.NHibernate.Impl
{
    public class CategoriesQuery : NHibernateQueryBase<CategoriesQueryArgs, CategoriesQueryResult>
    {
        public override CategoriesQueryResult Execute(CategoriesQueryArgs args)
        {
            string cacheRegionName = Constants.Cache.Regions.CatalogFoundation;

            IQueryable<Category> query = SessionProvider.GetSession().Query<Category>()
                .Cacheable()
                .CacheRegion(cacheRegionName)
                .Where(category => category.ProductCatalog.ProductCatalogId == args.ProductCatalogId)
                .Where(category => category.ParentCategory.CategoryId == args.ParentCategoryId)
                .Where(x => !x.Deleted) 
                .OrderBy(category => category.SortOrder);

            // Taken before marker filtering, so TotalCount counts all matching siblings.
            var totalCount = query.Count();

            if (args.Marker.HasValue)
            {
                // First throws when no category has the marker Guid; this lookup does not filter
                // on catalog, parent or Deleted.
                var markerSortOrder = SessionProvider.GetSession().Query<Category>()
                    .Cacheable()
                    .CacheRegion(cacheRegionName)
                    .Where(category => category.Guid == args.Marker)
                    .Select(category => category.SortOrder)
                    .First();

                // Siblings with the same SortOrder as the marker are dropped, so correct paging
                // needs distinct SortOrder values under each parent.
                query = query.Where(category => markerSortOrder < category.SortOrder);
            }

            // HasChildren tests the unfiltered Categories collection. The name falls back to Name
            // when there is no description for the culture.
            var pagedCategories = query.Take(args.Limit)
                .Select(cat => new CategoriesQueryResult.Item
                {
                    Guid = cat.Guid,
                    DisplayName = cat.CategoryDescriptions.Where(x => x.CultureCode == args.CultureCode).Select(description => description.DisplayName).FirstOrDefault() ?? cat.Name,
                    SortOrder = cat.SortOrder,
                    HasChildren = cat.Categories.Any()
                });

            return new CategoriesQueryResult
            {
                Items = pagedCategories.ToList(),
                TotalCount = totalCount
            };
        } 
    }
}
