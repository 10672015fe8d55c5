using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Checkout
{
    /// <summary>
    /// Runs the injected checkout tasks as one pipeline over the purchase order, with logging.
    /// </summary>
    public class CheckoutPipeline : Pipeline<PurchaseOrder>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CheckoutPipeline"/> class.
        /// </summary>
        /// <param name="tasks">The tasks.</param>
        /// <param name="loggingService">The logging service.</param>
        public CheckoutPipeline(IPipelineTask<PurchaseOrder>[] tasks, ILoggingService loggingService) : base(tasks, loggingService)
        {
        }
    }
}
