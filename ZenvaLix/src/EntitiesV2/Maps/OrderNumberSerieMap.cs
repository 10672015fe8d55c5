/*
 * Maps OrderNumberSerie, a row holding a name, prefix, postfix, increment and current number. It
 * has no second-level cache, so each session reads the row from the database.
 */
namespace ZenvaLix.EntitiesV2.Maps
{
    public class OrderNumberSerieMap : BaseClassMap<OrderNumberSerie>
    {
        public OrderNumberSerieMap()
        {
            // The identifier column is named OrderNumberId explicitly.
            this.Id(x => x.OrderNumberId).Column("OrderNumberId");
            this.Map(x => x.OrderNumberName).Not.Nullable();
            this.Map(x => x.Prefix);
            this.Map(x => x.Postfix);
            this.Map(x => x.Increment);
            this.Map(x => x.CurrentNumber);
            this.Map(x => x.Deleted);
            this.Map(x => x.Guid);
        }
    }
}
