using System;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Runtime;

namespace ZenvaLix.Transactions.Shipping
{
    /// <summary>
    /// SinglePriceShippingMethodService provides basic support for calculating a simple shipping price 
    /// based a PurchaseOrder's CurrentCatalogGroup and PriceGroup.
    /// </summary>
    public class SinglePriceShippingMethodService : IShippingMethodService
    {
        public string Name { get; set; }

        [Mandatory]
        public ICatalogContext CatalogContext { get; set; }

        /// <summary>
        /// The shipping price is based on a the PurchaseOrder's CurrentCatalogGroup and PriceGroup.
        /// </summary>
        /// <param name="shipment">The shipment.</param>
        public virtual Money CalculateShippingPrice(Shipment shipment)
        {
            return CalculateShippingPrice(shipment, CatalogContext.CurrentPriceGroup);
        }

        /// <summary>
        /// The shipping price in the given price group.
        /// </summary>
        public virtual Money CalculateShippingPrice(Shipment shipment, PriceGroup priceGroup)
        {
            if (shipment == null) throw new ArgumentNullException("shipment");

            ValidateForShipping(shipment);

            var purchaseOrder = shipment.PurchaseOrder;
            
            var shippingMethodPrice = shipment.ShippingMethod.GetPriceForPriceGroup(priceGroup);

            decimal shippingPrice = shippingMethodPrice != null ? shippingMethodPrice.Price : decimal.Zero;

            return new Money(shippingPrice, System.Globalization.CultureInfo.InvariantCulture, purchaseOrder.BillingCurrency);

        }

        /// <summary>
        /// Validated the shipment for shipping
        /// </summary>
        /// <param name="shipment">The shipment to validate</param>
        public virtual bool ValidateForShipping(Shipment shipment)
        {
            if (shipment.ShipmentAddress == null)
            {
                throw new InvalidOperationException(
                    "Cannot validate shipment for country. Remember to set the shipping address for shipment.");
            }

            if (shipment.ShippingMethod == null)
            {
                throw new InvalidOperationException(
                    "Cannot validate destination country for shipment. It does not contain a shipping method. Remember to add a shipping method to your shipment before validating.");
            }

            return ValidateShippingDestination(shipment.ShipmentAddress, shipment.ShippingMethod);
        }

        /// <summary>
        /// Validates the shipping address to determine wether the shipping rate should be calculated
        /// </summary>
        /// <param name="shippingAddress">The shipment address</param>
        /// <param name="shippingMethod">The shipping method to use</param>
        protected virtual bool ValidateShippingDestination(OrderAddress shippingAddress, ShippingMethod shippingMethod)
        {
            var eligibleCountries = shippingMethod.EligibleCountries;

            if (eligibleCountries == null) return false;

            return eligibleCountries.SingleOrDefault(x => x == shippingAddress.Country) != null;
        }


    }
}
