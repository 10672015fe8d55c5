/*
 * Builds the built-in property view of one product catalog: name, sort order, audit fields,
 * display flags, default price group, optional definition and price groups. It returns null when
 * the catalog is missing, deleted or inaccessible to the current user. After that, the security
 * service's language and price-group checks decide which optional parts are filled. The list of
 * all price groups is returned unfiltered.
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
    public class ProductCatalogBuiltInPropertiesQuery : NHibernateQueryBase<ProductCatalogBuiltInPropertiesQueryArgs, ProductCatalogBuiltInPropertiesQueryResult>
    {
        [Mandatory]
        public ISecurityService SecurityService { get; set; }

        public override ProductCatalogBuiltInPropertiesQueryResult Execute(ProductCatalogBuiltInPropertiesQueryArgs args)
        {
            var productCatalog = SessionProvider.GetSession().Query<ProductCatalog>().WithOptions(x => x.SetCacheable(true)).FirstOrDefault(x => x.Guid == args.ProductCatalogGuid && !x.Deleted);

            if (productCatalog == null)
            {
                return null;
            }

            // Access is checked on the catalog itself here.
            if (!SecurityService.UserCanAccess(productCatalog))
            {
                return null;
            }

            // The default price group is copied without any access check, unlike the allowed price
            // groups added below.
            var props = new ProductCatalogBuiltInPropertiesQueryResult()
            {
                Name = productCatalog.Name,
                SortOrder = productCatalog.SortOrder,
                CreatedOn = productCatalog.CreatedOn,
                CreatedBy = productCatalog.CreatedBy,
                ModifiedBy = productCatalog.ModifiedBy,
                ModifiedOn = productCatalog.ModifiedOn,
                DisplayOnWebsite = productCatalog.DisplayOnWebSite,
                ShowPricesIncludingVAT = productCatalog.ShowPricesIncludingVAT,
                DefaultPriceGroup = new ProductCatalogBuiltInPropertiesQueryResult.PriceGroup()
                {
                    Name = productCatalog.PriceGroup.Name,
                    Guid = productCatalog.PriceGroup.Guid
                }
            };

            // When the user lacks permission for args.CultureCode, DisplayName stays unset while
            // the rest of the result is still returned.
            if (SecurityService.HasLanguagePermission(args.CultureCode))
            {
                props.DisplayName = productCatalog.GetDescription(args.CultureCode).DisplayName;
            }

            // A catalog may have no definition; then props.Definition keeps its default value.
            if (productCatalog.Definition != null)
            {
                props.Definition = new ProductCatalogBuiltInPropertiesQueryResult.DefinitionDTO()
                {
                    Name = productCatalog.Definition.Name,
                    Guid = productCatalog.Definition.Guid
                };
            }

            // Only allowed price groups the user can access are added, so this list may be a
            // subset of the catalog's own list.
            foreach (var priceGroupInCatalog in productCatalog.AllowedPriceGroups)
            {
                if (SecurityService.UserCanAccess(priceGroupInCatalog))
                {
                    props.AllowedPriceGroups.Add(new ProductCatalogBuiltInPropertiesQueryResult.PriceGroup()
                    {
                        Name = priceGroupInCatalog.Name,
                        Guid = priceGroupInCatalog.Guid
                    });
                }
            }

            // No access filtering is applied here, so AllPriceGroups holds every price group not
            // marked deleted. The query is deferred and runs at ToArray.
            var priceGroups = SessionProvider.GetSession().Query<PriceGroup>().WithOptions(x => x.SetCacheable(true)).Where(x => !x.Deleted);
            props.AllPriceGroups = priceGroups.Select(pg => new ProductCatalogBuiltInPropertiesQueryResult.PriceGroup()
            {
                Name = pg.Name,
                Guid = pg.Guid
            }).ToArray();

            return props;
        }
    }
}
