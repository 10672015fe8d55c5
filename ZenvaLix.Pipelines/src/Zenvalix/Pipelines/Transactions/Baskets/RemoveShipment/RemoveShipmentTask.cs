/*
 * Detaches a shipment from its purchase order by clearing the shipment's back reference and
 * removing it from the order's Shipments. The order is then returned on the response. Nothing is
 * saved here.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.RemoveShipment;

namespace ZenvaLix.Pipelines.Transactions.Baskets.RemoveShipment
{
    public class RemoveShipmentTask : IPipelineTask<IPipelineArgs<RemoveShipmentRequest, RemoveShipmentResult>>
    {
        public PipelineExecutionResult Execute(IPipelineArgs<RemoveShipmentRequest, RemoveShipmentResult> subject)
        {
            PurchaseOrder purchaseOrder = subject.Request.PurchaseOrder;
            Shipment shipment = subject.Request.Shipment;

            shipment.PurchaseOrder = null;

            purchaseOrder.Shipments.Remove(shipment);

            subject.Response.PurchaseOrder = purchaseOrder;
            
            return PipelineExecutionResult.Continue;
        }
    }
}
