/*
 * Binds the generic Pipeline base to create-basket request and response args. The task array and
 * logging service it receives go straight to the base, so the class adds no behavior of its own.
 */
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Pipelines.CreateBasket;

namespace ZenvaLix.Pipelines.Transactions.Baskets.CreateBasket
{
    public class CreateBasketPipeline : Pipeline<IPipelineArgs<CreateBasketRequest, CreateBasketResponse>>
    {
        public CreateBasketPipeline(IPipelineTask<IPipelineArgs<CreateBasketRequest, CreateBasketResponse>>[] tasks, ILoggingService loggingService) : base(tasks, loggingService)
        {
        }
    }
}
