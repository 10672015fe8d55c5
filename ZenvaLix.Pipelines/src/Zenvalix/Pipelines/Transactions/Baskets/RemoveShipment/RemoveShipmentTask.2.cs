/*
 * Detaches the request's shipment from its purchase order by clearing the shipment's
 * back-reference and removing it from Shipments. It then returns the order on the response;
 * nothing is saved here.
 */
using ZenvaLix.Pipelines.RemoveShipment;

namespace ZenvaLix.Pipelines.Transactions.Baskets.RemoveShipment
{
    public class RemoveShipmentTask : IPipelineTask<IPipelineArgs<RemoveShipmentRequest, RemoveShipmentResult>>
    {
        public PipelineExecutionResult Execute(IPipelineArgs<RemoveShipmentRequest, RemoveShipmentResult> subject)
        {
            var purchaseOrder = subject.Request.PurchaseOrder;
            
            var shipment = subject.Request.Shipment;
            
            shipment.PurchaseOrder = null;

            purchaseOrder.Shipments.Remove(shipment);

            subject.Response.PurchaseOrder = purchaseOrder;

            return new PipelineExecutionResult();
        }
    }
}
