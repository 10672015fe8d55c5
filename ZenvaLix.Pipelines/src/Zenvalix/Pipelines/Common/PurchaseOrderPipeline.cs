/*
 * Pipeline over purchase orders that hands its tasks and logging service to the base Pipeline.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Pipelines.Common
{
    public class PurchaseOrderPipeline : Pipeline<PurchaseOrder>
    {
        public PurchaseOrderPipeline(IPipelineTask<PurchaseOrder>[] tasks, ILoggingService loggingService) : base(tasks, loggingService)
        {
        }
    }
}
