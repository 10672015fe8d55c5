using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Pipelines.AddToBasket;

namespace ZenvaLix.Pipelines.Transactions.Baskets.AddToBasket
{
    /// <summary>
    /// A pipeline used to add a product template to the current basket. Basket will be created if none exists.
    /// 
    /// Multiple lines with the same product(SKU) will be added to separate order lines.
    /// </summary>
    public class AddToBasketPipeline : Pipeline<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddToBasketPipeline"/> class.
        /// </summary>
        public AddToBasketPipeline(IPipelineTask<IPipelineArgs<AddToBasketRequest, AddToBasketResponse>>[] tasks, ILoggingService loggingService) : base(tasks, loggingService)
        {
        }

    }
}
