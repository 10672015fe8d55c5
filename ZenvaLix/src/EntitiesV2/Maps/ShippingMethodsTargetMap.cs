using FluentNHibernate.Mapping;
using System;

namespace ZenvaLix.EntitiesV2.Maps
{
	/// <summary>
	/// Map for the <see cref="ShippingMethodsTarget"/>, which allows a product
	/// to be purchased only with certain shipping methods
	/// </summary>
	public class ShippingMethodsTargetMap : SubclassMap<ShippingMethodsTarget>
	{
		public ShippingMethodsTargetMap()
		{
			Table("zenvaLix_ShippingMethodsTarget");
			// Joined subclass keyed by ShippingMethodsTargetId.
			KeyColumn("ShippingMethodsTargetId");

			// Read-only, because the key is written by the join.
			Map(x => x.ShippingMethodsTargetId).ReadOnly();
			Map(x => x.ShippingMethodsIdsList);
			Map(x => x.Guid);			
		}
	}
}
