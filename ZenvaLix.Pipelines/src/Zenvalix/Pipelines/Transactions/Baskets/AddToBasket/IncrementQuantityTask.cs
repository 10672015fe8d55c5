/*
 * Adds the requested quantity to the response order line's quantity, so a line holding 2 and a
 * request for 3 ends at 5.
 */
using ZenvaLix.Pipelines;
using ZenvaLix.Pipelines.AddToBasket;

namespace ZenvaLix.Pipelines.Transactions.Baskets.AddToBasket
{
    public class IncrementQuantityTask : IPipelineTask<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>>
    {
        public PipelineExecutionResult Execute(IPipelineArgs<AddToBasketRequest, AddToBasketResponse> subject)
        {
            subject.Response.OrderLine.Quantity += subject.Request.Quantity;
            return PipelineExecutionResult.Success;
        }
    }
}
