/*
 * Sets each shipment's price from a default price group picked to match the order's billing
 * currency. The rounding service is injected and applied to every calculated price. A shipment
 * whose shipping method yields no shipping-method service keeps its current price.
 */
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Transactions;
using ZenvaLix.Transactions.Shipping;

namespace ZenvaLix.Pipelines.Transactions.Orders
{
    public class CalculateShippingCostForShipmentsWithDefaultPriceGroupForStoreTask :
        IPipelineTask<PurchaseOrder>
    {
        private readonly IRoundingService _roundingService;

        public CalculateShippingCostForShipmentsWithDefaultPriceGroupForStoreTask(IRoundingService roundingService)
        {
            _roundingService = roundingService;
        }

        public PipelineExecutionResult Execute(PurchaseOrder subject)
        {
            // Only the first shipping method of the catalog group is used: its first price in the
            // billing currency supplies the group. If that method has no such price, the result is
            // null even when later methods have one.
            var defaultPriceGroup = subject.ProductCatalogGroup.ShippingMethods.Select(
                x =>
                x.ShippingMethodPrices.FirstOrDefault(
                    y => y.PriceGroup.Currency == subject.BillingCurrency)).FirstOrDefault()?.PriceGroup;

            foreach (Shipment shipment in subject.Shipments)
            {
                IShippingMethodService shippingMethodService = shipment.ShippingMethod.GetShippingMethodService();
                if (shippingMethodService == null)
                    continue;

                // Without a default price group every shipment with a service is priced 0.
                // Otherwise the service's calculated amount is rounded and stored.
                shipment.ShipmentPrice = defaultPriceGroup == null
                                             ? 0
                                             : _roundingService.Round(
                                                 shippingMethodService.CalculateShippingPrice(shipment,
                                                                                              defaultPriceGroup).Value);
            }

            return PipelineExecutionResult.Success;
        }
    }
}
