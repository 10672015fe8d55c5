/*
 * Maps a key/value property that is owned by an order and, optionally, by one of its lines. Saving
 * the property also saves both of those parents.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps{
    public class OrderPropertyMap : BaseClassMap<OrderProperty>{
        public OrderPropertyMap()
        {
            this.Id(x => x.OrderPropertyId);
            // The brackets quote the column name, because KEY is a reserved SQL word.
            this.Map(x => x.Key).Column("[key]").Not.Nullable();
            this.Map(x => x.Value).Not.Nullable().Length(4001);
            this.Map(x => x.Guid);

            this.References(x => x.Order).Column("OrderId").Not.Nullable().Cascade.SaveUpdate();
            this.References(x => x.OrderLine).Cascade.SaveUpdate();
        }
    }
}
