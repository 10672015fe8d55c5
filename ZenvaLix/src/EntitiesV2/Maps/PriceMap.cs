/*
 * Maps a price amount within a price group, cached read-write in the CatalogFoundation region.
 */
using System;
using FluentNHibernate.Mapping;
using NHibernate;
using System.Linq.Expressions;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.EntitiesV2.Maps
{
	/// <summary>
	/// Mapping of <see cref="Price"/> class.
	/// </summary>
	public class PriceMap : BaseClassMap<Price>
	{
		public PriceMap()
		{
			Cache.ReadWrite();
			Cache.Region(Constants.Cache.Regions.CatalogFoundation);

			Id(x => x.PriceId);
			Map(x => x.Amount);
			Map(x => x.Guid);
			// Saving or updating a Price also saves or updates its PriceGroup, so a new group need
			// not be saved first.
			References(x => x.PriceGroup).Cascade.SaveUpdate();
		}
	}
}
