/*
 * Maps AmountOffUnitAward as a subclass in its own table, joined to the parent row by
 * AmountOffUnitAwardId, with a required AmountOff.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
	public class AmountOffUnitAwardMap : SubclassMap<AmountOffUnitAward>
	{
		public AmountOffUnitAwardMap()
		{
			Table("zenvaLix_AmountOffUnitAward");
			
			KeyColumn("AmountOffUnitAwardId");

			// Read-only because this column doubles as the join key.
			Map(x => x.AmountOffUnitAwardId).ReadOnly();
			Map(x => x.AmountOff).Not.Nullable();
			Map(x => x.Guid);
		}
	}
}
