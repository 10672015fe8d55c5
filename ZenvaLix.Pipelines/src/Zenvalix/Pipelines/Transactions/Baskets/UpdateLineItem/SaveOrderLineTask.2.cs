/*
 * Saves the purchase order that owns the request's order line through the order repository. One
 * Save call persists the changes that this run made to the line and its order.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.UpdateLineItem;

namespace ZenvaLix.Pipelines.Transactions.Baskets.UpdateLineItem
{
    public class SaveOrderLineTask : IPipelineTask<IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>>
    {
        private readonly IRepository<PurchaseOrder> _purchaseOrdeRepository;

        public SaveOrderLineTask(IRepository<PurchaseOrder> purchaseOrdeRepository)
        {
            _purchaseOrdeRepository = purchaseOrdeRepository;
        }
        public PipelineExecutionResult Execute(IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse> subject)
        {
            _purchaseOrdeRepository.Save(subject.Request.OrderLine.PurchaseOrder);
            return new PipelineExecutionResult();
        }
    }
}
