using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Pipelines.Basket;

namespace ZenvaLix.Pipelines.Transactions.Baskets.Basket
{
    /// <summary>
    /// Experimental pipeline, please do not use, this will be obsoleted in the future
    /// </summary>
    public class BasketV2Pipeline : Pipeline<IPipelineArgs<BasketRequest, BasketResponse>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Pipeline{TPipelineArgs}" /> class.
        /// </summary>
        /// <param name="tasks">The Tasks that will need to be executed.</param>
        /// <param name="loggingService">The logging service.</param>
        public BasketV2Pipeline(IPipelineTask<IPipelineArgs<BasketRequest, BasketResponse>>[] tasks, ILoggingService loggingService)
            : base(tasks, loggingService)
        {
        }
    }
}
