using ZenvaLix.EntitiesV2;
using ZenvaLix.Runtime;

namespace ZenvaLix.Transactions.Shipping
{
    /// <summary>
    /// Calculates the shipping price for one shipment.
    /// </summary>
    public interface IShippingMethodService
    {
        string Name { get; set; }

        /// <param name="shipment">The shipment.</param>
        Money CalculateShippingPrice(Shipment shipment);

        /// <summary>
        /// The same, priced in the given price group instead of the current one.
        /// </summary>
        Money CalculateShippingPrice(Shipment shipment, PriceGroup priceGroup);
    }
}
