/*
 * Binds the generic Pipeline base to create-basket args; the tasks and logging service pass
 * straight to the base constructor.
 */
using ZenvaLix.Pipelines.CreateBasket;

namespace ZenvaLix.Pipelines.Transactions.Baskets.CreateBasket
{
    public class CreateBasketPipeline : Pipeline<IPipelineArgs<CreateBasketRequest, CreateBasketResponse>>
    {
        public CreateBasketPipeline(IPipelineTask<IPipelineArgs<CreateBasketRequest, CreateBasketResponse>>[] tasks, Infrastructure.Logging.ILoggingService loggingService) : base(tasks, loggingService)
        {
        }
    }
}
