/*
 * Rounds the order line's current unit price with the rounding service, so it applies to whatever
 * Price earlier tasks have set. Lines with a quantity of zero or less are skipped, as the price
 * and tax tasks also skip them.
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
            if (subject.Request.Quantity <= 0)
            {
                return new PipelineExecutionResult();
            }

            subject.Request.OrderLine.Price = _roundingService.Round(subject.Request.OrderLine.Price);

            return new PipelineExecutionResult();
        }
    }
}
