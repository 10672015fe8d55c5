/*
 * Pipeline step that delegates applying awards to the whole purchase order to the injected
 * discount service.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Marketing;
using ZenvaLix.Marketing.Awards;

namespace ZenvaLix.Pipelines.Basket
{
    public class ApplyAwardsTask : IPipelineTask<PurchaseOrder>
    {
        private readonly IDiscountService _discountService;

        public ApplyAwardsTask(IDiscountService discountService)
        {
            _discountService = discountService;
        }

        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            _discountService.ApplyAwards(purchaseOrder);
            // Success is returned whenever the service call returns; a failure can only surface as
            // a thrown exception.
            return PipelineExecutionResult.Success;
        }
    }
}
