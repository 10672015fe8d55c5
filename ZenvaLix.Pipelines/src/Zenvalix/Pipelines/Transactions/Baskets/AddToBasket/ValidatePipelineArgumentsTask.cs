using ZenvaLix.Pipelines.AddToBasket;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Pipelines.Transactions.Baskets.AddToBasket
{
    /// <summary>
    /// A pipeline task to validate that all relevant pipeline arguments passed in AddToBasketPipeline are set. Otherwise exception is thrown.
    /// </summary>
    public class ValidatePipelineArgumentsTask : IPipelineTask<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>>
    {
        public PipelineExecutionResult Execute(IPipelineArgs<AddToBasketRequest, AddToBasketResponse> subject)
        {
            // Only the purchase order is checked here; later tasks read it and would fail without
            // it.
            Guard.Against.NullArgument(subject.Request.PurchaseOrder);

            return PipelineExecutionResult.Success;
        }
    }
}
