/*
 * Maps AmountOffOrderLinesAward as a subclass in its own table, joined to the parent row through
 * the AmountOffOrderLinesAwardId key column.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
	public class AmountOffOrderLinesAwardMap : SubclassMap<AmountOffOrderLinesAward>
	{
		public AmountOffOrderLinesAwardMap()
		{
			Table("zenvaLix_AmountOffOrderLinesAward");
			
			KeyColumn("AmountOffOrderLinesAwardId");

			// Read-only because this column is already the join key, filled from the parent's id,
			// so NHibernate must not write it twice.
			Map(x => x.AmountOffOrderLinesAwardId).ReadOnly();
			Map(x => x.AmountOff).Not.Nullable();
			Map(x => x.Guid);
		}
	}
}
