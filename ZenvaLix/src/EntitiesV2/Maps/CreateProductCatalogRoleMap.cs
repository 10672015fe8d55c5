/*
 * Maps CreateProductCatalogRole into the shared zenvaLix_Role table under discriminator value 150.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
	public class CreateProductCatalogRoleMap : SubclassMap<CreateProductCatalogRole>
	{
		public CreateProductCatalogRoleMap()
		{
			Table("zenvaLix_Role");
			DiscriminatorValue(150);
		}
	}
}
