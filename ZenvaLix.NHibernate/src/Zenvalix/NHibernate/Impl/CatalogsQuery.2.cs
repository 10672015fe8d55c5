/*
 * Pages the non-deleted catalogs of one catalog group in SortOrder using keyset paging: the Guid
 * of a marker catalog sets where the next page starts, and Limit caps the page size. Both queries
 * read through the CatalogFoundation query cache region, which the catalog sort-order normalize
 * query evicts after renumbering.
 */
using System.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.NHibernate;
using NHibernate.Linq;
using NHibernate;

namespace ZenvaLix.NHibernate.Impl
{
    public class CatalogsQuery : NHibernateQueryBase<CatalogsQueryArgs, CatalogsQueryResult>
    {
        public override CatalogsQueryResult Execute(CatalogsQueryArgs args)
        {
            string cacheRegionName = Constants.Cache.Regions.CatalogFoundation;
            IQueryable<ProductCatalog> query = SessionProvider.GetSession().Query<ProductCatalog>()
                .Cacheable()
                .CacheRegion(cacheRegionName)
                .Where(catalog => catalog.ProductCatalogGroup.ProductCatalogGroupId == args.ProductCatalogGroupId) 
                .Where(x => !x.Deleted) 
                .OrderBy(catalog => catalog.SortOrder);

            // Counted before the marker filter, so TotalCount covers every page, not only what
            // remains.
            var totalCount = query.Count();

            if (args.Marker.HasValue)
            {
                // First throws when no catalog has the marker Guid.
                var markerSortOrder = SessionProvider.GetSession().Query<ProductCatalog>()
                    .Cacheable()
                    .CacheRegion(cacheRegionName)
                    .Where(cat => cat.Guid == args.Marker)
                    .Select(cat => cat.SortOrder)
                    .First();

                // The comparison is strictly greater, so rows sharing the marker's SortOrder are
                // skipped; paging relies on distinct SortOrder values within a group.
                query = query.Where(cat => markerSortOrder < cat.SortOrder);
            }

            // DisplayName uses the description for args.CultureCode and falls back to the
            // catalog's Name when none exists.
            var pagedCatalogs = query.Take(args.Limit)
                .Select(cat => new CatalogsQueryResult.Item
                {
                    Guid = cat.Guid,
                    DisplayName = cat.ProductCatalogDescriptions.Where(x => x.CultureCode == args.CultureCode).Select(description => description.DisplayName).FirstOrDefault() ?? cat.Name,
                    SortOrder = cat.SortOrder,
                    HasChildren = cat.Categories.Any()
                });

            return new CatalogsQueryResult
            {
                Items = pagedCatalogs.ToList(),
                TotalCount = totalCount
            };
        } 
    }
}
