using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.Transactions.Baskets.Basket.Extensions;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    /// <summary>
    /// Calculate Shipping discounts
    /// Spread the discount amongst all the shipments that have this discount. Can be more than one
    /// </summary>
    public class CalculateShippingDiscountTask : IPipelineTask<PurchaseOrder>
    {
        private readonly IRoundingService _roundingService;

        public CalculateShippingDiscountTask(IRoundingService roundingService)
        {
            _roundingService = roundingService;
        }

        /// <summary>
        /// Executes the specified purchase order.
        /// </summary>
        /// <param name="purchaseOrder">The purchase order.</param>
        /// <returns></returns>
        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {

            // Set all discounts to zero. This task is typically executed multiple times during a purchase, 
            // when a user is checking out and changing the shipping cost.
            purchaseOrder.Shipments.ForEach(x => x.ShipmentDiscount = 0);

            // Each distinct discount is spread over the shipments that carry it, in proportion to
            // their price. A 30 discount on shipments priced 100 and 200 gives 10 and 20.
            foreach (Discount shippingDiscount in purchaseOrder.Shipments.SelectMany(x => x.Discounts).Distinct())
            {
                decimal shippingPriceParticipatingInDiscount = purchaseOrder.Shipments.Where(x => x.Discounts.Contains(shippingDiscount)).Sum(x => x.ShipmentPrice);

                foreach (Shipment shipment in purchaseOrder.Shipments.Where(x => x.Discounts.Contains(shippingDiscount)))
                {
                    // Guards against division by zero when every shipment sharing the discount is
                    // free.
                    decimal percentagWithDiscount = shippingPriceParticipatingInDiscount == 0 ? 0 : shipment.ShipmentPrice / shippingPriceParticipatingInDiscount;
                    decimal? shipmentDiscountAmount = shipment.ShipmentDiscount;
                    decimal discountAmount = shippingDiscount.AmountOffTotal * percentagWithDiscount;
                    shipment.ShipmentDiscount = shipmentDiscountAmount + discountAmount;
                }
            }

            // Discount the rest of the discount on the next shipment! This is done because some of the discount 
            // was applied to other orderlines
            decimal totalShippingDiscount = purchaseOrder.GetRemainingDiscount();
            foreach (var shipment in purchaseOrder.Shipments)
            {
                if (totalShippingDiscount > 0)
                {
                    // Any discount left over is added to this shipment.
                    shipment.ShipmentDiscount = shipment.ShipmentDiscount + totalShippingDiscount;
                    // The next carry is discount minus price. It stays positive and moves on only
                    // when this shipment's discount is larger than its price; otherwise it turns
                    // negative and stops.
                    totalShippingDiscount = (shipment.ShipmentPrice - (shipment.ShipmentDiscount ?? 0)) * -1;
                }

                // A shipment discount never exceeds its price.
                if (shipment.ShipmentDiscount > shipment.ShipmentPrice)
                {
                    shipment.ShipmentDiscount = shipment.ShipmentPrice;
                }
            }

            foreach (var shipment in purchaseOrder.Shipments)
            {
                // Rounding happens only after the cap, so the rounded value is what later tax and
                // total steps use.
                shipment.ShipmentDiscount = _roundingService.Round(shipment.ShipmentDiscount ?? 0);
            }

            // A negative carry is stored here, but it reads back as zero.
            purchaseOrder.SetRemainingDiscount(totalShippingDiscount);

            return PipelineExecutionResult.Success;
        }
    }
}
