/*
 * Maps a payment method's value for a definition field, optionally per culture, with both
 * references nullable and no second-level cache.
 */
using System;
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
	public class PaymentMethodPropertyMap : BaseClassMap<PaymentMethodProperty>
	{
		public PaymentMethodPropertyMap()
		{
			Id(x => x.PaymentMethodPropertyId);
			Map(x => x.Value).Length(4001);
			Map(x => x.CultureCode).Nullable();
			Map(x => x.Guid);
			References(x => x.DefinitionField);
			References(x => x.PaymentMethod);
		}
	}
}
