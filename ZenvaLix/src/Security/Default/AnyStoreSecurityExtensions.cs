using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Security.Default {
	/// <summary>
	/// Store-independent forms of the SecurityExtensions checks: they hold when they hold for any
	/// store the current user can access.
	/// </summary>
	public static class AnyStoreSecurityExtensions {

		/// <summary>
		/// True when the user has the language in at least one store they can access.
		/// </summary>
		public static bool HasLanguagePermission(this ISecurityService securityService, string cultureCode) {
			return securityService.GetProductCatalogGroups().Any(productCatalogGroup => securityService.HasLanguagePermission(cultureCode, productCatalogGroup));
		}

		/// <summary>
		/// The price groups the user may use in any store they can access, each once.
		/// </summary>
		public static IList<PriceGroup> GetPriceGroups(this ISecurityService securityService) {
			return securityService.GetProductCatalogGroups()
				.SelectMany(productCatalogGroup => securityService.GetPriceGroups(productCatalogGroup))
				.Distinct()
				.ToList();
		}
	}
}
