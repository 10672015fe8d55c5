/*
 * Lists the product catalog groups that pass the security filter for AnalyticsRole roles, and
 * reports whether at least one such group exists.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Security.Analytics {
	public static class SecurityExtensions {

		public static IList<ProductCatalogGroup> GetProductCatalogGroups(this ISecurityService securityService) {
			return securityService.Filter<AnalyticsRole, ProductCatalogGroup>(ProductCatalogGroup.All().ToList());
		}
		
		public static bool UserCanAccessAnalyticsForAnyProductCatalogGroup(this ISecurityService securityService) {
			return GetProductCatalogGroups(securityService).Any();
		}
	}
}
