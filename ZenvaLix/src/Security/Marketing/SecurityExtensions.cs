/*
 * Marketing access: catalog groups are filtered by MarketingRole, and so are campaigns. Campaigns
 * are also sorted by priority and, for users who cannot see every group, limited to campaigns tied
 * to at least one group.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Security.Marketing {
	public static class SecurityExtensions {
		
		public static bool CanAccessCampaign(this ISecurityService securityService, Campaign campaign) {
			return securityService.UserCanAccess(campaign);
		}

		public static IList<Campaign> GetCampaigns(this ISecurityService securityService) {
			var unfilteredCampaigns = Campaign.All().ToList();

			bool userCanAccessAllProductCatalogGroups = CanAccessAllProductCatalogGroups(securityService);

			// Example: with three groups and a user cleared for two, campaigns with no catalog
			// groups are dropped. A user cleared for all three keeps those campaigns.
			return securityService.Filter<MarketingRole, Campaign>(unfilteredCampaigns)
				.Where(x => userCanAccessAllProductCatalogGroups || x.ProductCatalogGroups.Count() > 0)
				.OrderBy(x => x.Priority).ToList();
		}
		
		public static IList<ProductCatalogGroup> GetProductCatalogGroups(this ISecurityService securityService) {
			return securityService.Filter<MarketingRole, ProductCatalogGroup>(ProductCatalogGroup.All().ToList());
		}
		
		public static bool CanAccessAllProductCatalogGroups(this ISecurityService securityService) {
			var filteredProductCatalogGroups = GetProductCatalogGroups(securityService);
			var unfilteredProductCatalogGroups = ProductCatalogGroup.All().ToList();

			// Compares only counts. Equal sizes of the filtered and full lists are taken to mean
			// every group passed the filter.
			return filteredProductCatalogGroups.Count == unfilteredProductCatalogGroups.Count;
		}
		
		public static bool HasMarketingAccessForAnyProductCatalogGroup(this ISecurityService securityService) {
			var productCatalogGroups = GetProductCatalogGroups(securityService);

			return productCatalogGroups.Any() && productCatalogGroups.Any(store => securityService.UserIsInRole(new MarketingRole(store)));
		}
	}
}
