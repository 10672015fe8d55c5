/*
 * Basket pipeline over a PurchaseOrder that passes its injected task array and logging service
 * straight to the base Pipeline.
 */
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
	public class BasketPipeline : Pipeline<PurchaseOrder>
  {
    public BasketPipeline(IPipelineTask<PurchaseOrder>[] tasks, ILoggingService loggingService) : base(tasks, loggingService) { }
  }
}
