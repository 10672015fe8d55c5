/*
 * Binds the generic Pipeline base to get-basket args; the tasks and logging service pass straight
 * to the base constructor.
 */
using ZenvaLix.Pipelines.GetBasket;

namespace ZenvaLix.Pipelines.Transactions.Baskets.GetBasket
{
    public class GetBasketPipeline : Pipeline<IPipelineArgs<GetBasketRequest, GetBasketResponse>>
    {
        public GetBasketPipeline(IPipelineTask<IPipelineArgs<GetBasketRequest, GetBasketResponse>>[] tasks, Infrastructure.Logging.ILoggingService loggingService) : base(tasks, loggingService)
        {
        }
    }
}
