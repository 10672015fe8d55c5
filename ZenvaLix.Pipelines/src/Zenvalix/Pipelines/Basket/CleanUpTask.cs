/*
 * Two purchase-order tasks: one clears the order's remaining discount, and the other removes each
 * order line that reports itself as generated. Both return success when they finish.
 */
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Pipelines.Basket.Extensions;
using ZenvaLix.Pipelines;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Pipelines.Basket
{
    public class CleanUpTask : IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            purchaseOrder.ClearRemainingDiscount();

            return PipelineExecutionResult.Success;
        }
    }

      internal class RemoveGeneratedOrderlines : IPipelineTask<PurchaseOrder>
    {
        public PipelineExecutionResult Execute(PurchaseOrder purchaseOrder)
        {
            // ToList takes a snapshot of the matching lines first, so removing lines from
            // OrderLines below does not change the sequence being enumerated.
            var generatedLines = purchaseOrder.OrderLines.Where(x => x.IsGenerated()).ToList();

            foreach (var generatedLine in generatedLines)
            {
                purchaseOrder.OrderLines.Remove(generatedLine);
            }

            return PipelineExecutionResult.Success;
        }
    }
}
