/*
 * Builds the property view of one product catalog: name, sort order, audit fields, display and VAT
 * flags, default price group, optional definition and allowed price groups. It returns null when
 * the catalog is missing, deleted or not accessible to the current user, and filters the language
 * and price group data through further security checks.
 */
using System.Linq;
using NHibernate.Linq;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Security;
using ZenvaLix.Security.Default;

namespace ZenvaLix.NHibernate.Impl
{
	public class ProductCatalogPropertiesQuery : NHibernateQueryBase<ProductCatalogPropertiesQueryArgs, ProductCatalogPropertiesQueryResult>
	{
		[Mandatory]
		public ISecurityService SecurityService{get;set;}

		public override ProductCatalogPropertiesQueryResult Execute(ProductCatalogPropertiesQueryArgs args)
		{
			var productCatalog =
				SessionProvider.GetSession().Query<ProductCatalog>().Cacheable().FirstOrDefault(x => x.Guid == args.ProductCatalogGuid && !x.Deleted);

			if (productCatalog == null)
			{
				return null;
			}

			if (!SecurityService.UserCanAccess(productCatalog))
			{
				return null;
			}

			var result = new ProductCatalogPropertiesQueryResult
			{
				Name = productCatalog.Name,
				SortOrder = productCatalog.SortOrder,
				CreatedOn = productCatalog.CreatedOn,
				CreatedBy = productCatalog.CreatedBy,
				ModifiedBy = productCatalog.ModifiedBy,
				ModifiedOn = productCatalog.ModifiedOn,
				DisplayOnWebsite = productCatalog.DisplayOnWebSite,
				ShowPricesIncludingVAT = productCatalog.ShowPricesIncludingVAT,
				DefaultPriceGroup = new ProductCatalogPropertiesQueryResult.PriceGroup
				{
					Name=productCatalog.PriceGroup.Name,
					Guid = productCatalog.PriceGroup.Guid
				}
			};

			// DisplayName is filled only when the user has permission for the requested culture in
			// the catalog's store; otherwise it keeps its default.
			if (SecurityService.HasLanguagePermission(args.CultureCode, productCatalog.ProductCatalogGroup))
			{
				string displayname = productCatalog.GetDescription(args.CultureCode).DisplayName;
				result.DisplayName = displayname;
			}

			// Definition is optional; without this check reading its Name would throw.
			if(productCatalog.Definition != null)
			{
				result.Definition = new ProductCatalogPropertiesQueryResult.DefinitionDTO {Name = productCatalog.Definition.Name, Guid = productCatalog.Definition.Guid};
			}

			foreach (var priceGroup in productCatalog.AllowedPriceGroups)
			{
				// Each allowed price group is kept only if the user can access it together with
				// this catalog's store.
				var priceGroupToCatalogGroup = new PriceGroupToProductCatalogGroup(priceGroup, productCatalog.ProductCatalogGroup);
				if(SecurityService.UserCanAccess(priceGroupToCatalogGroup))
				{
					result.AllowedPriceGroups.Add(new ProductCatalogPropertiesQueryResult.PriceGroup{Name=priceGroup.Name, Guid = priceGroup.Guid});
				}
			}

			return result;
		}
	}
}
