/*
 * Maps PaymentMethodFee, a fee value for one pair of payment method and price group, with both
 * links required and cascading on save.
 */
namespace ZenvaLix.EntitiesV2.Maps
{
    public class PaymentMethodFeeMap : BaseClassMap<PaymentMethodFee>
    {
        public PaymentMethodFeeMap()
        {
            this.Id((x => x.PaymentMethodFeeId));
            this.Map(x => x.Fee);
            this.Map(x => x.Guid);
            this.References(x => x.PaymentMethod).Cascade.SaveUpdate().Not.Nullable();
            this.References(x => x.PriceGroup).Cascade.SaveUpdate().Not.Nullable();
        }
    }
}
