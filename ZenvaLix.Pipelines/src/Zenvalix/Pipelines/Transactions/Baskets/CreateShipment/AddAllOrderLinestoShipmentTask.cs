/*
 * Copies every order line of the request's purchase order onto the response's shipment.
 * Response.Shipment must already be non-null; CreateShipmentTask is one task that sets it.
 */
using ZenvaLix.Pipelines.CreateShipment;

namespace ZenvaLix.Pipelines.Transactions.Baskets.CreateShipment
{
    public class AddAllOrderLinestoShipmentTask : IPipelineTask<IPipelineArgs<CreateShipmentRequest, CreateShipmentResult>>
    {
        public PipelineExecutionResult Execute(IPipelineArgs<CreateShipmentRequest, CreateShipmentResult> subject)
        {
            foreach (var orderLine in subject.Request.PurchaseOrder.OrderLines)
            {
                subject.Response.Shipment.AddOrderLine(orderLine);
            }
            return PipelineExecutionResult.Continue;
        }

    }
}
