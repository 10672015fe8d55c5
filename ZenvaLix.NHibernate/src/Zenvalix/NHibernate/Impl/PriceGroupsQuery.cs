/*
 * Lists the price groups not marked deleted that the current user may access. It does so only when
 * the requested product catalog exists, is not deleted, and its catalog group is accessible to the
 * user. Otherwise it returns null, which callers must handle separately from an empty list.
 */
using System.Linq;
using NHibernate.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Security;

namespace ZenvaLix.NHibernate.Impl
{
    public class PriceGroupsQuery : NHibernateQueryBase<PriceGroupsQueryArgs, PriceGroupsQueryResult>
    {
        [Mandatory]
        public ISecurityService SecurityService { get; set; }

        public override PriceGroupsQueryResult Execute(PriceGroupsQueryArgs args)
        {
            // This load happens before the catalog checks, so it runs even when the method then
            // returns null.
            var priceGroups = SessionProvider.GetSession().Query<PriceGroup>().WithOptions(x => x.SetCacheable(true)).Where(x => !x.Deleted).ToList();
            var productCatalog = SessionProvider.GetSession().Query<ProductCatalog>().WithOptions(x => x.SetCacheable(true)).FirstOrDefault(x => !x.Deleted && x.Guid == args.ProductCatalogGuid);

            if (productCatalog == null)
            {
                return null;
            }

            // Access is checked on the catalog's group, not on the catalog itself.
            if (!SecurityService.UserCanAccess(productCatalog.ProductCatalogGroup))
            {
                return null;
            }

            var allowedPriceGroups = new PriceGroupsQueryResult();

            foreach (var priceGroup in priceGroups)
            {
                // Each group is checked by its guid; inaccessible groups are skipped, so the
                // result can hold no items while still being non-null.
                if (SecurityService.UserCanAccess(priceGroup.Guid))
                {
                    allowedPriceGroups.Items.Add(new PriceGroupsQueryResult.Item()
                    {
                        Name = priceGroup.Name,
                        Guid = priceGroup.Guid
                    });
                }
            }

            return allowedPriceGroups;
        }
    }
}
