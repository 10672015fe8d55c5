/*
 * Rounds the order line's unit price through the injected rounding service.
 */
using ZenvaLix.Pipelines.UpdateLineItem;
using ZenvaLix.Transactions;

namespace ZenvaLix.Pipelines.Transactions.Baskets.UpdateLineItem
{
    public class RoundingOffUnitPriceTask : IPipelineTask<IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse>>
    {
        private readonly IRoundingService _roundingService;
        
        public RoundingOffUnitPriceTask(IRoundingService roundingService)
        {
            _roundingService = roundingService;
        }

        public PipelineExecutionResult Execute(IPipelineArgs<UpdateLineItemRequest, UpdateLineItemResponse> subject)
        {
            // Zero or negative quantities are the case RemoveOrderLineTask removes, so rounding is
            // skipped for them.
            if (subject.Request.Quantity <= 0)
                return PipelineExecutionResult.Continue;

            subject.Request.OrderLine.Price = _roundingService.Round(subject.Request.OrderLine.Price);

            return PipelineExecutionResult.Continue;
        }
    }
}
