/*
 * Pipeline type for get-order requests, passing its ordered task array and logging service
 * straight to the base pipeline.
 */
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Pipelines.GetOrder;

namespace ZenvaLix.Pipelines.Transactions.Orders.GetOrder
{
    public class GetOrderPipeline : Pipeline<IPipelineArgs<GetOrderRequest, GetOrderResponse>>
    {
        public GetOrderPipeline(IPipelineTask<IPipelineArgs<GetOrderRequest, GetOrderResponse>>[] tasks,
                                ILoggingService loggingService)
            : base(tasks, loggingService)
        {
        }
    }
}
