/*
 * Pipeline over purchase orders. Its constructor passes the tasks and logging service to Pipeline
 * without adding behavior.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Pipelines.Transactions.Orders
{
    public class OrderProcessingPipeline : Pipeline<PurchaseOrder>
    {
        public OrderProcessingPipeline(IPipelineTask<PurchaseOrder>[] tasks, ILoggingService loggingService) : base(tasks, loggingService)
        {
        }
    }
}
