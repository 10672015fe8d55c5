/*
 * For each shipment, asks the service behind its shipping method to price it, and stores that
 * price rounded to four decimals on the shipment.
 */
using System;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Transactions.Shipping;

namespace ZenvaLix.Pipelines.Basket
{
    public class CalculateShippingCostForShipmentsTask : IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder subject)
        {
            foreach (Shipment shipment in subject.Shipments)
            {
                ShippingMethod method = shipment.ShippingMethod;
                IShippingMethodService service = method.GetShippingMethodService();

                // Shipments whose method yields no service keep their current price.
                if (service != null)
                {
                    shipment.ShipmentPrice = Math.Round(service.CalculateShippingPrice(shipment).Value, 4);
                }
            }

            return PipelineExecutionResult.Success;
        }
    }
}
