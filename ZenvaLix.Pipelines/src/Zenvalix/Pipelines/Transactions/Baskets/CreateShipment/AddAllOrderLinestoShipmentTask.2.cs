/*
 * Adds every order line of the request's purchase order to the shipment already on the response,
 * with one AddOrderLine call per line. Response.Shipment must be set beforehand, as
 * CreateShipmentTask does, and an order with no lines leaves the shipment unchanged.
 */
using ZenvaLix.Pipelines.CreateShipment;

namespace ZenvaLix.Pipelines.Transactions.Baskets.CreateShipment
{
    public class AddAllOrderLinestoShipmentTask : IPipelineTask<IPipelineArgs<CreateShipmentRequest, CreateShipmentResult>>
    {
        public PipelineExecutionResult Execute(IPipelineArgs<CreateShipmentRequest, CreateShipmentResult> subject)
        {
            foreach(EntitiesV2.OrderLine orderLine in subject.Request.PurchaseOrder.OrderLines)
            {
                subject.Response.Shipment.AddOrderLine(orderLine);
            }
            
            return new PipelineExecutionResult();
        }
    }
}
