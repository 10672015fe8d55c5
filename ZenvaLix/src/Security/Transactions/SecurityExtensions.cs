/*
 * Judges order access per catalog group by asking UserCanAccess about a PurchaseOrder that carries
 * only that group, so the answer rests on how each filtering role's Allows treats such an order.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Security.Transactions {
	public static class SecurityExtensions {
		
		public static bool CanViewOrders(this ISecurityService securityService, ProductCatalogGroup productCatalogGroup) {
			return securityService.UserCanAccess(new PurchaseOrder {
				ProductCatalogGroup = productCatalogGroup
			});
		}

		public static bool UserCanAccessOrdersForAnyProductCatalogGroup(this ISecurityService securityService) {
			return ProductCatalogGroupsUserCanViewOrdersFor(securityService).Any();
		}

		public static IList<ProductCatalogGroup> ProductCatalogGroupsUserCanViewOrdersFor(
			this ISecurityService securityService) {
			// Loads every group from the repository and keeps those that pass CanViewOrders,
			// making one role check per group.
			var allProductCatalogGroups = 
				ObjectFactory.Instance.Resolve<IRepository<ProductCatalogGroup>>().Select().ToList();
			
			return allProductCatalogGroups.Where(x => CanViewOrders(securityService, x)).ToList();
		}
	}
}
