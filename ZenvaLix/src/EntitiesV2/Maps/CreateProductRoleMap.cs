/*
 * Maps CreateProductRole into the shared zenvaLix_Role table under discriminator value 50.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
	public class CreateProductRoleMap : SubclassMap<CreateProductRole>
	{
		public CreateProductRoleMap()
		{
			Table("zenvaLix_Role");
			DiscriminatorValue(50);
		}
	}
}
