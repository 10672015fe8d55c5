using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    /// <summary>
    /// Represents the Delete <see cref="ProductCatalogGroup"/> role.
    /// </summary>
    public class DeleteProductCatalogGroupRoleMap : SubclassMap<DeleteProductCatalogGroupRole>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteProductCatalogGroupRoleMap"/> class.
        /// </summary>
        public DeleteProductCatalogGroupRoleMap()
        {
            // Shares the role table; the discriminator value tells this role apart from the others
            // stored there.
            Table("zenvaLix_Role");
            // Must stay distinct from every other role discriminator, such as 160.
            DiscriminatorValue(140);      
        }
    }
}
