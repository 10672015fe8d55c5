/*
 * Saves the order line's parent purchase order through the repository, so earlier changes to the
 * line and its order are persisted together. It runs whatever the quantity is.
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

            return PipelineExecutionResult.Continue;
        }
    }
}
