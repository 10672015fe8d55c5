/*
 * Lists the price groups the current user may use with the store that owns a given product
 * catalog. All non-deleted price groups are loaded first, then the catalog is looked up; a
 * missing, deleted or inaccessible catalog yields null rather than an empty result.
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
			var priceGroups = SessionProvider.GetSession().Query<PriceGroup>().Cacheable().Where(x => !x.Deleted).ToList();

			var productCatalog = SessionProvider.GetSession().Query<ProductCatalog>().Cacheable().FirstOrDefault(x => !x.Deleted && x.Guid == args.ProductCatalogGuid);

			if(productCatalog == null)
			{
				return null;
			}

			if (!SecurityService.UserCanAccess(productCatalog.ProductCatalogGroup))
			{
				return null;
			}

			var priceGroupsQueryResult = new PriceGroupsQueryResult();
			foreach (var priceGroup in priceGroups)
			{
				// Access is checked for each pairing of price group and the catalog's store, not
				// for the price group alone.
				var priceGroupToCatalog = new PriceGroupToProductCatalogGroup(priceGroup, productCatalog.ProductCatalogGroup);
				if(SecurityService.UserCanAccess(priceGroupToCatalog))
				{
					priceGroupsQueryResult.Items.Add(new PriceGroupsQueryResult.Item{Name = priceGroup.Name, Guid = priceGroup.Guid});
				}
			}

			return priceGroupsQueryResult;
		}
	}
}
