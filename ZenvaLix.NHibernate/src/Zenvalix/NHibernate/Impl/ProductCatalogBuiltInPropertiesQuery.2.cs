/*
 * Returns the built-in properties of a non-deleted product catalog the current user may access, or
 * null otherwise. Fields and the default price group are copied directly. The display name for the
 * culture is added only with language permission, and the definition only when one is set. Allowed
 * price groups are filtered one by one through the security service, while the list of all price
 * groups covers every non-deleted group without any access check.
 */
using System;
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
            var productCatalog = SessionProvider.GetSession().Query<ProductCatalog>()
                .WithOptions(x => x.SetCacheable(true))
                .FirstOrDefault(x => x.Guid == args.ProductCatalogGuid && !x.Deleted);

            if (productCatalog == null)
            {
                return null;
            }

            // Runs after the existence check, so a forbidden catalog and a missing one both come
            // back as null and the caller cannot tell them apart.
            if(!SecurityService.UserCanAccess(productCatalog))
            {
                return null;
            }
            
            var model = new ProductCatalogBuiltInPropertiesQueryResult
            {
                Name = productCatalog.Name,
                SortOrder = productCatalog.SortOrder,
                CreatedOn = productCatalog.CreatedOn,
                CreatedBy = productCatalog.CreatedBy,                
                ModifiedBy = productCatalog.ModifiedBy,
                ModifiedOn = productCatalog.ModifiedOn,
                DisplayOnWebsite = productCatalog.DisplayOnWebSite,
                ShowPricesIncludingVAT = productCatalog.ShowPricesIncludingVAT,
                DefaultPriceGroup = new ProductCatalogBuiltInPropertiesQueryResult.PriceGroup
                {
                    Name = productCatalog.PriceGroup.Name,
                    Guid = productCatalog.PriceGroup.Guid,
                }
            };

            if (SecurityService.HasLanguagePermission(args.CultureCode))
            {
                model.DisplayName = productCatalog.GetDescription(args.CultureCode).DisplayName;
            }

            if (productCatalog.Definition != null)
            {
                model.Definition = new ProductCatalogBuiltInPropertiesQueryResult.DefinitionDTO { Name = productCatalog.Definition.Name, Guid = productCatalog.Definition.Guid };
            }
            
            // Allowed groups the user cannot access are dropped silently rather than causing a
            // failure.
            foreach (var priceGroup in productCatalog.AllowedPriceGroups)
            {
                if (SecurityService.UserCanAccess(priceGroup))
                {
                    model.AllowedPriceGroups.Add(new ProductCatalogBuiltInPropertiesQueryResult.PriceGroup
                    {
                        Name = priceGroup.Name,
                        Guid = priceGroup.Guid
                    });                    
                }
            }
            
            // The query stays deferred until ToArray below materializes it; it is marked cacheable
            // and filters only on the deleted flag.
            var priceGroups = SessionProvider.GetSession().Query<PriceGroup>()
                  .WithOptions(x => x.SetCacheable(true))
                  .Where(x => !x.Deleted);
            
            // Projects each group to name and Guid only, so the caller receives plain result
            // objects rather than price group entities.
            model.AllPriceGroups = priceGroups
                .Select(pg => new ProductCatalogBuiltInPropertiesQueryResult.PriceGroup
                {
                    Name = pg.Name,
                    Guid = pg.Guid
                })
                .ToArray();

            return model;
        }
    }
}
