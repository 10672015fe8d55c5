using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
	public class EditProductRoleMap : SubclassMap<EditProductRole>
	{
		public EditProductRoleMap()
		{
			Table("zenvaLix_Role");
			// Shares the zenvaLix_Role table; this discriminator value of 55 must be unique among
			// role subclasses.
			DiscriminatorValue(55);
		}
	}
}
