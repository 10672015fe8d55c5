/*
 * Adding a product to a basket can end by running the injected basket pipeline on the request's
 * purchase order. Callers skip that step by clearing the request's ExecuteBasketPipeline flag.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Pipelines.AddToBasket;

namespace ZenvaLix.Pipelines.Transactions.Baskets.AddToBasket
{
    public class ExecuteBasketPipelineTask : IPipelineTask<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>>
    {
        private readonly IPipeline<PurchaseOrder> _basketPipeline;

        public ExecuteBasketPipelineTask(IPipeline<PurchaseOrder> basketPipeline)
        {
            _basketPipeline = basketPipeline;
        }

        /// <summary>
        /// When the flag is false, the order is left untouched and Success is returned.
        /// </summary>
        public PipelineExecutionResult Execute(IPipelineArgs<AddToBasketRequest, AddToBasketResponse> subject)
        {
            // Returns the basket pipeline's result, so a failed recalculation fails the add.
            return subject.Request.ExecuteBasketPipeline ? _basketPipeline.Execute(subject.Request.PurchaseOrder) : PipelineExecutionResult.Success;
        }
    }
}
