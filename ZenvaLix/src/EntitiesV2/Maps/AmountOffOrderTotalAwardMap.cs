/*
 * Maps AmountOffOrderTotalAward as a subclass in its own table, joined to the parent row through
 * the AmountOffOrderTotalAwardId key column.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
	public class AmountOffOrderTotalAwardMap : SubclassMap<AmountOffOrderTotalAward>
	{
		public AmountOffOrderTotalAwardMap()
		{
			Table("zenvaLix_AmountOffOrderTotalAward");
			
			KeyColumn("AmountOffOrderTotalAwardId");

			// Read-only because this column is already the join key, so NHibernate must not write
			// it twice.
			Map(x => x.AmountOffOrderTotalAwardId).ReadOnly();
			Map(x => x.AmountOff).Not.Nullable();
			Map(x => x.Guid);
		}
	}
}
