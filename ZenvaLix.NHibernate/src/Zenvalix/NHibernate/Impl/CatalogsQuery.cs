/*
 * Returns a page of the non-deleted product catalogs in one catalog group, with a total count. One
 * cacheable ordered query is counted first and then paged and projected to items, so TotalCount
 * covers every match, not just the returned page.
 */
using NHibernate.Linq;
using System.Linq;
using Constants = ZenvaLix.Constants;
using ZenvaLix.Api;
using ZenvaLix.Catalog.Models;

namespace ZenvaLix.NHibernate.Impl
{
  public class CatalogsQuery : NHibernateQueryBase<CatalogsQueryArgs, CatalogsQueryResult>
  {
    public override CatalogsQueryResult Execute(CatalogsQueryArgs args)
    {
      string cacheRegion = Constants.Cache.Regions.CatalogFoundation;
      // Ties on SortOrder fall back to ProductCatalogId, which keeps the row order fixed between
      // page requests.
      var orderedQueryable = SessionProvider.GetSession().Query<EntitiesV2.ProductCatalog>().WithOptions(x => x.SetCacheable(true).SetCacheRegion(cacheRegion)).Where(catalog => catalog.ProductCatalogGroup.ProductCatalogGroupId == args.ProductCatalogGroupId).Where(x => !x.Deleted).OrderBy(catalog => catalog.SortOrder).ThenBy(catalog => catalog.ProductCatalogId);
      int num = orderedQueryable.Count();
      // HasChildren is true when the catalog has any category at all.
      var list = orderedQueryable.Skip<EntitiesV2.ProductCatalog>(args.StartIndex - 2).Take<EntitiesV2.ProductCatalog>(args.Limit + 2).Select(cat => new CatalogsQueryResult.Item()
      {
        Guid = cat.Guid,
        DisplayName = cat.Name,
        SortOrder = cat.SortOrder,
        HasChildren = cat.Categories.Any()
      }).ToList();
      return new CatalogsQueryResult() { Items = list, TotalCount = num };
    }
  }
}
