/*
 * Binds the generic Pipeline base to update-line-item args; the tasks and logging service pass
 * straight to the base constructor.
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
