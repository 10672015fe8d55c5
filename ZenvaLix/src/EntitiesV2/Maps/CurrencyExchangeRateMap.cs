/*
 * Maps a rate between two currencies; both ends are required references in their own columns, and
 * the entity is not second-level cached.
 */
using System;
using FluentNHibernate.Mapping;
using NHibernate;
using System.Linq.Expressions;
using NHibernate.Linq;

namespace ZenvaLix.EntitiesV2.Maps
{
	public class CurrencyExchangeRateMap : BaseClassMap<CurrencyExchangeRate>
	{
		public CurrencyExchangeRateMap()
		{
			Id(x => x.CurrencyExchangeRateId);
			Map(x => x.Rate);
			Map(x => x.Guid);
			// From and to each get an explicit column, so the two currency references stay apart.
			References(x => x.FromCurrency).Column("FromCurrencyId").Not.Nullable();
			References(x => x.ToCurrency).Column("ToCurrencyId").Not.Nullable();
		}
	}
}
