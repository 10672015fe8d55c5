/*
 * Binds the generic Pipeline base to get-basket request and response args. The task array and
 * logging service it receives go straight to the base, so the class adds no behavior of its own.
 */
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Pipelines.GetBasket;

namespace ZenvaLix.Pipelines.Transactions.Baskets.GetBasket
{
    public class GetBasketPipeline : Pipeline<IPipelineArgs<GetBasketRequest, GetBasketResponse>>
    {
        public GetBasketPipeline(IPipelineTask<IPipelineArgs<GetBasketRequest, GetBasketResponse>>[] tasks, ILoggingService loggingService) : base(tasks, loggingService)
        {
        }
    }
}
