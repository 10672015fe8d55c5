/*
 * Prices each shipment in the current catalog price group by asking its shipping method's service,
 * then rounds the result into the shipment price.
 */
using System.Linq;
using ZenvaLix.Runtime;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Pipelines;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    public class CalculateShippingCostForShipmentsTask : IPipelineTask<PurchaseOrder>
    {
        /// <summary>
        /// Set as a property rather than through the constructor. Execute reads it to find the
        /// current price group.
        /// </summary>
        [Mandatory]
        public ICatalogContext CatalogContext { get; set; }

        private readonly IRoundingService _roundingService;

        public CalculateShippingCostForShipmentsTask(IRoundingService roundingService)
        {
            _roundingService = roundingService;
        }

        /// <summary>
        /// Calculates the total shipping cost for each shipment.
        /// </summary>
        /// <param name="subject">The subject.</param>
        /// <returns></returns>
        public PipelineExecutionResult Execute(PurchaseOrder subject)
        {
            // Single throws unless exactly one price group has the current catalog price group's
            // Guid.
            PriceGroup priceGroup = PriceGroup.All().Single(pg => pg.Guid == CatalogContext.CurrentPriceGroup.Guid);

            foreach (Shipment shipment in subject.Shipments)
            {
                var shippingMethodService = shipment.ShippingMethod.GetShippingMethodService();

                // Shipments whose method has no service keep whatever ShipmentPrice they already
                // had.
                if (shippingMethodService != null)
                {
                    var shippingTotal = shippingMethodService.CalculateShippingPrice(shipment, priceGroup);
                    shipment.ShipmentPrice = _roundingService.Round(shippingTotal.Value);
                }
            }

            return PipelineExecutionResult.Success;
        }
    }
}
