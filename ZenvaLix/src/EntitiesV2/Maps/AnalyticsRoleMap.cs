using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
	public class AnalyticsRoleMap : SubclassMap<AnalyticsRole>
	{
		public AnalyticsRoleMap()
		{
			Table("zenvaLix_Role");
			// Shares the zenvaLix_Role table and is told apart by the discriminator value 40.
			DiscriminatorValue(40);
		}
	}
}
