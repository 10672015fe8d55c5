using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
	public class CreateProductCatalogGroupRoleMap : SubclassMap<CreateProductCatalogGroupRole>
	{
		public CreateProductCatalogGroupRoleMap()
		{
			Table("zenvaLix_Role");
			// Discriminator value 130 in zenvaLix_Role; it must not collide with other roles.
			DiscriminatorValue(130);
		}
	}
}
