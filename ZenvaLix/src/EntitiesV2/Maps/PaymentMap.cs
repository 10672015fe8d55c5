/*
 * Maps a payment made against a purchase order, with its amount, fee and tax figures. A payment
 * method, a status and the order are all required.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class PaymentMap : BaseClassMap<Payment>
    {
        public PaymentMap()
        {
            this.Id(x => x.PaymentId);
            // Generated.Never tells NHibernate that the database never fills this value. It is
            // therefore not read back after an insert or update.
            this.Map(x => x.TransactionId).Generated.Never();
            this.Map(x => x.PaymentMethodName).Not.Nullable();
            this.Map(x => x.Created);


            this.Map(x => x.Fee);
            this.Map(x => x.FeeTotal);
            this.Map(x => x.FeePercentage);

            this.Map(x => x.Amount);
            this.Map(x => x.ReferenceId).Generated.Never();
            this.Map(x => x.Tax);
            this.Map(x => x.TaxRate);
            this.Map(x => x.GrossAmount);
            this.Map(x => x.Guid);

            // Inverse means the properties own their foreign key, and AllDeleteOrphan deletes any
            // property removed from this collection.
            this.HasMany(x => x.PaymentProperties).Cascade.AllDeleteOrphan().Inverse();

            this.References(x => x.PaymentMethod).Not.Nullable();
            this.References(x => x.PaymentStatus).Not.Nullable();
            this.References(x => x.PurchaseOrder).Column("OrderId").Not.Nullable();
            
        }
    }
}
