/*
 * Maps ProductCatalogGroupRole as a discriminated row of zenvaLix_Role that must reference exactly
 * one ProductCatalogGroup.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class ProductCatalogGroupRoleMap : SubclassMap<ProductCatalogGroupRole>
    {
        public ProductCatalogGroupRoleMap()
        {
            Table("zenvaLix_Role");
            DiscriminatorValue((int)RoleType.ProductCatalogGroup);
            
            References(x => x.ProductCatalogGroup).Not.Nullable();
        }
    }
}
