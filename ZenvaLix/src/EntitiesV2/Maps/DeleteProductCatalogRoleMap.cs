using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    /// <summary>
    /// Represents the Delete <see cref="ProductCatalog"/> role.
    /// </summary>
    public class DeleteProductCatalogRoleMap : SubclassMap<DeleteProductCatalogRole>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteProductCatalogRoleMap"/> class.
        /// </summary>
        public DeleteProductCatalogRoleMap()
        {
            Table("zenvaLix_Role");
            // Must stay distinct from every other role discriminator, such as 140.
            DiscriminatorValue(160);      
        }
    }
}
