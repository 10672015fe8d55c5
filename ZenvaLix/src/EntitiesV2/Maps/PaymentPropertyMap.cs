/*
 * Maps PaymentProperty, one key/value pair that belongs to a Payment.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class PaymentPropertyMap : BaseClassMap<PaymentProperty>
    {
        public PaymentPropertyMap()
        {
            Id(x => x.PaymentPropertyId);

            // The brackets quote the column name, as key is a reserved word in SQL.
            Map(x => x.Key, "[key]").Not.Nullable();
            Map(x => x.Value).Not.Nullable().Length(4001);
            Map(x => x.Guid);

            References(x => x.Payment);
        }
    }
}
