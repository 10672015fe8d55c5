/*
 * Persists the basket that an earlier task, such as CreateBasketTask, placed on the response.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines.CreateBasket;

namespace ZenvaLix.Pipelines.Transactions.Baskets.CreateBasket
{
    public class SaveBasketTask : IPipelineTask<IPipelineArgs<CreateBasketRequest, CreateBasketResponse>>
    {
        private readonly IRepository<PurchaseOrder> _purchaseOrderRepository;

        public SaveBasketTask(IRepository<PurchaseOrder> purchaseOrderRepository)
        {
            _purchaseOrderRepository = purchaseOrderRepository;
        }

        public PipelineExecutionResult Execute(IPipelineArgs<CreateBasketRequest, CreateBasketResponse> subject)
        {
            var purchaseOrder = subject.Response.PurchaseOrder;
            // When the response has no purchase order, nothing is saved, and the task still
            // reports success so the pipeline goes on.
            if (purchaseOrder != null)
            {
                _purchaseOrderRepository.Save(purchaseOrder);
            }
            return PipelineExecutionResult.Success;
        }
    }
}
