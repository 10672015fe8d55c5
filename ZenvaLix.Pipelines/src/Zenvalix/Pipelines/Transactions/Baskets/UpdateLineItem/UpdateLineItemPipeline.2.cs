/*
 * Binds the generic Pipeline base to update-line-item request and response args. The task array
 * and logging service it receives go straight to the base, so the class adds no behavior of its
 * own.
 */
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Pipelines.UpdateLineItem;

namespace ZenvaLix.Pipelines.Transactions.Baskets.UpdateLineItem
{
    public class UpdateLineItemPipeline : Pipeline<IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>>
    {
        public UpdateLineItemPipeline(IPipelineTask<IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>>[] tasks, ILoggingService loggingService) : base(tasks, loggingService)
        {
        }
    }
}
