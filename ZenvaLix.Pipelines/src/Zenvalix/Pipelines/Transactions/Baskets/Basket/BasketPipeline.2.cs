/*
 * Runs purchase orders through the injected basket tasks, passing the tasks and the logging
 * service unchanged to the base pipeline.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    public class BasketPipeline : Pipeline<PurchaseOrder>
    {
       public BasketPipeline(IPipelineTask<PurchaseOrder>[] tasks, ILoggingService loggingService ) : base(tasks, loggingService){}
    }
}
