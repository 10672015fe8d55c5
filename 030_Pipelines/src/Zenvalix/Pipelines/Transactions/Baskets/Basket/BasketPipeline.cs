using Zenvalix.EntitiesV2;
using Zenvalix.Infrastructure.Logging;

namespace Zenvalix.Pipelines.Transactions.Baskets.Basket
{
	public class BasketPipeline : Pipeline<PurchaseOrder>
  {
    /// <summary>
    /// The tasks run in the order of this array, and each step reads values set by earlier ones.
    /// </summary>
    public BasketPipeline(IPipelineTask<PurchaseOrder>[] tasks, ILoggingService loggingService) : base(tasks, loggingService) { }
  }
}
