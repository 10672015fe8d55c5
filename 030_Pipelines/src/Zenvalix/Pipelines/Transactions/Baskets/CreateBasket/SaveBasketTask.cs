using Zenvalix.EntitiesV2;
using Zenvalix.Infrastructure;
using Zenvalix.Pipelines.CreateBasket;

namespace Zenvalix.Pipelines.Transactions.Baskets.CreateBasket
{
    /// <summary>
    /// Pipeline step that persists the basket built earlier in the create-basket pipeline, so it
    /// must run after the step that fills the response.
    /// </summary>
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
            // With no basket on the response nothing is saved and the step still reports success.
            if (purchaseOrder != null)
            {
                _purchaseOrderRepository.Save(purchaseOrder);
            }
            return PipelineExecutionResult.Success;
        }
    }
}
