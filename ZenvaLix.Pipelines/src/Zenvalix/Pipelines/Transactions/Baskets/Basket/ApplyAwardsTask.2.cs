/*
 * Hands the order to the discount service, which applies awards to it, then reports success; any
 * failure surfaces only as an exception thrown by that service.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Marketing;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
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

            return PipelineExecutionResult.Success;
        }
    }
}
