/*
 * Maps ProductCatalogRole as a discriminated row of zenvaLix_Role tied to one ProductCatalog.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class ProductCatalogRoleMap : SubclassMap<ProductCatalogRole>
    {
        public ProductCatalogRoleMap()
        {
            Table("zenvaLix_Role");
            DiscriminatorValue((int)RoleType.ProductCatalog);
            
            // Not.LazyLoad loads the catalog together with the role instead of through a proxy.
            References(x => x.ProductCatalog).Not.Nullable().Not.LazyLoad();
        }
    }
}
