using FluentNHibernate.Mapping;
using NHibernate;
using System;

namespace ZenvaLix.EntitiesV2.Maps
{
	/// <summary>
	/// Map for the <see cref="PriceGroupTarget"/>, which allows a product
	/// to be advertised only to customers within a specified price group.
	/// </summary>
	public class PriceGroupTargetMap : SubclassMap<PriceGroupTarget>
	{
		public PriceGroupTargetMap()
		{
			// This is a joined subclass. Its row shares the key of the base target row through
			// PriceGroupTargetId.
			Table("zenvaLix_PriceGroupTarget");
			KeyColumn("PriceGroupTargetId");

			// Read-only, because the key column is already written by the subclass join.
			Map(x => x.PriceGroupTargetId).ReadOnly();
			Map(x => x.PriceGroupName);
			Map(x => x.Guid);
		}
	}
}
