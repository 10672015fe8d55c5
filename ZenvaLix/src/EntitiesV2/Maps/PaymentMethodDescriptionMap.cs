/*
 * Maps PaymentMethodDescription, the cached display name and description for one culture of a
 * payment method.
 */
namespace ZenvaLix.EntitiesV2.Maps
{
    public class PaymentMethodDescriptionMap : BaseClassMap<PaymentMethodDescription>
    {
        public PaymentMethodDescriptionMap()
        {
            this.Cache.ReadWrite();
            this.Cache.Region(Constants.Cache.Regions.TransactionFoundation);
            this.Id((x => x.PaymentMethodDescriptionId));
            this.Map(x => x.CultureCode).Not.Nullable();
            this.Map(x => x.DisplayName).Not.Nullable();
            this.Map(x => x.Description);
            this.Map(x => x.Guid);
            // Saving a description also saves or updates its payment method, which must be set.
            this.References(x => x.PaymentMethod).Cascade.SaveUpdate().Not.Nullable();
        }
    }
}
